using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    public class ListTests
    {
        [Fact]
        public void ReportSpectrumPictureShowsTheCurve()
        {
            DataST st = Spectra.Open(Spectra.NewRoot());
            st.StartWL = 2.2;
            st.EndWL = 1.5;
            st.MaxIntensity = 2600;
            ReportDataTypeST type = new ReportDataTypeST();
            type[ReportDataTypeST.Item.Type] = ReportDataType.Graphic;
            using (MemoryStream png = ((DataSTList)st.DataFile.DataList).MakeImage(type, 600, 400))
            using (Bitmap b = new Bitmap(png))
            {
                int coloured = 0;
                for (int x = 0; x < b.Width; x++)
                    for (int y = 0; y < b.Height; y++)
                    {
                        Color c = b.GetPixel(x, y);
                        if (c.B > 150 && c.R < 100 && c.G < 100) coloured++;
                    }

                Assert.True(coloured > 300, "the spectrum's curve is drawn");
            }
        }

        [Fact]
        public void PeakCompositionFindsTheCoefficientsOfTheStandards()
        {
            string root = Spectra.NewRoot();
            double[] wl = Spectra.Wavelengths();
            DataFile unknown = Spectra.Create(root, "unknown", wl, Spectra.Counts(wl));
            DataFile feOnly = Spectra.Create(root, "fe", wl, Peaks(wl, 2.0, 1));
            DataFile others = Spectra.Create(root, "others", wl, Peaks(wl, 0.5, 0, 2));
            PeakCompProp comp = new PeakCompProp();
            foreach (DataFile file in new[] { unknown, null, feOnly, others })
            {
                SpectrumInfoProp info = new SpectrumInfoProp();
                info.Open = true;
                info.FilePath = file == null ? string.Empty : file.FilePath;
                info.Coeff = "1";
                comp.SpectrumInfo.Add(info);
            }

            DataSTListPeakComp list = new DataSTListPeakComp();
            list.AddData(DataST.OpenDataFiles(DataST.GetDataFiles(new[] { unknown.FilePath }))[0]);
            list.PeakGouseiMake(comp);
            List<double> first = list.PeakGouseiCals();
            Assert.Equal(3, first.Count);
            Assert.Equal(0.5, first[1], 1);
            Assert.Equal(2.0, first[2], 1);
        }

        private static double[] Peaks(double[] wl, double scale, params int[] which)
        {
            double[] y = new double[wl.Length];
            for (int i = 0; i < wl.Length; i++)
                foreach (int p in which)
                {
                    double d = (wl[i] - Spectra.Peaks[p, 0]) / Spectra.Peaks[p, 2];
                    y[i] += scale * Spectra.Peaks[p, 1] * Math.Exp(-0.5 * d * d);
                }

            return y;
        }
    }
}
