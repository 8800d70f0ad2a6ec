namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The user settings of the ST application: the graph display of the spectrum view and of
	/// the report, and the lowest intensity ratio of a marked peak.
	/// </summary>
	[PropsClass]
	public class AppSTUserConfigProp : PropsBase
	{
		/// <summary>
		/// The items of the user settings.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The graph display of the spectrum view.</summary>
			[PropItem(typeof(AppSTGraphDispSettingsProp))]
			STGraphDisp,
			/// <summary>The graph display of printed and exported graphs.</summary>
			[PropItem(typeof(AppSTGraphDispSettingsProp))]
			GraphDispSettings,
			/// <summary>The lowest intensity, as a fraction of the strongest peak, of a peak that is marked.</summary>
			[PropItem(typeof(double))]
			LowestIntensityRatio
		}

		/// <summary>
		/// Initializes the user settings with their start values.
		/// </summary>
		public AppSTUserConfigProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the graph display of the spectrum view.</summary>
		public AppSTGraphDispSettingsProp STGraphDisp
		{
			get { return (AppSTGraphDispSettingsProp)this[Item.STGraphDisp]; }
		}

		/// <summary>Gets the graph display of printed and exported graphs.</summary>
		public AppSTGraphDispSettingsProp GraphDispSettings
		{
			get { return (AppSTGraphDispSettingsProp)this[Item.GraphDispSettings]; }
		}

		/// <summary>Gets the lowest intensity, as a fraction of the strongest peak, of a peak that is marked.</summary>
		public double LowestIntensityRatio
		{
			get { return (double)this[Item.LowestIntensityRatio]; }
		}
	}
}
