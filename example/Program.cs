// Example host: finds the plug-in by its ChipPlugin name, sets it going and prints what it does.
using System;
using System.Linq;
using System.Reflection;
using Application.Commom;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common.Data;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using PDLayer.Bin;
using static System.Console;

public static class Program
{
    public static void Main(string[] args)
    {
        // Single throws unless exactly one type in the loaded assembly carries a ChipPlugin
        // attribute named HX6016; a type without the attribute gives a null name and is passed
        // over.
        var type = Assembly.Load("HX6016ND").GetTypes().Single(t => t.GetCustomAttribute<ChipPluginAttribute>()?.Name == "HX6016");
        // The type needs a public parameterless constructor, and the cast throws unless it derives
        // from CodeChipAbstract.
        var chip = (CodeChipAbstract)Activator.CreateInstance(type);
        var level = type.GetProperty("ShadowEliminationLevel");
        var card = CommonConstValue.Instance.ReceiverCardInstance;
        // Subscribing before the level is set means both this assignment and any change made by
        // the later read-back print a line; the handler reads the property again rather than
        // taking a value from the event.
        chip.PropertyChanged += (s, e) => WriteLine($"{e.PropertyName} changed to {level.GetValue(chip)}");
        // args[0] must be a decimal integer, while args[1] below is parsed as a hexadecimal byte.
        level.SetValue(chip, int.Parse(args[0]));
        chip.InitParam(TransferState.DeviceConfig_Setting);
        WriteLine($"stored: {card.ConstData.DecodeParam.EliminatePotential}");
        PackageRequest r = ((ICommunication2)chip).GetPackages<PackageRequest>()[0];
        Block b = ((ICommunication2)chip).GetPackages<Block>()[0];
        WriteLine($"PackageRequest {r.TagAddr:X} {r.Offset:X} {r.DataFour[0]:X}, Block {b.Address:X8} {b.Data[0]:X}");
        // Only index 398 of the 512-byte block is set from args[1]; every other byte stays zero.
        var read = new CabinetConvertHelper.RecviverCardReadParam { Address200Data = new byte[512] };
        read.Address200Data[398] = Convert.ToByte(args[1], 16);
        ((IConvertChipReadDataFromScanBoard)chip).AnalysisChipRelatedData(read, ref card);
        var cbb = card.ConstData.DecodeParamCBB;
        // The ten-byte input array is handed to the plug-in to fill or resize.
        WriteLine($"decode RAM table {BitConverter.ToString(((IDecodeCbbInterface)chip).GetDecodeRamTable(new byte[10]))}, bases {cbb.ScanSwitchBaseAddr} {cbb.FirstScanSwitchBaseAddr}");
    }
}
