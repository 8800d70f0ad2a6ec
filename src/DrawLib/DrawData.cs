namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// Draws one curve, X values against Y data, into a plot rectangle between X and Y limits.
	/// </summary>
	/// <remarks>
	/// A point at (x, y) is drawn at
	/// <c>left + (x + shift - XMin) / (XMax - XMin) * width</c> (normal direction; the reversed
	/// direction mirrors it) and <c>top + height - (y - YMin) / (YMax - YMin) * height</c>. The
	/// curve is cut at the edges of the rectangle: the parts of it outside the limits are not
	/// drawn. On a logarithmic intensity axis the caller passes log10 values for the data and the
	/// Y limits alike, so the mapping stays the same.
	/// </remarks>
	public class DrawData
	{
		private PointF origin;
		private int width;
		private int height;
		private Color color;
		private LineStyle lineStyle;
		private double[] xValues;
		private double[] yData;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double xMinCond;
		private double xMaxCond;
		private DrawDirection direction;
		private double shift;

		/// <summary>
		/// Initializes a black, solid curve with no data and the normal direction.
		/// </summary>
		public DrawData()
		{
			this.color = Color.Black;
			this.lineStyle = LineStyle.Solid;
			this.direction = DrawDirection.HORIZONTAL;
		}

		/// <summary>
		/// Sets the top-left corner of the plot rectangle.
		/// </summary>
		/// <param name="origin">The corner in pixels.</param>
		public void SetOrigin(PointF origin)
		{
			this.origin = origin;
		}

		/// <summary>
		/// Sets the width of the plot rectangle.
		/// </summary>
		/// <param name="width">The width in pixels.</param>
		public void SetWidth(int width)
		{
			this.width = width;
		}

		/// <summary>
		/// Sets the height of the plot rectangle.
		/// </summary>
		/// <param name="height">The height in pixels.</param>
		public void SetHeight(int height)
		{
			this.height = height;
		}

		/// <summary>
		/// Sets the colour of the curve.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetColor(Color color)
		{
			this.color = color;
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
		/// Sets the X values (wavelengths) of the points.
		/// </summary>
		/// <param name="values">The values; the curve has as many points as the shorter of these and the Y data.</param>
		public void SetXValues(double[] values)
		{
			this.xValues = values;
		}

		/// <summary>
		/// Sets the Y data (intensities) of the points.
		/// </summary>
		/// <param name="values">The values.</param>
		public void SetYData(double[] values)
		{
			this.yData = values;
		}

		/// <summary>
		/// Sets the X values and the X limits.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="min">The lower X limit.</param>
		/// <param name="max">The upper X limit.</param>
		public void SetXValuesXminXmax(double[] values, double min, double max)
		{
			this.xValues = values;
			this.xMin = min;
			this.xMax = max;
		}

		/// <summary>
		/// Sets the upper X limit.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetXMax(double value)
		{
			this.xMax = value;
		}

		/// <summary>
		/// Sets the lower X limit.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetxMin(double value)
		{
			this.xMin = value;
		}

		/// <summary>
		/// Sets the upper Y limit.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetYMax(double value)
		{
			this.yMax = value;
		}

		/// <summary>
		/// Sets the lower Y limit.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetYMin(double value)
		{
			this.yMin = value;
		}

		/// <summary>
		/// Sets the upper end of the measured X range. Points whose X value (before the shift) lies
		/// outside the measured range are left out; 0 at both ends means no such range.
		/// </summary>
		/// <param name="value">The upper end.</param>
		public void SetxMaxCond(double value)
		{
			this.xMaxCond = value;
		}

		/// <summary>
		/// Sets the lower end of the measured X range (see <see cref="SetxMaxCond"/>).
		/// </summary>
		/// <param name="value">The lower end.</param>
		public void SetxMinCond(double value)
		{
			this.xMinCond = value;
		}

		/// <summary>
		/// Sets the direction of the X axis.
		/// </summary>
		/// <param name="direction">Normal puts the lower X limit at the left edge; reversed puts it at the right edge.</param>
		public void SetDirection(DrawDirection direction)
		{
			this.direction = direction;
		}

		/// <summary>
		/// Sets the wavelength shift added to every X value before it is drawn.
		/// </summary>
		/// <param name="shift">The shift, in the unit of the X values.</param>
		public void SetShiftWavelength(double shift)
		{
			this.shift = shift;
		}

		/// <summary>
		/// Draws the curve.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface (the curve uses the plot rectangle).</param>
		/// <param name="height">The height of the surface.</param>
		public void Draw(Graphics g, int width, int height)
		{
			if (g == null || this.xValues == null || this.yData == null || this.width <= 0 || this.height <= 0)
			{
				return;
			}

			double left = this.origin.X;
			double top = this.origin.Y;
			double right = left + this.width;
			double bottom = top + this.height;
			bool useCond = this.xMinCond != 0 || this.xMaxCond != 0;
			double condLow = Math.Min(this.xMinCond, this.xMaxCond);
			double condHigh = Math.Max(this.xMinCond, this.xMaxCond);

			int count = Math.Min(this.xValues.Length, this.yData.Length);
			List<PointF> run = new List<PointF>();
			using (Pen pen = DrawUtility.CreatePen(this.color, this.lineStyle))
			{
				bool havePrevious = false;
				double previousX = 0;
				double previousY = 0;
				for (int i = 0; i < count; i++)
				{
					double x = this.xValues[i];
					double px = DrawUtility.MapX(x + this.shift, this.xMin, this.xMax, left, this.width, this.direction);
					double py = DrawUtility.MapY(this.yData[i], this.yMin, this.yMax, top, this.height);
					bool valid = !double.IsNaN(px) && !double.IsNaN(py) && !double.IsInfinity(px) && !double.IsInfinity(py)
						&& (!useCond || (x >= condLow && x <= condHigh));
					if (!valid)
					{
						// A missing point breaks the curve.
						DrawRun(g, pen, run);
						havePrevious = false;
						continue;
					}

					if (count == 1)
					{
						if (px >= left && px <= right && py >= top && py <= bottom)
						{
							g.DrawLine(pen, (float)px, (float)py, (float)px + 0.5f, (float)py);
						}

						break;
					}

					if (havePrevious)
					{
						double enter;
						double leave;
						if (ClipSegment(previousX, previousY, px, py, left, top, right, bottom, out enter, out leave))
						{
							if (run.Count == 0 || enter > 0)
							{
								// The segment enters the rectangle at an edge: a new run starts there.
								DrawRun(g, pen, run);
								run.Add(Along(previousX, previousY, px, py, enter));
							}

							run.Add(Along(previousX, previousY, px, py, leave));
							if (leave < 1)
							{
								// The segment leaves the rectangle: the run ends at the edge.
								DrawRun(g, pen, run);
							}
						}
						else
						{
							DrawRun(g, pen, run);
						}
					}

					previousX = px;
					previousY = py;
					havePrevious = true;
				}

				DrawRun(g, pen, run);
			}
		}

		private static void DrawRun(Graphics g, Pen pen, List<PointF> run)
		{
			if (run.Count >= 2)
			{
				g.DrawLines(pen, run.ToArray());
			}

			run.Clear();
		}

		private static PointF Along(double x0, double y0, double x1, double y1, double t)
		{
			if (t <= 0)
			{
				return new PointF((float)x0, (float)y0);
			}

			if (t >= 1)
			{
				return new PointF((float)x1, (float)y1);
			}

			return new PointF((float)(x0 + t * (x1 - x0)), (float)(y0 + t * (y1 - y0)));
		}

		// Liang-Barsky: the part of the segment inside the rectangle runs from the fraction enter to
		// the fraction leave of its length; false when no part of it is inside.
		private static bool ClipSegment(double x0, double y0, double x1, double y1, double left, double top, double right, double bottom, out double enter, out double leave)
		{
			double dx = x1 - x0;
			double dy = y1 - y0;
			enter = 0;
			leave = 1;
			double[] p = { -dx, dx, -dy, dy };
			double[] q = { x0 - left, right - x0, y0 - top, bottom - y0 };
			for (int k = 0; k < 4; k++)
			{
				if (p[k] == 0)
				{
					if (q[k] < 0)
					{
						return false;
					}

					continue;
				}

				double t = q[k] / p[k];
				if (p[k] < 0)
				{
					enter = Math.Max(enter, t);
				}
				else
				{
					leave = Math.Min(leave, t);
				}

				if (enter > leave)
				{
					return false;
				}
			}

			return true;
		}
	}
}
