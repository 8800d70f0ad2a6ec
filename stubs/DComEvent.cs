// Stands in for the instrument's connection: the events that it sends while measuring.
namespace Calvetix.XB.Epma.Service
{
	/// <summary>
	/// An event that the instrument sends while measuring.
	/// </summary>
	public enum DComEvent
	{
		/// <summary>A block of an X-ray profile was measured; its data is a <see cref="DComRecvXrayProfile"/>.</summary>
		MeasureResultXrayProfile
	}
}
