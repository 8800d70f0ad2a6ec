namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The intensity full scale of the spectra of one crystal.
	/// </summary>
	[PropsClass]
	public class AppSTIntensitySettingProp : PropsBase
	{
		/// <summary>
		/// The items of the intensity setting.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The crystal name, such as "PET".</summary>
			[PropItem(typeof(string))]
			CrystalNameIntensity,
			/// <summary>The smallest full scale of the intensity axis, in counts.</summary>
			[PropItem(typeof(double))]
			MinFS
		}

		/// <summary>
		/// Initializes an intensity setting for no crystal with a full scale of 0.
		/// </summary>
		public AppSTIntensitySettingProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the crystal name, such as "PET".</summary>
		public string CrystalNameIntensity
		{
			get { return (string)this[Item.CrystalNameIntensity]; }
		}

		/// <summary>Gets the smallest full scale of the intensity axis, in counts.</summary>
		public double MinFS
		{
			get { return (double)this[Item.MinFS]; }
		}
	}
}
