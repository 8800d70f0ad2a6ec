namespace Calvetix.XB.Epma.MathLib
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	/// <summary>
	/// Spectrum arithmetic: an expression over the spectra P1, P2, … (with + − * /, unary signs,
	/// parentheses and decimal numbers) evaluated point by point on the base spectrum's wavelength
	/// grid, the other spectra interpolated onto it; and the resampling of one profile onto another
	/// wavelength grid.
	/// </summary>
	public class DataCalcLib : IDisposable
	{
		/// <summary>The number of operands accepted before <see cref="SetDataNumber"/> is called (P1 to P5).</summary>
		private const int DefaultDataNumber = 5;

		/// <summary>The wavelengths of P1, P2, … (slot 0 is P1); null where not set.</summary>
		private double[][] wavelengths = new double[0][];

		/// <summary>The intensities of P1, P2, …; null where not set.</summary>
		private double[][] intensities = new double[0][];

		/// <summary>The number (1 for P1) of the spectrum whose grid the result uses.</summary>
		private int baseIndex = 1;

		/// <summary>The expression in postfix order: 'n' number, 'p' operand, '~' negation, or + − * /.</summary>
		private List<char> program;

		/// <summary>The number or operand number of each 'n' or 'p' entry of <see cref="program"/>.</summary>
		private List<double> values;

		/// <summary>The result wavelengths of the last calculation.</summary>
		private double[] resultWavelength;

		/// <summary>The result intensities of the last calculation; null when it failed.</summary>
		private double[] resultIntensity;

		/// <summary>
		/// Initializes the calculation for a kind of data.
		/// </summary>
		/// <param name="type">The kind of data; spectra are the only kind.</param>
		public DataCalcLib(DataType type)
		{
			if (type != DataType.Spectrum)
			{
				throw new ArgumentOutOfRangeException("type");
			}
		}

		/// <summary>The kinds of data.</summary>
		public enum DataType
		{
			/// <summary>Spectra: intensity against wavelength.</summary>
			Spectrum = 0,
		}

		/// <summary>How a profile is resampled onto another grid.</summary>
		public enum ProfileResamplingType
		{
			/// <summary>Linear interpolation at each value of the new grid.</summary>
			x_value_table = 0,

			/// <summary>
			/// The mean of the source points that fall in each new point's cell (the half-way points to
			/// its neighbours), by linear interpolation where a cell holds no source point.
			/// </summary>
			Step2 = 1,
		}

		/// <summary>
		/// Resamples a profile onto the given wavelengths. Outside the profile's own range its end
		/// values are held. The profile may run in either wavelength direction.
		/// </summary>
		/// <param name="type">The resampling method.</param>
		/// <param name="baseWavelength">The wavelengths to resample onto.</param>
		/// <param name="wavelength">The profile's wavelengths.</param>
		/// <param name="intensity">The profile's intensities.</param>
		/// <param name="outWavelength">Receives a copy of <paramref name="baseWavelength"/>.</param>
		/// <param name="outIntensity">Receives the resampled intensities, one per base wavelength.</param>
		public static void Resampling(ProfileResamplingType type, double[] baseWavelength, double[] wavelength, double[] intensity, ref double[] outWavelength, ref double[] outIntensity)
		{
			if (baseWavelength == null)
			{
				throw new ArgumentNullException("baseWavelength");
			}

			double[] xs;
			double[] ys;
			DataCalcLib.SortedProfile(wavelength, intensity, out xs, out ys);
			double[] result = new double[baseWavelength.Length];
			if (type == ProfileResamplingType.Step2)
			{
				double[] prefix = new double[ys.Length + 1];
				for (int i = 0; i < ys.Length; i++)
				{
					prefix[i + 1] = prefix[i] + ys[i];
				}

				int last = baseWavelength.Length - 1;
				for (int j = 0; j <= last; j++)
				{
					double here = baseWavelength[j];
					double before = (j > 0) ? baseWavelength[j - 1] : ((last > 0) ? (2 * here) - baseWavelength[1] : double.NegativeInfinity);
					double after = (j < last) ? baseWavelength[j + 1] : ((last > 0) ? (2 * here) - baseWavelength[last - 1] : double.PositiveInfinity);
					double halfwayBefore = (here + before) / 2;
					double halfwayAfter = (here + after) / 2;
					int lo = DataCalcLib.LowerBound(xs, Math.Min(halfwayBefore, halfwayAfter));
					int hi = DataCalcLib.LowerBound(xs, Math.Max(halfwayBefore, halfwayAfter));
					result[j] = (hi > lo) ? (prefix[hi] - prefix[lo]) / (hi - lo) : DataCalcLib.Interpolate(xs, ys, here);
				}
			}
			else
			{
				for (int j = 0; j < baseWavelength.Length; j++)
				{
					result[j] = DataCalcLib.Interpolate(xs, ys, baseWavelength[j]);
				}
			}

			outWavelength = (double[])baseWavelength.Clone();
			outIntensity = result;
		}

		/// <summary>
		/// Resamples a profile onto <paramref name="count"/> evenly spaced wavelengths from its first
		/// wavelength to its last (keeping its direction).
		/// </summary>
		/// <param name="type">The resampling method.</param>
		/// <param name="count">The number of points of the result, at least 2.</param>
		/// <param name="wavelength">The profile's wavelengths.</param>
		/// <param name="intensity">The profile's intensities.</param>
		/// <param name="outWavelength">Receives the new wavelengths.</param>
		/// <param name="outIntensity">Receives the resampled intensities.</param>
		public static void Resampling(ProfileResamplingType type, int count, double[] wavelength, double[] intensity, ref double[] outWavelength, ref double[] outIntensity)
		{
			if (wavelength == null)
			{
				throw new ArgumentNullException("wavelength");
			}

			if (intensity == null)
			{
				throw new ArgumentNullException("intensity");
			}

			if (count < 2)
			{
				throw new ArgumentOutOfRangeException("count", count, "At least two points are needed.");
			}

			int n = Math.Min(wavelength.Length, intensity.Length);
			if (n == 0)
			{
				throw new ArgumentException("The profile has no points.", "wavelength");
			}

			double first = wavelength[0];
			double end = wavelength[n - 1];
			double[] grid = new double[count];
			for (int i = 0; i < count; i++)
			{
				grid[i] = first + ((end - first) * i / (count - 1));
			}

			DataCalcLib.Resampling(type, grid, wavelength, intensity, ref outWavelength, ref outIntensity);
		}

		/// <summary>
		/// Sets how many spectra (P1 to P<paramref name="count"/>) the calculation takes, and clears them.
		/// </summary>
		/// <param name="count">The number of spectra.</param>
		public void SetDataNumber(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count");
			}

			this.wavelengths = new double[count][];
			this.intensities = new double[count][];
		}

		/// <summary>
		/// Sets the spectrum whose wavelength grid the result uses.
		/// </summary>
		/// <param name="index">Its number, 1 for P1.</param>
		public void SetBaseData(int index)
		{
			this.baseIndex = index;
		}

		/// <summary>
		/// Sets the expression, for example <c>(P1 + P2) / 2</c>. Operand names are P followed by a
		/// number from 1 to the data number (5 before <see cref="SetDataNumber"/>), in either case;
		/// numbers are written with a point as decimal separator and may have an exponent.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns>True when the expression is valid; false (and no expression is kept) otherwise.</returns>
		public bool SetExpression(string expression)
		{
			this.program = null;
			this.values = null;
			if (string.IsNullOrEmpty(expression))
			{
				return false;
			}

			List<char> ops = new List<char>();
			List<double> vals = new List<double>();
			int maxOperand = (this.wavelengths.Length > 0) ? this.wavelengths.Length : DataCalcLib.DefaultDataNumber;
			int pos = 0;
			if (!DataCalcLib.ParseSum(expression, ref pos, ops, vals, maxOperand))
			{
				return false;
			}

			DataCalcLib.SkipSpaces(expression, ref pos);
			if (pos != expression.Length)
			{
				return false;
			}

			this.program = ops;
			this.values = vals;
			return true;
		}

		/// <summary>
		/// Sets one spectrum.
		/// </summary>
		/// <param name="index">Its number, 1 for P1, up to the data number.</param>
		/// <param name="count">The number of points used from the arrays.</param>
		/// <param name="wavelength">The wavelengths.</param>
		/// <param name="intensity">The intensities.</param>
		public void SetData(int index, int count, double[] wavelength, double[] intensity)
		{
			if (index < 1 || index > this.wavelengths.Length)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			if (wavelength == null)
			{
				throw new ArgumentNullException("wavelength");
			}

			if (intensity == null)
			{
				throw new ArgumentNullException("intensity");
			}

			int n = Math.Max(0, Math.Min(count, Math.Min(wavelength.Length, intensity.Length)));
			this.wavelengths[index - 1] = new double[n];
			this.intensities[index - 1] = new double[n];
			Array.Copy(wavelength, this.wavelengths[index - 1], n);
			Array.Copy(intensity, this.intensities[index - 1], n);
		}

		/// <summary>
		/// Evaluates the expression at each base wavelength that lies within the range of every
		/// spectrum the expression names, the other spectra interpolated linearly. The calculation
		/// fails when there is no valid expression, the base spectrum or a named spectrum is missing,
		/// no base wavelength is shared by all, or a divisor is zero at any point.
		/// </summary>
		public void StartCalculation()
		{
			this.resultWavelength = null;
			this.resultIntensity = null;
			if (this.program == null || this.baseIndex < 1 || this.baseIndex > this.wavelengths.Length)
			{
				return;
			}

			double[] baseWl = this.wavelengths[this.baseIndex - 1];
			if (baseWl == null || baseWl.Length == 0)
			{
				return;
			}

			HashSet<int> named = new HashSet<int>();
			for (int i = 0; i < this.program.Count; i++)
			{
				if (this.program[i] == 'p')
				{
					named.Add((int)this.values[i]);
				}
			}

			List<int> kept = new List<int>();
			for (int j = 0; j < baseWl.Length; j++)
			{
				kept.Add(j);
			}

			foreach (int k in named)
			{
				double[] wl = this.wavelengths[k - 1];
				if (wl == null || wl.Length == 0)
				{
					return;
				}

				double min = double.MaxValue;
				double max = double.MinValue;
				foreach (double w in wl)
				{
					min = Math.Min(min, w);
					max = Math.Max(max, w);
				}

				kept.RemoveAll(j => baseWl[j] < min || baseWl[j] > max);
			}

			if (kept.Count == 0)
			{
				return;
			}

			double[] grid = new double[kept.Count];
			for (int i = 0; i < grid.Length; i++)
			{
				grid[i] = baseWl[kept[i]];
			}

			Dictionary<int, double[]> operands = new Dictionary<int, double[]>();
			foreach (int k in named)
			{
				double[] outWl = null;
				double[] outInt = null;
				DataCalcLib.Resampling(ProfileResamplingType.x_value_table, grid, this.wavelengths[k - 1], this.intensities[k - 1], ref outWl, ref outInt);
				if (k == this.baseIndex)
				{
					// The base spectrum is used as it is, without interpolation.
					for (int i = 0; i < grid.Length; i++)
					{
						outInt[i] = this.intensities[k - 1][kept[i]];
					}
				}

				operands[k] = outInt;
			}

			double[] result = new double[grid.Length];
			Stack<double> stack = new Stack<double>();
			for (int i = 0; i < grid.Length; i++)
			{
				stack.Clear();
				for (int s = 0; s < this.program.Count; s++)
				{
					char op = this.program[s];
					if (op == 'n')
					{
						stack.Push(this.values[s]);
					}
					else if (op == 'p')
					{
						stack.Push(operands[(int)this.values[s]][i]);
					}
					else if (op == '~')
					{
						stack.Push(-stack.Pop());
					}
					else
					{
						double right = stack.Pop();
						double left = stack.Pop();
						if (op == '/' && right == 0)
						{
							return;
						}

						stack.Push(DataCalcLib.Apply(op, left, right));
					}
				}

				result[i] = stack.Pop();
			}

			this.resultWavelength = grid;
			this.resultIntensity = result;
		}

		/// <summary>
		/// Gets the result of the last calculation.
		/// </summary>
		/// <param name="count">Receives the number of result points.</param>
		/// <param name="wavelength">Receives a new array of the result wavelengths.</param>
		/// <param name="intensity">Receives a new array of the result intensities.</param>
		/// <returns>True when there is NO result (the calculation failed, for example by a division by
		/// zero, or was not run); the arguments are then left as they are. False on success.</returns>
		public bool GetResultData(ref int count, ref double[] wavelength, ref double[] intensity)
		{
			if (this.resultIntensity == null)
			{
				return true;
			}

			count = this.resultIntensity.Length;
			wavelength = (double[])this.resultWavelength.Clone();
			intensity = (double[])this.resultIntensity.Clone();
			return false;
		}

		/// <summary>
		/// Releases the spectra, the expression and the result.
		/// </summary>
		public void Dispose()
		{
			this.wavelengths = new double[0][];
			this.intensities = new double[0][];
			this.program = null;
			this.values = null;
			this.resultWavelength = null;
			this.resultIntensity = null;
		}

		/// <summary>
		/// Applies a binary operator.
		/// </summary>
		private static double Apply(char op, double left, double right)
		{
			switch (op)
			{
				case '+':
					return left + right;
				case '-':
					return left - right;
				case '*':
					return left * right;
				default:
					return left / right;
			}
		}

		/// <summary>
		/// Parses <c>sum := product (('+' | '-') product)*</c>, appending postfix code.
		/// </summary>
		private static bool ParseSum(string s, ref int pos, List<char> ops, List<double> vals, int maxOperand)
		{
			if (!DataCalcLib.ParseProduct(s, ref pos, ops, vals, maxOperand))
			{
				return false;
			}

			while (true)
			{
				DataCalcLib.SkipSpaces(s, ref pos);
				if (pos >= s.Length || (s[pos] != '+' && s[pos] != '-'))
				{
					return true;
				}

				char op = s[pos++];
				if (!DataCalcLib.ParseProduct(s, ref pos, ops, vals, maxOperand))
				{
					return false;
				}

				ops.Add(op);
				vals.Add(0);
			}
		}

		/// <summary>
		/// Parses <c>product := factor (('*' | '/') factor)*</c>, appending postfix code.
		/// </summary>
		private static bool ParseProduct(string s, ref int pos, List<char> ops, List<double> vals, int maxOperand)
		{
			if (!DataCalcLib.ParseFactor(s, ref pos, ops, vals, maxOperand))
			{
				return false;
			}

			while (true)
			{
				DataCalcLib.SkipSpaces(s, ref pos);
				if (pos >= s.Length || (s[pos] != '*' && s[pos] != '/'))
				{
					return true;
				}

				char op = s[pos++];
				if (!DataCalcLib.ParseFactor(s, ref pos, ops, vals, maxOperand))
				{
					return false;
				}

				ops.Add(op);
				vals.Add(0);
			}
		}

		/// <summary>
		/// Parses <c>factor := ('+' | '-') factor | '(' sum ')' | 'P' digits | number</c>, appending postfix code.
		/// </summary>
		private static bool ParseFactor(string s, ref int pos, List<char> ops, List<double> vals, int maxOperand)
		{
			DataCalcLib.SkipSpaces(s, ref pos);
			if (pos >= s.Length)
			{
				return false;
			}

			char c = s[pos];
			if (c == '+' || c == '-')
			{
				pos++;
				if (!DataCalcLib.ParseFactor(s, ref pos, ops, vals, maxOperand))
				{
					return false;
				}

				if (c == '-')
				{
					ops.Add('~');
					vals.Add(0);
				}

				return true;
			}

			if (c == '(')
			{
				pos++;
				if (!DataCalcLib.ParseSum(s, ref pos, ops, vals, maxOperand))
				{
					return false;
				}

				DataCalcLib.SkipSpaces(s, ref pos);
				if (pos >= s.Length || s[pos] != ')')
				{
					return false;
				}

				pos++;
				return true;
			}

			if (c == 'P' || c == 'p')
			{
				int start = ++pos;
				while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9')
				{
					pos++;
				}

				int number;
				if (pos == start || !int.TryParse(s.Substring(start, pos - start), NumberStyles.None, CultureInfo.InvariantCulture, out number) || number < 1 || number > maxOperand)
				{
					return false;
				}

				ops.Add('p');
				vals.Add(number);
				return true;
			}

			if ((c >= '0' && c <= '9') || c == '.')
			{
				int start = pos;
				while (pos < s.Length && ((s[pos] >= '0' && s[pos] <= '9') || s[pos] == '.'))
				{
					pos++;
				}

				if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E'))
				{
					int mark = pos++;
					if (pos < s.Length && (s[pos] == '+' || s[pos] == '-'))
					{
						pos++;
					}

					int digits = pos;
					while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9')
					{
						pos++;
					}

					if (pos == digits)
					{
						pos = mark;
					}
				}

				double number;
				if (!double.TryParse(s.Substring(start, pos - start), NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out number))
				{
					return false;
				}

				ops.Add('n');
				vals.Add(number);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Moves past white space.
		/// </summary>
		private static void SkipSpaces(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}

		/// <summary>
		/// Copies a profile sorted by rising wavelength.
		/// </summary>
		private static void SortedProfile(double[] wavelength, double[] intensity, out double[] xs, out double[] ys)
		{
			if (wavelength == null)
			{
				throw new ArgumentNullException("wavelength");
			}

			if (intensity == null)
			{
				throw new ArgumentNullException("intensity");
			}

			int n = Math.Min(wavelength.Length, intensity.Length);
			if (n == 0)
			{
				throw new ArgumentException("The profile has no points.", "wavelength");
			}

			xs = new double[n];
			ys = new double[n];
			Array.Copy(wavelength, xs, n);
			Array.Copy(intensity, ys, n);
			Array.Sort(xs, ys);
		}

		/// <summary>
		/// Gives the first index whose value is at or above <paramref name="value"/>.
		/// </summary>
		private static int LowerBound(double[] sorted, double value)
		{
			int lo = 0;
			int hi = sorted.Length;
			while (lo < hi)
			{
				int mid = (lo + hi) / 2;
				if (sorted[mid] < value)
				{
					lo = mid + 1;
				}
				else
				{
					hi = mid;
				}
			}

			return lo;
		}

		/// <summary>
		/// Interpolates linearly in a profile sorted by rising x, holding the end values outside it.
		/// </summary>
		private static double Interpolate(double[] xs, double[] ys, double x)
		{
			int n = xs.Length;
			if (x <= xs[0])
			{
				return ys[0];
			}

			if (x >= xs[n - 1])
			{
				return ys[n - 1];
			}

			int hi = DataCalcLib.LowerBound(xs, x);
			int lo = hi - 1;
			if (xs[hi] == x || xs[hi] == xs[lo])
			{
				return ys[hi];
			}

			return ys[lo] + ((ys[hi] - ys[lo]) * (x - xs[lo]) / (xs[hi] - xs[lo]));
		}
	}
}
