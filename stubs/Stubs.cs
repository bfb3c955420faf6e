// Stand-in for the host program's chip-plugin libraries: only what the plug-in and the example call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Application.Commom;
using BMForSample.Object.Model.Print;
using ChipCommon.Enums;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommonUI.ViewModel;

namespace ChipCommon.Attributes
{
    public class ChipPluginAttribute : Attribute
    {
        public ChipPluginAttribute(string name, string type, bool hidden, string version) { Name = name; }
        public string Name { get; }
    }
}

namespace ChipCommon.Enums { public enum TransferState { DeviceConfig_Setting, Sending } }

namespace ChipCommon.Interfaces
{
    public interface ICommunication2 { List<TSource> GetPackages<TSource>(); }
    public interface IConvertChipReadDataFromScanBoard { void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam param, ref ReceiverCard card); }
    public interface IDecodeCbbInterface { byte[] GetDecodeRamTable(byte[] ramtable = null, bool issmart = false); }
}

namespace Nova.PDLayer.Plugins.ChipCommonUI.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
    }
}

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    public abstract class CodeChipAbstract : ViewModelBase
    {
        private DecodeParamCBB Cbb => CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParamCBB;

        public abstract void InitParam(TransferState transferState);

        protected T GetPackage<T>(T package) => package;

        protected void InitDecodeParam() => Cbb.DecodeRamTableA = Cbb.DecodeRamTableB = null;

        protected void UpdateDecodeRamTable(int blankTime, int rowChangPointEnd, int rowCtrlEnd)
        {
            Cbb.DecodeRamTableA = new char[blankTime];
            Cbb.DecodeRamTableB = new char[rowCtrlEnd - rowChangPointEnd];
        }

        protected char[] ProcessArray(char[] digits, List<Tuple<int, int, int>> fields)
        {
            char[] result = Array.ConvertAll(digits, d => (char)(d - '0'));
            fields.ForEach(f => result[f.Item1] = (char)(f.Item3 & ((1 << f.Item2) - 1)));
            return result;
        }

        protected void CopyArrayMerge(char[] c, char[] a, char[] b, ref byte[] table)
        {
            string all = new string(c) + new string(a) + new string(b); // a null table gives ""
            Array.Resize(ref table, Math.Max(table.Length, all.Length));
            Array.ConvertAll(all.ToCharArray(), x => (byte)x).CopyTo(table, 0);
        }
    }
}

namespace Nova.PDLayer.Plugins.ChipCommon.Helper
{
    public class CabinetConvertHelper { public class RecviverCardReadParam { public byte[] Address200Data; } }
}

namespace Application.Commom
{
    public class CommonConstValue
    {
        public static CommonConstValue Instance { get; } = new CommonConstValue();
        public ReceiverCard ReceiverCardInstance { get; } = new ReceiverCard();
    }
}

namespace Nova.DMLayer.Object.ScanBoard
{
    public class ReceiverCard { public ConstData ConstData = new ConstData(); }
    public class ConstData { public DecodeParam DecodeParam = new DecodeParam(); public DecodeParamCBB DecodeParamCBB = new DecodeParamCBB(); }
}

namespace Nova.DMLayer.Object.Cabinet { public class DecodeParam { public byte EliminatePotential; } }

namespace BMForSample.Object.Model.Print
{
    public class DecodeParamCBB
    {
        public int BlankTime, RowChangPointEndLabCbb, RowCtrlEnd;
        public byte TimingConfigMode, DecodeParallel;
        public char[] DecodeRamTableA, DecodeRamTableB, DecodeRamTableC;
        public uint ScanSwitchBaseAddr, FirstScanSwitchBaseAddr;
    }
}

namespace Nova.DMLayer.Common.Data { public class PackageRequest { public uint TagAddr; public byte[] DataFour; public int Offset, SleepTime; } }

namespace PDLayer.Bin { public class Block { public uint Address; public byte[] Data; } }

namespace Nova.SILayer.HardwareWrapper
{
    public static class SendPackage
    {
        public static global::PDLayer.Bin.Block GetBlock(byte[] data, uint address, int port, int card, int reserved) =>
            new global::PDLayer.Bin.Block { Address = address, Data = data };
    }
}
