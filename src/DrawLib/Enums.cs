namespace Calvetix.XB.Epma.DrawLib
{
	/// <summary>
	/// Whether a part of a drawing is wanted. The files spell the two values in several ways; the
	/// spellings of one value are aliases, so <c>Required.True == Required.On</c>.
	/// </summary>
	public enum Required
	{
		/// <summary>Wanted.</summary>
		On = 0,
		/// <summary>Wanted (another spelling of <see cref="On"/>).</summary>
		True = On,
		/// <summary>Wanted (another spelling of <see cref="On"/>).</summary>
		TRUE = On,
		/// <summary>Wanted (another spelling of <see cref="On"/>).</summary>
		ON = On,
		/// <summary>Wanted (another spelling of <see cref="On"/>).</summary>
		Yes = On,
		/// <summary>Wanted (another spelling of <see cref="On"/>).</summary>
		YES = On,
		/// <summary>Wanted (another spelling of <see cref="On"/>).</summary>
		ENABLED = On,

		/// <summary>Not wanted.</summary>
		Off = 1,
		/// <summary>Not wanted (another spelling of <see cref="Off"/>).</summary>
		False = Off,
		/// <summary>Not wanted (another spelling of <see cref="Off"/>).</summary>
		FALSE = Off,
		/// <summary>Not wanted (another spelling of <see cref="Off"/>).</summary>
		OFF = Off,
		/// <summary>Not wanted (another spelling of <see cref="Off"/>).</summary>
		No = Off,
		/// <summary>Not wanted (another spelling of <see cref="Off"/>).</summary>
		NO = Off,
		/// <summary>Not wanted (another spelling of <see cref="Off"/>).</summary>
		DISABLED = Off
	}

	/// <summary>
	/// Where a <see cref="DrawLabel"/> is placed around its rectangle (the plot). Spellings that
	/// name the same place are aliases.
	/// </summary>
	public enum Alignment
	{
		/// <summary>Outside, above the top edge, centred on the left edge (an intensity unit).</summary>
		Top = 0,
		/// <summary>Outside, above the top edge, centred on the left edge (another spelling of <see cref="Top"/>).</summary>
		LEFT_UP = Top,

		/// <summary>Outside, right of the right edge, centred on the bottom edge (a wavelength unit).</summary>
		Right = 1,

		/// <summary>Inside, at the top-left corner.</summary>
		TopLeft = 2,

		/// <summary>Inside, at the top-right corner.</summary>
		TopRight = 3,
		/// <summary>Inside, at the top-right corner (another spelling of <see cref="TopRight"/>).</summary>
		NorthEast = TopRight,
		/// <summary>Inside, at the top-right corner (another spelling of <see cref="TopRight"/>).</summary>
		RIGHT_UP = TopRight,
		/// <summary>Inside, at the top-right corner (another spelling of <see cref="TopRight"/>).</summary>
		RIGHT_TOP = TopRight,
		/// <summary>Inside, at the top-right corner (another spelling of <see cref="TopRight"/>).</summary>
		INNER_TOP_RIGHT = TopRight,

		/// <summary>Inside, at the bottom-left corner.</summary>
		BottomLeft = 4,
		/// <summary>Inside, at the bottom-left corner (another spelling of <see cref="BottomLeft"/>).</summary>
		LowerLeft = BottomLeft,
		/// <summary>Inside, at the bottom-left corner (another spelling of <see cref="BottomLeft"/>).</summary>
		INNER_BOTTOM_LEFT = BottomLeft,

		/// <summary>Inside, at the bottom-right corner.</summary>
		BottomRight = 5,
		/// <summary>Inside, at the bottom-right corner (another spelling of <see cref="BottomRight"/>).</summary>
		RIGHT_DOWN = BottomRight,

		/// <summary>Inside, at the left edge, halfway down.</summary>
		MiddleLeft = 6,

		/// <summary>Inside, at the right edge, halfway down.</summary>
		INNER_RIGHT = 7,

		/// <summary>Outside, above the top edge, ending at the right edge.</summary>
		OUTER_TOP_RIGHT = 8
	}

	/// <summary>
	/// The orientation of text: horizontal, or turned to read from bottom to top.
	/// </summary>
	public enum Direction
	{
		/// <summary>Horizontal text.</summary>
		Horizontal = 0,
		/// <summary>Horizontal text (another spelling of <see cref="Horizontal"/>).</summary>
		Normal = Horizontal,
		/// <summary>Horizontal text (another spelling of <see cref="Horizontal"/>).</summary>
		HORIZONTAL = Horizontal,
		/// <summary>Horizontal text (another spelling of <see cref="Horizontal"/>).</summary>
		TEXTULAR = Horizontal,

		/// <summary>Text turned a quarter turn to read from bottom to top.</summary>
		Vertical = 1,
		/// <summary>Vertical text (another spelling of <see cref="Vertical"/>).</summary>
		VERTICAL = Vertical
	}

	/// <summary>
	/// The direction of the wavelength (X) axis of a plot.
	/// </summary>
	/// <remarks>
	/// The normal direction puts the lower limit at the left edge, so the values rise to the
	/// right: wavelength in Å or nm is drawn this way, the left value of a scale is at its left
	/// point (every caller passes <c>SetLeftValue(XMin)</c>), and DataSTList's curve-fitting
	/// handles assume it (<c>ConvertToPoint</c> maps EndWL, the minimum, to the left edge). The
	/// reversed direction puts the upper limit at the left edge. The views ask for it on an energy
	/// axis: once the converted limits are swapped so that XMin is below XMax, the reversed axis
	/// draws the higher energy (the shorter wavelength) on the left, and the peaks stay where they
	/// are in the wavelength view. Each view spells the pair in its own way.
	/// </remarks>
	public enum DrawDirection
	{
		/// <summary>Normal: values rise to the right.</summary>
		HORIZONTAL = 0,
		/// <summary>Normal (another spelling of <see cref="HORIZONTAL"/>).</summary>
		Left2Right = HORIZONTAL,
		/// <summary>Normal (another spelling of <see cref="HORIZONTAL"/>; the multi-scale view's wavelength axis).</summary>
		Backward = HORIZONTAL,

		/// <summary>Reversed: values fall to the right (an energy axis).</summary>
		INV_HORIZONTAL = 1,
		/// <summary>Reversed (another spelling of <see cref="INV_HORIZONTAL"/>).</summary>
		Right2Left = INV_HORIZONTAL,
		/// <summary>Reversed (another spelling of <see cref="INV_HORIZONTAL"/>; the multi-scale view's keV axis).</summary>
		Forward = INV_HORIZONTAL,
		/// <summary>Reversed (another spelling of <see cref="INV_HORIZONTAL"/>; the 3D view's energy axis).</summary>
		VERTICAL = INV_HORIZONTAL,
		/// <summary>Reversed (another spelling of <see cref="INV_HORIZONTAL"/>; DataST's eV axis).</summary>
		Right = INV_HORIZONTAL,

		/// <summary>
		/// The 2d axis (GraphSTViewST, WAVELENGTH2D). It is drawn like <see cref="HORIZONTAL"/>,
		/// values rising to the right, as the wavelength values it is converted from are.
		/// </summary>
		Vertical = 2
	}

	/// <summary>
	/// How the intensity axis is scaled. On a logarithmic axis the callers pass log10 values
	/// (limits and data alike); the scale labels its decades with the intensities they stand for.
	/// </summary>
	public enum IntensityScaleTypes
	{
		/// <summary>Linear.</summary>
		Linear = 0,
		/// <summary>Linear (another spelling of <see cref="Linear"/>).</summary>
		LINEAR = Linear,

		/// <summary>Logarithmic.</summary>
		Logarithmic = 1,
		/// <summary>Logarithmic (another spelling of <see cref="Logarithmic"/>).</summary>
		Log = Logarithmic,
		/// <summary>Logarithmic (another spelling of <see cref="Logarithmic"/>).</summary>
		LOG = Logarithmic
	}

	/// <summary>
	/// Asks a vertical scale for values at its ends (and middle) only, when it is linear.
	/// </summary>
	public enum MinMaxScaleOnly
	{
		/// <summary>A linear scale shows its lowest, middle and highest values only.</summary>
		Linear = 0
	}

	/// <summary>
	/// Which picture of a spectrum <c>DataST.DrawGraphST</c> draws.
	/// </summary>
	public enum ViewType
	{
		/// <summary>The spectrum list view.</summary>
		GraphSTViewList = 0,
		/// <summary>A spectrum in a report: the list view, the one view drawn without processing settings.</summary>
		Spectrum = GraphSTViewList,
		/// <summary>The spectrum view.</summary>
		GraphSTViewST = 1,
		/// <summary>The spectral extraction view.</summary>
		GraphSTSpectalExtraction = 2
	}
}
