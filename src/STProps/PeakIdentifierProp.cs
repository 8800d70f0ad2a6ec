using Calvetix.XB.Epma.Types;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// ピーク情報プロパティクラス
    /// </summary>
    [PropsClass]
    public class PeakIdentifierProp : PropsBase
    {
        #region プロパティ項目
        /// <summary>
        /// プロパティ項目
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>元素名</summary>
            [PropItem(typeof(Element))]
            Element,
            /// <summary>Ｘ線名称</summary>
            [PropItem(typeof(string))]
            XRayName,
            /// <summary>Ｘ線の種類</summary>
            [PropItem(typeof(XRayType))]
            XRayType,
            /// <summary>ピーク位置</summary>
            [PropItem(typeof(double))]
            PeakWL,
            /// <summary>ピーク名称</summary>
            [PropItem(typeof(string))]
            PeakName,
            /// <summary>ピーク強度比</summary>
            [PropItem(typeof(double))]
            IntensityRatio
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PeakIdentifierProp()
            : base(typeof(Item), "1.00")
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 元素名を取得・設定します
        /// </summary>
        public Element Element { get => (Element)this[Item.Element]; set => this[Item.Element] = value; }

        /// <summary>
        /// Ｘ線名称を取得・設定します
        /// </summary>
        public string XRayName { get => (string)this[Item.XRayName]; set => this[Item.XRayName] = value; }

        /// <summary>
        /// Ｘ線の種類を取得・設定します
        /// </summary>
        public XRayType XRayType { get => (XRayType)this[Item.XRayType]; set => this[Item.XRayType] = value; }

        /// <summary>
        /// ピーク位置を取得・設定します
        /// </summary>
        public double PeakWL { get => (double)this[Item.PeakWL]; set => this[Item.PeakWL] = value; }

        /// <summary>
        /// ピーク名称を取得・設定します
        /// </summary>
        public string PeakName { get => (string)this[Item.PeakName]; set => this[Item.PeakName] = value; }

        /// <summary>
        /// ピーク強度比を取得・設定します
        /// </summary>
        public double IntensityRatio { get => (double)this[Item.IntensityRatio]; set => this[Item.IntensityRatio] = value; }
        #endregion
    }
}
