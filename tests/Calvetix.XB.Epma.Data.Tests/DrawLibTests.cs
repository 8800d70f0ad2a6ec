using System;
using System.Drawing;
using System.IO;
using Calvetix.XB.Epma.DrawLib;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    // Each picture is drawn into a white bitmap and read back by pixel. The plot rectangle is
    // (20, 10) 100 x 50, with X limits 0..10 and Y limits 0..10: one X unit is 10 pixels, one Y
    // unit 5 pixels, and Y = 0 lies on row 60.
    public class DrawLibTests
    {
        private static readonly Color Ink = Color.FromArgb(255, 200, 0, 0);

        [Theory]
        [InlineData(DrawDirection.HORIZONTAL, 0.0, 60)]      // normal: XMin at the left edge
        [InlineData(DrawDirection.Left2Right, 1.0, 70)]      // shifted by one unit
        [InlineData(DrawDirection.INV_HORIZONTAL, 0.0, 80)]  // reversed: XMax at the left edge
        [InlineData(DrawDirection.Right, 2.0, 60)]           // reversed and shifted
        public void DrawDataMapsXByDirectionAndShift(DrawDirection direction, double shift, int expectedColumn)
        {
            using (Bitmap bmp = Draw(new[] { 4.0, 4.0 }, new[] { 0.0, 10.0 }, direction, shift))
            {
                // The vertical line at x = 4 (+ shift) is the only ink on row 35.
                Assert.InRange(Assert.Single(InkColumns(bmp, 35)), expectedColumn - 1, expectedColumn + 1);
            }
        }

        [Fact]
        public void DrawDataMapsYUpwardsFromTheBottomEdge()
        {
            using (Bitmap bmp = Draw(new[] { 0.0, 10.0 }, new[] { 4.0, 4.0 }, DrawDirection.HORIZONTAL, 0))
            {
                // y = 4 is 20 pixels above row 60.
                Assert.InRange(Assert.Single(InkRows(bmp, 70)), 39, 41);
            }
        }

        [Fact]
        public void DrawDataCutsTheCurveAtTheLimits()
        {
            // A peak to 20 (twice the full scale) and a line from x = -5 to 15 at y = 6.
            using (Bitmap bmp = Draw(new[] { 5.0, 5.0, double.NaN, -5.0, 15.0 }, new[] { 0.0, 20.0, 0.0, 6.0, 6.0 }, DrawDirection.HORIZONTAL, 0))
            {
                int[] rows = InkRows(bmp, 70);
                Assert.InRange(rows[0], 9, 11);          // the peak stops at the top edge
                Assert.InRange(rows[rows.Length - 1], 59, 61);
                int[] columns = InkColumns(bmp, 30);      // row of y = 6
                Assert.InRange(columns[0], 19, 21);       // the line starts at the left edge...
                Assert.InRange(columns[columns.Length - 1], 119, 121); // ...and ends at the right
                Assert.Equal(columns.Length, columns[columns.Length - 1] - columns[0] + 1);
            }
        }

        [Fact]
        public void LogScaleDrawsItsGridAtTheDecades()
        {
            // Bottom 1 and top 10000 counts, given as log10 values as the callers pass them.
            using (Bitmap bmp = new Bitmap(140, 130))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                DrawVerticalScale scale = new DrawVerticalScale();
                scale.SetOriginWidthHeight(new PointF(20, 10), 100, 100);
                scale.SetBottomPoint(new PointF(20, 110));
                scale.SetTopPoint(new PointF(20, 10));
                scale.SetBottomValue(0);
                scale.SetTopValue(4);
                scale.SetScaleType(IntensityScaleTypes.LOG);
                scale.SetGridColor(Ink);
                scale.SetGridLines(Required.YES);
                scale.Draw(g, 140, 130);

                // 10, 100 and 1000 counts lie a quarter, a half and three quarters up.
                Assert.Equal(new[] { 35, 60, 85 }, InkRows(bmp, 70), new Near());
            }
        }

        [Theory]
        [InlineData(7, 10, 2)]
        [InlineData(130, 200, 50)]
        [InlineData(1.5, 2, 0.5)]
        [InlineData(500, 500, 100)]
        [InlineData(1000, 1000, 200)]
        [InlineData(0.0006, 0.001, 0.0002)]
        [InlineData(0.0005, 0.0005, 0.0001)]
        public void ModifyStepValueRoundsTheFullScaleUpAndGivesItsStep(double max, double fullScale, double step)
        {
            double value = max;
            Assert.Equal(step, DrawUtility.ModifyStepValue(ref value), 12);
            Assert.Equal(fullScale, value, 12);
        }

        [Fact]
        public void EnhancedMetafileStreamReadsBackAsAnImageOfItsSize()
        {
            MemoryStream stream;
            using (EnhancedMetafile picture = new EnhancedMetafile(120, 80))
            {
                picture.Graphics.Clear(Color.White);
                using (Brush brush = new SolidBrush(Ink))
                {
                    picture.Graphics.FillRectangle(brush, 10, 10, 20, 20);
                }

                stream = picture.MemoryStream;
            }

            using (Image image = Image.FromStream(stream))
            using (Bitmap bmp = new Bitmap(image))
            {
                Assert.Equal(new Size(120, 80), image.Size);
                Assert.Equal(Ink.ToArgb(), bmp.GetPixel(20, 20).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(60, 60).ToArgb());
            }
        }

        private static Bitmap Draw(double[] x, double[] y, DrawDirection direction, double shift)
        {
            Bitmap bmp = new Bitmap(140, 80);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                DrawData data = new DrawData();
                data.SetOrigin(new PointF(20, 10));
                data.SetWidth(100);
                data.SetHeight(50);
                data.SetColor(Ink);
                data.SetXValuesXminXmax(x, 0, 10);
                data.SetYData(y);
                data.SetYMin(0);
                data.SetYMax(10);
                data.SetDirection(direction);
                data.SetShiftWavelength(shift);
                data.Draw(g, 140, 80);
            }

            return bmp;
        }

        private static int[] InkColumns(Bitmap bmp, int row)
        {
            return Array.FindAll(Indices(bmp.Width), c => bmp.GetPixel(c, row).ToArgb() == Ink.ToArgb());
        }

        private static int[] InkRows(Bitmap bmp, int column)
        {
            return Array.FindAll(Indices(bmp.Height), r => bmp.GetPixel(column, r).ToArgb() == Ink.ToArgb());
        }

        private static int[] Indices(int count)
        {
            int[] indices = new int[count];
            for (int i = 0; i < count; i++)
            {
                indices[i] = i;
            }

            return indices;
        }

        private sealed class Near : System.Collections.Generic.IEqualityComparer<int>
        {
            public bool Equals(int a, int b)
            {
                return Math.Abs(a - b) <= 1;
            }

            public int GetHashCode(int value)
            {
                return 0;
            }
        }
    }
}
