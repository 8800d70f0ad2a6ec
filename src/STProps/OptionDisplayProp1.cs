/*
 * Groups the per-sample option display fields: eight strings, an int line count and a list of
 * MultiCrystalProp entries, all held in a PropsBase keyed by the nested Item enum. The constructor
 * registers that enum and version "1.00" with the base. The properties read through the base
 * indexer and cast, or store through it.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
	/// <summary>
	/// Define the option display properties for the spectrum display.
	/// </summary>
	[PropsClass]
	public class OptionDisplayProp1 : PropsBase
	{
		#region Constructor

		/// <summary>
		/// Default Constructor. Register the class version.
		/// </summary>
		public OptionDisplayProp1()
			: base(typeof(Item), "1.00")
		{
			return;
		}

		#endregion Constructor

		#region Public Members

		public string Group
		{
			get
			{
				return ((string)this[Item.Group]);
			}
			set
			{
				this[Item.Group] = value;
			}
		}
		public string SampleName
		{
			get
			{
				return ((string)this[Item.SampleName]);
			}
			set
			{
				this[Item.SampleName] = value;
			}
		}
		public string FileName
		{
			get
			{
				return ((string)this[Item.FileName]);
			}
			set
			{
				this[Item.FileName] = value;
			}
		}
		/// <summary>
		/// AccVoltage, the two currents, BeamSize and IntegralTime are kept as strings, so no
		/// number parsing, unit or range check happens here, and a null stored object comes back as
		/// null.
		/// </summary>
		public string AccVoltage
		{
			get
			{
				return ((string)this[Item.AccVoltage]);
			}
			set
			{
				this[Item.AccVoltage] = value;
			}
		}
		public string BeamCurrent
		{
			get
			{
				return ((string)this[Item.BeamCurrent]);
			}
			set
			{
				this[Item.BeamCurrent] = value;
			}
		}
		public string SampleCurrent
		{
			get
			{
				return ((string)this[Item.SampleCurrent]);
			}
			set
			{
				this[Item.SampleCurrent] = value;
			}
		}
		public string BeamSize
		{
			get
			{
				return ((string)this[Item.BeamSize]);
			}
			set
			{
				this[Item.BeamSize] = value;
			}
		}
		public string IntegralTime
		{
			get
			{
				return ((string)this[Item.IntegralTime]);
			}
			set
			{
				this[Item.IntegralTime] = value;
			}
		}
		/// <summary>
		/// crystals has only a getter, so this class offers no way to assign a new list; the only
		/// access is the PropsList object the indexer returns. Its Item entry is marked PropList
		/// instead of PropItem.
		/// </summary>
		public PropsList<MultiCrystalProp> crystals
		{
			get
			{
				return ((PropsList<MultiCrystalProp>)this[Item.crystals]);
			}
		}
		public int LineCount
		{
			get
			{
				return ((int)this[Item.LineCount]);
			}
			set
			{
				this[Item.LineCount] = value;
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
			Group,
			[PropItem(typeof(string))]
			SampleName,
			[PropItem(typeof(string))]
			FileName,
			[PropItem(typeof(string))]
			AccVoltage,
			[PropItem(typeof(string))]
			BeamCurrent,
			[PropItem(typeof(string))]
			SampleCurrent,
			[PropItem(typeof(string))]
			BeamSize,
			[PropItem(typeof(string))]
			IntegralTime,
			[PropList(typeof(MultiCrystalProp))]
			crystals,
			[PropItem(typeof(int))]
			LineCount,
		}

		#endregion Public Member Types
	}
}
