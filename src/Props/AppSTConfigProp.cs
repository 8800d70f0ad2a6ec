namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The application settings of the ST analyser: the display settings of spectra and the
	/// colours of peak synthesis and curve fitting.
	/// </summary>
	[PropsClass]
	public class AppSTConfigProp : PropsBase
	{
		/// <summary>
		/// The items of the application settings.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The display settings of spectra.</summary>
			[PropItem(typeof(AppSTApplicationDispSettingsProp))]
			ApplicationSTDispSettings,
			/// <summary>The colours of peak synthesis and curve fitting.</summary>
			[PropItem(typeof(AppSTPeakColorSettingsProp))]
			ApplicationSTPeakColorSettings
		}

		/// <summary>
		/// Initializes the application settings with empty lists.
		/// </summary>
		public AppSTConfigProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the display settings of spectra.</summary>
		public AppSTApplicationDispSettingsProp ApplicationSTDispSettings
		{
			get { return (AppSTApplicationDispSettingsProp)this[Item.ApplicationSTDispSettings]; }
		}

		/// <summary>Gets the colours of peak synthesis and curve fitting.</summary>
		public AppSTPeakColorSettingsProp ApplicationSTPeakColorSettings
		{
			get { return (AppSTPeakColorSettingsProp)this[Item.ApplicationSTPeakColorSettings]; }
		}
	}
}
