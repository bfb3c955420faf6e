/*
 * Runs the example host once with level 5 and read-back byte 0x2F, keeps its console lines, and
 * checks each one against direct calls on an HX6016ND chip. The captured lines sit in a static
 * field, so every test reads the same output in WriteLine order, while xUnit builds a new test
 * instance, and so a new chip at level 5, for each test. The example and the tests both act on the
 * single shared receiver card, and some tests overwrite its fields.
 */
using System;
using System.IO;
using Application.Commom;
using ChipCommon.Enums;
using DecodeChip_HX6016ND;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Xunit;

// One class: the tests share one receiver, which the example finds fresh.
public class HX6016NDTests
{
    /// <summary>
    /// A static initializer runs once for the class, so the example runs a single time however many
    /// tests run.
    /// </summary>
    private static readonly string[] Example = RunExample("5", "2F");
    private readonly HX6016ND chip = new HX6016ND { ShadowEliminationLevel = 5 };
    private ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;

    private static string[] RunExample(params string[] args)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Main(args);
        // Splitting on '\n' gives one entry per WriteLine, so index 0 is the level notice and
        // index 4 is the decode line.
        return output.ToString().Split('\n');
    }

    [Fact]
    public void HostFindsPluginAndSetsLevelWithNotice() => Assert.Equal("ShadowEliminationLevel changed to 5", Example[0]);

    [Fact]
    public void LevelIsStoredForDeviceConfigOnly()
    {
        Assert.Equal("stored: 5", Example[1]);
        // Zeroing first lets the next assertion show that a Sending call leaves the stored level
        // alone.
        card.ConstData.DecodeParam.EliminatePotential = 0;
        chip.InitParam(TransferState.Sending);
        Assert.Equal(0, card.ConstData.DecodeParam.EliminatePotential);
    }

    [Fact]
    public void PackagesWriteLevelPlusSeven()
    {
        // Level 5 plus seven is 12, which prints as C in both packages.
        Assert.Equal("PackageRequest A0 18E C, Block 0200018E C", Example[2]);
        // A type other than the two package types is expected to give an empty list.
        Assert.Empty(chip.GetPackages<string>());
    }

    [Fact]
    public void ReadBackIsLowNibbleOfByte398LessSevenUnlessShort()
    {
        // From 0x2F, the low nibble 15 less seven is 8, and that change raises the notice.
        Assert.Equal("ShadowEliminationLevel changed to 8", Example[3]);
        // A block of 511 bytes has no index 398, so the level is expected to stay 5.
        chip.AnalysisChipRelatedData(new CabinetConvertHelper.RecviverCardReadParam { Address200Data = new byte[511] }, ref card);
        Assert.Equal(5, chip.ShadowEliminationLevel);
    }

    [Fact]
    public void DecodeRamTableMergesTablesAndRoundsBaseAddresses()
    {
        Assert.Equal("decode RAM table 00-00-00-00-01-05-0E-00-08-00, bases 10 10", Example[4]);
        var cbb = card.ConstData.DecodeParamCBB;
        cbb.DecodeRamTableA = new[] { '\x1' };
        cbb.DecodeRamTableB = new[] { '\x2' };
        // The eleven expected bytes end with the single entries from tables A and B after the nine
        // leading bytes, longer than the one-byte input.
        Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 5, 11, 0, 8, 1, 2 }, chip.GetDecodeRamTable(new byte[1]));
        cbb.BlankTime = 4;
        cbb.RowChangPointEndLabCbb = 1;
        cbb.RowCtrlEnd = 3;
        Assert.Null(chip.GetDecodeRamTable(null, true));
        // The new table lengths are BlankTime 4 and RowCtrlEnd less RowChangPointEndLabCbb, 3 - 1
        // = 2.
        Assert.Equal((4, 2, 14u), (cbb.DecodeRamTableA.Length, cbb.DecodeRamTableB.Length, cbb.FirstScanSwitchBaseAddr));
    }
}
