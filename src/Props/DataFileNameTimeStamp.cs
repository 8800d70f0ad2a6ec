namespace Calvetix.XB.Epma.Props
{
	/// <summary>
	/// Whether a time stamp is added to the name of a new data file.
	/// </summary>
	public enum DataFileNameTimeStamp
	{
		/// <summary>No time stamp: the file takes the name given.</summary>
		No = 0,
		/// <summary>No time stamp (another spelling of <see cref="No"/>).</summary>
		None = No
	}
}
