namespace Calvetix.XB.Epma.MathLib
{
	using System;

	/// <summary>
	/// The small dense solvers that the fitting and filtering classes of this namespace share:
	/// a square solve by Gaussian elimination and a least-squares fit by Householder QR.
	/// </summary>
	internal static class LinearAlgebra
	{
		/// <summary>Relative size under which a pivot or a diagonal element counts as zero.</summary>
		private const double Tolerance = 1e-13;

		/// <summary>
		/// Solves <c>a · x = b</c> for a square matrix by Gaussian elimination with partial pivoting.
		/// Neither argument is changed.
		/// </summary>
		/// <param name="a">The square matrix.</param>
		/// <param name="b">The right-hand side.</param>
		/// <returns>The solution, or null when the matrix is singular.</returns>
		internal static double[] Solve(double[,] a, double[] b)
		{
			int n = b.Length;
			double[,] m = (double[,])a.Clone();
			double[] x = (double[])b.Clone();

			double scale = 0;
			for (int r = 0; r < n; r++)
			{
				for (int c = 0; c < n; c++)
				{
					scale = Math.Max(scale, Math.Abs(m[r, c]));
				}
			}

			if (scale == 0 || double.IsNaN(scale) || double.IsInfinity(scale))
			{
				return null;
			}

			for (int col = 0; col < n; col++)
			{
				int pivot = col;
				for (int r = col + 1; r < n; r++)
				{
					if (Math.Abs(m[r, col]) > Math.Abs(m[pivot, col]))
					{
						pivot = r;
					}
				}

				if (Math.Abs(m[pivot, col]) <= scale * Tolerance)
				{
					return null;
				}

				if (pivot != col)
				{
					for (int c = col; c < n; c++)
					{
						double t = m[col, c];
						m[col, c] = m[pivot, c];
						m[pivot, c] = t;
					}

					double tb = x[col];
					x[col] = x[pivot];
					x[pivot] = tb;
				}

				for (int r = col + 1; r < n; r++)
				{
					double f = m[r, col] / m[col, col];
					if (f == 0)
					{
						continue;
					}

					for (int c = col; c < n; c++)
					{
						m[r, c] -= f * m[col, c];
					}

					x[r] -= f * x[col];
				}
			}

			for (int r = n - 1; r >= 0; r--)
			{
				double s = x[r];
				for (int c = r + 1; c < n; c++)
				{
					s -= m[r, c] * x[c];
				}

				x[r] = s / m[r, r];
			}

			return x;
		}

		/// <summary>
		/// Finds the coefficients <c>c</c> that minimise <c>|design · c − y|²</c>, by Householder QR
		/// (better conditioned than the normal equations). Neither argument is changed.
		/// </summary>
		/// <param name="design">The design matrix, one row per observation and one column per coefficient.</param>
		/// <param name="y">The observations.</param>
		/// <returns>The coefficients, or null when there are fewer rows than columns or the columns are dependent.</returns>
		internal static double[] Fit(double[,] design, double[] y)
		{
			int rows = design.GetLength(0);
			int cols = design.GetLength(1);
			if (rows < cols || cols == 0)
			{
				return null;
			}

			double[,] a = (double[,])design.Clone();
			double[] b = (double[])y.Clone();
			double[] diagonal = new double[cols];

			double largest = 0;
			for (int k = 0; k < cols; k++)
			{
				double s = 0;
				for (int i = 0; i < rows; i++)
				{
					s += a[i, k] * a[i, k];
				}

				largest = Math.Max(largest, Math.Sqrt(s));
			}

			if (largest == 0 || double.IsNaN(largest) || double.IsInfinity(largest))
			{
				return null;
			}

			for (int k = 0; k < cols; k++)
			{
				double norm = 0;
				for (int i = k; i < rows; i++)
				{
					norm += a[i, k] * a[i, k];
				}

				norm = Math.Sqrt(norm);
				if (norm <= largest * Tolerance)
				{
					return null;
				}

				// The reflector maps column k onto alpha·e_k; the sign avoids cancellation.
				double alpha = (a[k, k] > 0) ? -norm : norm;
				a[k, k] -= alpha;

				double vv = 0;
				for (int i = k; i < rows; i++)
				{
					vv += a[i, k] * a[i, k];
				}

				for (int j = k + 1; j < cols; j++)
				{
					double s = 0;
					for (int i = k; i < rows; i++)
					{
						s += a[i, k] * a[i, j];
					}

					double f = 2 * s / vv;
					for (int i = k; i < rows; i++)
					{
						a[i, j] -= f * a[i, k];
					}
				}

				double sb = 0;
				for (int i = k; i < rows; i++)
				{
					sb += a[i, k] * b[i];
				}

				double fb = 2 * sb / vv;
				for (int i = k; i < rows; i++)
				{
					b[i] -= fb * a[i, k];
				}

				diagonal[k] = alpha;
			}

			double[] c = new double[cols];
			for (int k = cols - 1; k >= 0; k--)
			{
				double s = b[k];
				for (int j = k + 1; j < cols; j++)
				{
					s -= a[k, j] * c[j];
				}

				c[k] = s / diagonal[k];
			}

			return c;
		}
	}
}
