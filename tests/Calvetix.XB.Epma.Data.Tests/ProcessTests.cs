/*
 * Checks DataST processing on the made 400-point spectrum: the stored raw and derived waveforms,
 * ProcessWaveform with smoothing and linear background removal, PeakSearch and its simulated
 * variant, and the index, intensity, background and width figures around the Fe Ka peak. Each test
 * opens a fresh root. Smoothing fills a new STProcessProp from the item's stored settings, and the
 * tests edit it before ProcessWaveform and PeakSearch read it. Near lets sequence and value
 * asserts compare doubles within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Service;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    /// <summary>Waveform processing, peak search and peak figures on the made spectrum.</summary>
    public class ProcessTests
    {
        /// <summary>
        /// The 400 samples run from 2.2 down to 1.5 Å, about 0.001754 Å apart, so index i lies at
        /// 2.2 - i × Step.
        /// </summary>
        private const double Step = 0.7 / 399;

        private static STProcessProp Smoothing(DataST item, int points)
        {
            STProcessProp prop = new STProcessProp();
            ((STDataProcProp)item.DataProp).STProcess.CopyTo(prop);
            prop.WaveFormProcess.Smoothing = true;
            prop.WaveFormProcess.Mode = SmoothingMethod.Moving;
            prop.WaveFormProcess.Points = points;
            prop.WaveFormProcess.Counts = 1;
            prop.PeakSearch.PeakSearchRange = true;
            prop.PeakSearch.PeakSearchSensitivity = 80;
            return prop;
        }

        [Fact]
        public void ProcessWaveformSmoothsAndRemovesTheStraightBackground()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            double[] raw = Spectra.Counts(Spectra.Wavelengths());
            Assert.Equal(1, item.DwellTime());
            Assert.Equal(raw, item.GetIntensityArray(WaveformType.Raw, "LIF"));
            Assert.Equal(raw, item.GetIntensityArray(WaveformType.Presentation, "LIF"));
            double[] low = item.GetIntensityArray(WaveformType.LowStd, "LIF");
            double[] mid = item.GetIntensityArray(WaveformType.StdContin, "LIF");
            Assert.True(raw.Max() > low.Max() && low.Max() > mid.Max());
            // LowStd is a three-point mean: low[150] equals the average of raw 149 to 151.
            Assert.Equal((raw[149] + raw[150] + raw[151]) / 3, low[150], new Near(1e-9));

            STProcessProp prop = Smoothing(item, 5);
            prop.WaveFormProcess.BGRemove = true;
            prop.WaveFormProcess.WaveLenBGPlus = 2.2;
            // A linear background from 100 at 2.2 to 60 at 1.5; at wavelength w it is 60 + 40 (w -
            // 1.5) / 0.7.
            prop.WaveFormProcess.IntensityBGPlus = 100;
            prop.WaveFormProcess.WaveLenBGMinus = 1.5;
            prop.WaveFormProcess.IntensityBGMinus = 60;
            item.ProcessWaveform(prop);
            double[] shown = item.GetIntensityArray(WaveformType.Presentation, "LIF");
            // The processed value at 150 equals mid[150] minus that line, within 0.01.
            Assert.Equal(mid[150] - (60 + (40 * (Spectra.Wavelengths()[150] - 1.5) / 0.7)), shown[150], new Near(0.01));
            // Away from the peaks (both ends, 20 and 230), subtracting the line leaves less than
            // 0.01.
            Assert.All(new[] { 0, 20, 230, 399 }, i => Assert.True(shown[i] < 0.01));
            Assert.Equal(raw, item.GetIntensityArray(WaveformType.Raw, "LIF"));
        }

        [Fact]
        public void CountsPerSecondAndLogDrawingLeaveTheRawCountsOfAnUnknownCrystal()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            // An unrecognised crystal name still returns the raw counts.
            item.XRay.CrystalName = "XYZ";
            double[] unknown = item.GetIntensityArray(WaveformType.Raw, "XYZ");
            // Writing into the returned array must not reach the stored raw data.
            unknown[0] = -1;
            DrawParams draw = new DrawParams();
            draw.WaveFormType = WaveformType.Raw;
            draw.IntUnit = IntensityType.CPS.ToString();
            draw.ScaleType = IntensityScaleTypes.Logarithmic;
            draw.WLUnit = WavelengthUnit.nm.ToString();
            // 0.15 to 0.22 nm is the spectrum's 1.5 to 2.2 Å span.
            draw.XMax = 0.22;
            draw.XMin = 0.15;
            draw.YMax = 4;
            item.MakeImage(400, 300, draw).Dispose();
            item.MakeImage(400, 300, draw).Dispose();
            // Drawing twice in counts per second on a log scale leaves the raw counts as made.
            Assert.Equal(Spectra.Counts(Spectra.Wavelengths()), item.GetIntensityArray(WaveformType.Raw, "XYZ"));
        }

        [Fact]
        public void PeakSearchFindsThePeaksAndARangeSearchKeepsThoseOutside()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            STProcessProp prop = Smoothing(item, 5);
            item.ProcessWaveform(prop);
            PropsList<PeakInfoProp> peaks = item.PeakSearch(prop);
            // Peaks come in descending wavelength order, each within one step of its made
            // position.
            Assert.Equal(new[] { 2.1031, 1.9373, 1.6592 }, peaks.Select(p => p.PeakWL), new Near(Step));
            Assert.All(peaks, p => Assert.True(p.BGPlusWL > p.PeakWL && p.PeakWL > p.BGMinusWL));

            foreach (PeakInfoProp p in peaks)
            {
                PeakInfoProp old = new PeakInfoProp();
                p.CopyTo(old);
                old.PeakName = "old";
                // Copies named "old" go into the settings' own peak list.
                prop.PeakInfo.Add(old);
            }

            // Drops the middle old peak (Fe Ka), then searches only between 2.0 and 1.8 with the
            // range flag off.
            prop.PeakInfo.Remove(prop.PeakInfo[1]);
            prop.PeakSearch.PeakSearchRange = false;
            prop.SpectrumDisp.StrtWL = 2.0;
            prop.SpectrumDisp.EndWL = 1.8;
            peaks = item.PeakSearch(prop);
            // Old peaks outside 2.0–1.8 are kept, and the newly found Fe Ka, with an empty name,
            // sits between them in wavelength order.
            Assert.Equal(new[] { "old", string.Empty, "old" }, peaks.Select(p => p.PeakName));
            Assert.Equal(1.9373, peaks[1].PeakWL, 2);
            // The search returns its own list; the settings' list still holds two entries.
            Assert.Equal(2, prop.PeakInfo.Count);
        }

        [Fact]
        public void SensitivityAndTheDerivedBackgroundRangeRuleTheSearch()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            STProcessProp prop = Smoothing(item, 5);
            item.ProcessWaveform(prop);
            prop.PeakSearch.PeakSearchSensitivity = 0;
            // At sensitivity 0 only Fe Ka is reported.
            Assert.Equal(1.9373, item.PeakSearch(prop).Single().PeakWL, 2);

            prop.PeakSearch.PeakSearchSensitivity = 80;
            PeakInfoProp near = item.PeakSearch(prop)[1];
            // With the default pitch, the background-plus point lies within 10 steps of the peak.
            Assert.True(near.BGPlusWL - near.PeakWL <= 10 * Step + 1e-9);
            item.XRay.PeakSearchPitch = new Wavelength(0.002, WavelengthUnit.Å);
            // With a 0.002 Å peak-search pitch, that point lies more than 10 steps away and its
            // background reads about 84.96.
            PeakInfoProp far = item.PeakSearch(prop)[1];
            Assert.True(far.BGPlusWL - far.PeakWL > 10 * Step);
            Assert.Equal(84.96, far.BGIntensity, new Near(0.5));
        }

        [Fact]
        public void PeakSearchSimPutsTheTypicalPeaksInTheRange()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            STProcessProp prop = Smoothing(item, 5);
            item.ProcessWaveform(prop);
            Assert.Equal(MeasureSimulate.TypicalPeakList.Count, item.PeakSearchSim(prop).Count);
            prop.PeakSearch.PeakSearchRange = false;
            prop.SpectrumDisp.StrtWL = 2.0;
            prop.SpectrumDisp.EndWL = 1.8;
            // Limited to 2.0–1.8, only Fe Ka remains, placed at GetIndex(1.9373, true).
            PeakInfoProp fe = item.PeakSearchSim(prop).Single();
            Assert.Equal("Fe Ka", fe.PeakName);
            Assert.Equal(item.GetIndex(1.9373, true), fe.PeakPos);
        }

        [Fact]
        public void FiguresOfTheFeKaPeakMatchTheMadeValues()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            // 1.9373 lies between index 149 (about 1.93860) and index 150 (about 1.93684), nearer
            // 150.
            int pk = item.GetIndex(1.9373);
            Assert.Equal(150, pk);
            Assert.Equal(pk - 1, item.GetIndex(1.9373, false));
            Assert.Equal(item.GetWaveLength(pk), item.GetNearestWavelength(1.9373, true));
            // A 2400 peak on a background of 60 + 40 × 0.4373 / 0.7 ≈ 85, within 12.
            Assert.Equal(2400 + 85, item.GetIntensity(1.9373), new Near(12));
            Assert.Equal(item.GetIntensity(1.9373), item.GetMaxIntensity(2.0, 1.9));

            int bgp = item.GetIndex(1.98);
            int bgm = item.GetIndex(1.90);
            // Returns the two background wavelengths, their intensities, the peak intensity and
            // the peak index, in that order.
            List<double> bg = item.GetBGvals(WaveTypes.Rawdata, 1.98, 1.90, 1.9373, false);
            Assert.Equal(new[] { item.GetWaveLength(bgp), item.GetWaveLength(bgm), item.GetIntensity(1.98), item.GetIntensity(1.90), item.GetIntensity(1.9373), pk }, bg);
            Assert.Equal(new[] { 87.43, 82.86 }, bg.Skip(2).Take(2), new Near(0.05));

            List<double> wc = item.WaveCharacteristics(WaveTypes.Rawdata, true, 1.98, 1.90, pk);
            // wc[0] is the fractional peak index, (2.2 - 1.9373) / Step ≈ 149.74.
            Assert.Equal((2.2 - 1.9373) / Step, wc[0], new Near(0.05));
            // wc[4] and wc[3] bracket the peak within the background range, and wc[2] lies between
            // 85 and the background intensity at 1.98.
            Assert.True(bgp <= wc[4] && wc[4] < pk && pk < wc[3] && wc[3] <= bgm);
            Assert.InRange(wc[2], 85.0, bg[2]);

            // With the flag false, AnalyticaWL gives the peak wavelength within half a step. With
            // the flag true it gives a width of 0.01177 Å, which is a tenth of that number in nm.
            Assert.Equal(1.9373, item.AnalyticaWL(pk, bgp, bgm, 0.5, false, WavelengthUnit.Å), new Near(Step / 2));
            Assert.Equal(0.01177, item.AnalyticaWL(pk, bgp, bgm, 0.5, true, WavelengthUnit.Å), new Near(Step));
            Assert.Equal(0.001177, item.AnalyticaWL(pk, bgp, bgm, 0.5, true, WavelengthUnit.nm), new Near(Step / 10));

            STProcessProp prop = Smoothing(item, 3);
            item.ProcessWaveform(prop);
            PeakInfoProp fe = item.PeakSearch(prop)[1];
            double left = DataST.GetHalfMargin(fe, WavelengthUnit.Å, true);
            double right = DataST.GetHalfMargin(fe, WavelengthUnit.Å, false);
            // The left and right parts from GetHalfMargin add back to HalfMargin, and the nm value
            // is a tenth of the Å value.
            Assert.Equal(fe.HalfMargin, left + right, 9);
            Assert.Equal(0.01177, fe.HalfMargin, new Near(Step));
            Assert.Equal(left / 10, DataST.GetHalfMargin(fe, WavelengthUnit.nm, true), 9);
        }

        [Fact]
        public void WaveCharacteristicsWithoutSearchTakesTheRangeEnds()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            int from = item.GetIndex(1.98);
            int to = item.GetIndex(1.90);
            List<double> wc = item.WaveCharacteristics(WaveTypes.Rawdata, false, 1.98, 1.90, item.GetIndex(1.9373));
            // Without the search flag, wc[1] to wc[4] are the intensities at 1.90 and 1.98 and the
            // indices of 1.90 and 1.98.
            Assert.Equal(new double[] { item.GetIntensity(1.90), item.GetIntensity(1.98), to, from }, wc.Skip(1));
        }

        /// <summary>
        /// Two doubles are equal when they differ by at most the tolerance.
        /// </summary>
        private sealed class Near : IEqualityComparer<double>
        {
            private readonly double tolerance;

            public Near(double tolerance)
            {
                this.tolerance = tolerance;
            }

            public bool Equals(double x, double y)
            {
                return Math.Abs(x - y) <= this.tolerance;
            }

            public int GetHashCode(double obj)
            {
                // Every value gets the same hash, so hashing never separates values that Equals
                // treats as equal; only Equals decides.
                return 0;
            }
        }
    }
}
