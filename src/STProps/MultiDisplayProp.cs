/*
 * Keeps the multi-spectrum display options on a PropsBase, each addressed by a member of the
 * nested Item enum: a WaveDisplayType, a MultiDisplayScales value, three bool switches and five
 * int values. The constructor registers that enum type and version "1.00" with the base. Every
 * property is a cast-and-forward wrapper around the base indexer.
 */
using System;

using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
	/// <summary>
	/// Define the multi display properties for the spectrum display.
	/// </summary>
	[PropsClass]
	public class MultiDisplayProp : PropsBase
	{
		#region Constructor

		/// <summary>
		/// Default Constructor. Register the class version.
		/// </summary>
		public MultiDisplayProp()
			: base(typeof(Item), "1.00")
		{
			return;
		}

		#endregion Constructor

		#region Public Members

		public WaveDisplayType Type
		{
			get
			{
				return ((WaveDisplayType)this[Item.Type]);
			}
			set
			{
				this[Item.Type] = value;
			}
		}
		public bool ThreeD
		{
			get
			{
				return ((bool)this[Item.ThreeD]);
			}
			set
			{
				this[Item.ThreeD] = value;
			}
		}
		public bool CommonXAxis
		{
			get
			{
				return ((bool)this[Item.CommonXAxis]);
			}
			set
			{
				this[Item.CommonXAxis] = value;
			}
		}
		public int OverlapX
		{
			get
			{
				// Unboxing needs a boxed int, so a stored boxed long or short, even a small one
				// such as 3L, makes this cast throw InvalidCastException instead of converting.
				// The setter always stores an int.
				return ((int)this[Item.OverlapX]);
			}
			set
			{
				this[Item.OverlapX] = value;
			}
		}
		public int OverlapY
		{
			get
			{
				return ((int)this[Item.OverlapY]);
			}
			set
			{
				this[Item.OverlapY] = value;
			}
		}
		public int Vert
		{
			get
			{
				return ((int)this[Item.Vert]);
			}
			set
			{
				this[Item.Vert] = value;
			}
		}
		public int Horz
		{
			get
			{
				return ((int)this[Item.Horz]);
			}
			set
			{
				this[Item.Horz] = value;
			}
		}

		public MultiDisplayScales MultiScale
		{
			get
			{
				return ((MultiDisplayScales)this[Item.MultiScale]);
			}
			set
			{
				this[Item.MultiScale] = value;
			}
		}
		public bool Cond
		{
			get
			{
				return ((bool)this[Item.Cond]);
			}
			set
			{
				this[Item.Cond] = value;
			}
		}
		public int ScrollPos
		{
			get
			{
				return ((int)this[Item.ScrollPos]);
			}
			set
			{
				this[Item.ScrollPos] = value;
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
			[PropItem(typeof(WaveDisplayType))]
			Type,
			[PropItem(typeof(bool))]
			ThreeD,
			[PropItem(typeof(bool))]
			CommonXAxis,
			/// <summary>
			/// OverlapX, OverlapY, Vert, Horz and ScrollPos all carry PropItem(typeof(int)),
			/// matching the int casts in their properties; changing one without the other makes the
			/// getter's cast disagree with the declared type.
			/// </summary>
			[PropItem(typeof(int))]
			OverlapX,
			[PropItem(typeof(int))]
			OverlapY,
			[PropItem(typeof(int))]
			Vert,
			[PropItem(typeof(int))]
			Horz,
			[PropItem(typeof(MultiDisplayScales))]
			MultiScale,
			[PropItem(typeof(bool))]
			Cond,
			[PropItem(typeof(int))]
			ScrollPos,
		}
		#endregion Public Member Types
	}
}
