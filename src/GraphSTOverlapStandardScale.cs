/*
 * Draws several ST spectra overlaid in one shared plot rectangle, each scaled to its own
 * full-scale and background intensity, under a vertical axis that always runs from 0 to 1.
 * SetOriginWidthHeight stores the area. SetDrawprops then runs the layout steps in a fixed order.
 * Draw paints the title, unit labels, background and border before DrawMultiGraph loops over the
 * display entries. The shift values are forced to zero, so every curve lands in the same box
 * instead of being offset in depth. Plot and legend positions are written back into each
 * spectrum's DrawNoteLablePos, which DrawNote reads again to place the legend.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Calvetix.XB.Epma.Props ;
using Calvetix.XB.Epma.Types ;
using Calvetix.XB.Epma.DrawLib ;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.ResourcesMessage;

namespace Calvetix.XB.Epma.Data
{
	class GraphSTOverlapStandardScale : GraphSTOverlap
	{
        /// <summary>
        /// These are the bottom and top values of the vertical scale, set by CalcShiftValues; with
        /// its 3D factor fixed at 0 they are always 0 and 1.
        /// </summary>
        private double intensityMin;
        private double intensityMax;

        /// <summary>
        /// Creates the legend helper, the empty legend lists, a default settings object and a black
        /// pen and brush; later fills and borders assign their own colours to the pen and brush.
        /// </summary>
        public GraphSTOverlapStandardScale()
        {
            this.drawLabel = new DrawLabel();
            this.legendLabels = new List<string>();
            this.legendColors = new List<Color>();

            this.multiProp = new MultiDisplaySettingsProp();

            myPen = new Pen(Color.Black);
            myBrush = new SolidBrush(Color.Black);
        }

        #region Graph Drawing

        /// <summary>
        /// Spectra are drawn from the last display entry down to the first, so entry 0 is painted
        /// last and its parameters remain in drawParams after the loop.
        /// </summary>
        protected void DrawMultiGraph(Graphics g, int width, int height)
        {
            // With no data, nothing is drawn, including the axes and the legend.
            if (this.dataList.Count == 0)
            {
                return;
            }
            // shiftHeight is 0 after CalcShiftValues, so yTop3d starts at 0 and stays there.
            double yTop3d = shiftHeight * multiProp.SpectrumDisp.Count;

            legendLabels.Clear();
            legendColors.Clear();

            // Closes the boundary polygon by repeating its first point at the end; four corner
            // points give a five-point array.
            PointF[] pt3d = new PointF[graphBoundryPoints.Length + 1];
            for (int k = 0; k < graphBoundryPoints.Length; k++)
            {
                pt3d[k] = graphBoundryPoints[k];
            }
            pt3d[pt3d.Length - 1] = graphBoundryPoints[0];
            grhPath.Reset();
            grhPath.AddPolygon(pt3d);

            for (int i = multiProp.SpectrumDisp.Count - 1; i >= 0; i--)
            {
                drawParams = new Calvetix.XB.Epma.Props.DrawParams();

                yTop3d = yTop3d - shiftHeight;
                drawParams.Coord.X = (int)(origin.X + marginLeft);
                // With yTop3d at 0 and nHeight equal to height minus title and bottom space, Y
                // reduces to origin.Y + graphTitleSpace. For example, origin.Y 10, height 400,
                // title 30 and bottom 50 give nHeight 320 and Y 10 + 400 - 320 - 50 = 40, the same
                // top edge for every spectrum.
                drawParams.Coord.Y = (int)(origin.Y + (this.height - yTop3d) - nHeight - graphBottomspace);
                drawParams.Coord.Width = nWidth;
                drawParams.Coord.Height = nHeight;

                drawParams.GraphicsPath = new GraphicsPathProp();
                drawParams.GraphicsPath.SetPoint(pt3d);

                drawParams.AxisColor = multiProp.GraphDisplay.AxisColor;
                drawParams.LineColor = multiProp.SpectrumDisp[i].SpectrumLineColor;
                drawParams.LineStyle = multiProp.SpectrumDisp[i].SpectrumLineStyle;
                drawParams.PeakColor = multiProp.SpectrumDisp[i].PeakLabelColor;
                drawParams.PeakFontSize = multiProp.SpectrumDisp[i].PeakLabelFontSize;
                drawParams.Xray = multiProp.CommonSetting.PeakName;
                drawParams.PeakVertical = multiProp.CommonSetting.Vertical;
                SetDefaultFont(multiProp.DefaultFontHeight);
                

                drawParams.XMax = multiProp.MaxWL;
                drawParams.XMin = multiProp.MinWL;
                drawParams.WLUnit = multiProp.CommonSetting.UnitX.ToString();
                AdjustXMinMax(drawParams);
                // Each spectrum takes its own full-scale and background intensity as its top and
                // bottom, so curves of very different magnitude fill the same box.
                drawParams.YMax = multiProp.SpectrumDisp[i].IntensityFS;
                drawParams.YMin = multiProp.SpectrumDisp[i].IntensityBG;
                drawParams.WaveFormType = multiProp.CommonSetting.WaveformType;
                drawParams.IntUnit = IntensityType.K.ToString();
                drawParams.ScaleType = IntensityScaleTypes.LINEAR;
                if (multiProp.CommonSetting.Log)
                {
                    drawParams.ScaleType = IntensityScaleTypes.LOG;
                }
                if (drawParams.ScaleType == IntensityScaleTypes.LOG)
                {
                    // Zero bounds stay 0 because Math.Log10(0) is negative infinity; other bounds
                    // become exponents, so 1000 becomes 3.
                    if (drawParams.YMax != 0)
                        drawParams.YMax = Math.Log10(drawParams.YMax);
                    if (drawParams.YMin != 0)
                        drawParams.YMin = Math.Log10(drawParams.YMin);
                }
                drawParams.PeakDisplay = multiProp.CommonSetting.ElementName;
                // dataIndex maps a display entry to its spectrum in dataList; the as cast gives
                // null if that item is not a DataST.
                DataST ds = this.dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST;
                GraphicsUtility.DrawData(g, width, height, ds, drawParams);
                if (multiProp.AnalysisParamProp.AnalysisPoint) // 分析点を表示
                {
                    //Analytical.Lines Position-Drawing
                    GraphSTViewST sView = new GraphSTViewST();
                    // The view needs the dwell time and the x and y arrays before it can place
                    // analytical lines; SetClips confines them to the plot, and ResetClip clears
                    // that clip before later drawing.
                    drawParams.TotalDwellTime = ds.DwellTime();
                    sView.SetDrawParams(drawParams);
                    double[] xValues = ds.GetWavelengthArray(drawParams); 
                    sView.SetXValues(xValues); // set x Values
                    double[] yValues = ds.GetIntensityArray(multiProp.CommonSetting.WaveformType, string.Empty);
                    yValues = ds.GetIntensityArray(drawParams);
                    sView.SetYValues(yValues); // set y Values
                    SetClips(g);
                    sView.DrawAnaliticalLine(g, width, height, ((ds.DataProp as STDataProcProp).STProcess).PeakInfo, yValues);
                    g.ResetClip();
                }
                // The scales are drawn once, on the final pass, from entry 0's parameters, so the
                // x axis shows that entry's adjusted range.
                if (i == 0)
                {
                    this.DrawHorizontalScale(g, width, height, drawParams);
                    this.DrawVerticleScale(g, width, height);
                }
                // Legend entries are collected in reverse display order, last entry first, and the
                // plot rectangle is then saved on the spectrum for DrawNote.
                legendLabels.Add(multiProp.SpectrumDisp[i].Note);
                legendColors.Add(multiProp.SpectrumDisp[i].SpectrumLineColor);
                (ds.DataProp as STDataProcProp).STProcess.DrawNoteLablePos.GraphLocX = drawParams.Coord.X;
                (ds.DataProp as STDataProcProp).STProcess.DrawNoteLablePos.GraphLocY = drawParams.Coord.Y;
                (ds.DataProp as STDataProcProp).STProcess.DrawNoteLablePos.Width = drawParams.Coord.Width;
                (ds.DataProp as STDataProcProp).STProcess.DrawNoteLablePos.Height = drawParams.Coord.Height;
            }
            // Passes the DrawParams left over from entry 0; its rectangle size converts the legend
            // position into fractions.
            this.DrawNote(g, width, height, drawParams);

            
        }

        /// <summary>
        /// Both factors are fixed at 0. As a result totalSpectrumFactor is 1, shiftHeight and
        /// shiftWidth are 0, and the vertical scale spans 0 to 1 however many spectra are shown.
        /// This must run before CalcGraphSize, which subtracts these shifts.
        /// </summary>
        protected override void CalcShiftValues()
        {
            shiftWidth = 0;
            int HeightWithoffset = this.height - graphTitleSpace - graphBottomspace;
            int totalGraph = multiProp.SpectrumDisp.Count;
            double factor3d = 0;
            double factorOffset = 0;

            double totalSpectrumFactor = 1 + (factor3d * (totalGraph - 1));
            intensityMin = factorOffset;
            intensityMax = totalSpectrumFactor;

            double factorGraph = HeightWithoffset / totalSpectrumFactor;
            shiftHeight = (int)(factor3d * factorGraph);
        }

        /// <summary>
        /// Lays out the legend once to measure it, and records that location on every shown
        /// spectrum as a fraction of the plot size. It then computes a new origin from stored
        /// offsets, sets the label up again and draws it.
        /// </summary>
        private void DrawNote(Graphics g, int width, int height, DrawParams param)
        {
            PointF noteLocation = new PointF();
            noteLocation.X = origin.X + this.marginLeft;
            noteLocation.Y = origin.Y + graphTitleSpace + this.defaultFont.Height;
            this.drawLabel.SetOrigin(noteLocation, this.nWidth - (int)defaultFont.Size, this.nHeight);
            this.drawLabel.SetLabel(legendLabels, legendColors, Alignment.INNER_TOP_RIGHT, Direction.HORIZONTAL);
            this.drawLabel.SetLineRequest(Required.OFF);
            this.drawLabel.SetBorderRequest(Required.OFF);
            float labelX = 0;
            float labelY = 0;
            int labelWidth = 0;
            int labelHeight = 0;
            // GetLoc reports where the label would go without drawing it; these numbers, minus 2,
            // feed the RPx and RPy fractions written in the loop below.
            this.drawLabel.GetLoc(g, ref labelX, ref labelY, ref labelWidth, ref labelHeight);
            // Each display entry's position is kept on the spectrum its dataIndex names.
            for (int i = multiProp.SpectrumDisp.Count - 1; i >= 0; i--)
            {
                ((((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp)) as STDataProcProp).STProcess.DrawNoteLablePos.RPx = (labelX - 2) / param.Coord.Width;
                (((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp) as STDataProcProp).STProcess.DrawNoteLablePos.RPy = (labelY - 2) / param.Coord.Height;
                (((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp) as STDataProcProp).STProcess.DrawNoteLablePos.LabelWidth = labelWidth;
                (((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp) as STDataProcProp).STProcess.DrawNoteLablePos.LabelHeight = labelHeight;
            }

            // Each pass overwrites noteLocation, so only the offset from SpectrumDisp[0] survives:
            // the buffered origin plus RPSx times Width and RPSy times Height, rounded to whole
            // pixels. For example, RPSx 0.25 with Width 400 moves X by 100.
            float buffX = noteLocation.X;
            float buffY = noteLocation.Y;
            for (int i = multiProp.SpectrumDisp.Count - 1; i >= 0; i--)
            {
                noteLocation.X = buffX + (int)(Math.Round((((((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp) as STDataProcProp).STProcess.DrawNoteLablePos.RPSx) * (((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp) as STDataProcProp).STProcess.DrawNoteLablePos.Width)));
                noteLocation.Y = buffY + (int)(Math.Round((((((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp) as STDataProcProp).STProcess.DrawNoteLablePos.RPSy) * (((dataList[multiProp.SpectrumDisp[i].dataIndex] as DataST).DataProp) as STDataProcProp).STProcess.DrawNoteLablePos.Height)));
            }
            // The label must be set up again with the final origin before drawing, still with no
            // line and no border.
            this.drawLabel.SetOrigin(noteLocation, this.nWidth - (int)defaultFont.Size, this.nHeight);
            this.drawLabel.SetLabel(legendLabels, legendColors, Alignment.INNER_TOP_RIGHT, Direction.HORIZONTAL);
            this.drawLabel.SetLineRequest(Required.OFF);
            this.drawLabel.SetBorderRequest(Required.OFF);
            this.drawLabel.Draw(g, width, height);
        }

        /// <summary>
        /// The vertical axis covers the full plot height, with intensityMin at the bottom and
        /// intensityMax at the top, and uses the log style when the common Log setting is on.
        /// </summary>
        private void DrawVerticleScale(Graphics g, int width, int height)
        {
            DrawVerticalScale vScale = new DrawVerticalScale();

            vScale.SetColor(multiProp.GraphDisplay.AxisColor);
            vScale.SetYSubDiv(Required.ON);
            vScale.SetFontSize(multiProp.DefaultFontHeight);

            float graphLeft = origin.X + marginLeft;
            float graphTop = origin.Y + graphTitleSpace;
            int graphWidth = this.width - marginLeft - marginRight;
            int graphHeight = this.height - graphTitleSpace - graphBottomspace;
            vScale.SetOriginWidthHeight(new PointF(graphLeft, graphTop), graphWidth, graphHeight);
            vScale.SetBottomPoint(new PointF(graphLeft, graphTop + graphHeight));
            vScale.SetTopPoint(new PointF(graphLeft, graphTop));
            vScale.SetBottomValue(intensityMin);
            vScale.SetTopValue(intensityMax);

            vScale.SetGridColor(multiProp.GraphDisplay.GridColor);
            if (multiProp.CommonSetting.Log)
            {
                vScale.SetScaleType(IntensityScaleTypes.LOG);
            }
            // Grid lines are switched off when the YAxis flag is set and on otherwise.
            if (multiProp.GraphDisplay.YAxis)
            {
                vScale.SetGridLines(Required.OFF);
            }
            else
            {
                vScale.SetGridLines(Required.ON);
            }

            vScale.SetFontName(multiProp.FontName);
            vScale.SetFontSize(multiProp.DefaultFontHeight);

            vScale.Draw(g, width, height);
        }
        /// <summary>
        /// The axis endpoints sit on the bottom edge of the given DrawParams rectangle and carry
        /// its XMin and XMax values.
        /// </summary>
        private void DrawHorizontalScale(Graphics g, int width, int height, Calvetix.XB.Epma.Props.DrawParams param)
        {
            DrawHorizontalScale hScale = new DrawHorizontalScale();
            hScale.SetXValueDisplay(param.XValueDisplay);
            hScale.SetColor(multiProp.GraphDisplay.AxisColor);
            float graphLeft = origin.X + marginLeft;
            float graphTop = origin.Y + graphTitleSpace;
            int graphWidth = this.width - marginLeft - marginRight;
            int graphHeight = this.height - graphTitleSpace - graphBottomspace;
            hScale.SetOriginWidthHeight(new PointF(graphLeft, graphTop), graphWidth, graphHeight);

            // Energy in eV is laid out right to left and every other unit left to right; the test
            // compares the enum names as strings.
            if (multiProp.CommonSetting.UnitX.ToString().Equals(WavelengthUnit.ENERGY_IN_EV.ToString()))
            {
                hScale.SetDirection(DrawDirection.Right2Left);
            }
            else
            {
                hScale.SetDirection(DrawDirection.Left2Right);
            }
            hScale.SetFontSize(multiProp.DefaultFontHeight);
            hScale.SetGridColor(multiProp.GraphDisplay.GridColor);
            // As with the vertical scale, a set XAxis flag turns the grid lines off.
            if (multiProp.GraphDisplay.XAxis)
            {
                hScale.SetGridLines(Required.OFF);
            }
            else
            {
                hScale.SetGridLines(Required.ON);
            }

            hScale.SetLeftPoint(new PointF(param.Coord.X, param.Coord.Y + param.Coord.Height));
            hScale.SetRightPoint(new PointF(param.Coord.X + param.Coord.Width, param.Coord.Y + param.Coord.Height));
            hScale.SetLeftValue(param.XMin);
            hScale.SetRightValue(param.XMax);
            hScale.SetFontName(multiProp.FontName);
            hScale.SetFontSize(multiProp.DefaultFontHeight);
            
            hScale.Draw(g, width, height);
        }
        /// <summary>
        /// The layout steps in SetDrawprops read these width and height fields, so this call has to
        /// come first.
        /// </summary>
        public void SetOriginWidthHeight(PointF origin, int width, int height)
        {
            this.origin = origin;
            this.width = width;
            this.height = height;
        }
        /// <summary>
        /// Layout must already be computed by SetDrawprops; the width and height arguments go to
        /// the drawers, while the plot geometry uses the stored size.
        /// </summary>
        public void Draw(Graphics g, int width, int height)
        {
            DrawTitle(g, width, height);
            DrawIntensityUnitLabel(g);
            DrawWavelengthUnitLabel(g);

            FillGraphInsideColor(g);
            Draw3DBorder(g);

            this.DrawMultiGraph(g, width, height);
        }
        
        /// <summary>
        /// Fills the nWidth by nHeight plot rectangle, starting below the title space and right of
        /// the left margin.
        /// </summary>
        protected void FillGraphInsideColor(Graphics g)
        {
            myBrush.Color = multiProp.GraphDisplay.GraphInBkgColor;
            Rectangle rect = new Rectangle((int)origin.X + marginLeft,
                                                   (int)origin.Y + graphTitleSpace,
                                                   nWidth, nHeight);
            g.FillRectangle(myBrush, rect);
        }

        /// <summary>
        /// Draws only the top and right edges. Anti-aliasing is turned off so the lines stay sharp,
        /// and the previous mode is restored afterwards.
        /// </summary>
        protected void Draw3DBorder(Graphics g)
        {
            myPen.Color = multiProp.GraphDisplay.AxisColor;
            Point leftTop = new Point((int)(origin.X + marginLeft),
                                      (int)(origin.Y + graphTitleSpace));
            Point rightTop = new Point((int)(origin.X + marginLeft + nWidth),
                                       (int)(origin.Y + graphTitleSpace));
            Point rightBottom = new Point((int)(origin.X + marginLeft + nWidth),
                                          (int)(origin.Y + graphTitleSpace + nHeight));

            System.Drawing.Drawing2D.SmoothingMode backup = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            g.DrawLine(myPen, leftTop, rightTop);
            g.DrawLine(myPen, rightTop, rightBottom);
            g.SmoothingMode = backup;
        }

        /// <summary>
        /// With Append, the 270-degree rotation is applied before the translation, so the text runs
        /// bottom to top at one fifth of the left margin. The negative half-width offset centres it
        /// on half the plot height, and Restore undoes both transforms.
        /// </summary>
        protected override void DrawIntensityUnitLabel(Graphics g)
        {
            SizeF labelSize = g.MeasureString(intensityLable, this.defaultFont);

            System.Drawing.Drawing2D.GraphicsState SaveGs = g.Save();
            g.RotateTransform(270, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.TranslateTransform(this.origin.X + this.marginLeft / 5f, this.origin.Y + this.graphTitleSpace + this.nHeight / 2f, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.DrawString(intensityLable, this.defaultFont, this.myBrush, -labelSize.Width / 2, 0);
            g.Restore(SaveGs);
        }

        /// <summary>
        /// The order matters. The font is set from param, then title, bottom space and margins are
        /// prepared. CalcShiftValues sets the shifts that CalcGraphSize subtracts, and labels and
        /// boundary points come last.
        /// </summary>
        public void SetDrawprops(DrawParams param, MultiDisplaySettingsProp drawProp)
        {
            drawParams = param;
            SetDefaultFont(param.FontSize);
            multiProp = drawProp;
            this.PrepareGraphTitle();
            this.PrepareBottomSpace();
            this.CalcRightLeftMargins();
            this.CalcShiftValues();
            this.CalcGraphSize();
            this.PrepareLabels();
            this.Calc3DBoundryPoints();
        }

        /// <summary>
        /// The plot size is the view minus title, margins, bottom space and the 3D offsets for
        /// count minus 1 spectra. With zero shifts the offsets vanish, so a width of 600 with
        /// margins 60 and 20 gives an nWidth of 520.
        /// </summary>
        protected void CalcGraphSize()
        {
            int totalHeightOfView = this.height - this.graphTitleSpace;

            int totalWidthOfView = this.width - marginLeft - this.marginRight;
            int w3d = (shiftWidth) * (this.multiProp.SpectrumDisp.Count - 1);
            int h3d = (shiftHeight) * (this.multiProp.SpectrumDisp.Count - 1);

            nWidth = totalWidthOfView - w3d;
            nHeight = totalHeightOfView - h3d - graphBottomspace;


        }

        #endregion
    }
}
