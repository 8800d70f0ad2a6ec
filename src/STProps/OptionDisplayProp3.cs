/*
 * Holds display option data: a group name, a sample name, a full data path, accelerating-voltage
 * and beam-current text, and a line count. Each property reads and writes the Item member of the
 * same name through the PropsBase indexer. Voltage and current are stored as strings, not numbers,
 * so callers format and parse them.
 */
using Calvetix.XB.Epma.Base;
namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>3ColorCompositeImage表示オプション情報</summary>
    [PropsClass]
    public class OptionDisplayProp3 : PropsBase
    {
        /// <summary>
        /// Uses the same Item-enum and "1.00" construction as the other property classes in this
        /// namespace.
        /// </summary>
        public OptionDisplayProp3()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>グループ名</summary>
            [PropItem(typeof(string))]
            Group,
            /// <summary>サンプル名</summary>
            [PropItem(typeof(string))]
            SampleName,
            /// <summary>測定データ名（フルパス）</summary>
            [PropItem(typeof(string))]
            FileName,
            /// <summary>加速電圧情報</summary>
            [PropItem(typeof(string))]
            AccVoltage,
            /// <summary>試料電流情報</summary>
            [PropItem(typeof(string))]
            BeamCurrent,
            /// <summary>行[列]数</summary>
            [PropItem(typeof(int))]
            LineCount,
        }

        /// <summary>グループ名</summary>
        public string Group
        {
            get { return (string)base[Item.Group]; }
            set { base[Item.Group] = value; }
        }
        
        /// <summary>サンプル名</summary>
        public string SampleName
        {
            get { return (string)base[Item.SampleName]; }
            set { base[Item.SampleName] = value; }
        }
        
        /// <summary>測定データ名（フルパス）</summary>
        public string FileName
        {
            // FileName holds the path string as given; nothing here checks or normalises it.
            get { return (string)base[Item.FileName]; }
            set { base[Item.FileName] = value; }
        }

        /// <summary>加速電圧情報</summary>
        public string AccVoltage
        {
            get { return (string)base[Item.AccVoltage]; }
            set { base[Item.AccVoltage] = value; }
        }

        /// <summary>試料電流情報</summary>
        public string BeamCurrent
        {
            get { return (string)base[Item.BeamCurrent]; }
            set { base[Item.BeamCurrent] = value; }
        }

        /// <summary>行[列]数</summary>
        public int LineCount
        {
            // The only value-typed item: unboxing to int throws NullReferenceException if null is
            // stored and InvalidCastException for any other boxed type.
            get { return (int)base[Item.LineCount]; }
            set { base[Item.LineCount] = value; }
        }
    }
}
