namespace Calvetix.XB.Epma.Props
{
	using System;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// A request for report data: a picture, a text or a table, and for texts and tables the
	/// result they show. Analyser-specific requests derive from it; their own <c>Item</c> enum
	/// must repeat the items <c>Type</c> and <c>TextType</c> with the same value types.
	/// </summary>
	[PropsClass]
	public class ReportDataTypeBase : PropsBase
	{
		/// <summary>The item enum that the instance was registered with: this class's or a derived class's.</summary>
		private readonly System.Type itemEnumType;

		/// <summary>
		/// The items of the request.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The kind of report data.</summary>
			[PropItem(typeof(ReportDataType))]
			Type,
			/// <summary>The result that a text or table shows.</summary>
			[PropItem(typeof(CommentType))]
			TextType
		}

		/// <summary>
		/// Initializes a request for a picture.
		/// </summary>
		public ReportDataTypeBase()
			: this(typeof(Item), "1.00")
		{
		}

		/// <summary>
		/// Initializes a request whose items a derived class's <c>Item</c> enum declares.
		/// </summary>
		/// <param name="itemEnumType">The <c>Item</c> enum of the derived class; it declares <c>Type</c> and <c>TextType</c> too.</param>
		/// <param name="version">The version written with the settings.</param>
		protected ReportDataTypeBase(System.Type itemEnumType, string version)
			: base(itemEnumType, version)
		{
			this.itemEnumType = itemEnumType;
		}

		/// <summary>Gets the kind of report data.</summary>
		public ReportDataType Type
		{
			get { return (ReportDataType)this[this.ItemOf(Item.Type)]; }
		}

		/// <summary>Gets the result that a text or table shows.</summary>
		public CommentType TextType
		{
			get { return (CommentType)this[this.ItemOf(Item.TextType)]; }
		}

		/// <summary>
		/// Gets the member of the registered item enum that has the name of an item of this class.
		/// </summary>
		/// <param name="item">An item of this class.</param>
		/// <returns>The same item, or the derived class's item of that name.</returns>
		private Enum ItemOf(Item item)
		{
			if (this.itemEnumType == typeof(Item))
			{
				return item;
			}

			return (Enum)Enum.Parse(this.itemEnumType, item.ToString());
		}
	}
}
