namespace Calvetix.XB.Epma.Manager
{
	using System;
	using System.IO;

	/// <summary>
	/// Finds the files that the program keeps.
	/// </summary>
	public static class FileMan
	{
		/// <summary>The extension of a data file.</summary>
		private const string DataFileExtension = ".dat";

		/// <summary>The condition file that every data file holds.</summary>
		private const string ConditionFile = "condition.config";

		/// <summary>
		/// Says whether a file exists. A data file (<see cref="FileType.DAT"/>) is a folder whose
		/// name ends in <c>.dat</c> and which holds <c>condition.config</c>.
		/// </summary>
		/// <param name="location">Where the file is kept; the path is taken as it is given.</param>
		/// <param name="type">The kind of file.</param>
		/// <param name="path">The path of the file, such as <c>...\Group\Sample\Subset\Name.dat</c>; backslashes separate its parts.</param>
		/// <returns>True when the file exists.</returns>
		public static bool FileExists(FileLocation location, FileType type, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}

			string folder = path.TrimEnd('\\', '/');
			if (!folder.EndsWith(DataFileExtension, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			return Directory.Exists(folder) && File.Exists(folder + "\\" + ConditionFile);
		}
	}
}
