/*
 * Holds one analysed peak's results as typed properties over the PropsBase indexer keyed by the
 * nested Item enum. There are six doubles, covering width, right and left margins, index,
 * integrated intensity and distance, plus a spectrum name string.
 */
using System;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.Common;
using Calvetix.XB.Epma.Mathematics;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// 解析ピーク情報
    /// </summary>
    [PropsClass]
    public class AnalysisProp:PropsBase
    {
        public AnalysisProp()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>ピーク幅</summary>
            [PropItem(typeof(double))]
            peakWidth,
            /// <summary>ピーク右ﾏｰｼﾞﾝ幅</summary>
            [PropItem(typeof(double))]
            RightMargin,
            /// <summary>ピーク左ﾏｰｼﾞﾝ幅</summary>
            [PropItem(typeof(double))]
            LeftMargin,
            /// <summary>線形ﾊﾞｯｸｸﾞﾗｳﾝﾄﾞ/BGﾊﾞｯｸｸﾞﾗｳﾝﾄﾞ</summary>
            [PropItem(typeof(double))]
            Index,
            /// <summary>ピーク積分強度</summary>
            [PropItem(typeof(double))]
            PeakIntensity,
            /// <summary>ピーク間隔</summary>
            [PropItem(typeof(double))]
            PeakDistance,
            /// <summary>スペクトル名</summary>
            [PropItem(typeof(string))]
            SpectralName,
        }
        /// <summary>
        /// The lowercase name matches the Item member peakWidth exactly; the property and the enum
        /// member are paired by that name.
        /// </summary>
        public double peakWidth
        {
            get { return (double)base[Item.peakWidth]; }
            set { base[Item.peakWidth] = value; }
        }
        public double RightMargin
        {
            get { return (double)base[Item.RightMargin]; }
            set { base[Item.RightMargin] = value; }
        }
        public double LeftMargin
        {
            get { return (double)base[Item.LeftMargin]; }
            set { base[Item.LeftMargin] = value; }
        }
        /// <summary>
        /// Index is a single double item, and nothing in this class records which kind of
        /// background the stored value represents.
        /// </summary>
        public double Index
        {
            get { return (double)base[Item.Index]; }
            set { base[Item.Index] = value; }
        }
        /// <summary>
        /// Each double getter unboxes, so a null stored value throws NullReferenceException and a
        /// boxed int or float throws InvalidCastException.
        /// </summary>
        public double PeakIntensity
        {
            get { return (double)base[Item.PeakIntensity]; }
            set { base[Item.PeakIntensity] = value; }
        }
        public double PeakDistance
        {
            get { return (double)base[Item.PeakDistance]; }
            set { base[Item.PeakDistance] = value; }
        }

        /// <summary>
        /// The only reference-typed item here; a null stored value comes back as null instead of
        /// throwing.
        /// </summary>
        public string SpectralName
        {
            get { return (string)base[Item.SpectralName]; }
            set { base[Item.SpectralName] = value; }
        }
        
    }
}
