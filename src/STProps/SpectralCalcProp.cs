/*
 * Holds the settings and results of a spectrum calculation. It stores a list of input spectrum
 * entries, the calculation mode, a ratio string, an axis unit, a negate flag, the result text, a
 * list of matched peak-info entries, a spectrum path and a flag for whether a result exists.
 * Scalar items are read and written through the PropsBase indexer. The two list items are declared
 * with PropList instead of PropItem and have getters only.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.Common;
using Calvetix.XB.Epma.Mathematics;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary>
    /// スペクトル処理の範囲指定を行うプロパティ
    /// </summary>
    [PropsClass]
    public class SpectralCalcProp : PropsBase
    {
        public SpectralCalcProp()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>演算データ</summary>
            [PropList(typeof(SpectrumDataProp))]
            SpectrumData,
            /// <summary>演算式指定</summary>
            [PropItem(typeof(CalculationTypes))]
            CalcMode,
            /// <summary>レシオ入力</summary>
            [PropItem(typeof(string))]
            UserDefinedRE,
            /// <summary>AxisUnit</summary>
            [PropItem(typeof(string))]
            AxisUnit,
            /// <summary>計算結果の値を負数にするか否か</summary>
            [PropItem(typeof(bool))]
            NegativeValue,
            /// <summary>計算結果</summary>
            [PropItem(typeof(string))]
            DataResult,
            /// <summary>計算結果にマッチした標準スペクトル条件</summary>
            [PropList(typeof(PeakInfoProp))]
            CalcPeakInfo,
            /// <summary>スペクトルPath</summary>
            [PropItem(typeof(string))]
            SepctrumPath,
            /// <summary>スペクトル演算結果があるかのフラグ</summary>
            [PropItem(typeof(bool))]
            SpectrumCalc,
        }
        /// <summary>
        /// 演算データ
        /// </summary>
        public PropsList<SpectrumDataProp> SpectrumData
        {
            // No setter: callers add, remove or change SpectrumDataProp entries in the returned
            // list itself rather than assigning a new list.
            get { return (PropsList<SpectrumDataProp>)base[Item.SpectrumData]; }
        }

        /// <summary>演算式指定</summary>
        public CalculationTypes CalcMode
        {
            // Casts the stored object to CalculationTypes; a stored value of another type throws
            // InvalidCastException.
            get { return (CalculationTypes)base[Item.CalcMode]; }
            set { base[Item.CalcMode] = value; }
        }

        /// <summary>レシオ</summary>
        public string UserDefinedRE
        {
            get { return (string)base[Item.UserDefinedRE]; }
            set { base[Item.UserDefinedRE] = value; }
        }

        /// <summary>AxisUnit</summary>
        public string AxisUnit
        {
            get { return (string)base[Item.AxisUnit]; }
            set { base[Item.AxisUnit] = value; }
        }

        /// <summary>計算結果の値を負数にするか否か</summary>
        public bool NegativeValue
        {
            get { return (bool)base[Item.NegativeValue]; }
            // NegativeValue is only stored here; nothing in this class applies the sign to
            // DataResult.
            set { base[Item.NegativeValue] = value; }
        }

        /// <summary>計算結果</summary>
        public string DataResult
        {
            get { return (string)base[Item.DataResult]; }
            set { base[Item.DataResult] = value; }
        }
        /// <summary>計算結果にマッチした標準スペクトル条件</summary>
        public PropsList<PeakInfoProp> CalcPeakInfo
        {
            // Also get-only, like SpectrumData: matched PeakInfoProp entries are managed through
            // the returned list.
            get { return (PropsList<PeakInfoProp>)base[Item.CalcPeakInfo]; }
        }
        
        /// <summary> スペクトルPath</summary>
        public string SepctrumPath
        {
            get { return (string)base[Item.SepctrumPath]; }
            set { base[Item.SepctrumPath] = value; }
        }

        /// <summary>スペクトル演算結果があるかのフラグ</summary>
        public bool SpectrumCalc
        {
            // A separate flag from DataResult; setting a result string does not set this to true,
            // so callers must update both together.
            get { return (bool)base[Item.SpectrumCalc]; }
            set { base[Item.SpectrumCalc] = value; }
        }
    }
}
