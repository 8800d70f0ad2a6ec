namespace Calvetix.XB.Epma.Manager
{
	using System.Collections.Generic;
	using System.Text;

	/// <summary>
	/// Builds a plain-text table row by row: the columns are declared with their headers and
	/// widths, then each record is added field by field. Fields are padded with spaces to the
	/// width of their column and separated by <see cref="Gap"/>; each row ends with a newline
	/// ("\n"), so the rows joined together are the text of the table.
	/// </summary>
	public class TextTableMan
	{
		/// <summary>The line end of every row.</summary>
		private const string NewLine = "\n";

		private readonly List<string> headers = new List<string>();
		private readonly List<int> widths = new List<int>();
		private readonly List<string> fields = new List<string>();
		private readonly List<bool> rightAligned = new List<bool>();
		private string dataRow = string.Empty;

		/// <summary>
		/// Initializes an empty table whose separator is a space.
		/// </summary>
		/// <param name="direction">How the table is laid out; <see cref="TextTableDir.Left2RightWithoutBorder"/>, one record per row with no border lines, is the only layout.</param>
		public TextTableMan(TextTableDir direction)
		{
			this.Gap = " ";
		}

		/// <summary>
		/// Gets or sets the text between two fields of a row.
		/// </summary>
		public string Gap { get; set; }

		/// <summary>
		/// Gets the header row: the headers, aligned left in their columns, separated by
		/// <see cref="Gap"/> and ending with a newline.
		/// </summary>
		public string TitleRow
		{
			get { return this.MakeRow(this.headers, null); }
		}

		/// <summary>
		/// Gets the record row that <see cref="EndData"/> finished last, ending with a newline;
		/// empty before the first.
		/// </summary>
		public string DataRow
		{
			get { return this.dataRow; }
		}

		/// <summary>
		/// Starts a new record: the fields added since the last start are dropped.
		/// </summary>
		public void BeginData()
		{
			this.fields.Clear();
			this.rightAligned.Clear();
		}

		/// <summary>
		/// Finishes the record: its fields become <see cref="DataRow"/>.
		/// </summary>
		public void EndData()
		{
			this.dataRow = this.MakeRow(this.fields, this.rightAligned);
		}

		/// <summary>
		/// Adds a column. Its width is the larger of the given width and the length of the header.
		/// </summary>
		/// <param name="text">The header.</param>
		/// <param name="width">The width in characters of the fields of the column.</param>
		public void AddHeader(string text, int width)
		{
			text = text ?? string.Empty;
			this.headers.Add(text);
			this.widths.Add(width > text.Length ? width : text.Length);
		}

		/// <summary>
		/// Adds the next field of the record, in the next column. A field longer than its column
		/// is kept whole; a field past the last column takes its own length as its width.
		/// </summary>
		/// <param name="text">The field.</param>
		/// <param name="align">The alignment of the field in its column.</param>
		public void AddData(string text, TextTableAlign align)
		{
			this.fields.Add(text ?? string.Empty);
			this.rightAligned.Add(align == TextTableAlign.Right);
		}

		/// <summary>
		/// Joins cells into a row: each padded to its column width (a left-aligned last cell is
		/// not padded, so that no row ends in spaces), separated by the gap, with a newline.
		/// </summary>
		/// <param name="cells">The cells, one per column.</param>
		/// <param name="right">Whether each cell is aligned right; null aligns all left.</param>
		/// <returns>The row.</returns>
		private string MakeRow(List<string> cells, List<bool> right)
		{
			StringBuilder row = new StringBuilder();
			for (int i = 0; i < cells.Count; i++)
			{
				if (i > 0)
				{
					row.Append(this.Gap);
				}

				int width = i < this.widths.Count ? this.widths[i] : cells[i].Length;
				if (right != null && right[i])
				{
					row.Append(cells[i].PadLeft(width));
				}
				else if (i < cells.Count - 1)
				{
					row.Append(cells[i].PadRight(width));
				}
				else
				{
					row.Append(cells[i]);
				}
			}

			return row.Append(NewLine).ToString();
		}
	}
}
