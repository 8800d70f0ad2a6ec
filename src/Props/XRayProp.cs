namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The X-ray of a measurement condition: its element and line, the crystal and channel that measure it,
	/// and the window, pitch and dwell of its wavelength scan.
	/// </summary>
	[PropsClass]
	public class XRayProp : PropsBase
	{
		/// <summary>
		/// The items of the X-ray.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The element.</summary>
			[PropItem(typeof(Element))]
			Element,
			/// <summary>The X-ray line.</summary>
			[PropItem(typeof(XRayType))]
			XRayType,
			/// <summary>The name of the X-ray line, such as "Fe Ka".</summary>
			[PropItem(typeof(string))]
			XRayName,
			/// <summary>The analysing crystal.</summary>
			[PropItem(typeof(CrystalType))]
			CrystalType,
			/// <summary>The name of the analysing crystal.</summary>
			[PropItem(typeof(string))]
			CrystalName,
			/// <summary>The direction of the crystal on its channel.</summary>
			[PropItem(typeof(int))]
			CrystalDir,
			/// <summary>The spectrometer channel, from 1.</summary>
			[PropItem(typeof(int))]
			Channel,
			/// <summary>The longest wavelength of the peak-search window.</summary>
			[PropItem(typeof(Wavelength))]
			PKSearchWLMax,
			/// <summary>The shortest wavelength of the peak-search window.</summary>
			[PropItem(typeof(Wavelength))]
			PKSearchWLMin,
			/// <summary>The user-defined pitch of the peak search.</summary>
			[PropItem(typeof(Wavelength))]
			PKSearchUDefPitch,
			/// <summary>The user-defined dwell time of one step, in seconds.</summary>
			[PropItem(typeof(double))]
			PKSearchUDefDwell,
			/// <summary>The pitch of the peak search.</summary>
			[PropItem(typeof(Wavelength))]
			PeakSearchPitch,
			/// <summary>The number of integrations.</summary>
			[PropItem(typeof(int))]
			Integral
		}

		/// <summary>
		/// Initializes an X-ray with no element.
		/// </summary>
		public XRayProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets or sets the element.</summary>
		public Element Element
		{
			get { return (Element)this[Item.Element]; }
			set { this[Item.Element] = value; }
		}

		/// <summary>Gets or sets the X-ray line.</summary>
		public XRayType XRayType
		{
			get { return (XRayType)this[Item.XRayType]; }
			set { this[Item.XRayType] = value; }
		}

		/// <summary>Gets or sets the name of the X-ray line, such as "Fe Ka".</summary>
		public string XRayName
		{
			get { return (string)this[Item.XRayName]; }
			set { this[Item.XRayName] = value; }
		}

		/// <summary>Gets or sets the analysing crystal.</summary>
		public CrystalType CrystalType
		{
			get { return (CrystalType)this[Item.CrystalType]; }
			set { this[Item.CrystalType] = value; }
		}

		/// <summary>Gets or sets the name of the analysing crystal.</summary>
		public string CrystalName
		{
			get { return (string)this[Item.CrystalName]; }
			set { this[Item.CrystalName] = value; }
		}

		/// <summary>Gets or sets the direction of the crystal on its channel.</summary>
		public int CrystalDir
		{
			get { return (int)this[Item.CrystalDir]; }
			set { this[Item.CrystalDir] = value; }
		}

		/// <summary>Gets or sets the spectrometer channel, from 1.</summary>
		public int Channel
		{
			get { return (int)this[Item.Channel]; }
			set { this[Item.Channel] = value; }
		}

		/// <summary>Gets or sets the longest wavelength of the peak-search window.</summary>
		public Wavelength PKSearchWLMax
		{
			get { return (Wavelength)this[Item.PKSearchWLMax]; }
			set { this[Item.PKSearchWLMax] = value; }
		}

		/// <summary>Gets or sets the shortest wavelength of the peak-search window.</summary>
		public Wavelength PKSearchWLMin
		{
			get { return (Wavelength)this[Item.PKSearchWLMin]; }
			set { this[Item.PKSearchWLMin] = value; }
		}

		/// <summary>Gets or sets the user-defined pitch of the peak search.</summary>
		public Wavelength PKSearchUDefPitch
		{
			get { return (Wavelength)this[Item.PKSearchUDefPitch]; }
			set { this[Item.PKSearchUDefPitch] = value; }
		}

		/// <summary>Gets or sets the user-defined dwell time of one step, in seconds.</summary>
		public double PKSearchUDefDwell
		{
			get { return (double)this[Item.PKSearchUDefDwell]; }
			set { this[Item.PKSearchUDefDwell] = value; }
		}

		/// <summary>Gets or sets the pitch of the peak search.</summary>
		public Wavelength PeakSearchPitch
		{
			get { return (Wavelength)this[Item.PeakSearchPitch]; }
			set { this[Item.PeakSearchPitch] = value; }
		}

		/// <summary>Gets or sets the number of integrations.</summary>
		public int Integral
		{
			get { return (int)this[Item.Integral]; }
			set { this[Item.Integral] = value; }
		}

	}
}
