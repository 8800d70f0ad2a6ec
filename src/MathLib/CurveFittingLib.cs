namespace Calvetix.XB.Epma.MathLib
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Curve fitting (peak separation): a profile in a wavelength range is fitted with a sum of
	/// Gauss, Lorentz and pseudo-Voigt curves by non-linear least squares (Levenberg–Marquardt).
	/// Gauss and Lorentz curves fit their centre, height and full width at half maximum; a
	/// pseudo-Voigt curve fits its centre, height, left and right full widths and Gaussian ratio.
	/// </summary>
	public class CurveFittingLib
	{
		/// <summary>The most Levenberg–Marquardt iterations before the fit counts as not converged.</summary>
		private const int MaxIterations = 500;

		/// <summary>4·ln 2, which makes the Gaussian width its full width at half maximum.</summary>
		private static readonly double GaussFactor = 4.0 * Math.Log(2.0);

		/// <summary>The profile wavelengths.</summary>
		private double[] wavelength = new double[0];

		/// <summary>The profile intensities.</summary>
		private double[] intensity = new double[0];

		/// <summary>The lower end of the fitted wavelength range.</summary>
		private double rangeLow = double.NegativeInfinity;

		/// <summary>The upper end of the fitted wavelength range.</summary>
		private double rangeHigh = double.PositiveInfinity;

		/// <summary>The number of profile points the range applies to.</summary>
		private int rangeCount = int.MaxValue;

		/// <summary>The curves: their starting values, and after a converged fit the fitted values.</summary>
		private Curve[] peaks = new Curve[0];

		/// <summary>
		/// Sets the profile to fit.
		/// </summary>
		/// <param name="count">The number of points used from the arrays.</param>
		/// <param name="wavelength">The wavelengths.</param>
		/// <param name="intensity">The intensities.</param>
		public void SetProfileData(int count, double[] wavelength, double[] intensity)
		{
			if (wavelength == null)
			{
				throw new ArgumentNullException("wavelength");
			}

			if (intensity == null)
			{
				throw new ArgumentNullException("intensity");
			}

			int n = Math.Max(0, Math.Min(count, Math.Min(wavelength.Length, intensity.Length)));
			this.wavelength = new double[n];
			this.intensity = new double[n];
			Array.Copy(wavelength, this.wavelength, n);
			Array.Copy(intensity, this.intensity, n);
		}

		/// <summary>
		/// Sets the fitted range: the profile points (among the first <paramref name="count"/>) whose
		/// wavelength lies between <paramref name="start"/> and <paramref name="end"/>, in either order.
		/// </summary>
		/// <param name="count">The number of profile points the range applies to.</param>
		/// <param name="start">One end of the range.</param>
		/// <param name="end">The other end of the range.</param>
		public void SetCondition(int count, double start, double end)
		{
			this.rangeCount = count;
			this.rangeLow = Math.Min(start, end);
			this.rangeHigh = Math.Max(start, end);
		}

		/// <summary>
		/// Sets the curves and their starting values (copied).
		/// </summary>
		/// <param name="count">The number of curves used from the array.</param>
		/// <param name="peaks">The curves.</param>
		public void SetPeakPoints(int count, Curve[] peaks)
		{
			if (peaks == null)
			{
				throw new ArgumentNullException("peaks");
			}

			int n = Math.Max(0, Math.Min(count, peaks.Length));
			this.peaks = new Curve[n];
			for (int i = 0; i < n; i++)
			{
				this.peaks[i] = CurveFittingLib.Copy(peaks[i] ?? new Curve());
			}
		}

		/// <summary>
		/// Gets copies of the curves: the fitted values after a converged <see cref="Calculation"/>.
		/// </summary>
		/// <param name="count">Receives the number of curves.</param>
		/// <param name="peaks">Receives a new array of the curves.</param>
		public void GetPeakPoints(ref int count, ref Curve[] peaks)
		{
			count = this.peaks.Length;
			peaks = new Curve[count];
			for (int i = 0; i < count; i++)
			{
				peaks[i] = CurveFittingLib.Copy(this.peaks[i]);
			}
		}

		/// <summary>
		/// Fits all curves to the profile in the range by Levenberg–Marquardt. Widths stay positive
		/// and the Gaussian ratio within 0..1. The curves are updated only when the fit converges.
		/// </summary>
		/// <returns>True when the fit converged; false when it did not, or when the range holds fewer
		/// points than there are parameters, or the profile holds a value that is not a number.</returns>
		public bool Calculation()
		{
			List<int> used = new List<int>();
			int limit = Math.Min(this.rangeCount, this.wavelength.Length);
			for (int i = 0; i < limit; i++)
			{
				if (this.wavelength[i] >= this.rangeLow && this.wavelength[i] <= this.rangeHigh)
				{
					if (double.IsNaN(this.intensity[i]) || double.IsInfinity(this.intensity[i]) || double.IsNaN(this.wavelength[i]) || double.IsInfinity(this.wavelength[i]))
					{
						return false;
					}

					used.Add(i);
				}
			}

			int m = used.Count;
			double[] x = new double[m];
			double[] y = new double[m];
			double xMin = double.MaxValue;
			double xMax = double.MinValue;
			double yMax = 0;
			for (int i = 0; i < m; i++)
			{
				x[i] = this.wavelength[used[i]];
				y[i] = this.intensity[used[i]];
				xMin = Math.Min(xMin, x[i]);
				xMax = Math.Max(xMax, x[i]);
				yMax = Math.Max(yMax, Math.Abs(y[i]));
			}

			int np = 0;
			foreach (Curve c in this.peaks)
			{
				np += (c.type == Curve.Type.PseudoVoigt) ? 5 : 3;
			}

			if (np == 0 || m < np || !(xMax > xMin))
			{
				return false;
			}

			double span = xMax - xMin;
			double minWidth = span / (m - 1) * 1e-3;
			double[] p = new double[np];
			double[] typical = new double[np];
			int k = 0;
			foreach (Curve c in this.peaks)
			{
				double symmetric = CurveFittingLib.SymmetricWidth(c);
				p[k] = c.center;
				p[k + 1] = c.high;
				typical[k] = span;
				typical[k + 1] = (yMax > 0) ? yMax : 1;
				if (c.type == Curve.Type.PseudoVoigt)
				{
					p[k + 2] = (c.left_fwhm > 0) ? c.left_fwhm : ((c.fwhm > 0) ? c.fwhm : span / 10);
					p[k + 3] = (c.right_fwhm > 0) ? c.right_fwhm : ((c.fwhm > 0) ? c.fwhm : span / 10);
					p[k + 4] = Math.Max(0, Math.Min(1, c.gratio));
					typical[k + 2] = span;
					typical[k + 3] = span;
					typical[k + 4] = 1;
					k += 5;
				}
				else
				{
					p[k + 2] = (symmetric > 0) ? symmetric : span / 10;
					typical[k + 2] = span;
					k += 3;
				}
			}

			this.Constrain(p, minWidth);
			double[] result = this.Minimize(p, typical, x, y, minWidth);
			if (result == null)
			{
				return false;
			}

			k = 0;
			foreach (Curve c in this.peaks)
			{
				c.center = result[k];
				c.high = result[k + 1];
				if (c.type == Curve.Type.PseudoVoigt)
				{
					c.left_fwhm = result[k + 2];
					c.right_fwhm = result[k + 3];
					c.gratio = result[k + 4];
					k += 5;
				}
				else
				{
					c.fwhm = result[k + 2];
					k += 3;
				}
			}

			return true;
		}

		/// <summary>
		/// Evaluates one curve at the given wavelengths.
		/// </summary>
		/// <param name="index">The index of the curve, used when <paramref name="curve"/> is null.</param>
		/// <param name="curve">The curve to evaluate.</param>
		/// <param name="wavelength">The wavelengths; when null, the profile wavelengths (a new array).</param>
		/// <param name="intensity">Receives the curve intensities; a new array when null or of another length than <paramref name="wavelength"/>.</param>
		public void GetCurve(int index, Curve curve, ref double[] wavelength, ref double[] intensity)
		{
			if (curve == null)
			{
				if (index < 0 || index >= this.peaks.Length)
				{
					throw new ArgumentOutOfRangeException("index");
				}

				curve = this.peaks[index];
			}

			if (wavelength == null)
			{
				wavelength = (double[])this.wavelength.Clone();
			}

			if (intensity == null || intensity.Length != wavelength.Length)
			{
				intensity = new double[wavelength.Length];
			}

			for (int i = 0; i < wavelength.Length; i++)
			{
				intensity[i] = CurveFittingLib.Evaluate(curve, wavelength[i]);
			}
		}

		/// <summary>
		/// Gives a copy of a curve.
		/// </summary>
		private static Curve Copy(Curve c)
		{
			Curve copy = new Curve();
			copy.type = c.type;
			copy.center = c.center;
			copy.high = c.high;
			copy.fwhm = c.fwhm;
			copy.left_fwhm = c.left_fwhm;
			copy.right_fwhm = c.right_fwhm;
			copy.gratio = c.gratio;
			return copy;
		}

		/// <summary>
		/// Gives the width of a Gauss or Lorentz curve: its fwhm, or when that is not set the mean of
		/// its left and right widths.
		/// </summary>
		private static double SymmetricWidth(Curve c)
		{
			return (c.fwhm > 0) ? c.fwhm : (c.left_fwhm + c.right_fwhm) / 2;
		}

		/// <summary>
		/// Evaluates a curve at one wavelength; a curve without a positive width is zero.
		/// </summary>
		private static double Evaluate(Curve c, double x)
		{
			if (c.type == Curve.Type.PseudoVoigt)
			{
				double left = (c.left_fwhm > 0) ? c.left_fwhm : c.fwhm;
				double right = (c.right_fwhm > 0) ? c.right_fwhm : c.fwhm;
				return CurveFittingLib.Profile(c.type, x, c.center, c.high, left, right, c.gratio);
			}

			double width = CurveFittingLib.SymmetricWidth(c);
			return CurveFittingLib.Profile(c.type, x, c.center, c.high, width, width, 0);
		}

		/// <summary>
		/// The curve shapes: Gauss <c>h·exp(−4 ln2 d²)</c>, Lorentz <c>h/(1 + 4 d²)</c> and pseudo-Voigt
		/// <c>h·(g·Gauss + (1 − g)·Lorentz)</c>, with <c>d = (x − c)/w</c>, w being the left full width
		/// below the centre and the right full width above it.
		/// </summary>
		private static double Profile(Curve.Type type, double x, double center, double high, double left, double right, double gratio)
		{
			double w = (x < center) ? left : right;
			if (!(w > 0))
			{
				return 0;
			}

			double d = (x - center) / w;
			double gauss = Math.Exp(-CurveFittingLib.GaussFactor * d * d);
			double lorentz = 1.0 / (1.0 + (4.0 * d * d));
			switch (type)
			{
				case Curve.Type.Lorentz:
					return high * lorentz;
				case Curve.Type.PseudoVoigt:
					return high * ((gratio * gauss) + ((1.0 - gratio) * lorentz));
				default:
					return high * gauss;
			}
		}

		/// <summary>
		/// Evaluates the sum of all curves for a parameter vector laid out as in <see cref="Calculation"/>.
		/// </summary>
		private double Model(double[] p, double x)
		{
			double s = 0;
			int k = 0;
			foreach (Curve c in this.peaks)
			{
				if (c.type == Curve.Type.PseudoVoigt)
				{
					s += CurveFittingLib.Profile(c.type, x, p[k], p[k + 1], p[k + 2], p[k + 3], p[k + 4]);
					k += 5;
				}
				else
				{
					s += CurveFittingLib.Profile(c.type, x, p[k], p[k + 1], p[k + 2], p[k + 2], 0);
					k += 3;
				}
			}

			return s;
		}

		/// <summary>
		/// Keeps widths at or above the smallest width and the Gaussian ratio within 0..1.
		/// </summary>
		private void Constrain(double[] p, double minWidth)
		{
			int k = 0;
			foreach (Curve c in this.peaks)
			{
				p[k + 2] = Math.Max(p[k + 2], minWidth);
				if (c.type == Curve.Type.PseudoVoigt)
				{
					p[k + 3] = Math.Max(p[k + 3], minWidth);
					p[k + 4] = Math.Max(0, Math.Min(1, p[k + 4]));
					k += 5;
				}
				else
				{
					k += 3;
				}
			}
		}

		/// <summary>
		/// Gives the sum of squared residuals, or NaN when a model value is not finite.
		/// </summary>
		private double SumOfSquares(double[] p, double[] x, double[] y)
		{
			double s = 0;
			for (int i = 0; i < x.Length; i++)
			{
				double r = y[i] - this.Model(p, x[i]);
				s += r * r;
			}

			return (double.IsInfinity(s)) ? double.NaN : s;
		}

		/// <summary>
		/// Levenberg–Marquardt with Marquardt's diagonal scaling and a central-difference Jacobian.
		/// It has converged when the residual is orthogonal to every parameter's column (to 1e-8 in
		/// cosine), when an accepted step changes the sum of squares by less than 1e-12 of it, or when
		/// the remaining sum of squares is negligible (1e-14 of the data's).
		/// </summary>
		/// <returns>The fitted parameters, or null when the fit did not converge.</returns>
		private double[] Minimize(double[] start, double[] typical, double[] x, double[] y, double minWidth)
		{
			int m = x.Length;
			int np = start.Length;
			double[] p = (double[])start.Clone();
			double chi2 = this.SumOfSquares(p, x, y);
			double total = 0;
			for (int i = 0; i < m; i++)
			{
				total += y[i] * y[i];
			}

			if (double.IsNaN(chi2))
			{
				return null;
			}

			double lambda = 1e-3;
			double[,] jacobian = new double[m, np];
			for (int iteration = 0; iteration < CurveFittingLib.MaxIterations; iteration++)
			{
				if (chi2 <= 1e-14 * total)
				{
					return p;
				}

				for (int j = 0; j < np; j++)
				{
					double h = 1e-7 * (Math.Abs(p[j]) + typical[j]);
					double[] plus = (double[])p.Clone();
					double[] minus = (double[])p.Clone();
					plus[j] += h;
					minus[j] -= h;
					for (int i = 0; i < m; i++)
					{
						jacobian[i, j] = (this.Model(plus, x[i]) - this.Model(minus, x[i])) / (2 * h);
					}
				}

				double[,] jtj = new double[np, np];
				double[] jtr = new double[np];
				for (int i = 0; i < m; i++)
				{
					double r = y[i] - this.Model(p, x[i]);
					for (int a = 0; a < np; a++)
					{
						jtr[a] += jacobian[i, a] * r;
						for (int b = a; b < np; b++)
						{
							jtj[a, b] += jacobian[i, a] * jacobian[i, b];
						}
					}
				}

				for (int a = 0; a < np; a++)
				{
					for (int b = 0; b < a; b++)
					{
						jtj[a, b] = jtj[b, a];
					}
				}

				double cosine = 0;
				for (int a = 0; a < np; a++)
				{
					if (jtj[a, a] > 0)
					{
						cosine = Math.Max(cosine, Math.Abs(jtr[a]) / Math.Sqrt(jtj[a, a] * chi2));
					}
				}

				if (cosine < 1e-8)
				{
					return p;
				}

				bool accepted = false;
				while (!accepted)
				{
					double[,] damped = (double[,])jtj.Clone();
					for (int a = 0; a < np; a++)
					{
						damped[a, a] += lambda * ((jtj[a, a] > 0) ? jtj[a, a] : 1.0);
					}

					double[] delta = LinearAlgebra.Solve(damped, jtr);
					double[] trial = null;
					double trialChi2 = double.NaN;
					if (delta != null)
					{
						trial = new double[np];
						for (int a = 0; a < np; a++)
						{
							trial[a] = p[a] + delta[a];
						}

						this.Constrain(trial, minWidth);
						trialChi2 = this.SumOfSquares(trial, x, y);
					}

					if (trial != null && trialChi2 < chi2)
					{
						double improvement = (chi2 - trialChi2) / chi2;
						p = trial;
						chi2 = trialChi2;
						lambda = Math.Max(lambda / 10, 1e-12);
						accepted = true;
						if (improvement < 1e-12)
						{
							return p;
						}
					}
					else
					{
						lambda *= 10;
						if (lambda > 1e16)
						{
							// No step lowers the sum any more: a minimum only if the gradient is small.
							return (cosine < 1e-5) ? p : null;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// One curve of the fit. Widths are full widths at half maximum: <see cref="fwhm"/> for Gauss
		/// and Lorentz curves, <see cref="left_fwhm"/> (below the centre) and <see cref="right_fwhm"/>
		/// (above it) for pseudo-Voigt curves.
		/// </summary>
		public class Curve
		{
			/// <summary>The shape of the curve.</summary>
			public Type type;

			/// <summary>The centre wavelength.</summary>
			public double center;

			/// <summary>The height at the centre.</summary>
			public double high;

			/// <summary>The full width at half maximum of a Gauss or Lorentz curve.</summary>
			public double fwhm;

			/// <summary>The full width of a pseudo-Voigt curve below its centre (the width of the Gauss and Lorentz that shape that side).</summary>
			public double left_fwhm;

			/// <summary>The full width of a pseudo-Voigt curve above its centre.</summary>
			public double right_fwhm;

			/// <summary>The Gaussian ratio of a pseudo-Voigt curve, 0 (pure Lorentz) to 1 (pure Gauss).</summary>
			public double gratio;

			/// <summary>
			/// The curve shapes. <see cref="Voigt"/> is another name of <see cref="PseudoVoigt"/>;
			/// <c>ToString()</c> of either gives "PseudoVoigt".
			/// </summary>
			public enum Type
			{
				/// <summary>A Gaussian curve.</summary>
				Gauss = 0,

				/// <summary>A Lorentzian curve.</summary>
				Lorentz = 1,

				/// <summary>A pseudo-Voigt curve: a Gaussian and a Lorentzian of one width, mixed by the Gaussian ratio.</summary>
				PseudoVoigt = 2,

				/// <summary>Another name of <see cref="PseudoVoigt"/>.</summary>
				Voigt = PseudoVoigt,
			}
		}
	}
}
