/*
 * Holds the values describing one separated peak curve: its centre, half-maximum widths, height, G
 * ratio and area intensity, plus a type name and a curve name. As in the other property classes,
 * each value sits in the PropsBase store under an Item key whose PropItem attribute gives its
 * type. Each property casts the value on read and stores it on write. CurveProp keeps these
 * objects in a list under its SeperationPk key.
 */
using System;

using Calvetix.XB.Epma.Base;


namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class SeperationPeakProp : PropsBase
    {
        /// <summary>
        /// ローカルデータのハードコードされている[プロパティ名]/[Prop]列挙子です。
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>
            /// All items are doubles except CurveTypeName and CurveName, which are strings; each
            /// property's cast follows this.
            /// </summary>
            [PropItem(typeof(double))]
            CurveCentre,
            [PropItem(typeof(double))]
            CurveHM,
            [PropItem(typeof(double))]
            CurveHigh,
            [PropItem(typeof(double))]
            CurveLHM,
            [PropItem(typeof(double))]
            CurveRHM,
            [PropItem(typeof(string))]
            CurveTypeName,
            [PropItem(typeof(double))]
            CurveGRatio,
            [PropItem(typeof(double))]
            CurveAreaInt,
            [PropItem(typeof(string))]
            CurveName
        }

        /// <summary>
        /// SeperationPeakProp クラスの新しいインスタンスを初期化します。
        /// </summary>
        public SeperationPeakProp()
            : base(typeof(Item), "1.00")
        {

        }

        /// <summary>スペク曲線のCenter波長・強度の情報を取得・設定します。</summary>
        public Double CurveCentre
        {
            // Double is the same type as double, so this cast matches the double declared for
            // CurveCentre.
            get { return (Double)this[Item.CurveCentre]; }
            set { this[Item.CurveCentre] = value; }
        }
        /// <summary>スペク曲線のHM幅を取得・設定します。</summary>
        public Double CurveHM
        {
            get { return (Double)this[Item.CurveHM]; }
            set { this[Item.CurveHM] = value; }
        }

        /// <summary>スペク曲線のHigh波長・強度の情報を取得・設定します。</summary>
        public Double CurveHigh
        {
            get { return (Double)this[Item.CurveHigh]; }
            set { this[Item.CurveHigh] = value; }
        }
        /// <summary>スペク曲線のLHM波長・強度の情報を取得・設定します。</summary>
        public Double CurveLHM
        {
            get { return (Double)this[Item.CurveLHM]; }
            set { this[Item.CurveLHM] = value; }
        }
        /// <summary>スペク曲線のRHM波長・強度の情報を取得・設定します。</summary>
        public Double CurveRHM
        {
            get { return (Double)this[Item.CurveRHM]; }
            set { this[Item.CurveRHM] = value; }
        }

        /// <summary>
        /// Kept as a separate string from CurveName, under its own key.
        /// </summary>
        public string CurveTypeName
        {
            get { return (string)this[Item.CurveTypeName]; }
            set { this[Item.CurveTypeName] = value; }
        }

        /// <summary>スペク曲線の計算表示のチェック(Γベータ)を取得・設定します。</summary>
        public Double CurveGRatio
        {
            get { return (Double)this[Item.CurveGRatio]; }
            set { this[Item.CurveGRatio] = value; }
        }

        public Double CurveAreaInt
        {
            get { return (Double)this[Item.CurveAreaInt]; }
            // The area intensity is stored as given; this class does not compute it from the other
            // values.
            set { this[Item.CurveAreaInt] = value; }
        }

        public string CurveName
        {
            get { return (string)this[Item.CurveName]; }
            set { this[Item.CurveName] = value; }
        }
    }

}
