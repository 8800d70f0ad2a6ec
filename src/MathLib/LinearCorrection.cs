namespace Calvetix.XB.Epma.MathLib
{
	using System;

	/// <summary>
	/// Beam-current correction of measured counts.
	/// </summary>
	public static class LinearCorrection
	{
		/// <summary>
		/// Corrects counts in place for a beam current that drifted linearly across the scan, from
		/// <paramref name="startBC"/> at the first point to <paramref name="endBC"/> at the last, to
		/// what they would be at the set current: each point is multiplied by
		/// <c>beamCurrent / current at that point</c>. Points whose current is not positive are left
		/// as they are, and nothing changes when the set current is not positive. All three currents
		/// must be in one unit.
		/// </summary>
		/// <param name="beamCurrent">The set beam current.</param>
		/// <param name="startBC">The beam current measured at the start of the scan.</param>
		/// <param name="endBC">The beam current measured at the end of the scan.</param>
		/// <param name="data">The counts, corrected in place; null does nothing.</param>
		public static void Correct(double beamCurrent, double startBC, double endBC, double[] data)
		{
			if (data == null || data.Length == 0 || !(beamCurrent > 0))
			{
				return;
			}

			int last = data.Length - 1;
			for (int i = 0; i <= last; i++)
			{
				double current = (last == 0) ? startBC : startBC + ((endBC - startBC) * i / last);
				if (current > 0)
				{
					data[i] *= beamCurrent / current;
				}
			}
		}
	}
}
