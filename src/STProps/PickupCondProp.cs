using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// ピーク情報算出条件保持プロパティクラス
    /// </summary>
    [PropsClass]
    public class PickupCondProp : PropsBase
    {
        #region プロパティ項目
        /// <summary>
        /// プロパティ項目
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>WL位置</summary>
            [PropItem(typeof(double))]
            WLPosition,
            /// <summary>単位(um)</summary>
            [PropItem(typeof(double))]
            Unit,
            /// <summary>最大ﾋﾟｰｸ数</summary>
            [PropItem(typeof(int))]
            MaxPickupCount,
            /// <summary>ｸﾞﾗﾌ表示順</summary>
            [PropItem(typeof(bool))]
            DisplayOrder,
            /// <summary>ﾋﾟｰｸ優先表示順位</summary>
            [PropItem(typeof(PeakDisplayOrder))]
            PeakDisplayOrder
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PickupCondProp()
            : base(typeof(Item), "1.00")
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// WL位置を取得・設定します
        /// </summary>
        public double WLPosition { get => (double)this[Item.WLPosition]; set => this[Item.WLPosition] = value; }

        /// <summary>
        /// 単位を取得・設定します
        /// </summary>
        public double Unit { get => (double)this[Item.Unit]; set => this[Item.Unit] = value; }

        /// <summary>
        /// 最大ピーク数を取得・設定します
        /// </summary>
        public int MaxPickupCount { get => (int)this[Item.MaxPickupCount]; set => this[Item.MaxPickupCount] = value; }

        /// <summary>
        /// グラフ表示順を取得・設定します
        /// </summary>
        public bool DisplayOrder { get => (bool)this[Item.DisplayOrder]; set => this[Item.DisplayOrder] = value; }

        /// <summary>
        /// ピーク優先表示順位を取得・設定します
        /// </summary>
        public PeakDisplayOrder PeakDisplayOrder { get => (PeakDisplayOrder)this[Item.PeakDisplayOrder]; set => this[Item.PeakDisplayOrder] = value; }

        #endregion
    }
}
