namespace Calvetix.XB.Epma.Service
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Props;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// Reads the settings that ship with the library, in the folder <c>Config</c> next to its
	/// assembly: the system settings (<c>SysConfig.config</c>: graph font, data root, wavelength
	/// unit and the crystals of the channels), which the shared instance holds, and the
	/// application settings of each analyser (<c>AppSTConfig.config</c> for ST).
	/// </summary>
	public class ConfigService : ServiceBase<ConfigService>
	{
		/// <summary>The folder of the settings files, next to the assembly.</summary>
		private const string ConfigFolder = "Config";

		/// <summary>The file of the system settings.</summary>
		private const string SysConfigFile = "SysConfig.config";

		/// <summary>The file of the ST application settings.</summary>
		private const string AppSTConfigFile = "AppSTConfig.config";

		/// <summary>Guards <see cref="loaded"/>.</summary>
		private static readonly object sync = new object();

		/// <summary>The settings read so far, by file name; each file is read once and shared.</summary>
		private static readonly Dictionary<string, PropsBase> loaded = new Dictionary<string, PropsBase>();

		private readonly SysConfigProp sysConfig;

		private readonly Dictionary<int, Dictionary<int, ChannelCrystalProp>> channelCrystals = new Dictionary<int, Dictionary<int, ChannelCrystalProp>>();

		/// <summary>
		/// Reads the system settings, makes their wavelength unit the environment unit of
		/// <see cref="Wavelength"/> and indexes the channel crystals.
		/// </summary>
		private ConfigService()
		{
			this.sysConfig = LoadSettings<SysConfigProp>(SysConfigFile);
			Wavelength.EnvironmentUnit = this.sysConfig.SysEnv.Application.WLUnit;

			foreach (ChannelCrystalProp crystal in this.sysConfig.ChannelCrystals)
			{
				Dictionary<int, ChannelCrystalProp> channel;
				if (!this.channelCrystals.TryGetValue(crystal.Channel, out channel))
				{
					channel = new Dictionary<int, ChannelCrystalProp>();
					this.channelCrystals.Add(crystal.Channel, channel);
				}

				channel[crystal.CrystalDir] = crystal;
			}
		}

		/// <summary>
		/// Gets the global system settings: graph font and data root.
		/// </summary>
		public SysGlobalProp SysGlobal
		{
			get { return this.sysConfig.SysGlobal; }
		}

		/// <summary>
		/// Gets the system environment: the wavelength unit.
		/// </summary>
		public SysEnvProp SysEnv
		{
			get { return this.sysConfig.SysEnv; }
		}

		/// <summary>
		/// Gets the crystals of the spectrometer channels, by channel (from 1) and then by the
		/// crystal's direction on the channel (<c>XRayProp.CrystalDir</c>).
		/// </summary>
		public Dictionary<int, Dictionary<int, ChannelCrystalProp>> ChannelCrystals
		{
			get { return this.channelCrystals; }
		}

		/// <summary>
		/// Gets the application settings of an analyser, read once from their file and shared
		/// by every caller. The system settings are read first, so that the environment
		/// wavelength unit is set.
		/// </summary>
		/// <param name="type">The analyser; <see cref="AnalyzerType.ST"/> and <see cref="AnalyzerType.STEPXDispersePreProcess"/> both have the ST settings.</param>
		/// <returns>The <see cref="AppSTConfigProp"/> of the analyser.</returns>
		public static PropsBase GetAnalyzerConfig(AnalyzerType type)
		{
			// The first use of Provider reads the system settings, which set the environment wavelength unit.
			GC.KeepAlive(Provider);
			switch (type)
			{
				case AnalyzerType.ST:
				case AnalyzerType.STEPXDispersePreProcess:
					return LoadSettings<AppSTConfigProp>(AppSTConfigFile);
				default:
					throw new ArgumentOutOfRangeException("type", type, "No application settings for this analyser.");
			}
		}

		/// <summary>
		/// Reads a settings file of the library once and returns the shared settings.
		/// </summary>
		/// <typeparam name="T">The settings class of the file.</typeparam>
		/// <param name="fileName">The name of the file in the settings folder.</param>
		/// <returns>The settings.</returns>
		/// <exception cref="FileNotFoundException">The file is not in the settings folder.</exception>
		internal static T LoadSettings<T>(string fileName) where T : PropsBase, new()
		{
			lock (sync)
			{
				PropsBase settings;
				if (!loaded.TryGetValue(fileName, out settings))
				{
					settings = new T();
					settings.Load(ConfigPath(fileName));
					loaded.Add(fileName, settings);
				}

				return (T)settings;
			}
		}

		/// <summary>
		/// Finds a settings file: in the settings folder next to the library's assembly, or else
		/// next to the application.
		/// </summary>
		/// <param name="fileName">The name of the file.</param>
		/// <returns>The path of the file.</returns>
		/// <exception cref="FileNotFoundException">The file is in neither folder.</exception>
		private static string ConfigPath(string fileName)
		{
			string assemblyFolder = Path.GetDirectoryName(typeof(ConfigService).Assembly.Location);
			string[] folders = { assemblyFolder, AppDomain.CurrentDomain.BaseDirectory };
			foreach (string folder in folders)
			{
				if (string.IsNullOrEmpty(folder))
				{
					continue;
				}

				string path = Path.Combine(Path.Combine(folder, ConfigFolder), fileName);
				if (File.Exists(path))
				{
					return path;
				}
			}

			throw new FileNotFoundException("The settings file " + fileName + " is not in the folder " + ConfigFolder + " next to the library (" + assemblyFolder + ").", fileName);
		}
	}
}
