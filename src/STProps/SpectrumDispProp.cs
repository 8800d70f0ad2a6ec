using System;

using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

using System.Drawing;

namespace Calvetix.XB.Epma.Data.STProps
{
	/// <summary>
	/// Define the properties for the SpectrumDisplayer. Used by SpectrumDisplay object.
	/// </summary>
	[PropsClass]
	public class SpectrumDispProp : PropsBase
	{
		#region Constructor

		/// <summary>
		/// Default Constructor. Register the class version.
		/// </summary>
		public SpectrumDispProp()
			: base(typeof(Item), "1.00")
		{
			// The base constructor registers the Item enum as the key list and "1.00" as the class
			// version, so adding, removing or reordering Item members changes what stored settings
			// map to.
			return;
		}

		#endregion Constructor

		#region Public Members

		/// <summary>
		/// Whether display multiple spectrum or not. (Not Use)
		/// </summary>
		public bool Multi
		{
			get
			{
				// The cast is unboxing, so the stored value must be exactly bool; a missing or
				// differently typed value throws InvalidCastException or NullReferenceException
				// here.
				return ((bool)this[Item.Multi]);
			}
			set
			{
				this[Item.Multi] = value;
			}
		}

		/// <summary>
		/// Channel number
		/// </summary>
		public int Channel
		{
			get
			{
				// Unboxing requires the stored object to be a boxed int; a long or short stored
				// under this key throws instead of converting.
				return ((int)this[Item.Channel]);
			}
			set
			{
				this[Item.Channel] = value;
			}
		}

		/// <summary>
		/// Crystal Name
		/// </summary>
		public string CrystalName
		{
			get
			{
				// A null stored value passes through as null for strings, unlike the value-type
				// properties, which throw on null.
				return ((string)this[Item.CrystalName]);
			}
			set
			{
				this[Item.CrystalName] = value;
			}
		}

		/// <summary>
		/// Crystal Type
		/// </summary>
		public CrystalType CrystalType
		{
			get
			{
				// Unboxing to an enum accepts a boxed CrystalType or a boxed value of its
				// underlying type, but no other integer width.
				return ((CrystalType)this[Item.CrystalType]);
			}
			set
			{
				this[Item.CrystalType] = value;
			}
		}

		/// <summary>
		/// Name of loaded Spectrum Data 
		/// </summary>
		public string DataName
		{
			get
			{
				return ((string)this[Item.DataName]);
			}
			set
			{
				this[Item.DataName] = value;
			}
		}

		/// <summary>
		/// Element
		/// </summary>
		public Element Element
		{
			get
			{
				// Element must be stored as the same type declared in the PropItem attribute for
				// this key, or the cast fails.
				return ((Element)this[Item.Element]);
			}
			set
			{
				this[Item.Element] = value;
			}
		}

		/// <summary>
		/// Name of Spectrum Data file
		/// </summary>
		public string SpectrumFileName
		{
			get
			{
				return ((string)this[Item.SpectrumFileName]);
			}
			set
			{
				this[Item.SpectrumFileName] = value;
			}
		}

		/// <summary>
		/// Peak Name
		/// </summary>
		public string PeakName
		{
			get
			{
				return ((string)this[Item.PeakName]);
			}
			set
			{
				this[Item.PeakName] = value;
			}
		}

		/// <summary>
		/// Note of SpectrumDisplayer
		/// </summary>
		public string Note
		{
			get
			{
				return ((string)this[Item.Note]);
			}
			set
			{
				this[Item.Note] = value;
			}
		}

		/// <summary>
		/// Available length of Note
		/// </summary>
		public int NoteLength
		{
			get
			{
				// NoteLength is kept independently of Note; nothing here checks that Note fits
				// within it.
				return ((int)this[Item.NoteLength]);
			}
			set
			{
				this[Item.NoteLength] = value;
			}
		}

		/// <summary>
		/// Line color of Spectrum
		/// </summary>
		public Color SpectrumLineColor
		{
			get
			{
				// Color is a struct, so an unset value here throws rather than returning
				// Color.Empty.
				return ((Color)this[Item.SpectrumLineColor]);
			}
			set
			{
				this[Item.SpectrumLineColor] = value;
			}
		}

