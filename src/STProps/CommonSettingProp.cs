/*
 * Holds one fixed set of typed display settings on a PropsBase, keyed by the nested Item enum. The
 * constructor hands the enum type and the version string "1.00" to the base. Every property reads
 * the value for its Item through the base indexer and casts it, or writes a new value back through
 * that indexer.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
	/// <summary>
	/// Define the common setting properties for the spectrum display.
	/// </summary>
	[PropsClass]
	public class CommonSettingProp : PropsBase
	{
		#region Constructor

		/// <summary>
		/// Default Constructor. Register the class version.
		/// </summary>
		public CommonSettingProp()
			: base(typeof(Item), "1.00")
		{
			return;
		}
		#endregion Constructor

		#region Public Members
		/// <summary>
		/// Waveform type
		/// </summary>
		public WaveformType WaveformType
		{
			get
			{
				return ((WaveformType)this[Item.WaveformType]);
			}
			set
			{
				this[Item.WaveformType] = value;
			}
		}

		public bool ElementName
		{
			get
			{
				// Casting the stored object to bool throws NullReferenceException when it is null,
				// and InvalidCastException when it is boxed as anything other than bool; the same
				// holds for PeakName, Vertical and Log.
				return ((bool)this[Item.ElementName]);
			}
			set
			{
				this[Item.ElementName] = value;
			}
		}
		public bool PeakName
		{
			get
			{
				return ((bool)this[Item.PeakName]);
			}
			set
			{
				this[Item.PeakName] = value;
			}
		}
		public bool Vertical
		{
			get
			{
				return ((bool)this[Item.Vertical]);
			}
			set
			{
				this[Item.Vertical] = value;
			}
		}
		public WavelengthUnit UnitX
		{
			get
			{
				return ((WavelengthUnit)this[Item.UnitX]);
			}
			set
			{
				this[Item.UnitX] = value;
			}
		}
		public IntensityType UnitY
		{
			get
			{
				return ((IntensityType)this[Item.UnitY]);
			}
			set
			{
				this[Item.UnitY] = value;
			}
		}
		public bool Log
		{
			get
			{
				return ((bool)this[Item.Log]);
			}
			set
			{
				this[Item.Log] = value;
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
			/// <summary>
			/// Waveform type
			/// </summary>
			[PropItem(typeof(WaveformType))]
			WaveformType,
			/// <summary>
			/// Each entry's PropItem type is the type its property casts to, so keep the two the
			/// same when adding or changing an item.
			/// </summary>
			[PropItem(typeof(bool))]
			ElementName,
			[PropItem(typeof(bool))]
			PeakName,
			[PropItem(typeof(bool))]
			Vertical,
			[PropItem(typeof(WavelengthUnit))]
			UnitX,
			[PropItem(typeof(IntensityType))]
			UnitY,
			[PropItem(typeof(bool))]
			Log,
		}
		#endregion Public Member Types
	}
}
