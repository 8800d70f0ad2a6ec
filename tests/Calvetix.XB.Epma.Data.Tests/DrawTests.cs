/*
 * Tests draw an analysed spectrum into bitmaps through DataST.Draw, MakeImage, MakeSpecificImage
 * and GetImage. They then check by pixel colour that the frame, axis values, curve, peak names,
 * baseline, analytical line, fitted curve and composite each lie where their values map. Analysed
 * builds the spectrum: a smoothed curve drawn in red, three named peaks and a background line. Col
 * and Row map a value linearly into a plot rectangle, with Full counts at its top edge. xUnit runs
 * the members of one collection one after another, which matters because one test switches the
 * static Wavelength.EnvironmentUnit and the config's unit and restores both in finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Service;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    /// <summary>Pictures read back by pixel: curve, names and overlays where their values are.</summary>
    [Collection(Spectra.SharedState)]
    public class DrawTests
    {
        /// <summary>
        /// FeKa is the Fe Ka peak position in Å. Full is the count at the top edge of the plot, the
        /// same value Analysed gives MaxIntensity and Params gives YMax.
        /// </summary>
        private const double FeKa = 1.9373, Full = 2500;
        /// <summary>
        /// This matches the Coord that Params sets, so images from MakeImage put their plot exactly
        /// here.
        /// </summary>
        private static readonly Rectangle Plot = new Rectangle(60, 30, 700, 420);
        private static readonly double[] Wl = Spectra.Wavelengths();
        private static readonly double Top = Spectra.Counts(Wl)[150]; // sample 150 is the one nearest Fe Ka

        [Fact]
        public void SpectrumIsDrawnWithFrameCurveNamesAndOverlays()
        {
            string root = Spectra.NewRoot();
            DataST st = Analysed(root);
            // Switching on the analytical line, curve fitting and peak composite overlays.
            st.AnalyticalLine = st.CurveFitting = st.PeakGousei = true;
            CurveProp fit = ((STDataProcProp)st.DataProp).CurveFitting;
            // One Gaussian of height 1200 at Fe Ka, so the lime fitted curve must reach the rows
            // of 1197 to 1203 counts that the check below searches.
            fit.SeperationPk.Add(new SeperationPeakProp { CurveTypeName = "Gauss", CurveCentre = FeKa, CurveHigh = 1200, CurveHM = 0.0118 });
            foreach (Color c in new[] { Color.Black, Color.Lime, Color.Lime }) fit.CurveInfo.Add(new SpectrumCurveInfoProp { CurveColor = c });
            double[] std = new double[Wl.Length];
            // The standard is a Gaussian 1000 counts high with a width of 0.005 Å, centred on Fe
            // Ka.
            for (int i = 0; i < Wl.Length; i++) std[i] = 1000 * Math.Exp(-0.5 * Math.Pow((Wl[i] - FeKa) / 0.005, 2));
            PeakCompProp comp = new PeakCompProp();
            comp.SpectrumInfo.Add(new SpectrumInfoProp { FileName = "spec", FilePath = st.DataFile.FilePath });
            // With Coeff 50 for the composite and 1.5 for Std1, the composite is looked for in
            // magenta near 50 + 1.5 × std at Fe Ka, within a band of 3 counts.
            comp.SpectrumInfo.Add(new SpectrumInfoProp { FileName = "Composite", Coeff = "50", GraphColor = Color.Magenta });
            comp.SpectrumInfo.Add(new SpectrumInfoProp { FileName = "Std1", FilePath = Spectra.Create(root, "Std1", Wl, std).FilePath, Coeff = "1.5" });
            st.SetPeakCompProp(comp);

            using (Bitmap b = Drawn(st))
            {
                Rectangle frame = Frame(b);
                // Frame only finds black by scanning out from the centre, so a top and left above
                // 10 mean there is a real margin round the frame.
                Assert.True(frame.Top > 10 && frame.Left > 10, "frame with its top edge");
                Values(b, frame);
                int x = Col(frame, FeKa, 1.5, 2.2), kb = Col(frame, 1.6592, 1.5, 2.2);
                // First scans from the top row down, so the first red pixel is the highest point
                // of the curve, which must sit at Fe Ka and at the height of sample 150.
                At(x, Row(frame, Top), First(b, Red, frame));
                Assert.True(Count(b, Blue, x - 3, x + 3, Row(frame, 1500), Row(frame, 500)) > 50, "analytical line");
                Assert.True(Count(b, Is(Color.Lime), x - 3, x + 3, Row(frame, 1203), Row(frame, 1197)) > 0, "fitted curve");
                Assert.True(Count(b, Is(Color.Magenta), x - 3, x + 3, Row(frame, 53 + 1.5 * std[150]), Row(frame, 47 + 1.5 * std[150])) > 0, "composite");
                // The Fe Kb name is dark text within 20 rows above the 1000-count row, inside 12
                // columns either side of Kb.
                Assert.True(Count(b, Dark, kb - 12, kb + 12, Row(frame, 1000) - 20, Row(frame, 1000)) > 5, "name above Fe Kb");
            }
        }

        [Fact]
        public void AnalysisViewsDrawCurveBaselineAndAnalyticalLine()
        {
            DataST st = Analysed(Spectra.NewRoot());
            // In every one of the three views the curve's top must sit at Fe Ka; only
            // GraphSTViewST is also checked for the baseline and the analytical line.
            foreach (ViewType view in new[] { ViewType.GraphSTViewList, ViewType.GraphSTViewST, ViewType.GraphSTSpectalExtraction })
            {
                using (Bitmap b = Image(st, p => { }, view))
                {
                    Assert.InRange(First(b, Red, Plot).X, Col(Plot, FeKa, 1.5, 2.2) - 2, Col(Plot, FeKa, 1.5, 2.2) + 2);
                    Values(b, Plot);
                    if (view == ViewType.GraphSTViewST) Lines(b);
                }
            }
        }

        [Fact]
        public void NanometreAxisMapsTheSame()
        {
            DataST st = Analysed(Spectra.NewRoot());
            st.AnalyticalLine = true;
            // EnvironmentUnit has an internal setter, so the test sets it through reflection.
            PropertyInfo unit = typeof(Wavelength).GetProperty("EnvironmentUnit");
            SysEnvApplicationProp app = ServiceBase<ConfigService>.Provider.SysEnv.Application;
            // Both the static unit and the config's WLUnit become nm; finally puts both back to Å
            // so the other tests still see Å.
            unit.SetValue(null, WavelengthUnit.nm);
            app[SysEnvApplicationProp.Item.WLUnit] = WavelengthUnit.nm;
            try
            {
                Bitmap b = Drawn(st);
                Rectangle frame = Frame(b);
                // The curve's top must land on the same pixel as in Å: changing the unit must not
                // move anything on the plot.
                At(Col(frame, FeKa, 1.5, 2.2), Row(frame, Top), First(b, Red, frame));
                Lines(Image(st, p => { }, ViewType.GraphSTViewST));
            }
            finally
            {
                unit.SetValue(null, WavelengthUnit.Å);
                app[SysEnvApplicationProp.Item.WLUnit] = WavelengthUnit.Å;
            }
        }

        [Fact]
        public void DrawParamsChooseUnitScaleAndIntensity()
        {
            DataST st = Analysed(Spectra.NewRoot());
            // SetDwellTime is not public, so it is invoked by reflection; with 4.0 the CPS check
            // expects Top / 4.
            typeof(DataST).GetMethod("SetDwellTime", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(st, new object[] { 4.0 });
            // e is the energy of sample 150 and e0, e1 those of 2.2 and 1.5 Å, from 12.398 / λ;
            // for example 12.398 / 2.2 ≈ 5.636.
            double e = Wavelength.ConvertTo(Wl[150], WavelengthUnit.Å, WavelengthUnit.eV), e0 = 12.398 / 2.2, e1 = 12.398 / 1.5;
            int x = Col(Plot, FeKa, 1.5, 2.2), y = Row(Plot, Top);
            // 0.15 to 0.22 nm is 1.5 to 2.2 Å, so the peak stays at the same column.
            Check(st, p => { p.WLUnit = WavelengthUnit.nm.ToString(); p.XMin = 0.15; p.XMax = 0.22; }, x, y);
            // keV rises to the left, so the peaks keep their places of the wavelength view
            Check(st, p => { p.WLUnit = WavelengthUnit.eV.ToString(); p.XMin = e0; p.XMax = e1; }, Col(Plot, e, e1, e0), y);
            // On a log scale the peak stands at log10(Top) / log10(3000) of the height;
            // multiplying by Full turns that fraction into the counts that Row expects.
            Check(st, p => { p.ScaleType = IntensityScaleTypes.Logarithmic; p.YMax = Math.Log10(3000); }, x, Row(Plot, Math.Log10(Top) / Math.Log10(3000) * Full));
            Check(st, p => p.IntUnit = IntensityType.CPS.ToString(), x, Row(Plot, Top / 4));

            // Names stay at their peaks inside a clip polygon, and a moved name (0.05 Å, 200 counts) keeps its offset on a keV axis.
            int mn = Col(Plot, 2.1031, 1.5, 2.2);
            // The clip polygon spans (200, 100) to (700, 450) and holds the Mn Ka peak.
            using (Bitmap b = Image(st, p => p.GraphicsPath.SetPoint(new[] { new PointF(200, 100), new PointF(700, 100), new PointF(700, 450), new PointF(200, 450) })))
                Assert.True(Count(b, Dark, mn - 12, mn + 12, 100, Row(Plot, 700)) > 5, "Mn name in a clip polygon");
            // Peakpos[1] belongs to the second peak found, named Fe Ka by Analysed.
            PeakPosProp moved = ((STDataProcProp)st.DataProp).STProcess.Peakpos[1];
            moved.RPSx = 0.05f;
            moved.RPSy = 200f;
            // The moved name is looked for at its peak's RPx plus the 0.05 Å shift, turned into
            // energy and mapped onto the reversed energy axis.
            x = Col(Plot, Wavelength.ConvertTo(moved.RPx + 0.05, WavelengthUnit.Å, WavelengthUnit.eV), e1, e0);
            using (Bitmap b = Image(st, p => { p.WLUnit = WavelengthUnit.eV.ToString(); p.XMin = e0; p.XMax = e1; }))
                Assert.True(Count(b, Dark, x - 10, x + 10, Plot.Top, Plot.Top + 25) > 5, "moved name");
        }

        [Fact]
        public void ThumbnailKeepsItsValuesInsideAndItsCurveOnItsData()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            double[] counts = Spectra.Counts(Wl);
            Bitmap bmp = new Bitmap(200, 150);
            // GetImage draws into the 200 × 150 bitmap that it is passed by reference, with values
            // 0 to 3000 and the wavelength range 2.2 to 1.5.
            DataST.GetImage(ref bmp, st, Wl, counts, 3000, 0, 2.2, 1.5);
            // The values, 0 to 3000, stand whole between the left edge and the ticks at x = 16 to 19:
            // only the seven ticks cross x = 17 to 19.
            Func<Color, bool> ink = c => c.R < 200;
            // Column 0 must stay blank, so the value text starts inside the image.
            Assert.Equal(0, Count(bmp, ink, 0, 0, 10, 140));
            Assert.True(Count(bmp, ink, 1, 15, 10, 140) > 100, "values");
            // Seven ticks, each 3 pixels wide over x = 17 to 19, give 21 pixels; any value text
            // that reached these columns would add more.
            Assert.Equal(7 * 3, Count(bmp, ink, 17, 19, 10, 140));
            // The plot is 160 x 110 at (20, 20): no column of the curve stands above the highest sample drawn in it.
            for (int x = 22; x < 178; x++)
            {
                // high is the largest count among the samples whose mapped column, 20 + 160 × (λ −
                // 1.5) / 0.7, lies within 1.5 pixels of the centre of pixel x.
                double high = Enumerable.Range(0, Wl.Length).Where(i => Math.Abs(20 + 160 * (Wl[i] - 1.5) / 0.7 - x - 0.5) <= 1.5).Max(i => counts[i]);
                // This is the first dark row from 21 to 128; FirstOrDefault returns 0 when the
                // column has no ink.
                int top = Enumerable.Range(21, 108).FirstOrDefault(y => Dark(bmp.GetPixel(x, y)));
                // The curve may rise no higher than 19 + 110 × (1 − high / 3000), which leaves one
                // pixel of slack. For example, high = 1500 allows row 74 and below.
                Assert.True(top == 0 || top >= 19 + 110 * (1 - high / 3000), "column " + x);
            }
        }

        /// <summary>
        /// Analysed smooths once with a 5-point moving average, searches peaks at sensitivity 80,
        /// adds a background line and stores the settings on the item.
        /// </summary>
        private static DataST Analysed(string root)
        {
            DataST st = Spectra.Open(root);
            STProcessProp process = new STProcessProp();
            WaveFormTypeProcessProp waveform = process.WaveFormProcess;
            waveform.Smoothing = true;
            waveform.Mode = SmoothingMethod.Moving;
            waveform.Points = 5;
            waveform.Counts = 1;
            process.PeakSearch.PeakSearchRange = true;
            process.PeakSearch.PeakSearchSensitivity = 80;
            st.ProcessWaveform(process);
            string[] names = { "Mn Ka", "Fe Ka", "Fe Kb" };
            foreach (PeakInfoProp peak in st.PeakSearch(process))
            {
                // PeakInfo.Count is read before Add, so the names go 0, 1, 2 in the order the
                // peaks are returned; the search must find no more than three peaks.
                peak.PeakName = names[process.PeakInfo.Count];
                process.PeakInfo.Add(peak);
                // One PeakPosProp is kept for each peak, in step with PeakInfo.
                process.Peakpos.Add(new PeakPosProp());
            }

            // The background runs from (2.2 Å, 500) to (1.5 Å, 300); Lines checks the baseline on
            // that line.
            process.Baseline = waveform.RemoveBckGrnd = process.PeakInfoCalc.AnalyticalLine = true;
            waveform.WaveLenBGPlus = 2.2;
            waveform.IntensityBGPlus = 500;
            waveform.WaveLenBGMinus = 1.5;
            waveform.IntensityBGMinus = 300;
            process.SpectrumDisp.StrtWL = st.StartWL = 2.2;
            process.SpectrumDisp.EndWL = st.EndWL = 1.5;
            process.SpectrumDisp.MaxIntensity = st.MaxIntensity = Full;
            process.WaveformType = WaveTypes.Smoothed;
            st.SetSTProcessProp(process);
            ((STDataProcProp)st.DataProp).Spectrum.SpectrumLineColor = Color.Red;
            return st;
        }

        // Baseline through (2.2 Å, 500) and (1.5 Å, 300); analytical line up inside the Fe Ka peak.
        private static void Lines(Bitmap b)
        {
            // At 1.8 Å the baseline is 300 + 200 × 0.3 / 0.7 ≈ 385.7 counts, which is column 360
            // and row 385 of Plot.
            int x = Col(Plot, 1.8, 1.5, 2.2), y = Row(Plot, 300 + 200 * 0.3 / 0.7), fe = Col(Plot, FeKa, 1.5, 2.2);
            Assert.True(Count(b, Blue, x - 1, x + 1, y - 2, y + 2) > 0, "baseline");
            Assert.True(Count(b, Blue, fe - 3, fe + 3, Row(Plot, 1500), Row(Plot, 500)) > 50, "analytical line");
        }

        /// <summary>
        /// Axis values are dark text left of the plot and in the 20 rows below it.
        /// </summary>
        private static void Values(Bitmap b, Rectangle area) => Assert.True(Count(b, Dark, 0, area.Left - 6, area.Top, area.Bottom) > 30 && Count(b, Dark, area.Left, area.Right, area.Bottom + 6, area.Bottom + 25) > 30, "axis values");

        private static void Check(DataST st, Action<DrawParams> set, int x, int y) => At(x, y, First(Image(st, set), Red, Plot));

        private static void At(int x, int y, Point p)
        {
            Assert.InRange(p.X, x - 2, x + 2);
            Assert.InRange(p.Y, y - 2, y + 2);
        }

        private static DrawParams Params()
        {
            DrawParams p = new DrawParams { XMin = 1.5, XMax = 2.2, YMax = Full, LineColor = Color.Red };
            p.Coord.X = Plot.X;
            p.Coord.Y = Plot.Y;
            p.Coord.Width = Plot.Width;
            p.Coord.Height = Plot.Height;
            return p;
        }

        private static Bitmap Drawn(DataST st)
        {
            Bitmap b = new Bitmap(800, 500);
            st.Draw(Graphics.FromImage(b), 800, 500);
            return b;
        }

        private static Bitmap Image(DataST st, Action<DrawParams> set, ViewType? view = null)
        {
            DrawParams p = Params();
            set(p);
            p.ViewType = view ?? p.ViewType;
            // When a view is given, MakeSpecificImage draws it with the item's own STProcess.
            MemoryStream png = view == null ? st.MakeImage(800, 500, p) : st.MakeSpecificImage(800, 500, p, ((STDataProcProp)st.DataProp).STProcess);
            return new Bitmap(png);
        }

        // Draw(g, w, h) centres its plot: the black frame left of and above the centre fixes it.
        private static Rectangle Frame(Bitmap b)
        {
            // The scans stop at the first black pixel out from the centre, or at 0 if there is
            // none; the right and bottom edges mirror the left and top.
            int left = b.Width / 2, top = b.Height / 2;
            while (left > 0 && !Is(Color.Black)(b.GetPixel(left, b.Height / 2))) left--;
            while (top > 0 && !Is(Color.Black)(b.GetPixel(b.Width / 2, top))) top--;
            return Rectangle.FromLTRB(left, top, b.Width - left, b.Height - top);
        }

        /// <summary>
        /// The scan runs row by row from the top, so it returns the highest match, leftmost on its
        /// row, or (-1, -1) if nothing matches.
        /// </summary>
        private static Point First(Bitmap b, Func<Color, bool> match, Rectangle area)
        {
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (match(b.GetPixel(x, y))) return new Point(x, y);
            return new Point(-1, -1);
        }

        /// <summary>
        /// Both ranges are inclusive, and x0 is clamped at 0.
        /// </summary>
        internal static int Count(Bitmap b, Func<Color, bool> match, int x0, int x1, int y0, int y1)
        {
            int n = 0;
            for (int y = y0; y <= y1; y++)
                for (int x = Math.Max(0, x0); x <= x1; x++)
                    if (match(b.GetPixel(x, y))) n++;
            return n;
        }

        /// <summary>
        /// For example, Fe Ka on Plot gives 60 + 0.4373 / 0.7 × 700 ≈ 497.3, so column 497.
        /// </summary>
        private static int Col(Rectangle area, double v, double left, double right) => (int)Math.Round(area.X + (v - left) / (right - left) * area.Width);

        /// <summary>
        /// For example, 1250 counts on Plot gives 450 − 1250 / 2500 × 420 = 240.
        /// </summary>
        private static int Row(Rectangle area, double v) => (int)Math.Round(area.Bottom - v / Full * area.Height);

        private static Func<Color, bool> Is(Color want) => c => c.ToArgb() == want.ToArgb();

        /// <summary>
        /// A pixel counts as red when its alpha is above 100 and red exceeds both green and blue by
        /// more than 60, so faint antialiased edges do not match.
        /// </summary>
        internal static bool Red(Color c) => c.A > 100 && c.R - c.G > 60 && c.R - c.B > 60;

        internal static bool Blue(Color c) => c.A > 100 && c.B - c.R > 60 && c.B - c.G > 60;

        internal static bool Green(Color c) => c.A > 100 && c.G - c.R > 60 && c.G - c.B > 60;

        /// <summary>
        /// Dark needs all three channels below 90, which picks out black text and the frame but not
        /// the coloured curves.
        /// </summary>
        internal static bool Dark(Color c) => c.A > 100 && c.R < 90 && c.G < 90 && c.B < 90;
    }
}
