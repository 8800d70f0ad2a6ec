namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The peak-detection sensitivity of the spectra of one crystal.
	/// </summary>
	[PropsClass]
	public class AppSTPeakDetectionCoeff : PropsBase
	{
		/// <summary>
		/// The items of the peak-detection setting.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The crystal name, such as "PET".</summary>
			[PropItem(typeof(string))]
			CrystalName,
			/// <summary>The sensitivity in percent; a higher one finds weaker peaks.</summary>
			[PropItem(typeof(double))]
			PeakDetectionSensitivity
		}

		/// <summary>
		/// Initializes a peak-detection setting for no crystal with a sensitivity of 0.
		/// </summary>
		public AppSTPeakDetectionCoeff()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the crystal name, such as "PET".</summary>
		public string CrystalName
		{
			get { return (string)this[Item.CrystalName]; }
		}

		/// <summary>Gets the sensitivity in percent; a higher one finds weaker peaks.</summary>
		public double PeakDetectionSensitivity
		{
			get { return (double)this[Item.PeakDetectionSensitivity]; }
		}
	}
}
