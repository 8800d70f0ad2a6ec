/*
 * Builds spectra with the Spectra helpers and drives DataSTList and DataSTListPeakComp through
 * multi-display, fitting, calculation, report and composition work. Pictures are checked by
 * counting pixels of a colour inside chosen rectangles, numbers by comparing them with values
 * derived from how the spectra were made. Most tests put data made by Made into a fresh list. Each
 * runs the list's calculation step before the image or save method that shows its result. Saved
 * results are reopened with DataST.OpenDataFiles from Group\Sample\Subset under the test root.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    /// <summary>The data lists: multi-display, list settings, curve fitting, spectrum calculation, reports, peak composition.</summary>
    [Collection(Spectra.SharedState)]
    public class ListTests
    {
        /// <summary>
        /// The default grid of the made spectra, shared by most tests.
        /// </summary>
        private static readonly double[] Wl = Spectra.Wavelengths();
        /// <summary>
        /// A 300-point grid over the 2.0 to 1.88 Å window that Fit displays, used for the two-peak
        /// spectra.
        /// </summary>
        private static readonly double[] Near = Spectra.Wavelengths(300, 2.0, 1.88);

        [Fact]
        public void MultiDisplayDrawsEachViewInOneOrTwoPanes()
        {
            string root = Spectra.NewRoot();
            DataSTList list = new DataSTList();
            STMultiDisplaySettingProp set = new STMultiDisplaySettingProp();
            MultiDisplaySettingsProp left = set.MultiDisplayPropLeft;
            Color[] colours = { Color.Red, Color.Blue, Color.Green };
            for (int i = 0; i < 3; i++)
            {
                // Factors 1, 0.7 and 0.4 give three scaled copies of the made spectrum, with full
                // scales 2600, 1820 and 1040.
                double f = 1 - 0.3 * i;
                DataST st = Made(root, "s" + i, Spectra.Counts(Wl).Select(c => c * f).ToArray(), Wl, 2600 * f);
                DataSTList own = (DataSTList)st.DataFile.DataList;
                // OnMeasureEnd fills the data's own list settings. Their first spectrum entry is
                // cloned as a display template for both panes.
                own.OnMeasureEnd(st.DataFile);
                list.AddData(st);
                foreach (MultiDisplaySettingsProp pane in new[] { left, set.MultiDisplayPropRight })
                {
                    // Each pane gets its own clone pointing at list index i in its own colour, so
                    // pixel counts can tell the three curves apart.
                    SpectrumDispProp entry = (SpectrumDispProp)PropsBase.Clone(((STDataListProp)own.DataListProp).MultiDispSettings.SpectrumDisp[0]);
                    entry.dataIndex = i;
                    entry.SpectrumLineColor = colours[i];
                    pane.SpectrumDisp.Add(entry);
                }
            }

            foreach (MultiDisplaySettingsProp pane in new[] { left, set.MultiDisplayPropRight })
            {
                pane.FontName = "Arial";
                pane.DefaultFontHeight = 10;
                pane.MaxWL = 2.2;
                pane.MinWL = 1.5;
                pane.MaxIntensity = 2600;
                pane.GraphDisplay.AxisColor = Color.Black;
            }

            left.AnalysisParamProp.SinglePane = true;
            // Each tuple is display type, 3D, scale mode and common X axis. The six views are
            // overlap in the three scale modes, overlap in 3D, and tile without and with a common
            // X axis.
            var views = new[] { (WaveDisplayType.Overlap, false, MultiDisplayScales.singleScale, false), (WaveDisplayType.Overlap, false, MultiDisplayScales.multiScale, false), (WaveDisplayType.Overlap, false, MultiDisplayScales.standardScale, false), (WaveDisplayType.Overlap, true, MultiDisplayScales.singleScale, false), (WaveDisplayType.Tile, false, MultiDisplayScales.singleScale, false), (WaveDisplayType.Tile, false, MultiDisplayScales.singleScale, true) };
            foreach (var (type, threeD, scale, commonX) in views)
            {
                left.MultiDisplay.Type = type;
                left.MultiDisplay.ThreeD = threeD;
                left.MultiDisplay.MultiScale = scale;
                left.MultiDisplay.CommonXAxis = commonX;
                using (Bitmap b = new Bitmap(list.MakeImage(800, 500, set)))
                {
                    string view = type + " " + scale + (threeD ? " 3D" : string.Empty) + (commonX ? " common X" : string.Empty);
                    // Whatever the view, the red first curve must cover more than 300 pixels of
                    // the 800×500 image.
                    Assert.True(DrawTests.Count(b, DrawTests.Red, 0, 799, 0, 499) > 300, view);
                    // Standard scale lays the three scaled copies on one another, the first on top.
                    Assert.True(scale == MultiDisplayScales.standardScale || (DrawTests.Count(b, DrawTests.Blue, 0, 799, 0, 499) > 300 && DrawTests.Count(b, DrawTests.Green, 0, 799, 0, 499) > 300), view);
                    // The wavelength values under the axis, left of the unit label.
                    Assert.True(DrawTests.Count(b, DrawTests.Dark, 20, 350, 440, 462) > 20, view + " wavelength values");
                }
            }

            // 3D overlap is drawn again with the X unit in nm.
            left.MultiDisplay.Type = WaveDisplayType.Overlap;
            left.MultiDisplay.MultiScale = MultiDisplayScales.singleScale;
            left.MultiDisplay.ThreeD = true;
            left.CommonSetting.UnitX = WavelengthUnit.nm;
            using (Bitmap b = new Bitmap(list.MakeImage(800, 500, set)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Red, 0, 799, 0, 499) > 300, "3D in nm");
            }

            left.MultiDisplay.ThreeD = false;
            left.CommonSetting.UnitX = WavelengthUnit.Å;
            // With PaneMode off, both halves of a 1000-pixel-wide image must show red, so both
            // pane settings are drawn side by side.
            set.MultiDisplayPropRight.MultiDisplay.Type = WaveDisplayType.Tile;
            set.PaneMode = false;
            using (Bitmap b = new Bitmap(list.MakeImage(1000, 500, set)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Red, 0, 499, 0, 499) > 300 && DrawTests.Count(b, DrawTests.Red, 500, 999, 0, 499) > 300);
            }

            set.PaneMode = true;
            // Turns on the data name, condition and option text and a FWHM column in the analysis
            // table. Three rows, one per spectrum, should give dark text in the top strip, at the
            // right and in the lower left.
            left.Type = true;
            left.MultiDisplay.Cond = true;
            left.OptionInfoMaxLength = 200;
            left.OptionDisplay1.SampleName = "Sample: S";
            left.OptionDisplay1.FileName = "File: s0";
            left.AnalysisParamProp.PeakWidth = true;
            left.AnalysisParamHeader.PeakWidthHeader = "FWHM";
            for (int i = 0; i < 3; i++)
                left.AnalysisParams.Add(new AnalysisProp { SpectralName = "Fe Ka s" + i, peakWidth = 0.0118 });
            using (Bitmap b = new Bitmap(list.MakeImage(900, 600, set)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Dark, 0, 899, 0, 20) > 20, "data name");
                Assert.True(DrawTests.Count(b, DrawTests.Dark, 680, 860, 40, 200) > 50, "option information");
                Assert.True(DrawTests.Count(b, DrawTests.Dark, 60, 300, 440, 560) > 800, "analysis parameters");
            }

            // Merge mode has rows for one grid of spectra: the rows past it are not drawn.
            left.MultiDisplay.Type = WaveDisplayType.Merge;
            left.MultiDisplay.Horz = 1;
            left.MultiDisplay.Vert = 1;
            List<int> ink = new List<int>();
            // Draws once with three entries and once with one. Equal dark pixel totals show that
            // entries beyond the 1×1 merge grid add nothing.
            foreach (int shown in new[] { 3, 1 })
            {
                // Removing the entry at index shown each time trims the list from the end until
                // shown entries remain.
                while (left.SpectrumDisp.Count > shown)
                    left.SpectrumDisp.Remove(left.SpectrumDisp[shown]);
                using (Bitmap b = new Bitmap(list.MakeImage(900, 600, set)))
                    ink.Add(DrawTests.Count(b, DrawTests.Dark, 0, 899, 0, 599));
            }

            Assert.Equal(ink[1], ink[0]);

            // The calculation picture drawn after a multi-display picture has a font of its own.
            SpectralCalcProp calc = Calc(CalculationTypes.Plus);
            // The calculation must succeed first; MakeCalcImage then draws its green result curve.
            Assert.True(list.SpectralCalculation(calc));
            using (Bitmap b = new Bitmap(list.MakeCalcImage(800, 700, calc)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Green, 0, 799, 0, 699) > 200, "calculation result");
            }
        }

        [Fact]
        public void OverlapLegendPositionIsKeptOnTheSpectrumShown()
        {
            string root = Spectra.NewRoot();
            DataSTList list = new DataSTList();
            DataST[] data = { Made(root, "s0", Spectra.Counts(Wl), Wl, 2600), Made(root, "s1", Spectra.Counts(Wl), Wl, 2600) };
            STMultiDisplaySettingProp set = new STMultiDisplaySettingProp();
            MultiDisplaySettingsProp pane = set.MultiDisplayPropLeft;
            DataSTList own = (DataSTList)data[1].DataFile.DataList;
            own.OnMeasureEnd(data[1].DataFile);
            SpectrumDispProp entry = (SpectrumDispProp)PropsBase.Clone(((STDataListProp)own.DataListProp).MultiDispSettings.SpectrumDisp[0]);
            entry.dataIndex = 1;
            pane.SpectrumDisp.Add(entry);
            list.AddData(data[0]);
            list.AddData(data[1]);
            pane.FontName = "Arial";
            pane.DefaultFontHeight = 10;
            pane.MaxWL = 2.2;
            pane.MinWL = 1.5;
            pane.MaxIntensity = 2600;
            pane.AnalysisParamProp.SinglePane = true;
            // The note label positions of both data. LabelWidth is reset to 0 before each draw, so
            // a positive width proves the label was laid out again in that scale mode.
            PeakPosProp[] legend = data.Select(st => ((STDataProcProp)st.DataProp).STProcess.DrawNoteLablePos).ToArray();
            foreach (MultiDisplayScales scale in new[] { MultiDisplayScales.singleScale, MultiDisplayScales.multiScale, MultiDisplayScales.standardScale })
            {
                legend[1].LabelWidth = 0;
                pane.MultiDisplay.MultiScale = scale;
                list.MakeImage(800, 500, set).Dispose();
                // Only data 1 has a display entry in the pane, so only its label gets a width, and
                // data 0's stays 0.
                Assert.True(legend[1].LabelWidth > 0, scale.ToString());
                Assert.Equal(0, legend[0].LabelWidth);
            }
        }

        [Fact]
        public void SingleScaleInCpsDrawsEveryCurveAgainstTheOneScale()
        {
            string root = Spectra.NewRoot();
            DataST slow = FourSeconds(root, "slow");
            DataST fast = Made(root, "fast", Spectra.Counts(Wl), Wl, 2600);
            DataSTList list = new DataSTList();
            STMultiDisplaySettingProp set = new STMultiDisplaySettingProp();
            MultiDisplaySettingsProp pane = set.MultiDisplayPropLeft;
            foreach (DataST st in new[] { fast, slow })
            {
                DataSTList own = (DataSTList)st.DataFile.DataList;
                own.OnMeasureEnd(st.DataFile);
                SpectrumDispProp entry = (SpectrumDispProp)PropsBase.Clone(((STDataListProp)own.DataListProp).MultiDispSettings.SpectrumDisp[0]);
                // dataIndex is read before AddData, so fast gets index 0 and slow gets index 1.
                entry.dataIndex = list.Count;
                entry.SpectrumLineColor = st == fast ? Color.Blue : Color.Red;
                pane.SpectrumDisp.Add(entry);
                list.AddData(st);
            }

            pane.FontName = "Arial";
            pane.DefaultFontHeight = 10;
            pane.GraphDisplay.AxisColor = Color.Black;
            pane.MaxWL = 2.2;
            pane.MinWL = 1.5;
            pane.MaxIntensity = 2600;
            pane.AnalysisParamProp.SinglePane = true;
            pane.MultiDisplay.MultiScale = MultiDisplayScales.singleScale;
            // The Y unit is set to counts per second, which is what the expected heights in the
            // comment below are read in.
            pane.CommonSetting.UnitY = IntensityType.CPS;
            using (Bitmap b = new Bitmap(list.MakeImage(800, 500, set)))
            {
                // On the 2600 cps scale the 1 s spectrum's Fe Ka (about 2475 cps) reaches the top third;
                // the 4 s one, about 4950 counts, stands at about 1240 cps below it (the legend is right of x = 690).
                Assert.True(DrawTests.Count(b, DrawTests.Blue, 0, 690, 0, 180) > 5, "1 s spectrum");
                // No red pixel of the 4 s spectrum reaches the top 180 rows left of the legend.
                Assert.Equal(0, DrawTests.Count(b, DrawTests.Red, 0, 690, 0, 180));
            }
        }

        [Fact]
        public void ListSettingsAreKeptThroughCloseOpenAndSerialization()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            DataSTList list = (DataSTList)st.DataFile.DataList;
            // OnMeasureEnd creates the single display entry that is checked and changed below.
            list.OnMeasureEnd(st.DataFile);
            SpectrumDispProp entry = ((STDataListProp)list.DataListProp).MultiDispSettings.SpectrumDisp.Single();
            Assert.Equal(("Fe Ka spec", "Fe Ka", 2, "LIF", true), (entry.DataName, entry.PeakName, entry.Channel, entry.CrystalName, entry.Multi));
            // The note is changed in memory before Close; the reopened file must carry it.
            entry.Note = "changed";
            st.DataFile.Close();

            DataFile file = DataST.OpenDataFiles(DataST.GetDataFiles(new[] { st.DataFile.FilePath }))[0].DataFile;
            MultiDisplaySettingsProp back = ((STDataListProp)file.DataList.DataListProp).MultiDispSettings;
            Assert.Equal("changed", back.SpectrumDisp[0].Note);
            // The reopened entry points at the path the file was opened from, and freshly loaded
            // settings are not dirty.
            Assert.Equal(file.FilePath, back.SpectrumDisp[0].SpectrumFileName);
            Assert.False(back.Dirty);

            // A BinaryFormatter round trip must keep the note, so the list and its settings have
            // to be serializable.
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, file.DataList);
                stream.Position = 0;
                DataSTList copy = (DataSTList)formatter.Deserialize(stream);
                Assert.Equal("changed", ((STDataListProp)copy.DataListProp).MultiDispSettings.SpectrumDisp[0].Note);
            }
        }

        [Theory]
        [InlineData("Gauss")]
        [InlineData("Lorentz")]
        [InlineData("PseudoVoigt")]
        public void CurveFittingSeparatesTwoOverlappingPeaks(string type)
        {
            string root = Spectra.NewRoot();
            // Two overlapping peaks on the Near grid, shown with a full scale of 2200.
            DataST st = Made(root, "two", Two(type == "Lorentz"), Near, 2200);
            DataSTList list = new DataSTList();
            list.AddData(st);
            // Fit starts the peaks at 1.928 and 1.953 Å, 1500 high and 0.015 wide, so the fit has
            // to move all three values.
            CurveProp fit = Fit(type);
            // CalcWaveForm prepares the profile, removing the flat 50-count background, before
            // CalcCurveFit runs on it.
            list.CalcWaveForm(fit);
            Assert.True(list.CalcCurveFit(fit));
            PropsList<SeperationPeakProp> peaks = list.GetCurveInfo();
            for (int i = 0; i < 2; i++)
            {
                // Both shapes in Two fall to half height one half-width of 0.005887 from the
                // centre, so FWHM = 2 × 0.005887 ≈ 0.01177 Å. Heights are about 2000 and 1000.
                Assert.Equal(1.93 + 0.02 * i, peaks[i].CurveCentre, 4);
                Assert.Equal(0.01177, peaks[i].CurveHM, 4);
                Assert.InRange(peaks[i].CurveHigh, 1990.0 / (i + 1), 2010.0 / (i + 1));
                // The fitted values are copied back into the fit settings that the picture and the
                // peak save read.
                peaks[i].CopyTo(fit.SeperationPk[i]);
            }

            // With one shape and equal widths, the areas go as the heights 2000:1000, giving
            // shares of 66.67 and 33.33 %.
            Assert.Equal(new[] { 66.67, 33.33 }, peaks.Select(p => Math.Round(p.CurveAreaInt, 2)));
            using (Bitmap b = new Bitmap(list.MakeFittingImage(800, 600, fit)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Blue, 0, 799, 0, 599) > 100, "first separated peak");
            }

            // One handle rectangle per peak for its centre and its left and right half-maximum
            // points.
            List<Rectangle> centre = list.GetHandleCentre(), lhm = list.GetHandleLHM(), rhm = list.GetHandleRHM();
            Assert.Equal(2, centre.Count);
            Assert.True(centre[0].X < centre[1].X && centre[0].Y < centre[1].Y, "the higher, shorter-wavelength peak is left");
            Assert.True(lhm[0].X < centre[0].X && centre[0].X < rhm[0].X);

            fit.CurveSavePath = "sep.dat";
            // PeakSave writes each separated peak to its own file, named from CurveSavePath with
            // #n added. sep#2.dat holds the second peak, about 1000 counts high.
            list.PeakSave(fit);
            DataST second = DataST.OpenDataFiles(DataST.GetDataFiles(new[] { root + "\\Group\\Sample\\Subset\\sep#2.dat" }))[0];
            Assert.InRange(second.GetIntensityArray(WaveformType.Raw, "").Max(), 990, 1000);
        }

        [Fact]
        public void CurveFittingConvergesOnANoiseFreeProfile()
        {
            // Mn Ka and Cr Kb on a background of 40 (1.6 Å) to 90 counts (2.4 Å), which the fit removes exactly.
            double[] wl = Spectra.Wavelengths(401, 2.4, 1.6);
            Func<double, double> background = x => 40 + 50 * (x - 1.6) / 0.8;
            // Rows hold centre in Å, height and FWHM. The fit is given starts for only the first
            // two rows.
            double[,] made = { { 2.1018, 1500, 0.0118 }, { 2.0848, 600, 0.0115 }, { 1.7566, 400, 0.0112 } };
            // Gaussians written by FWHM: exp(-4 ln2 ((x - c)/w)²) equals 0.5 at x = c ± w/2.
            double[] counts = wl.Select(x => background(x) + Enumerable.Range(0, 3).Sum(p => made[p, 1] * Math.Exp(-4 * Math.Log(2) * Math.Pow((x - made[p, 0]) / made[p, 2], 2)))).ToArray();
            DataSTList list = new DataSTList();
            list.AddData(Made(Spectra.NewRoot(), "clean", counts, wl, 1700));
            CurveProp fit = Fit("Gauss");
            // The background points move to 2.135 and 2.05 Å and take the exact linear background
            // there, e.g. 40 + 50 × 0.535/0.8 ≈ 73.44 at 2.135 Å.
            fit.CurvWaveFormProcess.WaveLenBGPlus = 2.135;
            fit.CurvWaveFormProcess.WaveLenBGMinus = 2.05;
            fit.CurvWaveFormProcess.IntensityBGPlus = background(2.135);
            fit.CurvWaveFormProcess.IntensityBGMinus = background(2.05);
            for (int p = 0; p < 2; p++)
            {
                // Starts are off by +0.002 Å in centre, 75 % in height and 125 % in width, e.g.
                // 2.1038, 1125 and 0.01475 for the first peak.
                SeperationPeakProp start = fit.SeperationPk[p];
                (start.CurveCentre, start.CurveHigh, start.CurveHM) = (made[p, 0] + 0.002, made[p, 1] * 0.75, made[p, 2] * 1.25);
                // A symmetric start: each side gets half the FWHM.
                start.CurveLHM = start.CurveRHM = start.CurveHM / 2;
            }

            list.CalcWaveForm(fit);
            Assert.True(list.CalcCurveFit(fit));
            for (int p = 0; p < 2; p++)
            {
                SeperationPeakProp peak = list.GetCurveInfo()[p];
                // The fit must recover each made value to the rounding shown: 4 decimals for
                // centre and width, 1 for height.
                Assert.Equal((made[p, 0], made[p, 1], made[p, 2]), (Math.Round(peak.CurveCentre, 4), Math.Round(peak.CurveHigh, 1), Math.Round(peak.CurveHM, 4)));
            }
        }

        [Fact]
        public void HiddenPeaksLeaveTheAreaPercentagesAndNoPeaksNoFit()
        {
            DataSTList list = new DataSTList();
            list.AddData(Made(Spectra.NewRoot(), "two", Two(false), Near, 2200));
            CurveProp fit = Fit("Gauss");
            list.CalcWaveForm(fit);
            list.CalcCurveFit(fit);
            // Index 3 is the last of the four curve entries Fit adds, the green one. Refitting
            // with it closed must still succeed and gives the area split checked next.
            fit.CurveInfo[3].CurveOpen = false;
            Assert.True(list.ReCalcCurveFit(fit));
            Assert.Equal(new[] { 100.0, 0.0 }, list.GetCurveInfo().Select(p => p.CurveAreaInt));
            // With no separation peaks left, both the refit and a new fit return false.
            fit.SeperationPk.Clear();
            Assert.False(list.ReCalcCurveFit(fit));
            Assert.False(list.CalcCurveFit(fit));
        }

        [Fact]
        public void SpectrumCalculationCombinesSpectraInCountsAndCps()
        {
            string root = Spectra.NewRoot();
            DataST p1 = FourSeconds(root, "p1");
            DataST p2 = Made(root, "p2", Spectra.Counts(Wl), Wl, 2600);
            Assert.Equal(4, p1.DwellTime());
            DataSTList list = new DataSTList();
            list.AddData(p1);
            list.AddData(p2);
            // c is the made count at index 150. p1 holds 2c there (two integrations) and p2 holds
            // c.
            double c = Spectra.Counts(Wl)[150];
            SpectralCalcProp calc = Calc(CalculationTypes.Plus);
            // In counts: plus gives 2c + c = 3c, minus gives 2c − c = c, division gives 2c / c =
            // 2, and the default user expression (P1 − P2) × 2 gives 2c.
            var expected = new[] { (CalculationTypes.Plus, "counts", 3 * c), (CalculationTypes.Plus, "cps", 6 * c), (CalculationTypes.Minus, "counts", c), (CalculationTypes.Division, "counts", 2), (CalculationTypes.User, "counts", 2 * c) };
            foreach (var (mode, unit, value) in expected)
            {
                calc.CalcMode = mode;
                calc.AxisUnit = unit;
                Assert.True(list.SpectralCalculation(calc), mode + " " + unit);
                Assert.Equal(value, list.CalcIntensity[150], 6);
                // Every mode keeps the inputs' wavelength grid.
                Assert.Equal(Wl, list.CalcWavelength);
            }

            using (Bitmap b = new Bitmap(list.MakeCalcImage(800, 700, calc)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Green, 0, 799, 470, 699) > 200, "the result below the two spectra");
            }

            calc.SepctrumPath = "calc.dat";
            list.SaveSpectrumCalculation(calc);
            DataST saved = DataST.OpenDataFiles(DataST.GetDataFiles(new[] { root + "\\Group\\Sample\\Subset\\calc.dat" }))[0];
            Assert.Equal(list.CalcIntensity, saved.GetIntensityArray(WaveformType.Raw, ""));
            // p2's range is zeroed before ApplyChanges(1). Afterwards p2, list index 1, holds the
            // result with a 4 s dwell and the 2.2 to 1.5 Å range.
            p2.StartWL = p2.EndWL = 0;
            list.ApplyChanges(1);
            Assert.Equal(list.CalcIntensity, p2.GetIntensityArray(WaveformType.Raw, ""));
            Assert.Equal((4.0, 2.2, 1.5), (p2.DwellTime(), p2.StartWL, p2.EndWL));
            // Its full scale is raised at least to the result's maximum.
            Assert.True(p2.MaxIntensity >= list.CalcIntensity.Max());
        }

        [Fact]
        public void SpectrumCalculationPictureGivesEachShownGraphTheNextBand()
        {
            string root = Spectra.NewRoot();
            DataSTList list = new DataSTList();
            list.AddData(Made(root, "p1", Spectra.Counts(Wl), Wl, 2600));
            list.AddData(Made(root, "p2", Spectra.Counts(Wl), Wl, 2600));
            SpectralCalcProp calc = Calc(CalculationTypes.Plus);
            // P1 is switched off for display, so only P2 and the result are drawn.
            calc.SpectrumData[0].DisplayItem = false;
            Assert.True(list.SpectralCalculation(calc));
            using (Bitmap b = new Bitmap(list.MakeCalcImage(800, 700, calc)))
            {
                // P1 hidden: P2 takes the upper band and the result the lower one.
                Assert.True(DrawTests.Count(b, DrawTests.Blue, 0, 799, 0, 340) > 200, "P2 in the upper band");
                // No blue P2 pixel below row 360, so P2 does not fall into the lower band.
                Assert.Equal(0, DrawTests.Count(b, DrawTests.Blue, 0, 799, 360, 699));
            }
        }

        [Fact]
        public void SpectrumCalculationRefusesExpressionsItCannotBindOrEvaluate()
        {
            string root = Spectra.NewRoot();
            DataSTList list = new DataSTList();
            list.AddData(Made(root, "p1", Spectra.Counts(Wl), Wl, 2600));
            // p2 is all zeros, so p2 − p1 is the negated made spectrum and any division by p2
            // divides by zero.
            list.AddData(Made(root, "p2", new double[Wl.Length], Wl, 2600));
            SpectralCalcProp calc = Calc(CalculationTypes.User);
            // An empty expression, references to P3 with only two data, and a dangling operator
            // each make SpectralCalculation return false.
            foreach (string bad in new[] { string.Empty, "P1 + P2 + P3", "P1 + P3", "P1 + * P2" })
            {
                calc.UserDefinedRE = bad;
                Assert.False(list.SpectralCalculation(calc), bad);
            }

            // Lower-case data names are accepted.
            calc.UserDefinedRE = "p2 - p1";
            Assert.True(list.SpectralCalculation(calc));
            Assert.Equal(-Spectra.Counts(Wl)[0], list.CalcIntensity[0], 6);
            // With NegativeValue set, every point of the non-positive difference reads 0.
            calc.NegativeValue = true;
            Assert.True(list.SpectralCalculation(calc));
            Assert.All(list.CalcIntensity, v => Assert.Equal(0, v));
            calc.CalcMode = CalculationTypes.Division;
            Assert.False(list.SpectralCalculation(calc), "zero divisor");
            // Without a P2 entry in SpectrumData, the expression's P2 cannot be bound and the
            // plain sum fails.
            calc.SpectrumData.Remove(calc.SpectrumData[1]);
            calc.CalcMode = CalculationTypes.Plus;
            Assert.False(list.SpectralCalculation(calc), "P2 has no spectrum entry");
            // CheckException judges an expression on its own: true for a well-formed one, false
            // for a broken one.
            Assert.True(list.CheckException("(P1 + P2) / 2"));
            Assert.False(list.CheckException("P1 + * ("));
        }

        [Fact]
        public void ReportSpectrumPictureShowsTheCurve()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            // The report picture draws with the range and full scale that Made would have set,
            // given here by hand.
            st.StartWL = 2.2;
            st.EndWL = 1.5;
            st.MaxIntensity = 2600;
            using (Bitmap b = new Bitmap(((DataSTList)st.DataFile.DataList).MakeImage(Report(ReportDataType.Graphic), 600, 400)))
            {
                Assert.True(DrawTests.Count(b, c => c.B > 150 && c.R < 100 && c.G < 100, 0, 599, 0, 399) > 300, "the spectrum's curve is drawn");
            }
        }

        [Fact]
        public void ReportOffersTheSpectrumItsSynthesisSeparationAndTables()
        {
            DataST st = Made(Spectra.NewRoot(), "spec", Spectra.Counts(Wl), Wl, 2600);
            DataSTList list = (DataSTList)st.DataFile.DataList;
            STDataProcProp props = (STDataProcProp)st.DataProp;
            // Of the two composition entries, only the open one gives a row in the synthesis
            // table, so the table has a header and one line along its second index.
            props.PeakComp.SpectrumInfo.Add(new SpectrumInfoProp { Open = true, FileName = "spec", FilePath = st.DataFile.FilePath, Coeff = "1", GraphColor = Color.Red });
            props.PeakComp.SpectrumInfo.Add(new SpectrumInfoProp { Open = false, FileName = "hidden", Coeff = "9" });
            CurveProp fit = props.CurveFitting;
            // Curve entries named Spectrum, Fit and Fe, with Fe in blue, plus one Gauss peak at
            // the Fe Ka position.
            foreach (string name in new[] { "Spectrum", "Fit", "Fe" })
                fit.CurveInfo.Add(new SpectrumCurveInfoProp { CurveOpen = true, CurvePath = name, CurveColor = name == "Fe" ? Color.Blue : Color.Black });
            fit.SeperationPk.Add(new SeperationPeakProp { CurveTypeName = "Gauss", CurveCentre = 1.9373, CurveHigh = 2400, CurveHM = 0.01177, CurveName = "Fe" });

            // A peak named Fe Ka turns the one available report type into a filter on element Fe
            // and X-ray Ka, with both synthesis and separation drawing on.
            props.STProcess.PeakInfo.Add(new PeakInfoProp { PeakName = "Fe Ka", PeakWL = 1.9373, PkIntensity = 2400 });
            ReportDataTypeST graphic = Report(ReportDataType.Graphic);
            ReportDataTypeST type = (ReportDataTypeST)list.GetAvailableTypes(graphic).Single();
            Assert.Equal((ReportDataTypeST.FilterTypes.Element, Element.Fe, (XRayType?)XRayType.Ka, true, true), (type.Filter, type.FilterElement, type.FilterXRayType, type.GraphicDrawSeparation, type.GraphicDrawSynthesis));
            Assert.True(list.MatchesType(type));
            using (Bitmap b = new Bitmap(list.MakeImage(type, 800, 500)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Red, 0, 799, 0, 499) > 300, "synthesis shows the spectrum");
            }

            // Drawing again must not add another peak entry; PkPeakInfo still has one.
            list.MakeImage(type, 800, 500).Dispose();
            Assert.Single(props.PeakComp.PkPeakInfo);
            type.GraphicDrawSynthesis = false;
            using (Bitmap b = new Bitmap(list.MakeImage(type, 800, 500)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Blue, 0, 799, 0, 499) > 100, "separation shows the fitted peak");
            }

            list.MakeImage(type, 800, 500).Dispose();
            Assert.Single(fit.CurvePeakInfo);

            string[,] text;
            ReportGridCellFormat[,] format;
            Assert.True(list.GetText(Report(ReportDataType.Table, CommentType.PeakSynthesis), out text, out format));
            Assert.Equal(new[] { "spec", "1" }, new[] { text[0, 1], text[1, 1] });
            Assert.Equal(2, text.GetLength(1));
            Assert.True(list.GetText(Report(ReportDataType.Table, CommentType.CurveFitting), out text, out format));
            // The curve fitting row holds the name, centre to 4 decimals, height to 2, FWHM to 4
            // (0.01177 gives 0.0118) and an area share of 100 %.
            Assert.Equal(new[] { "Fe", "1.9373", "2400.00", "0.0118", "100.00" }, Enumerable.Range(0, 5).Select(i => text[i, 1]));
        }

        [Fact]
        public void ReportFiltersPickTheDataByElementAndXRay()
        {
            DataSTList list = (DataSTList)Spectra.Open(Spectra.NewRoot()).DataFile.DataList;
            ReportDataTypeST type = Report(ReportDataType.Graphic);
            // With Filter still at its default, the element is ignored and the first data matches.
            type.FilterElement = Element.Cu;
            Assert.True(list.MatchesType(type), "no filter takes the first data");
            type.Filter = ReportDataTypeST.FilterTypes.Element;
            Assert.False(list.MatchesType(type));
            // A type that does not match yields a null picture.
            Assert.Null(list.MakeImage(type, 100, 100));
            type.FilterElement = Element.Fe;
            type.FilterXRayType = XRayType.Kb;
            Assert.False(list.MatchesType(type));
            type.FilterXRayType = XRayType.Ka;
            Assert.True(list.MatchesType(type));
            Assert.True(list.MatchesType(Report(ReportDataType.Text)));
            // A text report type matches but has no picture.
            Assert.Null(list.MakeImage(Report(ReportDataType.Text), 100, 100));
        }

        [Fact]
        public void PeakCompositionFindsTheCoefficientsOfTheStandards()
        {
            string root = Spectra.NewRoot();
            DataST unknown = Made(root, "unknown", Spectra.Counts(Wl), Wl, 2600);
            // rest is the made spectrum without its Fe Ka peak. With standards 2 × Fe and 0.5 ×
            // rest, the unknown equals 0.5 × fe + 2 × others.
            double[] rest = Spectra.Counts(Wl).Select((c, i) => c - Fe(Wl[i])).ToArray();
            DataFile feOnly = Spectra.Create(root, "fe", Wl, Wl.Select(x => 2 * Fe(x)).ToArray());
            DataFile others = Spectra.Create(root, "others", Wl, rest.Select(c => 0.5 * c).ToArray());
            PeakCompProp comp = new PeakCompProp();
            Color[] colours = { Color.Black, Color.Red, Color.Blue, Color.Blue };
            // Entry 0 is the unknown, entry 1 has no file, and entries 2 and 3 are the standards.
            DataFile[] files = { unknown.DataFile, null, feOnly, others };
            for (int i = 0; i < files.Length; i++)
                comp.SpectrumInfo.Add(new SpectrumInfoProp { Open = true, FileName = "s" + i, FilePath = files[i] == null ? string.Empty : files[i].FilePath, Coeff = "1", GraphColor = colours[i] });
            comp.PkSpectrumDisp.StrtWL = 2.2;
            comp.PkSpectrumDisp.EndWL = 1.5;
            comp.PkSpectrumDisp.MaxIntensity = 2600;
            comp.PkSpectrumDisp.GraphWidth = 700;
            comp.PkSpectrumDisp.GraphHeight = 450;

            DataSTListPeakComp list = new DataSTListPeakComp();
            list.AddData(unknown);
            Assert.True(list.IsExistCompProfile(comp));
            list.PeakGouseiMake(comp);
            List<double> coeff = list.PeakGouseiCals();
            Assert.Equal(3, coeff.Count);
            Assert.Equal(0, coeff[0], 6);
            Assert.Equal(0.5, coeff[1], 6);
            Assert.Equal(2.0, coeff[2], 6);

            // The fitted coefficients become the result profile before the composition picture is
            // drawn.
            list.SetResultProfile(coeff.ToArray());
            using (Bitmap b = new Bitmap(list.MakePeakCompImage(800, 600, comp)))
            {
                Assert.True(DrawTests.Count(b, DrawTests.Red, 0, 799, 0, 599) > 300, "the synthesised profile");
            }

            comp.SavePath = "synth.dat";
            list.PeakGouseiSave(comp);
            DataST saved = DataST.OpenDataFiles(DataST.GetDataFiles(new[] { root + "\\Group\\Sample\\Subset\\synth.dat" }))[0];
            double[] counts = unknown.GetIntensityArray(WaveformType.Raw, "");
            // The saved synthesis 0.5 × (2 Fe) + 2 × (0.5 rest) equals the unknown's counts at
            // every point to 6 decimals.
            Assert.All(saved.GetIntensityArray(WaveformType.Raw, "").Select((v, i) => v - counts[i]), d => Assert.Equal(0, d, 6));
            // Once entry 1 has a file path, IsExistCompProfile returns false; with the empty path
            // above it passed.
            comp.SpectrumInfo[1].FilePath = feOnly.FilePath;
            Assert.False(list.IsExistCompProfile(comp));
        }

        [Fact]
        public void PeakCompositionDrawsAndSavesTheSynthesisItFitted()
        {
            // A standard on a finer grid than the unknown's is resampled before the fit.
            string root = Spectra.NewRoot();
            double[] fine = Spectra.Wavelengths(501, 2.201, 1.499);
            // The unknown is 12 + 0.6 × Fe + 0.3 × the made counts, while the fe standard lies on
            // the 501-point fine grid.
            DataST unknown = Made(root, "unknown", Spectra.Counts(Wl).Select((c, i) => 12 + 0.6 * Fe(Wl[i]) + 0.3 * c).ToArray(), Wl, 2600);
            PeakCompProp comp = new PeakCompProp();
            DataFile[] files = { unknown.DataFile, null, Spectra.Create(root, "fe", fine, fine.Select(Fe).ToArray()), Spectra.Create(root, "all", Wl) };
            foreach (DataFile file in files)
                comp.SpectrumInfo.Add(new SpectrumInfoProp { Open = true, FileName = "s", FilePath = file == null ? string.Empty : file.FilePath, Coeff = "1" });
            DataSTListPeakComp list = new DataSTListPeakComp();
            list.AddData(unknown);
            list.PeakGouseiMake(comp);
            // One save runs straight after the fit, the other after SetResultProfile with the
            // fitted coefficients.
            List<double> coeff = list.PeakGouseiCals();
            comp.SavePath = "fitted.dat";
            list.PeakGouseiSave(comp);
            list.SetResultProfile(coeff.ToArray());
            comp.SavePath = "drawn.dat";
            list.PeakGouseiSave(comp);
            double[][] saved = new[] { "fitted", "drawn" }.Select(name => DataST.OpenDataFiles(DataST.GetDataFiles(new[] { root + "\\Group\\Sample\\Subset\\" + name + ".dat" }))[0].GetIntensityArray(WaveformType.Raw, "")).ToArray();
            // The two saved profiles must agree point by point to 6 decimals.
            Assert.All(saved[1].Select((v, i) => v - saved[0][i]), d => Assert.Equal(0, d, 6));
        }

        /// <summary>A spectrum measured in two integrations of 2 s: twice the made counts, dwell 4 s.</summary>
        private static DataST FourSeconds(string root, string name)
        {
            DataST st = Spectra.Open(root, name);
            ((CondSTProp)st.DataFile.Condition).XRays[0].PKSearchUDefDwell = 2;
            // The dwell per integration is 2 s and two integrations are measured, which gives the
            // 4 s that DwellTime reports.
            MeasureTests.Measure(st, new[] { new[] { 0.01, 0.03 }, new[] { 0.01, 0.03 } });
            return st;
        }

        /// <summary>A data file of one spectrum with the range and full scale that a measurement leaves.</summary>
        private static DataST Made(string root, string name, double[] counts, double[] wl, double full)
        {
            DataST st = (DataST)Spectra.Create(root, name, wl, counts).DataList[0];
            // Start is the first wavelength and end the last, so on a falling grid StartWL is the
            // larger value.
            st.StartWL = wl[0];
            st.EndWL = wl[wl.Length - 1];
            st.MaxIntensity = full;
            return st;
        }

        /// <summary>Peaks of 2000 and 1000 counts at 1.93 and 1.95 Å, FWHM 0.01177 Å, on 50 counts.</summary>
        private static double[] Two(bool lorentz)
        {
            return Near.Select(x => 50 + new[] { 1.93, 1.95 }.Select((c, i) =>
            {
                // d measures distance from the centre in units of 0.005887 Å, and both shapes are
                // one half at d = ±1.
                double d = (x - c) / 0.005887;
                // Peak i has height 2000/(i + 1): 2000 for the first and 1000 for the second.
                return 2000.0 / (i + 1) * (lorentz ? 1 / (1 + d * d) : Math.Exp(-Math.Log(2) * d * d));
            }).Sum()).ToArray();
        }

        private static CurveProp Fit(string type)
        {
            // A two-peak fit shown over 2.0 to 1.88 Å, with a flat 50-count background taken
            // between 1.99 and 1.89 Å. The starts lie 0.002 and 0.003 Å off the true centres 1.93
            // and 1.95.
            CurveProp fit = new CurveProp();
            fit.CurvSpectrumDisp.StrtWL = 2.0;
            fit.CurvSpectrumDisp.EndWL = 1.88;
            fit.CurvSpectrumDisp.MaxIntensity = 2200;
            fit.CurvWaveFormProcess.BGRemove = true;
            fit.CurvWaveFormProcess.WaveLenBGPlus = 1.99;
            fit.CurvWaveFormProcess.WaveLenBGMinus = 1.89;
            fit.CurvWaveFormProcess.IntensityBGPlus = fit.CurvWaveFormProcess.IntensityBGMinus = 50;
            // Four open curve entries in red, black, blue and green, each named after its colour.
            foreach (Color colour in new[] { Color.Red, Color.Black, Color.Blue, Color.Green })
                fit.CurveInfo.Add(new SpectrumCurveInfoProp { CurveOpen = true, CurvePath = colour.Name, CurveColor = colour });
            foreach (double centre in new[] { 1.928, 1.953 })
                fit.SeperationPk.Add(new SeperationPeakProp { CurveTypeName = type, CurveCentre = centre, CurveHigh = 1500, CurveHM = 0.015, CurveLHM = 0.0075, CurveRHM = 0.0075 });
            return fit;
        }

        private static SpectralCalcProp Calc(CalculationTypes mode)
        {
            // The default user expression (P1 − P2) × 2 produces the 2c expected in the
            // calculation test.
            SpectralCalcProp calc = new SpectralCalcProp { CalcMode = mode, AxisUnit = "counts", UserDefinedRE = "(P1 - P2) * 2" };
            string[] items = { "P1", "P2", "Result" };
            Color[] colours = { Color.Red, Color.Blue, Color.Green };
            // Entries P1, P2 and Result in red, blue and green, all on crystal LIF, channel 2; the
            // pixel checks rely on these colours.
            for (int i = 0; i < items.Length; i++)
                calc.SpectrumData.Add(new SpectrumDataProp { DisplayItem = true, CalculationItem = items[i], Crstal = "LIF", Channel = 2, LineColor = colours[i] });
            return calc;
        }

        private static ReportDataTypeST Report(ReportDataType kind, CommentType text = CommentType.PeakSynthesis)
        {
            // Only the kind and the text type are set through the item indexer; Filter and the
            // other settings keep their defaults.
            ReportDataTypeST type = new ReportDataTypeST();
            type[ReportDataTypeST.Item.Type] = kind;
            type[ReportDataTypeST.Item.TextType] = text;
            return type;
        }

        /// <summary>The Fe Ka peak of the made spectrum.</summary>
        private static double Fe(double wl) => Spectra.Peaks[1, 1] * Math.Exp(-0.5 * Math.Pow((wl - Spectra.Peaks[1, 0]) / Spectra.Peaks[1, 2], 2));
    }
}
