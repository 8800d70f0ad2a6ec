using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// ＳＴ分析用表示パラメータプロパティクラス
    /// </summary>
    [PropsClass]
    public class STSpectrumDispProp : PropsBase
    {
        #region プロパティ項目
        /// <summary>
        /// プロパティ項目
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>スペクトル開始波長</summary>
            [PropItem(typeof(double))]
            StrtWL,
            /// <summary>スペクトル終了波長</summary>
            [PropItem(typeof(double))]
            EndWL,
            /// <summary>最大強度(CPS)</summary>
            [PropItem(typeof(double))]
            MaxIntensity,
            /// <summary>最小強度(CPS)</summary>
            [PropItem(typeof(double))]
            MinIntensity,
            /// <summary>拡大強度(CPS)</summary>
            [PropItem(typeof(double))]
            ZoomIntensity,
            /// <summary>グラフ表示幅を記憶(Pix)</summary>
            [PropItem(typeof(int))]
            GraphWidth,
            /// <summary>グラフ表示高さを記憶(Pix)</summary>
            [PropItem(typeof(int))]
            GraphHeight,
            /// <summary>拡大時の表示幅を記憶(Pix)</summary>
            [PropItem(typeof(int))]
            StretchWidth,
            /// <summary>拡大時の表示高さを記憶(Pix)</summary>
            [PropItem(typeof(int))]
            StretchHeight,
            /// <summary>スペクトラムの表示位置を左右へずらす量</summary>
            [PropItem(typeof(double))]
            ShiftWL,
            /// <summary>加算スペクトルフラグ ＯＮ ＯＦＦ</summary>
            [PropItem(typeof(bool))]
            PeakAdd
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public STSpectrumDispProp()
            : base(typeof(Item), "1.00")
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// スペクトル開始波長を取得・設定します
        /// </summary>
        public double StrtWL { get => (double)this[Item.StrtWL]; set => this[Item.StrtWL] = value; }

        /// <summary>
        /// スペクトル終了波長を取得・設定します
        /// </summary>
        public double EndWL { get => (double)this[Item.EndWL]; set => this[Item.EndWL] = value; }

        /// <summary>
        /// 最大強度(CPS)を取得・設定します
        /// </summary>
        public double MaxIntensity { get => (double)this[Item.MaxIntensity]; set => this[Item.MaxIntensity] = value; }

        /// <summary>
        /// 最小強度(CPS)を取得・設定します
        /// </summary>
        public double MinIntensity { get => (double)this[Item.MinIntensity]; set => this[Item.MinIntensity] = value; }

        /// <summary>
        /// 拡大強度(CPS)を取得・設定します
        /// </summary>
        public double ZoomIntensity { get => (double)this[Item.ZoomIntensity]; set => this[Item.ZoomIntensity] = value; }

        /// <summary>
        /// グラフ表示幅を記憶(Pix)を取得・設定します
        /// </summary>
        public int GraphWidth { get => (int)this[Item.GraphWidth]; set => this[Item.GraphWidth] = value; }

        /// <summary>
        /// グラフ表示高さを記憶(Pix)を取得・設定します
        /// </summary>
        public int GraphHeight { get => (int)this[Item.GraphHeight]; set => this[Item.GraphHeight] = value; }

        /// <summary>
        /// 拡大時の表示幅を記憶(Pix)を取得・設定します
        /// </summary>
        public int StretchWidth { get => (int)this[Item.StretchWidth]; set => this[Item.StretchWidth] = value; }

        /// <summary>
        /// 拡大時の表示高さを記憶(Pix)を取得・設定します
        /// </summary>
        public int StretchHeight { get => (int)this[Item.StretchHeight]; set => this[Item.StretchHeight] = value; }

        /// <summary>
        /// スペクトラムの表示位置を左右へずらす量を取得・設定します
        /// </summary>
        public double ShiftWL { get => (double)this[Item.ShiftWL]; set => this[Item.ShiftWL] = value; }

        /// <summary>
        /// 加算スペクトルフラグ ＯＮ ＯＦＦを取得・設定します
        /// </summary>
        public bool PeakAdd { get => (bool)this[Item.PeakAdd]; set => this[Item.PeakAdd] = value; }

        #endregion
    }
}
