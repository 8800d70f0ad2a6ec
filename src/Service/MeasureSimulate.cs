namespace Calvetix.XB.Epma.Service
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Condition;
	using Calvetix.XB.Epma.Data;
	using Calvetix.XB.Epma.Data.STProps;
	using Calvetix.XB.Epma.Props;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// Measurement without the instrument: the simulate-mode switch, its typical peak list, and data files
	/// made from given spectra.
	/// </summary>
	public static class MeasureSimulate
	{
		private static readonly List<PeakListProp> typicalPeaks = new List<PeakListProp>
		{
			Peak(Element.Cu, XRayType.Ka, 1.5418, 0.0050, 1000),
			Peak(Element.Fe, XRayType.Ka, 1.9373, 0.0060, 1000),
			Peak(Element.Ti, XRayType.Ka, 2.7497, 0.0080, 1000),
			Peak(Element.Si, XRayType.Ka, 7.1254, 0.0200, 1000),
		};

		/// <summary>
		/// Gets or sets whether measurements are simulated, so that their end reports the typical peak list
		/// instead of searching the measured data. Off unless set.
		/// </summary>
		public static bool SimulateMode { get; set; }

		/// <summary>Gets the typical peaks that simulate mode reports.</summary>
		public static List<PeakListProp> TypicalPeakList
		{
			get { return typicalPeaks; }
		}

		/// <summary>
		/// Writes a new ST data file holding one spectrum, replacing one of the same name, and returns it open.
		/// </summary>
		/// <param name="sample">The group, sample, subset and file names, the comment and the time-stamp rule.</param>
		/// <param name="cond">The measurement condition; its first sequence names the channel of the spectrum.</param>
		/// <param name="wavelength">The wavelengths of the spectrum, in Å.</param>
		/// <param name="intensity">The counts of the spectrum.</param>
		/// <param name="rootDir">The root folder, or empty for the default data root.</param>
		/// <returns>The open data file.</returns>
		public static DataFile CreateST(SampleProp sample, CondSTProp cond, double[] wavelength, double[] intensity, string rootDir)
		{
			string root = string.IsNullOrEmpty(rootDir) ? ServiceBase<ConfigService>.Provider.SysGlobal.DataRoot : rootDir;
			string name = sample.FileName;
			if (sample.TimeStamp != DataFileNameTimeStamp.No)
			{
				name += DateTime.Now.ToString("_yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
			}

			DataFile file = new DataFile(root + "\\" + sample.GroupName + "\\" + sample.SampleName + "\\" + sample.SubsetName + "\\" + name + ".dat");
			if (Directory.Exists(file.FilePath))
			{
				// A new data file replaces an old one of the same name whole.
				Directory.Delete(file.FilePath, true);
			}

			file.Condition = PropsBase.Clone(cond);
			file.Props.Comment = sample.SampleComment;
			file.Props.Analyzer = AnalyzerType.ST;
			file.DataList = new DataSTList();

			CondMeasureSeqProp sequence = cond.Sequences.Count > 0 ? cond.Sequences[0] : null;
			int slot = 0;
			while (sequence != null && slot < (int)CondMeasureSeqProp.Item.Ch5 && (int)sequence[(CondMeasureSeqProp.Item)slot] < 0)
			{
				slot++;
			}

			DataST data = new DataST();
			data.DataFile = file;
			data.Channel = slot + 1;
			data.CopyRawData(wavelength, intensity);
			file.DataList.AddData(data);
			file.Close();
			return file;
		}

		private static PeakListProp Peak(Element element, XRayType type, double peakWL, double halfWidth, double netIntensity)
		{
			PeakListProp peak = new PeakListProp();
			peak.Element = element;
			peak.XRayType = type;
			peak.XRayName = type.ToString();
			peak.PeakWL = peakWL;
			peak.HalfMargin = halfWidth;
			peak.LeftHalfMargin = halfWidth / 2;
			peak.RtHalfMargin = halfWidth / 2;
			peak.BGMinusWL = peakWL - 4 * halfWidth;
			peak.BGPlusWL = peakWL + 4 * halfWidth;
			peak.NetIntensity = netIntensity;
			peak.AsymmetricIndex = 1;
			return peak;
		}

		/// <summary>
		/// One typical peak: the members of a peak's information that simulate mode reports.
		/// </summary>
		public class PeakListProp : PeakInfoProp
		{
		}
	}
}
