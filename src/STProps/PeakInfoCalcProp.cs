using Calvetix.XB.Epma.Types;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// ピーク情報算出プロパティクラス
    /// </summary>
    [PropsClass]
    public class PeakInfoCalcProp : PropsBase
    {
        #region プロパティ項目
        /// <summary>
        /// プロパティ項目
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>ピーク幅ﾁｪｯｸON/OFF</summary>
            [PropItem(typeof(bool))]
            PeakWidth,
            /// <summary>ﾋﾟｰｸ強度比ﾁｪｯｸON/OFF</summary>
            [PropItem(typeof(bool))]
            PeakIntensityCheck,
            /// <summary>ﾋﾟｰｸ距離ﾁｪｯｸON/OFF</summary>
            [PropItem(typeof(bool))]
            PeakDistanceCheck,
            /// <summary>解析ﾗｲﾝを利用するﾀｰｹﾞｯﾄ元素を記憶</summary>
            [PropItem(typeof(int))]
            AnalyticalLineTarget,
            /// <summary>解析ﾗｲﾝ利用ﾌﾗｸﾞ</summary>
            [PropItem(typeof(bool))]
            AnalyticalLine,
            /// <summary>ﾋﾟｰｸ高さ</summary>
            [PropItem(typeof(double))]
            Height,
            /// <summary>元素間ﾋﾟｰｸ距離配列</summary>
            [PropItem(typeof(string))]
            ElementDistance,
            /// <summary>元素間ﾋﾟｰｸ強度比配列</summary>
            [PropItem(typeof(string))]
            ElementIntenRatio
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PeakInfoCalcProp()
            : base(typeof(Item), "1.00")
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ピーク幅ﾁｪｯｸONを取得・設定します
        /// </summary>
        public bool PeakWidth { get => (bool)this[Item.PeakWidth]; set => this[Item.PeakWidth] = value; }

        /// <summary>
        /// ﾋﾟｰｸ強度比ﾁｪｯｸON/OFFを取得・設定します
        /// </summary>
        public bool PeakIntensityCheck { get => (bool)this[Item.PeakIntensityCheck]; set => this[Item.PeakIntensityCheck] = value; }

        /// <summary>
        /// ﾋﾟｰｸ距離ﾁｪｯｸON/OFFを取得・設定します
        /// </summary>
        public bool PeakDistanceCheck { get => (bool)this[Item.PeakDistanceCheck]; set => this[Item.PeakDistanceCheck] = value; }

        /// <summary>
        /// 解析ラインを利用するターゲット元素を記憶を取得・設定します
        /// </summary>
        public int AnalyticalLineTarget { get => (int)this[Item.AnalyticalLineTarget]; set => this[Item.AnalyticalLineTarget] = value; }

        /// <summary>
        /// 解析ライン利用フラグを取得・設定します
        /// </summary>
        public bool AnalyticalLine { get => (bool)this[Item.AnalyticalLine]; set => this[Item.AnalyticalLine] = value; }

        /// <summary>
        /// ピーク高さを取得・設定します
        /// </summary>
        public double Height { get => (double)this[Item.Height]; set => this[Item.Height] = value; }

        /// <summary>
        /// 元素間ピーク距離配列を取得・設定します
        /// </summary>
        public string ElementDistance { get => (string)this[Item.ElementDistance]; set => this[Item.ElementDistance] = value; }

        /// <summary>
        /// 元素間ピーク強度比配列を取得・設定します
        /// </summary>
        public string ElementIntenRatio { get => (string)this[Item.ElementIntenRatio]; set => this[Item.ElementIntenRatio] = value; }

        #endregion
    }
}
