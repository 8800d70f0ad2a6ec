/*
 * Holds the display settings for a curve spectrum: the wavelength range, the intensity range, an
 * intensity used when zoomed, and graph and stretch sizes. Each value is kept in the PropsBase
 * store under a key of the Item enumeration, and that key's PropItem attribute gives the value
 * type. Each property reads or writes its key with a cast. The base is constructed with the Item
 * type and the version text "1.00".
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Types;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class CurvSpectrumDispProp : PropsBase
    {
        /// <summary>
        /// ローカルデータのハードコードされている[プロパティ名]/[Prop]列挙子です。
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// The type given here is the one the matching property casts to when reading, so the
            /// two must be changed together.
            /// </summary>
            [PropItem(typeof(double))]
            StrtWL,
            [PropItem(typeof(double))]
            EndWL,
            [PropItem(typeof(double))]
            MaxIntensity,
            [PropItem(typeof(double))]
            MinIntensity,
            [PropItem(typeof(double))]
            ZoomIntensity,
            /// <summary>
            /// The size items from here on are integers, unlike the wavelength and intensity items
            /// above, which are doubles.
            /// </summary>
            [PropItem(typeof(int))]
            GraphWidth,
            [PropItem(typeof(int))]
            GraphHeight,
            [PropItem(typeof(int))]
            StretchWidth,
            [PropItem(typeof(int))]
            StretchHeight
        }

        /// <summary>
        /// CurvSpectrumDispProp クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CurvSpectrumDispProp()
            : base(typeof(Item), "1.00")
        {

        }
        /// <summary>
        /// 始点波長(表示に現れる最小波)を取得・設定します。
        /// </summary>
        /// <value>
        /// 始点波長(表示に現れる最小波)を指定します。
        /// </value>
        public double StrtWL
        {
            get { return (double)this[Item.StrtWL]; }
            set { this[Item.StrtWL] = value; }
        }
        /// <summary>
        /// 終点波長(表示に現れる最大波)を取得・設定します。
        /// </summary>
        /// <value>
        /// 終点波長(表示に現れる最大波)を指定します。
        /// </value>
        public double EndWL
        {
            get { return (double)this[Item.EndWL]; }
            set { this[Item.EndWL] = value; }
        }
        /// <summary>
        /// 最大強度(表示される強度の縦の最大数字)を取得・設定します。
        /// </summary>
        /// <value>
        /// 最大強度(表示される強度の縦の最大数字)を指定します。
        /// </value>
        public double MaxIntensity
        {
            get { return (double)this[Item.MaxIntensity]; }
            set { this[Item.MaxIntensity] = value; }
        }
        /// <summary>
        /// 最小強度(表示される強度の縦の最小数字)を取得・設定します。(基本的には0ですが、log表示などの場合は最小値は0にできない場合があります)
        /// </summary>
        /// <value>
        /// 最小強度(表示される強度の縦の最小数字)を指定します。(基本的には0ですが、log表示などの場合は最小値は0にできない場合があります)
        /// </value>
        public double MinIntensity
        {
            get { return (double)this[Item.MinIntensity]; }
            set { this[Item.MinIntensity] = value; }
        }

        /// <summary>ズーム時のMaxIntensity</summary>
        public double ZoomIntensity
        {
            // It is stored under its own key, so setting it leaves MaxIntensity unchanged.
            get { return (double)this[Item.ZoomIntensity]; }
            set { this[Item.ZoomIntensity] = value; }
        }
        /// <summary>
        /// 波形表示画面の幅を取得・設定します。
        /// </summary>
        /// <value>
        /// 波形表示画面の幅を保持する値を指定します。
        /// </value>
        public int GraphWidth
        {
            // Like the other size items it is stored as an int, so only whole units are kept.
            get { return (int)this[Item.GraphWidth]; }
            set { this[Item.GraphWidth] = value; }
        }
        /// <summary>
        /// 波形表示画面の高さを取得・設定します。
        /// </summary>
        /// <value>
        /// 波形表示画面の高さを保持する値を指定します。
        /// </value>
        public int GraphHeight
        {
            get { return (int)this[Item.GraphHeight]; }
            set { this[Item.GraphHeight] = value; }
        }
        /// <summary>
        /// ストレッチの幅を取得・設定します。
        /// </summary>
        /// <value>
        /// ストレッチの幅を保持する値を指定します。
        /// </value>
        public int StretchWidth
        {
            get { return (int)this[Item.StretchWidth]; }
            set { this[Item.StretchWidth] = value; }
        }
        /// <summary>
        /// ストレッチの高さを取得・設定します。
        /// </summary>
        /// <value>
        /// ストレッチの高さを保持する値を指定します。
        /// </value>
        public int StretchHeight
        {
            get { return (int)this[Item.StretchHeight]; }
            set { this[Item.StretchHeight] = value; }
        }
    }
}
