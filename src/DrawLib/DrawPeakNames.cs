namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Drawing;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// Writes peak names above their peaks: each name at its (wavelength, intensity) position
	/// mapped into the plot as <see cref="DrawData"/> maps the curve, in the peak colour and font,
	/// horizontal or turned to read from bottom to top.
	/// </summary>
	/// <remarks>
	/// When label movement is supported and offsets are stored, a name is written at its peak
	/// plus its offset (in axis units) and joined to the peak by a thin line. Names are kept
	/// inside the name area: the plot, or the rectangle set by <see cref="SetOriginName"/> and
	/// <see cref="SetOriginWidthHeightName"/>. On a logarithmic axis the callers pass log10
	/// intensities, limits and offsets.
	/// </remarks>
	public class DrawPeakNames
	{
		private const float Gap = 2f;

		private PointF origin;
		private int width;
		private int height;
		private PointF nameOrigin;
		private float nameWidth;
		private float nameHeight;
		private double xMax;
		private double xMin;
		private double yMax;
		private double yMin;
		private double xMaxCond;
		private double xMinCond;
		private IntensityScaleTypes scaleType;
		private Required display;
		private string[] names;
		private Color color;
		private float[] peakX;
		private float[] peakY;
		private float[] offsetX;
		private float[] offsetY;
		private Required movement;
		private Direction direction;
		private DrawDirection drawDirection;
		private string fontName;
		private float fontSize;

		/// <summary>
		/// Initializes a set of no names, shown, black, horizontal, not moved.
		/// </summary>
		public DrawPeakNames()
		{
			this.scaleType = IntensityScaleTypes.Linear;
			this.display = Required.On;
			this.color = Color.Black;
			this.movement = Required.Off;
			this.direction = Direction.Horizontal;
			this.drawDirection = DrawDirection.HORIZONTAL;
			this.fontName = Constants.DEFAULTFONT;
			this.fontSize = DrawUtility.DefaultFontSize;
		}

		/// <summary>
		/// Sets the top-left corner of the plot.
		/// </summary>
		/// <param name="origin">The corner.</param>
		public void SetOrigin(PointF origin)
		{
			this.origin = origin;
		}

		/// <summary>
		/// Sets the size of the plot.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void SetOriginWidthHeight(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Sets the top-left corner of the area the names are kept in.
		/// </summary>
		/// <param name="origin">The corner.</param>
		public void SetOriginName(PointF origin)
		{
			this.nameOrigin = origin;
		}

		/// <summary>
		/// Sets the size of the area the names are kept in; 0 means the plot.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void SetOriginWidthHeightName(float width, float height)
		{
			this.nameWidth = width;
			this.nameHeight = height;
		}

		/// <summary>
		/// Sets the upper X limit of the plot.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetXMax(double value)
		{
			this.xMax = value;
		}

		/// <summary>
		/// Sets the lower X limit of the plot.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetXMin(double value)
		{
			this.xMin = value;
		}

		/// <summary>
		/// Sets the upper Y limit of the plot.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetYMax(double value)
		{
			this.yMax = value;
		}

		/// <summary>
		/// Sets the lower Y limit of the plot.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetYMin(double value)
		{
			this.yMin = value;
		}

		/// <summary>
		/// Sets the upper end of the measured X range; peaks outside it get no name. 0 at both
		/// ends means no such range.
		/// </summary>
		/// <param name="value">The upper end.</param>
		public void SetXMaxCond(double value)
		{
			this.xMaxCond = value;
		}

		/// <summary>
		/// Sets the lower end of the measured X range (see <see cref="SetXMaxCond"/>).
		/// </summary>
		/// <param name="value">The lower end.</param>
		public void SetXMinCond(double value)
		{
			this.xMinCond = value;
		}

		/// <summary>
		/// Sets whether the intensity axis is logarithmic. The positions are then log10 values;
		/// one below 0 (an intensity below 1) is drawn at 0, as the curve's are.
		/// </summary>
		/// <param name="scale">The scale type.</param>
		public void SetLogScale(IntensityScaleTypes scale)
		{
			this.scaleType = scale;
		}

		/// <summary>
		/// Shows or hides the names.
		/// </summary>
		/// <param name="req">On to show them.</param>
		public void SetPeakNameDisplay(Required req)
		{
			this.display = req;
		}

		/// <summary>
		/// Sets the names.
		/// </summary>
		/// <param name="names">The names, or null for none; an empty name is skipped.</param>
		public void SetPeaks(string[] names)
		{
			this.names = names;
		}

		/// <summary>
		/// Sets the colour of the names.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetPKColor(Color color)
		{
			this.color = color;
		}

		/// <summary>
		/// Sets the peak positions.
		/// </summary>
		/// <param name="x">The wavelengths, or null.</param>
		/// <param name="y">The intensities, or null.</param>
		public void SetPeakPos(float[] x, float[] y)
		{
			this.peakX = x;
			this.peakY = y;
		}

		/// <summary>
		/// Sets the stored offsets of the names from their peaks, in axis units.
		/// </summary>
		/// <param name="x">The wavelength offsets.</param>
		/// <param name="y">The intensity offsets.</param>
		public void SetPeakOffsets(float[] x, float[] y)
		{
			this.offsetX = x;
			this.offsetY = y;
		}

		/// <summary>
		/// Says whether the names may be moved from their peaks, that is whether the stored
		/// offsets apply.
		/// </summary>
		/// <param name="req">On to apply the offsets.</param>
		public void SetPeakMovmentSupport(Required req)
		{
			this.movement = req;
		}

		/// <summary>
		/// Sets horizontal or vertical names.
		/// </summary>
		/// <param name="direction">The direction of the text.</param>
		public void SetDirection(Direction direction)
		{
			this.direction = direction;
		}

		/// <summary>
		/// Sets the direction of the X axis, as the curve is drawn.
		/// </summary>
		/// <param name="direction">The direction.</param>
		public void SetDrawDirection(DrawDirection direction)
		{
			this.drawDirection = direction;
		}

		/// <summary>
		/// Sets the font of the names.
		/// </summary>
		/// <param name="name">The family; empty means <see cref="Constants.DEFAULTFONT"/>.</param>
		/// <param name="size">The size in points; 0 or less means 9.</param>
		public void SetFont(string name, float size)
		{
			this.fontName = name;
			this.fontSize = size;
		}

		/// <summary>
		/// Writes the names.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface (the names use the plot).</param>
		/// <param name="height">The height of the surface.</param>
		public void Draw(Graphics g, int width, int height)
		{
			if (g == null || this.display != Required.On || this.names == null || this.peakX == null || this.peakY == null
				|| this.width <= 0 || this.height <= 0)
			{
				return;
			}

			RectangleF area = new RectangleF(this.origin.X, this.origin.Y, this.width, this.height);
			if (this.nameWidth > 0 && this.nameHeight > 0)
			{
				area = new RectangleF(this.nameOrigin.X, this.nameOrigin.Y, this.nameWidth, this.nameHeight);
			}

			double low = Math.Min(this.xMin, this.xMax);
			double high = Math.Max(this.xMin, this.xMax);
			bool useCond = this.xMinCond != 0 || this.xMaxCond != 0;
			double condLow = Math.Min(this.xMinCond, this.xMaxCond);
			double condHigh = Math.Max(this.xMinCond, this.xMaxCond);
			int count = Math.Min(this.names.Length, Math.Min(this.peakX.Length, this.peakY.Length));
			using (Font font = DrawUtility.CreateFont(this.fontName, this.fontSize))
			using (Brush brush = new SolidBrush(this.color))
			using (Pen pen = new Pen(this.color))
			{
				for (int i = 0; i < count; i++)
				{
					double x = this.peakX[i];
					if (string.IsNullOrEmpty(this.names[i]) || x < low || x > high || (useCond && (x < condLow || x > condHigh)))
					{
						continue;
					}

					double y = this.LogFloor(this.peakY[i]);
					double px = this.MapX(x);
					double py = DrawUtility.MapY(y, this.yMin, this.yMax, this.origin.Y, this.height);
					if (double.IsNaN(px) || double.IsNaN(py))
					{
						continue;
					}

					// A peak above the full scale gets its name at the top of the plot.
					py = Math.Max(this.origin.Y, Math.Min(this.origin.Y + this.height, py));
					double anchorX = px;
					double anchorY = py;
					bool moved = this.movement == Required.On && this.offsetX != null && this.offsetY != null
						&& i < this.offsetX.Length && i < this.offsetY.Length && (this.offsetX[i] != 0 || this.offsetY[i] != 0);
					if (moved)
					{
						anchorX = this.MapX(x + this.offsetX[i]);
						anchorY = DrawUtility.MapY(this.LogFloor(y + this.offsetY[i]), this.yMin, this.yMax, this.origin.Y, this.height);
						if (double.IsNaN(anchorX) || double.IsNaN(anchorY))
						{
							anchorX = px;
							anchorY = py;
							moved = false;
						}
					}

					SizeF text = g.MeasureString(this.names[i], font);
					bool vertical = this.direction == Direction.Vertical;
					float boxWidth = vertical ? text.Height : text.Width;
					float boxHeight = vertical ? text.Width : text.Height;
					float left = (float)anchorX - boxWidth / 2;
					float top = (float)anchorY - Gap - boxHeight;
					left = Math.Max(area.Left, Math.Min(left, area.Right - boxWidth));
					top = Math.Max(area.Top, Math.Min(top, area.Bottom - boxHeight));

					if (moved)
					{
						g.DrawLine(pen, (float)px, (float)py, left + boxWidth / 2, top + boxHeight);
					}

					if (vertical)
					{
						// The transform is put back by hand: Graphics.Restore leaves it in place under Mono.
						System.Drawing.Drawing2D.Matrix saved = g.Transform;
						g.TranslateTransform(left, top + boxHeight);
						g.RotateTransform(-90f);
						g.DrawString(this.names[i], font, brush, 0f, 0f);
						g.Transform = saved;
						saved.Dispose();
					}
					else
					{
						g.DrawString(this.names[i], font, brush, left, top);
					}
				}
			}
		}

		private double MapX(double value)
		{
			return DrawUtility.MapX(value, this.xMin, this.xMax, this.origin.X, this.width, this.drawDirection);
		}

		private double LogFloor(double value)
		{
			return this.scaleType == IntensityScaleTypes.Logarithmic && value < 0 ? 0 : value;
		}
	}
}
