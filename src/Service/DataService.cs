namespace Calvetix.XB.Epma.Service
{
	using Calvetix.XB.Epma.Data;
	using Calvetix.XB.Epma.Manager;

	/// <summary>
	/// Gives the data files of the data folders.
	/// </summary>
	public class DataService : ServiceBase<DataService>
	{
		/// <summary>
		/// Gets the data file of a path; it is read by <see cref="DataFile.Open"/>.
		/// </summary>
		/// <param name="location">Where the data file lies.</param>
		/// <param name="type">The kind of data file.</param>
		/// <param name="path">The folder of the data file.</param>
		/// <param name="asOnDisk">Whether the data file is to be read as it is on disk.</param>
		/// <returns>The data file.</returns>
		public DataFile Create(FileLocation location, FileType type, string path, bool asOnDisk)
		{
			return new DataFile(path);
		}
	}
}
