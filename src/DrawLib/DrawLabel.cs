namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// Draws a list of texts, each in its colour, as one block placed around a rectangle (the
	/// plot): a unit label, a caption or a legend. The texts are stacked one per line; vertical
	/// texts are the same block turned to read from bottom to top. On request each text gets a
	/// short line of its colour in front of it, and the block a border.
	/// </summary>
	public class DrawLabel
	{
		private const float Margin = 2f;
		private const float Padding = 3f;
		private const float Gap = 4f;
		private const int SmallestFontSize = 6;

		private PointF origin;
		private int width;
		private int height;
		private int fontSize;
		private bool fontSizeForced;
		private List<string> labels;
		private List<Color> colors;
		private Alignment alignment;
		private Direction direction;
		private Required borderRequest;
		private Required lineRequest;

		/// <summary>
		/// Initializes an empty label at the top-left corner, horizontal, with no border and no lines.
		/// </summary>
		public DrawLabel()
		{
			this.fontSize = (int)DrawUtility.DefaultFontSize;
			this.labels = new List<string>();
			this.colors = new List<Color>();
			this.alignment = Alignment.TopLeft;
			this.direction = Direction.Horizontal;
			this.borderRequest = Required.Off;
			this.lineRequest = Required.Off;
		}

		/// <summary>
		/// Sets the rectangle the label is placed around.
		/// </summary>
		/// <param name="origin">The top-left corner.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void SetOrigin(PointF origin, int width, int height)
		{
			this.origin = origin;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Sets the font size. The label is drawn smaller (down to 6 points) when it would not fit
		/// along its rectangle.
		/// </summary>
		/// <param name="size">The size in points; 0 or less means 9.</param>
		public void SetFontSize(int size)
		{
			this.fontSize = size;
			this.fontSizeForced = false;
		}

		/// <summary>
		/// Sets a font size that is kept even when the label does not fit along its rectangle.
		/// </summary>
		/// <param name="size">The size in points; 0 or less means 9.</param>
		public void SetFontSizeForcing(int size)
		{
			this.fontSize = size;
			this.fontSizeForced = true;
		}

		/// <summary>
		/// Sets the texts, their colours, the place and the direction.
		/// </summary>
		/// <param name="labels">The texts, one per line.</param>
		/// <param name="colors">The colour of each text; a text without one is black.</param>
		/// <param name="alignment">The place around the rectangle.</param>
		/// <param name="direction">Horizontal or vertical text.</param>
		public void SetLabel(List<string> labels, List<Color> colors, Alignment alignment, Direction direction)
		{
			this.labels = labels ?? new List<string>();
			this.colors = colors ?? new List<Color>();
			this.alignment = alignment;
			this.direction = direction;
		}

		/// <summary>
		/// Sets the place around the rectangle.
		/// </summary>
		/// <param name="alignment">The place.</param>
		public void SetAlignment(Alignment alignment)
		{
			this.alignment = alignment;
		}

		/// <summary>
		/// Sets horizontal or vertical text.
		/// </summary>
		/// <param name="direction">The direction.</param>
		public void SetDirection(Direction direction)
		{
			this.direction = direction;
		}

		/// <summary>
		/// Asks for a border around the block.
		/// </summary>
		/// <param name="req">On for a border.</param>
		public void SetBorderRequest(Required req)
		{
			this.borderRequest = req;
		}

		/// <summary>
		/// Asks for a short line of each text's colour in front of it (a legend).
		/// </summary>
		/// <param name="req">On for the lines.</param>
		public void SetLineRequest(Required req)
		{
			this.lineRequest = req;
		}

		/// <summary>
		/// Gets where the block lands.
		/// </summary>
		/// <param name="g">The surface the text is measured on.</param>
		/// <param name="x">Receives the left of the block.</param>
		/// <param name="y">Receives the top of the block.</param>
		/// <param name="width">Receives the width of the block.</param>
		/// <param name="height">Receives the height of the block.</param>
		public void GetLoc(Graphics g, ref float x, ref float y, ref int width, ref int height)
		{
			using (Font font = this.CreateFittingFont(g))
			{
				RectangleF block = this.Place(g, font);
				x = block.X;
				y = block.Y;
				width = (int)Math.Ceiling(block.Width);
				height = (int)Math.Ceiling(block.Height);
			}
		}

		/// <summary>
		/// Draws the label.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface (the label uses its rectangle).</param>
		/// <param name="height">The height of the surface.</param>
		public void Draw(Graphics g, int width, int height)
		{
			if (g == null || this.labels.Count == 0)
			{
				return;
			}

			using (Font font = this.CreateFittingFont(g))
			{
				RectangleF block = this.Place(g, font);
				SizeF flat = this.MeasureFlat(g, font);
				// The transform is put back by hand: Graphics.Restore leaves it in place under Mono.
				System.Drawing.Drawing2D.Matrix saved = g.Transform;
				if (this.direction == Direction.Vertical)
				{
					// Turned a quarter turn anticlockwise: the flat block's left edge becomes the
					// bottom, and its text reads from bottom to top.
					g.TranslateTransform(block.X, block.Y + flat.Width);
					g.RotateTransform(-90f);
				}
				else
				{
					g.TranslateTransform(block.X, block.Y);
				}

				this.DrawFlat(g, font, flat);
				g.Transform = saved;
				saved.Dispose();
			}
		}

		private void DrawFlat(Graphics g, Font font, SizeF flat)
		{
			float lineHeight = font.GetHeight(g);
			float lineLength = this.lineRequest == Required.On ? lineHeight * 1.5f : 0f;
			for (int i = 0; i < this.labels.Count; i++)
			{
				Color color = i < this.colors.Count ? this.colors[i] : Color.Black;
				float top = Padding + i * lineHeight;
				float textLeft = Padding;
				if (lineLength > 0)
				{
					using (Pen pen = new Pen(color, 2f))
					{
						g.DrawLine(pen, Padding, top + lineHeight / 2, Padding + lineLength, top + lineHeight / 2);
					}

					textLeft += lineLength + Gap;
				}

				using (Brush brush = new SolidBrush(color))
				{
					g.DrawString(this.labels[i] ?? string.Empty, font, brush, textLeft, top);
				}
			}

			if (this.borderRequest == Required.On)
			{
				using (Pen pen = new Pen(Color.Gray))
				{
					g.DrawRectangle(pen, 0f, 0f, flat.Width, flat.Height);
				}
			}
		}

		// The size of the block before it is turned.
		private SizeF MeasureFlat(Graphics g, Font font)
		{
			float lineHeight = font.GetHeight(g);
			float lineLength = this.lineRequest == Required.On ? lineHeight * 1.5f + Gap : 0f;
			float widest = 0;
			foreach (string label in this.labels)
			{
				widest = Math.Max(widest, g.MeasureString(label ?? string.Empty, font).Width);
			}

			return new SizeF(widest + lineLength + 2 * Padding, this.labels.Count * lineHeight + 2 * Padding);
		}

		private Font CreateFittingFont(Graphics g)
		{
			float size = this.fontSize > 0 ? this.fontSize : DrawUtility.DefaultFontSize;
			Font font = DrawUtility.CreateFont(Constants.DEFAULTFONT, size);
			if (this.fontSizeForced || g == null)
			{
				return font;
			}

			float room = this.direction == Direction.Vertical ? this.height : this.width;
			while (room > 0 && size > SmallestFontSize && this.MeasureFlat(g, font).Width > room)
			{
				font.Dispose();
				size--;
				font = DrawUtility.CreateFont(Constants.DEFAULTFONT, size);
			}

			return font;
		}

		// Where the (turned) block lands around the rectangle, kept on the visible surface.
		private RectangleF Place(Graphics g, Font font)
		{
			SizeF flat = this.MeasureFlat(g, font);
			float w = this.direction == Direction.Vertical ? flat.Height : flat.Width;
			float h = this.direction == Direction.Vertical ? flat.Width : flat.Height;
			float lineHeight = font.GetHeight(g);
			float left = this.origin.X;
			float top = this.origin.Y;
			float right = left + this.width;
			float bottom = top + this.height;
			float x;
			float y;
			switch (this.alignment)
			{
				case Alignment.Top:
					// Centred on the intensity axis, above the value at its top.
					x = left - w / 2;
					y = top - lineHeight / 2 - h;
					break;
				case Alignment.Right:
					// Beside the end of the wavelength axis, above it, clear of its values.
					x = right + Margin;
					y = bottom - h - Margin;
					break;
				case Alignment.TopRight:
					x = right - w - Margin;
					y = top + Margin;
					break;
				case Alignment.BottomLeft:
					x = left + Margin;
					y = bottom - h - Margin;
					break;
				case Alignment.BottomRight:
					x = right - w - Margin;
					y = bottom - h - Margin;
					break;
				case Alignment.MiddleLeft:
					x = left + Margin;
					y = top + (this.height - h) / 2;
					break;
				case Alignment.INNER_RIGHT:
					x = right - w - Margin;
					y = top + (this.height - h) / 2;
					break;
				case Alignment.OUTER_TOP_RIGHT:
					x = right - w;
					y = top - h - Margin;
					break;
				default:
					x = left + Margin;
					y = top + Margin;
					break;
			}

			// Mono's GDI+ keeps a turned clip after Graphics.Restore until the transform is set again.
			using (System.Drawing.Drawing2D.Matrix matrix = g.Transform)
			{
				g.Transform = matrix;
			}
			RectangleF visible = g.VisibleClipBounds;
			if (!visible.IsEmpty && w <= visible.Width && h <= visible.Height)
			{
				x = Math.Max(visible.Left, Math.Min(x, visible.Right - w));
				y = Math.Max(visible.Top, Math.Min(y, visible.Bottom - h));
			}

			return new RectangleF(x, y, w, h);
		}
	}
}
