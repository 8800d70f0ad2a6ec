// Stands in for the instrument's connection: one block of measured points, filled by the caller.
namespace Calvetix.XB.Epma.Service
{
	/// <summary>
	/// One block of the points of an X-ray profile: for each point its wavelength and the
	/// counts of the first X-ray.
	/// </summary>
	public class DComRecvXrayProfile
	{
		/// <summary>
		/// Initializes a block of points, all zero, for the caller to fill.
		/// </summary>
		/// <param name="count">The number of points.</param>
		public DComRecvXrayProfile(int count)
		{
			this.WaveLength = new double[count];
			this.FstXray = new double[count];
		}

		/// <summary>Gets the wavelength of each point, in Å.</summary>
		public double[] WaveLength { get; private set; }

		/// <summary>Gets the counts of the first X-ray at each point.</summary>
		public double[] FstXray { get; private set; }
	}
}
