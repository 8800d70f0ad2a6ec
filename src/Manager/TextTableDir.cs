namespace Calvetix.XB.Epma.Manager
{
	/// <summary>
	/// How a text table is laid out.
	/// </summary>
	public enum TextTableDir
	{
		/// <summary>One record per row, its fields from left to right, with no border lines.</summary>
		Left2RightWithoutBorder
	}
}
