namespace Calvetix.XB.Epma.Manager
{
	/// <summary>
	/// Kinds of file that the program keeps.
	/// </summary>
	public enum FileType
	{
		/// <summary>
		/// A data file: a folder named <c>Name.dat</c> under its group, sample and subset folders,
		/// holding <c>condition.config</c> and the data.
		/// </summary>
		DAT
	}
}
