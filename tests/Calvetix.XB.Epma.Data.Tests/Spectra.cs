/*
 * Builds synthetic test data: a wavelength grid, counts from a sloping background plus three
 * Gaussian peaks, a one-line Fe Ka condition on LIF, and a fresh temp folder. Create feeds these
 * to MeasureSimulate.CreateST to write a data file. Open then reads that file back through
 * DataST.GetDataFiles and OpenDataFiles. The file also defines an xUnit collection with parallel
 * runs turned off for tests that change shared state.
 */
using System;
using System.IO;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Data;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Service;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    /// <summary>Tests that set shared state (environment unit, simulate mode, the instrument stand-in) run alone.</summary>
    [CollectionDefinition(Spectra.SharedState, DisableParallelization = true)]
    public class SharedStateCollection
    {
    }

    /// <summary>Made spectra and the data files that hold them.</summary>
    internal static class Spectra
    {
        /// <summary>
        /// Tests join that collection with [Collection(Spectra.SharedState)] using this exact name.
        /// </summary>
        public const string SharedState = "Shared state";

        /// <summary>Peaks of the made spectrum: wavelength (Å), height, sigma (Å).</summary>
        public static readonly double[,] Peaks = { { 2.1031, 600, 0.0045 }, { 1.9373, 2400, 0.005 }, { 1.6592, 900, 0.0046 } };

        /// <summary>
        /// Points run evenly from start to end, both ends included. The default runs downward, 2.2
        /// to 1.5 Å in 399 steps of about 0.00175 Å. A count of 0 gives an empty array, and a count
        /// of 1 gives NaN from 0/0.
        /// </summary>
        public static double[] Wavelengths(int count = 400, double start = 2.2, double end = 1.5)
        {
            double[] wl = new double[count];
            for (int i = 0; i < count; i++)
            {
                wl[i] = start + (end - start) * i / (count - 1);
            }

            return wl;
        }

        public static double[] Counts(double[] wl)
        {
            double[] y = new double[wl.Length];
            for (int i = 0; i < wl.Length; i++)
            {
                // The background rises linearly from 60 at 1.5 Å to 100 at 2.2 Å.
                y[i] = 60 + 40 * (wl[i] - 1.5) / 0.7;
                for (int p = 0; p < Peaks.GetLength(0); p++)
                {
                    double d = (wl[i] - Peaks[p, 0]) / Peaks[p, 2];
                    // A Gaussian adds the full height at its centre, e.g. 2400 at 1.9373 Å. One
                    // sigma away it adds 2400·e^-0.5 ≈ 1456.
                    y[i] += Peaks[p, 1] * Math.Exp(-0.5 * d * d);
                }
            }

            return y;
        }

        public static CondSTProp Condition(int channel = 2)
        {
            CondSTProp cond = new CondSTProp();
            XRayProp xray = new XRayProp();
            xray.Element = Element.Fe;
            xray.XRayType = XRayType.Ka;
            xray.XRayName = "Ka";
            xray.CrystalType = CrystalType.LIF;
            xray.CrystalName = "LIF";
            xray.Channel = channel;
            xray.Integral = 2;
            xray.PKSearchUDefDwell = 0.5;
            // The search window matches the default grid's range.
            xray.PKSearchWLMax = new Wavelength(2.2, WavelengthUnit.Å);
            xray.PKSearchWLMin = new Wavelength(1.5, WavelengthUnit.Å);
            cond.XRays.Add(xray);
            CondMeasureSeqProp seq = new CondMeasureSeqProp();
            // The sequence item is picked as channel − 1, so channel 2 sets item 1 to 0.
            seq[(CondMeasureSeqProp.Item)(channel - 1)] = 0;
            cond.Sequences.Add(seq);
            return cond;
        }

        public static string NewRoot()
        {
            // The "N" format gives 32 hex digits without hyphens, making a unique folder under
            // epma-tests.
            string root = Path.Combine(Path.GetTempPath(), "epma-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            return root;
        }

        public static DataFile Create(string root, string name = "spec", double[] wl = null, double[] counts = null)
        {
            SampleProp sample = new SampleProp();
            sample.GroupName = "Group";
            sample.SampleName = "Sample";
            sample.SubsetName = "Subset";
            sample.FileName = name;
            sample.SampleComment = "made";
            sample.TimeStamp = DataFileNameTimeStamp.No;
            // Default counts are computed from the grid actually used, so both arrays have the
            // same length.
            wl = wl ?? Wavelengths();
            return MeasureSimulate.CreateST(sample, Condition(), wl, counts ?? Counts(wl), root);
        }

        /// <summary>Creates a data file and opens it as the library does.</summary>
        public static DataST Open(string root, string name = "spec")
        {
            DataFile file = Create(root, name);
            // Only one path is passed, so the first opened DataST is the one created.
            return DataST.OpenDataFiles(DataST.GetDataFiles(new[] { file.FilePath }))[0];
        }
    }
}
