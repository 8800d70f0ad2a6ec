namespace Calvetix.XB.Epma.Props
{
	/// <summary>
	/// The kinds of report data that a data list makes.
	/// </summary>
	public enum ReportDataType
	{
		/// <summary>A picture.</summary>
		Graphic,
		/// <summary>A text.</summary>
		Text,
		/// <summary>A table.</summary>
		Table
	}
}
