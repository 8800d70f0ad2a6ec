/*
 * Reads a two-column spectrum text file, builds a one-X-ray condition from it and stores it as an
 * ST data file, then reopens that file and smooths and peak-searches the spectrum. It prints the
 * peaks and the raw-data export and writes a picture to a file. The wavelength and count lists
 * from parsing feed both the condition's peak-search limits and the drawing's axis limits. The
 * data file stays open until the final Close, which writes back whatever changed.
 */
namespace SpectrumExample
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Condition;
	using Calvetix.XB.Epma.Data;
	using Calvetix.XB.Epma.Data.STProps;
	using Calvetix.XB.Epma.DrawLib;
	using Calvetix.XB.Epma.Props;
	using Calvetix.XB.Epma.Service;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// Reads a spectrum (wavelength in Å, counts), stores it as an ST data file, processes it, searches its
	/// peaks, prints them and the raw-text export, and draws it into a PNG file.
	/// Usage: SpectrumExample.exe input.txt [output.png] [dataRoot]
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: SpectrumExample input.txt [output.png] [dataRoot]");
				// Exit code 2 marks a usage error; a successful run returns 0.
				return 2;
			}

			List<double> wavelengths = new List<double>();
			List<double> counts = new List<double>();
			foreach (string line in File.ReadAllLines(args[0]))
			{
				string[] fields = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
				// Lines with fewer than two fields or starting with # are skipped. Any other line
				// must hold numbers in invariant format, or the parse throws.
				if (fields.Length >= 2 && !line.TrimStart().StartsWith("#"))
				{
					wavelengths.Add(double.Parse(fields[0], CultureInfo.InvariantCulture));
					counts.Add(double.Parse(fields[1], CultureInfo.InvariantCulture));
				}
			}

			string picture = args.Length > 1 ? args[1] : "spectrum.png";
			string root = args.Length > 2 ? args[2] : string.Empty;

			// The condition: one X-ray measured with LIF on channel 2.
			CondSTProp condition = new CondSTProp();
			XRayProp xray = new XRayProp();
			xray.Element = Element.Fe;
			xray.XRayType = XRayType.Ka;
			xray.XRayName = "Ka";
			xray.CrystalType = CrystalType.LIF;
			xray.CrystalName = "LIF";
			xray.Channel = 2;
			xray.Integral = 1;
			// The first parsed wavelength becomes the upper search limit and the last the lower
			// one, so a file listed from long to short wavelength keeps max above min. An empty
			// file throws here.
			xray.PKSearchWLMax = new Wavelength(wavelengths[0], WavelengthUnit.Å);
			xray.PKSearchWLMin = new Wavelength(wavelengths[wavelengths.Count - 1], WavelengthUnit.Å);
			condition.XRays.Add(xray);
			CondMeasureSeqProp sequence = new CondMeasureSeqProp();
			// Channel 2 maps to slot Ch2, which gets X-ray index 0 (the only X-ray added). The
			// other slots stay -1, so opening the file makes one data item, on channel 2.
			sequence[(CondMeasureSeqProp.Item)(xray.Channel - 1)] = 0;
			condition.Sequences.Add(sequence);

			SampleProp sample = new SampleProp();
			sample.GroupName = "Example";
			sample.SampleName = "Steel";
			sample.SubsetName = "Subset1";
			sample.FileName = Path.GetFileNameWithoutExtension(args[0]);
			sample.SampleComment = "Read from " + Path.GetFileName(args[0]);
			sample.TimeStamp = DataFileNameTimeStamp.No;

			DataFile created = MeasureSimulate.CreateST(sample, condition, wavelengths.ToArray(), counts.ToArray(), root);
			Console.WriteLine("Data file: " + created.FilePath);

			DataFile[] files = DataST.GetDataFiles(new[] { created.FilePath });
			DataST spectrum = DataST.OpenDataFiles(files)[0];
			// The stored processing settings are copied in first, so only the fields set below
			// differ from them.
			STProcessProp process = new STProcessProp();
			((STDataProcProp)spectrum.DataProp).STProcess.CopyTo(process);
			process.WaveFormProcess.Smoothing = true;
			process.WaveFormProcess.Mode = SmoothingMethod.Moving;
			process.WaveFormProcess.Points = 5;
			process.WaveFormProcess.Counts = 1;
			process.PeakSearch.PeakSearchRange = true;
			process.PeakSearch.PeakSearchSensitivity = 80;
			spectrum.ProcessWaveform(process);
			PropsList<PeakInfoProp> peaks = spectrum.PeakSearch(process);
			foreach (PeakInfoProp peak in peaks)
			{
				// Each found peak gets a matching empty PeakPosProp appended alongside it.
				process.PeakInfo.Add(peak);
				process.Peakpos.Add(new PeakPosProp());
			}

			spectrum.SetSTProcessProp(process);

			Console.WriteLine("Peaks:");
			foreach (PeakInfoProp peak in peaks)
			{
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0,-8} {1,9:F4} Å  net {2,10:F1}  FWHM {3:F4} Å", peak.PeakName, peak.PeakWL, peak.NetIntensity, peak.HalfMargin));
			}

			Console.WriteLine("Raw data:");
			Console.Write(string.Concat(spectrum.ExportRawData("Wavelength(Å)", "Intensity(counts)")));

			DrawParams draw = new DrawParams();
			draw.ViewType = ViewType.GraphSTViewST;
			draw.WaveFormType = WaveformType.Presentation;
			draw.Coord.X = 80;
			draw.Coord.Y = 40;
			draw.Coord.Width = 680;
			draw.Coord.Height = 400;
			// Same reversed order as the search limits: the first wavelength is the upper X limit.
			draw.XMax = wavelengths[0];
			draw.XMin = wavelengths[wavelengths.Count - 1];
			draw.YMin = 0;
			// Adds 10% headroom, e.g. a highest intensity of 2000 gives YMax 2200.
			draw.YMax = spectrum.GetMaxIntensity(draw.XMax, draw.XMin) * 1.1;
			draw.FontSize = 9;
			draw.DefaultFontName = Constants.DEFAULTFONT;
			using (MemoryStream image = spectrum.MakeSpecificImage(800, 500, draw, process))
			{
				File.WriteAllBytes(picture, image.ToArray());
			}

			Console.WriteLine("Picture: " + Path.GetFullPath(picture));
			// Close saves each data item whose settings report a change, plus the condition,
			// properties and list settings when they changed or their file is missing.
			files[0].Close();
			return 0;
		}
	}
}
