namespace Calvetix.XB.Epma.Props
{
	using System.Drawing;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The line colour and style of the spectra of one element. <see cref="Element"/> is an
	/// element symbol, optionally followed by a space and an X-ray line ("Fe", "Fe Ka"); an
	/// empty one is a free entry that the next spectrum with no entry of its own takes.
	/// </summary>
	[PropsClass]
	public class AppSTDrawingSettingProp : PropsBase
	{
		/// <summary>
		/// The items of the drawing setting.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The element and optional X-ray line, or empty.</summary>
			[PropItem(typeof(string))]
			Element,
			/// <summary>The line colour.</summary>
			[PropItem(typeof(Color))]
			LineColorST,
			/// <summary>The line style.</summary>
			[PropItem(typeof(LineStyle))]
			LineStyleST
		}

		/// <summary>
		/// Initializes a free entry drawn with an empty colour and solid lines.
		/// </summary>
		public AppSTDrawingSettingProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>
		/// Gets or sets the element and optional X-ray line, or empty. The spectrum drawing marks a
		/// free entry it has taken with "--".
		/// </summary>
		public string Element
		{
			get { return (string)this[Item.Element]; }
			set { this[Item.Element] = value; }
		}

		/// <summary>Gets the line colour.</summary>
		public Color LineColorST
		{
			get { return (Color)this[Item.LineColorST]; }
		}

		/// <summary>Gets the line style.</summary>
		public LineStyle LineStyleST
		{
			get { return (LineStyle)this[Item.LineStyleST]; }
		}
	}
}
