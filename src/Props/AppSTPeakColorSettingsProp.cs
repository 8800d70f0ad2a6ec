namespace Calvetix.XB.Epma.Props
{
	using System.Drawing;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The colours of peak synthesis and curve fitting.
	/// </summary>
	[PropsClass]
	public class AppSTPeakColorSettingsProp : PropsBase
	{
		/// <summary>
		/// The items of the peak colours.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The colour of the composite (fitted) curve.</summary>
			[PropItem(typeof(Color))]
			ColorComp
		}

		/// <summary>
		/// Initializes the peak colours with an empty colour.
		/// </summary>
		public AppSTPeakColorSettingsProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the colour of the composite (fitted) curve.</summary>
		public Color ColorComp
		{
			get { return (Color)this[Item.ColorComp]; }
		}
	}
}
