/*
 * Collects the settings of one spectrum-processing session into a single root object, and defines
 * SpectrumProp as the entry type of its Spectrum1 list. STProcessProp nests the other classes of
 * this folder as child entries (GraphDispProp, PeakMarkerProp with its PeakElementProp list,
 * WaveFormTypeProcessProp and PeakSearchProp) next to plain flags, numbers, strings and lists of
 * further prop types. Every property goes through the inherited indexer keyed by the nested Item
 * enum. Reading a child returns the object the base holds under that key, and writing one assigns
 * a new object under it.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;
using System;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class STProcessProp: PropsBase
	{
		/// <summary>
		/// The members take implicit values 0, 1, 2 and so on in declaration order, so inserting
		/// one in the middle shifts the value of every later member. A PropList member gets a
		/// getter-only list property, while a PropItem member gets a get and set pair whose cast
		/// matches its declared type.
		/// </summary>
		[PropsEnum()]
		public enum Item
		{
			[PropList(typeof(SpectrumProp))] Spectrum1,
			[PropItem(typeof(string))] EleDataCMB,
			[PropItem(typeof(WaveTypes))] WaveformType,
			[PropItem(typeof(bool))] Baseline,
			[PropItem(typeof(bool))] Vertical,
			[PropItem(typeof(bool))] XRay,
			[PropItem(typeof(bool))] ROI,
			/// <summary>
			/// These four entries hold whole objects of the prop classes defined alongside this
			/// one. Their own settings therefore sit one level below this object and are reached
			/// as, for example, GraphDisplay.GridColor.
			/// </summary>
			[PropItem(typeof(GraphDispProp))] GraphDisplay,
			[PropItem(typeof(PeakMarkerProp))] PeakMarker,
			[PropItem(typeof(WaveFormTypeProcessProp))] WaveFormProcess,
			[PropItem(typeof(PeakSearchProp))] PeakSearch,
			[PropList(typeof(PeakInfoProp))] PeakInfo,
			[PropItem(typeof(PeakInfoCalcProp))] PeakInfoCalc,
			[PropItem(typeof(bool))] IntensityRatioError,
			[PropItem(typeof(double))] IntensityError,
			[PropItem(typeof(PickupCondProp))] PickupCond,
			[PropItem(typeof(STSpectrumDispProp))] SpectrumDisp,
			[PropList(typeof(PeakIdentifierProp))] PeakIdentifier,
			[PropItem(typeof(bool))] QualIdentifier,
			[PropItem(typeof(bool))] WaveProcessPrev,
			[PropItem(typeof(bool))] BGCursor,
			[PropItem(typeof(string))] SavePath,
			[PropItem(typeof(bool))] SpectralCutDown,
			[PropItem(typeof(double))] SpectralMaxWL,
			[PropItem(typeof(double))] SpectralMinWL,
			[PropItem(typeof(int))] ComboIndex,
			/// <summary>
			/// PeakPosProp appears twice: as a list under Peakpos, which has no setter, and as a
			/// single replaceable entry under DrawNoteLablePos.
			/// </summary>
			[PropList(typeof(PeakPosProp))] Peakpos,
			[PropItem(typeof(PeakPosProp))] DrawNoteLablePos
		}
		public STProcessProp():
			base(typeof(Item), "1.00")
		{
		}
		/// <summary>
		/// Like the other PropList properties here, this one has no setter; callers add or remove
		/// SpectrumProp entries on the returned list.
		/// </summary>
		public PropsList<SpectrumProp> Spectrum1
		{
			get
			{
				return (PropsList<SpectrumProp>)this[Item.Spectrum1];
			}
		}

        public string EleDataCMB
        {
            get { return (string)this[Item.EleDataCMB]; } 
            set { this[Item.EleDataCMB] = value; }
        }

        public WaveTypes WaveformType
        {
            get { return (WaveTypes)this[Item.WaveformType]; }
            set { this[Item.WaveformType] = value; }
        }
        
        public bool Baseline
        {
            get { return (bool)this[Item.Baseline]; }
            set { this[Item.Baseline] = value; }
        }
        
        public bool Vertical
        {
            get { return (bool)this[Item.Vertical]; }
            set { this[Item.Vertical] = value; }
        }

        /// <summary>
        /// Here XRay is a bool flag, unrelated in type to the XRayProp entry of the same name in
        /// PeakElementProp. Each nested Item enum is its own type, so the names do not clash.
        /// </summary>
        public bool XRay
        {
            get { return (bool)this[Item.XRay]; }
            set { this[Item.XRay] = value; }
        }
        
        public bool ROI
        {
            get { return (bool)this[Item.ROI]; }
            set { this[Item.ROI] = value; }
        }

        public GraphDispProp GraphDisplay
        {
            get { return (GraphDispProp)this[Item.GraphDisplay]; }
            set { this[Item.GraphDisplay] = value; }
        }

        public PeakMarkerProp PeakMarker
        {
            get { return (PeakMarkerProp)this[Item.PeakMarker]; }
            set { this[Item.PeakMarker] = value; }
        }

        public WaveFormTypeProcessProp WaveFormProcess
        {
            get { return (WaveFormTypeProcessProp)this[Item.WaveFormProcess]; }
            set { this[Item.WaveFormProcess] = value; }
        }

        public PeakSearchProp PeakSearch
        {
            get { return (PeakSearchProp)this[Item.PeakSearch]; }
            set { this[Item.PeakSearch] = value; }
        }

        public PropsList<PeakInfoProp> PeakInfo
        {
            get { return (PropsList<PeakInfoProp>)this[Item.PeakInfo]; }
        }

        public PeakInfoCalcProp PeakInfoCalc
        {
            get { return (PeakInfoCalcProp)this[Item.PeakInfoCalc]; }
            set { this[Item.PeakInfoCalc] = value; }
        }

        public bool IntensityRatioError
        {
            get { return (bool)this[Item.IntensityRatioError]; }
            set { this[Item.IntensityRatioError] = value; }
        }

        public double IntensityError
        {
            get { return (double)this[Item.IntensityError]; }
            set { this[Item.IntensityError] = value; }
        }
        
        public PickupCondProp PickupCond
        {
            get { return (PickupCondProp)this[Item.PickupCond]; }
            set { this[Item.PickupCond] = value; }
        }

        public STSpectrumDispProp SpectrumDisp
        {
            get { return (STSpectrumDispProp)this[Item.SpectrumDisp]; }
            set { this[Item.SpectrumDisp] = value; }
        }

        public PropsList<PeakIdentifierProp> PeakIdentifier
        {
            get { return (PropsList<PeakIdentifierProp>)this[Item.PeakIdentifier]; }
        }

        public bool QualIdentifier
        {
            get { return (bool)this[Item.QualIdentifier]; }
            set { this[Item.QualIdentifier] = value; }
        }
        
        public bool WaveProcessPrev
        {
            get { return (bool)this[Item.WaveProcessPrev]; }
            set { this[Item.WaveProcessPrev] = value; }
        }

        public bool BGCursor
        {
            get { return (bool)this[Item.BGCursor]; }
            set { this[Item.BGCursor] = value; }
        }

        public string SavePath
        {
            get { return (string)this[Item.SavePath]; }
            set { this[Item.SavePath] = value; }
        }
        
        public bool SpectralCutDown
        {
            get { return (bool)this[Item.SpectralCutDown]; }
            set { this[Item.SpectralCutDown] = value; }
        }

        /// <summary>
        /// SpectralMaxWL and SpectralMinWL are stored as separate entries, and nothing in this
        /// class checks that one lies below the other.
        /// </summary>
        public double SpectralMaxWL
        {
            get { return (double)this[Item.SpectralMaxWL]; }
            set { this[Item.SpectralMaxWL] = value; }
        }
        
        public double SpectralMinWL
        {
            get { return (double)this[Item.SpectralMinWL]; }
            set { this[Item.SpectralMinWL] = value; }
        }
        
        /// <summary>
        /// Stored as a plain int with no range check, so this class does not tie it to the size of
        /// any list.
        /// </summary>
        public int ComboIndex
        {
            get { return (int)this[Item.ComboIndex]; }
            set { this[Item.ComboIndex] = value; }
        }

        public PropsList<PeakPosProp> Peakpos
        {
            get { return (PropsList<PeakPosProp>)this[Item.Peakpos]; }
        }

        public PeakPosProp DrawNoteLablePos
        {
            get { return (PeakPosProp)this[Item.DrawNoteLablePos]; }
            set { this[Item.DrawNoteLablePos] = value; }
        }
    }

    /// <summary>
    /// Describes one entry of STProcessProp.Spectrum1: an Element, an XRayType, file name and data
    /// strings, and two ints. All of them are kept by Item key in the base, like the other classes
    /// here.
    /// </summary>
    [PropsClass()]
    public class SpectrumProp : PropsBase
    {
        [PropsEnum()]
        public enum Item
        {
            [PropItem(typeof(Element))] Element,
            [PropItem(typeof(XRayType))] XrayType,
            [PropItem(typeof(string))] FileName,
            [PropItem(typeof(string))] Filedata,
            /// <summary>
            /// Sequence and Channel are unboxed to int, so a value stored as another numeric type,
            /// such as a long, would throw on read.
            /// </summary>
            [PropItem(typeof(int))] Sequence,
            [PropItem(typeof(string))] DataFileName,
            [PropItem(typeof(int))] Channel

        }

        public SpectrumProp() :
            base(typeof(Item), "1.00")

        {
        }

        public Element Element
        {
            get { return (Element)this[Item.Element]; }
            set { this[Item.Element] = value; }
        }

        public XRayType XrayType
        {
            get { return (XRayType)this[Item.XrayType]; }
            set { this[Item.XrayType] = value; }
        }

        /// <summary>
        /// Declared as System.String, which is the same type as the string used by the cast in the
        /// getter.
        /// </summary>
        public String FileName
        {
            get { return (string)this[Item.FileName]; }
            set { this[Item.FileName] = value; }
        }

        public string Filedata
        {
            get { return (string)this[Item.Filedata]; }
            set { this[Item.Filedata] = value; }
        }

        public int Sequence
        {
            get { return (int)this[Item.Sequence]; }
            set { this[Item.Sequence] = value; }
        }

        public string DataFileName
        {
            get { return (string)this[Item.DataFileName]; }
            set { this[Item.DataFileName] = value; }
        }
        public int Channel
        {
            get { return (int)this[Item.Channel]; }
            set { this[Item.Channel] = value; }
        }
    }
}
