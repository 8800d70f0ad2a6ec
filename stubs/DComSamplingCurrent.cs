// Stands in for the instrument's connection: the beam currents that it samples around a measurement.
namespace Calvetix.XB.Epma.Service
{
	/// <summary>
	/// The beam current sampled at the start and at the end of a measurement, in μA.
	/// </summary>
	public class DComSamplingCurrent
	{
		/// <summary>
		/// Initializes the sampled currents.
		/// </summary>
		/// <param name="startBC">The beam current at the start, in μA.</param>
		/// <param name="endBC">The beam current at the end, in μA.</param>
		public DComSamplingCurrent(double startBC, double endBC)
		{
			this.StartBC = startBC;
			this.EndBC = endBC;
		}

		/// <summary>Gets the beam current at the start, in μA.</summary>
		public double StartBC { get; private set; }

		/// <summary>Gets the beam current at the end, in μA.</summary>
		public double EndBC { get; private set; }
	}
}
