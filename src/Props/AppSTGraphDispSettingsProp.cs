namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Data.STProps;

	/// <summary>
	/// The graph display settings of the ST application: background, axis and grid colours and
	/// the grid switches. They are exactly the items of <see cref="GraphDisplayProp"/>, whose
	/// <c>Item</c> enum and constructor this class inherits.
	/// </summary>
	[PropsClass]
	public class AppSTGraphDispSettingsProp : GraphDisplayProp
	{
		/// <summary>
		/// Initializes the settings with the start values of <see cref="GraphDisplayProp"/>.
		/// </summary>
		public AppSTGraphDispSettingsProp()
			: base()
		{
		}
	}
}
