namespace Calvetix.XB.Epma.MathLib
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Waveform synthesis (peak composition): an unknown profile is expressed as a constant plus a
	/// linear combination of standard profiles, <c>unknown ≈ c0 + c1·s1 + … + cn·sn</c>, by least
	/// squares over the unknown's wavelength grid. The standards are resampled onto that grid by
	/// <see cref="DataCalcLib.ProfileResamplingType.Step2"/>, as for the synthesis that is drawn and saved.
	/// </summary>
	public class WavySynthesisLib
	{
		/// <summary>The standard profiles by their number, each as wavelengths and intensities.</summary>
		private readonly SortedDictionary<int, double[][]> standards = new SortedDictionary<int, double[][]>();

		/// <summary>The unknown profile's wavelengths.</summary>
		private double[] unknownWavelength;

		/// <summary>The unknown profile's intensities.</summary>
		private double[] unknownIntensity;

		/// <summary>The standards resampled onto the unknown's grid, in the order of their numbers.</summary>
		private double[][] resampled;

		/// <summary>The coefficients of the last calculation, constant first; null when there are none.</summary>
		private double[] coefficients;

		/// <summary>
		/// Sets (or replaces) a standard profile. Coefficients follow the standards in the order of
		/// their numbers.
		/// </summary>
		/// <param name="index">The number of the standard, 1 for the first.</param>
		/// <param name="count">The number of points used from the arrays.</param>
		/// <param name="wavelength">The wavelengths.</param>
		/// <param name="intensity">The intensities.</param>
		public void SetStandardProfile(int index, int count, double[] wavelength, double[] intensity)
		{
			this.standards[index] = WavySynthesisLib.Take(count, wavelength, intensity);
			this.coefficients = null;
			this.resampled = null;
		}

		/// <summary>
		/// Sets the unknown profile, whose grid the synthesis uses.
		/// </summary>
		/// <param name="count">The number of points used from the arrays.</param>
		/// <param name="wavelength">The wavelengths.</param>
		/// <param name="intensity">The intensities.</param>
		public void SetUnknownProfile(int count, double[] wavelength, double[] intensity)
		{
			double[][] profile = WavySynthesisLib.Take(count, wavelength, intensity);
			this.unknownWavelength = profile[0];
			this.unknownIntensity = profile[1];
			this.coefficients = null;
			this.resampled = null;
		}

		/// <summary>
		/// Computes the coefficients. Without an unknown profile, with fewer unknown points than
		/// coefficients, or with standards that are not independent (of each other and of a constant)
		/// there are none afterwards.
		/// </summary>
		public void Calculation()
		{
			this.coefficients = null;
			this.resampled = null;
			if (this.unknownWavelength == null || this.unknownWavelength.Length == 0)
			{
				return;
			}

			int m = this.unknownWavelength.Length;
			double[][] columns = new double[this.standards.Count][];
			int s = 0;
			foreach (double[][] standard in this.standards.Values)
			{
				if (standard[0].Length == 0)
				{
					return;
				}

				double[] outWavelength = null;
				double[] outIntensity = null;
				DataCalcLib.Resampling(DataCalcLib.ProfileResamplingType.Step2, this.unknownWavelength, standard[0], standard[1], ref outWavelength, ref outIntensity);
				columns[s++] = outIntensity;
			}

			double[,] design = new double[m, columns.Length + 1];
			for (int i = 0; i < m; i++)
			{
				design[i, 0] = 1;
				for (int j = 0; j < columns.Length; j++)
				{
					design[i, j + 1] = columns[j][i];
				}
			}

			this.coefficients = LinearAlgebra.Fit(design, this.unknownIntensity);
			if (this.coefficients != null)
			{
				this.resampled = columns;
			}
		}

		/// <summary>
		/// Gets the coefficients of the last calculation, the constant first and then one per standard.
		/// </summary>
		/// <param name="coef">Receives a new array of the coefficients; unchanged when there are none.</param>
		/// <returns>True when coefficients are available.</returns>
		public bool GetCoefficient(ref double[] coef)
		{
			if (this.coefficients == null)
			{
				return false;
			}

			coef = (double[])this.coefficients.Clone();
			return true;
		}

		/// <summary>
		/// Builds the synthesised profile <c>coef[0] + Σ coef[k]·standard_k</c> on the unknown's grid.
		/// </summary>
		/// <param name="coef">Receives the coefficients of the last calculation, constant first, when it
		/// has their length (callers ask for the profile right after <see cref="Calculation"/>).</param>
		/// <param name="wavelength">Receives a new array of the unknown's wavelengths; null when no coefficients are available.</param>
		/// <param name="intensity">Receives a new array of the synthesised intensities; null when no coefficients are available.</param>
		public void GetResultProfile(double[] coef, ref double[] wavelength, ref double[] intensity)
		{
			if (this.resampled == null || this.coefficients == null)
			{
				wavelength = null;
				intensity = null;
				return;
			}

			double[] c = this.coefficients;
			if (coef != null && coef.Length == c.Length)
			{
				c.CopyTo(coef, 0);
			}

			int m = this.unknownWavelength.Length;
			wavelength = (double[])this.unknownWavelength.Clone();
			intensity = new double[m];
			for (int i = 0; i < m; i++)
			{
				double v = c[0];
				for (int j = 0; j < this.resampled.Length; j++)
				{
					v += c[j + 1] * this.resampled[j][i];
				}

				intensity[i] = v;
			}
		}

		/// <summary>
		/// Copies the first <paramref name="count"/> points of a profile into {wavelengths, intensities}.
		/// </summary>
		private static double[][] Take(int count, double[] wavelength, double[] intensity)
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
			double[] w = new double[n];
			double[] y = new double[n];
			Array.Copy(wavelength, w, n);
			Array.Copy(intensity, y, n);
			return new double[][] { w, y };
		}
	}
}
