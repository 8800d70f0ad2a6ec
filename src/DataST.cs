/*
 * Holds one measured ST spectrum as paired wavelength and intensity arrays. It fills them during a
 * measurement, smooths them and removes a baseline, searches and labels peaks, and draws the
 * result as a graph or metafile image. Measurement events arrive in order (prepare, begin,
 * integral begin, repeated OnMeasure and current updates, integral end, position end, end), and
 * each sums partial counts into rawdata; the last runs waveform processing and peak search.
 * Drawing reads rawdata together with the STDataProcProp held in DataProp, converting Å to nm or
 * eV when the configured unit asks. Rawdata is saved with BinaryFormatter next to a Draw.config
 * file of drawing properties, and one lock object guards the dirty flag, loading, saving and most
 * measurement buffers.
 */
namespace Calvetix.XB.Epma.Data
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Drawing2D;
	using Calvetix.XB.Epma.Condition;
	using Calvetix.XB.Epma.DrawLib;
	using Calvetix.XB.Epma.Manager;
	using Calvetix.XB.Epma.MathLib;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Props;
	using Calvetix.XB.Epma.Service;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// DataST データクラス
	/// </summary>
	public sealed class DataST : Data
	{
		// Local Property
		private STProps.STProcessProp _workSTProcessProp = new STProps.STProcessProp();

		// Rawdata
		[Serializable]
		private class Rawdata
		{
			/// <summary>
			/// Raw counts per measurement point, where index i pairs with wavelength[i].
			/// BinaryFormatter stores these private fields by name, so renaming them changes the
			/// saved format that LoadData reads back.
			/// </summary>
			private double[] intensity;		// [counts]
			/// <summary>
			/// Wavelength per point in Å, stored in descending order by the search helpers'
			/// conventions; the drawing and export code converts from Å. A zero entry marks the end
			/// of valid points for ExportRawData and for the tail search in GetBGvals.
			/// </summary>
			private double[] wavelength;

			/// <summary>
			/// Smoothed, Baseline and BaselineRemoved stay null until ProcessWaveform runs. Readers
			/// such as GetMaxIntensity, GetIntensity and DrawGraphST index them directly, so the
			/// waveform must be processed before those waveform types are requested.
			/// </summary>
			internal double[] Smoothed;
			internal double[] Baseline;
			internal double[] BaselineRemoved;
			/// <summary>
			/// Sum of dwell times added at the end of each successful integral pass.
			/// IsMeasureComplete treats any positive value as a finished measurement, and DwellTime
			/// substitutes 1 while it is 0.
			/// </summary>
			internal double totalDwell;

			public double[] Intensity
			{
				get
				{
					return this.intensity;
				}
				internal set
				{
					this.intensity = value;
				}
			}

			public double[] Wavelength
			{
				get
				{
					return this.wavelength;
				}
				internal set
				{
					this.wavelength = value;
				}
			}
		}

		/// <summary>
		/// Allows only the raw data type when reading saved raw data.
		/// </summary>
		private sealed class RawdataBinder : SerializationBinder
		{
			/// <summary>
			/// Every type name other than the full name of the nested Rawdata class throws
			/// SerializationException, so LoadData binds only to Rawdata; the assemblyName argument
			/// is not consulted.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Rawdata).FullName)
				{
					return typeof(Rawdata);
				}

				throw new SerializationException("Unexpected type: " + typeName);
			}
		}

		/// <summary>
		/// Load replaces this object as a whole, while the measurement handlers fill its arrays in
		/// place.
		/// </summary>
		private Rawdata rawdata = new Rawdata();

		/// <summary>
		/// Taken by Dirty, Load, SaveAs and the measurement handlers that change the shared count
		/// buffers; OnMeasureCurrent rebuilds rawdata without taking it.
		/// </summary>
		private object lck = new object();							//排他オブジェクト

		/// <summary>
		/// Set when rawdata changes in CopyRawData or ProcessWaveform, and cleared after Load or a
		/// save; SaveAs writes rawdata only while it is set.
		/// </summary>
		private bool dirty;

		/// <summary>
		/// These three fields cache the spectrum's IntensityBG, IntensityFS and StepValue.
		/// UpdateRawdata raises _maxIntensity as counts arrive and writes all three back to the
		/// spectrum properties.
		/// </summary>
		private double _minIntensity;
		private double _maxIntensity;
		private double _stepValue;

        //Application Settings for User
        private static Props.AppSTUserConfigProp appSTUserProp = UserService.LoadAppConfig(AnalyzerType.ST) as Props.AppSTUserConfigProp;

        //Application Settings for System
        private static Props.AppSTConfigProp appSTConfigProp = ConfigService.GetAnalyzerConfig(AnalyzerType.ST) as Props.AppSTConfigProp;

		/// <summary>
		/// Snapshot of the static user STGraphDisp settings, taken once in the constructor.
		/// </summary>
		private Props.AppSTGraphDispSettingsProp _workGraphSettingProp = new Props.AppSTGraphDispSettingsProp();

		/// <summary>
		/// Copied into DrawParams on every draw; the measurement events move it through
		/// Integration, EndIntegration and End.
		/// </summary>
		private Measure measureState;
		private WaveformType waveForm;
		/// <summary>
		/// These flags are read only by Draw(Graphics, int, int), which adds the analytical line,
		/// curve fitting and peak composition overlays after the main spectrum when each is set.
		/// </summary>
		private bool analyticalLine;
		private bool curveFitting;
		private bool peakGousei;

        /// <summary>
        /// Scratch copies refreshed from DataProp before each overlay is drawn, so the overlay code
        /// edits these copies rather than the stored properties.
        /// </summary>
        private STProps.PeakCompProp _pkprop = new STProps.PeakCompProp();
        private STProps.CurveProp _curveProp = new STProps.CurveProp();
        /// <summary>
        /// One renderer per ViewType for DrawGraphST, created in the constructor and reused on
        /// every draw.
        /// </summary>
        private GraphSTViewList graphSTViewList;
        private GraphSTSpectalExtraction graphSpectExt;
        private GraphSTViewST graphSTViewST;

		/// <summary>
		/// Renderer for the main spectrum line, reused across Draw calls and reconfigured each
		/// time.
		/// </summary>
		private DrawData drawData;
		/// <summary>
		/// Peak label renderer, created anew by SetPeakList whenever peaks exist and null until
		/// then.
		/// </summary>
		private DrawPeakNames peakStrings;
		/// <summary>
		/// Last x and y arrays prepared for drawing; SetPeakList indexes both by each peak's point
		/// index, so they must come from the same draw.
		/// </summary>
		private double[] xValues;
		private double[] yValues;

		private double _totalDwellTime;

		public const double rateLocationX = 0.08;				// Rate of location of the graph 

		public const double rateLocationY = 0.12;

        private List<DataST> _calculationDataList = new List<DataST>();


		//----------------------------------------
		//算出データ
		//----------------------------------------
		// スタンダードデータと線が依存の格納
		private double[][] dStdWL = new double[16][];					// 標準試料 WL 16
		private double[][] dStdCNT = new double[16][];					// 標準試料 CNT 16
		// カーブフィッティングデータの格納
		private double[][] dCurveWL = new double[5][];					// カーブフィッティング WL
		private double[][] dCurveInt = new double[5][];				// カーブフィッティング Int
		// コンポジット		
		private double[] gouseiWavelength;
		/// <summary>
		/// Peak composition result, a weighted sum of resampled standard spectra built by
		/// SetResultProfile and drawn by DrawforPeakGousei.
		/// </summary>
		private double[] gouseiIntensity;
		private double[] gouseiCoef;

		/// <summary>
		/// Spectrum cut by PrepareSTCutFile between the extraction wavelengths, possibly resampled;
		/// SaveSpectralExtracted writes it out and GetExtractedSpectralData hands it back by
		/// reference.
		/// </summary>
		private double[] wavelengthSpec;
		private double[] intensitySpec;
		/// <summary>
		/// Output buffers for the resampling step in PrepareSTCutFile, copied into wavelengthSpec
		/// and intensitySpec afterwards.
		/// </summary>
		private double[] outWL;
		private double[] outInten;
		private double[] intensitycalc = new double[10];						// 標準試料の計算結果 10ポイント
		private double[] wl = new double[10];									// カーソルの位置

		// スペクトル抽出
		private double[] dFeedingInt;

		//---------------------------------------
		// 縦軸のスケールの為のポイント
		//---------------------------------------
		private List<int> wavelengthScalePnt = new List<int>();
		private List<int> wavelengthScaleSubPnt = new List<int>();
		private List<int> intensityScalePnt = new List<int>();
		private List<int> intensityScaleSubPnt = new List<int>();

		//---------------------------------------
		// ハンドル用の座標データ
		//---------------------------------------
		private List<Rectangle> handleCentre = new List<Rectangle>();
		private List<Rectangle> handleLHM = new List<Rectangle>();
		private List<Rectangle> handleRHM = new List<Rectangle>();
		/// <summary>
		/// Exports the raw data as text rows.
		/// </summary>
		public List<string> ExportRawData(string wavelength, string Intensity)
		{
			// Collects the header lines first and then one line per data point; the caller
			// supplies the two column titles as text.
			List<string> sbList = new List<string>();
			string indent = "  ";
			// Tab-separated columns without a border. BeginData restarts the manager for the
			// header and again for each data row.
			TextTableMan man = new TextTableMan(TextTableDir.Left2RightWithoutBorder);
			man.Gap = "\t";
			man.BeginData();
			// Column widths come from the longest F5 text of any value, so each column is wide
			// enough for its widest number.
			int maxWLength = GetArrayMaxLength(this.rawdata.Wavelength);
			int maxWContsLength = GetArrayMaxLength(this.rawdata.Intensity);

			//ヘッダ部
			man.AddHeader(indent + wavelength, maxWLength + 2);
			// The intensity header width is twice the longest intensity text, giving that column
			// extra room.
			man.AddHeader(indent + Intensity, maxWContsLength + maxWContsLength);

			// TitleRow can span several lines. Splitting on '\n' and adding the newline back to
			// every piece except the last keeps each list entry a complete line.
			string[] listBuff = man.TitleRow.Split('\n');
			for (int i = 0; i < listBuff.Length - 1; i++)
			{
				listBuff[i] += "\n";
			}
			sbList.AddRange(listBuff);

			//内容行
			int divideVal = 1;									// 照射角
			// Stored wavelengths are in Å. When nm is the environment unit, each value is divided
			// by 10 and printed with one more decimal, so 12.3456 Å becomes 1.23456 nm.
			string format = "F4";
			if (Wavelength.EnvironmentUnit == WavelengthUnit.nm)	// 波長
			{
				divideVal = 10;
				format = "F5";
			}

			// One row per stored point, stopping at the first zero wavelength; any points after it
			// are left out, even if they are nonzero.
			for (int i = 0; i < this.rawdata.Intensity.Length; i++)		// データ数分
			{
				if (this.rawdata.Wavelength[i] == 0)
				{
					break;	// WaveLengths underzero is for (Start - End) GR Ratio and then stop this line from writing.
				}

				man.BeginData();
				// InvariantCulture keeps a dot as the decimal separator whatever the machine's
				// locale is.
				man.AddData(indent + (this.rawdata.Wavelength[i] / divideVal).ToString(format, CultureInfo.InvariantCulture), TextTableAlign.Right);
				man.AddData(indent + this.rawdata.Intensity[i].ToString("F2", CultureInfo.InvariantCulture), TextTableAlign.Right);
				man.EndData();
				sbList.Add(man.DataRow);
			}

			return sbList;
		}

		/// <summary>
		/// Gets the maximum length of the array.
		/// </summary>
		/// <param name="data">Numeric array.</param>
		/// <returns>Gets the maximum length of the array.</returns>
		private static int GetArrayMaxLength(double[] data)
		{
			// Returns 0 for an empty array, and a null array throws. For example, 12.5 formats as
			// "12.50000", which has length 8.
			int len = 0;
			for (int i = 0; i < data.Length; i++)
			{
				if (len < data[i].ToString("F5", CultureInfo.InvariantCulture).Length)
				{
					len = data[i].ToString("F5", CultureInfo.InvariantCulture).Length;
				}
			}

			return len;
		}

		public WaveformType WaveForm
		{
			get
			{
				return this.waveForm;
			}
			set
			{
				this.waveForm = value;
			}
		}

		public bool AnalyticalLine
		{
			get
			{
				return this.analyticalLine;
			}
			set
			{
				this.analyticalLine = value;
			}
		}

		public bool CurveFitting
		{
			get
			{
				return this.curveFitting;
			}
			set
			{
				this.curveFitting = value;
			}
		}

		public bool PeakGousei
		{
			get
			{
				return this.peakGousei;
			}
			set
			{
				this.peakGousei = value;
			}
		}

		/// <summary>
		/// Set from rawdata.totalDwell at the end of Load only; during a measurement DwellTime
		/// reads rawdata directly instead.
		/// </summary>
		public double TotalDwellTime
		{
			get
			{
				return _totalDwellTime;
			}
			set
			{
				this._totalDwellTime = value;
			}
		}

		//MAX強度
		public double MaxIntensity
		{
			// Maps straight to the spectrum's IntensityFS, which is the top of the vertical axis.
			// The cast assumes DataProp is an STDataProcProp, as the constructor sets it.
			get
			{
				return (this.DataProp as STProps.STDataProcProp).Spectrum.IntensityFS;
			}
			set
			{
				(this.DataProp as STProps.STDataProcProp).Spectrum.IntensityFS = value;
			}
		}

		//MIN強度
		public double MinIntensity
		{
			get
			{
				// Maps to IntensityBG, the bottom of the vertical axis; InitializeSpectrumProp
				// sets it to 0.
				return (this.DataProp as STProps.STDataProcProp).Spectrum.IntensityBG;
			}
			set
			{
				(this.DataProp as STProps.STDataProcProp).Spectrum.IntensityBG = value;
			}
		}

		//縦軸分割値
		public double StepValue
		{
			get
			{
				// Division step for the vertical axis, kept with the spectrum properties.
				return (this.DataProp as STProps.STDataProcProp).Spectrum.StepValue;
			}
			set
			{
				(this.DataProp as STProps.STDataProcProp).Spectrum.StepValue = value;
			}
		}

		//開始波長
		public double StartWL
		{
			get
			{
				// StartWL is the larger wavelength: PrepareDrawParams places it on XMax and EndWL
				// on XMin, and the range scans treat start as the upper bound.
				return (this.DataProp as STProps.STDataProcProp).Spectrum.WavelengthStart;
			}
			set
			{
				(this.DataProp as STProps.STDataProcProp).Spectrum.WavelengthStart = value;
			}
		}

		//終了波長
		public double EndWL
		{
			get
			{
				// Lower wavelength bound in Å, initialised from the X-ray's PKSearchWLMin.
				return (this.DataProp as STProps.STDataProcProp).Spectrum.WavelengthEnd;
			}
			set
			{
				(this.DataProp as STProps.STDataProcProp).Spectrum.WavelengthEnd = value;
			}
		}

		/// <summary>
		/// Dwell time
		/// </summary>
		internal void SetDwellTime(double totalDwell)
		{
			// Overwrites the stored total; OnMeasureIntegralEnd adds to the same field during
			// measurement.
			this.rawdata.totalDwell = totalDwell;
		}

		/// <summary>
		/// データ数を格納しています。
		/// </summary>
		private int datacount;		//データ数
		/// <summary>
		/// Number of points, taken from the loaded intensity length in Load or from the first size
		/// in OnMeasurePrepareData. The measurement buffers are allocated at this length.
		/// </summary>
		public int Datacount
		{
			get
			{
				return this.datacount;
			}
		}

		/// <summary>
		/// Both settings objects are static and shared by every DataST. PeakSearch, PeakSearchSim
		/// and SetDefaultSettings reload appSTConfigProp, and all instances then see the new
		/// object.
		/// </summary>
		public Props.AppSTUserConfigProp AppSTUserProp
		{
			get
			{
				return appSTUserProp;
			}
		}

		public Props.AppSTConfigProp AppPropsBase
		{
			get
			{
				return appSTConfigProp;
			}
		}

		/// <summary>
		/// Scans the points whose wavelength lies between end and start inclusive, where start is
		/// the larger value; for example, start 5.0 and end 4.0 keep points with 4.0 &lt;= λ &lt;=
		/// 5.0. The result is 0 when there is no raw intensity or no point in range, and it never
		/// drops below 0 because max starts at 0.
		/// </summary>
		public double GetMaxIntensity(WaveTypes waveType, double start, double end)
		{
			double max = 0;
			if (this.rawdata.Intensity != null)
			{
				double[] intensity;
				// Smoothed and BaselineRemoved are null until ProcessWaveform has run.
				if ( waveType == WaveTypes.Smoothed)
				{
					intensity = this.rawdata.Smoothed;
				}
				else if (waveType == WaveTypes.BaselineRemoved)
				{
					intensity = this.rawdata.BaselineRemoved;
				}
				else
				{
					intensity = this.rawdata.Intensity;
				}

				// The loop runs over the chosen intensity array but reads Wavelength with the same
				// index, so both arrays need the same length.
				for (int i = 0; i < intensity.Length; i++)
				{
					if (this.rawdata.Wavelength[i] <= start && this.rawdata.Wavelength[i] >= end)
					{
						if (max < intensity[i])
						{
							max = intensity[i];
						}
					}
				}
			}
			
			return max;
		}

		public double GetMaxIntensity(double start, double end)
		{
			return GetMaxIntensity(WaveTypes.Rawdata, start, end);
		}


		/// <summary>
		/// Copies both sources into freshly allocated arrays, so later edits of the caller's arrays
		/// do not reach rawdata. Setting dirty makes the next SaveAs write the new data.
		/// </summary>
		public void CopyRawData(double[] srcWavelength, double[] srcIntensity)
		{
			this.rawdata.Wavelength = null;
			this.rawdata.Wavelength = new double[srcWavelength.Length];
			srcWavelength.CopyTo(this.rawdata.Wavelength, 0);
			this.rawdata.Intensity = null;
			this.rawdata.Intensity = new double[srcIntensity.Length];
			this.rawdata.Intensity.Initialize();
			srcIntensity.CopyTo(this.rawdata.Intensity, 0);
			this.dirty = true;
		}

		/// <summary>
		/// Returns true when rawdata changed or the base reports changes. The local flag is set to
		/// true while the base is asked and reset only when the base says no, so a base change also
		/// latches this flag and makes the next SaveAs write rawdata.
		/// </summary>
		public override bool Dirty
		{
			get
			{
				lock (this.lck)
				{
					if (this.dirty)
					{
						return this.dirty;
					}

					this.dirty = true;
					if (base.Dirty)
					{
						return this.dirty;
					}

					this.dirty = false;
					return this.dirty;
				} // lock
			}
		}

		/// <summary>
		/// Writes into DataFolderPath, replacing any existing file of that name; FileShare.None
		/// keeps other openers out while the write runs.
		/// </summary>
		private void SaveData(string name, Rawdata data)
		{
			using (Stream fs = new FileStream(this.DataFolderPath + "\\" + name, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				IFormatter formatter = new BinaryFormatter();
				formatter.Serialize(fs, data);
			}
		}

		/// <summary>
		/// Reads the file that SaveData wrote. The binder limits the formatter to the Rawdata type,
		/// and a missing file throws from FileStream.
		/// </summary>
		private Rawdata LoadData(string name)
		{
			using (Stream fs = new FileStream(this.DataFolderPath + "\\" + name, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				IFormatter formatter = new BinaryFormatter();
				formatter.Binder = new RawdataBinder();
				return (Rawdata)formatter.Deserialize(fs);
			}
		}

		/// <summary>
		/// Loads the base data, then rawdata, then Draw.config if it exists. Without Draw.config,
		/// only the spectrum line color and style are set from the configured drawing settings.
		/// </summary>
		public override void Load(string path)
		{
			lock (this.lck)
			{
				base.Load(path);
				this.rawdata = this.LoadData("rawdata");
				// datacount follows the loaded intensity length, so a stored object without
				// intensity data throws here.
				this.datacount = this.rawdata.Intensity.GetLength(0);

				if (File.Exists(path + "\\Draw.config"))
				{
					//既存のデータを開く場合
					// 描画プロパティの読み込み
					this.DataProp.Load(path + "\\Draw.config");

					// ピーク情報が保存されていない場合の対応
					if ((this.DataProp as STProps.STDataProcProp).STProcess.Peakpos == null ||
						(this.DataProp as STProps.STDataProcProp).STProcess.PeakInfo == null ||
						(this.DataProp as STProps.STDataProcProp).STProcess.PeakInfo.Count != (this.DataProp as STProps.STDataProcProp).STProcess.Peakpos.Count)
					{
						// A list saved as null is read back as an empty one.
						if ((this.DataProp as STProps.STDataProcProp).STProcess.Peakpos == null)
						{
							(this.DataProp as STProps.STDataProcProp).STProcess[STProps.STProcessProp.Item.Peakpos] = new PropsList<STProps.PeakPosProp>();
						}
						// PeakInfo gets the same null replacement, so the count comparison and
						// loop below can run.
						if ((this.DataProp as STProps.STDataProcProp).STProcess.PeakInfo == null)
						{
							(this.DataProp as STProps.STDataProcProp).STProcess[STProps.STProcessProp.Item.PeakInfo] = new PropsList<STProps.PeakInfoProp>();
						}
						(this.DataProp as STProps.STDataProcProp).STProcess.Peakpos.Clear();
						// Rebuilds Peakpos with one default entry per PeakInfo item, so indexes
						// match when SetPeaks pairs labels with positions; any saved label offsets
						// are dropped.
						foreach (STProps.PeakInfoProp item in (this.DataProp as STProps.STDataProcProp).STProcess.PeakInfo)
						{
							// ピーク位置プロパティの格納
							STProps.PeakPosProp posProp = new STProps.PeakPosProp();
							(this.DataProp as STProps.STDataProcProp).STProcess.Peakpos.Add(posProp);
						}
					}

					(this.DataProp as STProps.STDataProcProp).Spectrum.SpectrumFileName = this.DataFile.FilePath;
					(this.DataProp as STProps.STDataProcProp).Spectrum.ClearDirty();

				}
				else
				{
					//スペクトル開始の場合
					//チャンネルに対応する波長分散結晶のピークの色、線の種類の指定を行い表示させる
					CondSTProp condProp = this.DataFile.Condition as CondSTProp;

					// For each condition X-ray whose element equals the first X-ray's element, the
					// color comes from the drawing setting at that X-ray's index modulo the number
					// of settings. For example, index 7 with 5 settings uses entry 2. When several
					// X-rays match, the last one wins, and the modulo needs at least one drawing
					// setting.
					for (int i = 0; i < condProp.XRays.Count; i++)
					{
						if (condProp.XRays[i].Element.Equals(this.XRay.Element))
						{
							int numofDraw = appSTConfigProp.ApplicationSTDispSettings.DrawingSettingsST.Count;
							(this.DataProp as STProps.STDataProcProp).Spectrum.SpectrumLineColor = appSTConfigProp.ApplicationSTDispSettings.DrawingSettingsST[i % numofDraw].LineColorST;
							(this.DataProp as STProps.STDataProcProp).Spectrum.SpectrumLineStyle = LineStyle.Solid;
						}
					}
				}

				// Caches the axis values after either branch and copies STProcess into the working
				// copy. Dirty is cleared because a just-loaded object matches its files.
				this._maxIntensity = ((STProps.STDataProcProp)this.DataProp).Spectrum.IntensityFS;
				this._minIntensity = ((STProps.STDataProcProp)this.DataProp).Spectrum.IntensityBG;
				this._stepValue = ((STProps.STDataProcProp)this.DataProp).Spectrum.StepValue;
				(this.DataProp as STProps.STDataProcProp).STProcess.CopyTo(this._workSTProcessProp);
				this.dirty = false;
			}

			// Runs after the lock is released, using the rawdata that was just loaded.
			this.TotalDwellTime = this.rawdata.totalDwell;
		}

		/// <summary>
		/// The argument must be a PeakCompProp; its values are copied into DataProp and the object
		/// itself is not kept. Any other type yields null from the as cast, and the CopyTo call
		/// then throws.
		/// </summary>
		public void SetPeakCompProp(PropsBase prop)
		{
			(prop as STProps.PeakCompProp).CopyTo((this.DataProp as STProps.STDataProcProp).PeakComp);
		}

		/// <summary>
		/// Updates DataProp's STProcess and the working copy together, so the two stay equal.
		/// </summary>
		public void SetSTProcessProp(PropsBase prop)
		{
			(prop as STProps.STProcessProp).CopyTo((this.DataProp as STProps.STDataProcProp).STProcess);
			(prop as STProps.STProcessProp).CopyTo(this._workSTProcessProp);
		}

		/// <summary>
		/// Base data and rawdata are written only while the local dirty flag is set, and
		/// Draw.config only while the drawing properties are dirty. The two checks are independent,
		/// so a property change alone rewrites only Draw.config.
		/// </summary>
		public override void SaveAs(string path)
		{
			lock (this.lck)
			{
				if (this.dirty)
				{
					base.SaveAs(path);
					this.SaveData("rawdata", this.rawdata);
					this.dirty = false;
				}

				if ((this.DataProp.Dirty) && (this.DataProp != null))
				{
					this.DataProp.SaveAs(path + "\\Draw.config");
				}
			}
		}

		/// <summary>
		/// スペクトルプロパティの設定
		/// </summary>
		public void SetSpectrumProp()
		{
			// Refreshes the cached maximum and step from the spectrum properties; the cached
			// minimum is left as it is.
			this._maxIntensity = (this.DataProp as STProps.STDataProcProp).Spectrum.IntensityFS;
			this._stepValue = (this.DataProp as STProps.STDataProcProp).Spectrum.StepValue;
		}

		public XRayProp XRay
		{
			get
			{
				// Returns the first X-ray of the data file's condition, or null for an empty list.
				// Callers such as GetLabelString, GetIntensityArray(DrawParams) and
				// GetSpectralColor read its members directly, so they assume at least one X-ray.
				CondSTProp cs = (CondSTProp)this.DataFile.Condition;
				if (cs.XRays.Count > 0)
				{
					return cs.XRays[0];
				}

				return null;
			}
		}

		public double DwellTime()
		{
			// Returns 1 when no dwell is recorded, so CPS conversion divides by 1 and leaves
			// counts unchanged instead of dividing by zero.
			if (this.rawdata.totalDwell == 0)
			{
				return 1;
			}

			return this.rawdata.totalDwell;
		}

		/// <summary>
		/// ファイル抽出
		/// </summary>
		public static DataFile[] GetDataFiles(string[] subsetDatFilePathArray)
		{
			// The result has the same length as the input. Entries whose file does not exist at
			// the network location stay null, so callers must skip nulls, as OpenDataFiles does.
			DataFile[] dataFile = new DataFile[subsetDatFilePathArray.Length];

			for (int i = 0; i < subsetDatFilePathArray.Length; i++)
			{
				if (FileMan.FileExists(FileLocation.Network, FileType.DAT, subsetDatFilePathArray[i]))
				{
					dataFile[i] = ServiceBase<DataService>.Provider.Create(FileLocation.Network, FileType.DAT, subsetDatFilePathArray[i], true);
				}
			}

			return dataFile;
		}

		/// <summary>
		/// データリストの作成
		/// </summary>
		public static List<DataST> OpenDataFiles(DataFile[] files)
		{
			// Opens every non-null file and flattens all their data items into one list in file
			// order. An item that is not a DataST becomes a null entry through the as cast.
			List<DataST> dataList = new List<DataST>();

			foreach (DataFile data in files)
			{
				if (data != null)
				{
					data.Open();
					foreach (IData dataST in data.DataList)
					{
						dataList.Add(dataST as DataST);
					}
				}
			}

			return dataList;
		}

		/// <summary>
		/// 計算データリストの作成
		/// </summary>
		public static List<DataST> OpenDataFilesForCalculation(DataFile[] files)
		{
			// Performs the same steps as OpenDataFiles and returns a separate list.
			List<DataST> dataList = new List<DataST>();

			foreach (DataFile data in files)
			{
				if (data != null)
				{
					data.Open();
					foreach (IData dataST in data.DataList)
					{
						dataList.Add(dataST as DataST);
					}
				}
			}

			return dataList;
		}

		/// <summary>
		/// DataProp is set to a fresh STDataProcProp before anything copies from it. The copies of
		/// the static user graph settings and of STProcess are snapshots, not shared objects.
		/// </summary>
		public DataST() : base()
		{
			this.DataProp = new STProps.STDataProcProp();
			appSTUserProp.STGraphDisp.CopyTo(this._workGraphSettingProp);
			(this.DataProp as STProps.STDataProcProp).STProcess.CopyTo(this._workSTProcessProp);
			this.graphSTViewList = new GraphSTViewList();
			this.graphSpectExt = new GraphSTSpectalExtraction();
			this.measureState = Measure.Measured;
			this.graphSTViewST = new GraphSTViewST();					// スペクトル表示をSTに特化させるためにCreateしておく。
			drawData = new DrawData();
			// The step starts at 10 until Load or UpdateRawdata sets it.
			_stepValue = 10;
		}

		/// <summary>
		/// Returns intensities for the given waveform type. The smoothing settings come from the
		/// configured SmoothingsST entry whose CrystalName equals crystalName exactly; with no
		/// match, a copy of the raw counts is returned for every type. Moving-average mode forces
		/// degree 0 in each branch.
		/// </summary>
		public double[] GetIntensityArray(WaveformType type, string crystalName)
		{
			// 計算又はファイル読み込みを行う
			if (this.rawdata.Intensity == null)
			{
				// With no data yet, an empty array is returned rather than null.
				return new double[0];
			}

			// index stays -1 when no configured smoothing entry carries crystalName.
			int index = -1;

			int degree = 0;							//次数
			int grade = 0;						//グレード
			int count = 0;							//スムージング回数

			// Allocated at full length and zero-filled. The Raw and Presentation copy branches
			// fill it, while the smoothing branches replace it with WaveformLib's result.
			double[] value = new double[this.rawdata.Intensity.Length];				//Smoothingを掛けた強度

			for (int i = 0; i < appSTConfigProp.ApplicationSTDispSettings.SmoothingsST.Count; i++)
			{
				if (appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[i].CrystalName.Equals(crystalName))
				{
					index = i;
					break;
				}
			}

			if (index == -1)
			{
				// An unknown crystal returns a copy of the raw counts, so callers cannot change them.
				return (double[])this.rawdata.Intensity.Clone();
			}

			// The first switch picks degree, grade and count from the Low, Mid or High settings.
			// StdContin, Presentation and any unlisted type share the Mid settings.
			switch (type)
			{
				case WaveformType.Raw:
					degree = 0;							//次数
					grade = 3;						//グレード
					count = 1;							//スムージング回数
					break;
				case WaveformType.Presentation:
					degree = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].DegreeMidST;
					if (appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].ModeMidST == SmoothingMethod.Moving)
					{
						degree = 0;
					}
					grade = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].GradeMidST;
					count = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].NumberofTimesMidST;
					break;

				case WaveformType.LowStd:
					degree = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].DegreeLowST;
					if (appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].ModeLowST == SmoothingMethod.Moving)
					{
						degree = 0;
					}
					grade = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].GradeLowST;
					count = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].NumberofTimesLowST;
					break;
				case WaveformType.StdContin:
					degree = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].DegreeMidST;
					if (appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].ModeMidST == SmoothingMethod.Moving)
					{
						degree = 0;
					}
					grade = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].GradeMidST;
					count = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].NumberofTimesMidST;
					break;
				case WaveformType.HighStd:
					degree = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].DegreeHighST;
					if (appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].ModeHighST == SmoothingMethod.Moving)
					{
						degree = 0;
					}
					grade = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].GradeHighST;
					count = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].NumberofTimesHighST;
					break;
				default:
					degree = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].DegreeMidST;
					if (appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].ModeMidST == SmoothingMethod.Moving)
					{
						degree = 0;
					}
					grade = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].GradeMidST;
					count = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[index].NumberofTimesMidST;
					break;
			} // switch

			// Raw returns a copy of the counts. Presentation prefers data ProcessWaveform already
			// built (baseline removed, then smoothed) and smooths on the fly only when neither
			// exists. The three Std types always smooth the raw counts, and any other type returns
			// the zero-filled array.
			switch (type)
			{
				case WaveformType.Raw:
					this.rawdata.Intensity.CopyTo(value, 0);
					break;
				case WaveformType.Presentation:
					if (this.rawdata.BaselineRemoved != null)
					{
						this.rawdata.BaselineRemoved.CopyTo(value, 0);
					}
					else if (this.rawdata.Smoothed != null)
					{
						this.rawdata.Smoothed.CopyTo(value, 0);
					}
					else
					{
						// In this fallback, the STProcess smoothing settings overwrite the
						// configured Mid settings chosen above.
						degree = ((STProps.STDataProcProp)this.DataProp).STProcess.WaveFormProcess.Degree;
						grade = ((STProps.STDataProcProp)this.DataProp).STProcess.WaveFormProcess.Points;
						count = ((STProps.STDataProcProp)this.DataProp).STProcess.WaveFormProcess.Counts;

						value = WaveformLib.Smoothing(degree, grade, count, rawdata.Intensity);
					}

					break;

					
				case WaveformType.LowStd:
				case WaveformType.StdContin:
				case WaveformType.HighStd:
					value = WaveformLib.Smoothing(degree, grade, count, this.rawdata.Intensity);
					break;
			}

			return value;
		}

		/// <summary>
		/// Draws into an enhanced metafile with high-quality text and smoothing. The stream is
		/// taken before the metafile is disposed, and that stream is what gets returned.
		/// </summary>
		public override MemoryStream MakeImage(int width, int height, PropsBase propsBase)
		{
			MemoryStream stream;
			using (EnhancedMetafile wmf = new EnhancedMetafile(width, height))
			{
				wmf.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				wmf.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				wmf.Graphics.SmoothingMode = SmoothingMode.HighQuality;
				this.Draw(wmf.Graphics, width, height, propsBase);
				stream = wmf.MemoryStream;
			}

			return stream;	
		}

		/// <summary>
		/// Draws only the spectrum line and the peak labels inside param.Coord. The background,
		/// axes and labels come from the other Draw overload. Measure state, position, dwell and
		/// shift are written back into param, and later steps read them from there.
		/// </summary>
		public override void Draw(Graphics g, int width, int height, PropsBase propsBase)
		{
			DrawParams param = propsBase as DrawParams;
			// yValues and xValues must be set before SetPeakList runs, because it reads both by
			// peak index.
			this.yValues = this.GetIntensityArray(param);
			this.xValues = this.GetWavelengthArray(param);

			param.MeasureState = this.measureState;
			param.MeasurePos = this.measurepos;
			param.TotalDwellTime = this.DwellTime();

			// 描画データ設定
			this.drawData.SetColor(param.LineColor);
			this.drawData.SetLineStyle(param.LineStyle);
			this.drawData.SetOrigin(new PointF(param.Coord.X, param.Coord.Y));
			this.drawData.SetYData(this.yValues);
			this.drawData.SetWidth(param.Coord.Width);
			this.drawData.SetHeight(param.Coord.Height);
			this.drawData.SetxMinCond(param.XMinCond);
			this.drawData.SetxMaxCond(param.XMaxCond);
			this.drawData.SetYMin(param.YMin);
			this.drawData.SetYMax(param.YMax);
			// For eV the draw direction is forced to Right, because energy grows as wavelength
			// shrinks.
			if (param.WLUnit == WavelengthUnit.eV.ToString())
			{
				param.DrawDirection = DrawDirection.Right;
			}

			this.drawData.SetDirection(param.DrawDirection);

			// The stored shift is in Å. It is converted for nm, applied as is for Å, and replaced
			// by 0 for eV.
			double shiftWL = (this.DataProp as STProps.STDataProcProp).STProcess.SpectrumDisp.ShiftWL;
			if (param.WLUnit.Equals(WavelengthUnit.Å.ToString()))
			{
				this.drawData.SetShiftWavelength(shiftWL);
				param.ShiftWL = shiftWL;
			}
			else if (param.WLUnit.Equals(WavelengthUnit.nm.ToString()))
			{
				double wl_nm = Wavelength.ConvertTo(shiftWL, WavelengthUnit.Å, WavelengthUnit.nm);
				this.drawData.SetShiftWavelength(wl_nm);
				param.ShiftWL = wl_nm;
			}
			else
			{
				double wl_eV = 0;
				this.drawData.SetShiftWavelength(wl_eV);
				param.ShiftWL = wl_eV;
			}

			this.drawData.SetXValuesXminXmax(this.xValues, param.XMin, param.XMax);

			// クリップ領域を設定
			PointF[] points = param.GraphicsPath.GetPoint();
			if ((points != null && points.Length > 0))
			{
				GraphicsPath path = new GraphicsPath();
				path.AddPolygon(points);
				g.SetClip(path);
				path.Dispose();
			}
			else
			{
				g.SetClip(new Rectangle(param.Coord.X, param.Coord.Y, param.Coord.Width, param.Coord.Height));
			}

			this.drawData.Draw(g, width, height);

			// Peak labels are drawn only when peaks exist. SetPeakList creates peakStrings, and
			// the setters that follow configure it.
			if ((this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).STProcess.PeakInfo.Count > 0)
			{
				this.SetPeakList((this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).STProcess.PeakInfo, param);
				this.peakStrings.SetXMax(param.XMax);
				this.peakStrings.SetYMax(param.YMax);
				this.peakStrings.SetXMin(param.XMin);
				this.peakStrings.SetYMin(param.YMin);
				this.peakStrings.SetXMaxCond(param.XMaxCond);
				this.peakStrings.SetXMinCond(param.XMinCond);
				this.peakStrings.SetLogScale(param.ScaleType);

				this.peakStrings.SetPeakNameDisplay(param.PeakDisplay ? Required.On : Required.Off);

				this.peakStrings.Draw(g, width, height);
			}

			g.ResetClip();
		}


		/// <summary>
		/// Draws a complete standalone graph. It computes the font size and margins, fills
		/// DrawParams, then draws the background, both scales, the labels, the spectrum and the
		/// optional overlays. Each layer paints over the one before it, so this order sets what
		/// stays visible.
		/// </summary>
		public override void Draw(Graphics g, int width, int height)
		{
			DrawParams param = new DrawParams();

			// Font size depends on the width, for example 10 for a 400-pixel-wide area; see
			// CalcFontSize.
			int fontSize = CalcFontSize(width, height);

			int graphLocX, graphLocY;
			CalcGraphLocation(g, fontSize, out graphLocX, out graphLocY);

			PrepareDrawParams(param, width, height, fontSize, graphLocX, graphLocY);

			DrawBackground(g, width, height, param);

			DrawHorizontalScale(g, width, height, param);

			DrawVerticalScale(g, width, height, param);

			DrawGraphLabel(g, width, height, param);

			this.Draw(g, width, height, param);

			// The analytical line overlay uses a fresh renderer and a copy of STProcess carrying
			// the current axis range, so DataProp is not changed.
			if (this.AnalyticalLine)
			{
				GraphSTViewST line = new GraphSTViewST();
				STProps.STProcessProp stmeasProp = new STProps.STProcessProp();
				(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).STProcess.CopyTo(stmeasProp);
				stmeasProp.SpectrumDisp.StrtWL = this.StartWL;
				stmeasProp.SpectrumDisp.EndWL = this.EndWL;
				stmeasProp.SpectrumDisp.MaxIntensity = this.MaxIntensity;
				stmeasProp.SpectrumDisp.MinIntensity = this.MinIntensity;
				stmeasProp.PeakInfoCalc.AnalyticalLine = true;
				line.SetDrawParams(param);
				line.SetXValues(this.GetWavelengthArray(param));
				line.SetYValues(this.GetIntensityArray(param));
				line.DrawAnaliticalLine(g, width, height, stmeasProp);
			}

			if (this.CurveFitting)
			{
				this.DrawforCurveFitting(g, width, height, param);
			}

			if (this.PeakGousei)
			{
				this.DrawforPeakGousei(g, width, height, param);
			}
		}

		/// <summary>
		/// Rebuilds each separated peak curve with CurveFittingLib from the raw profile, draws each
		/// one, and then draws their sum. Peak i takes its color from CurveInfo[i + 2] and the sum
		/// from CurveInfo[1], so CurveInfo needs peakCount + 2 entries. The local arrays hold at
		/// most five peaks.
		/// </summary>
		private void DrawforCurveFitting(Graphics graphics, int width, int height, DrawParams param)
		{
			DrawParams nParam = new DrawParams();
			param.CopyTo(nParam);

			double[][] wavelength = new double[5][];
			double[][] intensity = new double[5][];

			// カーブフィッティング情報を取り出す
			(this.DataProp as STProps.STDataProcProp).CurveFitting.CopyTo(this._curveProp);
			int peakCount = this._curveProp.SeperationPk.Count;
			if (peakCount > 0)
			{
				if (this._curveProp.CurveInfo.Count > 0)
				{
					// カーブフィッティングの初期化
					CurveFittingLib cflib = new CurveFittingLib();
					// The fitting range runs from the first to the last stored wavelength. With
					// the Raw type, GetIntensityArray returns the raw counts whether or not a
					// crystal setting matches.
					cflib.SetProfileData(this.GetWavelengthArray().Length, this.GetWavelengthArray(), this.GetIntensityArray(WaveformType.Raw, ""));
					cflib.SetCondition(this.GetWavelengthArray().Length, this.GetWaveLength(0), this.GetWaveLength(this.GetWavelengthArray().Length - 1));

					// 計算データをCurveFittingLib.Curveへ変換
					CurveFittingLib.Curve[] curve = GetSeperationPkCurve((this.DataProp as STProps.STDataProcProp).CurveFitting);
					//カーブフィッティング機能の初期化
					cflib.SetPeakPoints(peakCount, curve);

					// Sum of all fitted curves, starting from zero and kept in a field.
					this.dFeedingInt = new double[this.GetIntensityArray(WaveformType.Raw, "").Length];

					for (int i = 0; i < this.GetIntensityArray(WaveformType.Raw, "").Length; i++)
					{
						dFeedingInt[i] = 0.0;
					}


					for (int i = 0; i < peakCount; i++)
					{
						// Each peak's area is reset only in the local copy _curveProp, not in
						// DataProp.
						this._curveProp.SeperationPk[i].CurveAreaInt = 0;
						wavelength[i] = new double[this.GetWavelengthArray().Length];
						intensity[i] = new double[this.GetIntensityArray(WaveformType.Raw, "").Length];
						this.GetWavelengthArray().CopyTo(wavelength[i], 0);
						this.GetIntensityArray(WaveformType.Raw, "").CopyTo(intensity[i], 0);
						// GetCurve overwrites the peak's arrays in place; they start as copies of
						// the raw profile.
						cflib.GetCurve(i, curve[i], ref wavelength[i], ref intensity[i]);

						for (int j = 0; j < this.GetIntensityArray(WaveformType.Raw, "").Length; j++)
						{
							this.dFeedingInt[j] += intensity[i][j];
						}
					}

					// カーブフィッティング計算後のCurveの描画
					for (int i = 0; i < this._curveProp.SeperationPk.Count; i++)
					{
						DrawData drawCurve = new DrawData();
						drawCurve.SetOrigin(new PointF(nParam.Coord.X, nParam.Coord.Y));
						drawCurve.SetHeight(nParam.Coord.Height);
						drawCurve.SetWidth(nParam.Coord.Width);
						drawCurve.SetXValues(wavelength[i]);
						drawCurve.SetYData(intensity[i]);
						// Both the x values and this range stay in Å here, independent of param's
						// display unit.
						drawCurve.SetXMax(this.StartWL);
						drawCurve.SetxMin(this.EndWL);
						drawCurve.SetYMax(this.MaxIntensity);
						drawCurve.SetYMin(this.MinIntensity);
						drawCurve.SetColor(this._curveProp.CurveInfo[i + 2].CurveColor);
						drawCurve.Draw(graphics, width, height);
					}

					// Sum計算後の描画
					DrawData drawSum = new DrawData();
					drawSum.SetOrigin(new PointF(nParam.Coord.X, nParam.Coord.Y));
					drawSum.SetHeight(nParam.Coord.Height);
					drawSum.SetWidth(nParam.Coord.Width);
					drawSum.SetXValues(this.GetWavelengthArray());
					drawSum.SetYData(this.dFeedingInt);
					drawSum.SetXMax(this.StartWL);
					drawSum.SetxMin(this.EndWL);
					drawSum.SetYMax(this.MaxIntensity);
					drawSum.SetYMin(this.MinIntensity);
					drawSum.SetColor(this._curveProp.CurveInfo[1].CurveColor);
					drawSum.Draw(graphics, width, height);
				}
			}
		}

		/// <summary>
		/// Converts each separation peak into a CurveFittingLib.Curve. Gauss and Lorentz use the
		/// single full width. Any other type name, Voigt included, uses the doubled left and right
		/// half widths plus the Gaussian ratio; for example, CurveLHM 0.01 and CurveRHM 0.02 give
		/// left_fwhm 0.02 and right_fwhm 0.04. An unrecognized name keeps the Curve's default type.
		/// </summary>
		private static CurveFittingLib.Curve[] GetSeperationPkCurve(STProps.CurveProp props)
		{
			STProps.CurveProp prop = new STProps.CurveProp();
			// Works on a copy so the caller's properties are left untouched.
			props.CopyTo(prop);

			int peakCount = prop.SeperationPk.Count;
			CurveFittingLib.Curve[] curve = new CurveFittingLib.Curve[peakCount];

			for (int i = 0; i < peakCount; i++)
			{
				CurveFittingLib.Curve cur = new CurveFittingLib.Curve();
				if ((CurveFittingLib.Curve.Type.Gauss).ToString() == prop.SeperationPk[i].CurveTypeName)
				{
					cur.type = CurveFittingLib.Curve.Type.Gauss;
				}
				else if ((CurveFittingLib.Curve.Type.Lorentz).ToString() == prop.SeperationPk[i].CurveTypeName)
				{
					cur.type = CurveFittingLib.Curve.Type.Lorentz;
				}
				else if ((CurveFittingLib.Curve.Type.Voigt).ToString() == prop.SeperationPk[i].CurveTypeName)
				{
					cur.type = CurveFittingLib.Curve.Type.Voigt;
				}
	
				cur.center = prop.SeperationPk[i].CurveCentre;
				cur.high = prop.SeperationPk[i].CurveHigh;

				if (prop.SeperationPk[i].CurveTypeName == CurveFittingLib.Curve.Type.Gauss.ToString()	||
					prop.SeperationPk[i].CurveTypeName == CurveFittingLib.Curve.Type.Lorentz.ToString())
				{
					cur.fwhm = prop.SeperationPk[i].CurveHM;
					cur.left_fwhm = 0.0;
					cur.right_fwhm = 0.0;
					cur.gratio = 0.0;
				}
				else
				{
					cur.fwhm = 0.0;
					cur.left_fwhm = prop.SeperationPk[i].CurveLHM * 2.0;
					cur.right_fwhm = prop.SeperationPk[i].CurveRHM * 2.0;
					cur.gratio = prop.SeperationPk[i].CurveGRatio;
				}

				curve[i] = cur;
			}

			return curve;
		}

		/// <summary>
		/// Runs the composition calculation, reads the coefficients back from SpectrumInfo as text,
		/// and draws the weighted sum in the color of SpectrumInfo[1].
		/// </summary>
		private void DrawforPeakGousei(Graphics graphics, int width, int height, DrawParams param)
		{
			DrawParams nParam = new DrawParams();
			param.CopyTo(nParam);

			(this.DataProp as STProps.STDataProcProp).PeakComp.CopyTo(this._pkprop);

			if (this._pkprop.SpectrumInfo.Count > 0)
			{
				// Holds one coefficient for each SpectrumInfo entry after the first; entry 0 has
				// none.
				double[] dComp = new double[this._pkprop.SpectrumInfo.Count - 1];
				this.GouseiCalc(this._pkprop);

				int j = 0;
				for (int i = 1; i < this._pkprop.SpectrumInfo.Count; i++)
				{
					//成分比計算結果格納
					double coeff;
					// TryParse uses the current culture and sets coeff to 0 when the text does not
					// parse, so an unreadable coefficient counts as 0.
					double.TryParse(this._pkprop.SpectrumInfo[i].Coeff, out coeff);
					dComp[j] = coeff;
					j++;
				}

				SetResultProfile(dComp, this._pkprop);

				if (this.gouseiWavelength != null && this.gouseiIntensity != null)
				{
					DrawData drawGousei = new DrawData();
					drawGousei.SetOrigin(new PointF(nParam.Coord.X, nParam.Coord.Y));
					drawGousei.SetHeight(nParam.Coord.Height);
					drawGousei.SetWidth(nParam.Coord.Width);
					drawGousei.SetXValues(this.gouseiWavelength);
					drawGousei.SetYData(this.gouseiIntensity);
					drawGousei.SetXMax(this.StartWL);
					drawGousei.SetxMin(this.EndWL);
					drawGousei.SetYMax(this.MaxIntensity);
					drawGousei.SetYMin(this.MinIntensity);
					drawGousei.SetColor(this._pkprop.SpectrumInfo[1].GraphColor);
					drawGousei.Draw(graphics, width, height);
				}
			}
		}

		/// <summary>
		/// Feeds the standard profiles (only when there are more than two SpectrumInfo entries) and
		/// this spectrum, as the unknown, to WavySynthesisLib. It then runs the calculation and
		/// reads the result profile and coefficients into fields.
		/// </summary>
		private void GouseiCalc(STProps.PeakCompProp pkProps)
		{
			WavySynthesisLib lib = new WavySynthesisLib();
			string[] stdCurvePath = new string[pkProps.SpectrumInfo.Count];
			List<DataST> dataList = new List<DataST>();
			// スタンダードデータの参照
			if (pkProps.SpectrumInfo.Count > 2)
			{
				for (int i = 0; i < pkProps.SpectrumInfo.Count; i++)
				{
					// Only entries whose file name contains "Std" (case-sensitive) count as
					// standards. The list is rebuilt from all paths gathered so far each time one
					// matches, so after the loop it holds every match.
					if (pkProps.SpectrumInfo[i].FileName.Contains("Std"))
					{
						stdCurvePath[i] = pkProps.SpectrumInfo[i].FilePath;
						dataList = OpenDataFiles(DataST.GetDataFiles(stdCurvePath));
					}
				}

				for (int i = 0; i < dataList.Count; i++)
				{
					// Standards are numbered from 1 in list order.
					lib.SetStandardProfile(i + 1, dataList[i].GetWavelengthArray().Length, dataList[i].GetWavelengthArray(), dataList[i].GetIntensityArray(WaveformType.Raw, ""));
				}
			}

			// 未知スペクトルデータの参照

			lib.SetUnknownProfile(this.rawdata.Wavelength.Length, this.rawdata.Wavelength, this.rawdata.Intensity);

			lib.Calculation();

			lib.GetResultProfile(this.gouseiCoef, ref this.gouseiWavelength, ref this.gouseiIntensity);
			lib.GetCoefficient(ref this.gouseiCoef);
		}
		
		private void SetResultProfile(double[] dCompCoeff, STProps.PeakCompProp pkProps)
		{
			// Builds the composite as gouseiIntensity[x] = c0 + Σ c(i+1)·std_i[x], where std_i is
			// file i + 1 resampled onto the first file's wavelengths. For example, coefficients
			// {10, 0.5, 2} with standard values 100 and 30 at x give 10 + 50 + 60 = 120.
			double[] dCoeff = new double[dCompCoeff.Length];
			dCompCoeff.CopyTo(dCoeff, 0);
			int standardCount = dCompCoeff.Length - 1;

			this.gouseiWavelength = null;
			this.gouseiIntensity = null;
			// The composite copies this spectrum's wavelengths. The sum below reads
			// resampledInt[i][x] for every raw point, so each resampled standard needs at least as
			// many points as rawdata.
			this.gouseiWavelength = new double[this.rawdata.Wavelength.Length];
			this.gouseiIntensity = new double[this.rawdata.Intensity.Length];
			this.rawdata.Wavelength.CopyTo(this.gouseiWavelength, 0);

			double[][] resampledWL = new double[standardCount][];
			double[][] resampledInt = new double[standardCount][];
			string[] stdCurvePath = new string[pkProps.SpectrumInfo.Count];
			List<DataST> dataList = new List<DataST>();
			// スタンダードデータの参照
			for (int i = 0; i < pkProps.SpectrumInfo.Count; i++)
			{
				// Every entry with a path is opened, entry 0 included, and entry 0's wavelengths
				// become the common grid for resampling.
				if (string.IsNullOrEmpty(pkProps.SpectrumInfo[i].FilePath) == false)
				{
					stdCurvePath[i] = pkProps.SpectrumInfo[i].FilePath;
					dataList = OpenDataFiles(DataST.GetDataFiles(stdCurvePath));
				}
			}

			// Standard i is dataList[i + 1]. The list needs standardCount + 1 files so that every
			// resampledInt row is filled before the sum.
			for (int i = 0; i < dataList.Count - 1; i++)
			{
				DataCalcLib.Resampling(DataCalcLib.ProfileResamplingType.x_value_table, dataList[0].GetWavelengthArray(), dataList[i + 1].GetWavelengthArray(), dataList[i + 1].GetIntensityArray(WaveformType.Raw, ""), ref resampledWL[i], ref resampledInt[i]);
			}


			for (int x = 0; x < this.rawdata.Intensity.Length; x++)
			{
				this.gouseiIntensity[x] = dCoeff[0];
				for (int i = 0; i < standardCount; i++)
				{
					this.gouseiIntensity[x] += resampledInt[i][x] * dCoeff[i + 1];
				}
			}
		}

		/// <summary>
		/// Each margin is three font sizes, widened to a five-digit label width plus 7 pixels when
		/// that is larger. For example, font 8 gives 24, but if "99999" measures 40 px wide the
		/// left margin becomes 47.
		/// </summary>
		private void CalcGraphLocation(Graphics graphics, int fontSize, out int graphLocX, out int graphLocY)
		{
			String longStr = "99999";
			// The font is disposed right after measuring, since only the text size is needed.
			Font strFont = new Font("Arial", fontSize);
			SizeF strSize = graphics.MeasureString(longStr, strFont);
			strFont.Dispose();
			graphLocX = fontSize * 3;
			if (graphLocX <= strSize.Width + 5)
			{
				graphLocX = (int)strSize.Width + 7;
			}

			graphLocY = fontSize * 3;
			if (graphLocY <= strSize.Height + 5)
			{
				graphLocY = (int)strSize.Height + 7;
			}
		}

		//Calculates the size of the font.
		private static int CalcFontSize(int width, int height)
		{
			// The size is width/40 truncated, capped at 12, and 8 for very wide areas. Width 400
			// gives 10; width 800 gives 20, capped to 12; width 800 with height 100 has an integer
			// ratio of 8 > 5 and gives 8. Widths of 40 or less keep 8, and 41 to 79 give 1.
			int fontSize = 8;
			float tmpFontSize = width / 40f;
			if (tmpFontSize > 1)
			{
				fontSize = (int)tmpFontSize;
			}

			if (fontSize > 12)
			{
				fontSize = 12;
				if ((width / height) > 5)
				{
					fontSize = 8;
				}
			}

			return fontSize;
		}

		/// <summary>
		/// Insets the plot by the margin on every side; for example, a 400×300 area with margins 30
		/// and 25 gives a 340×250 plot at (30, 25). The x range runs from EndWL to StartWL, and the
		/// intensity scale is always linear counts.
		/// </summary>
		private void PrepareDrawParams(DrawParams param, int width, int height, int fontSize, int graphLocX, int graphLocY)
		{
			param.WaveFormType = this.WaveForm;
			param.FontSize = fontSize;
			param.DefaultFontName = ServiceBase<ConfigService>.Provider.SysGlobal.GraphFontName;
			param.Coord.X = graphLocX;
			param.Coord.Y = graphLocY;
			param.Coord.Width = width - param.Coord.X * 2;
			param.Coord.Height = height - param.Coord.Y * 2;

			// Multiplying by 0.1 turns the Å range into nm when that is the environment unit, e.g.
			// 5.0 Å becomes 0.5 nm.
			double wlDiv = 1.0;
			if (Calvetix.XB.Epma.Types.Wavelength.EnvironmentUnit == WavelengthUnit.nm)
			{
				wlDiv = 0.1;
			}

			param.XMax = this.StartWL * wlDiv;
			param.XMin = this.EndWL * wlDiv;
			param.YMax = this.MaxIntensity;
			param.YMin = this.MinIntensity;
			param.LineColor = (this.DataProp as STProps.STDataProcProp).Spectrum.SpectrumLineColor;
			param.LineStyle = (this.DataProp as STProps.STDataProcProp).Spectrum.SpectrumLineStyle;
			// The unit text comes from the application setting, which is read separately from
			// Wavelength.EnvironmentUnit used for the range above.
			param.WLUnit = ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit.ToString();

			param.ScaleType = IntensityScaleTypes.Linear;
			param.IntUnit = IntensityType.Counts.ToString();
		}

		/// <summary>
		/// Paints the whole area in the outer color, then fills the plot rectangle in the inner
		/// color and outlines it in the axis color.
		/// </summary>
		private void DrawBackground(Graphics graphics, int width, int height, DrawParams param)
		{
			using (Brush brushBack = new SolidBrush(this.AppSTUserProp.GraphDispSettings.GraphOutBkgColor))
			{
				graphics.FillRectangle(brushBack, new Rectangle(0, 0, width, height));
			}
			Rectangle frame = new Rectangle(param.Coord.X, param.Coord.Y,
										param.Coord.Width, param.Coord.Height);
			using (Pen penFrame = new Pen(this.AppSTUserProp.GraphDispSettings.AxisColor))
			using (Brush brushFrame = new SolidBrush(this.AppSTUserProp.GraphDispSettings.GraphInBkgColor))
			{
				graphics.FillRectangle(brushFrame, frame);
				graphics.DrawRectangle(penFrame, frame);
			}
		}

		/// <summary>
		/// The left value is XMin and the right is XMax, so StartWL, the larger wavelength, sits at
		/// the right end of the scale.
		/// </summary>
		private void DrawHorizontalScale(Graphics g, int width, int height, DrawParams param)
		{
			DrawHorizontalScale scaleX = new DrawHorizontalScale();
			scaleX.SetColor(this.AppSTUserProp.GraphDispSettings.AxisColor);
			scaleX.SetOriginWidthHeight(new PointF(param.Coord.Width, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			scaleX.SetFontSize(param.FontSize);
			scaleX.SetGridColor(this.AppSTUserProp.GraphDispSettings.GridColor);
			// Vertical grid lines follow the user's XAxis setting.
			if (this.AppSTUserProp.GraphDispSettings.XAxis)
			{
				scaleX.SetGridLines(Required.On);
			}
			else
			{
				scaleX.SetGridLines(Required.Off);
			}

			scaleX.SetLeftPoint(new PointF(param.Coord.X, param.Coord.Y + param.Coord.Height));
			scaleX.SetRightPoint(new PointF(param.Coord.X + param.Coord.Width, param.Coord.Y + param.Coord.Height));
			scaleX.SetLeftValue(param.XMin);
			scaleX.SetRightValue(param.XMax);
			scaleX.SetOffset(0);
			scaleX.Draw(g, width, height);
		}

		/// <summary>
		/// The vertical range runs from MinIntensity at the bottom to MaxIntensity at the top, with
		/// the first, middle and last values labelled; grid lines follow the YAxis setting.
		/// </summary>
		private void DrawVerticalScale(Graphics g, int width, int height, DrawParams param)
		{
			DrawVerticalScale scaleY = new DrawVerticalScale();
			scaleY.SetFontSize(param.FontSize);
			scaleY.SetOriginWidthHeight(new PointF(param.Coord.Width, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			scaleY.SetColor(this.AppSTUserProp.GraphDispSettings.AxisColor);
			scaleY.SetBottomPoint(new PointF(param.Coord.X, param.Coord.Y + param.Coord.Height));
			scaleY.SetTopPoint(new PointF(param.Coord.X, param.Coord.Y));
			scaleY.SetBottomValue(this.MinIntensity);
			scaleY.SetTopValue(this.MaxIntensity);
			scaleY.SetGridColor(this.AppSTUserProp.GraphDispSettings.GridColor);
			scaleY.SetYLastValue(Required.On);
			scaleY.SetYMiddleValue(Required.On);
			scaleY.SetYFirstValue(Required.On);

			if (this.AppSTUserProp.GraphDispSettings.YAxis)
			{
				scaleY.SetGridLines(Required.On);
			}
			else
			{
				scaleY.SetGridLines(Required.Off);
			}

			scaleY.Draw(g, width, height);
		}

		/// <summary>
		/// Draws three labels inside the plot, all in the axis color: the intensity unit at the
		/// top, the wavelength unit at the right, and the analytical line text at the bottom right.
		/// </summary>
		private void DrawGraphLabel(Graphics g, int width, int height, DrawParams param)
		{
			List<string> sbList;
			List<Color> colorList = new List<Color>();

			//縦
			sbList = new List<string>();
			sbList.Add("(counts)");
			colorList.Add(this.AppSTUserProp.GraphDispSettings.AxisColor);
			// 画面表示と違い左上からの表示
			DrawLabel labelV = new DrawLabel();
			labelV.SetOrigin(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			labelV.SetFontSizeForcing(param.FontSize);
			labelV.SetLabel(sbList, colorList, Alignment.Top, Direction.Normal);
			labelV.Draw(g, width, height);

			//横
			colorList = new List<Color>();
			sbList = new List<string>();
			sbList.Add("(" + param.WLUnit + ")");
			colorList.Add(this.AppSTUserProp.GraphDispSettings.AxisColor);
			// 画面表示と違い左上からの表示
			DrawLabel labelH = new DrawLabel();
			labelH.SetOrigin(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			labelH.SetFontSizeForcing(param.FontSize);
			labelH.SetLabel(sbList, colorList, Alignment.Right, Direction.Normal);
			labelH.Draw(g, width, height);

			//分析線
			string labelText = GetLabelString(g, param);

			colorList = new List<Color>();
			sbList = new List<string>();
			sbList.Add(labelText);
			colorList.Add(this.AppSTUserProp.GraphDispSettings.AxisColor);
			// 画面表示と違い左上からの表示
			DrawLabel labelA = new DrawLabel();
			labelA.SetOrigin(new PointF(param.Coord.X, param.Coord.Y), param.Coord.Width, param.Coord.Height);
			labelA.SetFontSizeForcing(param.FontSize);
			labelA.SetLabel(sbList, colorList, Alignment.BottomRight, Direction.Normal);
			labelA.Draw(g, width, height);
		}

		/// <summary>
		/// Gets the label text.
		/// </summary>
		/// <param name="graphics">The graphic object.</param>
		/// <param name="param">The draw parameter.</param>
		/// <returns>A drawing text string.</returns>
		private string GetLabelString(Graphics graphics, DrawParams param)
		{
			// Returns the full text (voltage, element and crystal/channel) only when the plot
			// width exceeds the summed measured widths of those parts plus "(counts)"; otherwise
			// it returns just the element name.
			XRayProp xrayProp = this.XRay;
			CondSTProp condSTProp = (CondSTProp)this.DataFile.Condition;
			// グラフ下の指定線の表示
			string element = xrayProp.Element.ToString();
			// The channel number is formatted invariantly so the label does not depend on the
			// locale.
			string crystal = "(" + xrayProp.CrystalName + "/CH" + xrayProp.Channel.ToString(CultureInfo.InvariantCulture) + ")";
			string voltage = condSTProp.Beam.AccVoltage.ToString() + condSTProp.Beam.AccVoltage.ToUnitString() + " " + condSTProp.Beam.BeamCurrent.ToString() + condSTProp.Beam.BeamCurrent.ToUnitString() + " ";
			string label;

			Font strFont = new Font(param.DefaultFontName, param.FontSize);
			SizeF elementSize = graphics.MeasureString(element, strFont);
			SizeF crystalSize = graphics.MeasureString(crystal, strFont);
			SizeF voltageSize = graphics.MeasureString(voltage, strFont);
			SizeF countsSize = graphics.MeasureString("(counts)", strFont);
			strFont.Dispose();

			if (param.Coord.Width > elementSize.Width + crystalSize.Width + voltageSize.Width + countsSize.Width)
			{
				label = voltage + element + crystal;
			}
			else
			{
				label = element;
			}

			return label;
		}

		/// <summary>
		/// Gets the wavelength of the array
		/// </summary>
		/// <param name="param">The parameter.</param>
		/// <returns>The wavelength of the array</returns>
		internal double[] GetWavelengthArray(DrawParams param)
		{
			// 波長の配列作成
			this.xValues = this.GetWavelengthArray();
			// Starts from a copy of the Å wavelengths and converts it to eV or nm when param asks;
			// any other unit leaves Å. The result is also stored in xValues, which SetPeakList
			// reads.
			if (param.WLUnit.Equals(WavelengthUnit.eV.ToString()))
			{
				this.xValues = GetNewWaveLengthUnit(this.xValues, WavelengthUnit.eV);
			}
			else if (param.WLUnit.Equals(WavelengthUnit.nm.ToString()))
			{
				this.xValues = GetNewWaveLengthUnit(this.xValues, WavelengthUnit.nm);
			}

			return this.xValues;
		}

		/// <summary>
		/// Gets the intensity of the array
		/// </summary>
		/// <param name="param">The parameter.</param>
		/// <returns>The intensity of the array</returns>
		internal double[] GetIntensityArray(DrawParams param)
		{
			//Intensityの配列作成
			this.yValues = this.GetIntensityArray(param.WaveFormType, this.XRay.CrystalName);

			// CPS divides each count by DwellTime, which is 1 when no dwell is recorded; for
			// example, 500 counts over 2 s give 250.
			if (param.IntUnit == IntensityType.CPS.ToString())
			{
				// カウント／Dwell
				for (int i = 0; i < this.yValues.Length; i++)
				{
					this.yValues[i] = this.yValues[i] / this.DwellTime();
				}
			}

			// Log scale stores log10 of each value and maps anything below 1 to 0, so zero or
			// negative counts give no -∞ or NaN. For example, 1000 becomes 3 and 0.5 becomes 0.
			if (param.ScaleType == IntensityScaleTypes.Logarithmic)
			{
				for (int i = 0; i < this.yValues.Length; i++)
				{
					// 対数変換
					if (this.yValues[i] < 1)
					{
						this.yValues[i] = 0;
					}
					else
					{
						this.yValues[i] = Math.Log10(this.yValues[i]);
					}
				}
			}

			return this.yValues;
		}

		/// <summary>
		/// Builds label data for each PeakInfo: the name, x from xValues at the peak's index plus
		/// the display shift, and y from yValues at that index. Draw sets xValues and yValues
		/// first, so both match the current display units.
		/// </summary>
		private void SetPeakList(Base.PropsList<STProps.PeakInfoProp> peakList, DrawParams param)
		{
			// An empty or null list returns before peakStrings is replaced, leaving any earlier
			// renderer in place.
			if ((peakList == null) || (peakList.Count == 0))
			{
				return;
			}

			// 新しいピーク記載クラス作成
			this.peakStrings = new DrawPeakNames();

			// ピークの場所、名前、配置方向を抽出してピーク記載クラスへ設定
			double[] peakWL = new double[peakList.Count];
			double[] peakInt = new double[peakList.Count];
			string[] peakNames = new string[peakList.Count];
			Direction direction;

			for (int i = 0; i < peakList.Count; i++)
			{
				peakNames[i] = peakList[i].PeakName;
				// Without the Xray flag, only the text before the first space is kept; for
				// example, "Fe Ka" becomes "Fe".
				if (!param.Xray)
				{
					int index = peakNames[i].IndexOf(" ");
					if (index != -1)
					{
						peakNames[i] = peakNames[i].Substring(0, index);
					}
				}

				// Only the x position gets the display shift; intensities are not shifted.
				peakWL[i] = this.xValues[peakList[i].PeakPos] + param.ShiftWL;			//WLだけにシフトを掛ける

				peakInt[i] = this.yValues[peakList[i].PeakPos];
			}

			direction = Direction.Normal;				// 水平方向 最初の表示は縦方向（Vertical）

			if (param.PeakVertical)
			{
				direction = Direction.Vertical;		// 垂直方向
			}

			this.SetPeaks(peakNames, peakWL, peakInt, direction, param.PeakColor, (this.DataProp as STProps.STDataProcProp).STProcess.Peakpos, param);
		}

		/// <summary>
		/// Converts label positions to floats and, for each peak with a matching Peakpos entry,
		/// stores the graph geometry, axis range and peak point back in Å and linear counts. This
		/// undoes the log and CPS transforms used for display. Nothing happens when peakStrings is
		/// null or no names are given.
		/// </summary>
		public void SetPeaks(string[] peakNames, double[] peakWL, double[] peakInt, Direction direction, System.Drawing.Color pkColor, DrawParams param)
		{
			// ピークが検出したらピーク情報を表示する
			if (this.peakStrings != null && peakNames != null && peakNames.Length != 0)
			{
				float[] wlPos = new float[peakNames.Length];
				float[] intPos = new float[peakNames.Length];
				WavelengthUnit wavelengthUnit = WavelengthUnit.Å;
				if (param.WLUnit == WavelengthUnit.nm.ToString())
				{
					wavelengthUnit = WavelengthUnit.nm;
				}
				else if (param.WLUnit == WavelengthUnit.eV.ToString())
				{
					wavelengthUnit = WavelengthUnit.eV;
				}

				IntensityType intensityType = IntensityType.Counts;
				if (param.IntUnit == IntensityType.CPS.ToString())
				{
					intensityType = IntensityType.CPS;
				}

				for (int i = 0; i < peakNames.Length; i++)
				{
					// Peakpos entries are edited in place inside DataProp, so the stored label
					// state follows the latest draw.
					STProps.STProcessProp stmeasProp = (this.DataProp as STProps.STDataProcProp).STProcess;

					wlPos[i] = (float)peakWL[i];
					intPos[i] = (float)peakInt[i];

					if (stmeasProp.Peakpos != null && i < stmeasProp.Peakpos.Count)
					{
						STProps.PeakPosProp prop = stmeasProp.Peakpos[i];
						prop.GraphLocX = param.Coord.X;
						prop.GraphLocY = param.Coord.Y;
						prop.Width = param.Coord.Width;
						prop.Height = param.Coord.Height;
						prop.GraphicsPath = new GraphicsPathProp();
						prop.GraphicsPath.SetPoint(param.GraphicsPath.GetPoint());

						// とりあえず決め打ち
						prop.StartWL = Wavelength.ConvertTo(param.XMax, wavelengthUnit, WavelengthUnit.Å);
						prop.EndWL = Wavelength.ConvertTo(param.XMin, wavelengthUnit, WavelengthUnit.Å);
						prop.RPx = (float)Wavelength.ConvertTo(peakWL[i], wavelengthUnit, WavelengthUnit.Å);

						//Linearを元に表示開始と表示終了を計算
						double max = param.YMax;
						double min = param.YMin;
						double inten = peakInt[i];

						// 縦軸対数対応 対数であれば、元に戻して設定。Dwellタイム対応 2009.12.18
						if (param.ScaleType == IntensityScaleTypes.Logarithmic)
						{
							// Undoes the log scale: 10^value, so an axis top of 3 becomes 1000
							// counts.
							max = Math.Pow(10, max);						// 反対対数
							min = Math.Pow(10, min);						// 反対対数
							inten = (float)Math.Pow(10, inten);	// 反対対数
						}

						// Undoes CPS by multiplying by dwell; for example, 250 cps over 2 s stores
						// 500 counts.
						if (intensityType == IntensityType.CPS)
						{
							max = max * this.DwellTime();
							min = min * this.DwellTime();
							inten = inten * this.DwellTime();
						}

						prop.MaxInt = max;
						prop.MinInt = min;
						prop.RPy = (float)inten;

						// Writing the geometry marks the entries as changed. When the data itself
						// is not dirty, that mark is cleared, so a redraw alone leaves them
						// unchanged.
						if (this.dirty == false)
						{
							prop.ClearDirty();
						}
					}
				}

				this.peakStrings.SetOrigin(new PointF(param.Coord.X, param.Coord.Y));
				this.peakStrings.SetOriginWidthHeight(param.Coord.Width, param.Coord.Height);

				// The name area follows the bounds of the clip polygon when it has points;
				// otherwise the name area is left as set before.
				PointF[] points = param.GraphicsPath.GetPoint();
				
				GraphicsPath path = new GraphicsPath();
				if (points != null && points.Length > 0)
				{
					path.AddPolygon(points);
				}

				if (path.PointCount > 0)
				{
					RectangleF frame = path.GetBounds();
					this.peakStrings.SetOriginName(new PointF(frame.X, frame.Y));
					this.peakStrings.SetOriginWidthHeightName(frame.Width, frame.Height);
				}
				path.Dispose();

				this.peakStrings.SetPeaks(peakNames);
				this.peakStrings.SetPKColor(pkColor);
				this.peakStrings.SetPeakPos(wlPos, intPos);
				this.peakStrings.SetDirection(direction);
				this.peakStrings.SetDrawDirection(param.DrawDirection);
				this.peakStrings.SetFont(param.DefaultFontName, param.PeakFontSize);
				this.peakStrings.SetLogScale(param.ScaleType);
			}
		}

		/// <summary>
		/// Converts the stored label offsets (Å and counts) into display units and gives them to
		/// peakStrings, then calls the public overload to set the positions. For nm, the Å offset
		/// is divided by 10.
		/// </summary>
		private void SetPeaks(string[] peakNames, double[] peakWL, double[] peakInt, Direction direction, System.Drawing.Color pkColor, PropsList<STProps.PeakPosProp> peakPositions, DrawParams param)
		{
			if (peakPositions != null && peakPositions.Count > 0)
			{
				float[] pkOffsX = new float[peakPositions.Count];
				float[] pkOffsY = new float[peakPositions.Count];

				for (int i = 0; i < peakPositions.Count; i++)
				{
					pkOffsX[i] = peakPositions[i].RPSx;

					if (param.WLUnit == WavelengthUnit.nm.ToString())
					{
						pkOffsX[i] = peakPositions[i].RPSx / 10;
					}
					else if (param.WLUnit == WavelengthUnit.eV.ToString())
					{
						if (peakPositions[i].RPSx != 0)
						{
							// Converts the offset from Å to energy with 12.398173 / λ: the energy at
							// peak plus offset less the energy at the peak. For example, peak 2.0 Å
							// with offset 0.5 Å gives 12.398 / 2.5 - 12.398 / 2.0 ≈ -1.24 keV. A
							// zero offset stays 0.
							pkOffsX[i] = 12.398173f / (peakPositions[i].RPSx + peakPositions[i].RPx) - 12.398173f / peakPositions[i].RPx;
						}
						else
						{
							pkOffsX[i] = 0;
						}
					}

					// The vertical offset starts in counts and is divided by dwell for CPS. In log
					// scale it becomes log10(offset + 10^peak) - peak; for example, peak 3 (1000
					// counts) with offset 100 gives log10(1100) - 3 ≈ 0.041.
					pkOffsY[i] = peakPositions[i].RPSy;

					if (param.IntUnit == IntensityType.CPS.ToString())
					{
						// Dwell／カウント
						pkOffsY[i] = peakPositions[i].RPSy / (float)this.DwellTime();
					}

					// 縦軸対数対応	2009.12.18
					if (param.ScaleType == IntensityScaleTypes.Logarithmic)
					{
						// 対数変換したものを、オフセットへ設定
						pkOffsY[i] = (float)(Math.Log10(pkOffsY[i] + Math.Pow(10, peakInt[i])) - peakInt[i]);
					}
				}

				// Label movement is turned on only when saved positions exist to move from.
				this.peakStrings.SetPeakMovmentSupport(Required.On);
				this.peakStrings.SetPeakOffsets(pkOffsX, pkOffsY);
			}
			else
			{
				this.peakStrings.SetPeakMovmentSupport(Required.Off);
			}

			// peakStrings must already exist here; SetPeakList creates it before the call chain
			// reaches this point.
			this.SetPeaks(peakNames, peakWL, peakInt, direction, pkColor, param);
		}

		/// <summary>
		/// Cuts the spectrum with PrepareSTCutFile and writes it as a new ST data file through
		/// MeasureSimulate.CreateST, closing the returned object right away.
		/// </summary>
		public void SaveSpectralExtracted(STProps.STProcessProp props)
		{
			STProps.STProcessProp prop;
			SampleProp sampleProp;
			CondSTProp condSTProp;

			this.PrepareSTCutFile(props, out prop, out sampleProp, out condSTProp);

			MeasureSimulate.CreateST(sampleProp, condSTProp, this.wavelengthSpec, this.intensitySpec, string.Empty).Close();
		}

		private void PrepareSTCutFile(STProps.STProcessProp props, out STProps.STProcessProp processProp, out SampleProp smplProp, out CondSTProp condSTProp)
		{
			// Extraction wavelengths are stored in Å; dividing by 10 gives nm when that is the
			// environment unit.
			int divideVal = 1;									// 照射角
			if (Calvetix.XB.Epma.Types.Wavelength.EnvironmentUnit == WavelengthUnit.nm)	// 波長
			{
				divideVal = 10;
			}

			processProp = new STProps.STProcessProp();
			props.CopyTo(processProp);

			// 開始、終了波長抽出のためインデックスの取得
			int sIndex = this.GetIndex(processProp.SpectralMaxWL, true);	// value is Angstrom unit.
			int eIndex = this.GetIndex(processProp.SpectralMinWL, false);

			int wCount = 0;

			// 抽出した波長と強度の配列作成
			this.wavelengthSpec = new double[eIndex - sIndex + 1];
			this.intensitySpec = new double[eIndex - sIndex + 1];
			for (int index = sIndex; index <= eIndex; index++)
			{
				this.wavelengthSpec[wCount] = this.rawdata.Wavelength[index];
				this.intensitySpec[wCount] = this.rawdata.Intensity[index];
				wCount++;
			}

			smplProp = new SampleProp();
			// Group, sample and subset are the fourth-, third- and second-last path parts, so the
			// data file path needs at least four backslash-separated parts; for example,
			// ...\G\S\Sub\file gives G, S and Sub.
			string[] pathParts = this.DataFile.FilePath.Split('\\');

			smplProp.GroupName = pathParts[pathParts.Length - 4];
			smplProp.SampleName = pathParts[pathParts.Length - 3];
			smplProp.SubsetName = pathParts[pathParts.Length - 2];
			smplProp.SampleComment = this.DataFile.Props.Comment;
			smplProp.Analyzer = ServiceBase<UserService>.Provider.CurrentUser.Name;

			// 抽出ファイル名の変更
			smplProp.FileName = processProp.SavePath;
			smplProp.TimeStamp = DataFileNameTimeStamp.No;

			//CondSTProp の加工
			condSTProp = PropsBase.Clone(this.DataFile.Condition) as CondSTProp;

			condSTProp.Sequences.Clear();

			CondMeasureSeqProp seq = new CondMeasureSeqProp();
			// One sequence is rebuilt for five channels: this data's 1-based channel gets X-ray
			// index 0 and the rest get -1. For example, Channel 3 gives -1, -1, 0, -1, -1.
			for (int i = 0; i < 5; i++)
			{
				if (i == this.Channel - 1)
				{
					seq[(CondMeasureSeqProp.Item)i] = 0;
				}
				else
				{
					seq[(CondMeasureSeqProp.Item)i] = -1;
				}
			}

			condSTProp.Sequences.Add(seq);

			// A nonzero ComboIndex resamples the cut spectrum, and the result replaces both cut
			// arrays.
			if (processProp.ComboIndex != 0)
			{
				this.outWL = new double[this.wavelengthSpec.Length];
				this.outInten = new double[this.wavelengthSpec.Length];

				DataCalcLib.Resampling(DataCalcLib.ProfileResamplingType.x_value_table, processProp.ComboIndex, this.wavelengthSpec, this.intensitySpec, ref this.outWL, ref this.outInten);

				this.wavelengthSpec = new double[this.outWL.Length];
				this.intensitySpec = new double[this.outInten.Length];

				this.outWL.CopyTo(this.wavelengthSpec, 0);
				this.outInten.CopyTo(this.intensitySpec, 0);
			}

			// The new condition's search range comes from the extraction limits, and its pitch
			// from the first point spacing; for example, 5.00 and 4.99 Å give 0.01 Å. At least two
			// points are needed.
			condSTProp.XRays[0].PKSearchWLMax = new Wavelength(processProp.SpectralMaxWL / divideVal, Wavelength.EnvironmentUnit);
			condSTProp.XRays[0].PKSearchWLMin = new Wavelength(processProp.SpectralMinWL / divideVal, Wavelength.EnvironmentUnit);
			condSTProp.XRays[0].PKSearchUDefPitch = new Wavelength((this.wavelengthSpec[0] - this.wavelengthSpec[1]) / divideVal, Wavelength.EnvironmentUnit);
		}

		/// <summary>
		/// Returns the cut arrays themselves, not copies, together with their highest and lowest
		/// intensity. With no points, max stays Double.MinValue and min stays Double.MaxValue.
		/// </summary>
		public void GetExtractedSpectralData(STProps.STProcessProp processProp, ref double[] wavelength, ref double[] intensity, ref double max, ref double min)
		{
			STProps.STProcessProp prop;
			SampleProp smplProp;
			CondSTProp condProp;

			this.PrepareSTCutFile(processProp, out prop, out smplProp, out condProp);
			wavelength = this.wavelengthSpec;
			intensity = this.intensitySpec;
			max = Double.MinValue;
			min = double.MaxValue;
			for (int i = 0; i < this.wavelengthSpec.Length; i++)
			{
				if (max < this.intensitySpec[i])
				{
					max = this.intensitySpec[i];
				}

				if (min > this.intensitySpec[i])
				{
					min = this.intensitySpec[i];
				}
			}
		}

		/// <summary>
		/// Works in two modes. With waveProcess false, it uses the points nearest the selected
		/// wavelength and the range ends and returns six values: start and end wavelengths, their
		/// intensities, the intensity at the selected point, and that point's index. With
		/// waveProcess true, the range arguments are ignored and it returns four values for the
		/// first point and the last point with a positive wavelength.
		/// </summary>
		public List<double> GetBGvals(WaveTypes waveType, double startRange, double endRange, double selectedWL, bool waveProcess)
		{
			//BGプラス側の波長と強度、マイナス側の波長と強度とその間の波長強度
			List<double> values = new List<double>();

			double[] intensity;
			if (waveType == WaveTypes.Smoothed)
			{
				intensity = this.rawdata.Smoothed;
			}
			else if (waveType == WaveTypes.BaselineRemoved)
			{
				intensity = this.rawdata.BaselineRemoved;
			}
			else
			{
				intensity = this.rawdata.Intensity;
			}


			if (waveProcess == false)
			{
				double minus;
				double plus;
				double bgminus = double.MaxValue;
				double bgplus = double.MaxValue;
				int pos;

				pos = this.GetIndex(selectedWL);
				minus = this.GetIndex(startRange);
				plus = this.GetIndex(endRange);

				for (int i = (int)minus; i < (int)plus; i++)
				{
					if (i < pos)
					{
						if (bgminus > intensity[i])
						{
							bgminus = intensity[i];
						}						
					}

					if (i > pos)
					{
						if (bgplus > intensity[i])
						{
							bgplus = intensity[i];
						}
					}
				}

				values.Add(this.rawdata.Wavelength[(int)minus]);
				values.Add(this.rawdata.Wavelength[(int)plus]);
				values.Add(intensity[(int)minus]);
				values.Add(intensity[(int)plus]);
				values.Add(intensity[pos]);
				values.Add(pos);				
			}				
			else
			{
				// Manual Searching False case
				if (this.rawdata != null && this.rawdata.Wavelength != null && this.rawdata.Wavelength.Length > 0)
				{
					// The first point and the last point with a positive wavelength serve as the
					// background ends, skipping trailing zeros; for example, wavelengths 5, 4, 3,
					// 0, 0 give (5, I0) and (3, I2).
					values.Add(this.rawdata.Wavelength[0]);
					values.Add(intensity[0]);

					for (int i = intensity.Length - 1; i >= 0; i--)
					{
						if (this.rawdata.Wavelength[i] > 0)
						{
							values.Add(this.rawdata.Wavelength[i]);
							values.Add(intensity[i]);
							break;
						}
					}

					// When no positive wavelength exists, the first point is repeated so the list
					// still has four entries.
					if (values.Count < 4)
					{
						// Because it does not have minus value or plus value. 
						values.Add(this.rawdata.Wavelength[0]);
						values.Add(intensity[0]);
					}
				}
				else
				{
					// No data gives four zeros, so callers that read four entries still work.
					values.Add(0);
					values.Add(0);
					values.Add(0);
					values.Add(0);
				}
			}

			return values;
		}

		private List<double> GetBGvals(double startRange, double endRange, double selectedWL, bool waveProcess)
		{
			return this.GetBGvals(WaveTypes.Rawdata, startRange, endRange, selectedWL, waveProcess);
		}

		/// <summary>
		/// Returns the index of the point nearest to range; on a tie, the first such index wins.
		/// Each call builds and sorts a full copy of the distances. An empty wavelength array
		/// throws when sortedDistances[0] is read.
		/// </summary>
		public int GetIndex(double range)
		{
			List<double> distances = new List<double>();
			List<double> sortedDistances = new List<double>();

			for (int i = 0; i < this.rawdata.Wavelength.Length; i++)
			{
				//Absolute values are stored in the list.
				distances.Add(Math.Abs(range - this.rawdata.Wavelength[i]));
				sortedDistances.Add(Math.Abs(range - this.rawdata.Wavelength[i]));
			}

			//Sort order increasing.
			sortedDistances.Sort();

			//What position is the index in the default of couting?
			return distances.IndexOf(sortedDistances[0]);
		}

		/// <summary>
		/// Throws when the directional search finds no point and returns -1.
		/// </summary>
		public double GetNearestWavelength(double wavelength, bool dir)
		{
			return this.rawdata.Wavelength[this.GetIndex(wavelength, dir)];
		}

		/// <summary>
		/// For descending data, dir true returns the first index whose wavelength is at or below
		/// range, and dir false the last index at or above it; the result is -1 when there is none.
		/// For example, 5, 4, 3, 2, 1 with range 3.5 gives 2 for true and 1 for false.
		/// </summary>
		public int GetIndex(double range, bool dir)
		{
			if (dir == true)	// Decleasing
			{
				for (int i = 0; i < this.rawdata.Wavelength.Length; i++)
				{
					if (this.rawdata.Wavelength[i] <= range)
					{
						return i;
					}
				}
			}
			else		// Increasing
			{
				for (int i = this.rawdata.Wavelength.Length - 1; i >= 0; i--)
				{
					if (this.rawdata.Wavelength[i] >= range)
					{
						return i;
					}
				}
			}

			return -1;	// Default
		}

		public double GetIntensity(WaveTypes waveType, double wavval)
		{
			// Reads the value at the nearest point; Smoothed and BaselineRemoved need
			// ProcessWaveform to have run first.
			int wavpos = this.GetIndex(wavval);
			if (waveType == WaveTypes.Smoothed)
			{
				return this.rawdata.Smoothed[wavpos];
			}
			else if (waveType == WaveTypes.BaselineRemoved)
			{
				return this.rawdata.BaselineRemoved[wavpos];
			}
			else
			{
				return this.rawdata.Intensity[wavpos];
			}
		}

		public double GetIntensity(double wavval)
		{
			return this.GetIntensity(WaveTypes.Rawdata, wavval);
		}


		public double GetWaveLength(int index)
		{
			return this.rawdata.Wavelength[index];
		}

		/// <summary>
		/// Converts the range to nearest-point indexes and asks PeakAnalysis for the characteristic
		/// wavelength and the background on each side of peakPos, using a height factor of 0.5. It
		/// returns wl, bgMinus, bgPlus, bgMinusPos and bgPlusPos, with the positions stored as
		/// doubles.
		/// </summary>
		public List<double> WaveCharacteristics(WaveTypes waveType, Boolean bSearchBG, double rangefrom, double rangeto, int peakPos)
		{
			List<double> returndata = new List<double>();

			int from = this.GetIndex(rangefrom);
			int to = this.GetIndex(rangeto);

			double wl = 0;
			int bgMinusPos = 0, bgPlusPos = 0;
			double bgMinus = 0, bgPlus = 0;

			double[] intensity;
			if (waveType == WaveTypes.Smoothed)
			{
				intensity = this.rawdata.Smoothed;
			}
			else if (waveType == WaveTypes.BaselineRemoved)
			{
				intensity = this.rawdata.BaselineRemoved;
			}
			else
			{
				intensity = this.rawdata.Intensity;
			}


			// 2009.03.09 -> XFが txt 側に記載してあるピークポジション情報が検索しているピークと異なる場合の対応
			PeakAnalysis.SearchCharacteristicWL(bSearchBG, intensity, from, to, peakPos, 0.5, ref bgMinusPos, ref bgPlusPos, ref wl, ref bgMinus, ref bgPlus);

			returndata.Add(wl);
			returndata.Add(bgMinus);
			returndata.Add(bgPlus);
			returndata.Add(bgMinusPos);
			returndata.Add(bgPlusPos);

			return returndata;
		}

		/// <summary>
		/// Gets analytical wavelength.
		/// </summary>
		/// <param name="pkPosition">Peak position</param>
		/// <param name="bgpPosition">OFF1(BG+) position</param>
		/// <param name="bgmPosition">OFF2(BG-) position</param>
		/// <param name="height">Height for calculate half margin (default 50% (0.5F))</param>
		/// <param name="isPeakWidth">true if get peak width, otherwise false (default false)</param>
		/// <param name="unit">Wavelength unit</param>
		/// <returns>Returns the wavelength at height specified</returns>
		public double AnalyticaWL(int pkPosition, int bgpPosition, int bgmPosition, double height, bool isPeakWidth, WavelengthUnit unit)
		{
			// Uses the smoothed intensities when they exist and the raw ones otherwise, so the
			// search sees the same curve the display uses after processing.
			double[] intensity = new double[this.rawdata.Intensity.Length];
			this.rawdata.Intensity.CopyTo(intensity, 0);
			if (this.rawdata.Smoothed != null)
			{
				this.rawdata.Smoothed.CopyTo(intensity, 0);
			}

			double searchLeftPos = 0;
			double searchRightPos = 0;
			PeakAnalysis.SearchCharacteristicWL(intensity, 0, intensity.Length - 1, pkPosition, height, bgpPosition, bgmPosition, ref searchLeftPos, ref searchRightPos);
			// The searched edges are fractional point positions, rounded to the nearest point by
			// adding 0.5 and truncating (12.6 becomes 13). The result is the midpoint of the two
			// wavelengths, or their distance when isPeakWidth is set, in the requested unit.
			double wl1 = Wavelength.ConvertTo(this.rawdata.Wavelength[(int)(searchLeftPos + 0.5)], WavelengthUnit.Å, unit);
			double wl2 = Wavelength.ConvertTo(this.rawdata.Wavelength[(int)(searchRightPos + 0.5)], WavelengthUnit.Å, unit);
			if (!isPeakWidth)
			{
				return (wl1 + wl2) * 0.5;
			}
			else
			{
				return Math.Abs(wl1 - wl2);
			}
		}

		/// <summary>
		/// Converts each Å value. Å stays unchanged; eV is 12.398173542694 / λ, so 2.0 Å gives
		/// about 6.199, with 0 kept as 0; nm goes through Wavelength.ConvertTo. Any other unit
		/// leaves zeros.
		/// </summary>
		private static double[] GetNewWaveLengthUnit(double[] wavelength, WavelengthUnit wavelenUnit)
		{
			double[] converted = new double[wavelength.Length];
			for (int i = 0; i < wavelength.Length; i++)
			{
				if (wavelenUnit == WavelengthUnit.Å)
				{
					converted.SetValue(wavelength[i], i);
				}
				else if (wavelenUnit == WavelengthUnit.eV)
				{
					if (wavelength[i] == 0)
					{
						converted.SetValue(0, i);
					}
					else
					{
						converted.SetValue(12.398173542694 / wavelength[i], i);
					}
				}
				else if (wavelenUnit == WavelengthUnit.nm)
				{
					converted.SetValue(Wavelength.ConvertTo(wavelength[i], WavelengthUnit.Å, WavelengthUnit.nm), i);
				}
			}

			return converted;
		}

		/// <summary>
		/// Returns a copy, or an empty array before data exists, so callers can change the result
		/// freely.
		/// </summary>
		public double[] GetWavelengthArray()
		{
			if (this.rawdata.Wavelength == null)
			{
				return new double[0];
			}

			return (double[])this.rawdata.Wavelength.Clone();
		}

		/// <summary>
		/// Picks this X-ray's line color and style from the drawing settings. The priority is: an
		/// entry matching both element and line; else the first element-only entry; else the first
		/// blank entry, marked "--" so the next spectrum takes another; else, after clearing every
		/// "--" mark, the first freed entry; else black solid. The marks change the static settings
		/// shared by every DataST, so the rotation spans all instances.
		/// </summary>
		public void GetSpectralColor(ref Color lineColor, ref LineStyle lineStyle)
		{
			Props.AppSTApplicationDispSettingsProp prop = this.AppPropsBase.ApplicationSTDispSettings;
			// チャンネルに対応する波長分散結晶のピークの色、線の種類の指定を行い表示させる
			int blankIndex = -1;
			int elementOnlyIndex = -1;
			bool found = false;

			for (int i = 0; i < prop.DrawingSettingsST.Count; i++)
			{
				// "Fe Ka" splits into element "Fe" and line "Ka"; an empty Element gives one empty
				// part and counts as blank.
				string[] parts = prop.DrawingSettingsST[i].Element.Split(' ');
				string element = string.Empty;
				string xrayLine = string.Empty;

				if (parts.Length > 0)
				{
					element = parts[0];
				}

				if (parts.Length > 1)
				{
					xrayLine = parts[1];
				}

				if (string.IsNullOrEmpty(element))
				{
					if (blankIndex == -1)
					{
						blankIndex = i;
					}
				}
				else
				{
					// Element and line names are compared case-insensitively.
					if (string.Compare(element, this.XRay.Element.ToString(), true, CultureInfo.InvariantCulture) == 0)
					{
						//波長分散結晶の設定が入っているかどうか
						if (!string.IsNullOrEmpty(xrayLine))
						{
							//波長分散線の設定がない場合は、次の設定要素へ
							if (string.Compare(xrayLine, this.XRay.XRayName, true, CultureInfo.InvariantCulture) != 0)
							{
								// An entry for the same element but a different line is skipped.
								continue;
							}

							lineColor = prop.DrawingSettingsST[i].LineColorST;
							lineStyle = prop.DrawingSettingsST[i].LineStyleST;
							found = true;
							break;
						}
						else
						{
							if (elementOnlyIndex == -1)
							{
								elementOnlyIndex = i;
							}
						}
					}
				}
			}

			if (!found)
			{
				if (elementOnlyIndex != -1 && elementOnlyIndex < prop.DrawingSettingsST.Count)
				{
					// 波長分散線指定あり元素マッチなし
					lineColor = prop.DrawingSettingsST[elementOnlyIndex].LineColorST;
					lineStyle = prop.DrawingSettingsST[elementOnlyIndex].LineStyleST;
					return;
				}
				else if (blankIndex != -1 && blankIndex < prop.DrawingSettingsST.Count)
				{
					// 波長分散線指定なし
					lineColor = prop.DrawingSettingsST[blankIndex].LineColorST;
					lineStyle = prop.DrawingSettingsST[blankIndex].LineStyleST;
					prop.DrawingSettingsST[blankIndex].Element = "--";
					return;
				}
				else
				{
					for (int i = 0; i < prop.DrawingSettingsST.Count; i++)
					{
						if (prop.DrawingSettingsST[i].Element == "--")
						{
							prop.DrawingSettingsST[i].Element = "";
							if (blankIndex == -1)
							{
								blankIndex = i;
							}
						}
					}

					if (blankIndex != -1)
					{
						// 波長分散線指定なし
						lineColor = prop.DrawingSettingsST[blankIndex].LineColorST;
						lineStyle = prop.DrawingSettingsST[blankIndex].LineStyleST;
						prop.DrawingSettingsST[blankIndex].Element = "--";
						return;
					}
					else
					{
						// Default!
						lineColor = System.Drawing.Color.Black;
						lineStyle = LineStyle.Solid;
					}
				}
			}
		}

		/// <summary>
		/// Same metafile setup as MakeImage, but draws through DrawGraphST with the given process
		/// properties.
		/// </summary>
		public override MemoryStream MakeSpecificImage(int width, int height, PropsBase param, PropsBase processProps)
		{
			MemoryStream stream;
			using (EnhancedMetafile wmf = new EnhancedMetafile(width, height))
			{
				wmf.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				wmf.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				wmf.Graphics.SmoothingMode = SmoothingMode.HighQuality;
				this.DrawGraphST(wmf.Graphics, width, height, param as DrawParams, processProps as STProps.STProcessProp);
				stream = wmf.MemoryStream;
			}

			return stream;
		}

		/// <summary>
		/// Draws into one of three renderers chosen by ViewType, working on a copy of param so the
		/// caller's values stay as given. Each path takes the WL unit from the application setting,
		/// uses counts, and converts the XMin/XMax range from Å to nm when needed. Other view types
		/// get only the background fill.
		/// </summary>
		internal void DrawGraphST(Graphics graphics, int width, int height, DrawParams param, STProps.STProcessProp stprops)
		{
			DrawParams nParam = new DrawParams();
			param.CopyTo(nParam);

			//表示グラフに必要なプロパティの初期設定値の格納
			XRayProp xray = this.XRay;

			nParam.MeasureState = this.measureState;
			nParam.MeasurePos = this.measurepos;

			// The list view fills with GraphDispSettings' outer color, and the other views with
			// STGraphDisp's.
			if (nParam.ViewType == ViewType.GraphSTViewList)
			{
				using (Brush brushFrame = new SolidBrush(appSTUserProp.GraphDispSettings.GraphOutBkgColor))
				{
					graphics.FillRectangle(brushFrame, 0, 0, width, height);
				}
			}
			else
			{
				using (Brush brushFrame = new SolidBrush(appSTUserProp.STGraphDisp.GraphOutBkgColor))
				{
					graphics.FillRectangle(brushFrame, 0, 0, width, height);
				}
			}

			//GraphSTViewListクラスのインスタンスを生成し、データを設定する
			if (nParam.ViewType == ViewType.GraphSTViewList)
			{					// スペクトル情報一覧表
				// The list view uses the configured smoothing for the crystal. The stored shift is
				// divided by 10 for nm and added to both range ends after the unit conversion.
				this.yValues = this.GetIntensityArray(nParam.WaveFormType, xray.CrystalName);

				nParam.WLUnit = ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit.ToString();
				nParam.IntUnit = IntensityType.Counts.ToString();

				this.xValues = this.GetWavelengthArray(nParam);

				double shiftwl = (this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).STProcess.SpectrumDisp.ShiftWL;
				if (nParam.WLUnit == WavelengthUnit.nm.ToString())
				{
					shiftwl = shiftwl / 10;
				}

				nParam.ShiftWL = shiftwl;

				graphSTViewList.SetShiftWavelength(shiftwl);
				graphSTViewList.SetCondProp(this.DataFile.Condition as CondSTProp);
				graphSTViewList.SetXrayProp(xray);
				graphSTViewList.SetDrawParams(nParam);

				if (nParam.WLUnit.Equals(WavelengthUnit.nm.ToString()))
				{
					nParam.XMin = Wavelength.ConvertTo(nParam.XMin, WavelengthUnit.Å, WavelengthUnit.nm);
					nParam.XMax = Wavelength.ConvertTo(nParam.XMax, WavelengthUnit.Å, WavelengthUnit.nm);
				}

				nParam.XMin = nParam.XMin + nParam.ShiftWL;
				nParam.XMax = nParam.XMax + nParam.ShiftWL;

				graphSTViewList.SetXValuesXminXmax(this.xValues, nParam.XMin, nParam.XMax);
				graphSTViewList.SetYValuesYminYmax(this.yValues, nParam.YMin, nParam.YMax);

				nParam.TotalDwellTime = this.DwellTime();
				graphSTViewList.SetPeakList((this.DataProp as STProps.STDataProcProp).STProcess, nParam);

				graphSTViewList.Draw(graphics, width, height);
			}
			else if (nParam.ViewType == ViewType.GraphSTViewST)
			{
				// The ST view takes its settings from stprops rather than DataProp and copies
				// stored processed arrays, so ProcessWaveform must have run for LowStd and
				// Presentation.
				STProps.STProcessProp stmeasProp = stprops;

				nParam.WLUnit = ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit.ToString();
				nParam.IntUnit = IntensityType.Counts.ToString();

				this.xValues = this.GetWavelengthArray(nParam);
				if (nParam.WLUnit.Equals(WavelengthUnit.nm.ToString()))
				{
					nParam.XMin = Wavelength.ConvertTo(nParam.XMin, WavelengthUnit.Å, WavelengthUnit.nm);
					nParam.XMax = Wavelength.ConvertTo(nParam.XMax, WavelengthUnit.Å, WavelengthUnit.nm);
				}

				graphSTViewST.SetXrayProp(xray);

				if (nParam.WLUnit == WavelengthUnit.nm.ToString())
				{
					// ShiftWL arrives through param; only its nm form is divided by 10 here.
					nParam.ShiftWL = nParam.ShiftWL / 10;
				}

				graphSTViewST.SetShiftWavelength(nParam.ShiftWL);
				graphSTViewST.SetDrawParams(nParam);

				this.yValues = new double[this.xValues.Length];
				switch (nParam.WaveFormType)
				{
					case WaveformType.Raw:
						this.rawdata.Intensity.CopyTo(this.yValues, 0);
						break;
					case WaveformType.LowStd:
						this.rawdata.Smoothed.CopyTo(this.yValues, 0);
						break;
					case WaveformType.Presentation:
						if (stmeasProp.WaveFormProcess.RemoveBckGrnd)
						{
							this.rawdata.BaselineRemoved.CopyTo(this.yValues, 0);
						}
						else
						{
							this.rawdata.Smoothed.CopyTo(this.yValues, 0);
						}

						break;
					default:
						this.rawdata.Intensity.CopyTo(this.yValues, 0);
						break;
				}

				graphSTViewST.SetXValuesXminXmax(this.xValues, nParam.XMin, nParam.XMax);
				graphSTViewST.SetYValuesYminYmax(this.yValues, nParam.YMin, nParam.YMax);

				nParam.TotalDwellTime = this.DwellTime();
				graphSTViewST.SetPeakList(stmeasProp, nParam);
				graphSTViewST.Draw(graphics, width, height);

				// The baseline and analytical line are clipped to the plot rectangle, and the clip
				// is reset afterwards.
				graphics.SetClip(new Rectangle(nParam.Coord.X, nParam.Coord.Y, nParam.Coord.Width, nParam.Coord.Height));

				// 描画グラフベースラインの表示
				graphSTViewST.DrawBaseLine(graphics, width, height, stmeasProp);
				// 分析線の表示
				graphSTViewST.DrawAnaliticalLine(graphics, width, height, stmeasProp);

				graphics.ResetClip();
			}
			else if (nParam.ViewType == ViewType.GraphSTSpectalExtraction)
			{

				STProps.STProcessProp stmeasProp = stprops;

				nParam.WLUnit = ServiceBase<ConfigService>.Provider.SysEnv.Application.WLUnit.ToString();
				nParam.IntUnit = IntensityType.Counts.ToString();

				this.xValues = this.GetWavelengthArray(nParam);

				//波形処理による強度の変更
				this.yValues = new double[this.xValues.Length];
				// The extraction view picks its array by stprops.WaveformType. BaselineRemoved
				// falls back to the smoothed array unless background removal is on.
				switch (stmeasProp.WaveformType)
				{
					case WaveTypes.Rawdata:
						this.rawdata.Intensity.CopyTo(this.yValues, 0);
						break;
					case WaveTypes.Smoothed:
						this.rawdata.Smoothed.CopyTo(this.yValues, 0);
						break;
					case WaveTypes.BaselineRemoved:
						if (stmeasProp.WaveFormProcess.RemoveBckGrnd)
						{
							this.rawdata.BaselineRemoved.CopyTo(this.yValues, 0);
						}
						else
						{
							this.rawdata.Smoothed.CopyTo(this.yValues, 0);
						}

						break;
					default:
						this.rawdata.Intensity.CopyTo(this.yValues, 0);
						break;
				}

				// 描画グラフスペクトル抽出の表示
				graphSpectExt.SetCondProp(this.DataFile.Condition as CondSTProp);
				graphSpectExt.SetXrayProp(xray);
				graphSpectExt.SetDrawParams(nParam);

				if (nParam.WLUnit.Equals(WavelengthUnit.nm.ToString()))
				{
					nParam.XMin = Wavelength.ConvertTo(nParam.XMin, WavelengthUnit.Å, WavelengthUnit.nm);
					nParam.XMax = Wavelength.ConvertTo(nParam.XMax, WavelengthUnit.Å, WavelengthUnit.nm);
				}

				graphSpectExt.SetXValuesXminXmax(this.xValues, nParam.XMin, nParam.XMax);
				graphSpectExt.SetYValuesYminYmax(this.yValues, nParam.YMin, nParam.YMax);
				nParam.TotalDwellTime = this.DwellTime();
				graphSpectExt.SetPeakList(stmeasProp, nParam);
				graphSpectExt.Draw(graphics, width, height);
			}
		}

		/// <summary>
		/// Draws a small fixed-layout thumbnail, a 160×110 plot at (20, 20) inside a 200×150 area,
		/// onto the caller's bitmap. Line color and style come from the first drawing setting whose
		/// Element text equals the element name, and the Graphics is disposed at the end.
		/// </summary>
		public static void GetImage(ref Bitmap bmp, DataST dataST, double[] wavelength, double[] intensity, double max, double min, double wMax, double wMin)
		{
			Graphics g = Graphics.FromImage(bmp);
			GraphST graph = new GraphST();
			using (Brush brushBack = new SolidBrush(dataST.AppSTUserProp.GraphDispSettings.GraphOutBkgColor))
			{
				g.FillRectangle(brushBack, new Rectangle(Point.Empty, bmp.Size));
			}

			for (int i = 0; i < dataST.AppPropsBase.ApplicationSTDispSettings.DrawingSettingsST.Count; i++)
			{
				// This is an exact, case-sensitive comparison, so an entry such as "Fe Ka" does
				// not match "Fe" here, unlike in GetSpectralColor.
				if (dataST.XRay.Element.ToString().Equals(dataST.AppPropsBase.ApplicationSTDispSettings.DrawingSettingsST[i].Element))
				{
					graph.SetDataLineColor(dataST.AppPropsBase.ApplicationSTDispSettings.DrawingSettingsST[i].LineColorST);
					graph.SetLineStyle(dataST.AppPropsBase.ApplicationSTDispSettings.DrawingSettingsST[i].LineStyleST);
					break;
				}
			}

			graph.SetBorderColor(dataST.AppSTUserProp.GraphDispSettings.AxisColor);
			graph.SetBackgrounColor(dataST.AppSTUserProp.GraphDispSettings.GraphInBkgColor);
			graph.SetRequestBackground(Required.On);
			graph.SetRequestBorder(Required.On);
			graph.SetAxisColor(dataST.AppSTUserProp.GraphDispSettings.AxisColor);
			graph.SetOriginWidthHeight(new PointF(20, 20), 160, 110);
			graph.SetXValuesXminXmax(wavelength, wMin, wMax);
			graph.SetYValuesYminYmax(intensity, min, max);

			graph.Draw(g, 200, 150);
			g.Dispose();
		}

		private bool _onlineMarker = false;
		/// <summary>
		/// Set true at OnMeasureBegin and false at OnMeasureEnd.
		/// </summary>
		public bool OnlineMarker
		{
			get
			{
				return this._onlineMarker;
			}
			set
			{
				this._onlineMarker = value;
			}
		}

		/// <summary>
		/// Read from the first X-ray's Integral value each time.
		/// </summary>
		public int TotalIntegralCount
		{
			get
			{
				return this.XRay.Integral;
			}
		}

		/// <summary>
		/// Called at the start of a measurement. It reloads the system config, adds a Spectrum1
		/// entry for every data item in the file, copies the Mid smoothing settings for this
		/// crystal type, and turns smoothing on and background removal off. It then sets peak
		/// search values, syncs the working copy and fills the spectrum properties.
		/// </summary>
		private void SetDefaultSettings()
		{
			CondSTProp condProp = this.DataFile.Condition as CondSTProp;
			STProps.STDataProcProp props = this.DataProp as STProps.STDataProcProp;

			appSTConfigProp = ConfigService.GetAnalyzerConfig(AnalyzerType.ST) as Props.AppSTConfigProp;

			//ファイル全体のチャンネル指定、スペクトルデータの抽出
			int channel;
			int sequence;
			// Each entry names its file by the last path part; Filedata joins the element, the
			// X-ray type and that name.
			for (int itemCount = this.DataFile.DataList.Count, j = 0; j < itemCount; j++)
			{
				DataST dataItem = this.DataFile.DataList[j] as DataST;
				channel = dataItem.Channel;
				sequence = dataItem.Sequence;
				STProps.SpectrumProp prop = new STProps.SpectrumProp();
				prop.Channel = channel;
				prop.Element = dataItem.XRay.Element;
				prop.XrayType = dataItem.XRay.XRayType;
				prop.FileName = dataItem.DataFile.FilePath.ToString();
				prop.Filedata = dataItem.XRay.Element.ToString() + dataItem.XRay.XRayType.ToString() + dataItem.DataFile.FilePath.ToString().Substring(dataItem.DataFile.FilePath.ToString().LastIndexOf('\\') + 1);
				prop.Sequence = sequence;
				prop.DataFileName = dataItem.DataFile.FilePath.ToString().Substring(dataItem.DataFile.FilePath.ToString().LastIndexOf('\\') + 1);
				props.STProcess.Spectrum1.Add(prop);
			}


			for (int z = 0; z < appSTConfigProp.ApplicationSTDispSettings.SmoothingsST.Count; z++)
			{
				// Matched case-insensitively against the CrystalType name, whereas
				// GetIntensityArray matches CrystalName exactly.
				if (string.Compare(appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[z].CrystalName, this.XRay.CrystalType.ToString(), true) == 0)
				{
					props.STProcess.WaveFormProcess.Points = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[z].GradeMidST;
					props.STProcess.WaveFormProcess.Counts = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[z].NumberofTimesMidST;
					props.STProcess.WaveFormProcess.Degree = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[z].DegreeMidST;
					props.STProcess.WaveFormProcess.Mode = appSTConfigProp.ApplicationSTDispSettings.SmoothingsST[z].ModeMidST;
					break;
				}
			}

			props.STProcess.WaveFormProcess.Smoothing = true;
			props.STProcess.WaveFormProcess.BGRemove = false;

			// ピーク検索感度と検索範囲
			props.STProcess.PeakSearch.PeakSearchSensitivity = this.GetPeakDetectionSensitivity();
			props.STProcess.PeakSearch.BGSearchRange = this.GetBGSearchRange();
			props.STProcess.PeakSearch.PeakSearchRange = true;
			props.STProcess.PeakMarker.LowIntensityRatio = appSTUserProp.LowestIntensityRatio;

			// The working copy is taken here; the curve fitting edits below belong to a different
			// property.
			props.STProcess.CopyTo(this._workSTProcessProp);

			// カーブフィッティングの背景処理は、ブランクはなしに ブランクが０だと成分補正が一次曲線になる。	2008.11.28
			if (props.CurveFitting.CurvWaveFormProcess.Points == 0)
			{
				props.CurveFitting.CurvWaveFormProcess.Points = 1;
			}

			props.CurveFitting.DiffCurve = true; //カーブフィッティングの成分差分曲線を表示するか（コンポーネント表示）

			this.InitializeSpectrumProp(condProp);
		}

		/// <summary>
		/// Fills the spectrum properties for this channel from the condition: names from element,
		/// line name and the file's base name, the wavelength range from the X-ray's search limits,
		/// the color from GetSpectralColor, and the full scale from the intensity setting for the
		/// crystal.
		/// </summary>
		private void InitializeSpectrumProp(CondSTProp condSTProp)
		{
			Element element = Element.Null;
			XRayType xrayType = default(XRayType);
			int channel = 0;
			string crystalName = string.Empty;
			CrystalType type = CrystalType.Unknown;
			string xrayName = string.Empty;

			string dataName = string.Empty;
			string fullFilePath = this.DataFile.FilePath.ToString();
			int start = fullFilePath.LastIndexOf("\\");
			string fileName = fullFilePath.Substring(start + 1);
			// The base name is the file name up to its first dot, so the file name needs a dot.
			int end = fileName.IndexOf(".");
			string baseName = fileName.Substring(0, end);

			// 2010.09.30 -> GetMeasureSeqProp 内で CondSTProp.Channel(1-based)を CondSTProp.Sequences 配列のインデックスに使用しているため、
			//               GetMeasureSeqProp から外で、0-based に戻して使用するよう修正
			channel = this.Channel - 1;
			// channel goes in 0-based and comes out as the X-ray's own Channel value when a
			// sequence index is found; with index -1, every ref value keeps the default set above.
			GetMeasureSeqProp(ref element, ref xrayType, ref channel, ref crystalName, ref type, ref dataName, ref xrayName, condSTProp);

			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.Sequence = this.Sequence;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.DataName = element + " " + xrayName + " " + baseName;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.Note = (this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.DataName;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.PeakName = element + " " + xrayName;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.Channel = channel;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.CrystalName = crystalName;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.WavelengthStart = this.XRay.PKSearchWLMax.GetValue(WavelengthUnit.Å);
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.WavelengthEnd = this.XRay.PKSearchWLMin.GetValue(WavelengthUnit.Å);
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.SpectrumFileName = this.DataFile.FilePath;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.Element = element;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.XRayType = xrayType;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.CrystalType = type;
			(this.DataProp as Calvetix.XB.Epma.Data.STProps.STDataProcProp).Spectrum.Multi = true;

			// 線色と線種の取得
			System.Drawing.Color lineColor = System.Drawing.Color.Black;
			LineStyle lineStyle = LineStyle.Solid;
			this.GetSpectralColor(ref lineColor, ref lineStyle);

			(this.DataProp as STProps.STDataProcProp).Spectrum.SpectrumLineStyle = lineStyle;
			(this.DataProp as STProps.STDataProcProp).Spectrum.SpectrumLineColor = lineColor;
			(this.DataProp as STProps.STDataProcProp).Spectrum.PeakLabelColor = lineColor;
			(this.DataProp as STProps.STDataProcProp).Spectrum.PeakLabelFontSize = 9;

			// The configured MinFS passes through ModifyStepValue, which returns the step and may
			// adjust the value by ref. With no matching crystal, the scale and step keep their
			// previous values.
			for (int i = 0; i < appSTConfigProp.ApplicationSTDispSettings.IntensitySettings.Count; i++)
			{
				if (string.Compare(appSTConfigProp.ApplicationSTDispSettings.IntensitySettings[i].CrystalNameIntensity, crystalName, true, CultureInfo.InvariantCulture) == 0)
				{
					double value = appSTConfigProp.ApplicationSTDispSettings.IntensitySettings[i].MinFS;
					(this.DataProp as STProps.STDataProcProp).Spectrum.StepValue = DrawUtility.ModifyStepValue(ref value);
					(this.DataProp as STProps.STDataProcProp).Spectrum.IntensityFS = value;
					break;
				}
			}
			(this.DataProp as STProps.STDataProcProp).Spectrum.IntensityLength = 60;
			(this.DataProp as STProps.STDataProcProp).Spectrum.IntensityBG = 0;
		}

		/// <summary>
		/// Conditionに対応する項目を取得
		/// </summary>
		private static void GetMeasureSeqProp(ref Element element, ref XRayType xrayType, ref int channel, ref string crystalName, ref CrystalType type, ref string dataName, ref string xrayName, CondSTProp condSTProp)
		{
			// Reads the X-ray index stored for this channel in the first sequence; -1, which
			// PrepareSTCutFile writes for other channels, leaves every value unchanged.
			int xrayIndex = (int)condSTProp.Sequences[0][(CondMeasureSeqProp.Item)channel];
			if (xrayIndex != -1)
			{
				element = condSTProp.XRays[xrayIndex].Element;
				xrayType = condSTProp.XRays[xrayIndex].XRayType;
				channel = condSTProp.XRays[xrayIndex].Channel;
				crystalName = condSTProp.XRays[xrayIndex].CrystalName;
				dataName = condSTProp.XRays[xrayIndex].Element + " " + condSTProp.XRays[xrayIndex].XRayType;
				type = condSTProp.XRays[xrayIndex].CrystalType;
				xrayName = condSTProp.XRays[xrayIndex].XRayName;
			}
		}

		/// <summary>
		/// The first entry with exactly the same crystal name wins, and the result is 0 when none
		/// matches.
		/// </summary>
		private double GetPeakDetectionSensitivity()
		{
			double peakDetectionSensitivity = 0;
			string crystalName = this.XRay.CrystalName;

			foreach (Props.AppSTPeakDetectionCoeff item in appSTConfigProp.ApplicationSTDispSettings.PeakDetectionCoeff)
			{
				if (item.CrystalName == crystalName)
				{
					peakDetectionSensitivity = item.PeakDetectionSensitivity;
					break;
				}
			}

			return peakDetectionSensitivity;
		}

		/// <summary>
		/// Counts the points covering the configured base peak range; for example, 0.05 Å at a
		/// pitch of 0.005 Å gives 10. The value is truncated toward zero and stays at 10 when the
		/// channel or crystal is not configured or the pitch is 0.
		/// </summary>
		private int GetBGSearchRange()
		{
			int searchRange = 10;

			XRayProp prop = this.XRay;

			if (ServiceBase<ConfigService>.Provider.ChannelCrystals.ContainsKey(prop.Channel) && ServiceBase<ConfigService>.Provider.ChannelCrystals[prop.Channel].ContainsKey(prop.CrystalDir))
			{
				double searchPitch = prop.PeakSearchPitch.GetValue(WavelengthUnit.Å);
				double basePKRange = ServiceBase<ConfigService>.Provider.ChannelCrystals[prop.Channel][prop.CrystalDir].Parameter.BasePKRange.GetValue(WavelengthUnit.Å);
				if (searchPitch != 0) // Solve divided-by-zero exception of the first peak detection.
				{
					searchRange = (int)(basePKRange / searchPitch);
				}
			}

			return searchRange;
		}

#region "測定処理"

		/// <summary>
		/// Counts for the current integral pass, filled by OnMeasure in arrival order.
		/// </summary>
		private double[] measuring;
		/// <summary>
		/// Next write index into measuring and rawdata.Wavelength, reset to 0 at each integral
		/// start.
		/// </summary>
		private int measurepos;
		/// <summary>
		/// pos_measured sums finished positions, and int_measured sums finished passes within the
		/// current position.
		/// </summary>
		private double[] pos_measured = null;
		private double[] int_measured = null;

		/// <summary>
		/// Recomputes the displayed counts as current pass + finished passes + finished positions;
		/// for example, 40 + 300 + 1000 = 1340 at one point. The maximum only grows, and each new
		/// maximum goes through ModifyStepValue to update the step. The end-point background values
		/// are refreshed afterwards.
		/// </summary>
		private void UpdateRawdata()
		{
			// 領域が nullならば確保する
			if (this.pos_measured == null)
			{
				// Buffers are allocated lazily at datacount length and start at zero.
				this.pos_measured = new double[this.datacount];
			}

			// 領域が nullならば確保する
			if (this.int_measured == null)
			{
				this.int_measured = new double[this.datacount];
			}

			// 領域が　nullならば初期化する
			// このクラスに対する最初の測定では 測定データは確保されないため
			if (this.rawdata.Intensity == null)
			{
				this.rawdata.Intensity = new double[this.datacount];
				this.rawdata.Wavelength = new double[this.datacount];
			}

			// 測定データを rawdata に格納する
			for (int i = 0; i < this.rawdata.Intensity.GetLength(0); i++)
			{
				this.rawdata.Intensity[i] = this.measuring[i] + this.int_measured[i] + this.pos_measured[i];
				if (this._maxIntensity < this.rawdata.Intensity[i])
				{
					this._maxIntensity = this.rawdata.Intensity[i];
					this._stepValue = DrawUtility.ModifyStepValue(ref this._maxIntensity);
				}
			}

			(this.DataProp as STProps.STDataProcProp).Spectrum.IntensityFS = this._maxIntensity;
			(this.DataProp as STProps.STDataProcProp).Spectrum.IntensityBG = this._minIntensity;
			(this.DataProp as STProps.STDataProcProp).Spectrum.StepValue = this._stepValue;

			// With waveProcess true, bgvals holds the first wavelength, its intensity, the last
			// positive wavelength and its intensity; these are stored in that order as the BG plus
			// wavelength and intensity, then the BG minus wavelength and intensity.
			List<double> bgvals = this.GetBGvals(0, 0, 0, true);
			(this.DataProp as STProps.STDataProcProp).STProcess.WaveFormProcess.WaveLenBGPlus = bgvals[0];
			(this.DataProp as STProps.STDataProcProp).STProcess.WaveFormProcess.IntensityBGPlus = bgvals[1];
			(this.DataProp as STProps.STDataProcProp).STProcess.WaveFormProcess.WaveLenBGMinus = bgvals[2];
			(this.DataProp as STProps.STDataProcProp).STProcess.WaveFormProcess.IntensityBGMinus = bgvals[3];
		}
		/// ---------------------------------------------------------------------
		/// <summary>
		///		データ準備時のイベント（測定開始時に使用）</summary>
		/// <param name="size">
		///		データサイズ</param>
		/// <returns>
		///		なし</returns>
		/// <remarks></remarks>
		/// ---------------------------------------------------------------------
		public override void OnMeasurePrepareData(params int[] size)
		{
			// Arrays are allocated at size[0] only when no intensity exists yet; on a repeated
			// prepare, the old length and datacount stay.
			if (this.rawdata.Intensity == null)
			{
				this.datacount = size[0];
				this.rawdata.Intensity = new double[this.datacount];
				this.rawdata.Wavelength = new double[this.datacount];
			}

			(this.DataProp as STProps.STDataProcProp).Spectrum.WavelengthEnd = this.XRay.PKSearchWLMin.GetValue(WavelengthUnit.Å);
		}


		/// <summary>
		/// 定性測定開始時の処理
		/// </summary>
		public override void OnMeasureBegin()
		{
			// Resetting dwell to 0 makes IsMeasureComplete false until an integral finishes.
			// Default settings are applied after the lock is released.
			this.OnlineMarker = true;
			lock (this.lck)
			{
				this.rawdata.totalDwell = 0;
				base.OnMeasureBegin();
			}

			this.SetDefaultSettings();
		}

		public override void OnMeasurePositionBegin(int position)
		{
			lock (this.lck)
			{
				
			}
		}

		public override void OnMeasureIntegralBegin(int integralCount)
		{
			// Each integral pass starts writing at index 0.
			this.measureState = Measure.Integration;
			lock (this.lck)
			{
				this.measurepos = 0;
			}
		}

		/// <summary>
		/// Appends each profile chunk after the last written point and drops any points past
		/// datacount, then rebuilds rawdata.
		/// </summary>
		public override void OnMeasure(DComEvent eventType, object data)
		{
			if (this.measuring == null)
			{
				this.measuring = new double[this.datacount];
			}

			if (eventType == DComEvent.MeasureResultXrayProfile)
			{
				lock (this.lck)
				{
					DComRecvXrayProfile profile = (DComRecvXrayProfile)data;

					// 強度記憶 部分取得
					for (int i = 0; i < profile.FstXray.Length; i++)
					{
						// Stops copying once the buffer is full, so extra profile points are
						// ignored.
						if (this.measurepos >= this.measuring.Length)
						{
							break;
						}

						this.measuring[this.measurepos] = profile.FstXray[i];
						this.rawdata.Wavelength[this.measurepos] = profile.WaveLength[i];
						this.measurepos++;
					}

					this.UpdateRawdata();
				} // lock
			}
		}

		/// <summary>
		/// With beam monitoring on, LinearCorrection adjusts the current pass's counts in place
		/// from the start and end beam currents against the set current, and rawdata is rebuilt.
		/// This runs without taking the lock.
		/// </summary>
		public override void OnMeasureCurrent(DComSamplingCurrent current)
		{
			CondSTProp condProp = (CondSTProp)this.DataFile.Condition;

			// 電流モニタ機能あり
			if (condProp.BeamMonitor)
			{
				// Linear Correctionを行うのは測定値、ビーム強度
				LinearCorrection.Correct(condProp.Beam.BeamCurrent.GetValue(CurrentUnit.μA), current.StartBC, current.EndBC, this.measuring);
				this.UpdateRawdata();
			}
		}

		public override void OnMeasureIntegralEnd(int integralCount)
		{
			this.measureState = Measure.EndIntegration;
			lock (this.lck)
			{
				// The pass counts are kept when no sequence is running or the last result
				// succeeded; otherwise the pass is discarded by zeroing it and rebuilding rawdata.
				// Either way measuring is dropped, and the next OnMeasure allocates a fresh zero
				// buffer.
				if ((!ServiceBase<DComService>.Provider.RunningMeasureSequence) || (ServiceBase<DComService>.Provider.DComResult == DComResult.Success))
				{

					//強度記憶
					for (int i = 0; i < this.int_measured.Length; i++)
					{
						// Adds the pass into the position total, e.g. 300 + 40 = 340. The dwell
						// total then grows by one pass's dwell, which makes IsMeasureComplete
						// true.
						this.int_measured[i] += this.measuring[i];
					}

					//XFの保持
					this.rawdata.totalDwell += this.XRay.PKSearchUDefDwell;
				}
				else
				{
					// 強度記憶
					this.measuring = new double[this.datacount];
					this.UpdateRawdata();
				}

				this.measuring = null;
			}
		}

		/// <summary>
		/// Folds the position's passes into pos_measured and drops int_measured, so UpdateRawdata
		/// allocates a fresh buffer for the next position.
		/// </summary>
		public override void OnMeasurePositionEnd(int position)
		{
			lock (this.lck)
			{
				// なめ測定の対応。ビジイのまま右横ライズを行うと、強制抜け処理になり、ポジション終了イベント来ない仕様だった
				for (int i = 0; i < this.int_measured.Length; i++)
				{
					this.pos_measured[i] += this.int_measured[i];
				}

				this.int_measured = null;
			}
		}

		/// <summary>
		/// After a complete measurement, it processes the waveform, copies the BG ends to the curve
		/// fitting settings, and runs the real or simulated peak search. It then refills PeakList
		/// with copies of the result and appends one zeroed Peakpos per peak plus a zeroed label
		/// position.
		/// </summary>
		public override void OnMeasureEnd()
		{
			this.measureState = Measure.End;
			this.OnlineMarker = false;

			if (this.IsMeasureComplete)
			{
				//Wave Processを行いデータ描画のための処理を行う
				this.ProcessWaveform((this.DataProp as STProps.STDataProcProp).STProcess);

				//Peak Searchを行う
				STProps.CurveProp curv = (this.DataProp as STProps.STDataProcProp).CurveFitting;
				STProps.STProcessProp stmeasProp = (this.DataProp as STProps.STDataProcProp).STProcess;

				curv.CurvWaveFormProcess.WaveLenBGPlus = stmeasProp.WaveFormProcess.WaveLenBGPlus;
				curv.CurvWaveFormProcess.WaveLenBGMinus = stmeasProp.WaveFormProcess.WaveLenBGMinus;
				curv.CurvWaveFormProcess.IntensityBGMinus = stmeasProp.WaveFormProcess.IntensityBGMinus;
				curv.CurvWaveFormProcess.IntensityBGPlus = stmeasProp.WaveFormProcess.IntensityBGPlus;

				stmeasProp.PeakSearch.PeakSearchRange = true;

				PropsList<STProps.PeakInfoProp> peakList;
				// Simulation mode takes its peaks from MeasureSimulate's typical list instead of
				// searching the data.
				if (MeasureSimulate.SimulateMode)
				{
					peakList = this.PeakSearchSim((this.DataProp as STProps.STDataProcProp).STProcess);
				}
				else
				{
					peakList = this.PeakSearch((this.DataProp as STProps.STDataProcProp).STProcess);
				}

				// ここでXFが FullMeasのグラフを更新する
				// PeakListを複製して格納しなければ、データ取込時にデータ欠落
				this.PeakList.Clear();	// 2011.8.28

				foreach (STProps.PeakInfoProp info in peakList)
				{
					STProps.PeakInfoProp pkInfo = new STProps.PeakInfoProp();
					info.CopyTo(pkInfo);
					this.PeakList.Add(pkInfo);
				}
				

				// ピーク位置を計算する前に描画初期化をする
				for (int i = 0; i < this.PeakList.Count; i++)
				{
					//ピークの位置を記録するプロパティを追加する
					STProps.PeakPosProp prop = new STProps.PeakPosProp();

					prop.GraphLocX = 0;		// X座標
					prop.GraphLocY = 0;		// Y座標
					prop.Width = 0;			// 幅
					prop.Height = 0;		// 高さ
					prop.RPx = 0;			// Peakの波長の位置
					prop.RPy = 0;			// Peakの波長の強度位置
					prop.RPSx = 0;			// Peakのオフセットの波長位置
					prop.RPSy = 0;			// Peakのオフセットの強度位置
					(this.DataProp as STProps.STDataProcProp).STProcess.Peakpos.Add(prop);
				}

				// Lable項目のProp設定
				STProps.PeakPosProp labelPos = new STProps.PeakPosProp();	
				labelPos.GraphLocX = 0;		// X座標
				labelPos.GraphLocY = 0;		// Y座標
				labelPos.Width = 0;			// 幅
				labelPos.Height = 0;		// 高さ
				labelPos.RPx = 0;			// Peakの波長の位置
				labelPos.RPy = 0;			// Peakの波長の強度位置
				labelPos.RPSx = 0;			// Peakのオフセットの波長位置
				labelPos.RPSy = 0;			// Peakのオフセットの強度位置
				labelPos.CopyTo((this.DataProp as STProps.STDataProcProp).STProcess.DrawNoteLablePos);
			}
		}

		/// <summary>
		/// A measurement counts as complete once any dwell has been recorded.
		/// </summary>
		public override bool IsMeasureComplete
		{
			get
			{
				// 定性データ判定
				return (this.rawdata.totalDwell > 0);
			}
		}

#endregion	// 測定処理

		/// <summary>
		/// Builds three arrays from the raw counts: Smoothed (WaveformLib smoothing or a plain
		/// copy), Baseline (a first-order curve through the BG plus and minus points, or zeros),
		/// and BaselineRemoved = Smoothed − Baseline, clamped at 0. It marks the data dirty.
		/// </summary>
		public void ProcessWaveform(STProps.STProcessProp processProp)
		{
			int degree = processProp.WaveFormProcess.Degree;					// 次数
			if (processProp.WaveFormProcess.Mode == SmoothingMethod.Moving)
			{
				degree = 0;														// 移動平均の場合は「0」固定
			}

			int repeatCount = processProp.WaveFormProcess.Counts;					// スムージング回数
			int grade = processProp.WaveFormProcess.Points;						// グレード

			// スムージング
			if (processProp.WaveFormProcess.Smoothing)
			{
				this.rawdata.Smoothed = WaveformLib.Smoothing(degree, grade, repeatCount, this.rawdata.Intensity);
			} // if smoothing
			else
			{
				//smoothingを外して差し引きとなった場合（標準でのブランク測定だが）
				this.rawdata.Smoothed = new double[this.rawdata.Intensity.Length];
				this.rawdata.Intensity.CopyTo(this.rawdata.Smoothed, 0);
			}

			//ブランクの差し引きを行うかを調べる
			if (processProp.WaveFormProcess.BGRemove)
			{
				PointF[] pt = new PointF[2];
				pt[0].X = (float)processProp.WaveFormProcess.WaveLenBGPlus;
				pt[0].Y = (float)processProp.WaveFormProcess.IntensityBGPlus;
				pt[1].X = (float)processProp.WaveFormProcess.WaveLenBGMinus;
				pt[1].Y = (float)processProp.WaveFormProcess.IntensityBGMinus;

				// The curve is fitted through the two background points and evaluated at every
				// wavelength, giving one baseline value per point.
				ApproxCurve line = new ApproxCurve(1, pt);
				this.rawdata.Baseline = line.GetCurve(this.rawdata.Wavelength);
			}
			else
			{
				//ブランクファイルの場合
				this.rawdata.Baseline = new double[this.rawdata.Intensity.Length];
				for (int i = 0; i < this.rawdata.Baseline.Length; i++)
				{
					this.rawdata.Baseline[i] = 0;
				}
			}

			// Negative differences are clamped; for example, smoothed 120 with baseline 30 gives
			// 90, and smoothed 20 with baseline 30 gives 0.
			this.rawdata.BaselineRemoved = new double[this.rawdata.Wavelength.Length];
			for (int i = 0; i < this.rawdata.BaselineRemoved.Length; i++)
			{
				this.rawdata.BaselineRemoved[i] = this.rawdata.Smoothed[i] - this.rawdata.Baseline[i];

				if (this.rawdata.BaselineRemoved[i] < 0)
				{
					this.rawdata.BaselineRemoved[i] = 0;
				}
			}

			this.dirty = true;
		}

		/// <summary>
		/// Searches the smoothed data, so ProcessWaveform must run first, and works on a copy of
		/// the settings. Each hit becomes a PeakInfoProp with wavelengths, half widths, and net and
		/// area intensities, merged into the copy's PeakInfo. The copy's list is returned and
		/// DataProp is not changed.
		/// </summary>
		public PropsList<STProps.PeakInfoProp> PeakSearch(STProps.STProcessProp stProcessProp)
		{
			STProps.STProcessProp session = new STProps.STProcessProp();

			stProcessProp.CopyTo(session);

			appSTConfigProp = ConfigService.GetAnalyzerConfig(AnalyzerType.ST) as Props.AppSTConfigProp;

			double peakDetectionSensitivity = session.PeakSearch.PeakSearchSensitivity;

			// The sensitivity percent becomes a factor: 80 gives 0.2 and 0 gives 1.0.
			double sensitivity = 1.0 - (peakDetectionSensitivity / 100.0);		//Sensitivityを表示分からいい係数に変更

			int filterLength;
			// The filter length is chosen per crystal type, and unlisted types use 19.
			switch (this.XRay.CrystalType)
			{
				case CrystalType.PET:
					filterLength = 19;
					break;
				case CrystalType.LIF:
					filterLength = 15;
					break;
				case CrystalType.TAP:
					filterLength = 17;
					break;
				case CrystalType.RAP:
					filterLength = 13;
					break;
				default:
					filterLength = 19;
					break;
			}

			if (session.PeakSearch.BGSearchRange <= 0)
			{
				session.PeakSearch.BGSearchRange = this.GetBGSearchRange();
			}

			// The same smoothed array is passed for both data arguments.
			List<WaveformLib.PeakSearchData1600> peakList = WaveformLib.PeakSearch(filterLength, sensitivity, session.PeakSearch.BGSearchRange, this.rawdata.Smoothed, this.rawdata.Smoothed);

			bool isPeakSearchRange = session.PeakSearch.PeakSearchRange;
			// 処理中の　開始～終了波長がずれているので、プロパティ側から取ってこないとだめ
			double start = session.SpectrumDisp.StrtWL;
			double end = session.SpectrumDisp.EndWL;
			bool firstPeak = true;
			int insertIndex = -1;

			// Outside range mode, only peaks inside start..end are replaced, and new ones are
			// inserted before the first existing peak at or below the first new wavelength,
			// keeping descending order. In range mode, the whole list is replaced.
			if (!isPeakSearchRange)
			{
				// FALSEの場合、指定した範囲のピークは手動設定の値がころころ変わる可能性があるので、初期の自動探索で残っているのはすべてクリアする
				// 古いピーク情報を消去する
				RemovePeaks(start, end, session);
			}
			else
			{
				// TRUEの場合、ドラッグした範囲のピークは手動指定なので クリアする
				session.PeakInfo.Clear();
			}

			if (peakList == null)
			{
				return session.PeakInfo;
			}

			for (int i = 0; i < peakList.Count; i++)
			{
				STProps.PeakInfoProp peakInfo = new STProps.PeakInfoProp();
				peakInfo.Element = Element.Null;
				peakInfo.XRayType = XRayType.None;
				peakInfo.PeakName = "";
				peakInfo.PeakPos = peakList[i].PeakPos;
				peakInfo.PeakWL = this.rawdata.Wavelength[peakInfo.PeakPos];
				// Half widths are distances in Å from the peak to the half-width points, and
				// HalfMargin is their sum, e.g. 0.004 + 0.006 = 0.010.
				peakInfo.LeftHalfMargin = Math.Abs(this.rawdata.Wavelength[peakList[i].HWRPos] - this.rawdata.Wavelength[peakList[i].PeakPos]);
				peakInfo.RtHalfMargin = Math.Abs(this.rawdata.Wavelength[peakList[i].HWLPos] - this.rawdata.Wavelength[peakList[i].PeakPos]);
				peakInfo.HalfMargin = peakInfo.LeftHalfMargin + peakInfo.RtHalfMargin;

				int bgmPos = peakList[i].BGMinusPos;
				int bgpPos = peakList[i].BGPlusPos;
				peakInfo.PkIntensity = this.rawdata.Smoothed[peakInfo.PeakPos];
				peakInfo.BGIntensity = peakList[i].dBgInt;
				peakInfo.BGMinusWL = this.rawdata.Wavelength[bgmPos];
				peakInfo.BGPlusWL = this.rawdata.Wavelength[bgpPos];
				peakInfo.NetIntensity = peakInfo.PkIntensity - peakInfo.BGIntensity;
				// Asymmetry is the right margin over the left, e.g. 0.006 / 0.004 = 1.5; double
				// division gives infinity or NaN for a zero left margin.
				peakInfo.AsymmetricIndex = peakInfo.RtHalfMargin / peakInfo.LeftHalfMargin;
				double areaIntensity = 0;

				// Area sums the smoothed counts from bgpPos to bgmPos inclusive; when bgpPos is
				// larger, nothing is summed and the area is 0.
				for (int j = bgpPos; j <= bgmPos; j++)
				{
					areaIntensity += this.rawdata.Smoothed[j];
				}

				peakInfo.AreaIntensity = areaIntensity;

				if (!isPeakSearchRange)
				{

					// ピークの位置を設定する
					if (peakInfo.PeakWL <= start && peakInfo.PeakWL >= end)
					{

						if (firstPeak)
						{
							firstPeak = false;
							insertIndex = GetPeakInsertIndex(peakInfo.PeakWL, session);
						}

						if (insertIndex == -1 || insertIndex >= session.PeakInfo.Count)
						{
							// 範囲外で -1の場合は単純に末尾に追加
							session.PeakInfo.Add(peakInfo);
						}
						else
						{
							// それ以外は挿入モード
							session.PeakInfo.Insert(insertIndex, peakInfo);
							// Each later in-range peak goes right after the previous insert, so
							// the search order is preserved.
							insertIndex++;
						}
					}
				}
				else
				{
					session.PeakInfo.Add(peakInfo);
				}
			}

			return session.PeakInfo;
		}

		/// <summary>
		/// Uses the same merge rules as PeakSearch, but its peaks come from
		/// MeasureSimulate.TypicalPeakList. Each peak is placed at the first point at or below its
		/// wavelength, and the background is derived from the data.
		/// </summary>
		public PropsList<STProps.PeakInfoProp> PeakSearchSim(STProps.STProcessProp stProcessProp)
		{
			STProps.STProcessProp session = new STProps.STProcessProp();

			stProcessProp.CopyTo(session);

			appSTConfigProp = ConfigService.GetAnalyzerConfig(AnalyzerType.ST) as Props.AppSTConfigProp;

			if (session.PeakSearch.BGSearchRange <= 0)
			{
				session.PeakSearch.BGSearchRange = this.GetBGSearchRange();
			}

			bool isPeakSearchRange = session.PeakSearch.PeakSearchRange;
			double start = session.SpectrumDisp.StrtWL;
			double end = session.SpectrumDisp.EndWL;
			bool firstPeak = true;
			int insertIndex = -1;

			if (!isPeakSearchRange)
			{
				// FALSEの場合、指定した範囲のピークは手動設定の値がころころ変わる可能性があるので、初期の自動探索で残っているのはすべてクリアする
				// 古いピーク情報を消去する
				RemovePeaks(start, end, session);
			}
			else
			{
				// TRUEの場合、ドラッグした範囲のピークは手動指定なので クリアする
				session.PeakInfo.Clear();
			}

			foreach (MeasureSimulate.PeakListProp typicalPeak in MeasureSimulate.TypicalPeakList)
			{
				STProps.PeakInfoProp peakInfo = new STProps.PeakInfoProp();
				peakInfo.Element = typicalPeak.Element;
				peakInfo.XRayType = typicalPeak.XRayType;
				if (typicalPeak.Element != Element.Null)
				{
					peakInfo.PeakName = typicalPeak.Element.ToString() + " " + typicalPeak.XRayName;
				}
				else
				{
					peakInfo.PeakName = string.Empty;
				}
				
				peakInfo.PeakPos = this.GetWaveIndex(typicalPeak.PeakWL);
				peakInfo.PeakWL = typicalPeak.PeakWL;
				peakInfo.LeftHalfMargin = typicalPeak.LeftHalfMargin;
				peakInfo.RtHalfMargin = typicalPeak.RtHalfMargin;
				peakInfo.HalfMargin = typicalPeak.HalfMargin;

				int bgmPos = this.GetWaveIndex(typicalPeak.BGMinusWL);
				int bgpPos = this.GetWaveIndex(typicalPeak.BGPlusWL);
				peakInfo.PkIntensity = this.rawdata.Smoothed[peakInfo.PeakPos];
				// Background is the peak count minus the list's net intensity; for example, 500 -
				// 420 = 80.
				peakInfo.BGIntensity = peakInfo.PkIntensity - typicalPeak.NetIntensity;
				peakInfo.BGMinusWL = typicalPeak.BGMinusWL;
				peakInfo.BGPlusWL = typicalPeak.BGPlusWL;
				peakInfo.NetIntensity = typicalPeak.NetIntensity;
				peakInfo.AsymmetricIndex = typicalPeak.AsymmetricIndex;

				double areaIntensity = 0;

				for (int j = bgpPos; j <= bgmPos; j++)
				{
					areaIntensity += this.rawdata.Smoothed[j];
				}

				peakInfo.AreaIntensity = areaIntensity;

				if (!isPeakSearchRange)
				{
					// ピークの位置を設定する
					if (peakInfo.PeakWL <= start && peakInfo.PeakWL >= end)
					{

						if (firstPeak)
						{
							firstPeak = false;
							insertIndex = GetPeakInsertIndex(peakInfo.PeakWL, session);
						}

						if (insertIndex == -1 || insertIndex >= session.PeakInfo.Count)
						{
							// 範囲外で -1の場合は単純に末尾に追加
							session.PeakInfo.Add(peakInfo);
						}
						else
						{
							// それ以外は挿入モード
							session.PeakInfo.Insert(insertIndex, peakInfo);
							insertIndex++;
						}
					}
				}
				else
				{
					session.PeakInfo.Add(peakInfo);
				}
			}

			return session.PeakInfo;
		}

		//重複したピークを取り除く
		private List<WaveformLib.PeakSearchData1600> RemoveDuplicatedPeaks(List<WaveformLib.PeakSearchData1600> peakList)
		{
			if (peakList == null)
			{
				return null;
			}

			List<WaveformLib.PeakSearchData1600> uniquePeaks = new List<WaveformLib.PeakSearchData1600>();
			int prevPeakPos = -1;

			//----------------------------------------
			//検出したピークリストから、
			//同じピーク位置のものを削除した新しいリストを作成
			//----------------------------------------
			foreach (WaveformLib.PeakSearchData1600 peak in peakList)
			{
				if (prevPeakPos != peak.PeakPos)
				{
					uniquePeaks.Add(peak);
				}

				prevPeakPos = peak.PeakPos;
			}

			return uniquePeaks;
		}

		/// <summary>
		/// Walks backward so removals do not shift unvisited items, removing every peak with endWL
		/// &lt;= PeakWL &lt;= startWL.
		/// </summary>
		private static void RemovePeaks(double startWL, double endWL, STProps.STProcessProp processProp)
		{
			for (int i = processProp.PeakInfo.Count - 1; i >= 0; i--)
			{
				STProps.PeakInfoProp peak = processProp.PeakInfo[i];
				if (peak.PeakWL <= startWL && peak.PeakWL >= endWL)
				{
					processProp.PeakInfo.Remove(peak);
				}
			}
		}

		/// <summary>
		/// Returns the index of the first peak at or below the wavelength, or -1 when all peaks are
		/// above it; in a descending list this keeps the order. For example, a list of 5.0, 4.0,
		/// 3.0 with 3.5 gives 2.
		/// </summary>
		private static int GetPeakInsertIndex(double wavelength, STProps.STProcessProp processProp)
		{
			int index = -1;

			int i = 0;
			foreach (STProps.PeakInfoProp info in processProp.PeakInfo)
			{
				if (info.PeakWL <= wavelength)
				{
					index = i;
					break;
				}

				i++;
			}

			return index;
		}

		/// <summary>
		/// Live list inside DataProp; changes to it change the stored peaks directly.
		/// </summary>
		public PropsList<STProps.PeakInfoProp> PeakList
		{
			get
			{
				return (this.DataProp as STProps.STDataProcProp).STProcess.PeakInfo;
			}
		}

		/// <summary>
		/// Converts both edges and takes the difference instead of converting the margin itself,
		/// because energy is not linear in wavelength.
		/// </summary>
		public static double GetHalfMargin(STProps.PeakInfoProp p, WavelengthUnit u, bool left)
		{
			double peakWl = Wavelength.ConvertTo(p.PeakWL, WavelengthUnit.Å, u);
			if (left)
			{
				double leftWl = Wavelength.ConvertTo(p.PeakWL - p.LeftHalfMargin, WavelengthUnit.Å, u);
				return Math.Abs(peakWl - leftWl);
			}

			double rightWl = Wavelength.ConvertTo(p.PeakWL + p.RtHalfMargin, WavelengthUnit.Å, u);
			return Math.Abs(rightWl - peakWl);
		}

		/// <summary>
		/// Returns the first index whose wavelength, rounded to 14 decimals, is at or below the
		/// target, or the last index when every point is above it. For example, 5, 4, 3 with 3.5
		/// gives 2, with 2.0 gives 2, and with 6.0 gives 0.
		/// </summary>
		private int GetWaveIndex(double wavelength)
		{
			int index = -1;
			double sampleWL;

			// ピーク位置を探す
			for (int i = 0; i < this.rawdata.Wavelength.Length; i++)
			{
				sampleWL = Math.Round(this.rawdata.Wavelength[i], 14);

				if (wavelength >= sampleWL)
				{
					index = i;
					break;
				}
			}

			if (index < 0)
			{
				//最大値を取る
				index = this.rawdata.Wavelength.Length - 1;
			}

			return index;
		}
	}
}
