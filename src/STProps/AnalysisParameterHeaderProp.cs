/*
 * Stores the header texts for an analysis-parameter comparison table as twelve string items, one
 * per column heading plus a spectrum name. Each property is a typed view over the PropsBase
 * indexer. Its getter reads the nested Item member of the same name and casts the result to
 * string, and its setter writes back under that same member. The Item enum is the schema the base
 * class is built from, so adding a heading means adding both an enum member with its PropItem
 * attribute and a matching property.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.Common;
using Calvetix.XB.Epma.Mathematics;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// 解析パラメータ比較情報表示ヘッダーﾃーﾌﾞﾙ
    /// </summary>
    [PropsClass]
    public class AnalysisParameterHeaderProp:PropsBase
    {
        /// <summary>
        /// Passes the Item enum type, whose PropItem attributes declare each stored value's type,
        /// and the string "1.00", which the sibling property classes in this namespace also pass.
        /// </summary>
        public AnalysisParameterHeaderProp()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>ヘッダー</summary>
            [PropItem(typeof(string))]
            SpectrumHeader,

            /// <summary>解析スペクトル名</summary>
            [PropItem(typeof(string))]
            TargetPeakString,

            /// <summary>解析スペクトル名ヘッダー</summary>
            [PropItem(typeof(string))]
            TargetPeakHeader,

            /// <summary>ピーク幅ヘッダー</summary>
            [PropItem(typeof(string))]
            PeakWidthHeader,

            /// <summary>ピーク右ﾏｰｼﾞﾝ幅ヘッダー</summary>
            [PropItem(typeof(string))]
            RightHeader,

            /// <summary>ピーク左ﾏｰｼﾞﾝ幅ヘッダー</summary>
            [PropItem(typeof(string))]
            LeftHeader,


            /// <summary>インデックスヘッダー</summary>
            [PropItem(typeof(string))]
            IndexHeader,  
            /// <summary>線形インデックスヘッダー</summary>
            [PropItem(typeof(string))]
            IndexHeader1,

            /// <summary>ピーク積分強度ヘッダー</summary>
            [PropItem(typeof(string))]
            PeakIntensityHeader,

            /// <summary>ピーク間隔ヘッダー</summary>
            [PropItem(typeof(string))]
            PeakDistanceHeader,

            /// <summary>強度単位ヘッダー</summary>
            [PropItem(typeof(string))]
            IntensityUnitHeader,

            /// <summary>ピーク波高値ヘッダー</summary>
            [PropItem(typeof(string))]
            PeakCompareHeader,


        }

        /// <summary>ヘッダー</summary>
        public string SpectrumHeader
        {
            // The string cast returns null when null is stored, and throws InvalidCastException if
            // an object of another type was stored under this item.
            get { return (string)base[Item.SpectrumHeader]; }
            // Every setter writes to the same Item member its getter reads; pointing them at
            // different members would make a written value come back from a different slot.
            set { base[Item.SpectrumHeader] = value; }
        }

        /// <summary>解析スペクトル名</summary>
        public string TargetPeakString
        {
            get { return (string)base[Item.TargetPeakString]; }
            set { base[Item.TargetPeakString] = value; }
        }

        /// <summary>解析スペクトル名ヘッダー</summary>
        public string TargetPeakHeader
        {
            // TargetPeakString and TargetPeakHeader are separate items, so writing one never
            // updates the other.
            get { return (string)base[Item.TargetPeakHeader]; }
            set { base[Item.TargetPeakHeader] = value; }
        }

        /// <summary>ピーク幅ヘッダー</summary>
        public string PeakWidthHeader
        {
            get { return (string)base[Item.PeakWidthHeader]; }
            set { base[Item.PeakWidthHeader] = value; }
        }

        /// <summary>ピーク右ﾏｰｼﾞﾝ幅ヘッダー</summary>
        public string RightHeader
        {
            get { return (string)base[Item.RightHeader]; }
            set { base[Item.RightHeader] = value; }
        }

        /// <summary>ピーク左ﾏｰｼﾞﾝ幅ヘッダー</summary>
        public string LeftHeader
        {
            get { return (string)base[Item.LeftHeader]; }
            set { base[Item.LeftHeader] = value; }
        }
        /// <summary>ｲﾝﾃﾞｯｸｽﾍｯﾀﾞｰ</summary>
        public string IndexHeader
        {
            get { return (string)base[Item.IndexHeader]; }
            set { base[Item.IndexHeader] = value; }
        }
        /// <summary>線形インデックスヘッダー</summary>
        public string IndexHeader1
        {
            // Reads Item.IndexHeader1, a separate entry from IndexHeader above, so the two
            // headings are set and read independently.
            get { return (string)base[Item.IndexHeader1]; }
            set { base[Item.IndexHeader1] = value; }
        }

        /// <summary>ピーク積分強度ヘッダー</summary>
        public string PeakIntensityHeader
        {
            get { return (string)base[Item.PeakIntensityHeader]; }
            set { base[Item.PeakIntensityHeader] = value; }
        }

        /// <summary>ピーク間隔ヘッダー</summary>
        public string PeakDistanceHeader
        {
            get { return (string)base[Item.PeakDistanceHeader]; }
            set { base[Item.PeakDistanceHeader] = value; }
        }

        /// <summary>強度単位ヘッダー</summary>
        public string IntensityUnitHeader
        {
            get { return (string)base[Item.IntensityUnitHeader]; }
            set { base[Item.IntensityUnitHeader] = value; }
        }

        /// <summary>ピーク波高値ヘッダー</summary>
        public string PeakCompareHeader
        {
            get { return (string)base[Item.PeakCompareHeader]; }
            set { base[Item.PeakCompareHeader] = value; }
        }
    }
}
