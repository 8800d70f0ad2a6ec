/*
 * Cuts a wavelength window out of a spectrum, optionally resamples it to a fixed number of points,
 * and saves the cut as a new data file whose condition records the window and pitch. Each test
 * opens fresh data from Spectra and calls GetExtractedSpectralData to get the cut in memory. It
 * then calls SaveAndReopen, which saves the cut, reads the written .dat directory back and deletes
 * it. The nanometre test changes a static wavelength unit, so it restores Å in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Service;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which matters because a test here
    /// switches a static unit setting.
    /// </summary>
    [Collection(Spectra.SharedState)]
    public class ExtractTests
    {
        /// <summary>
        /// Inclusive cut window in Å. The extracted wavelengths fall from high to low, so points
        /// near Max come first and points near Min come last.
        /// </summary>
        private const double Max = 2.001, Min = 1.899;

        [Fact]
        public void CutIsSavedAsNewDataFile()
        {
            DataST source = Spectra.Open(Spectra.NewRoot());
            double[] wl = Spectra.Wavelengths();
            // The expected cut is exactly these source indices, kept in source order.
            int[] inside = Enumerable.Range(0, wl.Length).Where(i => wl[i] <= Max && wl[i] >= Min).ToArray();
            double[] cw = null, cy = null;
            double max = 0, min = 0;
            // ComboIndex 0 keeps the original points; a positive count resamples to that many
            // points, as the next test shows.
            STProcessProp cut = Cut(0);
            // max and min come back as the largest and smallest extracted intensity, as checked
            // below.
            source.GetExtractedSpectralData(cut, ref cw, ref cy, ref max, ref min);
            Assert.Equal(inside.Select(i => wl[i]), cw);
            double[] counts = Spectra.Counts(wl);
            Assert.Equal(inside.Select(i => counts[i]), cy);
            Assert.Equal(cy.Max(), max);
            Assert.Equal(cy.Min(), min);

            DataST saved = SaveAndReopen(source, cut);
            Assert.Equal(cw, saved.GetWavelengthArray());
            Assert.Equal(cy, saved.GetIntensityArray(WaveformType.Raw, "LIF"));
            Assert.Equal(2, saved.Channel);
            Assert.Equal("made", saved.DataFile.Props.Comment);
            CondSTProp cond = (CondSTProp)saved.DataFile.Condition;
            Assert.Single(cond.Sequences);
            Assert.Equal(new[] { -1, 0, -1, -1, -1 }, Enumerable.Range(0, 5).Select(i => (int)cond.Sequences[0][(CondMeasureSeqProp.Item)i]));
            // The saved condition carries the window as its peak search range in Å. The pitch is
            // the spacing of the first two cut points, which is positive because wavelengths fall.
            Assert.Equal(Max, cond.XRays[0].PKSearchWLMax.GetValue(WavelengthUnit.Å), 12);
            Assert.Equal(Min, cond.XRays[0].PKSearchWLMin.GetValue(WavelengthUnit.Å), 12);
            Assert.Equal(cw[0] - cw[1], cond.XRays[0].PKSearchUDefPitch.GetValue(WavelengthUnit.Å), 12);
        }

        [Fact]
        public void ResampledCutKeepsItsEndsAndTakesComboIndexPoints()
        {
            DataST source = Spectra.Open(Spectra.NewRoot());
            double[] plain = null, plainY = null, cw = null, cy = null;
            double max = 0, min = 0;
            // An unresampled cut supplies the end points that the resampled cut must keep.
            source.GetExtractedSpectralData(Cut(0), ref plain, ref plainY, ref max, ref min);
            STProcessProp cut = Cut(25);
            source.GetExtractedSpectralData(cut, ref cw, ref cy, ref max, ref min);
            Assert.Equal(25, cw.Length);
            Assert.Equal(plain[0], cw[0], 12);
            Assert.Equal(plain[plain.Length - 1], cw[24], 12);
            // The resampled end intensities equal the original ones because the ends fall on real
            // points.
            Assert.Equal(plainY[0], cy[0], 9);
            Assert.Equal(plainY[plainY.Length - 1], cy[24], 9);
            // 25 points across the same ends leave 24 equal gaps, so the pitch is the full span
            // divided by 24.
            double pitch = (cw[0] - cw[24]) / 24;
            Assert.All(Enumerable.Range(1, 24), i => Assert.Equal(pitch, cw[i - 1] - cw[i], 12));

            DataST saved = SaveAndReopen(source, cut);
            Assert.Equal(cw, saved.GetWavelengthArray());
            Assert.Equal(cy, saved.GetIntensityArray(WaveformType.Raw, "LIF"));
            Assert.Equal(pitch, ((CondSTProp)saved.DataFile.Condition).XRays[0].PKSearchUDefPitch.GetValue(WavelengthUnit.Å), 12);
        }

        [Fact]
        public void InNanometresTheRangeStaysInAngstromAndTheWindowIsWrittenInNm()
        {
            DataST source = Spectra.Open(Spectra.NewRoot());
            string unused = ServiceBase<ConfigService>.Provider.SysGlobal.DataRoot;
            // Switches the static environment unit to nm; the finally block puts Å back so later
            // tests in the collection see the default.
            var unit = typeof(Wavelength).GetProperty("EnvironmentUnit");
            unit.SetValue(null, WavelengthUnit.nm);
            try
            {
                STProcessProp cut = Cut(0);
                double[] cw = null, cy = null;
                double max = 0, min = 0;
                source.GetExtractedSpectralData(cut, ref cw, ref cy, ref max, ref min);
                // Although the environment unit is nm, the extracted wavelengths still come out in
                // Å, inside the Å window.
                Assert.True(cw[0] <= Max && cw[cw.Length - 1] >= Min);
                XRayProp xray = ((CondSTProp)SaveAndReopen(source, cut).DataFile.Condition).XRays[0];
                // The stored window read in nm is the Å value divided by 10, e.g. 2.001 Å gives
                // 0.2001 nm. The pitch read in Å still equals the spacing of the cut.
                Assert.Equal(Max / 10, xray.PKSearchWLMax.GetValue(WavelengthUnit.nm), 12);
                Assert.Equal(Min / 10, xray.PKSearchWLMin.GetValue(WavelengthUnit.nm), 12);
                Assert.Equal(cw[0] - cw[1], xray.PKSearchUDefPitch.GetValue(WavelengthUnit.Å), 12);
            }
            finally
            {
                unit.SetValue(null, WavelengthUnit.Å);
            }
        }

        [Fact]
        public void RangesTheCodeCannotCutThrowAndWriteNothing()
        {
            DataST source = Spectra.Open(Spectra.NewRoot());
            double[] cw = null, cy = null;
            double max = 0, min = 0;
            // If the window's top is above the data, the cut starts at the data's first point, 2.2
            // Å.
            source.GetExtractedSpectralData(Cut(0, 3.0, 2.15), ref cw, ref cy, ref max, ref min);
            Assert.Equal(2.2, cw[0]);

            // ComboIndex 1 (one point), reversed, outside the data, a single point.
            STProcessProp[] cuts = { Cut(1), Cut(0, Min, Max), Cut(0, 1.4, 1.3), Cut(0, 2.0005, 1.9995) };
            Assert.Throws<ArgumentOutOfRangeException>(() => source.SaveSpectralExtracted(cuts[0]));
            // A negative array length: OverflowException on .NET, OutOfMemoryException under Mono.
            Exception reversed = Record.Exception(() => source.SaveSpectralExtracted(cuts[1]));
            Assert.True(reversed is OverflowException || reversed is OutOfMemoryException);
            Assert.Throws<IndexOutOfRangeException>(() => source.SaveSpectralExtracted(cuts[2]));
            Assert.Throws<IndexOutOfRangeException>(() => source.SaveSpectralExtracted(cuts[3]));
            // None of the failed saves leaves a .dat directory under the data root.
            Assert.All(cuts, c => Assert.False(Directory.Exists(Path.Combine(ServiceBase<ConfigService>.Provider.SysGlobal.DataRoot, "Group", "Sample", "Subset", c.SavePath + ".dat"))));
        }

        /// <summary>
        /// The defaults are the class window. The random save path gives each save its own
        /// directory, so tests never collide.
        /// </summary>
        private static STProcessProp Cut(int comboIndex, double max = Max, double min = Min)
        {
            STProcessProp cut = new STProcessProp();
            cut.SpectralMaxWL = max;
            cut.SpectralMinWL = min;
            cut.ComboIndex = comboIndex;
            cut.SavePath = "cut-" + Guid.NewGuid().ToString("N");
            return cut;
        }

        private static DataST SaveAndReopen(DataST source, STProcessProp cut)
        {
            // Saving writes the directory Group\Sample\Subset\<SavePath>.dat under the data root.
            source.SaveSpectralExtracted(cut);
            string dir = Path.Combine(ServiceBase<ConfigService>.Provider.SysGlobal.DataRoot, "Group", "Sample", "Subset", cut.SavePath + ".dat");
            try
            {
                // Returns the first data of the reopened file. Callers read its arrays after the
                // finally block below has deleted the directory.
                return DataST.OpenDataFiles(DataST.GetDataFiles(new[] { dir.Replace('/', '\\') }))[0];
            }
            finally
            {
                // The directory is removed recursively even when reopening throws, so runs do not
                // pile up cut files.
                Directory.Delete(dir, true);
            }
        }
    }
}
