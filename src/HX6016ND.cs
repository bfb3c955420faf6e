/*
 * Keeps one shadow-elimination level for this chip and moves it between the receiver-card
 * settings, outgoing write packages, scan-board read-back data and the decode RAM table. The level
 * is stored as an offset: every write uses 7 plus the level, and read-back subtracts 7 from the
 * low four bits of byte 398. InitParam, GetPackages and GetDecodeRamTable all read the same
 * property, so it must be set before they are called.
 */
using System;
using System.Collections.Generic;
using ChipCommon.Attributes;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object.ScanBoard;
using System.Windows.Controls;
using Nova.SILayer.HardwareWrapper;
using BMForSample.Object.Model.Print;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object;
using PDLayer.Bin;
using Application.Commom;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommonUI.ViewModel;

namespace DecodeChip_HX6016ND
{
    [ChipPlugin("HX6016", "1", false, "1.0.0")]
    public class HX6016ND : CodeChipAbstract, ICommunication2, IConvertChipReadDataFromScanBoard, IDecodeCbbInterface
    {
        public override void InitParam(TransferState transferState)
        {
            if (transferState == TransferState.DeviceConfig_Setting)
            {
                // Copies the level into the receiver's decode parameters only during device-config
                // setting; other transfer states leave them unchanged.
                this.receiver.ConstData.DecodeParam.EliminatePotential = (byte)ShadowEliminationLevel;
            }
        }

        private readonly ReceiverCard receiver = CommonConstValue.Instance.ReceiverCardInstance;
        private int shadowEliminationLevel = 8;

        public int ShadowEliminationLevel
        {
            get
            {
                return this.shadowEliminationLevel;
            }
            set
            {
                this.shadowEliminationLevel = value;
                // Raises a change notification so anything bound to this property sees the new
                // level.
                this.RaisePropertyChanged(() => ShadowEliminationLevel);
            }
        }

        public List<TSource> GetPackages<TSource>()
        {
            // The default level 8 gives the byte 15.
            byte pr = (byte)(7 + ShadowEliminationLevel);
            List<TSource> packageList = new List<TSource>();
            // The generic type argument picks the package form; any other type gives an empty
            // list.
            if (typeof(TSource) == typeof(PackageRequest))
            {
                // Writes the single byte at offset 0x018E, which is 398, the same byte that
                // AnalysisChipRelatedData reads back.
                packageList.Add((TSource)(object)GetPackage(new PackageRequest { TagAddr = 0x000000A0, DataFour = new byte[1] { pr }, Offset = 0x018E, SleepTime = 0 }));
            }
            else if (typeof(TSource) == typeof(Block))
            {
                packageList.Add((TSource)(object)GetPackage(SendPackage.GetBlock(new byte[1] { pr }, 0x0200018E, 0, 0, 0)));
            }
            return packageList;
        }

        public void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // Data that is missing or shorter than 512 bytes leaves the level unchanged.
            if (readScanBoardParam == null || readScanBoardParam.Address200Data == null || readScanBoardParam.Address200Data.Length < 512)
            {
                return;
            }
            // Example: a stored byte 0x0F gives 15 - 7 = 8, so read-back yields levels from -7 to
            // 8.
            ShadowEliminationLevel = (readScanBoardParam.Address200Data[398] & 0xF) - 7;
        }

        public byte[] GetDecodeRamTable(byte[] ramtable = null, bool issmart = false)
        {
            if (issmart)
            {
                // Smart mode rebuilds the decode parameters before the table is built.
                this.InitDecodeParam();
                this.UpdateDecodeRamTable(this.receiver.ConstData.DecodeParamCBB.BlankTime, this.receiver.ConstData.DecodeParamCBB.RowChangPointEndLabCbb, this.receiver.ConstData.DecodeParamCBB.RowCtrlEnd);
            }
            this.receiver.ConstData.DecodeParamCBB.TimingConfigMode = 0x01;
            this.receiver.ConstData.DecodeParamCBB.DecodeParallel = 1;
            string decodeStr = "000015108";
            var pr = (byte)(7 + ShadowEliminationLevel);
            List<Tuple<int, int, int>> list = new List<Tuple<int, int, int>>() { Tuple.Create(6, 5, pr - 1) };
            var cOnlyArray = ProcessArray(decodeStr.ToCharArray(), list);
            this.receiver.ConstData.DecodeParamCBB.DecodeRamTableC = (char[])cOnlyArray.Clone();
            // Rounds the C length up to even, so a length of 9 becomes 10.
            this.receiver.ConstData.DecodeParamCBB.ScanSwitchBaseAddr = (uint)(cOnlyArray.Length % 2 == 0 ? cOnlyArray.Length : cOnlyArray.Length + 1);
            int lenA = this.receiver.ConstData.DecodeParamCBB.DecodeRamTableA == null ? 0 : this.receiver.ConstData.DecodeParamCBB.DecodeRamTableA.Length;
            // A null A table counts as length 0.
            this.receiver.ConstData.DecodeParamCBB.FirstScanSwitchBaseAddr = (uint)((cOnlyArray.Length + lenA) % 2 == 0 ? cOnlyArray.Length + lenA : cOnlyArray.Length + lenA + 1);
            // With no table passed in, the parameters are still updated and the input is returned
            // as is.
            if (ramtable == null || ramtable.Length == 0) { return ramtable; }
            CopyArrayMerge(cOnlyArray, this.receiver.ConstData.DecodeParamCBB.DecodeRamTableA, this.receiver.ConstData.DecodeParamCBB.DecodeRamTableB, ref ramtable);
            return ramtable;
        }
    }
}
