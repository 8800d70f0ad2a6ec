/*
 * Lays out and draws a table of peak analysis values, one row per displayed spectrum, between two
 * dashed rules and under a title line. SetProps copies the settings and works out the block height
 * from the font's row height and the row count, and GetSize reports that size. Draw measures each
 * shown column from its text, then draws the headers centred and the values right-aligned. Column
 * 0 holds spectrum names and always appears. Columns 1 to 6 appear only when their
 * AnalysisParameterProp flag is on. With no such flag, no spectra or no analysis entries, the size
 * is zero and nothing is drawn.
 */
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Calvetix.XB.Epma.Data
{
	internal class GraphSTAnalysisParams
	{
		/// <summary>
		/// Settings object owned by this instance, filled by SetProps through CopyTo; all measuring
		/// and drawing read from it.
		/// </summary>
		private MultiDisplaySettingsProp multiProps;

		/// <summary>
		/// Top-left corner of the table; the title line is drawn above it.
		/// </summary>
		private PointF origin;

		/// <summary>
		/// Reported by GetSize; SetProps sets it to 0 in both of its branches, and the drawn width
		/// is summed from measured columns inside DrawParameterGrid instead.
		/// </summary>
		private int width;

		/// <summary>
		/// Block height from SetProps, or 0 when nothing is shown; SetOriginWidthHeight can
		/// overwrite it.
		/// </summary>
		private int height;

		/// <summary>
		/// Owned font used for every measurement and string; a replaced font is disposed.
		/// </summary>
		private Font defaultFont;

		/// <summary>
		/// One for the name column plus one per enabled value column, so 1 means no value column is
		/// on and the grid is skipped.
		/// </summary>
		private int displayItemsCount;

		/// <summary>
		/// Twice rowHeight; counted into the height reserved for the header block.
		/// </summary>
		private int rowHeightTitle;

		/// <summary>
		/// Line pitch in pixels: font height plus 2, e.g. a 14-pixel font gives 16.
		/// </summary>
		private int rowHeight;

		public GraphSTAnalysisParams()
		{
			// Starting at 1 makes Draw skip the grid until SetProps computes the real count.
			displayItemsCount = 1;
			multiProps = new MultiDisplaySettingsProp();
		}

		/// <summary>
		/// Also overwrites width and height, so calling it after SetProps replaces the size that
		/// GetSize reports.
		/// </summary>
		public void SetOriginWidthHeight(PointF origin, int width, int height)
		{
			this.origin = origin;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Must run before SetProps shows a grid, because SetProps reads the font height.
		/// </summary>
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
			// Fills this instance's own multiProps object; the field keeps pointing at it, not at
			// prop.
			prop.CopyTo(multiProps);
			// The count is recomputed after the copy because the guard below and DrawParameterGrid
			// both test it.
			CalcDisplayItemsCount();
			// Same three conditions under which DrawParameterGrid returns early, so a zero size
			// matches an empty drawing.
			if (displayItemsCount == 1 || multiProps.SpectrumDisp.Count == 0 || multiProps.AnalysisParams.Count == 0)
			{
				width = 0;
				height = 0;
				return;
			}
			// Throws NullReferenceException if SetDefaultFont has not been called, since
			// defaultFont is dereferenced here.
			rowHeight = defaultFont.Height + 2;
			rowHeightTitle = rowHeight * 2;
			width = 0;
			// For example, a 2x2 merge grid with 6 spectra gives 4 rows, and 4*16 + 32 + 32 = 128.
			height = rowHeight * CountRows();
			height += rowHeightTitle;
			height += rowHeight * 2;
		}

		public void Draw(Graphics g)
		{
			DrawParameterGrid(g);
		}

		/// <summary>
		/// Copies the stored size into the caller's variables.
		/// </summary>
		public void GetSize(ref int width, ref int height)
		{
			width = this.width;
			height = this.height;
		}

		private void DrawParameterGrid(Graphics g)
		{
			// These early returns draw nothing at all, not even the title.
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
			const int columnCount = 7;
			// Index i is the column: 0 spectrum name, then peak width, right half width, left half
			// width, non-symmetric index, intensity and interval, the same order
			// CalculateGridWidth switches on and the row loop draws.
			bool[] columnShown = new bool[columnCount]
			{
				true,
				analysisParamProp.PeakWidth,
				analysisParamProp.HalfRightWidth,
				analysisParamProp.HalfLeftWidth,
				analysisParamProp.NonSymmetricIndex,
				analysisParamProp.PeakIntensity,
				analysisParamProp.PeakInterval
			};
			// Left, Top and Right are read below; Right follows from the Width summed over shown
			// columns.
			Rectangle stRect = default(Rectangle);
			stRect.Location = new Point((int)origin.X, (int)origin.Y);
			stRect.Height = height;
			stRect.Width = 0;
			int[] columnWidths = new int[columnCount];
			float[] columnLefts = new float[columnCount];
			// Each shown column adds its width plus a 5-pixel gap, and its left edge is the origin
			// plus the widths and gaps of earlier shown columns. For example, origin X 10 with
			// only columns 0 (40 px) and 1 (60 px) shown gives lefts 10 and 55 and a total width
			// of 105.
			for (int i = 0; i < columnCount; i++)
			{
				if (columnShown[i])
				{
					columnWidths[i] = CalculateGridWidth(g, i);
					stRect.Width += columnWidths[i] + 5;
					columnLefts[i] = stRect.Left;
					for (int j = 0; j < i; j++)
					{
						if (columnShown[j])
						{
							columnLefts[i] += columnWidths[j] + 5;
						}
					}
				}
			}
			float lineY = stRect.Top;
			// Brush and pen share the axis colour; the dashed pen draws both rules, and both
			// objects are disposed at the end.
			SolidBrush brush = new SolidBrush(multiProps.GraphDisplay.AxisColor);
			Pen pen = new Pen(brush);
			pen.DashStyle = DashStyle.Dash;
			string title = analysisParamHeader.TargetPeakHeader + " : " + analysisParamHeader.TargetPeakString;
			SizeF titleSize = g.MeasureString(title, defaultFont);
			// Placed so that the title's bottom touches stRect.Top.
			g.DrawString(title, defaultFont, brush, stRect.Left, stRect.Top - titleSize.Height);
			// A quarter row down to the upper rule, then another quarter to the header text; the
			// header and sub-header lines take one row each.
			lineY += rowHeight / 4f;
			g.DrawLine(pen, stRect.Left, lineY, stRect.Right, lineY);
			lineY += rowHeight / 4f;
			float headerY = lineY;
			float subHeaderY = lineY + rowHeight;
			if (displayItemsCount > 1)
			{
				g.DrawString(analysisParamHeader.SpectrumHeader, defaultFont, brush, columnLefts[0], headerY);
			}
			if (analysisParamProp.PeakWidth)
			{
				string headerText = analysisParamHeader.PeakWidthHeader + " (" + multiProps.CommonSetting.UnitX + ")";
				SizeF headerSize = g.MeasureString(headerText, defaultFont);
				// Headers are centred with half the spare width in integer pixels, e.g. column 60
				// and text 41 give (60-41)/2 = 9; text wider than the column gives a negative
				// offset.
				int headerOffset = (columnWidths[1] - (int)headerSize.Width) / 2;
				g.DrawString(headerText, defaultFont, brush, columnLefts[1] + headerOffset, headerY);
				SizeF subHeaderSize = g.MeasureString(analysisParamProp.PeakHeightString, defaultFont);
				int subHeaderOffset = (columnWidths[1] - (int)subHeaderSize.Width) / 2;
				g.DrawString(analysisParamProp.PeakHeightString, defaultFont, brush, columnLefts[1] + subHeaderOffset, subHeaderY);
			}
			if (analysisParamProp.HalfRightWidth)
			{
				SizeF headerSize = g.MeasureString(analysisParamHeader.RightHeader, defaultFont);
				int headerOffset = (columnWidths[2] - (int)headerSize.Width) / 2;
				g.DrawString(analysisParamHeader.RightHeader, defaultFont, brush, columnLefts[2] + headerOffset, headerY);
				// The half-width columns show only the unit on the sub-header line.
				string subHeaderText = "(" + multiProps.CommonSetting.UnitX + ")";
				SizeF subHeaderSize = g.MeasureString(subHeaderText, defaultFont);
				int subHeaderOffset = (columnWidths[2] - (int)subHeaderSize.Width) / 2;
				g.DrawString(subHeaderText, defaultFont, brush, columnLefts[2] + subHeaderOffset, subHeaderY);
			}
			if (analysisParamProp.HalfLeftWidth)
			{
				SizeF headerSize = g.MeasureString(analysisParamHeader.LeftHeader, defaultFont);
				int headerOffset = (columnWidths[3] - (int)headerSize.Width) / 2;
				g.DrawString(analysisParamHeader.LeftHeader, defaultFont, brush, columnLefts[3] + headerOffset, headerY);
				string subHeaderText = "(" + multiProps.CommonSetting.UnitX + ")";
				SizeF subHeaderSize = g.MeasureString(subHeaderText, defaultFont);
				int subHeaderOffset = (columnWidths[3] - (int)subHeaderSize.Width) / 2;
				g.DrawString(subHeaderText, defaultFont, brush, columnLefts[3] + subHeaderOffset, subHeaderY);
			}
			if (analysisParamProp.NonSymmetricIndex)
			{
				SizeF headerSize = g.MeasureString(analysisParamHeader.IndexHeader, defaultFont);
				int headerOffset = (columnWidths[4] - (int)headerSize.Width) / 2;
				g.DrawString(analysisParamHeader.IndexHeader, defaultFont, brush, columnLefts[4] + headerOffset, headerY);
				SizeF subHeaderSize = g.MeasureString(analysisParamHeader.IndexHeader1, defaultFont);
				int subHeaderOffset = (columnWidths[4] - (int)subHeaderSize.Width) / 2;
				g.DrawString(analysisParamHeader.IndexHeader1, defaultFont, brush, columnLefts[4] + subHeaderOffset, subHeaderY);
			}
			if (analysisParamProp.PeakIntensity)
			{
				SizeF headerSize = g.MeasureString(analysisParamHeader.PeakIntensityHeader, defaultFont);
				int headerOffset = (columnWidths[5] - (int)headerSize.Width) / 2;
				g.DrawString(analysisParamHeader.PeakIntensityHeader, defaultFont, brush, columnLefts[5] + headerOffset, headerY);
				SizeF subHeaderSize = g.MeasureString(analysisParamProp.PeakIntensityValue, defaultFont);
				int subHeaderOffset = (columnWidths[5] - (int)subHeaderSize.Width) / 2;
				g.DrawString(analysisParamProp.PeakIntensityValue, defaultFont, brush, columnLefts[5] + subHeaderOffset, subHeaderY);
			}
			if (analysisParamProp.PeakInterval)
			{
				string headerText = analysisParamHeader.PeakDistanceHeader + " (" + multiProps.CommonSetting.UnitX + ")";
				SizeF headerSize = g.MeasureString(headerText, defaultFont);
				int headerOffset = (columnWidths[6] - (int)headerSize.Width) / 2;
				g.DrawString(headerText, defaultFont, brush, columnLefts[6] + headerOffset, headerY);
				SizeF subHeaderSize = g.MeasureString(analysisParamProp.PeakIntervalValue, defaultFont);
				int subHeaderOffset = (columnWidths[6] - (int)subHeaderSize.Width) / 2;
				g.DrawString(analysisParamProp.PeakIntervalValue, defaultFont, brush, columnLefts[6] + subHeaderOffset, subHeaderY);
			}
			// The lower rule sits a quarter row below the sub-header line and data starts a
			// quarter row after it, so the header block spans three row heights: with rowHeight
			// 16, the rule is at Top+44 and the first data row at Top+48.
			lineY = subHeaderY;
			lineY += rowHeight;
			lineY += rowHeight / 4f;
			g.DrawLine(pen, stRect.Left, lineY, stRect.Right, lineY);
			lineY += rowHeight / 4f;
			WavelengthUnit unitX = multiProps.CommonSetting.UnitX;
			// Loops over the rows that SetProps made room for but reads AnalysisParams, so
			// AnalysisParams must hold at least as many entries.
			int rows = CountRows();
			for (int row = 0; row < rows; row++)
			{
				AnalysisProp analysisProp = multiProps.AnalysisParams[row];
				if (displayItemsCount > 1)
				{
					g.DrawString(analysisProp.SpectralName, defaultFont, brush, columnLefts[0], lineY);
				}
				if (analysisParamProp.PeakWidth)
				{
					// Values are right-aligned: x is the column's right edge minus the measured
					// text width.
					string valueText = Wavelength.ToValueString(analysisProp.peakWidth, unitX);
					SizeF valueSize = g.MeasureString(valueText, defaultFont);
					g.DrawString(valueText, defaultFont, brush, columnLefts[1] + columnWidths[1] - valueSize.Width, lineY);
				}
				if (analysisParamProp.HalfRightWidth)
				{
					string valueText = Wavelength.ToValueString(analysisProp.RightMargin, unitX);
					SizeF valueSize = g.MeasureString(valueText, defaultFont);
					g.DrawString(valueText, defaultFont, brush, columnLefts[2] + columnWidths[2] - valueSize.Width, lineY);
				}
				if (analysisParamProp.HalfLeftWidth)
				{
					string valueText = Wavelength.ToValueString(analysisProp.LeftMargin, unitX);
					SizeF valueSize = g.MeasureString(valueText, defaultFont);
					g.DrawString(valueText, defaultFont, brush, columnLefts[3] + columnWidths[3] - valueSize.Width, lineY);
				}
				if (analysisParamProp.NonSymmetricIndex)
				{
					// F2 with the invariant culture gives two decimals and a period, e.g. 1.5
					// becomes 1.50, the same text CalculateGridWidth measured.
					string valueText = analysisProp.Index.ToString("F2", CultureInfo.InvariantCulture);
					SizeF valueSize = g.MeasureString(valueText, defaultFont);
					g.DrawString(valueText, defaultFont, brush, columnLefts[4] + columnWidths[4] - valueSize.Width, lineY);
				}
				if (analysisParamProp.PeakIntensity)
				{
					string valueText = analysisProp.PeakIntensity.ToString("F2", CultureInfo.InvariantCulture);
					SizeF valueSize = g.MeasureString(valueText, defaultFont);
					g.DrawString(valueText, defaultFont, brush, columnLefts[5] + columnWidths[5] - valueSize.Width, lineY);
				}
				if (analysisParamProp.PeakInterval)
				{
					string valueText = Wavelength.ToValueString(analysisProp.PeakDistance, unitX);
					SizeF valueSize = g.MeasureString(valueText, defaultFont);
					g.DrawString(valueText, defaultFont, brush, columnLefts[6] + columnWidths[6] - valueSize.Width, lineY);
				}
				lineY += rowHeight;
			}
			pen.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// One row per displayed spectrum; in merge mode only one grid's worth of spectra gets rows.
		/// </summary>
		private int CountRows()
		{
			int rows = multiProps.SpectrumDisp.Count;
			if (multiProps.MultiDisplay.Type == WaveDisplayType.Merge)
			{
				// For example, a 2 by 3 grid caps the rows at 6, while 4 spectra stay 4.
				rows = Math.Min(rows, multiProps.MultiDisplay.Horz * multiProps.MultiDisplay.Vert);
			}
			return rows;
		}

		/// <summary>
		/// Counts 1 plus each enabled flag, giving 1 to 7, the same as the number of true entries
		/// in columnShown in DrawParameterGrid.
		/// </summary>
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
		/// whole pixels; it returns 0 when there is no text.
		/// </summary>
		private int CalculateGridWidth(Graphics g, int column)
		{
			int maxWidth = 0;
			List<string> texts = new List<string>();
			// One Wavelength object is reused and set to each entry in um before formatting.
			Wavelength wavelength = new Wavelength();
			switch (column)
			{
			case 0:
				texts.Add(multiProps.AnalysisParamHeader.SpectrumHeader);
				// Measures every AnalysisParams entry, including any beyond the rows CountRows
				// lets the table draw, so an entry that is not drawn can still widen a column.
				for (int i = 0; i < multiProps.AnalysisParams.Count; i++)
				{
					texts.Add(multiProps.AnalysisParams[i].SpectralName);
				}
				break;
			case 1:
				texts.Add(multiProps.AnalysisParamHeader.PeakWidthHeader + " (" + multiProps.CommonSetting.UnitX + ")");
				texts.Add(multiProps.AnalysisParamProp.PeakHeightString);
				for (int i = 0; i < multiProps.AnalysisParams.Count; i++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[i].peakWidth, WavelengthUnit.um);
					texts.Add(wavelength.ToValueString());
				}
				break;
			case 2:
				texts.Add(multiProps.AnalysisParamHeader.RightHeader);
				for (int i = 0; i < multiProps.AnalysisParams.Count; i++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[i].RightMargin, WavelengthUnit.um);
					texts.Add(wavelength.ToValueString());
				}
				break;
			case 3:
				texts.Add(multiProps.AnalysisParamHeader.LeftHeader);
				for (int i = 0; i < multiProps.AnalysisParams.Count; i++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[i].LeftMargin, WavelengthUnit.um);
					texts.Add(wavelength.ToValueString());
				}
				break;
			case 4:
				texts.Add(multiProps.AnalysisParamHeader.IndexHeader);
				texts.Add(multiProps.AnalysisParamHeader.IndexHeader1);
				for (int i = 0; i < multiProps.AnalysisParams.Count; i++)
				{
					texts.Add(multiProps.AnalysisParams[i].Index.ToString("F2", CultureInfo.InvariantCulture));
				}
				break;
			case 5:
				texts.Add(multiProps.AnalysisParamHeader.PeakIntensityHeader);
				texts.Add(multiProps.AnalysisParamProp.PeakIntensityValue);
				for (int i = 0; i < multiProps.AnalysisParams.Count; i++)
				{
					texts.Add(multiProps.AnalysisParams[i].PeakIntensity.ToString("F2", CultureInfo.InvariantCulture));
				}
				break;
			case 6:
				texts.Add(multiProps.AnalysisParamHeader.PeakDistanceHeader + " (" + multiProps.CommonSetting.UnitX + ")");
				texts.Add(multiProps.AnalysisParamProp.PeakIntervalValue);
				for (int i = 0; i < multiProps.AnalysisParams.Count; i++)
				{
					wavelength.SetValue(multiProps.AnalysisParams[i].PeakDistance, WavelengthUnit.um);
					texts.Add(wavelength.ToValueString());
				}
				break;
			}
			for (int i = 0; i < texts.Count; i++)
			{
				SizeF textSize = g.MeasureString(texts[i], defaultFont);
				// Widths are truncated to whole pixels before comparing, so 40.9 counts as 40.
				if (maxWidth < (int)textSize.Width)
				{
					maxWidth = (int)textSize.Width;
				}
			}
			return maxWidth;
		}
	}
}
