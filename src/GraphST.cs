/*
 * Draws a spectrum graph through the DrawGraph base and overlays peak name labels held in a
 * DrawPeakNames object. SetPeakList builds names, x positions in the current wavelength unit and
 * intensities read from the plotted YValues, then passes them to the SetPeaks overloads, which
 * configure the label object. Draw copies the current axis limits into that object and paints the
 * labels only in ANALYSIS or FIVEPOINTS state; any other state draws the online marker instead.
 */
using System;
using System.Collections.Generic;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data {
    class GraphST : DrawGraph {
        protected DrawParams drawParams;

        public GraphST() : base() {
            peakStrings = new DrawPeakNames();
            drawParams = new DrawParams();
        }

        public void SetXScaleDirection(DrawDirection direction) {
            XScale.SetDirection(direction);
        }

        public override void Draw(System.Drawing.Graphics g, int width, int height) {
            base.Draw(g, width, height);
            // The axis limits and scale type are pushed on every draw, so the labels follow the
            // ranges in effect now rather than those present when the peaks were set.
            if (drawParams.MeasureState == Measure.ANALYSIS || drawParams.MeasureState == Measure.FIVEPOINTS) {
                peakStrings.SetOrigin(Origin);

                peakStrings.SetOriginWidthHeight(Width, Height);
                peakStrings.SetXMax(XMax);
                peakStrings.SetYMax(YMax);
                peakStrings.SetXMin(XMin);
                peakStrings.SetYMin(YMin);
                peakStrings.SetXMaxCond(XMax);
                peakStrings.SetXMinCond(XMin);

                peakStrings.SetLogScale(drawParams.ScaleType);

                // Labels outside the drawParams.Coord rectangle are clipped away; ResetClip keeps
                // the clip from limiting later drawing on the same Graphics.
                g.SetClip(new System.Drawing.Rectangle(drawParams.Coord.X, drawParams.Coord.Y, drawParams.Coord.Width, drawParams.Coord.Height));

                peakStrings.Draw(g, width, height);
                g.ResetClip();
            }

            // This is the exact complement of the check above, so a call draws either the peak
            // labels or the online marker.
            if (drawParams.MeasureState != Measure.ANALYSIS && drawParams.MeasureState != Measure.FIVEPOINTS) {
                DrawOnlineMarker(g, drawParams);
            }
        }


        public override void SetOriginWidthHeight(System.Drawing.PointF origin, int width, int height) {
            base.SetOriginWidthHeight(origin, width, height);
        }

        public override void SetFontSize(int fntSize) {
            //Do nothing
        }

        /// <summary>
        /// drawParams is filled from props before the base receives them, and Draw's state checks
        /// read it.
        /// </summary>
        public void SetDrawParams(DrawParams props) {
            props.CopyTo(drawParams);
            base.SetDrawParams(props);
        }

        float[] xPoints;
        float[] yPoints;
        float[] xOffsets;
        float[] yOffsets;
        DrawPeakNames peakStrings;

        virtual public void SetPeakList(STProps.STProcessProp stProcess, DrawParams param) {
            PropsList<STProps.PeakInfoProp> peakProps = stProcess.PeakInfo;

            //If No peaks then remove all
            if (peakProps == null || peakProps.Count <= 0) {
                peakStrings.SetPeaks(null);
                peakStrings.SetPeakPos(null, null);
                return;
            }

            double[] peakWL = new double[peakProps.Count];
            double[] peakInt = new double[peakProps.Count];
            string[] peakNames = new string[peakProps.Count];
            for (int i = 0; i < peakProps.Count; i++) {
                peakNames[i] = peakProps[i].PeakName;
                // Outside X-ray mode only the text before the first space is kept, so "A B" shows
                // as "A"; names without a space are unchanged.
                if (!param.Xray) {
                    int index = peakNames[i].IndexOf(" ");
                    if (index != -1) {
                        peakNames[i] = peakNames[i].Substring(0, index);
                    }
                }
                // Peak wavelengths are stored in angstroms and are converted to nanometres for any
                // other unit string; ShiftWL is added after conversion.
                if (param.WLUnit == WavelengthUnit.ANGSTROM.ToString()) {
                    peakWL[i] = peakProps[i].PeakWL + param.ShiftWL;
                } else {
                    //conversion to nm
                    peakWL[i] = Wavelength.ConvertTo(peakProps[i].PeakWL, WavelengthUnit.ANGSTROM, WavelengthUnit.NANOMETER) + param.ShiftWL;
                }
                // PeakPos indexes the graph's YValues, so each label's height is the plotted value
                // at that point.
                peakInt[i] = YValues[peakProps[i].PeakPos];
            }
            Direction dirct = Direction.TEXTULAR;
            if (param.PeakVertical) {
                dirct = Direction.VERTICAL;
            }
            // Null peak positions lead the internal overload to leave peak movement enabled.
            SetPeaks(peakNames, peakWL, peakInt, dirct, param.PeakColor, null, param);
        }

        /// <summary>
        /// Empty names return without changes, leaving earlier labels in place. The origin set here
        /// from param.Coord is replaced by Draw before painting.
        /// </summary>
        void SetPeaks(string[] peakNames, double[] peakWL, double[] peakInt, Direction direction, System.Drawing.Color pkColor, DrawParams param) {
            if (peakStrings == null || peakNames == null || peakNames.Length == 0) {
                return;
            }
            xPoints = new float[peakNames.Length];
            yPoints = new float[peakNames.Length];
            for (int j = 0; j < peakNames.Length; j++) {
                xPoints[j] = (float)peakWL[j];
                yPoints[j] = (float)peakInt[j];
            }
            peakStrings.SetOrigin(new System.Drawing.PointF(param.Coord.X, param.Coord.Y));
            peakStrings.SetOriginWidthHeight(param.Coord.Width, param.Coord.Height);
            peakStrings.SetPeaks(peakNames);
            peakStrings.SetPKColor(pkColor);
            peakStrings.SetPeakPos(xPoints, yPoints);
            peakStrings.SetDirection(direction);
            peakStrings.SetDrawDirection(param.DrawDirection);
            peakStrings.SetFont(param.DefaultFontName, param.PeakFontSize);
            peakStrings.SetLogScale(param.ScaleType);
        }

        internal void SetPeaks(string[] peakNames, double[] peakWL, double[] peakInt, Direction direction, System.Drawing.Color pkColor,
                PropsList<PeakPosProp> peakPositions, DrawParams param) {
            // Supplied offsets pin each label, so movement is disabled.
            if (peakPositions != null && peakPositions.Count > 0) {
                xOffsets = new float[peakPositions.Count];
                yOffsets = new float[peakPositions.Count];
                for (int i = 0; i < peakPositions.Count; i++) {
                    xOffsets[i] = peakPositions[i].RPSx;
                    // In nanometre mode RPSx is divided by 10, the angstrom-to-nanometre factor,
                    // so 5 becomes 0.5.
                    if (param.WLUnit == WavelengthUnit.NANOMETER.ToString()) {
                        xOffsets[i] = peakPositions[i].RPSx / 10;
                    }
                    yOffsets[i] = peakPositions[i].RPSy;
                    // In CPS mode the offset becomes a rate: 200 over a TotalDwellTime of 0.5
                    // gives 400.
                    if (param.IntUnit == IntensityType.CPS.ToString()) {
                        yOffsets[i] = peakPositions[i].RPSy / (float)param.TotalDwellTime;
                    }
                    if (param.ScaleType == IntensityScaleTypes.LOG) {
                        // On a log scale the linear offset becomes a distance in decades above the
                        // peak, treating peakInt[i] as log10: peakInt 2 with offset 900 gives
                        // log10(1000) − 2 = 1. Positions are indexed against peakInt, so there
                        // must be no more positions than peaks.
                        yOffsets[i] = (float)(Math.Log10(yOffsets[i] + Math.Pow(10, peakInt[i])) - peakInt[i]);
                    }
                }
                peakStrings.SetPeakMovmentSupport(Required.DISABLED);
                peakStrings.SetPeakOffsets(xOffsets, yOffsets);
            } else {
                peakStrings.SetPeakMovmentSupport(Required.ENABLED);
            }
            SetPeaks(peakNames, peakWL, peakInt, direction, pkColor, param);
        }

    }
}
