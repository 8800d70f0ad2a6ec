// Stands in for the instrument's connection: the results that its exchanges report.
namespace Calvetix.XB.Epma.Service
{
	/// <summary>
	/// The result of an exchange with the instrument.
	/// </summary>
	public enum DComResult
	{
		/// <summary>The exchange succeeded.</summary>
		Success,
		/// <summary>The instrument reported an error.</summary>
		Error,
		/// <summary>The instrument did not answer in time.</summary>
		Timeout
	}
}
