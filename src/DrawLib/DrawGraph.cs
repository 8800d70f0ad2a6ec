namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Props;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// A graph of one curve in a plot rectangle: background, axes with values (and grid lines on
	/// request), the curve, the border and, while a measurement runs, a marker at the point being
	/// measured. The spectrum graphs derive from it.
	/// </summary>
	/// <remarks>
	/// A part whose colour is <see cref="Color.Empty"/> is not drawn: a graph whose background,
	/// border and axis colours are left unset draws its curve only, so several graphs can be
	/// drawn over one another (see <see cref="DrawGraphSTList"/>). The curve follows the direction
	/// of <see cref="XScale"/>.
	/// </remarks>
	public class DrawGraph
	{
		private const int MarkerSize = 5;

		private readonly DrawHorizontalScale xScale;
		private readonly DrawVerticalScale yScale;
		private PointF origin;
		private int width;
		private int height;
		private double xMax;
		private double xMin;
		private double yMax;
		private double yMin;
		private double[] xValues;
		private double[] yValues;
		private double shift;
		private Color dataLineColor;
		private LineStyle lineStyle;
		private Color borderColor;
		private Color backgroundColor;
		private Color axisColor;
		private Required requestBackground;
		private Required requestBorder;
		private int fontSize;
		private string fontName;

		/// <summary>
		/// Initializes a graph with a black, solid curve and nothing else set to be drawn.
		/// </summary>
		public DrawGraph()
		{
			this.xScale = new DrawHorizontalScale();
			this.yScale = new DrawVerticalScale();
			this.dataLineColor = Color.Black;
			this.lineStyle = LineStyle.Solid;
			this.borderColor = Color.Empty;
			this.backgroundColor = Color.Empty;
			this.axisColor = Color.Empty;
			this.requestBackground = Required.On;
			this.requestBorder = Required.On;
			this.fontName = Constants.DEFAULTFONT;
		}

		/// <summary>
		/// Gets the intensity axis; the graphs that derive from this one set its grid and values.
		/// </summary>
		internal DrawVerticalScale YScale
		{
			get { return this.yScale; }
		}

		/// <summary>
		/// Gets the wavelength axis. Its direction is the direction of the curve.
		/// </summary>
		protected DrawHorizontalScale XScale
		{
			get { return this.xScale; }
		}

		/// <summary>
		/// Gets the top-left corner of the plot rectangle.
		/// </summary>
		protected PointF Origin
		{
			get { return this.origin; }
		}

		/// <summary>
		/// Gets the width of the plot rectangle.
		/// </summary>
		protected int Width
		{
			get { return this.width; }
		}

		/// <summary>
		/// Gets the height of the plot rectangle.
		/// </summary>
		protected int Height
		{
			get { return this.height; }
		}

		/// <summary>
		/// Gets the upper X limit.
		/// </summary>
		protected double XMax
		{
			get { return this.xMax; }
		}

		/// <summary>
		/// Gets the lower X limit.
		/// </summary>
		protected double XMin
		{
			get { return this.xMin; }
		}

		/// <summary>
		/// Gets the upper Y limit.
		/// </summary>
		protected double YMax
		{
			get { return this.yMax; }
		}

		/// <summary>
		/// Gets the lower Y limit.
		/// </summary>
		protected double YMin
		{
			get { return this.yMin; }
		}

		/// <summary>
		/// Gets the X values of the curve.
		/// </summary>
		protected double[] XValues
		{
			get { return this.xValues; }
		}

		/// <summary>
		/// Gets the Y values of the curve.
		/// </summary>
		protected double[] YValues
		{
			get { return this.yValues; }
		}

		/// <summary>
		/// Draws the graph: background, axes, curve, border.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface (the graph uses its plot rectangle).</param>
		/// <param name="height">The height of the surface.</param>
		public virtual void Draw(Graphics g, int width, int height)
		{
			if (g == null || this.width <= 0 || this.height <= 0)
			{
				return;
			}

			Rectangle plot = new Rectangle((int)this.origin.X, (int)this.origin.Y, this.width, this.height);
			if (this.requestBackground == Required.On && this.backgroundColor.A != 0)
			{
				using (Brush brush = new SolidBrush(this.backgroundColor))
				{
					g.FillRectangle(brush, plot);
				}
			}

			if (this.axisColor.A != 0)
			{
				this.DrawScales(g, width, height);
			}

			DrawData data = new DrawData();
			data.SetOrigin(this.origin);
			data.SetWidth(this.width);
			data.SetHeight(this.height);
			data.SetColor(this.dataLineColor);
			data.SetLineStyle(this.lineStyle);
			data.SetXValuesXminXmax(this.xValues, this.xMin, this.xMax);
			data.SetYData(this.yValues);
			data.SetYMin(this.yMin);
			data.SetYMax(this.yMax);
			data.SetDirection(this.xScale.CurrentDirection);
			data.SetShiftWavelength(this.shift);
			data.Draw(g, width, height);

			if (this.requestBorder == Required.On && this.borderColor.A != 0)
			{
				using (Pen pen = new Pen(this.borderColor))
				{
					g.DrawRectangle(pen, plot);
				}
			}
		}

		/// <summary>
		/// Sets the plot rectangle.
		/// </summary>
		/// <param name="origin">The top-left corner.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public virtual void SetOriginWidthHeight(PointF origin, int width, int height)
		{
			this.origin = origin;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Sets the font size of the axis values.
		/// </summary>
		/// <param name="fontSize">The size in points; 0 or less means one that follows the width of the plot.</param>
		public virtual void SetFontSize(int fontSize)
		{
			this.fontSize = fontSize;
		}

		/// <summary>
		/// Takes the plot rectangle, the limits, the colours, the grid, the font, the scale type,
		/// the direction and the wavelength shift from drawing settings.
		/// </summary>
		/// <param name="param">The settings.</param>
		public virtual void SetDrawParams(DrawParams param)
		{
			if (param == null)
			{
				return;
			}

			this.SetOriginWidthHeight(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			this.xMin = param.XMin;
			this.xMax = param.XMax;
			this.yMin = param.YMin;
			this.yMax = param.YMax;
			this.shift = param.ShiftWL;
			this.dataLineColor = param.LineColor;
			this.lineStyle = param.LineStyle;
			this.axisColor = param.AxisColor;
			this.backgroundColor = param.BackColor;
			this.borderColor = param.BorderColor;
			this.fontSize = param.FontSize;
			this.fontName = param.DefaultFontName;
			this.xScale.SetDirection(param.DrawDirection);
			this.xScale.SetXValueDisplay(param.XValueDisplay);
			this.xScale.SetGridColor(param.GridColor);
			this.xScale.SetGridLines(param.XGridRequirement ? Required.On : Required.Off);
			this.yScale.SetGridColor(param.GridColor);
			this.yScale.SetGridLines(param.YGridRequirement ? Required.On : Required.Off);
			this.yScale.SetScaleType(param.ScaleType);
		}

		/// <summary>
		/// Sets the X values of the curve.
		/// </summary>
		/// <param name="values">The values.</param>
		public void SetXValues(double[] values)
		{
			this.xValues = values;
		}

		/// <summary>
		/// Sets the Y values of the curve.
		/// </summary>
		/// <param name="values">The values.</param>
		public void SetYValues(double[] values)
		{
			this.yValues = values;
		}

		/// <summary>
		/// Sets the X values and the X limits.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="min">The lower limit.</param>
		/// <param name="max">The upper limit.</param>
		public void SetXValuesXminXmax(double[] values, double min, double max)
		{
			this.xValues = values;
			this.xMin = min;
			this.xMax = max;
		}

		/// <summary>
		/// Sets the Y values and the Y limits.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="min">The lower limit.</param>
		/// <param name="max">The upper limit.</param>
		public void SetYValuesYminYmax(double[] values, double min, double max)
		{
			this.yValues = values;
			this.yMin = min;
			this.yMax = max;
		}

		/// <summary>
		/// Sets the wavelength shift added to every X value of the curve.
		/// </summary>
		/// <param name="shift">The shift.</param>
		public void SetShiftWavelength(double shift)
		{
			this.shift = shift;
		}

		/// <summary>
		/// Sets the colour of the curve.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetDataLineColor(Color color)
		{
			this.dataLineColor = color;
		}

		/// <summary>
		/// Sets the line style of the curve.
		/// </summary>
		/// <param name="style">The style.</param>
		public void SetLineStyle(LineStyle style)
		{
			this.lineStyle = style;
		}

		/// <summary>
		/// Sets the colour of the border; empty for none.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetBorderColor(Color color)
		{
			this.borderColor = color;
		}

		/// <summary>
		/// Sets the colour of the background of the plot; empty for none.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetBackgrounColor(Color color)
		{
			this.backgroundColor = color;
		}

		/// <summary>
		/// Sets the colour of the axes and their values; empty for no axes.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetAxisColor(Color color)
		{
			this.axisColor = color;
		}

		/// <summary>
		/// Asks for the background (drawn when its colour is set too).
		/// </summary>
		/// <param name="req">On for the background.</param>
		public void SetRequestBackground(Required req)
		{
			this.requestBackground = req;
		}

		/// <summary>
		/// Asks for the border (drawn when its colour is set too).
		/// </summary>
		/// <param name="req">On for the border.</param>
		public void SetRequestBorder(Required req)
		{
			this.requestBorder = req;
		}

		/// <summary>
		/// Marks the point being measured while a measurement integrates: a dashed vertical line in
		/// the colour of the curve at the last point measured (<see cref="DrawParams.MeasurePos"/>
		/// points measured so far in this pass), with a small triangle above the plot. Nothing is
		/// drawn in the other states.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="param">The settings holding the measurement state and position.</param>
		protected void DrawOnlineMarker(Graphics g, DrawParams param)
		{
			if (g == null || param == null || param.MeasureState != Measure.Integration || this.xValues == null || this.xValues.Length == 0)
			{
				return;
			}

			int index = Math.Max(0, Math.Min(this.xValues.Length - 1, param.MeasurePos - 1));
			double x = DrawUtility.MapX(this.xValues[index] + this.shift, this.xMin, this.xMax, this.origin.X, this.width, this.xScale.CurrentDirection);
			if (double.IsNaN(x) || x < this.origin.X || x > this.origin.X + this.width)
			{
				return;
			}

			float px = (float)x;
			float top = this.origin.Y;
			using (Pen pen = new Pen(this.dataLineColor))
			using (Brush brush = new SolidBrush(this.dataLineColor))
			{
				pen.DashStyle = DashStyle.Dash;
				g.DrawLine(pen, px, top, px, top + this.height);
				g.FillPolygon(brush, new PointF[]
				{
					new PointF(px - MarkerSize, top - MarkerSize - 1),
					new PointF(px + MarkerSize, top - MarkerSize - 1),
					new PointF(px, top - 1)
				});
			}
		}

		private void DrawScales(Graphics g, int width, int height)
		{
			int size = this.fontSize;
			if (size <= 0)
			{
				// As DataST sizes its fonts: a fortieth of the width, from 6 to 12 points.
				size = Math.Max(6, Math.Min(12, this.width / 40));
			}

			PointF bottomLeft = new PointF(this.origin.X, this.origin.Y + this.height);
			this.yScale.SetOriginWidthHeight(this.origin, this.width, this.height);
			this.yScale.SetColor(this.axisColor);
			this.yScale.SetFontName(this.fontName);
			this.yScale.SetFontSize(size);
			this.yScale.SetBottomPoint(bottomLeft);
			this.yScale.SetTopPoint(this.origin);
			this.yScale.SetBottomValue(this.yMin);
			this.yScale.SetTopValue(this.yMax);
			this.yScale.Draw(g, width, height);

			this.xScale.SetOriginWidthHeight(this.origin, this.width, this.height);
			this.xScale.SetColor(this.axisColor);
			this.xScale.SetFontName(this.fontName);
			this.xScale.SetFontSize(size);
			this.xScale.SetLeftPoint(bottomLeft);
			this.xScale.SetRightPoint(new PointF(this.origin.X + this.width, this.origin.Y + this.height));
			this.xScale.SetLeftValue(this.xMin);
			this.xScale.SetRightValue(this.xMax);
			this.xScale.Draw(g, width, height);
		}
	}
}
