namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Globalization;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// Draws the horizontal (wavelength) axis of a plot: the axis line, ticks at round values,
	/// their texts below the axis and, on request, vertical grid lines.
	/// </summary>
	/// <remarks>
	/// The axis runs from the left point to the right point. In the normal direction the left
	/// value is at the left point; the reversed direction swaps the two values, as
	/// <see cref="DrawData"/> does with its limits.
	/// </remarks>
	public class DrawHorizontalScale
	{
		private const int TickLength = 4;

		private PointF origin;
		private int width;
		private int height;
		private Color color;
		private Color gridColor;
		private Required gridLines;
		private int fontSize;
		private string fontName;
		private PointF leftPoint;
		private PointF rightPoint;
		private double leftValue;
		private double rightValue;
		private int offset;
		private Required valueDisplay;
		private DrawDirection direction;

		/// <summary>
		/// Initializes a black scale with values shown, no grid lines and the normal direction.
		/// </summary>
		public DrawHorizontalScale()
		{
			this.color = Color.Black;
			this.gridColor = Color.LightGray;
			this.gridLines = Required.Off;
			this.fontSize = (int)DrawUtility.DefaultFontSize;
			this.fontName = Constants.DEFAULTFONT;
			this.valueDisplay = Required.On;
			this.direction = DrawDirection.HORIZONTAL;
		}

		/// <summary>
		/// Gets the direction set last; a graph draws its curve the same way.
		/// </summary>
		internal DrawDirection CurrentDirection
		{
			get { return this.direction; }
		}

		/// <summary>
		/// Sets the plot rectangle. Its height is the length of the grid lines; when no left and
		/// right points are set, the axis runs along its bottom edge.
		/// </summary>
		/// <param name="origin">The top-left corner.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void SetOriginWidthHeight(PointF origin, int width, int height)
		{
			this.origin = origin;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Sets the colour of the axis, the ticks and the values.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetColor(Color color)
		{
			this.color = color;
		}

		/// <summary>
		/// Sets the colour of the grid lines.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetGridColor(Color color)
		{
			this.gridColor = color;
		}

		/// <summary>
		/// Turns the grid lines on or off.
		/// </summary>
		/// <param name="req">On for grid lines at the ticks.</param>
		public void SetGridLines(Required req)
		{
			this.gridLines = req;
		}

		/// <summary>
		/// Sets the font size of the values.
		/// </summary>
		/// <param name="size">The size in points; 0 or less means 9.</param>
		public void SetFontSize(int size)
		{
			this.fontSize = size;
		}

		/// <summary>
		/// Sets the font family of the values.
		/// </summary>
		/// <param name="name">The family; empty means <see cref="Constants.DEFAULTFONT"/>.</param>
		public void SetFontName(string name)
		{
			this.fontName = name;
		}

		/// <summary>
		/// Sets the left end of the axis.
		/// </summary>
		/// <param name="p">The point in pixels.</param>
		public void SetLeftPoint(PointF p)
		{
			this.leftPoint = p;
		}

		/// <summary>
		/// Sets the right end of the axis.
		/// </summary>
		/// <param name="p">The point in pixels.</param>
		public void SetRightPoint(PointF p)
		{
			this.rightPoint = p;
		}

		/// <summary>
		/// Sets the value at the left end (in the normal direction).
		/// </summary>
		/// <param name="v">The value.</param>
		public void SetLeftValue(double v)
		{
			this.leftValue = v;
		}

		/// <summary>
		/// Sets the value at the right end (in the normal direction).
		/// </summary>
		/// <param name="v">The value.</param>
		public void SetRightValue(double v)
		{
			this.rightValue = v;
		}

		/// <summary>
		/// Sets the extra gap between the ticks and the values.
		/// </summary>
		/// <param name="offset">The gap in pixels.</param>
		public void SetOffset(int offset)
		{
			this.offset = offset;
		}

		/// <summary>
		/// Shows or hides the values.
		/// </summary>
		/// <param name="req">On to write the values under the ticks.</param>
		public void SetXValueDisplay(Required req)
		{
			this.valueDisplay = req;
		}

		/// <summary>
		/// Sets the direction of the axis.
		/// </summary>
		/// <param name="direction">Normal keeps the left value at the left point; reversed swaps them.</param>
		public void SetDirection(DrawDirection direction)
		{
			this.direction = direction;
		}

		/// <summary>
		/// Draws the scale.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface (the scale uses its points).</param>
		/// <param name="height">The height of the surface.</param>
		public void Draw(Graphics g, int width, int height)
		{
			if (g == null)
			{
				return;
			}

			PointF left = this.leftPoint;
			PointF right = this.rightPoint;
			if (left == right)
			{
				left = new PointF(this.origin.X, this.origin.Y + this.height);
				right = new PointF(this.origin.X + this.width, this.origin.Y + this.height);
			}

			float length = right.X - left.X;
			using (Pen pen = new Pen(this.color))
			using (Brush brush = new SolidBrush(this.color))
			using (Font font = DrawUtility.CreateFont(this.fontName, this.fontSize))
			{
				double low = Math.Min(this.leftValue, this.rightValue);
				double high = Math.Max(this.leftValue, this.rightValue);
				double step = this.ChooseStep(g, font, low, high, length);
				if (step > 0)
				{
					List<double> ticks = DrawUtility.Ticks(low, high, step);
					if (this.gridLines == Required.On && this.gridColor.A != 0 && this.height > 0)
					{
						using (Pen gridPen = new Pen(this.gridColor))
						{
							foreach (double value in ticks)
							{
								float x = this.ToPixel(value, left.X, length);
								if (x > left.X + 0.5f && x < right.X - 0.5f)
								{
									g.DrawLine(gridPen, x, left.Y, x, left.Y - this.height);
								}
							}
						}
					}

					foreach (double value in ticks)
					{
						float x = this.ToPixel(value, left.X, length);
						g.DrawLine(pen, x, left.Y, x, left.Y + TickLength);
						if (this.valueDisplay == Required.On)
						{
							string text = DrawUtility.FormatValue(value, step);
							SizeF size = g.MeasureString(text, font);
							g.DrawString(text, font, brush, x - size.Width / 2, left.Y + TickLength + 1 + this.offset);
						}
					}
				}

				g.DrawLine(pen, left, right);
			}
		}

		private float ToPixel(double value, float left, float length)
		{
			return (float)DrawUtility.MapX(value, this.leftValue, this.rightValue, left, length, this.direction);
		}

		// Chooses a round step whose values, written out, fit side by side along the axis.
		private double ChooseStep(Graphics g, Font font, double low, double high, float length)
		{
			double range = high - low;
			if (!(range > 0) || length <= 0)
			{
				return 0;
			}

			double step = DrawUtility.RoundStep(range, 10);
			for (int pass = 0; pass < 2; pass++)
			{
				float widest = Math.Max(
					g.MeasureString(DrawUtility.FormatValue(low, step), font).Width,
					g.MeasureString(DrawUtility.FormatValue(high, step), font).Width);
				int parts = (int)(length / (widest + font.Height));
				step = DrawUtility.RoundStep(range, Math.Max(1, Math.Min(10, parts)));
			}

			return step;
		}
	}

	/// <summary>
	/// Draws the vertical (intensity) axis of a plot: the axis line, ticks at round values (or at
	/// decades on a logarithmic axis), their texts left of the axis (smaller where they would not
	/// fit) and, on request, horizontal grid lines.
	/// </summary>
	/// <remarks>
	/// On a logarithmic axis the bottom and top values are log10 values, as the callers pass them;
	/// the ticks stand at whole decades and are labelled with the intensities (10, 100, 1000).
	/// </remarks>
	public class DrawVerticalScale
	{
		private const int TickLength = 4;
		private const int MinorTickLength = 2;

		private PointF origin;
		private int width;
		private int height;
		private Color color;
		private Color gridColor;
		private Required gridLines;
		private int fontSize;
		private string fontName;
		private PointF bottomPoint;
		private PointF topPoint;
		private double bottomValue;
		private double topValue;
		private Required firstValue;
		private Required middleValue;
		private Required lastValue;
		private Required subDivision;
		private IntensityScaleTypes scaleType;
		private bool minMaxOnly;

		/// <summary>
		/// Initializes a black, linear scale with all its values shown and no grid lines.
		/// </summary>
		public DrawVerticalScale()
		{
			this.color = Color.Black;
			this.gridColor = Color.LightGray;
			this.gridLines = Required.Off;
			this.fontSize = (int)DrawUtility.DefaultFontSize;
			this.fontName = Constants.DEFAULTFONT;
			this.firstValue = Required.On;
			this.middleValue = Required.On;
			this.lastValue = Required.On;
			this.subDivision = Required.Off;
			this.scaleType = IntensityScaleTypes.Linear;
		}

		/// <summary>
		/// Sets the plot rectangle. Its width is the length of the grid lines; when no bottom and
		/// top points are set, the axis runs along its left edge.
		/// </summary>
		/// <param name="origin">The top-left corner.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void SetOriginWidthHeight(PointF origin, int width, int height)
		{
			this.origin = origin;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Sets the colour of the axis, the ticks and the values.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetColor(Color color)
		{
			this.color = color;
		}

		/// <summary>
		/// Sets the colour of the grid lines.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetGridColor(Color color)
		{
			this.gridColor = color;
		}

		/// <summary>
		/// Turns the grid lines on or off.
		/// </summary>
		/// <param name="req">On for grid lines at the (major) ticks.</param>
		public void SetGridLines(Required req)
		{
			this.gridLines = req;
		}

		/// <summary>
		/// Sets the font size of the values.
		/// </summary>
		/// <param name="size">The size in points; 0 or less means 9.</param>
		public void SetFontSize(int size)
		{
			this.fontSize = size;
		}

		/// <summary>
		/// Sets the font family of the values.
		/// </summary>
		/// <param name="name">The family; empty means <see cref="Constants.DEFAULTFONT"/>.</param>
		public void SetFontName(string name)
		{
			this.fontName = name;
		}

		/// <summary>
		/// Sets the bottom end of the axis.
		/// </summary>
		/// <param name="p">The point in pixels.</param>
		public void SetBottomPoint(PointF p)
		{
			this.bottomPoint = p;
		}

		/// <summary>
		/// Sets the top end of the axis.
		/// </summary>
		/// <param name="p">The point in pixels.</param>
		public void SetTopPoint(PointF p)
		{
			this.topPoint = p;
		}

		/// <summary>
		/// Sets the value at the bottom end (log10 of it on a logarithmic axis).
		/// </summary>
		/// <param name="v">The value.</param>
		public void SetBottomValue(double v)
		{
			this.bottomValue = v;
		}

		/// <summary>
		/// Sets the value at the top end (log10 of it on a logarithmic axis).
		/// </summary>
		/// <param name="v">The value.</param>
		public void SetTopValue(double v)
		{
			this.topValue = v;
		}

		/// <summary>
		/// Shows or hides the text of the lowest tick.
		/// </summary>
		/// <param name="req">On to show it.</param>
		public void SetYFirstValue(Required req)
		{
			this.firstValue = req;
		}

		/// <summary>
		/// Shows or hides the texts of the ticks between the lowest and the highest.
		/// </summary>
		/// <param name="req">On to show them.</param>
		public void SetYMiddleValue(Required req)
		{
			this.middleValue = req;
		}

		/// <summary>
		/// Shows or hides the text of the highest tick.
		/// </summary>
		/// <param name="req">On to show it.</param>
		public void SetYLastValue(Required req)
		{
			this.lastValue = req;
		}

		/// <summary>
		/// Turns short ticks between the valued ticks on or off (on a logarithmic axis they are
		/// always drawn, at 2 to 9 times each decade).
		/// </summary>
		/// <param name="req">On for the short ticks.</param>
		public void SetYSubDiv(Required req)
		{
			this.subDivision = req;
		}

		/// <summary>
		/// Sets whether the axis is linear or logarithmic.
		/// </summary>
		/// <param name="scale">The scale type.</param>
		public void SetScaleType(IntensityScaleTypes scale)
		{
			this.scaleType = scale;
		}

		/// <summary>
		/// Asks a linear axis for ticks at its bottom, middle and top only, instead of at round
		/// values; a logarithmic axis keeps its decades.
		/// </summary>
		/// <param name="mode">The mode.</param>
		public void SetMinMaxScale(MinMaxScaleOnly mode)
		{
			this.minMaxOnly = mode == MinMaxScaleOnly.Linear;
		}

		/// <summary>
		/// Draws the scale.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface (the scale uses its points).</param>
		/// <param name="height">The height of the surface.</param>
		public void Draw(Graphics g, int width, int height)
		{
			if (g == null)
			{
				return;
			}

			PointF bottom = this.bottomPoint;
			PointF top = this.topPoint;
			if (bottom == top)
			{
				bottom = new PointF(this.origin.X, this.origin.Y + this.height);
				top = new PointF(this.origin.X, this.origin.Y);
			}

			float length = bottom.Y - top.Y;
			using (Pen pen = new Pen(this.color))
			using (Brush brush = new SolidBrush(this.color))
			using (Font font = DrawUtility.CreateFont(this.fontName, this.fontSize))
			{
				double low = Math.Min(this.bottomValue, this.topValue);
				double high = Math.Max(this.bottomValue, this.topValue);
				if (high > low && length > 0)
				{
					List<double> major = new List<double>();
					List<double> minor = new List<double>();
					List<string> texts = new List<string>();
					this.ChooseTicks(font, low, high, length, major, minor, texts);

					if (this.gridLines == Required.On && this.gridColor.A != 0 && this.width > 0)
					{
						using (Pen gridPen = new Pen(this.gridColor))
						{
							foreach (double value in major)
							{
								float y = this.ToPixel(value, top.Y, length);
								if (y > top.Y + 0.5f && y < bottom.Y - 0.5f)
								{
									g.DrawLine(gridPen, bottom.X, y, bottom.X + this.width, y);
								}
							}
						}
					}

					foreach (double value in minor)
					{
						float y = this.ToPixel(value, top.Y, length);
						g.DrawLine(pen, bottom.X - MinorTickLength, y, bottom.X, y);
					}

					// Values wider than the room left of the ticks are written smaller, so that they
					// stay inside the surface.
					float room = bottom.X - TickLength - 1, widest = 0;
					foreach (string text in texts)
					{
						widest = Math.Max(widest, g.MeasureString(text, font).Width);
					}

					using (Font valueFont = (widest > room && room > 1) ? new Font(font.FontFamily, font.Size * room / widest) : (Font)font.Clone())
					{
						for (int i = 0; i < major.Count; i++)
						{
							float y = this.ToPixel(major[i], top.Y, length);
							g.DrawLine(pen, bottom.X - TickLength, y, bottom.X, y);
							Required shown = i == 0 ? this.firstValue : (i == major.Count - 1 ? this.lastValue : this.middleValue);
							if (shown == Required.On)
							{
								SizeF size = g.MeasureString(texts[i], valueFont);
								g.DrawString(texts[i], valueFont, brush, Math.Max(0, bottom.X - TickLength - 1 - size.Width), y - size.Height / 2);
							}
						}
					}
				}

				g.DrawLine(pen, bottom, top);
			}
		}

		private float ToPixel(double value, float top, float length)
		{
			return (float)DrawUtility.MapY(value, this.bottomValue, this.topValue, top, length);
		}

		private void ChooseTicks(Font font, double low, double high, float length, List<double> major, List<double> minor, List<string> texts)
		{
			// Values are a line and a half apart at least, and no more than ten steps are taken.
			int parts = Math.Max(1, Math.Min(10, (int)(length / (font.Height * 1.5f))));
			if (this.scaleType == IntensityScaleTypes.Logarithmic)
			{
				double first = Math.Ceiling(low - 1e-9);
				double last = Math.Floor(high + 1e-9);
				if (last < first)
				{
					// No whole decade inside: the ends are labelled with their intensities.
					major.Add(low);
					major.Add(high);
					texts.Add(Math.Pow(10, low).ToString("G3", CultureInfo.InvariantCulture));
					texts.Add(Math.Pow(10, high).ToString("G3", CultureInfo.InvariantCulture));
					return;
				}

				int every = Math.Max(1, (int)Math.Ceiling((last - first) / parts));
				for (double k = first; k <= last; k += every)
				{
					major.Add(k);
					texts.Add(DecadeText((int)k));
				}

				if (every == 1)
				{
					for (double k = Math.Floor(low); k <= high; k++)
					{
						for (int m = 2; m <= 9; m++)
						{
							double value = k + Math.Log10(m);
							if (value > low && value < high)
							{
								minor.Add(value);
							}
						}
					}
				}

				return;
			}

			double step = DrawUtility.RoundStep(high - low, parts);
			if (this.minMaxOnly)
			{
				double fine = DrawUtility.RoundStep(high - low, 100);
				foreach (double value in new double[] { low, (low + high) / 2, high })
				{
					major.Add(value);
					texts.Add(DrawUtility.FormatValue(value, fine));
				}

				return;
			}

			foreach (double value in DrawUtility.Ticks(low, high, step))
			{
				major.Add(value);
				texts.Add(DrawUtility.FormatValue(value, step));
			}

			if (this.subDivision == Required.On)
			{
				double mantissa = step / Math.Pow(10, Math.Floor(Math.Log10(step) + 1e-9));
				double minorStep = step / (Math.Abs(mantissa - 2) < 1e-6 ? 4 : 5);
				foreach (double value in DrawUtility.Ticks(low, high, minorStep))
				{
					if (Math.Abs(Math.IEEERemainder(value, step)) > minorStep * 1e-3)
					{
						minor.Add(value);
					}
				}
			}
		}

		// 10^k written out: 1000 or 0.01 near 1, 1E+09 or 1E-09 far from it.
		private static string DecadeText(int k)
		{
			double value = Math.Pow(10, k);
			if (k >= 0 && k <= 6)
			{
				return value.ToString("F0", CultureInfo.InvariantCulture);
			}

			if (k < 0 && k >= -6)
			{
				return value.ToString("F" + (-k).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			}

			return value.ToString("0E+00", CultureInfo.InvariantCulture);
		}
	}
}
