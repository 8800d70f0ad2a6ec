/*
 * Groups the sub-settings of spectrum data processing into one property object, where each Item
 * entry holds a whole nested property object. The getters cast the stored object back to its
 * class, and writing through a setter replaces the whole entry.
 */
using Calvetix.XB.Epma.Base;

namespace Calvetix.XB.Epma.Data.STProps
{
    /// <summary> データ処理情報プロパティ </summary>
    [PropsClass]
    public class STDataProcProp : PropsBase
    {
        /// <summary> データ処理情報プロパティ </summary>
        public STDataProcProp()
            : base(typeof(Item), "1.00")
        {
            //none
        }

        /// <summary>プロパティの項目</summary>
        [PropsEnum]
        public enum Item
        {
            /// <summary>スペクトル情報</summary>
            [PropItem(typeof(SpectrumDispProp))]
            Spectrum,
            /// <summary>ST処理情報</summary>
            [PropItem(typeof(STProcessProp))]
            STProcess,
            /// <summary>ピーク比較情報</summary>
            [PropItem(typeof(PeakCompProp))]
            PeakComp,
            /// <summary>曲線近似情報</summary>
            [PropItem(typeof(CurveProp))]
            CurveFitting,
            /// <summary>スペクトル演算</summary>
            [PropItem(typeof(SpectralCalcProp))]
            SpectrumCalc,
        }

        /// <summary>スペクトル情報</summary>
        public SpectrumDispProp Spectrum
        {
            // Reference cast: a null entry comes back as null, so callers should not assume the
            // sub-object exists before it has been set.
            get { return (SpectrumDispProp)base[Item.Spectrum]; }
            set { base[Item.Spectrum] = value; }
        }

        /// <summary>ST処理情報</summary>
        public STProcessProp STProcess
        {
            get { return (STProcessProp)base[Item.STProcess]; }
            set { base[Item.STProcess] = value; }
        }

        /// <summary>ピーク比較情報</summary>
        public PeakCompProp PeakComp
        {
            get { return (PeakCompProp)base[Item.PeakComp]; }
            set { base[Item.PeakComp] = value; }
        }

        public CurveProp CurveFitting
        {
            get { return (CurveProp)base[Item.CurveFitting]; }
            set { base[Item.CurveFitting] = value; }
        }

        public SpectralCalcProp SpectrumCalc
        {
            // This entry holds an entire SpectralCalcProp, whose own SpectrumCalc item is only a
            // bool flag, so the shared name refers to two different things.
            get { return (SpectralCalcProp)base[Item.SpectrumCalc]; }
            set { base[Item.SpectrumCalc] = value; }
        }
    }
}
