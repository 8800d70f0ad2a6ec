namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// A rectangle in pixels: its left, top, width and height.
	/// </summary>
	[PropsClass]
	public class CoordinatesProp : PropsBase
	{
		/// <summary>
		/// The items of the rectangle.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>Left.</summary>
			[PropItem(typeof(int))]
			X,
			/// <summary>Top.</summary>
			[PropItem(typeof(int))]
			Y,
			/// <summary>Width.</summary>
			[PropItem(typeof(int))]
			Width,
			/// <summary>Height.</summary>
			[PropItem(typeof(int))]
			Height
		}

		/// <summary>
		/// Initializes an empty rectangle at the origin.
		/// </summary>
		public CoordinatesProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets or sets the left.</summary>
		public int X
		{
			get { return (int)this[Item.X]; }
			set { this[Item.X] = value; }
		}

		/// <summary>Gets or sets the top.</summary>
		public int Y
		{
			get { return (int)this[Item.Y]; }
			set { this[Item.Y] = value; }
		}

		/// <summary>Gets or sets the width.</summary>
		public int Width
		{
			get { return (int)this[Item.Width]; }
			set { this[Item.Width] = value; }
		}

		/// <summary>Gets or sets the height.</summary>
		public int Height
		{
			get { return (int)this[Item.Height]; }
			set { this[Item.Height] = value; }
		}
	}
}
