/*
 * Stores the graph display options on a PropsBase keyed by the nested Item enum: two bool
 * switches, four System.Drawing.Color values and three strings. Construction passes the enum type
 * and version "1.00" to the base. Each property then reads the value for its Item through the base
 * indexer and casts it, or stores a new value through that indexer.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

using System.Drawing;

namespace Calvetix.XB.Epma.Data.STProps
{
	/// <summary>
	/// Define the graph display properties for the spectrum display.
	/// </summary>
	[PropsClass]
	public class GraphDisplayProp : PropsBase
	{
		#region Constructor

		/// <summary>
		/// Default Constructor. Register the class version.
		/// </summary>
		public GraphDisplayProp()
			: base(typeof(Item), "1.00")
		{
			return;
		}

		#endregion Constructor

		#region Public Members

		public bool XAxis
		{
			get
			{
				return ((bool)this[Item.XAxis]);
			}
			set
			{
				this[Item.XAxis] = value;
			}
		}
		public bool YAxis
		{
			get
			{
				return ((bool)this[Item.YAxis]);
			}
			set
			{
				this[Item.YAxis] = value;
			}
		}
		public Color GridColor
		{
			get
			{
				// Color is a struct, so this cast unboxes a copy; to change the grid color, assign
				// a new Color to GridColor rather than working on the returned value.
				return ((Color)this[Item.GridColor]);
			}
			set
			{
				this[Item.GridColor] = value;
			}
		}
		public Color GraphInBkgColor
		{
			get
			{
				return ((Color)this[Item.GraphInBkgColor]);
			}
			set
			{
				this[Item.GraphInBkgColor] = value;
			}
		}
		public Color GraphOutBkgColor
		{
			get
			{
				return ((Color)this[Item.GraphOutBkgColor]);
			}
			set
			{
				this[Item.GraphOutBkgColor] = value;
			}
		}
		public Color AxisColor
		{
			get
			{
				return ((Color)this[Item.AxisColor]);
			}
			set
			{
				this[Item.AxisColor] = value;
			}
		}
		public string GraphTitle
		{
			get
			{
				// Casting a null object to string yields null rather than throwing, so GraphTitle
				// and the two axis labels can return null, where the bool and Color properties
				// above would throw instead.
				return ((string)this[Item.GraphTitle]);
			}
			set
			{
				this[Item.GraphTitle] = value;
			}
		}
		public string XAxisLabel
		{
			get
			{
				return ((string)this[Item.XAxisLabel]);
			}
			set
			{
				this[Item.XAxisLabel] = value;
			}
		}
		public string YAxisLabel
		{
			get
			{
				return ((string)this[Item.YAxisLabel]);
			}
			set
			{
				this[Item.YAxisLabel] = value;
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
			[PropItem(typeof(bool))]
			XAxis,
			[PropItem(typeof(bool))]
			YAxis,
			[PropItem(typeof(Color))]
			GridColor,
			[PropItem(typeof(Color))]
			GraphInBkgColor,
			[PropItem(typeof(Color))]
			GraphOutBkgColor,
			[PropItem(typeof(Color))]
			AxisColor,
			[PropItem(typeof(string))]
			GraphTitle,
			[PropItem(typeof(string))]
			XAxisLabel,
			[PropItem(typeof(string))]
			YAxisLabel,
		}
		#endregion Public Member Types
	}
}
