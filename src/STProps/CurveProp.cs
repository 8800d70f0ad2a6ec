/*
 * Groups the settings for curve work on a spectrum in one property store. The store holds a nested
 * display-settings object and a waveform processing object, along with lists of separated peaks,
 * peak information and curve information. It also holds on/off switches, a type name and a save
 * path. In the Item enumeration, single values are declared with PropItem and lists with PropList.
 * Properties backed by a list have only a getter, so callers change the list's contents rather
 * than replace the list. The nested objects and plain values can be replaced through their
 * setters.
 */
using Calvetix.XB.Epma.Base;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class CurveProp : PropsBase
    {
        /// <summary>
        /// ローカルデータのハードコードされている[プロパティ名]/[Prop]列挙子です。
        /// </summary>
        [PropsEnum]
        public enum Item
        {
            [PropItem(typeof(CurvSpectrumDispProp))]
            CurvSpectrumDisp,
            /// <summary>
            /// Declared with PropList, so the store keeps a list of SeperationPeakProp entries
            /// under this key rather than a single value.
            /// </summary>
            [PropList(typeof(SeperationPeakProp))]
            SeperationPk,
            [PropItem(typeof(bool))]
            BGCursor,
            [PropList(typeof(PeakInfoProp))]
            CurvePeakInfo,
            [PropItem(typeof(WaveFormTypeProcessProp))]
            CurvWaveFormProcess,
            [PropList(typeof(SpectrumCurveInfoProp))]
            CurveInfo,
            [PropItem(typeof(bool))]
            CurveVertical,
            [PropItem(typeof(bool))]
            CurveXray,
            [PropItem(typeof(bool))]
            CurveFitting,
            [PropItem(typeof(bool))]
            DiffCurve,
            [PropItem(typeof(bool))]
            CurveSave,
            [PropItem(typeof(string))]
            CurveType,
            [PropItem(typeof(string))]
            CurveSavePath
        }

        /// <summary>
        /// CurveProp クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CurveProp()
            : base(typeof(Item), "1.00")
        {

        }

        /// <summary>スペクトルの波長・強度の情報を取得・設定します。</summary>
        public CurvSpectrumDispProp CurvSpectrumDisp
        {
            get { return (CurvSpectrumDispProp)this[Item.CurvSpectrumDisp]; }
            set { this[Item.CurvSpectrumDisp] = value; }
        }
        public PropsList<SeperationPeakProp> SeperationPk
        {
            // The property is read-only, so the list under this key cannot be swapped through this
            // class.
            get { return (PropsList<SeperationPeakProp>)this[Item.SeperationPk]; }
        }
        public bool BGCursor
        {
            get { return (bool)this[Item.BGCursor]; }
            set { this[Item.BGCursor] = value; }
        }
        public PropsList<PeakInfoProp> CurvePeakInfo
        {
            get { return (PropsList<PeakInfoProp>)this[Item.CurvePeakInfo]; }
        }
        public WaveFormTypeProcessProp CurvWaveFormProcess
        {
            get { return (WaveFormTypeProcessProp)this[Item.CurvWaveFormProcess]; }
            set { this[Item.CurvWaveFormProcess] = value; }
        }
        public PropsList<SpectrumCurveInfoProp> CurveInfo
        {
            get { return (PropsList<SpectrumCurveInfoProp>)this[Item.CurveInfo]; }
        }
        public bool CurveVertical
        {
            get { return (bool)this[Item.CurveVertical]; }
            set { this[Item.CurveVertical] = value; }
        }
        public bool CurveXray
        {
            get { return (bool)this[Item.CurveXray]; }
            set { this[Item.CurveXray] = value; }
        }
        public bool CurveFitting
        {
            get { return (bool)this[Item.CurveFitting]; }
            set { this[Item.CurveFitting] = value; }
        }

        /// <summary>差曲線</summary>
        public bool DiffCurve
        {
            get { return (bool)this[Item.DiffCurve]; }
            set { this[Item.DiffCurve] = value; }
        }


        /// <summary>カーブを保存するか</summary>
        public bool CurveSave
        {
            get { return (bool)this[Item.CurveSave]; }
            set { this[Item.CurveSave] = value; }
        }
        /// <summary>
        /// Free text; nothing in this class limits it to particular curve types.
        /// </summary>
        public string CurveType
        {
            get { return (string)this[Item.CurveType]; }
            set { this[Item.CurveType] = value; }
        }
        public string CurveSavePath
        {
            get { return (string)this[Item.CurveSavePath]; }
            // Stored as given; nothing in this class checks the path.
            set { this[Item.CurveSavePath] = value; }
        }
    }

}