		/// <summary>
		/// Line style of Spectrum
		/// </summary>
		public LineStyle SpectrumLineStyle
		{
			get
			{
				return ((LineStyle)this[Item.SpectrumLineStyle]);
			}
			set
			{
				this[Item.SpectrumLineStyle] = value;
			}
		}

		/// <summary>
		/// Color of labels
		/// </summary>
		public Color PeakLabelColor
		{
			get
			{
				return ((Color)this[Item.PeakLabelColor]);
			}
			set
			{
				this[Item.PeakLabelColor] = value;
			}
		}

		/// <summary>
		/// Label Font Size
		/// </summary>
		public int PeakLabelFontSize
		{
			get
			{
				return ((int)this[Item.PeakLabelFontSize]);
			}
			set
			{
				this[Item.PeakLabelFontSize] = value;
			}
		}

		/// <summary>
		/// Whether set intensity auto or not.
		/// </summary>
		public bool IntensityAuto
		{
			get
			{
				return ((bool)this[Item.IntensityAuto]);
			}
			set
			{
				this[Item.IntensityAuto] = value;
			}
		}

		/// <summary>
		/// Background intensity
		/// </summary>
		public double IntensityBG
		{
			get
			{
				// IntensityBG and IntensityFS are separate values; nothing here orders them or
				// checks them against MinBG and MinFS.
				return ((double)this[Item.IntensityBG]);
			}
			set
			{
				this[Item.IntensityBG] = value;
			}
		}

		/// <summary>
		/// Foreground intensity
		/// </summary>
		public double IntensityFS
		{
			get
			{
				return ((double)this[Item.IntensityFS]);
			}
			set
			{
				this[Item.IntensityFS] = value;
			}
		}

		/// <summary>
		/// Start position of X
		/// </summary>
		public double WavelengthStart
		{
			get
			{
				// WavelengthStart and WavelengthEnd are stored as given; nothing here enforces
				// Start below End or a positive StepValue.
				return ((double)this[Item.WavelengthStart]);
			}
			set
			{
				this[Item.WavelengthStart] = value;
			}
		}

		/// <summary>
		/// End position of X
		/// </summary>
		public double WavelengthEnd
		{
			get
			{
				return ((double)this[Item.WavelengthEnd]);
			}
			set
			{
				this[Item.WavelengthEnd] = value;
			}
		}

		/// <summary>
		/// Step
		/// </summary>
		public double StepValue
		{
			get
			{
				// A double must be stored boxed as double; a boxed int or float under this key
				// fails the cast.
				return ((double)this[Item.StepValue]);
			}
			set
			{
				this[Item.StepValue] = value;
			}
		}

		/// <summary>
		/// Sequence
		/// </summary>
		public int Sequence
		{
			get
			{
				return ((int)this[Item.Sequence]);
			}
			set
			{
				this[Item.Sequence] = value;
			}
		}

		/// <summary>
		/// XRay Type (X-Ray, Ka, Kb, La, Lb)
		/// </summary>
		public XRayType XRayType
		{
			get
			{
				return ((XRayType)this[Item.XRayType]);
			}
			set
			{
				this[Item.XRayType] = value;
			}
		}

		/// <summary>
		/// Minimum Intensity of BG
		/// </summary>
		public double MinBG
		{
			get
			{
				return ((double)this[Item.MinBG]);
			}
			set
			{
				this[Item.MinBG] = value;
			}
		}

		/// <summary>
		/// Minimum Intensity of FS
		/// </summary>
		public double MinFS
		{
			get
			{
				return ((double)this[Item.MinFS]);
			}
			set
			{
				this[Item.MinFS] = value;
			}
		}

		/// <summary>
		/// Data Index
		/// </summary>
		public int dataIndex
		{
			get
			{
				// The lower-case name is used as it stands by both the property and the Item key,
				// so renaming one requires renaming the other.
				return ((int)this[Item.dataIndex]);
			}
			set
			{
				this[Item.dataIndex] = value;
			}
		}

