namespace Calvetix.XB.Epma.Manager
{
	/// <summary>
	/// Where data files are kept.
	/// </summary>
	public enum FileLocation
	{
		/// <summary>In the data folders that the program shares; on this machine, folders of its file system.</summary>
		Network
	}
}
