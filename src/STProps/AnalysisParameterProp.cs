/*
 * Holds the settings behind an analysis-parameter comparison display: bool check flags, a spectrum
 * name, a peak height kept both as a double and as a string, and string values for integrated
 * intensity and interval. Each property is a typed view over the PropsBase indexer, reading and
 * writing the Item member of the same name, and each cast matches the type declared in that
 * member's PropItem attribute. No property derives one value from another. Paired entries such as
 * PeakHeight and PeakHeightString, or PeakIntensity and PeakIntensityValue, only agree if callers
 * set both.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.Common;
using Calvetix.XB.Epma.Mathematics;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// 解析パラメータ比較情報表示
    /// </summary>
    [PropsClass]
    public class AnalysisParameterProp:PropsBase
    {
        /// <summary>
        /// Builds the store from the Item enum and the "1.00" string shared with the other property
        /// classes in this namespace.
        /// </summary>
        public AnalysisParameterProp()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>チェック</summary>
            [PropItem(typeof(bool))]
            SinglePane,
            /// <summary>解析スペクトル名</summary>
            [PropItem(typeof(string))]
            TargetPeak,
            /// <summary>ピーク波高値チェック</summary>
            [PropItem(typeof(bool))]
            PeakWidth,
            /// <summary>ピーク波高値</summary>
            [PropItem(typeof(double))]
            PeakHeight,
            /// <summary>ピーク波高値</summary>
            [PropItem(typeof(string))]
            PeakHeightString,
            /// <summary>ピーク右ﾏｰｼﾞﾝ幅チェック</summary>
            [PropItem(typeof(bool))]
            HalfRightWidth,
            /// <summary>ピーク左ﾏｰｼﾞﾝ幅チェック</summary>
            [PropItem(typeof(bool))]
            HalfLeftWidth,
            /// <summary>非線形インデックスチェック</summary>
            [PropItem(typeof(bool))]
            NonSymmetricIndex,
            /// <summary>ピーク積分強度</summary>
            [PropItem(typeof(bool))]
            PeakIntensity,
            /// <summary>ピーク積分強度</summary>
            [PropItem(typeof(string))]
            PeakIntensityValue,
            /// <summary>ピーク間隔チェック</summary>
            [PropItem(typeof(bool))]
            PeakInterval,
            /// <summary>ピーク間隔</summary>
            [PropItem(typeof(string))]
            PeakIntervalValue,
            /// <summary>分析ポイントチェック</summary>
            [PropItem(typeof(bool))]
            AnalysisPoint,
        }

        /// <summary>チェック</summary>
        public bool SinglePane
        {
            // Unboxes to bool, so the stored object must be a boxed bool: null throws
            // NullReferenceException and any other type throws InvalidCastException.
            get { return (bool)base[Item.SinglePane]; }
            set { base[Item.SinglePane] = value; }
        }   
        /// <summary>解析スペクトル名</summary>
        public string TargetPeak
        {
            get { return (string)base[Item.TargetPeak]; }
            set { base[Item.TargetPeak] = value; }
        }
        /// <summary>ピーク波高値チェック</summary>
        public bool PeakWidth
        {
            get { return (bool)base[Item.PeakWidth]; }
            set { base[Item.PeakWidth] = value; }
        }
        /// <summary>ピーク波高値</summary>
        public double PeakHeight
        {
            // Unboxes to double, so the indexer must hand back a boxed double; a boxed int or
            // float throws InvalidCastException rather than converting.
            get { return (double)base[Item.PeakHeight]; }
            set { base[Item.PeakHeight] =value; }
        }
        /// <summary>ピーク波高値</summary>
        public string PeakHeightString
        {
            // A separate string item: setting PeakHeight does not change this text, and setting
            // this text does not change PeakHeight.
            get { return (string)base[Item.PeakHeightString]; }
            set { base[Item.PeakHeightString] = value; }
        }
        /// <summary>ピーク右ﾏｰｼﾞﾝ幅チェック</summary>
        public bool HalfRightWidth
        {
            get { return (bool)base[Item.HalfRightWidth]; }
            set { base[Item.HalfRightWidth] = value; }
        }
        /// <summary>ピーク左ﾏｰｼﾞﾝ幅チェック</summary>
        public bool HalfLeftWidth
        {
            get { return (bool)base[Item.HalfLeftWidth]; }
            set { base[Item.HalfLeftWidth] = value; }
        }
        /// <summary>非線形インデックスチェック</summary>
        public bool NonSymmetricIndex
        {
            get { return (bool)base[Item.NonSymmetricIndex]; }
            set { base[Item.NonSymmetricIndex] = value; }
        }
        /// <summary>ピーク積分強度</summary>
        public bool PeakIntensity
        {
            // PeakIntensity is a bool flag while PeakIntensityValue below holds the text, even
            // though both carry the same summary.
            get { return (bool)base[Item.PeakIntensity]; }
            set { base[Item.PeakIntensity] = value; }
        }
        /// <summary>ピーク積分強度</summary>
        public string PeakIntensityValue
        {
            get { return (string)base[Item.PeakIntensityValue]; }
            set { base[Item.PeakIntensityValue] = value; }
        }
        /// <summary>ピーク間隔チェック</summary>
        public bool PeakInterval
        {
            // Same flag-plus-text split as PeakIntensity: PeakInterval is the bool and
            // PeakIntervalValue the string.
            get { return (bool)base[Item.PeakInterval]; }
            set { base[Item.PeakInterval] = value; }
        }
        /// <summary>ピーク間隔</summary>
        public string PeakIntervalValue
        {
            get { return (string)base[Item.PeakIntervalValue]; }
            set { base[Item.PeakIntervalValue] = value; }
        }
        /// <summary>分析ポイントチェック</summary>
        public bool AnalysisPoint
        {
            // AnalysisPoint is the last Item member; enum members are numbered from zero in
            // declaration order, so inserting a member earlier would shift the values of those
            // after it.
            get { return (bool)base[Item.AnalysisPoint]; }
            set { base[Item.AnalysisPoint] = value; }
        }
    }
}
