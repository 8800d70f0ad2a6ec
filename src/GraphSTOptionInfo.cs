using Calvetix.XB.Epma.Data.STProps;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Calvetix.XB.Epma.Data
{
	/// <summary>
	/// Draws the measurement condition block as "label: value" pairs on a fixed 20 px pitch,
	/// showing more lines only when the given height allows.
	/// </summary>
	internal class GraphSTOptionInfo
	{
		private MultiDisplaySettingsProp multiProps;

		private PointF origin;

		private Font defaultFont;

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

		public void Draw(Graphics g, int width, int height)
		{
			CondOptionInfo(g, width, height);
		}

		public GraphSTOptionInfo()
		{
			multiProps = new MultiDisplaySettingsProp();
		}

		/// <summary>
		/// Rows sit at multiples of 20 from the origin. Group is at 20, sample name at 40 when the
		/// group is shown (otherwise 20), file name next, voltage at 80, beam current at 100,
		/// sample current at 120, beam size at 120 or 140, integral time at 160, and crystals from
		/// 215 with two lines each.
		/// </summary>
		private void CondOptionInfo(Graphics graphics, int width, int height)
		{
			SolidBrush brush = new SolidBrush(multiProps.GraphDisplay.AxisColor);
			int num = 20;
			int num2 = 20;
			int num3 = 215;
			string text = string.Empty;
			string text2 = string.Empty;
			// When Cond is off, nothing is drawn at all.
			if (multiProps.MultiDisplay.Cond)
			{
				int alignmentLength = GetAlignmentLength(graphics);
				// Each tier shows more lines when height holds OptionDisplayN.LineCount rows of 20
				// px. The tiers are nested, so a larger block only appears inside a smaller one
				// that fits.
				if (height >= multiProps.OptionDisplay3.LineCount * 20)
				{
					// Moves the sample name down one row to make room for the group line at row
					// 20.
					num2 += num2;
					// The text is split after the first colon so the values line up in one column.
					// A string with no colon gives an empty label, and the whole string becomes
					// the value.
					text = multiProps.OptionDisplay1.Group.Substring(0, multiProps.OptionDisplay1.Group.IndexOf(":") + 1);
					text2 = multiProps.OptionDisplay1.Group.Substring(multiProps.OptionDisplay1.Group.IndexOf(":") + 1);
					graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)num));
					graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)num));
					text = multiProps.OptionDisplay1.AccVoltage.Substring(0, multiProps.OptionDisplay1.AccVoltage.IndexOf(":") + 1);
					text2 = multiProps.OptionDisplay1.AccVoltage.Substring(multiProps.OptionDisplay1.AccVoltage.IndexOf(":") + 1);
					graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)(num * 4)));
					graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)(num * 4)));
					text = multiProps.OptionDisplay1.BeamCurrent.Substring(0, multiProps.OptionDisplay1.BeamCurrent.IndexOf(":") + 1);
					text2 = multiProps.OptionDisplay1.BeamCurrent.Substring(multiProps.OptionDisplay1.BeamCurrent.IndexOf(":") + 1);
					graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)(num * 5)));
					graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)(num * 5)));
					// Beam size takes row 6, or row 7 when the sample current line is shown above
					// it.
					int num4 = 6 * num;
					if (height >= multiProps.OptionDisplay2.LineCount * 20)
					{
						num4 += num;
						text = multiProps.OptionDisplay1.SampleCurrent.Substring(0, multiProps.OptionDisplay1.SampleCurrent.IndexOf(":") + 1);
						text2 = multiProps.OptionDisplay1.SampleCurrent.Substring(multiProps.OptionDisplay1.SampleCurrent.IndexOf(":") + 1);
						graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)(num * 6)));
						graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)(num * 6)));
					}
					text = multiProps.OptionDisplay1.BeamSize.Substring(0, multiProps.OptionDisplay1.BeamSize.IndexOf(":") + 1);
					text2 = multiProps.OptionDisplay1.BeamSize.Substring(multiProps.OptionDisplay1.BeamSize.IndexOf(":") + 1);
					graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)num4));
					graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)num4));
					if (height >= multiProps.OptionDisplay1.LineCount * 20)
					{
						text = multiProps.OptionDisplay1.IntegralTime.Substring(0, multiProps.OptionDisplay1.IntegralTime.IndexOf(":") + 1);
						text2 = multiProps.OptionDisplay1.IntegralTime.Substring(multiProps.OptionDisplay1.IntegralTime.IndexOf(":") + 1);
						graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)(num * 8)));
						graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)(num * 8)));
						for (int num5 = 0; num5 < multiProps.OptionDisplay1.crystals.Count; num5++)
						{
							graphics.DrawString(multiProps.OptionDisplay1.crystals[num5].crystalName, defaultFont, brush, new PointF(origin.X, origin.Y + (float)num3));
							num3 += num;
							// The leading spaces indent each crystal's pitch line under its name.
							graphics.DrawString("         " + multiProps.OptionDisplay1.crystals[num5].PitchWL, defaultFont, brush, new PointF(origin.X, origin.Y + (float)num3));
							num3 += num;
						}
					}
				}
				// Sample name and file name are drawn whenever Cond is set, regardless of the
				// available height.
				text = multiProps.OptionDisplay1.SampleName.Substring(0, multiProps.OptionDisplay1.SampleName.IndexOf(":") + 1);
				text2 = multiProps.OptionDisplay1.SampleName.Substring(multiProps.OptionDisplay1.SampleName.IndexOf(":") + 1);
				graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)num2));
				graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)num2));
				num2 += num;
				text = multiProps.OptionDisplay1.FileName.Substring(0, multiProps.OptionDisplay1.FileName.IndexOf(":") + 1);
				text2 = multiProps.OptionDisplay1.FileName.Substring(multiProps.OptionDisplay1.FileName.IndexOf(":") + 1);
				graphics.DrawString(text, defaultFont, brush, new PointF(origin.X, origin.Y + (float)num2));
				graphics.DrawString(text2, defaultFont, brush, new PointF(origin.X + (float)alignmentLength, origin.Y + (float)num2));
			}
			brush.Dispose();
		}

		/// <summary>
		/// Returns the pixel width of the widest label, including its colon, so values start just
		/// past it. It returns -1 when no string contains a colon.
		/// </summary>
		private int GetAlignmentLength(Graphics graphics)
		{
			int num = -1;
			string empty = string.Empty;
			string empty2 = string.Empty;
			string empty3 = string.Empty;
			string empty4 = string.Empty;
			string empty5 = string.Empty;
			string empty6 = string.Empty;
			string empty7 = string.Empty;
			string empty9 = string.Empty;
			SizeF sizeF = default(SizeF);
			List<int> list = new List<int>();
			num = multiProps.OptionDisplay1.Group.IndexOf(":");
			if (num != -1)
			{
				empty = multiProps.OptionDisplay1.Group.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty, defaultFont);
				list.Add((int)sizeF.Width);
			}
			num = multiProps.OptionDisplay1.SampleName.IndexOf(":");
			if (num != -1)
			{
				empty2 = multiProps.OptionDisplay1.SampleName.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty2, defaultFont);
				list.Add((int)sizeF.Width);
			}
			num = multiProps.OptionDisplay1.FileName.IndexOf(":");
			if (num != -1)
			{
				empty3 = multiProps.OptionDisplay1.FileName.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty3, defaultFont);
				list.Add((int)sizeF.Width);
			}
			num = multiProps.OptionDisplay1.AccVoltage.IndexOf(":");
			if (num != -1)
			{
				empty4 = multiProps.OptionDisplay1.AccVoltage.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty4, defaultFont);
				list.Add((int)sizeF.Width);
			}
			num = multiProps.OptionDisplay1.BeamCurrent.IndexOf(":");
			if (num != -1)
			{
				empty5 = multiProps.OptionDisplay1.BeamCurrent.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty5, defaultFont);
				list.Add((int)sizeF.Width);
			}
			num = multiProps.OptionDisplay1.SampleCurrent.IndexOf(":");
			if (num != -1)
			{
				empty6 = multiProps.OptionDisplay1.SampleCurrent.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty6, defaultFont);
				list.Add((int)sizeF.Width);
			}
			num = multiProps.OptionDisplay1.BeamSize.IndexOf(":");
			if (num != -1)
			{
				empty7 = multiProps.OptionDisplay1.BeamSize.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty7, defaultFont);
				list.Add((int)sizeF.Width);
			}
			num = multiProps.OptionDisplay1.IntegralTime.IndexOf(":");
			if (num != -1)
			{
				empty9 = multiProps.OptionDisplay1.IntegralTime.Substring(0, num + 1);
				sizeF = graphics.MeasureString(empty9, defaultFont);
				list.Add((int)sizeF.Width);
			}
			if (list.Count > 0)
			{
				// After an ascending sort, the last entry is the maximum.
				list.Sort();
				return list[list.Count - 1];
			}
			return -1;
		}
	}
}
