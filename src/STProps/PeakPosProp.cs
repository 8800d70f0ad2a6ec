using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// ピーク位置プロパティクラス
    /// </summary>
    [PropsClass]
    public class PeakPosProp : PropsBase
    {
        #region プロパティ項目
        /// <summary>
        /// プロパティ項目
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>厳密領域X</summary>
            [PropItem(typeof(float))]
            RPx,
            /// <summary>厳密領域Y</summary>
            [PropItem(typeof(float))]
            RPy,
            /// <summary>厳密領域幅</summary>
            [PropItem(typeof(float))]
            RPSx,
            /// <summary>厳密領域高さ</summary>
            [PropItem(typeof(float))]
            RPSy,
            /// <summary>グラフ左上X</summary>
            [PropItem(typeof(int))]
            GraphLocX,
            /// <summary>グラフ左上Y</summary>
            [PropItem(typeof(int))]
            GraphLocY,
            /// <summary>グラフ幅</summary>
            [PropItem(typeof(int))]
            Width,
            /// <summary>グラフ高さ</summary>
            [PropItem(typeof(int))]
            Height,
            /// <summary>ラベル幅</summary>
            [PropItem(typeof(int))]
            LabelWidth,
            /// <summary>ラベル高さ</summary>
            [PropItem(typeof(int))]
            LabelHeight,
            /// <summary>図形情報</summary>
            [PropItem(typeof(GraphicsPathProp))]
            GraphicsPath,
            /// <summary>WL開始位置</summary>
            [PropItem(typeof(double))]
            StartWL,
            /// <summary>WL終了位置</summary>
            [PropItem(typeof(double))]
            EndWL,
            /// <summary>最大強度</summary>
            [PropItem(typeof(double))]
            MaxInt,
            /// <summary>最小強度</summary>
            [PropItem(typeof(double))]
            MinInt,
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PeakPosProp()
            : base(typeof(Item), "1.00")
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 厳密領域Xを取得・設定します
        /// </summary>
        public float RPx { get => (float)this[Item.RPx]; set => this[Item.RPx] = value; }

        /// <summary>
        /// 厳密領域Yを取得・設定します
        /// </summary>
        public float RPy { get => (float)this[Item.RPy]; set => this[Item.RPy] = value; }

        /// <summary>
        /// 厳密領域幅を取得・設定します
        /// </summary>
        public float RPSx { get => (float)this[Item.RPSx]; set => this[Item.RPSx] = value; }

        /// <summary>
        /// 厳密領域高さを取得・設定します
        /// </summary>
        public float RPSy { get => (float)this[Item.RPSy]; set => this[Item.RPSy] = value; }

        /// <summary>
        /// グラフ左上Xを取得・設定します
        /// </summary>
        public int GraphLocX { get => (int)this[Item.GraphLocX]; set => this[Item.GraphLocX] = value; }

        /// <summary>
        /// グラフ左上Yを取得・設定します
        /// </summary>
        public int GraphLocY { get => (int)this[Item.GraphLocY]; set => this[Item.GraphLocY] = value; }

        /// <summary>
        /// グラフ幅を取得・設定します
        /// </summary>
        public int Width { get => (int)this[Item.Width]; set => this[Item.Width] = value; }

        /// <summary>
        /// グラフ高さを取得・設定します
        /// </summary>
        public int Height { get => (int)this[Item.Height]; set => this[Item.Height] = value; }

        /// <summary>
        /// ラベル幅を取得・設定します
        /// </summary>
        public int LabelWidth { get => (int)this[Item.LabelWidth]; set => this[Item.LabelWidth] = value; }

        /// <summary>
        /// ラベル高さを取得・設定します
        /// </summary>
        public int LabelHeight { get => (int)this[Item.LabelHeight]; set => this[Item.LabelHeight] = value; }

        /// <summary>
        /// 図形情報
        /// </summary>
        public GraphicsPathProp GraphicsPath { get => (GraphicsPathProp)this[Item.GraphicsPath]; set => this[Item.GraphicsPath] = value; }

        /// <summary>
        /// WL開始位置を取得・設定します
        /// </summary>
        public double StartWL { get => (double)this[Item.StartWL]; set => this[Item.StartWL] = value; }

        /// <summary>
        /// WL終了位置を取得・設定します
        /// </summary>
        public double EndWL { get => (double)this[Item.EndWL]; set => this[Item.EndWL] = value; }

        /// <summary>
        /// 最大強度を取得・設定します
        /// </summary>
        public double MaxInt { get => (double)this[Item.MaxInt]; set => this[Item.MaxInt] = value; }

        /// <summary>
        /// 最小強度を取得・設定します
        /// </summary>
        public double MinInt { get => (double)this[Item.MinInt]; set => this[Item.MinInt] = value; }

        #endregion
    }
}
