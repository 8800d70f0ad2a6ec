/*
 * Tests take a spectrum data file through its whole life: creating it under a root, finding and
 * opening it, changing its points and process settings, saving on close, reopening it, exporting
 * its rows and creating it again over an old copy. Each test gets its own root from
 * Spectra.NewRoot and builds its file through the Spectra helpers. Close is the step that writes
 * changes, so tests change an item before closing it and then reopen the file to read the changes
 * back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    public class DataFileTests
    {
        [Fact]
        public void CreatedFileIsFoundAndOpened()
        {
            string root = Spectra.NewRoot();
            DataFile created = Spectra.Create(root);
            Assert.EndsWith("\\Group\\Sample\\Subset\\spec.dat", created.FilePath);

            // GetDataFiles keeps the order of the paths and gives null for the path with no file;
            // the test expects OpenDataFiles to open only the one real file.
            DataFile[] files = DataST.GetDataFiles(new[] { created.FilePath, root + "\\Group\\Sample\\Subset\\none.dat" });
            Assert.NotNull(files[0]);
            Assert.Null(files[1]);
            List<DataST> items = DataST.OpenDataFiles(files);
            Assert.Single(items);
            DataST item = items[0];
            Assert.Same(files[0], item.DataFile);
            Assert.Equal(2, item.Channel);
            Assert.Equal(Element.Fe, item.XRay.Element);
            Assert.Equal("made", item.DataFile.Props.Comment);
            Assert.Equal(Spectra.Wavelengths(), item.GetWavelengthArray());
            Assert.Equal(Spectra.Counts(Spectra.Wavelengths()), item.GetIntensityArray(WaveformType.Raw, "LIF"));
            // Opening links both ways: the item points to its DataFile, and that file's DataList
            // holds the same item.
            Assert.Same(item, files[0].DataList[0]);
        }

        [Fact]
        public void ChangesAreSavedOnCloseAndComeBack()
        {
            string root = Spectra.NewRoot();
            DataST item = Spectra.Open(root);
            double[] wl = { 2.0, 1.9, 1.8 };
            double[] counts = { 5, 7, 9 };
            item.CopyRawData(wl, counts);
            STProcessProp process = new STProcessProp();
            process.SpectrumDisp.ShiftWL = 0.25;
            // PeakInfo is set to null through the indexer, and after reopening it is expected back
            // as an empty list, not null.
            process[STProcessProp.Item.PeakInfo] = null;
            item.SetSTProcessProp(process);
            // Dirty has to be set here, because CleanItemIsNotRewritten shows that Close leaves a
            // clean item's files alone.
            Assert.True(item.Dirty);
            item.DataFile.Close();
            Assert.True(File.Exists(item.DataFile.FilePath + "\\data1\\Draw.config"));

            DataST reopened = DataST.OpenDataFiles(DataST.GetDataFiles(new[] { item.DataFile.FilePath }))[0];
            Assert.Equal(wl, reopened.GetWavelengthArray());
            Assert.Equal(counts, reopened.GetIntensityArray(WaveformType.Raw, "LIF"));
            Assert.Equal(0.25, ((STDataProcProp)reopened.DataProp).STProcess.SpectrumDisp.ShiftWL);
            Assert.Empty(((STDataProcProp)reopened.DataProp).STProcess.PeakInfo);
            Assert.False(reopened.Dirty);
        }

        [Fact]
        public void ExportGivesOneRowPerPoint()
        {
            DataST item = Spectra.Open(Spectra.NewRoot());
            List<string> rows = item.ExportRawData("Wavelength", "Intensity");
            // Data rows are picked by their four-decimal wavelengths, 2.2000 and 1.5000, the two
            // ends of the spectrum.
            string[] data = rows.Where(r => r.Contains("2.2000") || r.Contains("1.5000")).ToArray();
            Assert.Contains("Wavelength", rows[0]);
            Assert.Contains("Intensity", rows[0]);
            Assert.Equal(2, data.Length);
            Assert.Contains("100.00", data[0]);
            // Every data row has a decimal point and the header holds the column names, so this
            // counts the 400 points.
            Assert.Equal(400, rows.Count(r => r.Contains(".") && !r.Contains("Wavelength")));
        }

        [Fact]
        public void CleanItemIsNotRewritten()
        {
            string root = Spectra.NewRoot();
            DataFile file = Spectra.Create(root);
            file.Open();
            Assert.Equal(1, file.DataList.Count);

            string raw = file.FilePath + "\\data1\\rawdata";
            // Back-dating rawdata to 2000 makes any rewrite visible: if Close wrote the unchanged
            // item again, the year would change.
            File.SetLastWriteTimeUtc(raw, new System.DateTime(2000, 1, 1));
            file.Close();
            Assert.Equal(2000, File.GetLastWriteTimeUtc(raw).Year);
        }

        [Fact]
        public void CreatingAgainReplacesTheOldFile()
        {
            string root = Spectra.NewRoot();
            DataFile first = Spectra.Create(root);
            // The junk text in condition.config must not survive the second Create with the same
            // name; the condition read back still names Fe.
            File.WriteAllText(first.FilePath + "\\condition.config", "stale");
            DataFile again = Spectra.Create(root, "spec", new[] { 2.0, 1.9 }, new[] { 1.0, 2.0 });
            again.Open();
            Assert.Equal(Element.Fe, ((CondSTProp)again.Condition).XRays[0].Element);
            Assert.Equal(new[] { 2.0, 1.9 }, ((DataST)again.DataList[0]).GetWavelengthArray());
        }
    }
}
