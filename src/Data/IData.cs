namespace Calvetix.XB.Epma.Data
{
	/// <summary>
	/// One data item of a data file.
	/// </summary>
	public interface IData
	{
		/// <summary>Gets the data file that holds the item.</summary>
		DataFile DataFile { get; }
	}
}
