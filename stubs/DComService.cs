// Stands in for the instrument's connection: no instrument is attached, so nothing is measured and the state is what a caller sets.
namespace Calvetix.XB.Epma.Service
{
	/// <summary>
	/// The connection to the instrument. Its measure sequence is not running and its last
	/// result is <see cref="Service.DComResult.Success"/> unless a caller sets them.
	/// </summary>
	public class DComService : ServiceBase<DComService>
	{
		/// <summary>
		/// Initializes a connection with no running sequence and a successful last result.
		/// </summary>
		public DComService()
		{
			this.RunningMeasureSequence = false;
			this.DComResult = DComResult.Success;
		}

		/// <summary>Gets or sets whether a measure sequence is running.</summary>
		public bool RunningMeasureSequence { get; set; }

		/// <summary>Gets or sets the result of the last exchange with the instrument.</summary>
		public DComResult DComResult { get; set; }
	}
}
