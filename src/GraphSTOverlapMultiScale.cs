/*
 * Draws several ST spectra stacked in one framed plot, each shifted up by a fixed step and given
 * its own intensity scale, above one shared wavelength axis and a legend. Callers set the area
 * with SetOriginWidthHeight, then call SetDrawprops to work out the title, margins, step
 * (shiftHeight) and panel size (nWidth, nHeight) from the font and MultiDisplaySettingsProp, and
 * then call Draw. Draw paints the labels, background and frame, then DrawMultiGraph renders each
 * spectrum from dataList and fills the parallel legend lists. DrawNote then places the legend and
 * writes its relative position into each spectrum's processing props.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.SIProps;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Calvetix.XB.Epma.Data
{
	/// <summary>
	/// グラフ描画先素材
	/// 
	/// </summary>
	class GraphSTOverlapMultiScale : GraphSTOverlap
	{

		/// <summary>
		/// Initialization
		/// </summary>
		public GraphSTOverlapMultiScale()
			: base()
		{
			// legendLabels and legendColors are parallel lists that DrawMultiGraph clears and
			// refills on every draw, and DrawNote passes both to drawLabel, so entry k of one
			// belongs with entry k of the other.
			drawLabel = new DrawLabel();
			legendLabels = new System.Collections.Generic.List<string>();
			legendColors = new System.Collections.Generic.List<Color>();

			multiProp = new MultiDisplaySettingsProp();
			myPen = new Pen(Color.Black);
			myBrush = new SolidBrush(Color.Black);
			// Six boundary points, which DrawMultiGraph closes into a seven-point polygon by
			// repeating the first point.
			graphBoundryPoints = new PointF[6];
		}

		/// <summary>
		/// パスの描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		protected void DrawMultiGraph(Graphics g, int width, int height)
		{
			// With no data nothing here is drawn, not even the shared axis or the legend.
			if (dataList.Count == 0) return;
			// shiftsum starts at one step per displayed spectrum and drops one step before each
			// spectrum is placed, so the spectrum at index k sits k steps above the bottom panel.
			double shiftsum = shiftHeight * multiProp.SpectrumDisp.Count;
			legendLabels.Clear();
			legendColors.Clear();
			// path prepare
			PointF[] points = new PointF[graphBoundryPoints.Length + 1];
			for (int i = 0; i < graphBoundryPoints.Length; i++)
			{
				points[i] = graphBoundryPoints[i];
			}
			points[points.Length - 1] = graphBoundryPoints[0];
			grhPath.Reset();
			grhPath.AddPolygon(points);

			// Drawn back to front so lower spectra, which have smaller indices, paint over the
			// ones stacked above them. legendLabels therefore fills in reverse index order.
			for (int i = multiProp.SpectrumDisp.Count - 1; i >= 0; i--)
			{
				drawParams = new DrawParams();

				shiftsum -= shiftHeight;
				drawParams.Coord.X = (int)(origin.X + marginLeft);
				// Example: height 400, title space 30, bottom space 50, three spectra and
				// shiftHeight 40 give nHeight 240. Index 2 gets shiftsum 80 and Y = origin.Y + 30,
				// just under the title. Index 0 gets shiftsum 0 and Y = origin.Y + 110, and its
				// bottom at 350 meets the bottom space.
				drawParams.Coord.Y = (int)(origin.Y + (this.height - shiftsum - nHeight - graphBottomspace));

				drawParams.Coord.Width = nWidth;
				drawParams.Coord.Height = nHeight;
				drawParams.GraphicsPath = new GraphicsPathProp();
				drawParams.GraphicsPath.SetPoint(points);
				drawParams.AxisColor = multiProp.GraphDisplay.AxisColor;
				drawParams.LineColor = multiProp.SpectrumDisp[i].SpectrumLineColor;
				drawParams.LineStyle = multiProp.SpectrumDisp[i].SpectrumLineStyle;
				drawParams.PeakColor = multiProp.SpectrumDisp[i].PeakLabelColor;
				drawParams.PeakFontSize = multiProp.SpectrumDisp[i].PeakLabelFontSize;
				drawParams.Xray = multiProp.CommonSetting.PeakName;
				drawParams.PeakVertical = multiProp.CommonSetting.Vertical;

				// Resets the font from multiProp for each spectrum, replacing the font that
				// SetDrawprops set from param.FontSize.
				SetDefaultFont(multiProp.DefaultFontHeight);

				drawParams.XMax = multiProp.MaxWL;
				drawParams.XMin = multiProp.MinWL;
				AdjustXMinMax(drawParams);
				drawParams.YMin = multiProp.SpectrumDisp[i].IntensityBG;
				drawParams.YMax = multiProp.SpectrumDisp[i].IntensityFS;
				// Every spectrum shares the same wavelength range, but its intensity range comes
				// from its own background and full-scale values, adjusted for its data entry.
				AdjustYMinMax(multiProp.SpectrumDisp[i].dataIndex, drawParams);
				drawParams.IntUnit = multiProp.CommonSetting.UnitY.ToString();
				drawParams.WLUnit = multiProp.CommonSetting.UnitX.ToString();
				drawParams.WaveFormType = multiProp.CommonSetting.WaveformType;
				if (multiProp.CommonSetting.Log)
				{
					drawParams.ScaleType = IntensityScaleTypes.Log;
				}
				drawParams.PeakDisplay = multiProp.CommonSetting.ElementName;

				// The selected entry must be a DataST, because its members are used below with no
				// null check.
				DataST data = dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST;

				GraphicsUtility.DrawData(g, width, height, data, drawParams);

				// Analytical lines use a separate GraphSTViewST fed the same parameters and
				// arrays. Clipping is reset afterwards so the scale and legend drawn next are not
				// cut off.
				if (multiProp.AnalysisParamProp.AnalysisPoint)
				{
					GraphSTViewST graph = new GraphSTViewST();
					drawParams.TotalDwellTime = data.DwellTime();
					graph.SetDrawParams(drawParams);
					double[] dataX = data.GetWavelengthArray(drawParams);
					graph.SetXValues(dataX);
					double[] dataY = data.GetIntensityArray(multiProp.CommonSetting.WaveformType, "");
					dataY = data.GetIntensityArray(drawParams);
					graph.SetYValues(dataY);

					SetClips(g);
					graph.DrawAnaliticalLine(g, width, height, ((STDataProcProp)data.DataProp).STProcess.PeakInfo, dataY);
					g.ResetClip();
				}

				if (!multiProp.CommonSetting.Log)
				{
					drawParams.DrawMinMaxScale = MinMaxScaleOnly.Linear;
				}


				// Each spectrum gets its own intensity scale, placed on its shifted panel.
				DrawVerticleScale(g, width, height, drawParams);
				// Legend entries follow drawing order, from the top spectrum to the bottom one.
				// Each spectrum's DrawNoteLablePos then records the whole stacked area (left edge,
				// top under the title, panel width, full height), which DrawNote uses to turn the
				// stored relative legend position back into pixels.
				legendLabels.Add(multiProp.SpectrumDisp[i].Note);
				legendColors.Add(multiProp.SpectrumDisp[i].SpectrumLineColor);

				((STDataProcProp)data.DataProp).STProcess.DrawNoteLablePos.GraphLocX = drawParams.Coord.X;
				((STDataProcProp)data.DataProp).STProcess.DrawNoteLablePos.GraphLocY = (int)(origin.Y + graphTitleSpace);
				((STDataProcProp)data.DataProp).STProcess.DrawNoteLablePos.Width = drawParams.Coord.Width;
				((STDataProcProp)data.DataProp).STProcess.DrawNoteLablePos.Height = this.height - graphTitleSpace - graphBottomspace;
			}

			// Builds fresh parameters spanning the whole stacked area for the single shared
			// wavelength axis, which shows its values.
			drawParams = new DrawParams();

			// The shared axis area runs from below the title to the top of the bottom space. Only
			// X limits are set, and afterwards the drawParams field holds these axis parameters
			// rather than any spectrum's.
			drawParams.Coord.X = (int)(origin.X + marginLeft);
			drawParams.Coord.Y = (int)(origin.Y + graphTitleSpace);

			drawParams.Coord.Width = nWidth;
			drawParams.Coord.Height = this.height - graphTitleSpace - graphBottomspace;

			drawParams.XMax = multiProp.MaxWL;
			drawParams.XMin = multiProp.MinWL;

			AdjustXMinMax(drawParams);

			DrawHorizontalScale(g, width, height, drawParams);

			// Runs after the loop, because the legend lists are only complete at this point.
			DrawNote(g, width, height, drawParams);
		}

		/// <summary>
		/// メモの描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="param"></param>
		private void DrawNote(Graphics g, int width, int height, DrawParams param)
		{
			PointF noteOrigin = new PointF();
			noteOrigin.X = (this.origin.X + marginLeft);
			// The legend starts one font height below the title, at the left edge of the plot.
			noteOrigin.Y = (this.origin.Y + graphTitleSpace + defaultFont.Height);
			drawLabel.SetOrigin(noteOrigin, nWidth - (int)defaultFont.Size, nHeight);
			drawLabel.SetLabel(legendLabels, legendColors, Alignment.LowerLeft, Direction.Vertical);
			drawLabel.SetLineRequest(Required.No);
			drawLabel.SetBorderRequest(Required.No);

			// メモ領域サイズの取得
			float rclx = 0.0f, rcly = 0.0f;
			int rclWidth = 0, rclHeight = 0;
			// GetLoc returns the legend rectangle for this origin. Its position, less 2 pixels,
			// divided by the area size, is stored as the same RPx/RPy ratio in every displayed
			// spectrum.
			drawLabel.GetLoc(g, ref rclx, ref rcly, ref rclWidth, ref rclHeight);

			// 基準位置からのメモラベル位置の保存
			for (int i = multiProp.SpectrumDisp.Count - 1; i >= 0; i--)
			{
				((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.RPx = (rclx - 2.0f) / param.Coord.Width;
				((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.RPy = (rcly - 2.0f) / param.Coord.Height;
				((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.LabelWidth = rclWidth;
				((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.LabelHeight = rclHeight;
			}

			// メモラベル位置の復元
			float tox = noteOrigin.X;
			float toy = noteOrigin.Y;
			// Each iteration overwrites noteOrigin, so the RPSx/RPSy stored for the spectrum at
			// index 0 decides where the legend goes. For example, RPSx 0.25 with Width 400 moves
			// it 100 pixels right of tox.
			for (int i = multiProp.SpectrumDisp.Count - 1; i >= 0; i--)
			{
				noteOrigin.X = tox + (int)Math.Round(((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.RPSx * ((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.Width);
				noteOrigin.Y = toy + (int)Math.Round(((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.RPSy * ((STDataProcProp)((DataST)dataList[multiProp.SpectrumDisp[i].dataIndex]).DataProp).STProcess.DrawNoteLablePos.Height);
			}

			// スペクトルのメモ表示
			drawLabel.SetOrigin(noteOrigin, nWidth - (int)defaultFont.Size, nHeight);
			// The label is set again so that drawing uses the restored origin.
			drawLabel.SetLabel(legendLabels, legendColors, Alignment.LowerLeft, Direction.Vertical);
			drawLabel.SetLineRequest(Required.No);
			drawLabel.SetBorderRequest(Required.No);
			drawLabel.Draw(g, width, height);

		}

		/// <summary>
		/// Draws one spectrum's intensity scale, with YMin at the bottom edge of its panel and YMax
		/// at the top edge.
		/// </summary>
		private void DrawVerticleScale(Graphics g, int width, int height, DrawParams param)
		{
			DrawVerticalScale vert = new DrawVerticalScale();

			vert.SetColor(multiProp.GraphDisplay.AxisColor);
			vert.SetYMiddleValue(Required.Yes);


			vert.SetFontSize(multiProp.DefaultFontHeight);
			vert.SetOriginWidthHeight(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			vert.SetBottomPoint(new PointF(param.Coord.X, (param.Coord.Y + param.Coord.Height)));
			vert.SetTopPoint(new PointF(param.Coord.X, param.Coord.Y));
			vert.SetBottomValue(param.YMin);
			vert.SetTopValue(param.YMax);
			vert.SetMinMaxScale(param.DrawMinMaxScale);

			vert.SetGridColor(multiProp.GraphDisplay.GridColor);
			if (multiProp.CommonSetting.Log)
			{
				vert.SetScaleType(IntensityScaleTypes.Log);
			}
			// When YAxis is true grid lines are turned off, and when it is false they are turned
			// on.
			if (multiProp.GraphDisplay.YAxis)
			{
				vert.SetGridLines(Required.No);
			}
			else
			{
				vert.SetGridLines(Required.Yes);
			}
			vert.SetFontName(multiProp.FontName);
			vert.SetFontSize(multiProp.DefaultFontHeight);

			vert.Draw(g, width, height);

		}

		/// <summary>
		/// 水平目盛の描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		private void DrawHorizontalScale(Graphics g, int width, int height, DrawParams param)
		{
			DrawHorizontalScale hor = new DrawHorizontalScale();

			hor.SetXValueDisplay(param.XValueDisplay);
			hor.SetColor(multiProp.GraphDisplay.AxisColor);

			hor.SetOriginWidthHeight(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);

			// Compares the enum names. keV runs the axis forward and every other unit runs it
			// backward.
			if (multiProp.CommonSetting.UnitX.ToString().Equals(WavelengthUnit.keV.ToString()))
			{
				hor.SetDirection(DrawDirection.Forward);
			}
			else
			{
				hor.SetDirection(DrawDirection.Backward);
			}

			hor.SetFontSize(multiProp.DefaultFontHeight);

			hor.SetGridColor(multiProp.GraphDisplay.GridColor);

			// As with the vertical scale, XAxis set to true turns grid lines off.
			if (multiProp.GraphDisplay.XAxis)
			{
				hor.SetGridLines(Required.No);
			}
			else
			{
				hor.SetGridLines(Required.Yes);
			}

			// The axis runs along the bottom edge of the given area, mapping XMin to the left end
			// and XMax to the right end.
			hor.SetLeftPoint(new PointF(param.Coord.X, (param.Coord.Y + param.Coord.Height)));
			hor.SetRightPoint(new PointF((param.Coord.X + param.Coord.Width), (param.Coord.Y + param.Coord.Height)));
			hor.SetLeftValue(param.XMin);
			hor.SetRightValue(param.XMax);
			hor.SetFontName(multiProp.FontName);
			hor.SetFontSize(multiProp.DefaultFontHeight);

			hor.Draw(g, width, height);
		}

		/// <summary>
		/// Function to set the display coordinates of the graph.
		/// </summary>
		/// <param name="origin">the point location</param>
		/// <param name="width">draw width</param>
		/// <param name="height">drw height</param>
		public new virtual void SetOriginWidthHeight(PointF origin, int width, int height)
		{
			// Only stores the values. Call it before SetDrawprops, because CalcGraphSize reads
			// width and height.
			this.origin = origin;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Function to draw the graph.
		/// </summary>
		/// <param name="g">The drawing container of GDI+.</param>
		/// <param name="width">graph width</param>
		/// <param name="height">graph height</param>
		public new virtual void Draw(Graphics g, int width, int height)
		{
			// Being declared new, this runs only through a reference of this class's type. The
			// background is filled before the spectra so they paint over it.
			DrawTitle(g, width, height);	// タイトル
			DrawIntensityUnitLabel(g); // Y 軸ラベル
			DrawWavelengthUnitLabel(g);  // X 軸ラベル

			FillGraphInsideColor(g);  // inside color of the graph

			Draw3DBorder(g);  // 3d frame

			DrawMultiGraph(g, width, height);


		}

		/// <summary>
		/// Function to fill the inside of the graph with the appropriate color.
		/// </summary>
		/// <param name="g">The drawing container of GDI+.</param>
		protected new virtual void FillGraphInsideColor(Graphics g)
		{
			myBrush.Color = multiProp.GraphDisplay.GraphInBkgColor;
			// The height covers the top panel plus every step, plus 1. For example, 240 + 2 × 40 +
			// 1 = 321 pixels for three spectra.
			Rectangle insideFill = new Rectangle((int)origin.X + marginLeft,
				(int)origin.Y + graphTitleSpace,
				nWidth,
				(nHeight + (multiProp.SpectrumDisp.Count - 1) * shiftHeight + 1));
			g.FillRectangle(myBrush, insideFill);
		}

		/// <summary>
		/// Function to set the 3d frame of the spectrum graph.
		/// </summary>
		/// <param name="g">The drawing container of GDI+.</param>
		protected new virtual void Draw3DBorder(Graphics g)
		{
			myPen.Color = multiProp.GraphDisplay.AxisColor;
			// The frame has left, top and right sides only. Its bottom y matches the bottom of the
			// background fill.
			Point leftBottom = new Point((int)(origin.X + marginLeft), (int)(origin.Y + graphTitleSpace + (nHeight + (multiProp.SpectrumDisp.Count - 1) * shiftHeight) + 1f));
			Point leftTop = new Point((int)(origin.X + marginLeft), (int)(origin.Y + graphTitleSpace));
			Point rightTop = new Point((int)(origin.X + marginLeft + nWidth), (int)(origin.Y + graphTitleSpace));
			Point rightBottom = new Point((int)(origin.X + marginLeft + nWidth), (int)(origin.Y + graphTitleSpace + (nHeight + (multiProp.SpectrumDisp.Count - 1) * shiftHeight) + 1f));
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			// Anti-aliasing is switched off for crisp one-pixel frame lines, and the caller's mode
			// is restored afterwards.
			g.SmoothingMode = SmoothingMode.None;
			g.DrawLine(myPen, leftBottom, leftTop);
			g.DrawLine(myPen, leftTop, rightTop);
			g.DrawLine(myPen, rightTop, rightBottom);
			g.SmoothingMode = oldSmoothingMode;
		}

		public virtual void SetDrawprops(DrawParams param, MultiDisplaySettingsProp drawProp)
		{
			// The parameters are kept in the drawParams field, which DrawMultiGraph later
			// replaces.
			drawParams = param;
			SetDefaultFont(param.FontSize);
			this.multiProp = drawProp;

			// The order matters: CalcGraphSize reads the title, bottom space and margins set by
			// the earlier steps, and the boundary points are computed last, once sizes are
			// settled.
			PrepareGraphTitle(); // draw graph title
			PrepareBottomSpace(); // draw spread band
			CalcRightLeftMargins(); // 左右マージンのサイズの算出処理
			CalcShiftValues();
			CalcGraphSize();
			PrepareLabels();
			Calc3DBoundryPoints();
		}

		protected override void CalcShiftValues()
		{
			// The step is two font heights plus half a font height per OverlapY unit, using
			// integer division. For example, font height 12 and OverlapY 3 give 24 + 36 / 2 = 42.
			shiftHeight = defaultFont.Height * 2 + defaultFont.Height * multiProp.MultiDisplay.OverlapY / 2;
		}

		/// <summary>
		/// Function to calculate the graph dimensions using the property values.
		/// </summary>
		protected virtual void CalcGraphSize()
		{
			int graphHeight = height - graphTitleSpace - graphBottomspace;
			int graphWidth = width - marginLeft - marginRight;
			// Recomputes the step from the font, so calling this more than once does not compound
			// the shrink below.
			CalcShiftValues();
			// 完全重なり度が３頂点立体内に示される重なり数、そのデフォルト値＝（棒グラフ本体の高さ）÷２ のピクセル数を基準とする
			int iCompletedOverlapCount = 0; // 完全重なり度＝完全に重なる段数
			int shiftValuesum = shiftHeight * (multiProp.SpectrumDisp.Count - 1); // 見出し文字分（フォント高さの２倍）で全段の高さ＝合計でスペクトル段数は－１で見出し文字分が足りなく、重なりから２倍する
			int iCompletedOverlapHeight = shiftValuesum - graphHeight / 2; // オリジナルのソフトの棒グラフ本体の高さ
			// If the steps together exceed half the plot height, the excess is spread over the
			// steps. Example: plot height 300, five spectra and step 48 give a sum of 192 against
			// a half of 150. The excess of 42 / 4 = 10 makes the step 38, the sum 152 and nHeight
			// 148.
			if (iCompletedOverlapHeight > 0)
			{
				shiftHeight = shiftHeight - iCompletedOverlapHeight / (multiProp.SpectrumDisp.Count - 1); // ２倍したので１／２の重なりとする（そうしたらスペクトル本体の高さを変えない）
				shiftValuesum = shiftHeight * (multiProp.SpectrumDisp.Count - 1);
				shiftValuesum = Math.Max(shiftValuesum, 0);
			}

			// iCompletedOverlapCount stays 0, so nWidth equals the full width between the margins.
			nWidth = graphWidth - iCompletedOverlapCount;
			nHeight = graphHeight - shiftValuesum;
		}

	}
}
