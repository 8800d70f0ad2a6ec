namespace Calvetix.XB.Epma.MathLib
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	/// <summary>
	/// A least-squares polynomial through a set of points, evaluated at any x. A first-degree curve
	/// through two points is the straight line joining them.
	/// </summary>
	public class ApproxCurve
	{
		/// <summary>The coefficients in powers of the scaled variable, lowest first.</summary>
		private readonly double[] coefficients;

		/// <summary>The x the variable is centred on.</summary>
		private readonly double center;

		/// <summary>The half spread of x the variable is divided by.</summary>
		private readonly double scale;

		/// <summary>
		/// Fits the polynomial. The degree is lowered when there are too few distinct x values for it
		/// (so two points at one x give their mean as a constant); no points give the zero curve.
		/// </summary>
		/// <param name="degree">The polynomial degree (0 or more).</param>
		/// <param name="points">The points.</param>
		public ApproxCurve(int degree, PointF[] points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}

			this.coefficients = new double[0];
			this.center = 0;
			this.scale = 1;
			if (points.Length == 0)
			{
				return;
			}

			HashSet<float> distinct = new HashSet<float>();
			double min = double.MaxValue;
			double max = double.MinValue;
			foreach (PointF p in points)
			{
				distinct.Add(p.X);
				min = Math.Min(min, p.X);
				max = Math.Max(max, p.X);
			}

			this.center = (min + max) / 2;
			this.scale = (max > min) ? (max - min) / 2 : 1;

			double[] y = new double[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				y[i] = points[i].Y;
			}

			for (int used = Math.Min(Math.Max(degree, 0), distinct.Count - 1); used >= 0; used--)
			{
				double[,] design = new double[points.Length, used + 1];
				for (int i = 0; i < points.Length; i++)
				{
					double u = (points[i].X - this.center) / this.scale;
					double power = 1;
					for (int j = 0; j <= used; j++)
					{
						design[i, j] = power;
						power *= u;
					}
				}

				double[] fitted = LinearAlgebra.Fit(design, y);
				if (fitted != null)
				{
					this.coefficients = fitted;
					return;
				}
			}
		}

		/// <summary>
		/// Evaluates the polynomial at each x.
		/// </summary>
		/// <param name="x">The x values.</param>
		/// <returns>A new array with the curve value at each x.</returns>
		public double[] GetCurve(double[] x)
		{
			if (x == null)
			{
				throw new ArgumentNullException("x");
			}

			double[] result = new double[x.Length];
			for (int i = 0; i < x.Length; i++)
			{
				double u = (x[i] - this.center) / this.scale;
				double s = 0;
				for (int j = this.coefficients.Length - 1; j >= 0; j--)
				{
					s = (s * u) + this.coefficients[j];
				}

				result[i] = s;
			}

			return result;
		}
	}
}
