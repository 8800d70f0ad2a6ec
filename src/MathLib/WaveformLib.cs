namespace Calvetix.XB.Epma.MathLib
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Waveform processing of one spectrum held as an intensity array: smoothing, the second
	/// derivative and the peak search. Positions are array indexes; the arrays are never changed.
	/// </summary>
	public static class WaveformLib
	{
		/// <summary>
		/// One peak found by <see cref="PeakSearch"/>. Every position is an index into the searched
		/// array. Left and right are the sides of lower and higher index; on a spectrum whose
		/// wavelength falls as the index grows, BG+ (the longer-wavelength background) is on the left.
		/// </summary>
		public class PeakSearchData1600
		{
			/// <summary>Gets the index of the peak top.</summary>
			public int PeakPos { get; internal set; }

			/// <summary>Gets the index nearest to where the peak falls to half its net height on the lower-index side.</summary>
			public int HWLPos { get; internal set; }

			/// <summary>Gets the index nearest to where the peak falls to half its net height on the higher-index side.</summary>
			public int HWRPos { get; internal set; }

			/// <summary>Gets the index of the background point on the higher-index side (BG−).</summary>
			public int BGMinusPos { get; internal set; }

			/// <summary>Gets the index of the background point on the lower-index side (BG+).</summary>
			public int BGPlusPos { get; internal set; }

			/// <summary>Gets the background intensity under the peak: the line through the two background points, taken at the peak.</summary>
			public double dBgInt { get; internal set; }
		}

		/// <summary>
		/// Smooths data <paramref name="count"/> times over a window of <paramref name="points"/>
		/// points: a moving average when <paramref name="degree"/> is 0, otherwise a Savitzky–Golay
		/// filter (a least-squares polynomial of that degree over the window). Near the ends the moving
		/// average narrows its window symmetrically and the Savitzky–Golay filter evaluates the
		/// polynomial of the first or last full window, so no point is lost.
		/// </summary>
		/// <param name="degree">0 for a moving average, else the polynomial degree.</param>
		/// <param name="points">The window size; an even size is widened to the next odd size, and a window longer than the data is shortened to fit.</param>
		/// <param name="count">How many times the filter is applied; 0 or less returns a copy.</param>
		/// <param name="data">The data, which is not changed.</param>
		/// <returns>A new array of the same length.</returns>
		public static double[] Smoothing(int degree, int points, int count, double[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			double[] result = (double[])data.Clone();
			int window = WaveformLib.OddWindow(points, data.Length);
			if (count <= 0 || window < 3)
			{
				return result;
			}

			double[][] weights = (degree > 0) ? WaveformLib.Weights(Math.Min(degree, window - 1), window, 0) : null;
			for (int pass = 0; pass < count; pass++)
			{
				result = (weights == null) ? WaveformLib.MovingAverage(window, result) : WaveformLib.Convolve(weights, result);
			}

			return result;
		}

		/// <summary>
		/// Computes the Savitzky–Golay second derivative over a window of <paramref name="points"/>
		/// points, in intensity per index step squared. Near the ends the polynomial of the first or
		/// last full window is differentiated at the point's own position.
		/// </summary>
		/// <param name="degree">The polynomial degree; less than 2 is raised to 2.</param>
		/// <param name="points">The window size; an even size is widened to the next odd size, and a window longer than the data is shortened to fit.</param>
		/// <param name="data">The data, which is not changed.</param>
		/// <returns>A new array of the same length; all zero when fewer than 3 points are given.</returns>
		public static double[] SecondDerivation(int degree, int points, double[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			int window = WaveformLib.OddWindow(Math.Max(points, 3), data.Length);
			if (window < 3)
			{
				return new double[data.Length];
			}

			int usedDegree = Math.Min(Math.Max(degree, 2), window - 1);
			return WaveformLib.Convolve(WaveformLib.Weights(usedDegree, window, 2), data);
		}

		/// <summary>
		/// Finds peaks with a second-derivative filter of <paramref name="filterLength"/> points (the
		/// Savitzky–Golay second derivative, over the data extended by its end values). A peak
		/// is a local minimum of the second derivative that is at least <paramref name="sensitivity"/>
		/// times as deep as the deepest minimum of the spectrum (so 0 accepts every negative minimum,
		/// 1 only the deepest). Its top is the local maximum of <paramref name="smoothed"/> reached by
		/// climbing from the minimum (at most half a filter length away). The background points are the
		/// lowest smoothed points within <paramref name="bgSearchRange"/> points on each side, and the
		/// half-height positions are where the intensity above the background line falls to half the
		/// net peak height, searched no farther than the background points.
		/// </summary>
		/// <param name="filterLength">The window of the second-derivative filter, in points.</param>
		/// <param name="sensitivity">The threshold, from 0 to 1; lower finds more peaks.</param>
		/// <param name="bgSearchRange">How many points on each side of the peak the background is searched in (at least 1).</param>
		/// <param name="data">The data the second derivative is taken of.</param>
		/// <param name="smoothed">The data the heights and positions are read from; when null or of another length, <paramref name="data"/> is used.</param>
		/// <returns>The peaks by rising index, at most one per index; empty when none; null when <paramref name="data"/> is null.</returns>
		public static List<PeakSearchData1600> PeakSearch(int filterLength, double sensitivity, int bgSearchRange, double[] data, double[] smoothed)
		{
			if (data == null)
			{
				return null;
			}

			if (smoothed == null || smoothed.Length != data.Length)
			{
				smoothed = data;
			}

			List<PeakSearchData1600> peaks = new List<PeakSearchData1600>();
			int n = data.Length;
			if (n < 3)
			{
				return peaks;
			}

			// The filter runs over the data extended by half a window of end values on each side,
			// so every point gets the centred filter and a peak close to an end still shows as a
			// minimum. A rise that only stops at an end has its top at the end and is dropped below.
			int window = WaveformLib.OddWindow(Math.Max(filterLength, 3), n);
			int half = window / 2;
			double[] padded = new double[n + (2 * half)];
			for (int i = 0; i < padded.Length; i++)
			{
				padded[i] = data[Math.Max(0, Math.Min(n - 1, i - half))];
			}

			double[] d2 = new double[n];
			Array.Copy(WaveformLib.SecondDerivation(3, window, padded), half, d2, 0, n);
			double deepest = 0;
			for (int i = 0; i < n; i++)
			{
				deepest = Math.Max(deepest, -d2[i]);
			}

			if (deepest <= 0)
			{
				return peaks;
			}

			double threshold = Math.Max(0.0, Math.Min(1.0, sensitivity)) * deepest;
			int climb = Math.Max(1, half);
			int range = Math.Max(1, bgSearchRange);

			for (int i = 1; i < n - 1; i++)
			{
				if (d2[i] >= 0 || -d2[i] < threshold || d2[i] > d2[i - 1] || d2[i] >= d2[i + 1])
				{
					continue;
				}

				PeakSearchData1600 peak = WaveformLib.DescribePeak(smoothed, WaveformLib.Climb(smoothed, i, climb), range);
				if (peak != null)
				{
					peaks.Add(peak);
				}
			}

			peaks.Sort((a, b) => a.PeakPos.CompareTo(b.PeakPos));
			for (int i = peaks.Count - 1; i > 0; i--)
			{
				if (peaks[i].PeakPos == peaks[i - 1].PeakPos)
				{
					peaks.RemoveAt(i);
				}
			}

			return peaks;
		}

		/// <summary>
		/// Gives the odd window size used for a requested size and a data length.
		/// </summary>
		private static int OddWindow(int points, int length)
		{
			int window = (points % 2 == 0) ? points + 1 : points;
			if (window > length)
			{
				window = (length % 2 == 0) ? length - 1 : length;
			}

			return window;
		}

		/// <summary>
		/// Moving average whose window narrows symmetrically near the ends (the end points stay).
		/// </summary>
		private static double[] MovingAverage(int window, double[] data)
		{
			int n = data.Length;
			int half = window / 2;
			double[] prefix = new double[n + 1];
			for (int i = 0; i < n; i++)
			{
				prefix[i + 1] = prefix[i] + data[i];
			}

			double[] result = new double[n];
			for (int i = 0; i < n; i++)
			{
				int h = Math.Min(half, Math.Min(i, n - 1 - i));
				result[i] = (prefix[i + h + 1] - prefix[i - h]) / (2 * h + 1);
			}

			return result;
		}

		/// <summary>
		/// Applies per-position weights: each point uses the full window centred on it, or near the
		/// ends the first or last full window with the weights for its position inside that window.
		/// </summary>
		private static double[] Convolve(double[][] weights, double[] data)
		{
			int window = weights.Length;
			int half = window / 2;
			int n = data.Length;
			double[] result = new double[n];
			for (int i = 0; i < n; i++)
			{
				int start = Math.Max(0, Math.Min(i - half, n - window));
				double[] w = weights[i - start];
				double s = 0;
				for (int k = 0; k < window; k++)
				{
					s += w[k] * data[start + k];
				}

				result[i] = s;
			}

			return result;
		}

		/// <summary>
		/// Computes the Savitzky–Golay weights for every position of a window: entry [p][k] weights
		/// window point k when the derivative of the given order is evaluated at window point p.
		/// Positions are scaled to −1..1 to keep the normal equations well conditioned.
		/// </summary>
		private static double[][] Weights(int degree, int window, int derivative)
		{
			int half = window / 2;
			int terms = degree + 1;
			double[] u = new double[window];
			for (int k = 0; k < window; k++)
			{
				u[k] = (k - half) / (double)half;
			}

			double[,] normal = new double[terms, terms];
			for (int k = 0; k < window; k++)
			{
				for (int a = 0; a < terms; a++)
				{
					for (int b = 0; b < terms; b++)
					{
						normal[a, b] += Math.Pow(u[k], a + b);
					}
				}
			}

			double unit = Math.Pow(half, derivative);
			double[][] weights = new double[window][];
			for (int p = 0; p < window; p++)
			{
				// e holds the derivative of each basis power u^j at this position.
				double[] e = new double[terms];
				for (int j = derivative; j < terms; j++)
				{
					double factor = 1;
					for (int f = 0; f < derivative; f++)
					{
						factor *= j - f;
					}

					e[j] = factor * Math.Pow(u[p], j - derivative);
				}

				double[] z = LinearAlgebra.Solve(normal, e);
				weights[p] = new double[window];
				for (int k = 0; k < window; k++)
				{
					double s = 0;
					for (int j = 0; j < terms; j++)
					{
						s += Math.Pow(u[k], j) * z[j];
					}

					weights[p][k] = s / unit;
				}
			}

			return weights;
		}

		/// <summary>
		/// Climbs from a position to the local maximum of the data, at most <paramref name="limit"/> steps.
		/// </summary>
		private static int Climb(double[] data, int start, int limit)
		{
			int p = start;
			int n = data.Length;
			for (int step = 0; step < limit; step++)
			{
				double left = (p > 0) ? data[p - 1] : double.NegativeInfinity;
				double right = (p < n - 1) ? data[p + 1] : double.NegativeInfinity;
				if (left > data[p] && left >= right)
				{
					p--;
				}
				else if (right > data[p])
				{
					p++;
				}
				else
				{
					break;
				}
			}

			return p;
		}

		/// <summary>
		/// Finds the background and half-height positions of the peak at <paramref name="peak"/>, or
		/// null when the peak does not stand above its background line.
		/// </summary>
		private static PeakSearchData1600 DescribePeak(double[] data, int peak, int range)
		{
			int n = data.Length;
			int bgPlus = WaveformLib.LowestToward(data, peak, Math.Max(0, peak - range));
			int bgMinus = WaveformLib.LowestToward(data, peak, Math.Min(n - 1, peak + range));
			double bgAtPeak = WaveformLib.Line(data, bgPlus, bgMinus, peak);
			double half = (data[peak] - bgAtPeak) / 2;
			if (half <= 0)
			{
				return null;
			}

			PeakSearchData1600 result = new PeakSearchData1600();
			result.PeakPos = peak;
			result.BGPlusPos = bgPlus;
			result.BGMinusPos = bgMinus;
			result.dBgInt = bgAtPeak;
			result.HWLPos = WaveformLib.HalfPosition(data, peak, bgPlus, -1, bgPlus, bgMinus, half);
			result.HWRPos = WaveformLib.HalfPosition(data, peak, bgMinus, 1, bgPlus, bgMinus, half);
			return result;
		}

		/// <summary>
		/// Gives the index of the lowest value from <paramref name="from"/> toward <paramref name="to"/>
		/// (both included), the nearest to <paramref name="from"/> on a tie.
		/// </summary>
		internal static int LowestToward(double[] data, int from, int to)
		{
			int step = (to >= from) ? 1 : -1;
			int best = from;
			for (int i = from; i != to + step; i += step)
			{
				if (data[i] < data[best])
				{
					best = i;
				}
			}

			return best;
		}

		/// <summary>
		/// Gives the value at <paramref name="x"/> of the line through the points at indexes a and b.
		/// </summary>
		internal static double Line(double[] data, int a, int b, int x)
		{
			if (a == b)
			{
				return data[a];
			}

			return data[a] + ((data[b] - data[a]) * (x - a) / (b - a));
		}

		/// <summary>
		/// Walks from the peak toward <paramref name="limit"/> until the value above the background
		/// line falls to <paramref name="half"/>, and returns the index nearest to that crossing (the
		/// limit when there is none).
		/// </summary>
		private static int HalfPosition(double[] data, int peak, int limit, int step, int bgPlus, int bgMinus, double half)
		{
			double previous = data[peak] - WaveformLib.Line(data, bgPlus, bgMinus, peak);
			for (int i = peak + step; (step < 0) ? i >= limit : i <= limit; i += step)
			{
				double net = data[i] - WaveformLib.Line(data, bgPlus, bgMinus, i);
				if (net <= half)
				{
					double fraction = (previous - half) / (previous - net);
					return (fraction < 0.5) ? i - step : i;
				}

				previous = net;
			}

			return limit;
		}
	}
}
