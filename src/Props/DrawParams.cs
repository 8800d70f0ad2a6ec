namespace Calvetix.XB.Epma.Props
{
	using System.Drawing;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.DrawLib;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The settings of one drawing of a spectrum: the plot rectangle (<see cref="Coord"/>), an
	/// optional clip polygon (<see cref="GraphicsPath"/>), the axis limits and units, the
	/// colours, the fonts and what is shown.
	/// </summary>
	/// <remarks>
	/// A new instance draws a black, solid curve on a white plot with black axes and border,
	/// light grey grid lines (when asked for), 9-point <see cref="Constants.DEFAULTFONT"/> texts,
	/// peak names shown, X values shown, Å and counts, linear intensity and the normal direction.
	/// </remarks>
	[PropsClass]
	public class DrawParams : PropsBase
	{
		/// <summary>
		/// The items of the settings.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The picture of a spectrum that is drawn.</summary>
			[PropItem(typeof(ViewType))]
			ViewType,
			/// <summary>The state of the measurement of the spectrum.</summary>
			[PropItem(typeof(Measure))]
			MeasureState,
			/// <summary>The number of points measured so far in the current integration pass.</summary>
			[PropItem(typeof(int))]
			MeasurePos,
			/// <summary>The total dwell time of the spectrum, in seconds.</summary>
			[PropItem(typeof(double))]
			TotalDwellTime,
			/// <summary>The plot rectangle, in pixels.</summary>
			[PropItem(typeof(CoordinatesProp))]
			Coord,
			/// <summary>An optional clip polygon; without points the plot rectangle clips.</summary>
			[PropItem(typeof(GraphicsPathProp))]
			GraphicsPath,
			/// <summary>The lower X (wavelength) limit.</summary>
			[PropItem(typeof(double))]
			XMin,
			/// <summary>The upper X (wavelength) limit.</summary>
			[PropItem(typeof(double))]
			XMax,
			/// <summary>The lower Y (intensity) limit; log10 of it on a logarithmic axis.</summary>
			[PropItem(typeof(double))]
			YMin,
			/// <summary>The upper Y (intensity) limit; log10 of it on a logarithmic axis.</summary>
			[PropItem(typeof(double))]
			YMax,
			/// <summary>The lower end of the measured X range; 0 at both ends for none.</summary>
			[PropItem(typeof(double))]
			XMinCond,
			/// <summary>The upper end of the measured X range; 0 at both ends for none.</summary>
			[PropItem(typeof(double))]
			XMaxCond,
			/// <summary>The wavelength shift added to the X values, in the unit of the axis.</summary>
			[PropItem(typeof(double))]
			ShiftWL,
			/// <summary>The wavelength unit, as <c>WavelengthUnit.X.ToString()</c>.</summary>
			[PropItem(typeof(string))]
			WLUnit,
			/// <summary>The intensity unit, as <c>IntensityType.X.ToString()</c>.</summary>
			[PropItem(typeof(string))]
			IntUnit,
			/// <summary>Linear or logarithmic intensity.</summary>
			[PropItem(typeof(IntensityScaleTypes))]
			ScaleType,
			/// <summary>The direction of the X axis.</summary>
			[PropItem(typeof(DrawDirection))]
			DrawDirection,
			/// <summary>The waveform drawn.</summary>
			[PropItem(typeof(WaveformType))]
			WaveFormType,
			/// <summary>The colour of the curve.</summary>
			[PropItem(typeof(Color))]
			LineColor,
			/// <summary>The line style of the curve.</summary>
			[PropItem(typeof(LineStyle))]
			LineStyle,
			/// <summary>The colour of the peak names.</summary>
			[PropItem(typeof(Color))]
			PeakColor,
			/// <summary>The colour of the axes and their texts.</summary>
			[PropItem(typeof(Color))]
			AxisColor,
			/// <summary>The background colour of the plot.</summary>
			[PropItem(typeof(Color))]
			BackColor,
			/// <summary>The colour of the border of the plot.</summary>
			[PropItem(typeof(Color))]
			BorderColor,
			/// <summary>The colour of the grid lines.</summary>
			[PropItem(typeof(Color))]
			GridColor,
			/// <summary>Whether vertical grid lines are drawn at the wavelength ticks.</summary>
			[PropItem(typeof(bool))]
			XGridRequirement,
			/// <summary>Whether horizontal grid lines are drawn at the intensity ticks.</summary>
			[PropItem(typeof(bool))]
			YGridRequirement,
			/// <summary>The font size of the axis texts, in points.</summary>
			[PropItem(typeof(int))]
			FontSize,
			/// <summary>The font family of the texts.</summary>
			[PropItem(typeof(string))]
			DefaultFontName,
			/// <summary>The font size of the peak names, in points.</summary>
			[PropItem(typeof(float))]
			PeakFontSize,
			/// <summary>Whether peak names are shown.</summary>
			[PropItem(typeof(bool))]
			PeakDisplay,
			/// <summary>Whether peak names are written vertically.</summary>
			[PropItem(typeof(bool))]
			PeakVertical,
			/// <summary>Whether peak names keep their X-ray line ("Fe Ka") or the element only ("Fe").</summary>
			[PropItem(typeof(bool))]
			Xray,
			/// <summary>Whether the wavelength values are written under the axis.</summary>
			[PropItem(typeof(Required))]
			XValueDisplay,
			/// <summary>The tick mode of a linear intensity axis of a multi-scale view.</summary>
			[PropItem(typeof(MinMaxScaleOnly))]
			DrawMinMaxScale
		}

		/// <summary>
		/// Initializes the settings with the values the remarks list.
		/// </summary>
		public DrawParams()
			: base(typeof(Item), "1.00")
		{
			this.WLUnit = WavelengthUnit.Å.ToString();
			this.IntUnit = IntensityType.Counts.ToString();
			this.LineColor = Color.Black;
			this.PeakColor = Color.Black;
			this.AxisColor = Color.Black;
			this.BackColor = Color.White;
			this.BorderColor = Color.Black;
			this.GridColor = Color.LightGray;
			this.FontSize = 9;
			this.DefaultFontName = Constants.DEFAULTFONT;
			this.PeakFontSize = 9f;
			this.PeakDisplay = true;
			this.XValueDisplay = Required.On;
			this.ClearDirty();
		}

		/// <summary>Gets or sets the picture of a spectrum that is drawn.</summary>
		public ViewType ViewType
		{
			get { return (ViewType)this[Item.ViewType]; }
			set { this[Item.ViewType] = value; }
		}

		/// <summary>Gets or sets the state of the measurement.</summary>
		public Measure MeasureState
		{
			get { return (Measure)this[Item.MeasureState]; }
			set { this[Item.MeasureState] = value; }
		}

		/// <summary>Gets or sets the number of points measured so far in the current pass.</summary>
		public int MeasurePos
		{
			get { return (int)this[Item.MeasurePos]; }
			set { this[Item.MeasurePos] = value; }
		}

		/// <summary>Gets or sets the total dwell time, in seconds.</summary>
		public double TotalDwellTime
		{
			get { return (double)this[Item.TotalDwellTime]; }
			set { this[Item.TotalDwellTime] = value; }
		}

		/// <summary>Gets the plot rectangle; its members are set through it.</summary>
		public CoordinatesProp Coord
		{
			get { return (CoordinatesProp)this[Item.Coord]; }
		}

		/// <summary>Gets or sets the optional clip polygon.</summary>
		public GraphicsPathProp GraphicsPath
		{
			get { return (GraphicsPathProp)this[Item.GraphicsPath]; }
			set { this[Item.GraphicsPath] = value; }
		}

		/// <summary>Gets or sets the lower X limit.</summary>
		public double XMin
		{
			get { return (double)this[Item.XMin]; }
			set { this[Item.XMin] = value; }
		}

		/// <summary>Gets or sets the upper X limit.</summary>
		public double XMax
		{
			get { return (double)this[Item.XMax]; }
			set { this[Item.XMax] = value; }
		}

		/// <summary>Gets or sets the lower Y limit.</summary>
		public double YMin
		{
			get { return (double)this[Item.YMin]; }
			set { this[Item.YMin] = value; }
		}

		/// <summary>Gets or sets the upper Y limit.</summary>
		public double YMax
		{
			get { return (double)this[Item.YMax]; }
			set { this[Item.YMax] = value; }
		}

		/// <summary>Gets or sets the lower end of the measured X range.</summary>
		public double XMinCond
		{
			get { return (double)this[Item.XMinCond]; }
			set { this[Item.XMinCond] = value; }
		}

		/// <summary>Gets or sets the upper end of the measured X range.</summary>
		public double XMaxCond
		{
			get { return (double)this[Item.XMaxCond]; }
			set { this[Item.XMaxCond] = value; }
		}

		/// <summary>Gets or sets the wavelength shift.</summary>
		public double ShiftWL
		{
			get { return (double)this[Item.ShiftWL]; }
			set { this[Item.ShiftWL] = value; }
		}

		/// <summary>Gets or sets the wavelength unit, as <c>WavelengthUnit.X.ToString()</c>.</summary>
		public string WLUnit
		{
			get { return (string)this[Item.WLUnit]; }
			set { this[Item.WLUnit] = value; }
		}

		/// <summary>Gets or sets the intensity unit, as <c>IntensityType.X.ToString()</c>.</summary>
		public string IntUnit
		{
			get { return (string)this[Item.IntUnit]; }
			set { this[Item.IntUnit] = value; }
		}

		/// <summary>Gets or sets linear or logarithmic intensity.</summary>
		public IntensityScaleTypes ScaleType
		{
			get { return (IntensityScaleTypes)this[Item.ScaleType]; }
			set { this[Item.ScaleType] = value; }
		}

		/// <summary>Gets or sets the direction of the X axis.</summary>
		public DrawDirection DrawDirection
		{
			get { return (DrawDirection)this[Item.DrawDirection]; }
			set { this[Item.DrawDirection] = value; }
		}

		/// <summary>Gets or sets the waveform drawn.</summary>
		public WaveformType WaveFormType
		{
			get { return (WaveformType)this[Item.WaveFormType]; }
			set { this[Item.WaveFormType] = value; }
		}

		/// <summary>Gets or sets the colour of the curve.</summary>
		public Color LineColor
		{
			get { return (Color)this[Item.LineColor]; }
			set { this[Item.LineColor] = value; }
		}

		/// <summary>Gets or sets the line style of the curve.</summary>
		public LineStyle LineStyle
		{
			get { return (LineStyle)this[Item.LineStyle]; }
			set { this[Item.LineStyle] = value; }
		}

		/// <summary>Gets or sets the colour of the peak names.</summary>
		public Color PeakColor
		{
			get { return (Color)this[Item.PeakColor]; }
			set { this[Item.PeakColor] = value; }
		}

		/// <summary>Gets or sets the colour of the axes and their texts.</summary>
		public Color AxisColor
		{
			get { return (Color)this[Item.AxisColor]; }
			set { this[Item.AxisColor] = value; }
		}

		/// <summary>Gets or sets the background colour of the plot.</summary>
		public Color BackColor
		{
			get { return (Color)this[Item.BackColor]; }
			set { this[Item.BackColor] = value; }
		}

		/// <summary>Gets or sets the colour of the border of the plot.</summary>
		public Color BorderColor
		{
			get { return (Color)this[Item.BorderColor]; }
			set { this[Item.BorderColor] = value; }
		}

		/// <summary>Gets or sets the colour of the grid lines.</summary>
		public Color GridColor
		{
			get { return (Color)this[Item.GridColor]; }
			set { this[Item.GridColor] = value; }
		}

		/// <summary>Gets or sets whether vertical grid lines are drawn.</summary>
		public bool XGridRequirement
		{
			get { return (bool)this[Item.XGridRequirement]; }
			set { this[Item.XGridRequirement] = value; }
		}

		/// <summary>Gets or sets whether horizontal grid lines are drawn.</summary>
		public bool YGridRequirement
		{
			get { return (bool)this[Item.YGridRequirement]; }
			set { this[Item.YGridRequirement] = value; }
		}

		/// <summary>Gets or sets the font size of the axis texts, in points.</summary>
		public int FontSize
		{
			get { return (int)this[Item.FontSize]; }
			set { this[Item.FontSize] = value; }
		}

		/// <summary>Gets or sets the font family of the texts.</summary>
		public string DefaultFontName
		{
			get { return (string)this[Item.DefaultFontName]; }
			set { this[Item.DefaultFontName] = value; }
		}

		/// <summary>Gets or sets the font size of the peak names, in points.</summary>
		public float PeakFontSize
		{
			get { return (float)this[Item.PeakFontSize]; }
			set { this[Item.PeakFontSize] = value; }
		}

		/// <summary>Gets or sets whether peak names are shown.</summary>
		public bool PeakDisplay
		{
			get { return (bool)this[Item.PeakDisplay]; }
			set { this[Item.PeakDisplay] = value; }
		}

		/// <summary>Gets or sets whether peak names are written vertically.</summary>
		public bool PeakVertical
		{
			get { return (bool)this[Item.PeakVertical]; }
			set { this[Item.PeakVertical] = value; }
		}

		/// <summary>Gets or sets whether peak names keep their X-ray line.</summary>
		public bool Xray
		{
			get { return (bool)this[Item.Xray]; }
			set { this[Item.Xray] = value; }
		}

		/// <summary>Gets or sets whether the wavelength values are written under the axis.</summary>
		public Required XValueDisplay
		{
			get { return (Required)this[Item.XValueDisplay]; }
			set { this[Item.XValueDisplay] = value; }
		}

		/// <summary>Gets or sets the tick mode of a linear intensity axis of a multi-scale view.</summary>
		public MinMaxScaleOnly DrawMinMaxScale
		{
			get { return (MinMaxScaleOnly)this[Item.DrawMinMaxScale]; }
			set { this[Item.DrawMinMaxScale] = value; }
		}
	}
}
