namespace Calvetix.XB.Epma.Service
{
	using System;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Props;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The user of the program: who runs it and the user settings of each analyser
	/// (<c>AppSTUserConfig.config</c> for ST, in the settings folder next to the library).
	/// </summary>
	public class UserService : ServiceBase<UserService>
	{
		/// <summary>The file of the ST user settings.</summary>
		private const string AppSTUserConfigFile = "AppSTUserConfig.config";

		private readonly UserInfo currentUser;

		/// <summary>
		/// Takes the account that runs the process as the current user.
		/// </summary>
		private UserService()
		{
			this.currentUser = new UserInfo(Environment.UserName);
		}

		/// <summary>
		/// Gets the current user: the account that runs the process.
		/// </summary>
		public UserInfo CurrentUser
		{
			get { return this.currentUser; }
		}

		/// <summary>
		/// Gets the user settings of an analyser, read once from their file and shared by every caller.
		/// </summary>
		/// <param name="type">The analyser; <see cref="AnalyzerType.ST"/> and <see cref="AnalyzerType.STEPXDispersePreProcess"/> both have the ST settings.</param>
		/// <returns>The <see cref="AppSTUserConfigProp"/> of the analyser.</returns>
		public static PropsBase LoadAppConfig(AnalyzerType type)
		{
			switch (type)
			{
				case AnalyzerType.ST:
				case AnalyzerType.STEPXDispersePreProcess:
					return ConfigService.LoadSettings<AppSTUserConfigProp>(AppSTUserConfigFile);
				default:
					throw new ArgumentOutOfRangeException("type", type, "No user settings for this analyser.");
			}
		}
	}
}
