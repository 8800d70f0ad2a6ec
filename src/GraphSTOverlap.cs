/*
 * Lays out and labels a graph box for several spectra from a data list, keeping the geometry in
 * protected fields that virtual methods fill and overrides can change. Setup runs in dependency
 * order: SetDefaultFont needs drawParams, PrepareGraphTitle, PrepareBottomSpace and
 * CalcRightLeftMargins size the surrounding space from that font, and Calc3DBoundryPoints turns
 * those sizes into the corners that DrawWavelengthUnitLabel reads. AdjustXMinMax and AdjustYMinMax
 * rewrite a DrawParams range in place into the units and scale chosen in multiProp.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data {
    class GraphSTOverlap {
        protected PointF origin;
        protected int width;
        protected int height;
        /// <summary>
        /// nHeight, plus shiftHeight for each spectrum after the first, gives the span over which
        /// DrawIntensityUnitLabel centres its text.
        /// </summary>
        protected int nHeight = 0;
        protected int nWidth = 0;

        protected int shiftWidth = 0;
        protected int shiftHeight = 0;

        protected int marginLeft = 0;
        protected int marginRight = 0;

        protected IList<IData> dataList;
        protected DrawParams drawParams;
        protected MultiDisplaySettingsProp multiProp;
        protected string intensityLable;
        protected string wavelenLable;
        protected string graphTitle = string.Empty;

        protected int graphTitleSpace = 0;
        protected int graphBottomspace = 0;

        protected Pen myPen;
        protected SolidBrush myBrush;

        protected PointF graphTitleLayout;
        /// <summary>
        /// The six points allocated in the constructor are replaced by a four-point array in
        /// Calc3DBoundryPoints.
        /// </summary>
        protected PointF[] graphBoundryPoints;
        protected Font defaultFont;

        internal DrawLabel drawLabel;
        internal List<string> legendLabels;
        internal List<System.Drawing.Color> legendColors;
        internal PointF[] _originPoints;
        internal GraphicsPath grhPath = new GraphicsPath();

        public GraphSTOverlap() {
            multiProp = new MultiDisplaySettingsProp();
            myPen = new Pen(Color.Black);
            myBrush = new SolidBrush(Color.Black);
            graphBoundryPoints = new PointF[6];
        }

        /// <summary>
        /// Incoming limits are taken as angstroms and the results are written back into param. In
        /// the keV branch a pair is converted only when both ends are non-zero, and the results are
        /// swapped because energy falls as wavelength rises, so the converted lower wavelength
        /// becomes XMax.
        /// </summary>
        protected void AdjustXMinMax(DrawParams param) {
            double dMin = 0;
            double dMax = 0;
            //Conversion logic
            if (multiProp.CommonSetting.UnitX == WavelengthUnit.KEV) {
                if (param.XMin != 0 && param.XMax != 0) {
                    dMin = Wavelength.ConvertTo(param.XMin, WavelengthUnit.ANGSTROM, WavelengthUnit.KEV);
                    dMax = Wavelength.ConvertTo(param.XMax, WavelengthUnit.ANGSTROM, WavelengthUnit.KEV);
                    param.XMax = dMin;
                    param.XMin = dMax;
                }
                if (param.XMinCond != 0 && param.XMaxCond != 0) {
                    dMin = Wavelength.ConvertTo(param.XMinCond, WavelengthUnit.ANGSTROM, WavelengthUnit.KEV);
                    dMax = Wavelength.ConvertTo(param.XMaxCond, WavelengthUnit.ANGSTROM, WavelengthUnit.KEV);
                    param.XMaxCond = dMin;
                    param.XMinCond = dMax;
                }
            }
            // This branch converts all four limits unconditionally.
            if (multiProp.CommonSetting.UnitX == WavelengthUnit.NANOMETER) {
                param.XMin = Wavelength.ConvertTo(param.XMin, WavelengthUnit.ANGSTROM, WavelengthUnit.NANOMETER);
                param.XMax = Wavelength.ConvertTo(param.XMax, WavelengthUnit.ANGSTROM, WavelengthUnit.NANOMETER);
                param.XMinCond = Wavelength.ConvertTo(param.XMinCond, WavelengthUnit.ANGSTROM, WavelengthUnit.NANOMETER);
                param.XMaxCond = Wavelength.ConvertTo(param.XMaxCond, WavelengthUnit.ANGSTROM, WavelengthUnit.NANOMETER);
            }
        }

        /// <summary>
        /// dataList[multiIndex] must be a DataST, because the as-cast result is used directly.
        /// </summary>
        protected void AdjustYMinMax(int multiIndex, DrawParams param) {
            if (multiProp.CommonSetting.UnitY == IntensityType.CPS) {
                double YMaxWork = param.YMax;
                // Dwell times at or below 1e-07 skip the division and leave counts. Example: YMax
                // 5000 with dwell time 0.5 becomes 10000, and the log step turns it into 4.
                if ((dataList[multiIndex] as DataST).DwellTime() > 1e-07) {
                    param.YMin = param.YMin / (dataList[multiIndex] as DataST).DwellTime();
                    YMaxWork = param.YMax / (dataList[multiIndex] as DataST).DwellTime();
                }
                param.YMax = YMaxWork;
            }
            if (multiProp.CommonSetting.Log) {
                // Zero limits stay zero because Log10(0) is negative infinity.
                if (param.YMin != 0)
                    param.YMin = Math.Log10(param.YMin);
                if (param.YMax != 0)
                    param.YMax = Math.Log10(param.YMax);
            }
        }

        protected virtual void DrawTitle(Graphics g, int width, int height) {
            myBrush.Color = multiProp.GraphDisplay.AxisColor;
            g.DrawString(graphTitle, defaultFont, myBrush, graphTitleLayout);
        }

        protected void PrepareGraphTitle() {
            // With a 15-pixel font, 30 pixels are reserved and the title sits at origin.Y + 15, a
            // third of the way across.
            this.graphTitleSpace = this.defaultFont.Height * 2;
            graphTitleLayout = new PointF((float)(origin.X + width / 3d), origin.Y + this.defaultFont.Height);

        }

        public void SetDataList(IList<IData> list) {
            dataList = list;
        }

        /// <summary>
        /// The previous font is disposed first; a size of zero or less falls back to 9.
        /// </summary>
        public void SetDefaultFont(int size) {
            if (defaultFont != null) {
                defaultFont.Dispose();
            }
            if (size <= 0) {
                defaultFont = new Font(drawParams.DefaultFontName, 9);
                return;
            }
            defaultFont = new Font(drawParams.DefaultFontName, size);
        }

        /// <summary>
        /// Draw Method clips as per Grid area rather than entire screen area
        /// </summary>
        virtual public void SetClips(Graphics g) {
            g.SetClip(grhPath);
        }

        /// <summary>
        /// Calc Boundries of the three sides of the box
        /// </summary>
        virtual protected void Calc3DBoundryPoints() {
            // Corners run bottom-left, top-left, top-right, bottom-right: origin (0,0), width 400,
            // height 300, margins 60 and 18, title space 30 and bottom space 60 give (60,240),
            // (60,30), (382,30), (382,240).
            graphBoundryPoints = new PointF[4];
            graphBoundryPoints[0].X = origin.X + marginLeft;
            graphBoundryPoints[1].X = origin.X + marginLeft;
            graphBoundryPoints[2].X = origin.X + width - marginRight;
            graphBoundryPoints[3].X = origin.X + width - marginRight;

            graphBoundryPoints[0].Y = origin.Y + height - graphBottomspace;
            graphBoundryPoints[1].Y = origin.Y + graphTitleSpace;
            graphBoundryPoints[2].Y = origin.Y + graphTitleSpace;
            graphBoundryPoints[3].Y = origin.Y + height - graphBottomspace;
        }

        virtual protected void DrawWavelengthUnitLabel(Graphics g) {
            myBrush.Color = multiProp.GraphDisplay.AxisColor;
            StringFormat format = new StringFormat();
            // The box spans corners 0 to 3 and starts 1.5 font heights below the bottom edge.
            RectangleF wvLayout = new RectangleF(
                                graphBoundryPoints[0].X,
                                graphBoundryPoints[0].Y + (this.defaultFont.Height * 1.5f),
                                graphBoundryPoints[3].X - graphBoundryPoints[0].X,
                                graphBottomspace - 20);
            format.Alignment = StringAlignment.Center;
            g.DrawString(wavelenLable, defaultFont, myBrush, wvLayout, format);
            format.Dispose();
        }

        virtual protected void DrawIntensityUnitLabel(Graphics g) {
            SizeF size = g.MeasureString(intensityLable, defaultFont);
            // Rotating 270 degrees and then translating, both appended, makes the text read bottom
            // to top, anchored a fifth into the left margin and halfway down the stacked spectra.
            // Drawing at minus half the measured width centres it there. Restore undoes the
            // transform, and the brush keeps whatever colour an earlier call set.
            GraphicsState state = g.Save();
            g.RotateTransform(270, MatrixOrder.Append);
            g.TranslateTransform((origin.X + marginLeft / 5f), origin.Y + graphTitleSpace + (nHeight + (multiProp.SpectrumDisp.Count - 1) * shiftHeight) / 2f, MatrixOrder.Append);
            g.DrawString(intensityLable, defaultFont, myBrush, -(size.Width / 2), 0);
            g.Restore(state);
        }

        virtual protected void PrepareLabels() {
            wavelenLable = multiProp.GraphDisplay.XAxisLabel + "(" + multiProp.CommonSetting.UnitX.ToString() + ")";
            intensityLable = multiProp.GraphDisplay.YAxisLabel + "(" + multiProp.CommonSetting.UnitY.ToString() + ")";
        }

        virtual protected void PrepareBottomSpace() {
            graphBottomspace = defaultFont.Height * 4;
        }

        virtual protected void CalcShiftValues() {
            // Zero shifts draw every spectrum over the same box; overrides can offset them.
            shiftHeight = 0;
            shiftWidth = 0;
        }

        virtual protected void CalcRightLeftMargins() {
            // Font size is truncated to an integer: size 9 with MaxIntLength 40 gives margins of
            // 76 and 18.
            marginLeft = multiProp.MaxIntLength + ((int)defaultFont.Size * 4);
            marginRight = ((int)defaultFont.Size * 2);
        }
    }
}
