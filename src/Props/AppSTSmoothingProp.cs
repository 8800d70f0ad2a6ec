namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The smoothing of the spectra of one crystal, at three strengths: low, mid (the
	/// presentation and standard smoothing) and high. Each gives the method, the polynomial
	/// degree (used by Savitzky–Golay only), the number of points (the grade) and how many
	/// times the smoothing is applied.
	/// </summary>
	[PropsClass]
	public class AppSTSmoothingProp : PropsBase
	{
		/// <summary>
		/// The items of the smoothing.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The crystal name, such as "PET".</summary>
			[PropItem(typeof(string))]
			CrystalName,
			/// <summary>The polynomial degree of the low smoothing.</summary>
			[PropItem(typeof(int))]
			DegreeLowST,
			/// <summary>The method of the low smoothing.</summary>
			[PropItem(typeof(SmoothingMethod))]
			ModeLowST,
			/// <summary>The number of points of the low smoothing.</summary>
			[PropItem(typeof(int))]
			GradeLowST,
			/// <summary>How many times the low smoothing is applied.</summary>
			[PropItem(typeof(int))]
			NumberofTimesLowST,
			/// <summary>The polynomial degree of the mid smoothing.</summary>
			[PropItem(typeof(int))]
			DegreeMidST,
			/// <summary>The method of the mid smoothing.</summary>
			[PropItem(typeof(SmoothingMethod))]
			ModeMidST,
			/// <summary>The number of points of the mid smoothing.</summary>
			[PropItem(typeof(int))]
			GradeMidST,
			/// <summary>How many times the mid smoothing is applied.</summary>
			[PropItem(typeof(int))]
			NumberofTimesMidST,
			/// <summary>The polynomial degree of the high smoothing.</summary>
			[PropItem(typeof(int))]
			DegreeHighST,
			/// <summary>The method of the high smoothing.</summary>
			[PropItem(typeof(SmoothingMethod))]
			ModeHighST,
			/// <summary>The number of points of the high smoothing.</summary>
			[PropItem(typeof(int))]
			GradeHighST,
			/// <summary>How many times the high smoothing is applied.</summary>
			[PropItem(typeof(int))]
			NumberofTimesHighST
		}

		/// <summary>
		/// Initializes a smoothing for no crystal with zero values.
		/// </summary>
		public AppSTSmoothingProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the crystal name, such as "PET".</summary>
		public string CrystalName
		{
			get { return (string)this[Item.CrystalName]; }
		}

		/// <summary>Gets the polynomial degree of the low smoothing.</summary>
		public int DegreeLowST
		{
			get { return (int)this[Item.DegreeLowST]; }
		}

		/// <summary>Gets the method of the low smoothing.</summary>
		public SmoothingMethod ModeLowST
		{
			get { return (SmoothingMethod)this[Item.ModeLowST]; }
		}

		/// <summary>Gets the number of points of the low smoothing.</summary>
		public int GradeLowST
		{
			get { return (int)this[Item.GradeLowST]; }
		}

		/// <summary>Gets how many times the low smoothing is applied.</summary>
		public int NumberofTimesLowST
		{
			get { return (int)this[Item.NumberofTimesLowST]; }
		}

		/// <summary>Gets the polynomial degree of the mid smoothing.</summary>
		public int DegreeMidST
		{
			get { return (int)this[Item.DegreeMidST]; }
		}

		/// <summary>Gets the method of the mid smoothing.</summary>
		public SmoothingMethod ModeMidST
		{
			get { return (SmoothingMethod)this[Item.ModeMidST]; }
		}

		/// <summary>Gets the number of points of the mid smoothing.</summary>
		public int GradeMidST
		{
			get { return (int)this[Item.GradeMidST]; }
		}

		/// <summary>Gets how many times the mid smoothing is applied.</summary>
		public int NumberofTimesMidST
		{
			get { return (int)this[Item.NumberofTimesMidST]; }
		}

		/// <summary>Gets the polynomial degree of the high smoothing.</summary>
		public int DegreeHighST
		{
			get { return (int)this[Item.DegreeHighST]; }
		}

		/// <summary>Gets the method of the high smoothing.</summary>
		public SmoothingMethod ModeHighST
		{
			get { return (SmoothingMethod)this[Item.ModeHighST]; }
		}

		/// <summary>Gets the number of points of the high smoothing.</summary>
		public int GradeHighST
		{
			get { return (int)this[Item.GradeHighST]; }
		}

		/// <summary>Gets how many times the high smoothing is applied.</summary>
		public int NumberofTimesHighST
		{
			get { return (int)this[Item.NumberofTimesHighST]; }
		}
	}
}
