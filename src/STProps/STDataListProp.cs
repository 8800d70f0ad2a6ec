using Calvetix.XB.Epma.Base;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// ＳＴ分析シンプルデータリスト表示設定クラス
    /// </summary>
    [PropsClass]
    public class STDataListProp : PropsBase
    {
        #region プロパティ項目定義
        /// <summary>
        /// プロパティ項目
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>マルチ表示設定</summary>
            [PropItem(typeof(MultiDisplaySettingsProp))]
            MultiDispSettings,
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public STDataListProp()
            :base(typeof(Item), "1.00")
        {
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// マルチ表示設定
        /// </summary>
        public MultiDisplaySettingsProp MultiDispSettings { get => (MultiDisplaySettingsProp)this[Item.MultiDispSettings]; set => this[Item.MultiDispSettings] = value; }
        #endregion
    }
}
