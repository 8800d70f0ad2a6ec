/*
 * Draws several spectra as a staggered pseudo-3D stack, with each trace in its own frame shifted
 * right and up from the one in front of it. SetOriginWidthHeight and then SetDrawprops must run
 * before Draw. SetDrawprops derives a per-trace shift from the font, shrinks that shift so the
 * total stagger stays near half the area, sizes each frame and builds a six-point outline. Draw
 * paints the title, unit labels, background fill and outline, then DrawMultiGraph walks the traces
 * from back to front. The fields shiftWidth, shiftHeight, nWidth, nHeight, graphBoundryPoints and
 * _originPoints carry the layout from the setup step into drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Calvetix.XB.Epma.Component.EpmaControl;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data {
	internal class GraphSTOverlap3D: GraphSTOverlap {
	
		protected void DrawMultiGraph(Graphics g, int width, int height) {
			if (dataList.Count == 0)
				return;

			// The shifts start one step beyond the last trace because the loop subtracts a step
			// before using them. With shiftWidth 30 and 3 traces, k=2 sits at 60, k=1 at 30 and
			// k=0, the front trace, at 0.
			double xshift = shiftWidth * multiProp.SpectrumDisp.Count;
			double yshift = shiftHeight * multiProp.SpectrumDisp.Count;
			legendLabels.Clear();
			legendColors.Clear();

			// create closed path
			PointF[] tempPoints = new PointF[graphBoundryPoints.Length + 1];
			for (int i = 0; i < graphBoundryPoints.Length; i++) {
				tempPoints[i] = graphBoundryPoints[i];
			}
			tempPoints[tempPoints.Length - 1] = graphBoundryPoints[0];

			// grhPath is reset on each call so it follows the current outline instead of
			// accumulating polygons from earlier draws.
			grhPath.Reset();
			grhPath.AddPolygon(tempPoints);
			// Traces are drawn from back to front, so nearer traces paint over farther ones.
			// Legend entries are therefore collected in back-to-front order.
			for (int k = multiProp.SpectrumDisp.Count - 1; k >= 0; k--) {
				// A fresh DrawParams per trace keeps settings such as the log scale type from
				// carrying over to the next trace. It also replaces the object stored by
				// SetDrawprops.
				drawParams = new DrawParams();

				xshift -= shiftWidth;
				yshift -= shiftHeight;
				//set draw parameters
				drawParams.Coord.X = (int)(origin.X + marginLeft + xshift);
				// A larger yshift moves the frame up, because its bottom edge sits yshift above
				// the front frame's bottom.
				drawParams.Coord.Y = (int)(origin.Y + (this.height - yshift) - nHeight - graphBottomspace);

				drawParams.Coord.Width = nWidth;
				drawParams.Coord.Height = nHeight;
				drawParams.GraphicsPath = new GraphicsPathProp();
				drawParams.GraphicsPath.SetPoint(tempPoints);
				drawParams.AxisColor = multiProp.GraphDisplay.AxisColor;
				drawParams.LineColor = multiProp.SpectrumDisp[k].SpectrumLineColor;
				drawParams.LineStyle = multiProp.SpectrumDisp[k].SpectrumLineStyle;
				drawParams.PeakColor = multiProp.SpectrumDisp[k].PeakLabelColor;
				drawParams.PeakFontSize = multiProp.SpectrumDisp[k].PeakLabelFontSize;
				drawParams.Xray = multiProp.CommonSetting.PeakName;
				drawParams.PeakVertical = multiProp.CommonSetting.Vertical;

				//tick fond set
				SetDefaultFont(multiProp.DefaultFontHeight);
				DataST data = dataList[multiProp.SpectrumDisp[k].dataIndex] as DataST;
				// If the data entry is not a DataST, the shift stays 0 and data is null for the
				// rest of this iteration.
				double shift = 0.0;
				if (null != data) {
					shift = (data.DataProp as STDataProcProp).STProcess.SpectrumDisp.ShiftWL;
				}
				// Both ends of the range are moved by the same ShiftWL before any unit conversion.
				drawParams.XMax = multiProp.SpectrumDisp[k].WavelengthStart + shift;
				drawParams.XMin = multiProp.SpectrumDisp[k].WavelengthEnd + shift;

				AdjustXMinMax(drawParams);

				drawParams.YMax = multiProp.SpectrumDisp[k].IntensityFS;
				drawParams.YMin = multiProp.SpectrumDisp[k].IntensityBG;

				AdjustYMinMax(multiProp.SpectrumDisp[k].dataIndex, drawParams);
				drawParams.IntUnit = multiProp.CommonSetting.UnitY.ToString();
				drawParams.WLUnit = multiProp.CommonSetting.UnitX.ToString();
				drawParams.WaveFormType = multiProp.CommonSetting.WaveformType;
				drawParams.PeakDisplay = multiProp.CommonSetting.ElementName;

                // Only the log case is set. Otherwise the new DrawParams keeps its default scale
                // type.
                if (multiProp.CommonSetting.Log)
                { drawParams.ScaleType = Calvetix.XB.Epma.DrawLib.IntensityScaleTypes.LOG; }

                GraphicsUtility.DrawData(g, width, height, data, drawParams);

                // The analytical-line overlay needs both the option and actual data. The dwell
                // time is stored before SetDrawParams so the view receives it.
                if (multiProp.AnalysisParamProp.AnalysisPoint && null != data) {
					GraphSTViewST viewST = new GraphSTViewST();
					drawParams.TotalDwellTime = data.DwellTime();

					viewST.SetDrawParams(drawParams);
					double[] xValues = data.GetWavelengthArray(drawParams);
					viewST.SetXValues(xValues);
					double[] yValues = data.GetIntensityArray(multiProp.CommonSetting.WaveformType, "");
					yValues = data.GetIntensityArray(drawParams);
					viewST.SetYValues(yValues);
					// The clip is set only for the analytical lines and reset right after, so the
					// scales and legend drawn later are not clipped.
					SetClips(g);
					viewST.DrawAnaliticalLine(g, width, height, (data.DataProp as STDataProcProp).STProcess.PeakInfo, yValues);
					g.ResetClip();
				}

				DrawHorizontalScale(g, width, height, drawParams);

				legendLabels.Add(multiProp.SpectrumDisp[k].Note);
				legendColors.Add(multiProp.SpectrumDisp[k].SpectrumLineColor);

				DrawVerticleScale(g, width, height, drawParams);

				// Records the bottom-left corner of trace k's frame. _originPoints was sized in
				// SetDrawprops, so the spectrum count must not change between that call and this
				// one.
				_originPoints[k] = new PointF(drawParams.Coord.X,drawParams.Coord.Y + drawParams.Coord.Height);
			}

			DrawNote(g, width, height);

			// With two or more traces, the recorded corners are joined into a line that shows the
			// depth direction of the stack.
			if (_originPoints.Length > 1) {
				using (Pen axisPen = new Pen(multiProp.GraphDisplay.AxisColor)) {
					g.DrawLines(axisPen, _originPoints);
				}
			}
		}

		public GraphSTOverlap3D() {
			drawLabel = new DrawLabel();
			legendLabels = new List<string>();
			legendColors = new List<Color>();
			multiProp = new MultiDisplaySettingsProp();
			myPen = new Pen(Color.Black);
			myBrush = new SolidBrush(Color.Black);
			// The outline starts with six points, the same count that Calc3DBoundryPoints later
			// fills.
			graphBoundryPoints = new PointF[6];
		}

		/// <summary>
		/// Stores the layout rectangle used by the sizing and outline methods. The width and height
		/// passed to Draw are only forwarded to the drawing helpers.
		/// </summary>
		public virtual void SetOriginWidthHeight(PointF origin, int width, int height) {
			this.origin = origin;
			this.width = width;
			this.height = height;
		}

		void DrawNote(Graphics g, int width, int height) {
			PointF noteOrigin = new PointF();
			// Places the legend box, which is one frame in size, against the right margin and just
			// below the title.
			noteOrigin.X = origin.X + this.width - (marginRight + nWidth);
			noteOrigin.Y = origin.Y + graphTitleSpace + defaultFont.Height;
			drawLabel.SetOrigin(noteOrigin, nWidth, nHeight);

			drawLabel.SetLabel(
				legendLabels, legendColors,
				Calvetix.XB.Epma.DrawLib.Alignment.RIGHT_TOP, Direction.VERTICAL);
			// The legend receives the back-to-front label and color lists built in DrawMultiGraph.
			drawLabel.SetLineRequest(Required.TRUE);
			drawLabel.SetBorderRequest(Required.TRUE);

			drawLabel.Draw(g, width, height);
		}
		/// <summary>
		/// Converting from wavelength to energy reverses the order of the values, so the converted
		/// minimum becomes the maximum and vice versa. The energy conversion is skipped for a pair
		/// when either end is 0. THETA_ENERGY converts all four values without a zero check and
		/// without swapping.
		/// </summary>
		void AdjustXMinMax(DrawParams param) {
			Double tempMin = 0.0;
			Double tempMax = 0.0;
			if (WavelengthUnit.ENERGY == multiProp.CommonSetting.UnitX) {
				if ((0 != param.XMin) && (0 != param.XMax)) {
					tempMin = Wavelength.ConvertTo(param.XMin, WavelengthUnit.WAVELENGTH, WavelengthUnit.ENERGY);
					tempMax = Wavelength.ConvertTo(param.XMax, WavelengthUnit.WAVELENGTH, WavelengthUnit.ENERGY);
					param.XMax = tempMin;
					param.XMin = tempMax;
				}
				if ((0 != param.XMinCond) && (0 != param.XMaxCond)) {
					tempMin = Wavelength.ConvertTo(param.XMinCond, WavelengthUnit.WAVELENGTH, WavelengthUnit.ENERGY);
					tempMax = Wavelength.ConvertTo(param.XMaxCond, WavelengthUnit.WAVELENGTH, WavelengthUnit.ENERGY);
					param.XMaxCond = tempMin;
					param.XMinCond = tempMax;
				}
			}
			if (WavelengthUnit.THETA_ENERGY == multiProp.CommonSetting.UnitX) {
				param.XMin = Wavelength.ConvertTo(param.XMin, WavelengthUnit.WAVELENGTH, WavelengthUnit.THETA_ENERGY);
				param.XMax = Wavelength.ConvertTo(param.XMax, WavelengthUnit.WAVELENGTH, WavelengthUnit.THETA_ENERGY);
				param.XMinCond = Wavelength.ConvertTo(param.XMinCond, WavelengthUnit.WAVELENGTH, WavelengthUnit.THETA_ENERGY);
				param.XMaxCond = Wavelength.ConvertTo(param.XMaxCond, WavelengthUnit.WAVELENGTH, WavelengthUnit.THETA_ENERGY);
			}
		}

		private void DrawVerticleScale(Graphics g, int width, int height, DrawParams param) {
			DrawVerticalScale drawVertical = new DrawVerticalScale();
			drawVertical.SetFontSize(multiProp.DefaultFontHeight);
			drawVertical.SetOriginWidthHeight(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			drawVertical.SetColor(multiProp.GraphDisplay.AxisColor);
			drawVertical.SetBottomPoint(new PointF(param.Coord.X, param.Coord.Y + param.Coord.Height));
			drawVertical.SetTopPoint(new PointF(param.Coord.X, param.Coord.Y));
			drawVertical.SetBottomValue(param.YMin);
			drawVertical.SetTopValue(param.YMax);
			drawVertical.SetGridColor(multiProp.GraphDisplay.GridColor);
			if (multiProp.CommonSetting.Log) {
				drawVertical.SetScaleType(Calvetix.XB.Epma.DrawLib.IntensityScaleTypes.LOG);
			}
			// Horizontal grid lines follow the GraphDisplay YAxis flag.
			if (multiProp.GraphDisplay.YAxis) {
				drawVertical.SetGridLines(Required.TRUE);
			} else {
				drawVertical.SetGridLines(Required.FALSE);
			}
			drawVertical.SetFontName(multiProp.FontName);
			drawVertical.SetFontSize(multiProp.DefaultFontHeight);
			drawVertical.Draw(g, width, height);
		}

		private void DrawHorizontalScale(Graphics g, int width, int height, DrawParams param) {
			DrawHorizontalScale drawHorizintal = new DrawHorizontalScale();
			drawHorizintal.SetXValueDisplay(param.XValueDisplay);
			drawHorizintal.SetColor(multiProp.GraphDisplay.AxisColor);
			drawHorizintal.SetOriginWidthHeight(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);

			// The vertical direction is chosen only when the X unit's name matches ENERGY.
			if (multiProp.CommonSetting.UnitX.ToString().Equals(WavelengthUnit.ENERGY.ToString()))
				drawHorizintal.SetDirection(DrawDirection.VERTICAL);
			else
				drawHorizintal.SetDirection(DrawDirection.HORIZONTAL);

			drawHorizintal.SetFontSize(multiProp.DefaultFontHeight);
			drawHorizintal.SetGridColor(multiProp.GraphDisplay.GridColor);
			if (multiProp.GraphDisplay.XAxis) {
				drawHorizintal.SetGridLines(Required.TRUE);
			} else {
				drawHorizintal.SetGridLines(Required.FALSE);
			}
			drawHorizintal.SetLeftPoint(new PointF(param.Coord.X, param.Coord.Y + param.Coord.Height));
			drawHorizintal.SetRightPoint(new PointF(param.Coord.X + param.Coord.Width, param.Coord.Y + param.Coord.Height));
			// The left end is labelled with XMin and the right end with XMax, as adjusted by
			// AdjustXMinMax.
			drawHorizintal.SetLeftValue(param.XMin);
			drawHorizintal.SetRightValue(param.XMax);
			drawHorizintal.SetFontName(multiProp.FontName);
			drawHorizintal.SetFontSize(multiProp.DefaultFontHeight);

			drawHorizintal.Draw(g, width, height);
		}

		/// <summary>
		/// The call order matters. The font must be set before the shifts are derived from it. The
		/// shifts and margins must exist before CalcGraphSize may shrink them, and the final shift
		/// and frame size must be known before the outline is built.
		/// </summary>
		public virtual void SetDrawprops(DrawParams param, MultiDisplaySettingsProp drawProp) {
			drawParams = param;
			SetDefaultFont(param.FontSize);

			multiProp = drawProp;
			_originPoints = new PointF[multiProp.SpectrumDisp.Count];

			PrepareGraphTitle();
			PrepareBottomSpace();
			CalcRightLeftMargins();
			CalcShiftValues();
			CalcGraphSize();
			PrepareLabels();
			Calc3DBoundryPoints();
		}

		/// <summary>
		/// Example: MaxIntLength 20, font size 10 and OverlapX 2 give 20 + 20 + 10 = 50. Font
		/// height 15 and OverlapY 2 give 30 + 15 = 45.
		/// </summary>
		protected override void CalcShiftValues() {
			shiftWidth = multiProp.MaxIntLength + ((int)defaultFont.Size * 2)
				+ ((int)defaultFont.Size * multiProp.MultiDisplay.OverlapX / 2);
			shiftHeight = (defaultFont.Height * 2) + (defaultFont.Height * multiProp.MultiDisplay.OverlapY / 2);
		}

		public virtual void Draw(Graphics g, int width, int height) {
			// Fill and outline are drawn before the traces so the spectra and scales appear on top
			// of the background.
			DrawTitle(g, width, height);
			DrawIntensityUnitLabel(g);
			DrawWavelengthUnitLabel(g);
			FillGraphInsideColor(g);
			Draw3DBorder(g);
			DrawMultiGraph(g, width, height);
		}

		protected void Draw3DBorder(Graphics g) {
			myPen.Color = multiProp.GraphDisplay.AxisColor;
			SmoothingMode sm = g.SmoothingMode;
			// Antialiasing is turned off for the outline edges and the caller's mode is restored
			// afterwards.
			g.SmoothingMode = SmoothingMode.None;
			// Four edges are drawn: the top-left diagonal, the back frame's top and right edges,
			// and the bottom-right diagonal. The segments 5 to 0 and 0 to 1 are left out.
			g.DrawLine(myPen, graphBoundryPoints[1], graphBoundryPoints[2]);
			g.DrawLine(myPen, graphBoundryPoints[2], graphBoundryPoints[3]);
			g.DrawLine(myPen, graphBoundryPoints[3], graphBoundryPoints[4]);
			g.DrawLine(myPen, graphBoundryPoints[4], graphBoundryPoints[5]);
			g.SmoothingMode = sm;
		}

		protected void FillGraphInsideColor(Graphics g) {
			myBrush.Color = multiProp.GraphDisplay.GraphInBkgColor;
			g.FillPolygon(myBrush, graphBoundryPoints);
		}
		protected override void DrawIntensityUnitLabel(Graphics g) {
			SizeF strSize = g.MeasureString(intensityLable, defaultFont);
			// Save and Restore keep the rotation and translation from affecting later drawing.
			GraphicsState gs = g.Save();
			g.RotateTransform(270, MatrixOrder.Append);
			// After the 270 degree rotation the text runs upward from its anchor. Adding half the
			// string length to the midpoint of the front frame's left edge centers the label on
			// that edge.
			g.TranslateTransform(origin.X + (marginLeft / 5), (graphBoundryPoints[0].Y + graphBoundryPoints[1].Y) / 2 + strSize.Width / 2, MatrixOrder.Append);
			g.DrawString(intensityLable, defaultFont, myBrush, 0, 0);
			g.Restore(gs);
		}

		protected virtual void CalcGraphSize() {
			int graphHeight = height - graphTitleSpace - graphBottomspace;
			int graphWidth = width - (marginLeft + marginRight);
			int totalShiftW = shiftWidth * (multiProp.SpectrumDisp.Count - 1);
			// Example: shiftWidth 40 and 6 traces give a stagger of 200. With graphWidth 300 the
			// limit is 150, so the excess is 50 and shiftWidth becomes 40 - 50/5 = 30. The stagger
			// is then 150 and nWidth is 150.
			int excessW = totalShiftW - (graphWidth / 2);
			if (0 < excessW) {
				shiftWidth = shiftWidth - excessW / (multiProp.SpectrumDisp.Count - 1);
				totalShiftW = shiftWidth * (multiProp.SpectrumDisp.Count - 1);
				totalShiftW = Math.Max(totalShiftW, 0);
			}
			int totalShiftH = shiftHeight * (multiProp.SpectrumDisp.Count - 1);
			// Example: shiftHeight 45 with 3 traces gives 90. With graphHeight 160 the limit is
			// 80, the excess is 10 and shiftHeight becomes 40, leaving nHeight 80. Integer
			// division can leave the stagger slightly above the limit.
			int excessH = totalShiftH - (graphHeight / 2);
			if (0 < excessH) {
				shiftHeight = shiftHeight - excessH / (multiProp.SpectrumDisp.Count - 1);
				totalShiftH = shiftHeight * (multiProp.SpectrumDisp.Count - 1);
				totalShiftH = Math.Max(totalShiftH, 0);
			}
			nWidth = graphWidth - totalShiftW;
			nHeight = graphHeight - totalShiftH;
		}

		protected override void Calc3DBoundryPoints() {
			graphBoundryPoints = new PointF[6];
			// Point 0 is the front frame's bottom-left corner and point 1 its top-left. Points 2
			// to 4 are the back frame's top-left, top-right and bottom-right, and point 5 is the
			// front frame's bottom-right. Together they form a hexagon around the whole stack.
			graphBoundryPoints[0].X = origin.X + marginLeft - 1;
			graphBoundryPoints[1].X = origin.X + marginLeft - 1;
			graphBoundryPoints[2].X = origin.X + marginLeft + shiftWidth * (multiProp.SpectrumDisp.Count - 1);
			graphBoundryPoints[3].X = origin.X + marginLeft + shiftWidth * (multiProp.SpectrumDisp.Count - 1) + nWidth;
			graphBoundryPoints[4].X = origin.X + marginLeft + shiftWidth * (multiProp.SpectrumDisp.Count - 1) + nWidth;
			graphBoundryPoints[5].X = origin.X + marginLeft + nWidth;
			graphBoundryPoints[0].Y = origin.Y + height - graphBottomspace + 1;
			graphBoundryPoints[1].Y = origin.Y + height - graphBottomspace - nHeight;
			graphBoundryPoints[2].Y = origin.Y + height - graphBottomspace - shiftHeight * (multiProp.SpectrumDisp.Count - 1) - nHeight;
			graphBoundryPoints[3].Y = origin.Y + height - graphBottomspace - shiftHeight * (multiProp.SpectrumDisp.Count - 1) - nHeight;
			graphBoundryPoints[4].Y = origin.Y + height - graphBottomspace - shiftHeight * (multiProp.SpectrumDisp.Count - 1);
			graphBoundryPoints[5].Y = origin.Y + height - graphBottomspace + 1;
		}
	}
}
