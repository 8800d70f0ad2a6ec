using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
	/// <summary>
	/// Define the properties for a wavelength range of a crystal.
	/// </summary>
	[PropsClass]
	public class WavelengthRangeProp : PropsBase
	{
		#region Constructor

		/// <summary>
		/// Default Constructor. Register the class version.
		/// </summary>
		public WavelengthRangeProp()
			: base(typeof(Item), "1.00")
		{
			// The base constructor registers Item with version "1.00"; the key order and types
			// form the stored layout.
			return;
		}

		#endregion Constructor

		#region Public Members

		public string CrystalName
		{
			get
			{
				return ((string)this[Item.CrystalName]);
			}
			set
			{
				this[Item.CrystalName] = value;
			}
		}
		public Wavelength Start
		{
			get
			{
				// Start and End are stored independently; nothing here requires Start to precede
				// End.
				return ((Wavelength)this[Item.Start]);
			}
			set
			{
				this[Item.Start] = value;
			}
		}
		public Wavelength End
		{
			get
			{
				return ((Wavelength)this[Item.End]);
			}
			set
			{
				this[Item.End] = value;
			}
		}

		#endregion Public Members

		#region Public Member Types

		/// <summary>
		/// Define th items manage with this class.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			[PropItem(typeof(string))]
			CrystalName,
			/// <summary>
			/// Start and End are typed Wavelength, while SpectrumDispProp keeps its range as plain
			/// doubles.
			/// </summary>
			[PropItem(typeof(Wavelength))]
			Start,
			[PropItem(typeof(Wavelength))]
			End,
		}

		#endregion Public Member Types
	}
}
