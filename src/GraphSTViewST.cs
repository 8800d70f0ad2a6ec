/*
 * Draws a spectrum graph through the GraphST base with unit labels and a crystal and channel
 * caption. It also offers blue overlays on the same area: a straight background line, and for each
 * peak an analytical line of 11 points running from the background level up to the peak.
 * SetDrawParams and SetXrayProp must run before Draw, and the overlay methods use the origin and
 * size stored by SetDrawParams. Intermediate points of each analytical line come from
 * AnalyticalWL. It asks PeakAnalysis.SearchHeight for two positions at a fraction of the
 * background-to-peak height and maps them through the base XValues.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.MathLib;
using Calvetix.XB.Epma.Condition;

namespace Calvetix.XB.Epma.Data
{
    /// <summary>
    /// 2窓形式共通グラフクラス
    /// </summary>
    internal class GraphSTViewST : GraphST
    {
        /// <summary>
        /// Holds the crystal name and channel for the caption. It must be set through SetXrayProp
        /// before Draw, because GetLabelString dereferences it.
        /// </summary>
        XRayProp xrayProp;
        //描画原点
        private PointF origin;
        //描画幅
        private int width;
        //描画高さ
        private int height;

        /// <summary>
        /// 描画処理を行います。
        /// </summary>
        /// <param name="g">描画ハンドル</param>
        public override void Draw(Graphics g, int width, int height)
        {
            base.Draw(g, width, height);
            // Drawn after the base graph so the labels lie on top; their positions come from the
            // stored origin and size.
            DrawViewSTLabel(g);
        }

        /// <summary>
        /// This method hides the base method rather than overriding it, so the origin and size
        /// fields are set only when it is called through a GraphSTViewST reference.
        /// </summary>
        public void SetDrawParams(DrawParams param)
        {
            //描画原点
            origin = new PointF(param.Coord.X, param.Coord.Y);
            //描画幅
            width = param.Coord.Width;
            //描画高さ
            height = param.Coord.Height;
            base.SetDrawParams(param);
        }

        private void DrawViewSTLabel(Graphics graphics)
        {
            List<string> label = new List<string>();
            List<Color> color = new List<Color>();

            //ラベルを作成
            label.Add("(" + drawParams.IntUnit + ")");
            color.Add(drawParams.AxisColor);
            DrawLabel drLabel = new DrawLabel();
            drLabel.SetOrigin(new PointF(origin.X, origin.Y), width, height);
            drLabel.SetFontSize(drawParams.FontSize);
            drLabel.SetLabel(label, color, Alignment.TopLeft, Direction.Horizontal);
            drLabel.Draw(graphics, width, height);

            //ラベルを作成
            label = new List<string>();
            color = new List<Color>();
            label.Add("(" + drawParams.WLUnit + ")");
            color.Add(drawParams.AxisColor);
            drLabel = new DrawLabel();
            drLabel.SetOrigin(new PointF(origin.X, origin.Y), width, height);
            drLabel.SetFontSize(drawParams.FontSize);
            drLabel.SetLabel(label, color, Alignment.TopRight, Direction.Horizontal);
            drLabel.Draw(graphics, width, height);

            string strLabel = GetLabelString(graphics);

            //ラベルを作成
            label = new List<string>();
            color = new List<Color>();
            label.Add(strLabel);
            color.Add(drawParams.AxisColor);
            DrawLabel drawLabel = new DrawLabel();
            drawLabel.SetOrigin(new PointF(origin.X, origin.Y), width, height);
            drawLabel.SetFontSize(drawParams.FontSize);
            drawLabel.SetLabel(label, color, Alignment.BottomLeft, Direction.Horizontal);
            drawLabel.Draw(graphics, width, height);
        }

        public void SetXrayProp(XRayProp xrays)
        {
            xrayProp = xrays;
        }

        /// <summary>
        /// Only the crystal name and channel are shown, whatever the available width.
        /// </summary>
        private string GetLabelString(Graphics graphics)
        {
            //ゾーン
            string ch = "CH" + this.xrayProp.Channel;
            //結晶(2D)
            string crystal = this.xrayProp.CrystalName + "/" + ch;

            string strLabel;

            float fontSize = 9;
            Font font = new Font("", fontSize);
            int maxWidth = 200;
            graphics.MeasureString(crystal, font, maxWidth);
            font.Dispose();

            strLabel = crystal;
            return strLabel;
        }

        /// <summary>
        /// Draws the background line only when three conditions hold: baseline display is on, the
        /// waveform type is not WDK, and background removal is enabled. The plus-side and
        /// minus-side background points define a first-order curve. That curve is evaluated at
        /// every base X value, so the line spans the whole spectrum rather than only the gap
        /// between the two points.
        /// </summary>
        public void DrawBaseLine(Graphics graphics, int width, int height, STProcessProp stprops)
        {          
            STProcessProp prop = stprops;
            //波長換算係数
            int rate = 1;
            //波長単位がnmならば1/10
            if(Wavelength.EnvironmentUnit == WavelengthUnit.nm)
            {
                // The stored background wavelengths are in Å; they are divided by 10 when the
                // environment unit is nm, so they sit on the same axis as XValues.
                rate = 10;
            }

            //background凡例描画判別
            if (prop.Baseline && drawParams.WaveFormType != WaveformType.WDK)       //WDKじゃなければ
            {
                if (prop.WaveFormProcess.RemoveBckGrnd)
                {
                    double[] tmpYValue = new double[base.YValues.Length];
                    PointF[] inputPoint = new PointF[2];
                    //波長である
                    inputPoint[0].X = (float)prop.WaveFormProcess.WaveLenBGPlus / rate;
                    inputPoint[0].Y = (float)prop.WaveFormProcess.IntensityBGPlus;
                    inputPoint[1].X = (float)prop.WaveFormProcess.WaveLenBGMinus / rate;
                    inputPoint[1].Y = (float)prop.WaveFormProcess.IntensityBGMinus;

                    //一次式での近似
                    ApproxCurve approxCurve = new ApproxCurve(1,inputPoint);
                    // Yields one Y value per base X value, so the line lines up point for point
                    // with the spectrum.
                    tmpYValue = approxCurve.GetCurve(base.XValues);
                    //表示

                    DrawData drawData = new DrawData();
                    drawData.SetOrigin(origin);
                    drawData.SetHeight(this.height);
                    drawData.SetWidth(this.width);

                    drawData.SetYData(tmpYValue);
                    //波長のとき
                    drawData.SetXValuesXminXmax(base.XValues, drawParams.XMin, drawParams.XMax);
                    drawData.SetYMax(prop.SpectrumDisp.MaxIntensity);
                    drawData.SetYMin(prop.SpectrumDisp.MinIntensity);
                    drawData.SetColor(Color.Blue);
                    drawData.Draw(graphics, width, height);
                }
            }
        }

        /// <summary>
        /// Draws one analytical line per PeakInfo entry when the analytical-line option is on.
        /// Point 0 sits at the mean of the two background wavelengths and at background intensity.
        /// Points 1 to 9 step up in tenths of the peak-minus-background intensity, taking their
        /// wavelengths from AnalyticalWL, and point 10 is the peak itself. For example, with
        /// background 10 and peak 110, point 3 has intensity 10 + 100 × 0.3 = 40.
        /// </summary>
        public void DrawAnaliticalLine(Graphics graphics, int width, int height, STProcessProp stprops)
        {          
            STProcessProp prop= stprops;
            if (prop.PeakInfoCalc.AnalyticalLine)
            {
                int rate = 1;
                // The unit is compared by its string form because WLUnit is held as text. The
                // stored wavelengths are in Å, so an nm axis divides them by 10.
                if (drawParams.WLUnit.ToString() == WavelengthUnit.nm.ToString())
                {
                    rate = 10;
                }
                //分析線描画
                for (int i = 0; i < prop.PeakInfo.Count; i++)
                {
                    PeakInfoProp controlProp = prop.PeakInfo[i];
                    double[] x = new double[11];
                    double[] y = new double[11];

                    //BGの波長の平均値
                    x[0] = ((controlProp.BGPlusWL / rate + controlProp.BGMinusWL / rate) / 2);
                    //BGの強度
                    y[0] = controlProp.BGIntensity;
                    //BG,PEAK間を10分割
                    for (int j = 1; j < 10; j++)
                    {
                        //波長
                        x[j] = AnalyticalWL(controlProp.PeakPos, controlProp.BGIntensity, 0.1 * j);
                        //強度
                        y[j] = ((controlProp.PkIntensity - controlProp.BGIntensity) * (0.1 * j)) + controlProp.BGIntensity;
                    }
                    //PEAK WL
                    x[10] = controlProp.PeakWL / rate;
                    //PEAK Intensity
                    y[10] = controlProp.PkIntensity;

                    for (int j = 0; j < x.Length; j++)
                    {
                        // Every point, including those from AnalyticalWL, is moved by the
                        // draw-parameter wavelength shift.
                        x[j] = x[j] + drawParams.ShiftWL;
                    }
                    DrawData drawData = new DrawData();
                    drawData.SetOrigin(origin);
                    drawData.SetHeight(this.height);
                    drawData.SetWidth(this.width);

                    drawData.SetXValues(x);
                    drawData.SetYData(y);

                    // The X limits come from the stored start and end wavelengths, divided by the
                    // same rate as the background and peak wavelengths.
                    drawData.SetXMax(prop.SpectrumDisp.StrtWL / rate);
                    drawData.SetxMin(prop.SpectrumDisp.EndWL / rate);
                    drawData.SetYMax(prop.SpectrumDisp.MaxIntensity);
                    drawData.SetYMin(prop.SpectrumDisp.MinIntensity);
                    drawData.SetColor(Color.Blue);
                    drawData.Draw(graphics, width, height);
                }
            }
        }
        

        /// <summary>
        /// Overload for peaks stored in Å and raw counts: each peak is copied and converted to the
        /// display unit, intensity type and scale before drawing, so the caller's list is never
        /// modified.
        /// </summary>
        public void DrawAnaliticalLine(Graphics graphics, int width, int height, PropsList<PeakInfoProp> peakInfo, double[] yValue)
        {
            //分析線データ算出
            for (int i = 0; i < peakInfo.Count; i++)
            {
                //コピー変数生成
                PeakInfoProp wkPeakInfo = new PeakInfoProp();
                peakInfo[i].CopyTo(wkPeakInfo);

                double[] x = new double[11];
                double[] y = new double[11];

                //波長換算
                if (drawParams.WLUnit.ToString() == WavelengthUnit.WAVELENGTH2D.ToString())
                {
                    // In 2D units zero values are left as zero, so an unset wavelength is not
                    // passed to the conversion; in nm all three are always converted.
                    if (wkPeakInfo.BGPlusWL != 0)
                    {
                        wkPeakInfo.BGPlusWL = Wavelength.ConvertTo(wkPeakInfo.BGPlusWL, WavelengthUnit.A, WavelengthUnit.WAVELENGTH2D);
                    }
                    if (wkPeakInfo.BGMinusWL != 0)
                    {
                        wkPeakInfo.BGMinusWL = Wavelength.ConvertTo(wkPeakInfo.BGMinusWL, WavelengthUnit.A, WavelengthUnit.WAVELENGTH2D);
                    }
                    if (wkPeakInfo.PeakWL != 0)
                    {
                        wkPeakInfo.PeakWL = Wavelength.ConvertTo(wkPeakInfo.PeakWL, WavelengthUnit.A, WavelengthUnit.WAVELENGTH2D);
                    }
                }
                else if (drawParams.WLUnit.ToString() == WavelengthUnit.NM.ToString())
                {
                    wkPeakInfo.BGPlusWL = Wavelength.ConvertTo(wkPeakInfo.BGPlusWL, WavelengthUnit.A, WavelengthUnit.NM);
                    wkPeakInfo.BGMinusWL = Wavelength.ConvertTo(wkPeakInfo.BGMinusWL, WavelengthUnit.A, WavelengthUnit.NM);
                    wkPeakInfo.PeakWL = Wavelength.ConvertTo(wkPeakInfo.PeakWL, WavelengthUnit.A, WavelengthUnit.NM);
                }

                //強度換算
                if (drawParams.IntUnit.ToString() == IntensityType.Cps.ToString() && drawParams.TotalDwellTime > 1e-07)
                {
                    // Counts become counts per second only when the intensity unit is Cps and the
                    // total dwell time is above 1e-07, which keeps a zero or near-zero dwell time
                    // out of the divisor.
                    wkPeakInfo.BGIntensity = wkPeakInfo.BGIntensity / drawParams.TotalDwellTime;
                    wkPeakInfo.NetIntensity = wkPeakInfo.NetIntensity / drawParams.TotalDwellTime;
                    wkPeakInfo.PkIntensity = wkPeakInfo.PkIntensity / drawParams.TotalDwellTime;
                }

                // In log scale each intensity becomes its base-10 logarithm, and anything below 1
                // is set to 0 so no negative value appears. For example, 1000 becomes 3 and 0.5
                // becomes 0.
                if (drawParams.ScaleType == IntensityScaleTypes.Log)
                {
                    if (wkPeakInfo.BGIntensity < 1)
                    {
                        wkPeakInfo.BGIntensity = 0;
                    }
                    else
                    {
                        wkPeakInfo.BGIntensity = Math.Log10(wkPeakInfo.BGIntensity);
                    }
                    if (wkPeakInfo.NetIntensity < 1)
                    {
                        wkPeakInfo.NetIntensity = 0;
                    }
                    else
                    {
                        wkPeakInfo.NetIntensity = Math.Log10(wkPeakInfo.NetIntensity);
                    }
                    if (wkPeakInfo.PkIntensity < 1)
                    {
                        wkPeakInfo.PkIntensity = 0;
                    }
                    else
                    {
                        wkPeakInfo.PkIntensity = Math.Log10(wkPeakInfo.PkIntensity);
                    }
                }

                //BG強度とPk強度の差の強度の強度比
                double PkNetRate = 0;
                // The ratio rescales the whole line so its top point matches the given curve at
                // PeakPos, which must be a valid index into yValue. For example, a curve value of
                // 100 against a converted peak intensity of 200 gives a ratio of 0.5, and every Y
                // is halved. A peak intensity of zero or less leaves the ratio at 0, so the line
                // is drawn flat at zero.
                if (wkPeakInfo.PkIntensity > 0)
                {
                    PkNetRate = (yValue[wkPeakInfo.PeakPos] / wkPeakInfo.PkIntensity);
                }

                //BGの波長の平均値
                x[0] = (wkPeakInfo.BGPlusWL + wkPeakInfo.BGMinusWL) / 2;
                //BGの強度
                y[0] = wkPeakInfo.BGIntensity;
                //BG,PEAK間を10分割
                for (int j = 1; j < 10; j++)
                {
                    //波長
                    x[j] = AnalyticalWL(wkPeakInfo.PeakPos, wkPeakInfo.BGIntensity, 0.1 * j);
                    //強度
                    y[j] = ((wkPeakInfo.PkIntensity - wkPeakInfo.BGIntensity) * 0.1 * j) + wkPeakInfo.BGIntensity;
                }
                //PEAK WL
                x[10] = wkPeakInfo.PeakWL;
                //PEAK Intensity
                y[10] = wkPeakInfo.PkIntensity;

                for (int j = 0; j < y.Length; j++)
                {
                    y[j] = y[j] * PkNetRate;
                }

                for (int j = 0; j < x.Length; j++)
                {
                    x[j] = x[j] + drawParams.ShiftWL;
                }
                DrawData drawData = new DrawData();
                drawData.SetOrigin(origin);
                drawData.SetHeight(this.height);
                drawData.SetWidth(this.width);

                drawData.SetXValues(x);
                drawData.SetYData(y);

                // These limits come from the draw parameters, not from the process properties that
                // the other overload uses.
                drawData.SetXMax(drawParams.XMax);
                drawData.SetxMin(drawParams.XMin);
                drawData.SetYMax(drawParams.YMax);
                drawData.SetYMin(drawParams.YMin);
                drawData.SetColor(Color.Blue);
                // With 2D wavelength units the line is drawn in the vertical direction.
                if (drawParams.WLUnit == WavelengthUnit.WAVELENGTH2D.ToString())
                {
                    drawData.SetDirection(DrawDirection.Vertical);
                }
                    drawData.Draw(graphics, width, height);
            }
        }

        /// <summary>
        /// Returns the mean of the base X values at the two positions that
        /// PeakAnalysis.SearchHeight reports for a given fraction of the peak height, searching the
        /// full index range of the base Y values around peakPos. It returns 0 when the search
        /// fails. The parameter height holds that fraction, such as 0.3, and hides the height field
        /// inside this method.
        /// </summary>
        public double AnalyticalWL(int peakPos, double bgIntensity, double height)
        {
            double wl = 0;
            double X1, X2;
            X1 = X2 = 0;
            bool searchSuccess = PeakAnalysis.SearchHeight(
                base.YValues,
                0,
                base.YValues.Length - 1,
                peakPos,
                0,
                base.YValues.Length - 1,
                bgIntensity, height, ref X1, ref X2);

            if (searchSuccess)
            {
                // Both positions are cast to int, so a fractional position such as 12.7 reads
                // index 12.
                wl = (base.XValues[(int)X1] + base.XValues[(int)X2]) / 2;
            }
            return wl;
        }

    }
}
