namespace Calvetix.XB.Epma.Props
{
	using System.Drawing;

	/// <summary>
	/// The format of one cell of a report table: the alignment of its text, whether the text is
	/// bold and whether the cell is a heading.
	/// </summary>
	public class ReportGridCellFormat
	{
		/// <summary>
		/// Initializes the format of a cell.
		/// </summary>
		/// <param name="alignment">The horizontal alignment of the text.</param>
		/// <param name="bold">Whether the text is bold (the name column).</param>
		/// <param name="heading">Whether the cell is a heading (the name column or the heading row), drawn shaded.</param>
		public ReportGridCellFormat(StringAlignment alignment, bool bold, bool heading)
		{
			this.Alignment = alignment;
			this.Bold = bold;
			this.Heading = heading;
		}

		/// <summary>Gets the horizontal alignment of the text.</summary>
		public StringAlignment Alignment { get; private set; }

		/// <summary>Gets whether the text is bold.</summary>
		public bool Bold { get; private set; }

		/// <summary>Gets whether the cell is a heading, drawn shaded.</summary>
		public bool Heading { get; private set; }
	}
}
