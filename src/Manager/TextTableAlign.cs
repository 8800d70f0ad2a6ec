namespace Calvetix.XB.Epma.Manager
{
	/// <summary>
	/// The alignment of a field in its column of a text table; fields not aligned right are
	/// aligned left.
	/// </summary>
	public enum TextTableAlign
	{
		/// <summary>Aligned right: padded with spaces on the left to the column width.</summary>
		Right
	}
}
