namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The display settings of ST spectra: line colours and styles per element, smoothing,
	/// intensity full scale and peak-detection sensitivity per crystal.
	/// </summary>
	[PropsClass]
	public class AppSTApplicationDispSettingsProp : PropsBase
	{
		/// <summary>
		/// The items of the display settings.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The line colour and style of spectra, per element.</summary>
			[PropList(typeof(AppSTDrawingSettingProp))]
			DrawingSettingsST,
			/// <summary>The smoothing of spectra, per crystal.</summary>
			[PropList(typeof(AppSTSmoothingProp))]
			SmoothingsST,
			/// <summary>The intensity full scale, per crystal.</summary>
			[PropList(typeof(AppSTIntensitySettingProp))]
			IntensitySettings,
			/// <summary>The peak-detection sensitivity, per crystal.</summary>
			[PropList(typeof(AppSTPeakDetectionCoeff))]
			PeakDetectionCoeff
		}

		/// <summary>
		/// Initializes the display settings with empty lists.
		/// </summary>
		public AppSTApplicationDispSettingsProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the line colour and style of spectra, per element.</summary>
		public PropsList<AppSTDrawingSettingProp> DrawingSettingsST
		{
			get { return (PropsList<AppSTDrawingSettingProp>)this[Item.DrawingSettingsST]; }
		}

		/// <summary>Gets the smoothing of spectra, per crystal.</summary>
		public PropsList<AppSTSmoothingProp> SmoothingsST
		{
			get { return (PropsList<AppSTSmoothingProp>)this[Item.SmoothingsST]; }
		}

		/// <summary>Gets the intensity full scale, per crystal.</summary>
		public PropsList<AppSTIntensitySettingProp> IntensitySettings
		{
			get { return (PropsList<AppSTIntensitySettingProp>)this[Item.IntensitySettings]; }
		}

		/// <summary>Gets the peak-detection sensitivity, per crystal.</summary>
		public PropsList<AppSTPeakDetectionCoeff> PeakDetectionCoeff
		{
			get { return (PropsList<AppSTPeakDetectionCoeff>)this[Item.PeakDetectionCoeff]; }
		}
	}
}
