namespace Calvetix.XB.Epma.Service
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The parameters of an analysing crystal.
	/// </summary>
	[PropsClass]
	public class CrystalParameterProp : PropsBase
	{
		/// <summary>
		/// The items of the crystal parameters.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The wavelength range of a peak's base; the peak search looks this far for the background.</summary>
			[PropItem(typeof(Wavelength))]
			BasePKRange
		}

		/// <summary>
		/// Initializes the parameters with a base peak range of 0 Å.
		/// </summary>
		public CrystalParameterProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the wavelength range of a peak's base; the peak search looks this far for the background.</summary>
		public Wavelength BasePKRange
		{
			get { return (Wavelength)this[Item.BasePKRange]; }
		}
	}
}
