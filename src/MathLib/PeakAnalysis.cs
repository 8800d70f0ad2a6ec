namespace Calvetix.XB.Epma.MathLib
{
	using System;

	/// <summary>
	/// Figures of one peak of an intensity array: its background points and the positions where it
	/// crosses a given fraction of its height. Positions are array indexes, fractional where a
	/// crossing falls between two points (linear interpolation); lower index is the left side.
	/// </summary>
	public static class PeakAnalysis
	{
		/// <summary>
		/// Finds the characteristic position of the peak at <paramref name="peakPos"/> and its
		/// background. With <paramref name="searchBG"/> the background points are the lowest points
		/// between the peak and each end of the range; otherwise they are the ends of the range. The
		/// characteristic position is the midpoint of the two crossings of <paramref name="height"/>
		/// times the net peak height (see the other overload).
		/// </summary>
		/// <param name="searchBG">True to search the background points, false to use the ends of the range.</param>
		/// <param name="intensity">The intensities.</param>
		/// <param name="from">The first index of the range (clamped to the array).</param>
		/// <param name="to">The last index of the range (clamped to the array).</param>
		/// <param name="peakPos">The index of the peak top (clamped to the range).</param>
		/// <param name="height">The fraction of the net height, for example 0.5.</param>
		/// <param name="bgMinusPos">The background index on the higher-index side (BG−): receives the searched point or the range end.</param>
		/// <param name="bgPlusPos">The background index on the lower-index side (BG+): receives the searched point or the range start.</param>
		/// <param name="wl">Receives the characteristic position, as a fractional index.</param>
		/// <param name="bgMinus">Receives the intensity at <paramref name="bgMinusPos"/>.</param>
		/// <param name="bgPlus">Receives the intensity at <paramref name="bgPlusPos"/>.</param>
		public static void SearchCharacteristicWL(bool searchBG, double[] intensity, int from, int to, int peakPos, double height, ref int bgMinusPos, ref int bgPlusPos, ref double wl, ref double bgMinus, ref double bgPlus)
		{
			if (intensity == null)
			{
				throw new ArgumentNullException("intensity");
			}

			if (intensity.Length == 0)
			{
				return;
			}

			PeakAnalysis.ClampRange(intensity.Length, ref from, ref to);
			int peak = PeakAnalysis.Clamp(peakPos, from, to);
			if (searchBG)
			{
				bgPlusPos = WaveformLib.LowestToward(intensity, peak, from);
				bgMinusPos = WaveformLib.LowestToward(intensity, peak, to);
			}
			else
			{
				bgPlusPos = from;
				bgMinusPos = to;
			}

			bgPlus = intensity[bgPlusPos];
			bgMinus = intensity[bgMinusPos];

			double left = 0;
			double right = 0;
			PeakAnalysis.SearchCharacteristicWL(intensity, from, to, peak, height, bgPlusPos, bgMinusPos, ref left, ref right);
			wl = (left + right) / 2;
		}

		/// <summary>
		/// Finds where the peak at <paramref name="peakPos"/> falls to <paramref name="height"/> times
		/// its net height on each side. The background is the line through the intensities at the two
		/// background positions; the net height is the peak intensity above that line. Each side is
		/// searched from the peak outward to the end of the range; a side without a crossing gives the
		/// end of the range, and a peak not above its background gives the peak position on both sides.
		/// </summary>
		/// <param name="intensity">The intensities.</param>
		/// <param name="from">The first index of the range (clamped to the array).</param>
		/// <param name="to">The last index of the range (clamped to the array).</param>
		/// <param name="peakPos">The index of the peak top (clamped to the range).</param>
		/// <param name="height">The fraction of the net height, for example 0.5 for the half height.</param>
		/// <param name="bgPlusPos">The background index on the lower-index side (BG+).</param>
		/// <param name="bgMinusPos">The background index on the higher-index side (BG−).</param>
		/// <param name="leftPos">Receives the crossing on the lower-index side, as a fractional index.</param>
		/// <param name="rightPos">Receives the crossing on the higher-index side, as a fractional index.</param>
		public static void SearchCharacteristicWL(double[] intensity, int from, int to, int peakPos, double height, int bgPlusPos, int bgMinusPos, ref double leftPos, ref double rightPos)
		{
			if (intensity == null)
			{
				throw new ArgumentNullException("intensity");
			}

			if (intensity.Length == 0)
			{
				return;
			}

			int last = intensity.Length - 1;
			PeakAnalysis.ClampRange(intensity.Length, ref from, ref to);
			int peak = PeakAnalysis.Clamp(peakPos, from, to);
			int bgp = PeakAnalysis.Clamp(bgPlusPos, 0, last);
			int bgm = PeakAnalysis.Clamp(bgMinusPos, 0, last);

			double[] net = new double[intensity.Length];
			for (int i = from; i <= to; i++)
			{
				net[i] = intensity[i] - WaveformLib.Line(intensity, bgp, bgm, i);
			}

			if (net[peak] <= 0)
			{
				leftPos = peak;
				rightPos = peak;
				return;
			}

			double level = height * net[peak];
			leftPos = PeakAnalysis.Crossing(net, peak, from, -1, level);
			rightPos = PeakAnalysis.Crossing(net, peak, to, 1, level);
		}

		/// <summary>
		/// Finds where the peak at <paramref name="peakPos"/> falls to
		/// <c>bgIntensity + height × (peak − bgIntensity)</c> on each side, searching from the peak
		/// outward within both <paramref name="from"/>..<paramref name="to"/> and
		/// <paramref name="searchFrom"/>..<paramref name="searchTo"/>.
		/// </summary>
		/// <param name="intensity">The intensities.</param>
		/// <param name="from">The first index of the data range.</param>
		/// <param name="to">The last index of the data range.</param>
		/// <param name="peakPos">The index of the peak top (clamped to the searched range).</param>
		/// <param name="searchFrom">The first index the search may reach.</param>
		/// <param name="searchTo">The last index the search may reach.</param>
		/// <param name="bgIntensity">The background intensity.</param>
		/// <param name="height">The fraction of the net height.</param>
		/// <param name="x1">Receives the crossing on the lower-index side, as a fractional index (the range start when none).</param>
		/// <param name="x2">Receives the crossing on the higher-index side, as a fractional index (the range end when none).</param>
		/// <returns>True when both crossings were found.</returns>
		public static bool SearchHeight(double[] intensity, int from, int to, int peakPos, int searchFrom, int searchTo, double bgIntensity, double height, ref double x1, ref double x2)
		{
			if (intensity == null)
			{
				throw new ArgumentNullException("intensity");
			}

			int lo = Math.Max(Math.Max(Math.Min(from, to), Math.Min(searchFrom, searchTo)), 0);
			int hi = Math.Min(Math.Min(Math.Max(from, to), Math.Max(searchFrom, searchTo)), intensity.Length - 1);
			if (lo > hi)
			{
				return false;
			}

			int peak = PeakAnalysis.Clamp(peakPos, lo, hi);
			double level = bgIntensity + (height * (intensity[peak] - bgIntensity));
			double[] shifted = new double[intensity.Length];
			for (int i = lo; i <= hi; i++)
			{
				shifted[i] = intensity[i] - level;
			}

			x1 = PeakAnalysis.Crossing(shifted, peak, lo, -1, 0, out bool foundLeft);
			x2 = PeakAnalysis.Crossing(shifted, peak, hi, 1, 0, out bool foundRight);
			return foundLeft && foundRight;
		}

		/// <summary>
		/// Walks from the peak toward <paramref name="limit"/> until the value is at or below
		/// <paramref name="level"/> and interpolates the crossing; returns the limit when none.
		/// </summary>
		private static double Crossing(double[] values, int peak, int limit, int step, double level)
		{
			return PeakAnalysis.Crossing(values, peak, limit, step, level, out bool found);
		}

		/// <summary>
		/// Walks from the peak toward <paramref name="limit"/> until the value is at or below
		/// <paramref name="level"/> and interpolates the crossing; returns the limit when none.
		/// </summary>
		private static double Crossing(double[] values, int peak, int limit, int step, double level, out bool found)
		{
			found = false;
			for (int i = peak + step; (step < 0) ? i >= limit : i <= limit; i += step)
			{
				if (values[i] <= level)
				{
					found = true;
					double previous = values[i - step];
					double fraction = (previous > values[i]) ? (previous - level) / (previous - values[i]) : 1.0;
					return (i - step) + (step * Math.Min(1.0, Math.Max(0.0, fraction)));
				}
			}

			return limit;
		}

		/// <summary>
		/// Orders a range and clamps it to the array.
		/// </summary>
		private static void ClampRange(int length, ref int from, ref int to)
		{
			if (from > to)
			{
				int t = from;
				from = to;
				to = t;
			}

			from = PeakAnalysis.Clamp(from, 0, length - 1);
			to = PeakAnalysis.Clamp(to, 0, length - 1);
		}

		/// <summary>
		/// Clamps a value into min..max.
		/// </summary>
		private static int Clamp(int value, int min, int max)
		{
			return Math.Max(min, Math.Min(max, value));
		}
	}
}
