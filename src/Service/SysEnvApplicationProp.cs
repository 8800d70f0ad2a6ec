namespace Calvetix.XB.Epma.Service
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The environment of the applications: the unit in which wavelengths are shown.
	/// </summary>
	[PropsClass]
	public class SysEnvApplicationProp : PropsBase
	{
		/// <summary>
		/// The items of the application environment.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The unit in which wavelengths are shown.</summary>
			[PropItem(typeof(WavelengthUnit))]
			WLUnit
		}

		/// <summary>
		/// Initializes the application environment with Å as the wavelength unit.
		/// </summary>
		public SysEnvApplicationProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the unit in which wavelengths are shown.</summary>
		public WavelengthUnit WLUnit
		{
			get { return (WavelengthUnit)this[Item.WLUnit]; }
		}
	}
}