		/// <summary>
		/// Available length of intensity
		/// </summary>
		public int IntensityLength
		{
			get
			{
				// IntensityLength is not checked against any intensity data here.
				return ((int)this[Item.IntensityLength]);
			}
			set
			{
				this[Item.IntensityLength] = value;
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
			// Core item seving for multi-display function.
			/// <summary>
			/// Whether display multiple spectrum or not. (Not Use) 
			/// </summary>
			[PropItem(typeof(bool))]
			Multi,
			/// <summary>
			/// Channel number
			/// </summary>
			[PropItem(typeof(int))]
			Channel,
			/// <summary>
			/// Name of crystal 
			/// </summary>
			[PropItem(typeof(string))]
			CrystalName,
			/// <summary>
			/// Type of Crystal (Normal or LDE)
			/// </summary>
			[PropItem(typeof(CrystalType))]
			CrystalType,
			/// <summary>
			/// Name of loaded Spectrum Data 
			/// </summary>
			[PropItem(typeof(string))]
			DataName,
			/// <summary>
			/// Element
			/// </summary>
			[PropItem(typeof(Element))]
			Element,
			/// <summary>
			/// Name of Spectrum Data file
			/// </summary>
			[PropItem(typeof(string))]
			SpectrumFileName,
			/// <summary>
			/// Name of peak on peak units
			/// </summary>
			[PropItem(typeof(string))]
			PeakName,
			/// <summary>
			/// Note of SpectrumDisplayer
			/// </summary>
			[PropItem(typeof(string))]
			Note,
			/// <summary>
			/// Available length of Note
			/// </summary>
			[PropItem(typeof(int))]
			NoteLength,


			// Line property
			/// <summary>
			/// Line color of spectrum
			/// </summary>
			[PropItem(typeof(Color))]
			SpectrumLineColor,
			/// <summary>
			/// Line style of spectrum
			/// </summary>
			[PropItem(typeof(LineStyle))]
			SpectrumLineStyle,


			// Peak label
			/// <summary>
			/// Color for peak labels
			/// </summary>
			[PropItem(typeof(Color))]
			PeakLabelColor,
			/// <summary>
			/// Font size for peak labels
			/// </summary>
			[PropItem(typeof(int))]
			PeakLabelFontSize,

			// Intensity scale
			/// <summary>
			/// Whether the left scale has to be automatic or not
			/// </summary>
			[PropItem(typeof(bool))]
			IntensityAuto,
			/// <summary>
			/// Intensity scale value for BG
			/// </summary>
			[PropItem(typeof(double))]
			IntensityBG,
			/// <summary>
			/// Intensity scale value for FS
			/// </summary>
			[PropItem(typeof(double))]
			IntensityFS,

			// Wavelength(X) scale
			/// <summary>
			/// Start position of X scale 
			/// </summary>
			[PropItem(typeof(double))]
			WavelengthStart,
			/// <summary>
			/// End position of X scale
			/// </summary>
			[PropItem(typeof(double))]
			WavelengthEnd,
			/// <summary>
			/// Interval step of X value
			/// </summary>
			[PropItem(typeof(double))]
			StepValue,
			/// <summary>
			/// The sequence number of motors
			/// </summary>
			[PropItem(typeof(int))]
			Sequence,
			/// <summary>
			/// XRay Type (X-Ray, Ka, Kb, La, Lb)
			/// </summary>
			[PropItem(typeof(XRayType))]
			XRayType,
			/// <summary>
			/// Minimum Intensity of BG
			/// </summary>
			[PropItem(typeof(double))]
			MinBG,
			/// <summary>
			/// Minimum Intensity of FS
			/// </summary>
			[PropItem(typeof(double))]
			MinFS,
			/// <summary>
			/// Data Index
			/// </summary>
			[PropItem(typeof(int))]
			dataIndex,
			/// <summary>
			/// Available length of intensity
			/// </summary>
			[PropItem(typeof(int))]
			IntensityLength,
		}

		#endregion Public Member Types
	}
}
