using Calvetix.XB.Epma.Types;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// ピーク情報プロパティクラス
    /// </summary>
    [PropsClass]
    public class PeakInfoProp : PropsBase
    {
        #region プロパティ項目
        /// <summary>
        /// プロパティ項目
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>ピーク距離</summary>
            [PropItem(typeof(double))]
            PeakDistance,
            /// <summary>強度比</summary>
            [PropItem(typeof(double))]
            IntensityRatio,
            /// <summary>ピーク位置</summary>
            [PropItem(typeof(double))]
            PeakWL,
            /// <summary>HWHM</summary>
            [PropItem(typeof(double))]
            HalfMargin,
            /// <summary>HWHM-RT</summary>
            [PropItem(typeof(double))]
            RtHalfMargin,
            /// <summary>HWHM-LT</summary>
            [PropItem(typeof(double))]
            LeftHalfMargin,
            /// <summary>ピーク強度</summary>
            [PropItem(typeof(double))]
            PkIntensity,
            /// <summary>バックグラウンド強度</summary>
            [PropItem(typeof(double))]
            BGIntensity,
            /// <summary>バックグラウンドプラス位置</summary>
            [PropItem(typeof(double))]
            BGPlusWL,
            /// <summary>バックグラウンドマイナス位置</summary>
            [PropItem(typeof(double))]
            BGMinusWL,
            /// <summary>バックグラウンドプラス強度</summary>
            [PropItem(typeof(double))]
            BGPlusInten,
            /// <summary>バックグラウンドマイナス強度</summary>
            [PropItem(typeof(double))]
            BGMinusInten,
            /// <summary>Net強度</summary>
            [PropItem(typeof(double))]
            NetIntensity,
            /// <summary>ピーク名称</summary>
            [PropItem(typeof(string))]
            PeakName,
            /// <summary>ピーク強度積分値</summary>
            [PropItem(typeof(double))]
            AreaIntensity,
            /// <summary>非対称性指数</summary>
            [PropItem(typeof(double))]
            AsymmetricIndex,
            /// <summary>Ｇ値</summary>
            [PropItem(typeof(double))]
            dGRatio,
            /// <summary>元素スレッジ</summary>
            [PropItem(typeof(Element))]
            Element,
            /// <summary>Ｘ線の種類</summary>
            [PropItem(typeof(XRayType))]
            XRayType,
            /// <summary>Ｘ線名称</summary>
            [PropItem(typeof(string))]
            XRayName,
            /// <summary>ピーク位置</summary>
            [PropItem(typeof(int))]
            PeakPos
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PeakInfoProp()
            : base(typeof(Item), "1.00")
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ピーク距離を取得・設定します
        /// </summary>
        public double PeakDistance { get => (double)this[Item.PeakDistance]; set => this[Item.PeakDistance] = value; }

        /// <summary>
        /// 強度比を取得・設定します
        /// </summary>
        public double IntensityRatio { get => (double)this[Item.IntensityRatio]; set => this[Item.IntensityRatio] = value; }

        /// <summary>
        /// ピーク位置を取得・設定します
        /// </summary>
        public double PeakWL { get => (double)this[Item.PeakWL]; set => this[Item.PeakWL] = value; }

        /// <summary>
        /// HWHMを取得・設定します
        /// </summary>
        public double HalfMargin { get => (double)this[Item.HalfMargin]; set => this[Item.HalfMargin] = value; }

        /// <summary>
        /// HWHM-RTを取得・設定します
        /// </summary>
        public double RtHalfMargin { get => (double)this[Item.RtHalfMargin]; set => this[Item.RtHalfMargin] = value; }

        /// <summary>
        /// HWHM-LTを取得・設定します
        /// </summary>
        public double LeftHalfMargin { get => (double)this[Item.LeftHalfMargin]; set => this[Item.LeftHalfMargin] = value; }

        /// <summary>
        /// ピーク強度を取得・設定します
        /// </summary>
        public double PkIntensity { get => (double)this[Item.PkIntensity]; set => this[Item.PkIntensity] = value; }

        /// <summary>
        /// バックグラウンド強度を取得・設定します
        /// </summary>
        public double BGIntensity { get => (double)this[Item.BGIntensity]; set => this[Item.BGIntensity] = value; }

        /// <summary>
        /// バックグラウンドプラス位置を取得・設定します
        /// </summary>
        public double BGPlusWL { get => (double)this[Item.BGPlusWL]; set => this[Item.BGPlusWL] = value; }

        /// <summary>
        /// バックグラウンドマイナス位置を取得・設定します
        /// </summary>
        public double BGMinusWL { get => (double)this[Item.BGMinusWL]; set => this[Item.BGMinusWL] = value; }

        /// <summary>
        /// バックグラウンドプラス強度を取得・設定します
        /// </summary>
        public double BGPlusInten { get => (double)this[Item.BGPlusInten]; set => this[Item.BGPlusInten] = value; }

        /// <summary>
        /// バックグラウンドマイナス強度を取得・設定します
        /// </summary>
        public double BGMinusInten { get => (double)this[Item.BGMinusInten]; set => this[Item.BGMinusInten] = value; }

        /// <summary>
        /// Net強度を取得・設定します
        /// </summary>
        public double NetIntensity { get => (double)this[Item.NetIntensity]; set => this[Item.NetIntensity] = value; }

        /// <summary>
        /// ピーク名称を取得・設定します
        /// </summary>
        public string PeakName { get => (string)this[Item.PeakName]; set => this[Item.PeakName] = value; }

        /// <summary>
        /// ピーク強度積分値を取得・設定します
        /// </summary>
        public double AreaIntensity { get => (double)this[Item.AreaIntensity]; set => this[Item.AreaIntensity] = value; }

        /// <summary>
        /// 非対称性指数を取得・設定します
        /// </summary>
        public double AsymmetricIndex { get => (double)this[Item.AsymmetricIndex]; set => this[Item.AsymmetricIndex] = value; }

        /// <summary>
        /// Ｇ値を取得・設定します
        /// </summary>
        public double dGRatio { get => (double)this[Item.dGRatio]; set => this[Item.dGRatio] = value; }

        /// <summary>
        /// 元素スレッジを取得・設定します
        /// </summary>
        public Element Element { get => (Element)this[Item.Element]; set => this[Item.Element] = value; }

        /// <summary>
        /// Ｘ線の種類を取得・設定します
        /// </summary>
        public XRayType XRayType { get => (XRayType)this[Item.XRayType]; set => this[Item.XRayType] = value; }

        /// <summary>
        /// Ｘ線名称を取得・設定します
        /// </summary>
        public string XRayName { get => (string)this[Item.XRayName]; set => this[Item.XRayName] = value; }

        /// <summary>
        /// ピーク位置を取得・設定します
        /// </summary>
        public int PeakPos { get => (int)this[Item.PeakPos]; set => this[Item.PeakPos] = value; }

        #endregion
    }
}
