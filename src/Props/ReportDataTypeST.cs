namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// A request for the report data of ST spectra: which spectrum (filtered by element and
	/// X-ray line), which waveform to draw and whether to draw the peak synthesis or the curve
	/// fitting.
	/// </summary>
	[PropsClass]
	public class ReportDataTypeST : ReportDataTypeBase
	{
		/// <summary>
		/// The items of the request: those of <see cref="ReportDataTypeBase"/> and the ST ones.
		/// </summary>
		[PropsEnum]
		public new enum Item
		{
			/// <summary>The kind of report data.</summary>
			[PropItem(typeof(ReportDataType))]
			Type,
			/// <summary>The result that a text or table shows.</summary>
			[PropItem(typeof(CommentType))]
			TextType,
			/// <summary>How the spectrum is chosen.</summary>
			[PropItem(typeof(FilterTypes))]
			Filter,
			/// <summary>The element of the spectrum, or no element for any.</summary>
			[PropItem(typeof(Element))]
			FilterElement,
			/// <summary>The X-ray line of the spectrum, or null for any.</summary>
			[PropItem(typeof(XRayType?))]
			FilterXRayType,
			/// <summary>Whether the curve fitting (peak separation) is drawn.</summary>
			[PropItem(typeof(bool))]
			GraphicDrawSeparation,
			/// <summary>Whether the peak synthesis is drawn.</summary>
			[PropItem(typeof(bool))]
			GraphicDrawSynthesis,
			/// <summary>The waveform of the spectrum that is drawn.</summary>
			[PropItem(typeof(WaveformType))]
			GraphicType
		}

		/// <summary>
		/// How the spectrum of a request is chosen.
		/// </summary>
		public enum FilterTypes
		{
			/// <summary>No filter: the first spectrum.</summary>
			None,
			/// <summary>All spectra.</summary>
			All,
			/// <summary>The first spectrum of the element and X-ray line.</summary>
			Element
		}

		/// <summary>
		/// Initializes a request for a picture of the raw waveform of the first spectrum.
		/// </summary>
		public ReportDataTypeST()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets or sets how the spectrum is chosen.</summary>
		public FilterTypes Filter
		{
			get { return (FilterTypes)this[Item.Filter]; }
			set { this[Item.Filter] = value; }
		}

		/// <summary>Gets or sets the element of the spectrum, or no element for any.</summary>
		public Element FilterElement
		{
			get { return (Element)this[Item.FilterElement]; }
			set { this[Item.FilterElement] = value; }
		}

		/// <summary>Gets or sets the X-ray line of the spectrum, or null for any.</summary>
		public XRayType? FilterXRayType
		{
			get { return (XRayType?)this[Item.FilterXRayType]; }
			set { this[Item.FilterXRayType] = value; }
		}

		/// <summary>Gets or sets whether the curve fitting (peak separation) is drawn.</summary>
		public bool GraphicDrawSeparation
		{
			get { return (bool)this[Item.GraphicDrawSeparation]; }
			set { this[Item.GraphicDrawSeparation] = value; }
		}

		/// <summary>Gets or sets whether the peak synthesis is drawn.</summary>
		public bool GraphicDrawSynthesis
		{
			get { return (bool)this[Item.GraphicDrawSynthesis]; }
			set { this[Item.GraphicDrawSynthesis] = value; }
		}

		/// <summary>
		/// Gets the waveform of the spectrum that is drawn, as the number of a
		/// <see cref="WaveformType"/>; it is kept as that enum, so the numbers match.
		/// </summary>
		public int GraphicType
		{
			get { return (int)(WaveformType)this[Item.GraphicType]; }
		}
	}
}
