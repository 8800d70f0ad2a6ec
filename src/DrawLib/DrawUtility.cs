namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// Helpers shared by the drawing classes.
	/// </summary>
	public static class DrawUtility
	{
		/// <summary>The font size, in points, used when none (or none above 0) is set.</summary>
		internal const float DefaultFontSize = 9f;

		// A value this close to a round value counts as that value, so 500.0000000001 stays 500.
		private const double Tolerance = 1e-9;

		/// <summary>
		/// Rounds the full scale of an intensity axis up to a round value, 1, 2 or 5 times a power
		/// of ten, and returns the step between the axis values that goes with it: a fifth of a
		/// full scale of 1 or 5, a quarter of a full scale of 2 (7 becomes 10 with step 2, 130
		/// becomes 200 with step 50, 0.0006 becomes 0.001 with step 0.0002; 500 stays 500 with
		/// step 100).
		/// </summary>
		/// <param name="maxValue">The full scale; on return, the rounded full scale. A value that is
		/// not above 0 (or not a finite number) becomes 1.</param>
		/// <returns>The step of the axis values.</returns>
		public static double ModifyStepValue(ref double maxValue)
		{
			if (!(maxValue > 0) || double.IsInfinity(maxValue))
			{
				maxValue = 1;
				return 0.2;
			}

			int exponent = (int)Math.Floor(Math.Log10(maxValue));
			double mantissa = maxValue / Power(exponent);
			int round;
			if (mantissa <= 1 + Tolerance)
			{
				round = 1;
			}
			else if (mantissa <= 2 + Tolerance)
			{
				round = 2;
			}
			else if (mantissa <= 5 + Tolerance)
			{
				round = 5;
			}
			else
			{
				// Log10 may fall just short of an exact power of ten (1000 gives 2.9999...), which
				// lands here with a mantissa of 10: the next decade is then the value itself.
				round = 1;
				exponent++;
			}

			maxValue = Scaled(round, exponent);
			if (round == 1)
			{
				return Scaled(2, exponent - 1);
			}

			if (round == 2)
			{
				return Scaled(5, exponent - 1);
			}

			return Scaled(1, exponent);
		}

		/// <summary>
		/// Returns the smallest step of 1, 2 or 5 times a power of ten that divides a range into no
		/// more than the given number of parts.
		/// </summary>
		/// <param name="range">The range, above 0.</param>
		/// <param name="maxParts">The most parts wanted, at least 1.</param>
		/// <returns>The step, or 0 when the range is not above 0.</returns>
		internal static double RoundStep(double range, int maxParts)
		{
			if (!(range > 0) || double.IsInfinity(range))
			{
				return 0;
			}

			double least = range / Math.Max(1, maxParts);
			int exponent = (int)Math.Floor(Math.Log10(least));
			foreach (int round in new int[] { 1, 2, 5, 10 })
			{
				double step = Scaled(round, exponent);
				if (step >= least * (1 - Tolerance))
				{
					return step;
				}
			}

			return Scaled(1, exponent + 1);
		}

		/// <summary>
		/// Lists the multiples of a step between two values.
		/// </summary>
		/// <param name="low">The lower value.</param>
		/// <param name="high">The upper value.</param>
		/// <param name="step">The step, above 0.</param>
		/// <returns>The multiples, rising.</returns>
		internal static List<double> Ticks(double low, double high, double step)
		{
			List<double> ticks = new List<double>();
			double first = Math.Ceiling(low / step - Tolerance);
			double last = Math.Floor(high / step + Tolerance);
			for (double k = first; k <= last && ticks.Count < 1000; k++)
			{
				// k times the step (not a running sum) keeps 0.1 * 3 from drifting.
				ticks.Add(k * step);
			}

			return ticks;
		}

		/// <summary>
		/// Writes an axis value with as many decimals as its step needs (2.5 on a step of 0.5 gives
		/// "2.5", 300 on a step of 100 gives "300").
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="step">The step of the axis values.</param>
		/// <returns>The text.</returns>
		internal static string FormatValue(double value, double step)
		{
			int decimals = 0;
			if (step > 0 && !double.IsInfinity(step))
			{
				decimals = Math.Max(0, -(int)Math.Floor(Math.Log10(step) + Tolerance));
			}

			// A value within a thousandth of a step of zero is written 0, not -0 or 1E-17.
			if (Math.Abs(value) < step * 1e-3)
			{
				value = 0;
			}

			return value.ToString("F" + Math.Min(decimals, 15).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Makes a font, falling back to <see cref="Constants.DEFAULTFONT"/> and 9 points.
		/// </summary>
		/// <param name="name">The family name, or empty.</param>
		/// <param name="size">The size in points, or 0 or less.</param>
		/// <returns>The font; the caller disposes it.</returns>
		internal static Font CreateFont(string name, float size)
		{
			return new Font(string.IsNullOrEmpty(name) ? Constants.DEFAULTFONT : name, size > 0 ? size : DefaultFontSize);
		}

		/// <summary>
		/// Makes a pen of a colour and line style, with round joins so that a curve does not stand
		/// above its points.
		/// </summary>
		/// <param name="color">The colour.</param>
		/// <param name="style">The line style.</param>
		/// <returns>The pen; the caller disposes it.</returns>
		internal static Pen CreatePen(Color color, LineStyle style)
		{
			Pen pen = new Pen(color, 1f);
			pen.LineJoin = LineJoin.Round;
			switch (style)
			{
				case LineStyle.Dash:
					pen.DashStyle = DashStyle.Dash;
					break;
				case LineStyle.Dot:
					pen.DashStyle = DashStyle.Dot;
					break;
				default:
					pen.DashStyle = DashStyle.Solid;
					break;
			}

			return pen;
		}

		/// <summary>
		/// Says whether a drawing direction puts the upper limit at the left edge.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <returns>True for the reversed direction.</returns>
		internal static bool IsReversed(DrawDirection direction)
		{
			return direction == DrawDirection.INV_HORIZONTAL;
		}

		/// <summary>
		/// Maps a value between two limits onto a pixel range along the X axis.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="min">The lower limit.</param>
		/// <param name="max">The upper limit.</param>
		/// <param name="left">The pixel of the left edge.</param>
		/// <param name="width">The width in pixels.</param>
		/// <param name="direction">The direction: normal puts <paramref name="min"/> at the left edge.</param>
		/// <returns>The pixel, or NaN when the limits are equal.</returns>
		internal static double MapX(double value, double min, double max, double left, double width, DrawDirection direction)
		{
			double span = max - min;
			if (span == 0 || double.IsNaN(span))
			{
				return double.NaN;
			}

			double fraction = (value - min) / span;
			if (IsReversed(direction))
			{
				fraction = 1 - fraction;
			}

			return left + fraction * width;
		}

		/// <summary>
		/// Maps a value between two limits onto a pixel range along the Y axis, the lower limit at
		/// the bottom edge.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="min">The lower limit.</param>
		/// <param name="max">The upper limit.</param>
		/// <param name="top">The pixel of the top edge.</param>
		/// <param name="height">The height in pixels.</param>
		/// <returns>The pixel, or NaN when the limits are equal.</returns>
		internal static double MapY(double value, double min, double max, double top, double height)
		{
			double span = max - min;
			if (span == 0 || double.IsNaN(span))
			{
				return double.NaN;
			}

			return top + height - (value - min) / span * height;
		}

		private static double Power(int exponent)
		{
			return Math.Pow(10, exponent);
		}

		// Dividing by 10^n for negative exponents gives the double nearest to the decimal value
		// (5 / 10000 is 0.0005), where multiplying by 10^-n would not.
		private static double Scaled(double mantissa, int exponent)
		{
			return exponent >= 0 ? mantissa * Power(exponent) : mantissa / Power(-exponent);
		}
	}
}
