using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Calvetix.XB.Epma.Data
{
	/// <summary>
	/// Draws the peak analysis table: a title above the area, a two-row column header between
	/// dashed rules, then one row per displayed spectrum.
	/// </summary>
	internal class GraphSTAnalysisParams
	{
		private MultiDisplaySettingsProp multiProps;

		private PointF origin;

		private int width;

		private int height;

		private Font defaultFont;

		private int displayItemsCount;

		private int rowHeightTitle;

		private int rowHeight;

		public GraphSTAnalysisParams()
		{
			// Starts at 1 for the spectrum name column, which is always present; each selected
			// parameter adds one more.
			displayItemsCount = 1;
			multiProps = new MultiDisplaySettingsProp();
		}

		public void SetOriginWidthHeight(PointF origin, int width, int height)
		{
			this.origin = origin;
			this.width = width;
			this.height = height;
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
			// Props are copied, so later changes to the caller's object do not reach this overlay
			// until SetProps is called again.
			prop.CopyTo(multiProps);
			CalcDisplayItemsCount();
			// A count of 1 means no parameter column is selected, so a zero size is reported and
			// nothing is drawn.
			if (displayItemsCount == 1 || multiProps.SpectrumDisp.Count == 0 || multiProps.AnalysisParams.Count == 0)
			{
				width = 0;
				height = 0;
				return;
			}
			// The font must be set before this point, because the row height comes from it. For
			// example, a font height of 14 gives rows of 16 and a title block of 32.
			rowHeight = defaultFont.Height + 2;
			rowHeightTitle = rowHeight * 2;
			width = 0;
			if (multiProps.MultiDisplay.Type == WaveDisplayType.Merge)
			{
				// In merge mode only one grid's worth of spectra gets rows. For example, a 2x2
				// grid with 6 spectra gives 4 rows, and 4*16 + 32 + 32 = 128.
				int num = multiProps.MultiDisplay.Horz * multiProps.MultiDisplay.Vert;
				if (multiProps.SpectrumDisp.Count < num)
				{
					num = multiProps.SpectrumDisp.Count;
				}
				height = rowHeight * num;
			}
			else
			{
				height = rowHeight * multiProps.SpectrumDisp.Count;
			}
			height += rowHeightTitle;
			// Two more rows account for the quarter-row gaps around the dashed rules and the
			// second header line.
			height += rowHeight * 2;
		}

		public void Draw(Graphics g)
		{
			DrawParameterGrid(g);
		}

		/// <summary>
		/// Reports the size computed by SetProps, so the caller can reserve space before drawing.
		/// </summary>
		public void GetSize(ref int width, ref int height)
		{
			width = this.width;
			height = this.height;
		}

		private void DrawParameterGrid(Graphics g)
		{
			if (multiProps.SpectrumDisp.Count == 0)
			{
				return;
			}
			if (multiProps.AnalysisParams.Count == 0 || displayItemsCount == 1)
			{
				return;
			}
			AnalysisParameterHeaderProp analysisParamHeader = multiProps.AnalysisParamHeader;
			AnalysisParameterProp analysisParamProp = multiProps.AnalysisParamProp;
			const int num = 7;
			// The column order here must match the column cases in CalculateGridWidth and the
			// array indexes used below. Column 0 is the spectrum name.
			bool[] array = new bool[num]
			{
				true,
				analysisParamProp.PeakWidth,
				analysisParamProp.HalfRightWidth,
				analysisParamProp.HalfLeftWidth,
				analysisParamProp.NonSymmetricIndex,
				analysisParamProp.PeakIntensity,
				analysisParamProp.PeakInterval
			};
			float num2 = (float)rowHeight;
			Rectangle stRect = default(Rectangle);
			stRect.Location = new Point((int)origin.X, (int)origin.Y);
			stRect.Height = height;
			stRect.Width = 0;
			int[] array2 = new int[num];
			float[] array3 = new float[num];
			// Each visible column sits after all earlier visible columns, each followed by a 5 px
			// gap; hidden columns take no space. With widths 40 and 60, column 1 starts at Left +
			// 45.
			for (int i = 0; i < num; i++)
			{
				if (array[i])
				{
					array2[i] = CalculateGridWidth(g, i);
					stRect.Width += array2[i] + 5;
					array3[i] = stRect.Left;
					for (int j = 0; j < i; j++)
					{
						if (array[j])
						{
							array3[i] += (float)(array2[j] + 5);
						}
					}
				}
			}
			float num3 = stRect.Top;
			SolidBrush brush = new SolidBrush(multiProps.GraphDisplay.AxisColor);
			Pen pen = new Pen(brush);
			pen.DashStyle = DashStyle.Dash;
			string s = analysisParamHeader.TargetPeakHeader + " : " + analysisParamHeader.TargetPeakString;
			SizeF sizeF = g.MeasureString(s, defaultFont);
			// The title is drawn above the top of the area, offset by its own measured height.
			g.DrawString(s, defaultFont, brush, stRect.Left, (float)stRect.Top - sizeF.Height);
			// The dashed rule sits a quarter row below the top, and the header starts a further
			// quarter row down.
			num3 += num2 / 4f;
			g.DrawLine(pen, stRect.Left, num3, stRect.Right, num3);
			num3 += num2 / 4f;
			float y = num3;
			float y2 = num3 + num2;
			if (displayItemsCount > 1)
			{
				g.DrawString(analysisParamHeader.SpectrumHeader, defaultFont, brush, array3[0], y);
			}
			if (analysisParamProp.PeakWidth)
			{
				string s2 = analysisParamHeader.PeakWidthHeader + " (" + multiProps.CommonSetting.UnitX + ")";
				SizeF sizeF2 = g.MeasureString(s2, defaultFont);
				// Header text is centred in its column; data values below are right-aligned to the
				// column's right edge.
				int num4 = (array2[1] - (int)sizeF2.Width) / 2;
				g.DrawString(s2, defaultFont, brush, array3[1] + (float)num4, y);
				SizeF sizeF3 = g.MeasureString(analysisParamProp.PeakHeightString, defaultFont);
				int num5 = (array2[1] - (int)sizeF3.Width) / 2;
				g.DrawString(analysisParamProp.PeakHeightString, defaultFont, brush, array3[1] + (float)num5, y2);
			}
			if (analysisParamProp.HalfRightWidth)
			{
				SizeF sizeF4 = g.MeasureString(analysisParamHeader.RightHeader, defaultFont);
				int num6 = (array2[2] - (int)sizeF4.Width) / 2;
				g.DrawString(analysisParamHeader.RightHeader, defaultFont, brush, array3[2] + (float)num6, y);
				string s3 = "(" + multiProps.CommonSetting.UnitX + ")";
				SizeF sizeF5 = g.MeasureString(s3, defaultFont);
				int num7 = (array2[2] - (int)sizeF5.Width) / 2;
				g.DrawString(s3, defaultFont, brush, array3[2] + (float)num7, y2);
			}
			if (analysisParamProp.HalfLeftWidth)
			{
				SizeF sizeF6 = g.MeasureString(analysisParamHeader.LeftHeader, defaultFont);
				int num8 = (array2[3] - (int)sizeF6.Width) / 2;
				g.DrawString(analysisParamHeader.LeftHeader, defaultFont, brush, array3[3] + (float)num8, y);
				string s4 = "(" + multiProps.CommonSetting.UnitX + ")";
				SizeF sizeF7 = g.MeasureString(s4, defaultFont);
				int num9 = (array2[3] - (int)sizeF7.Width) / 2;
				g.DrawString(s4, defaultFont, brush, array3[3] + (float)num9, y2);
			}
			if (analysisParamProp.NonSymmetricIndex)
			{
				SizeF sizeF8 = g.MeasureString(analysisParamHeader.IndexHeader, defaultFont);
				int num10 = (array2[4] - (int)sizeF8.Width) / 2;
				g.DrawString(analysisParamHeader.IndexHeader, defaultFont, brush, array3[4] + (float)num10, y);
				SizeF sizeF9 = g.MeasureString(analysisParamHeader.IndexHeader1, defaultFont);
				int num11 = (array2[4] - (int)sizeF9.Width) / 2;
				g.DrawString(analysisParamHeader.IndexHeader1, defaultFont, brush, array3[4] + (float)num11, y2);
			}
			if (analysisParamProp.PeakIntensity)
			{
				SizeF sizeF10 = g.MeasureString(analysisParamHeader.PeakIntensityHeader, defaultFont);
				int num12 = (array2[5] - (int)sizeF10.Width) / 2;
				g.DrawString(analysisParamHeader.PeakIntensityHeader, defaultFont, brush, array3[5] + (float)num12, y);
				SizeF sizeF11 = g.MeasureString(analysisParamProp.PeakIntensityValue, defaultFont);
				int num13 = (array2[5] - (int)sizeF11.Width) / 2;
				g.DrawString(analysisParamProp.PeakIntensityValue, defaultFont, brush, array3[5] + (float)num13, y2);
			}
			if (analysisParamProp.PeakInterval)
			{
				string s5 = analysisParamHeader.PeakDistanceHeader + " (" + multiProps.CommonSetting.UnitX + ")";
				SizeF sizeF12 = g.MeasureString(s5, defaultFont);
				int num14 = (array2[6] - (int)sizeF12.Width) / 2;
				g.DrawString(s5, defaultFont, brush, array3[6] + (float)num14, y);
				SizeF sizeF13 = g.MeasureString(analysisParamProp.PeakIntervalValue, defaultFont);
				int num15 = (array2[6] - (int)sizeF13.Width) / 2;
				g.DrawString(analysisParamProp.PeakIntervalValue, defaultFont, brush, array3[6] + (float)num15, y2);
			}
			// Moves past the second header line and leaves a quarter row on each side of the lower
			// rule.
			num3 = y2;
			num3 += num2;
			num3 += num2 / 4f;
			g.DrawLine(pen, stRect.Left, num3, stRect.Right, num3);
			num3 += num2 / 4f;
			WavelengthUnit unitX = multiProps.CommonSetting.UnitX;
			Wavelength wavelength = new Wavelength();
			// Loops by SpectrumDisp count but reads AnalysisParams, so AnalysisParams must hold at
			// least as many entries. In merge mode only the rows that SetProps made room for are
			// drawn.
			int rows = multiProps.SpectrumDisp.Count;
			if (multiProps.MultiDisplay.Type == WaveDisplayType.Merge)
			{
				rows = Math.Min(rows, multiProps.MultiDisplay.Horz * multiProps.MultiDisplay.Vert);
			}
			for (int k = 0; k < rows; k++)
			{
				AnalysisProp analysisProp = multiProps.AnalysisParams[k];
				if (displayItemsCount > 1)
				{
					g.DrawString(analysisProp.SpectralName, defaultFont, brush, array3[0], num3);
				}
				if (analysisParamProp.PeakWidth)
				{
					string valueString = Wavelength.ToValueString(analysisProp.peakWidth, unitX);
					SizeF sizeF14 = g.MeasureString(valueString, defaultFont);
					g.DrawString(valueString, defaultFont, brush, array3[1] + (float)array2[1] - sizeF14.Width, num3);
				}
				if (analysisParamProp.HalfRightWidth)
				{
					string valueString2 = Wavelength.ToValueString(analysisProp.RightMargin, unitX);
					SizeF sizeF15 = g.MeasureString(valueString2, defaultFont);
					g.DrawString(valueString2, defaultFont, brush, array3[2] + (float)array2[2] - sizeF15.Width, num3);
				}
				if (analysisParamProp.HalfLeftWidth)
				{
					string valueString3 = Wavelength.ToValueString(analysisProp.LeftMargin, unitX);
					SizeF sizeF16 = g.MeasureString(valueString3, defaultFont);
					g.DrawString(valueString3, defaultFont, brush, array3[3] + (float)array2[3] - sizeF16.Width, num3);
				}
				if (analysisParamProp.NonSymmetricIndex)
				{
					// Invariant culture keeps the decimal point the same whatever the user's
					// locale, matching the width measurement.
					string s6 = analysisProp.Index.ToString("F2", CultureInfo.InvariantCulture);
					SizeF sizeF17 = g.MeasureString(s6, defaultFont);
					g.DrawString(s6, defaultFont, brush, array3[4] + (float)array2[4] - sizeF17.Width, num3);
				}
				if (analysisParamProp.PeakIntensity)
				{
					string s7 = analysisProp.PeakIntensity.ToString("F2", CultureInfo.InvariantCulture);
					SizeF sizeF18 = g.MeasureString(s7, defaultFont);
					g.DrawString(s7, defaultFont, brush, array3[5] + (float)array2[5] - sizeF18.Width, num3);
				}
				if (analysisParamProp.PeakInterval)
				{
					string valueString4 = Wavelength.ToValueString(analysisProp.PeakDistance, unitX);
					SizeF sizeF19 = g.MeasureString(valueString4, defaultFont);
					g.DrawString(valueString4, defaultFont, brush, array3[6] + (float)array2[6] - sizeF19.Width, num3);
				}
				num3 += num2;
			}
			pen.Dispose();
			brush.Dispose();
		}

		private void CalcDisplayItemsCount()
		{
			displayItemsCount = 1;
			if (multiProps.AnalysisParamProp.PeakWidth)
			{
				displayItemsCount++;
			}
			if (multiProps.AnalysisParamProp.HalfLeftWidth)
			{
				displayItemsCount++;
			}
			if (multiProps.AnalysisParamProp.HalfRightWidth)
			{
				displayItemsCount++;
			}
			if (multiProps.AnalysisParamProp.NonSymmetricIndex)
			{
				displayItemsCount++;
			}
			if (multiProps.AnalysisParamProp.PeakIntensity)
			{
				displayItemsCount++;
			}
			if (multiProps.AnalysisParamProp.PeakInterval)
			{
				displayItemsCount++;
			}
		}

		/// <summary>
		/// Returns the widest measured text in the column, covering headers and all values, in
		/// whole pixels; it returns 0 when the list is empty.
		/// </summary>
		private int CalculateGridWidth(Graphics g, int column)
		{
			int num = 0;
			List<string> list = new List<string>();
			Wavelength wavelength = new Wavelength();
			switch (column)
			{
			case 0:
				list.Add(multiProps.AnalysisParamHeader.SpectrumHeader);
				for (int l = 0; l < multiProps.AnalysisParams.Count; l++)
				{
					list.Add(multiProps.AnalysisParams[l].SpectralName);
				}
				break;
			case 1:
				list.Add(multiProps.AnalysisParamHeader.PeakWidthHeader + " (" + multiProps.CommonSetting.UnitX + ")");
				list.Add(multiProps.AnalysisParamProp.PeakHeightString);
				for (int m = 0; m < multiProps.AnalysisParams.Count; m++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[m].peakWidth, WavelengthUnit.um);
					list.Add(wavelength.ToValueString());
				}
				break;
			case 2:
				list.Add(multiProps.AnalysisParamHeader.RightHeader);
				for (int n = 0; n < multiProps.AnalysisParams.Count; n++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[n].RightMargin, WavelengthUnit.um);
					list.Add(wavelength.ToValueString());
				}
				break;
			case 3:
				list.Add(multiProps.AnalysisParamHeader.LeftHeader);
				for (int num2 = 0; num2 < multiProps.AnalysisParams.Count; num2++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[num2].LeftMargin, WavelengthUnit.um);
					list.Add(wavelength.ToValueString());
				}
				break;
			case 4:
				list.Add(multiProps.AnalysisParamHeader.IndexHeader);
				list.Add(multiProps.AnalysisParamHeader.IndexHeader1);
				for (int num3 = 0; num3 < multiProps.AnalysisParams.Count; num3++)
				{
					list.Add(multiProps.AnalysisParams[num3].Index.ToString("F2", CultureInfo.InvariantCulture));
				}
				break;
			case 5:
				list.Add(multiProps.AnalysisParamHeader.PeakIntensityHeader);
				list.Add(multiProps.AnalysisParamProp.PeakIntensityValue);
				for (int num4 = 0; num4 < multiProps.AnalysisParams.Count; num4++)
				{
					list.Add(multiProps.AnalysisParams[num4].PeakIntensity.ToString("F2", CultureInfo.InvariantCulture));
				}
				break;
			case 6:
				list.Add(multiProps.AnalysisParamHeader.PeakDistanceHeader + " (" + multiProps.CommonSetting.UnitX + ")");
				list.Add(multiProps.AnalysisParamProp.PeakIntervalValue);
				for (int num5 = 0; num5 < multiProps.AnalysisParams.Count; num5++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[num5].PeakDistance, WavelengthUnit.um);
					list.Add(wavelength.ToValueString());
				}
				break;
			}
			for (int num6 = 0; num6 < list.Count; num6++)
			{
				SizeF sizeF = g.MeasureString(list[num6], defaultFont);
				if (num < (int)sizeF.Width)
				{
					num = (int)sizeF.Width;
				}
			}
			return num;
		}
	}
}
