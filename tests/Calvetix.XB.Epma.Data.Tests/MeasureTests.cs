/*
 * Drives DataST through a full measurement and checks what it leaves behind: summed raw counts,
 * dwell time, processing settings, found peaks, the saved and reopened file, and drawn images.
 * Measure replays the event order the data object is given: prepare, begin and position begin,
 * then per integration the profile blocks, a beam-current sample and the integration end, and
 * finally position end, measure end and the data list's end handler. Tests that change shared
 * state (simulate mode, the DCom service result, a drawing setting) restore it in finally blocks.
 * The collection attribute keeps them from running alongside other tests in that collection.
 */
using System;
using System.Drawing;
using System.Linq;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Service;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    [Collection(Spectra.SharedState)]
    public class MeasureTests
    {
        /// <summary>
        /// Measure copies this spectrum in blocks of 100, so its length must be a multiple of 100;
        /// otherwise Array.Copy throws at the last block.
        /// </summary>
        private static readonly double[] Wl = Spectra.Wavelengths();
        private static readonly double[] Counts = Spectra.Counts(Wl);

        /// <summary>Runs one position of two integrations; each feeds the spectrum in blocks of 100 and samples the beam current.</summary>
        internal static void Measure(DataST st, double[][] currents, Action<int> beforeIntegralEnd = null)
        {
            // The data is sized to the whole spectrum before measuring starts. OnlineMarker is
            // asserted true after OnMeasureBegin and false after OnMeasureEnd.
            st.OnMeasurePrepareData(Wl.Length);
            st.OnMeasureBegin();
            Assert.True(st.OnlineMarker);
            Assert.False(st.IsMeasureComplete);
            st.OnMeasurePositionBegin(0);
            // One pass per integration, each feeding the whole spectrum; two passes at equal
            // current therefore double the raw counts.
            for (int k = 0; k < st.TotalIntegralCount; k++)
            {
                st.OnMeasureIntegralBegin(k);
                for (int b = 0; b < Wl.Length; b += 100)
                {
                    DComRecvXrayProfile block = new DComRecvXrayProfile(100);
                    Array.Copy(Wl, b, block.WaveLength, 0, 100);
                    Array.Copy(Counts, b, block.FstXray, 0, 100);
                    st.OnMeasure(DComEvent.MeasureResultXrayProfile, block);
                }

                // Two current samples per integration. With the beam monitor on, the current is
                // taken to drift linearly from the first sample to the second across the points.
                st.OnMeasureCurrent(new DComSamplingCurrent(currents[k][0], currents[k][1]));
                // The hook runs after the counts and current are in but before the integration
                // ends.
                beforeIntegralEnd?.Invoke(k);
                st.OnMeasureIntegralEnd(k);
            }

            st.OnMeasurePositionEnd(0);
            st.OnMeasureEnd();
            Assert.False(st.OnlineMarker);
            ((DataSTList)st.DataFile.DataList).OnMeasureEnd(st.DataFile);
        }

        private static double[] Raw(DataST st)
        {
            return st.GetIntensityArray(WaveformType.Raw, "LIF");
        }

        [Fact]
        public void MeasurementAddsIntegrationsAndEndsWithPeaksThatAreSaved()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            Assert.Equal(2, st.TotalIntegralCount);
            // Without beam monitoring, equal currents add the two integrations unscaled, and the
            // dwell time is 1.0.
            Measure(st, new[] { new[] { 0.01, 0.03 }, new[] { 0.01, 0.03 } });

            Assert.Equal(Counts.Select(c => 2 * c), Raw(st));
            Assert.True(st.IsMeasureComplete);
            Assert.Equal(1.0, st.DwellTime());
            STDataProcProp props = (STDataProcProp)st.DataProp;
            Assert.Equal(5, props.STProcess.WaveFormProcess.Points);
            Assert.Equal(80, props.STProcess.PeakSearch.PeakSearchSensitivity);
            Assert.Equal("Fe Ka spec", props.Spectrum.DataName);
            // Between 2.2 and 1.5 the smoothed and background-removed curves have the same
            // maximum.
            Assert.InRange(st.GetMaxIntensity(WaveTypes.Smoothed, 2.2, 1.5), 4000, 4950);
            Assert.Equal(st.GetMaxIntensity(WaveTypes.Smoothed, 2.2, 1.5), st.GetMaxIntensity(WaveTypes.BaselineRemoved, 2.2, 1.5));
            Assert.Equal(3, st.PeakList.Count);
            for (int p = 0; p < 3; p++)
            {
                Assert.InRange(st.PeakList[p].PeakWL, Spectra.Peaks[p, 0] - 0.002, Spectra.Peaks[p, 0] + 0.002);
            }

            Assert.Single(((STDataListProp)st.DataFile.DataList.DataListProp).MultiDispSettings.SpectrumDisp);

            // Closing the file and reopening it from its path must give back the same raw counts,
            // peaks, dwell time and smoothed maximum.
            st.DataFile.Close();
            DataST reopened = DataST.OpenDataFiles(DataST.GetDataFiles(new[] { st.DataFile.FilePath }))[0];
            Assert.Equal(Raw(st), Raw(reopened));
            Assert.Equal(3, reopened.PeakList.Count);
            Assert.Equal(1.0, reopened.DwellTime());
            Assert.Equal(st.GetMaxIntensity(WaveTypes.Smoothed, 2.2, 1.5), reopened.GetMaxIntensity(WaveTypes.Smoothed, 2.2, 1.5));
        }

        [Fact]
        public void MonitoredBeamScalesEachIntegrationToTheSetCurrent()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            CondSTProp cond = (CondSTProp)st.DataFile.Condition;
            cond.BeamMonitor = true;
            cond.Beam.BeamCurrent = new Current(20, CurrentUnit.nA);
            Measure(st, new[] { new[] { 0.01, 0.03 }, new[] { 0.04, 0.04 } });

            int last = Wl.Length - 1;
            // First integration: the current drifts from 0.01 to 0.03 across the points, and each
            // count is scaled by 0.02 / current. Second integration: a steady 0.04, so the scale
            // is 0.5. At point 0 this gives 2c + 0.5c = 2.5c.
            double[] expected = Counts.Select((c, i) => (c * 0.02 / (0.01 + (0.02 * i / last))) + (c * 0.5)).ToArray();
            double[] raw = Raw(st);
            for (int i = 0; i <= last; i++)
            {
                Assert.Equal(expected[i], raw[i], 9);
            }

            // The first made count is 100, so point 0 reads 2.5 × 100 = 250.
            Assert.Equal(250, raw[0], 9);
        }

        [Fact]
        public void SimulateModeReportsTheTypicalPeaks()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            try
            {
                MeasureSimulate.SimulateMode = true;
                Measure(st, new[] { new[] { 0.02, 0.02 }, new[] { 0.02, 0.02 } });
            }
            finally
            {
                // The static flag is cleared even on failure, so later tests measure normally.
                MeasureSimulate.SimulateMode = false;
            }

            // In simulate mode the peak list is the typical list, not the peaks of the fed
            // spectrum.
            Assert.Equal(MeasureSimulate.TypicalPeakList.Select(p => p.PeakWL), st.PeakList.Select(p => p.PeakWL));
            Assert.Equal("Fe Ka", st.PeakList[1].PeakName);
        }

        [Fact]
        public void FailedIntegrationIsNotAdded()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            // The service provider is shared, and its two flags are restored in finally.
            DComService dcom = ServiceBase<DComService>.Provider;
            try
            {
                Measure(st, new[] { new[] { 0.02, 0.02 }, new[] { 0.02, 0.02 } }, k =>
                {
                    dcom.RunningMeasureSequence = true;
                    // The second integration ends with Timeout, so only the first integration's
                    // counts and 0.5 dwell remain. The peak search still finds three peaks.
                    dcom.DComResult = k == 1 ? DComResult.Timeout : DComResult.Success;
                });
            }
            finally
            {
                dcom.RunningMeasureSequence = false;
                dcom.DComResult = DComResult.Success;
            }

            Assert.Equal(Counts, Raw(st));
            Assert.Equal(0.5, st.DwellTime());
            Assert.Equal(3, st.PeakList.Count);
        }

        [Fact]
        public void ThumbnailsDrawTheMeasuredSpectrum()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            Measure(st, new[] { new[] { 0.02, 0.02 }, new[] { 0.02, 0.02 } });

            // The list thumbnail: the curve in the spectrum's colour, its highest peak near the top of the plot.
            Color line = ((STDataProcProp)st.DataProp).Spectrum.SpectrumLineColor;
            // MakeThumbnail returns an image stream. The first row from the top that holds the
            // spectrum colour must lie between 15 and 40 of 240.
            using (Bitmap thumb = (Bitmap)Image.FromStream(st.DataFile.DataList.MakeThumbnail(320, 240)))
            {
                Assert.Equal(320, thumb.Width);
                int top = Enumerable.Range(0, 240).First(y => Enumerable.Range(0, 320).Any(x => thumb.GetPixel(x, y).ToArgb() == line.ToArgb()));
                Assert.InRange(top, 15, 40);
            }

            // GetImage: the curve takes the colour set for the element.
            AppSTDrawingSettingProp setting = st.AppPropsBase.ApplicationSTDispSettings.DrawingSettingsST.Last();
            // The element is saved here and restored in finally, so the shared drawing setting is
            // left as found.
            string element = setting.Element;
            Bitmap bmp = new Bitmap(200, 150);
            try
            {
                setting.Element = "Fe";
                // Draws the raw counts into the 200 × 150 bitmap with the bounds 5000, 0, 2.2 and
                // 1.5.
                DataST.GetImage(ref bmp, st, Wl, Raw(st), 5000, 0, 2.2, 1.5);
            }
            finally
            {
                setting.Element = element;
            }

            // The Fe Ka peak at 1.9373 Å lies at x = 20 + 160 * 0.4373 / 0.7 = 120.
            int[] columns = Enumerable.Range(0, 200).Where(x => Enumerable.Range(0, 150).Any(y => bmp.GetPixel(x, y).ToArgb() == setting.LineColorST.ToArgb() && y < 40)).ToArray();
            // Only element-coloured pixels in the top 40 rows count, and they must all fall within
            // 3 columns of 120.
            Assert.NotEmpty(columns);
            Assert.All(columns, x => Assert.InRange(x, 117, 123));
        }
    }
}
