/*
 * Checks the MathLib numeric routines against inputs with answers that can be worked out by hand:
 * noisy, polynomial and Gaussian series built by Make and G. WaveformLib, PeakAnalysis,
 * ApproxCurve and LinearCorrection are called as one-shot functions. CurveFittingLib,
 * WavySynthesisLib and DataCalcLib are driven as stateful objects: data and conditions are set
 * first, then Calculation or StartCalculation runs, and results are read back through ref
 * parameters. Some tests end with a NaN, an out-of-range condition or a zero divisor to check the
 * failure result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Calvetix.XB.Epma.MathLib;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    public class MathLibTests
    {
        /// <summary>
        /// Gaussian of height h centred at c whose full width at half maximum is fwhm. At x = c ±
        /// fwhm / 2 the exponent is -4 ln2 / 4 = -ln2, so the value is exactly h / 2; for example
        /// G(126, 120, 1000, 12) = 500.
        /// </summary>
        private static double G(double x, double c, double h, double fwhm)
        {
            return h * Math.Exp(-4 * Math.Log(2) * (x - c) * (x - c) / (fwhm * fwhm));
        }

        /// <summary>
        /// Returns f(0), f(1), ..., f(n - 1) as an array, and an empty array when n is 0.
        /// </summary>
        private static double[] Make(int n, Func<int, double> f)
        {
            return Enumerable.Range(0, n).Select(f).ToArray();
        }

        [Fact]
        public void SmoothingKeepsLengthAndInputFlattensNoiseAndKeepsPolynomials()
        {
            // The fixed seed gives the same noise, uniform in [90, 110), on every run, so the
            // variance threshold below is reproducible.
            Random random = new Random(7);
            double[] noisy = Make(200, i => 100 + (random.NextDouble() * 20) - 10);
            // The clone is compared after each smoothing to show that the input array is left
            // unchanged.
            double[] copy = (double[])noisy.Clone();
            foreach (int degree in new[] { 0, 3 })
            {
                double[] s = WaveformLib.Smoothing(degree, 7, 2, noisy);
                Assert.Equal(noisy.Length, s.Length);
                Assert.NotSame(noisy, s);
                Assert.Equal(copy, noisy);
                // For both the moving average (degree 0) and the degree-3 filter, the summed
                // squared deviation from the true level 100 must fall below 40 % of that of the
                // noise.
                Assert.True(s.Sum(v => (v - 100) * (v - 100)) < 0.4 * noisy.Sum(v => (v - 100) * (v - 100)));
            }

            // Ends included: SG of degree 2 keeps a parabola, the moving average keeps a line.
            double[] parabola = Make(30, i => (0.5 * i * i) - (3 * i) + 2);
            // A degree-2 filter fits a parabola exactly in every window, so with 9 points the
            // output must match to 6 decimals at all 30 samples, including the four at each end.
            double[] sg = WaveformLib.Smoothing(2, 9, 3, parabola);
            double[] line = Make(30, i => (4 * i) + 1);
            double[] ma = WaveformLib.Smoothing(0, 9, 3, line);
            for (int i = 0; i < 30; i++)
            {
                Assert.Equal(parabola[i], sg[i], 6);
                Assert.Equal(line[i], ma[i], 6);
            }
        }

        [Fact]
        public void SecondDerivationOfParabolaIsConstantEverywhere()
        {
            // 3i² + 2i + 1 has a second difference of 6 per index step, so every output must be 6.
            double[] y = Make(25, i => (3.0 * i * i) + (2 * i) + 1);
            // With 19 points, 9 samples at each end lie closer than half a window to an edge, and
            // they must still give 6.
            foreach (int points in new[] { 7, 19 })
            {
                double[] d2 = WaveformLib.SecondDerivation(3, points, y);
                Assert.Equal(25, d2.Length);
                Assert.All(d2, v => Assert.Equal(6.0, v, 6));
            }
        }

        [Fact]
        public void PeakSearchFindsGaussiansWithHalfWidthAndBackgroundInsideArray()
        {
            const int n = 400;
            // Four Gaussians on the sloping background 50 + 0.05 i: large ones at 120, 300 and
            // 393, and a 30-high one at 210. The one at 393 lies 6 samples from index 399, so its
            // right half-height point at 398 still fits in the array.
            double[] y = Make(n, i => 50 + (0.05 * i) + G(i, 120, 1000, 12) + G(i, 300, 400, 16) + G(i, 210, 30, 12) + G(i, 393, 500, 10));
            // Sensitivity 0.1 leaves out the small peak at 210. The same array is passed for both
            // series.
            List<WaveformLib.PeakSearchData1600> peaks = WaveformLib.PeakSearch(19, 0.1, 40, y, y);
            Assert.Equal(new[] { 120, 300, 393 }, peaks.Select(p => p.PeakPos).ToArray());
            foreach (WaveformLib.PeakSearchData1600 p in peaks)
            {
                // Each peak's markers must nest inside the array: background-plus left of the left
                // half-width point, the half-width points on either side of the peak, and
                // background-minus at or right of the right half-width point.
                Assert.InRange(p.BGPlusPos, 0, p.HWLPos - 1);
                Assert.InRange(p.HWLPos, 0, p.PeakPos - 1);
                Assert.InRange(p.HWRPos, p.PeakPos + 1, n - 1);
                Assert.InRange(p.BGMinusPos, p.HWRPos, n - 1);
            }

            WaveformLib.PeakSearchData1600 first = peaks[0];
            // With fwhm 12 the half-height points are 120 ± 6 = 114 and 126; the ranges allow one
            // sample either way.
            Assert.InRange(first.HWLPos, 113, 115);
            Assert.InRange(first.HWRPos, 125, 127);
            // The background under the first peak is 50 + 0.05 × 120 = 56.
            Assert.InRange(first.dBgInt, 55.0, 57.5);
            // The second peak has fwhm 16, so its half-width points are about 16 samples apart.
            Assert.InRange(peaks[1].HWRPos - peaks[1].HWLPos, 15, 17);

            // A lower sensitivity also finds the small peak.
            Assert.Contains(210, WaveformLib.PeakSearch(19, 0.005, 40, y, y).Select(p => p.PeakPos));
        }

        [Fact]
        public void PeakAnalysisFindsFractionalCrossingsAndBackground()
        {
            // A 500-high Gaussian with fwhm 20 at the fractional centre 100.3, on a constant 10.
            // Its Gaussian part is 250 at 100.3 ± 10 = 90.3 and 110.3.
            double[] y = Make(201, i => 10 + G(i, 100.3, 500, 20));
            double left = 0, right = 0;
            // The crossings come back as fractional positions, so they match 90.3 and 110.3 to one
            // decimal instead of snapping to samples 90 and 110.
            PeakAnalysis.SearchCharacteristicWL(y, 0, 200, 100, 0.5, 0, 200, ref left, ref right);
            Assert.Equal(90.3, left, 1);
            Assert.Equal(110.3, right, 1);

            int bgm = 0, bgp = 0;
            double wl = 0, bgMinus = 0, bgPlus = 0;
            // This overload also returns the fractional peak position 100.3, and background points
            // more than 40 samples away, where bgPlus rounds to the constant 10.
            PeakAnalysis.SearchCharacteristicWL(true, y, 20, 180, 100, 0.5, ref bgm, ref bgp, ref wl, ref bgMinus, ref bgPlus);
            Assert.Equal(100.3, wl, 1);
            Assert.True(bgp < 60 && bgm > 140);
            Assert.Equal(10, bgPlus, 3);

            double x1 = 0, x2 = 0;
            // Given the background 10 and the fraction 0.5, SearchHeight returns true with the
            // same two crossings.
            Assert.True(PeakAnalysis.SearchHeight(y, 0, 200, 100, 0, 200, 10, 0.5, ref x1, ref x2));
            Assert.Equal(90.3, x1, 1);
            Assert.Equal(110.3, x2, 1);
            // When the fifth argument is raised from 0 to 95, past the left crossing at 90.3, it
            // returns false.
            Assert.False(PeakAnalysis.SearchHeight(y, 0, 200, 100, 95, 200, 10, 0.5, ref x1, ref x2));
        }

        [Fact]
        public void ApproxCurveReproducesPolynomialAndLine()
        {
            // Eleven points of y = 2 - 3x + 0.5x² at x = 10..20, so a degree-2 fit reproduces the
            // polynomial.
            PointF[] pts = Make(11, i => i).Select(i => new PointF((float)(10 + i), (float)(2 - (3 * (10 + i)) + (0.5 * (10 + i) * (10 + i))))).ToArray();
            // The checks fall on the first point (2 - 30 + 50 = 22), between points (2 - 46.5 +
            // 120.125 = 75.625) and beyond the last point (2 - 75 + 312.5 = 239.5).
            double[] y = new ApproxCurve(2, pts).GetCurve(new[] { 10.0, 15.5, 25.0 });
            Assert.Equal(22.0, y[0], 3);
            Assert.Equal(75.625, y[1], 3);
            Assert.Equal(239.5, y[2], 3);

            // The line through (1, 3) and (3, 7) is y = 2x + 1, which gives 5 at x = 2 and 11 at x
            // = 5.
            double[] line = new ApproxCurve(1, new[] { new PointF(1, 3), new PointF(3, 7) }).GetCurve(new[] { 2.0, 5.0 });
            Assert.Equal(5.0, line[0], 5);
            Assert.Equal(11.0, line[1], 5);
        }

        [Fact]
        public void LinearCorrectionScalesCountsToTheSetCurrent()
        {
            // Counts proportional to a current drifting 1.0 -> 2.0 become those of 1.0.
            double[] data = Make(11, i => 100 * (1.0 + (i / 10.0)));
            // Correct changes the array in place. Point 5 was counted at current 1.5, and 150 ×
            // 1.0 / 1.5 = 100.
            LinearCorrection.Correct(1.0, 1.0, 2.0, data);
            Assert.All(data, v => Assert.Equal(100.0, v, 9));
        }

        [Fact]
        public void CurveFittingRecoversParametersAndFailsOnBadData()
        {
            // The wavelength axis runs downward from 2.4 to 2.0 in steps of 0.002.
            double[] wl = Make(201, i => 2.4 - (i * 0.002));
            double[] y = wl.Select(x => G(x, 2.18, 1000, 0.02) + G(x, 2.22, 600, 0.03)).ToArray();
            CurveFittingLib cfl = new CurveFittingLib();
            cfl.SetProfileData(wl.Length, wl, y);
            cfl.SetCondition(wl.Length, 2.4, 2.0);
            CurveFittingLib.Curve[] peaks =
            {
                new CurveFittingLib.Curve { type = CurveFittingLib.Curve.Type.Gauss, center = 2.175, high = 800, fwhm = 0.025 },
                new CurveFittingLib.Curve { type = CurveFittingLib.Curve.Type.Gauss, center = 2.228, high = 500, fwhm = 0.025 },
            };
            // The starting guesses are off in centre, height and width, and Calculation must move
            // them to the true values.
            cfl.SetPeakPoints(2, peaks);
            Assert.True(cfl.Calculation());
            int count = 0;
            cfl.GetPeakPoints(ref count, ref peaks);
            Assert.Equal(2, count);
            Assert.Equal(2.18, peaks[0].center, 6);
            Assert.Equal(1000, peaks[0].high, 3);
            Assert.Equal(0.03, peaks[1].fwhm, 6);
            double[] at = { 2.18 }, v = null;
            // GetCurve evaluates one curve at the given positions; at the fitted centre it gives
            // the full height 1000.
            cfl.GetCurve(0, peaks[0], ref at, ref v);
            Assert.Equal(1000, v[0], 3);

            // Asymmetric pseudo-Voigt; Voigt is the same value and prints as PseudoVoigt.
            Assert.Equal(CurveFittingLib.Curve.Type.PseudoVoigt, CurveFittingLib.Curve.Type.Voigt);
            Assert.Equal("PseudoVoigt", CurveFittingLib.Curve.Type.Voigt.ToString());
            // Each side has its own width. Half height lies fwhm / 2 from the centre, at 2.2 -
            // 0.01 = 2.19 on the left and 2.2 + 0.0175 = 2.2175 on the right, where the value must
            // be 300 / 2 = 150.
            CurveFittingLib.Curve truth = new CurveFittingLib.Curve { type = CurveFittingLib.Curve.Type.Voigt, center = 2.2, high = 300, left_fwhm = 0.02, right_fwhm = 0.035, gratio = 0.3 };
            double[] pv = null;
            cfl.GetCurve(0, truth, ref wl, ref pv);
            double[] halfAt = { 2.19, 2.2175 }, hv = null;
            cfl.GetCurve(0, truth, ref halfAt, ref hv);
            Assert.Equal(new[] { 150.0, 150.0 }, hv.Select(h => Math.Round(h, 6)).ToArray());
            cfl.SetProfileData(wl.Length, wl, pv);
            // The start is symmetric, with equal widths and gratio 0.5, so the fit itself must
            // find both widths and the ratio 0.3.
            cfl.SetPeakPoints(1, new[] { new CurveFittingLib.Curve { type = CurveFittingLib.Curve.Type.PseudoVoigt, center = 2.205, high = 250, left_fwhm = 0.025, right_fwhm = 0.025, gratio = 0.5 } });
            Assert.True(cfl.Calculation());
            cfl.GetPeakPoints(ref count, ref peaks);
            Assert.Equal(0.02, peaks[0].left_fwhm, 6);
            Assert.Equal(0.035, peaks[0].right_fwhm, 6);
            Assert.Equal(0.3, peaks[0].gratio, 5);

            // A single NaN point makes Calculation return false.
            pv[100] = double.NaN;
            cfl.SetProfileData(wl.Length, wl, pv);
            Assert.False(cfl.Calculation());
            // The profile still holds the NaN when the range moves to 3.0–3.1, outside the 2.0–2.4
            // data, and Calculation stays false.
            cfl.SetCondition(wl.Length, 3.0, 3.1);
            Assert.False(cfl.Calculation());
        }

        [Fact]
        public void WavySynthesisRecoversCoefficientsOnTheUnknownGrid()
        {
            double[] stdWl = Make(151, i => 2.0 + (i * 0.004));
            double[] s1 = stdWl.Select(x => G(x, 2.15, 200, 0.02)).ToArray();
            double[] s2 = stdWl.Select(x => G(x, 2.25, 100, 0.03)).ToArray();
            double[] wl = Make(101, i => 2.4 - (i * 0.004));
            // The unknown is 5 + 0.5·s1 + 2·s2 on a descending grid, so the coefficients are the
            // constant 5 first, then 0.5 and 2 in standard-index order.
            double[] unknown = wl.Select(x => 5 + (0.5 * G(x, 2.15, 200, 0.02)) + (2 * G(x, 2.25, 100, 0.03))).ToArray();
            WavySynthesisLib lib = new WavySynthesisLib();
            lib.SetStandardProfile(1, stdWl.Length, stdWl, s1);
            lib.SetStandardProfile(2, stdWl.Length, stdWl, s2);
            lib.SetUnknownProfile(wl.Length, wl, unknown);
            lib.Calculation();
            double[] coef = null, rw = null, ri = null;
            Assert.True(lib.GetCoefficient(ref coef));
            Assert.Equal(new[] { 5.0, 0.5, 2.0 }, coef.Select(c => Math.Round(c, 6)).ToArray());
            // The result profile comes back on the unknown's own wavelengths and matches the
            // unknown to 6 decimals.
            lib.GetResultProfile(null, ref rw, ref ri);
            Assert.Equal(wl, rw);
            for (int i = 0; i < wl.Length; i++)
            {
                Assert.Equal(0, ri[i] - unknown[i], 6);
            }
        }

        [Fact]
        public void DataCalcEvaluatesExpressionsResamplesAndReportsDivisionByZero()
        {
            using (DataCalcLib calc = new DataCalcLib(DataCalcLib.DataType.Spectrum))
            {
                // Accepted: a lower-case p, unary minus, exponent notation and a bracketed term.
                Assert.True(calc.SetExpression("-p1*1.5e1 + (P5)"));
                // Rejected: empty text, a dangling operator, an unclosed bracket, P6 and P0, two
                // operands with no operator, and a malformed number.
                foreach (string bad in new[] { "", "P1 +", "(P1", "P6", "P0", "P1 P2", "2..3" })
                {
                    Assert.False(calc.SetExpression(bad), bad);
                }

                // P2 = 10·x is linear, so its values resampled at P1's wavelengths are exact.
                double[] wl1 = { 2.4, 2.3, 2.2, 2.1, 2.0 };
                double[] p1 = { 1, 2, 3, 4, 5 };
                double[] wl2 = Make(61, i => 1.9 + (i * 0.01));
                double[] p2 = wl2.Select(x => 10 * x).ToArray();
                calc.SetDataNumber(5);
                // With data 1 as the base, the result takes P1's five wavelengths.
                calc.SetBaseData(1);
                calc.SetData(1, 5, wl1, p1);
                calc.SetData(2, wl2.Length, wl2, p2);
                Assert.True(calc.SetExpression("(P1 + p2) * 2 - P1 / 4"));
                calc.StartCalculation();
                int count = 0;
                double[] rw = null, ri = null;
                // The result is false when no division by zero occurred. At 2.4 the value is (1 +
                // 24) × 2 - 1 / 4 = 49.75.
                Assert.False(calc.GetResultData(ref count, ref rw, ref ri));
                Assert.Equal(5, count);
                Assert.Equal(wl1, rw);
                for (int i = 0; i < 5; i++)
                {
                    Assert.Equal(((p1[i] + (10 * wl1[i])) * 2) - (p1[i] / 4), ri[i], 9);
                }

                // The zero at P2's third point makes P1 / P2 divide by zero, so GetResultData
                // returns true.
                calc.SetData(2, 5, wl1, new double[] { 1, 1, 0, 1, 1 });
                Assert.True(calc.SetExpression("P1 / P2"));
                calc.StartCalculation();
                Assert.True(calc.GetResultData(ref count, ref rw, ref ri));
            }

            double[] ow = null, oi = null;
            double[] table = { 2.35, 2.25, 2.05 };
            // Linear interpolation of y = 10x at the table positions gives 23.5, 22.5 and 20.5,
            // and the output positions are the table itself.
            DataCalcLib.Resampling(DataCalcLib.ProfileResamplingType.x_value_table, table, new[] { 2.0, 2.2, 2.4 }, new[] { 20.0, 22.0, 24.0 }, ref ow, ref oi);
            Assert.Equal(table, ow);
            Assert.Equal(new[] { 23.5, 22.5, 20.5 }, oi.Select(v => Math.Round(v, 9)).ToArray());
            // Each output is the mean of the input points around its table value: (1 + 3) / 2 = 2
            // for 2.0 from 2.02 and 1.98, and (6 + 10) / 2 = 8 for 2.1 from 2.08 and 2.12. The
            // point at 2.2 enters neither.
            DataCalcLib.Resampling(DataCalcLib.ProfileResamplingType.Step2, new[] { 2.0, 2.1 }, new[] { 2.02, 1.98, 2.08, 2.12, 2.2 }, new[] { 1.0, 3.0, 6.0, 10.0, 50.0 }, ref ow, ref oi);
            Assert.Equal(new[] { 2.0, 8.0 }, oi);
            // This overload makes 5 evenly spaced positions from 2.4 down to 2.0 and interpolates
            // the line from 4 to 0 onto them.
            DataCalcLib.Resampling(DataCalcLib.ProfileResamplingType.x_value_table, 5, new[] { 2.4, 2.0 }, new[] { 4.0, 0.0 }, ref ow, ref oi);
            Assert.Equal(new[] { 2.4, 2.3, 2.2, 2.1, 2.0 }, ow.Select(v => Math.Round(v, 9)).ToArray());
            Assert.Equal(new[] { 4.0, 3.0, 2.0, 1.0, 0.0 }, oi.Select(v => Math.Round(v, 9)).ToArray());
        }
    }
}
