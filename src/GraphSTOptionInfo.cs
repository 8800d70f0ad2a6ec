/*
 * Draws a block of measurement conditions as label and value pairs. Each pair comes from one
 * OptionDisplay1 string split after its first colon, and every value is aligned at the widest
 * label. SetProps copies the settings, SetOriginWidthHeight sets the top-left corner and
 * SetDefaultFont sets the font; Draw then lays out rows on a 20-pixel pitch. Nothing is drawn
 * unless MultiDisplay.Cond is set. The height passed to Draw is compared with the LineCount of
 * OptionDisplay3, OptionDisplay2 and OptionDisplay1 in turn, adding the main conditions, then the
 * sample current, then the integral time with the crystal lines.
 */
using Calvetix.XB.Epma.Data.STProps;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Calvetix.XB.Epma.Data
{
	internal class GraphSTOptionInfo
	{
		/// <summary>
		/// Settings object owned by this instance, filled by SetProps through CopyTo.
		/// </summary>
		private MultiDisplaySettingsProp multiProps;

		private PointF origin;

		/// <summary>
		/// Owned font that every measurement and string uses, so it must be set before Draw; a
		/// replaced font is disposed.
		/// </summary>
		private Font defaultFont;

		/// <summary>
		/// Only the origin is stored; the size comes with each Draw call.
		/// </summary>
		public void SetOriginWidthHeight(PointF origin)
		{
			this.origin = origin;
		}

		public void SetDefaultFont(string name, float size)
		{
			if (defaultFont != null)
			{
				defaultFont.Dispose();
			}
			defaultFont = new Font(name, size);
		}

		public void SetProps(MultiDisplaySettingsProp prop)
		{
			prop.CopyTo(multiProps);
		}

		/// <summary>
		/// height decides which rows fit.
		/// </summary>
		public void Draw(Graphics g, int width, int height)
		{
			CondOptionInfo(g, width, height);
		}

		public GraphSTOptionInfo()
		{
			multiProps = new MultiDisplaySettingsProp();
		}

		private void CondOptionInfo(Graphics graphics, int width, int height)
		{
			SolidBrush brush = new SolidBrush(multiProps.GraphDisplay.AxisColor);
			// Rows are 20 pixels apart from origin.Y, while the crystal lines start at a fixed
			// offset of 215.
			int rowPitch = 20;
			int nameY = 20;
			int crystalY = 215;
			string label;
			string value;
			if (multiProps.MultiDisplay.Cond)
			{
				int alignmentLength = GetAlignmentLength(graphics);
				// Needs room for OptionDisplay3.LineCount rows, e.g. 8 lines need a height of 160.
				// When they fit, the group takes row 1 and the names move to rows 2 and 3;
				// otherwise only the sample and file names are drawn, on rows 1 and 2.
				if (height >= multiProps.OptionDisplay3.LineCount * rowPitch)
				{
					nameY += nameY;
					// The label keeps the text up to and including the first colon, and the value
					// is the rest. With no colon, IndexOf gives -1, so the label is empty and the
					// value is the whole string.
					label = multiProps.OptionDisplay1.Group.Substring(0, multiProps.OptionDisplay1.Group.IndexOf(":") + 1);
					value = multiProps.OptionDisplay1.Group.Substring(multiProps.OptionDisplay1.Group.IndexOf(":") + 1);
					graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + rowPitch));
					graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + rowPitch));
					label = multiProps.OptionDisplay1.AccVoltage.Substring(0, multiProps.OptionDisplay1.AccVoltage.IndexOf(":") + 1);
					value = multiProps.OptionDisplay1.AccVoltage.Substring(multiProps.OptionDisplay1.AccVoltage.IndexOf(":") + 1);
					graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + rowPitch * 4));
					graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + rowPitch * 4));
					label = multiProps.OptionDisplay1.BeamCurrent.Substring(0, multiProps.OptionDisplay1.BeamCurrent.IndexOf(":") + 1);
					value = multiProps.OptionDisplay1.BeamCurrent.Substring(multiProps.OptionDisplay1.BeamCurrent.IndexOf(":") + 1);
					graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + rowPitch * 5));
					graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + rowPitch * 5));
					// Beam size goes on row 6, or on row 7 when the sample current takes row 6.
					int beamSizeY = 6 * rowPitch;
					if (height >= multiProps.OptionDisplay2.LineCount * rowPitch)
					{
						beamSizeY += rowPitch;
						label = multiProps.OptionDisplay1.SampleCurrent.Substring(0, multiProps.OptionDisplay1.SampleCurrent.IndexOf(":") + 1);
						value = multiProps.OptionDisplay1.SampleCurrent.Substring(multiProps.OptionDisplay1.SampleCurrent.IndexOf(":") + 1);
						graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + rowPitch * 6));
						graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + rowPitch * 6));
					}
					label = multiProps.OptionDisplay1.BeamSize.Substring(0, multiProps.OptionDisplay1.BeamSize.IndexOf(":") + 1);
					value = multiProps.OptionDisplay1.BeamSize.Substring(multiProps.OptionDisplay1.BeamSize.IndexOf(":") + 1);
					graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + beamSizeY));
					graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + beamSizeY));
					// Integral time sits on row 8. Each crystal then takes two lines from y 215:
					// its name, then its pitch value indented with spaces.
					if (height >= multiProps.OptionDisplay1.LineCount * rowPitch)
					{
						label = multiProps.OptionDisplay1.IntegralTime.Substring(0, multiProps.OptionDisplay1.IntegralTime.IndexOf(":") + 1);
						value = multiProps.OptionDisplay1.IntegralTime.Substring(multiProps.OptionDisplay1.IntegralTime.IndexOf(":") + 1);
						graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + rowPitch * 8));
						graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + rowPitch * 8));
						for (int i = 0; i < multiProps.OptionDisplay1.crystals.Count; i++)
						{
							graphics.DrawString(multiProps.OptionDisplay1.crystals[i].crystalName, defaultFont, brush, new PointF(origin.X, origin.Y + crystalY));
							crystalY += rowPitch;
							graphics.DrawString("         " + multiProps.OptionDisplay1.crystals[i].PitchWL, defaultFont, brush, new PointF(origin.X, origin.Y + crystalY));
							crystalY += rowPitch;
						}
					}
				}
				label = multiProps.OptionDisplay1.SampleName.Substring(0, multiProps.OptionDisplay1.SampleName.IndexOf(":") + 1);
				value = multiProps.OptionDisplay1.SampleName.Substring(multiProps.OptionDisplay1.SampleName.IndexOf(":") + 1);
				graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + nameY));
				graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + nameY));
				nameY += rowPitch;
				label = multiProps.OptionDisplay1.FileName.Substring(0, multiProps.OptionDisplay1.FileName.IndexOf(":") + 1);
				value = multiProps.OptionDisplay1.FileName.Substring(multiProps.OptionDisplay1.FileName.IndexOf(":") + 1);
				graphics.DrawString(label, defaultFont, brush, new PointF(origin.X, origin.Y + nameY));
				graphics.DrawString(value, defaultFont, brush, new PointF(origin.X + alignmentLength, origin.Y + nameY));
			}
			brush.Dispose();
		}

		/// <summary>
		/// Returns the widest colon-terminated label among the eight OptionDisplay1 strings, in
		/// whole pixels, skipping strings without a colon. It returns -1 when none has a colon,
		/// which puts the values one pixel left of the origin.
		/// </summary>
		private int GetAlignmentLength(Graphics graphics)
		{
			SizeF labelSize;
			List<int> labelWidths = new List<int>();
			int colonIndex = multiProps.OptionDisplay1.Group.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.Group.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			colonIndex = multiProps.OptionDisplay1.SampleName.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.SampleName.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			colonIndex = multiProps.OptionDisplay1.FileName.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.FileName.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			colonIndex = multiProps.OptionDisplay1.AccVoltage.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.AccVoltage.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			colonIndex = multiProps.OptionDisplay1.BeamCurrent.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.BeamCurrent.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			colonIndex = multiProps.OptionDisplay1.SampleCurrent.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.SampleCurrent.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			colonIndex = multiProps.OptionDisplay1.BeamSize.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.BeamSize.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			colonIndex = multiProps.OptionDisplay1.IntegralTime.IndexOf(":");
			if (colonIndex != -1)
			{
				labelSize = graphics.MeasureString(multiProps.OptionDisplay1.IntegralTime.Substring(0, colonIndex + 1), defaultFont);
				labelWidths.Add((int)labelSize.Width);
			}
			if (labelWidths.Count > 0)
			{
				// Sorting in ascending order and taking the last entry gives the maximum width.
				labelWidths.Sort();
				return labelWidths[labelWidths.Count - 1];
			}
			return -1;
		}
	}
}
