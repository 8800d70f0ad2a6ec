/*
 * Describes one input spectrum for a calculation: whether it is displayed, its plot colour, name
 * and excerpt text, crystal name, channel number, sequence number, file path and an index into a
 * work list. SpectralCalcProp holds these as the entries of its SpectrumData list. Each property
 * reads and writes the Item member of the same name through the PropsBase indexer.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.Common;
using Calvetix.XB.Epma.Mathematics;
using Calvetix.XB.Epma.Types;
using System.Drawing;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// スペクトル処理の範囲指定を行うプロパティ
    /// </summary>
    [PropsClass]
    public class SpectrumDataProp : PropsBase
    {
        public SpectrumDataProp()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>表示状態</summary>
            [PropItem(typeof(bool))]
            DisplayItem,
            /// <summary>S-K解析データのスペクトル演算スペクトル抜粋</summary>
            [PropItem(typeof(string))]
            CalculationData,
            /// <summary>プロット色</summary>
            [PropItem(typeof(System.Drawing.Color))]
            LineColor,
            /// <summary>S-K解析データのスペクトル演算スペクトル名</summary>
            [PropItem(typeof(string))]
            CalculationItem,
            /// <summary>S-K解析データのスペクトル演算スペクトル分光結晶名</summary>
            [PropItem(typeof(string))]
            Crstal,
            /// <summary>S-K解析データのスペクトル演算スペクトルCHナンバー</summary>
            [PropItem(typeof(int))]
            Channel,
            /// <summary>解析条件の番号</summary>
            [PropItem(typeof(int))]
            Seq,
            /// <summary>処理対象のファイルパス</summary>
            [PropItem(typeof(string))]
            FilePath,
            /// <summary>WorkListのインデックス番号プロパティ</summary>
            [PropItem(typeof(int))]
            WorkListIndex,
        }
        /// <summary>表示状態</summary>
        public bool DisplayItem
        {
            get { return (bool)base[Item.DisplayItem]; }
            set { base[Item.DisplayItem] = value; }
        }

        /// <summary>演算データ</summary>
        public string CalculationData
        {
            get { return (string)base[Item.CalculationData]; }
            set { base[Item.CalculationData] = value; }
        }
        public Color LineColor
        {
            // Color is the System.Drawing struct, so the getter unboxes: a null or non-Color
            // stored object throws rather than returning a default colour.
            get { return (Color)base[Item.LineColor]; }
            set { base[Item.LineColor] = value; }
        }

        /// <summary>S-K解析データのスペクトル演算スペクトル名</summary>
        public string CalculationItem
        {
            get { return (string)base[Item.CalculationItem]; }
            set { base[Item.CalculationItem] = value; }
        }

        /// <summary>S-K解析データのスペクトル演算スペクトル分光結晶名</summary>
        public string Crstal
        {
            // The item is spelled Crstal, and the property and enum member must keep that same
            // spelling to stay paired.
            get { return (string)base[Item.Crstal]; }
            set { base[Item.Crstal] = value; }
        }
        /// <summary>S-K解析データのスペクトル演算スペクトルCHナンバー</summary>
        public int Channel
        {
            // Channel, Seq and WorkListIndex are plain ints with no range checks here, so negative
            // or out-of-range values are stored as given.
            get { return (int)base[Item.Channel]; }
            set { base[Item.Channel] = value; }
        }

        /// <summary>解析条件の番号</summary>
        public int Seq
        {
            get { return (int)base[Item.Seq]; }
            set { base[Item.Seq] = value; }
        }
        /// <summary>処理対象のファイルパス</summary>
        public string FilePath
        {
            get { return (string)base[Item.FilePath]; }
            set { base[Item.FilePath] = value; }
        }

        /// <summary>WorkListのインデックス番号プロパティ</summary>
        public int WorkListIndex
        {
            // WorkListIndex is only stored and nothing in this class checks it against any list,
            // so callers must check it before indexing.
            get { return (int)base[Item.WorkListIndex]; }
            set { base[Item.WorkListIndex] = value; }
        }

    }
}
