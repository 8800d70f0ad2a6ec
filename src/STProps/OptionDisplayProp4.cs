/*
 * Holds display option data as typed properties over the PropsBase indexer keyed by the nested
 * Item enum: a sample name, a full data path, accelerating-voltage text and a line count. It
 * mirrors OptionDisplayProp3 without the group and beam-current items, and it names its voltage
 * item BeamAccVoltage rather than AccVoltage.
 */
using Calvetix.XB.Epma.Base;
namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>4ColorCompoSite表示オプション情報</summary>
    [PropsClass]
    public class OptionDisplayProp4 : PropsBase
    {
        public OptionDisplayProp4()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>サンプル名</summary>
            [PropItem(typeof(string))]
            SampleName,
            /// <summary>測定データ名（フルパス）</summary>
            [PropItem(typeof(string))]
            FileName,
            /// <summary>加速電圧情報</summary>
            [PropItem(typeof(string))]
            BeamAccVoltage,
            /// <summary>行[列]数</summary>
            [PropItem(typeof(int))]
            LineCount,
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
            // Same kind of path item as in OptionDisplayProp3, but the two classes are unrelated
            // types with separate stores.
            get { return (string)base[Item.FileName]; }
            set { base[Item.FileName] = value; }
        }

        /// <summary>加速電圧情報</summary>
        public string BeamAccVoltage
        {
            get { return (string)base[Item.BeamAccVoltage]; }
            set { base[Item.BeamAccVoltage] = value; }
        }

        /// <summary>行[列]数</summary>
        public int LineCount
        {
            // Unboxes to int, so a null or non-int stored object throws rather than defaulting to
            // zero.
            get { return (int)base[Item.LineCount]; }
            set { base[Item.LineCount] = value; }
        }

    }
}
