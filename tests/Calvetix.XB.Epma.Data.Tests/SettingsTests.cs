/*
 * Exercises the settings classes: saving to a file and loading back, dirty tracking through nested
 * objects and list items, deep copies, an XML round trip for every class marked with
 * PropsClassAttribute, refusal of bad values through the indexer, start values kept for items
 * absent from the XML, and wavelength unit conversion. Each test builds its own objects. Only the
 * first test touches disk, through a uniquely named temp file.
 */
using System;
using System.Drawing;
using System.IO;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;
using Xunit;

namespace Calvetix.XB.Epma.Data.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void CurvePropSavesLoadsCopiesAndTracksDirty()
        {
            CurveProp prop = new CurveProp();
            Assert.False(prop.Dirty);
            prop.CurveType = "Gauss";
            prop.DiffCurve = true;
            prop.CurvSpectrumDisp.StrtWL = 2.1234567890123;
            SeperationPeakProp peak = new SeperationPeakProp();
            peak.CurveCentre = 1.93737;
            peak.CurveName = "Fe Ka";
            prop.SeperationPk.Add(peak);
            // Changes to the nested CurvSpectrumDisp and to a peak added to the SeperationPk list
            // are enough to mark the parent dirty.
            Assert.True(prop.Dirty);

            // A GUID name keeps concurrent runs from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            prop.SaveAs(path);
            CurveProp loaded = new CurveProp();
            loaded.Load(path);
            // The file is deleted before the asserts, so a failing assert does not leave it
            // behind.
            File.Delete(path);
            Assert.Equal("Gauss", loaded.CurveType);
            Assert.True(loaded.DiffCurve);
            // Exact equality on a 13-digit value checks that saving keeps full double precision.
            Assert.Equal(2.1234567890123, loaded.CurvSpectrumDisp.StrtWL);
            Assert.Equal(1, loaded.SeperationPk.Count);
            Assert.Equal(1.93737, loaded.SeperationPk[0].CurveCentre);
            Assert.Equal("Fe Ka", loaded.SeperationPk[0].CurveName);
            Assert.False(loaded.Dirty);

            // A list item created by Load still reports its changes to the parent.
            loaded.SeperationPk[0].CurveHigh = 5;
            Assert.True(loaded.Dirty);
            loaded.ClearDirty();
            Assert.False(loaded.Dirty);
            loaded.CurvSpectrumDisp.EndWL = 3;
            Assert.True(loaded.Dirty);

            CurveProp copy = new CurveProp();
            loaded.CopyTo(copy);
            // The source's list item and nested value are changed after CopyTo, so the copy's old
            // values prove it shares no objects with the source.
            loaded.SeperationPk[0].CurveName = "changed";
            loaded.CurvSpectrumDisp.StrtWL = 0;
            Assert.Equal("Fe Ka", copy.SeperationPk[0].CurveName);
            Assert.Equal(2.1234567890123, copy.CurvSpectrumDisp.StrtWL);
            Assert.Equal(3, copy.CurvSpectrumDisp.EndWL);
        }

        [Fact]
        public void EverySettingsClassRoundTripsItsXml()
        {
            foreach (Type type in typeof(CurveProp).Assembly.GetTypes())
            {
                // Only types declaring the attribute themselves are taken, since inherit is false;
                // each needs a public parameterless constructor.
                if (type.IsDefined(typeof(Base.PropsClassAttribute), false))
                {
                    Base.PropsBase prop = (Base.PropsBase)Activator.CreateInstance(type);
                    Base.PropsBase loaded = (Base.PropsBase)Activator.CreateInstance(type);
                    loaded.LoadXml(prop.SaveXml());
                    // Comparison is by XML text, so any difference in serialized output fails,
                    // including item order.
                    Assert.Equal(prop.SaveXml(), loaded.SaveXml());
                    Assert.Equal(prop.SaveXml(), Base.PropsBase.Clone(prop).SaveXml());
                }
            }
        }

        [Fact]
        public void WrongValueTypeAndForeignItemAreRefused()
        {
            CurveProp prop = new CurveProp();
            // The indexer must reject a value of the wrong type, a null, and an item enum
            // belonging to another class. A refused set must leave Dirty false.
            Assert.Throws<ArgumentException>(() => prop[CurveProp.Item.CurveType] = 5);
            Assert.Throws<ArgumentException>(() => prop[CurveProp.Item.BGCursor] = null);
            Assert.Throws<ArgumentException>(() => prop[CoordinatesProp.Item.X] = 1);
            Assert.False(prop.Dirty);
        }

        [Fact]
        public void ItemMissingFromFileKeepsStartValueAndValuesRoundTrip()
        {
            PeakElementProp prop = new PeakElementProp();
            Assert.Equal(Color.Empty, prop.ElementColor);
            Assert.Equal(0, prop.XRay.PKSearchWLMax.GetValue(WavelengthUnit.Å));
            // The XML carries only ElementColor. FFFF0000 as ARGB is opaque red.
            prop.LoadXml("<PeakElementProp version=\"1.00\"><ElementColor>FFFF0000</ElementColor></PeakElementProp>");
            // ToArgb is compared because a Color built from ARGB does not equal the named
            // Color.Red.
            Assert.Equal(Color.Red.ToArgb(), prop.ElementColor.ToArgb());
            // XRay is absent from the XML, so its element keeps its start value.
            Assert.Equal(Element.Null, prop.XRay.Element);

            prop.XRay.Element = Element.Fe;
            prop.XRay.PKSearchWLMax = new Wavelength(0.2, WavelengthUnit.nm);
            PeakElementProp loaded = new PeakElementProp();
            loaded.LoadXml(prop.SaveXml());
            Assert.Equal(Element.Fe, loaded.XRay.Element);
            // 0.2 nm equals 2.0 Å, checked to 12 decimals after the round trip.
            Assert.Equal(2.0, loaded.XRay.PKSearchWLMax.GetValue(WavelengthUnit.Å), 12);

            PeakElementProp clone = (PeakElementProp)Base.PropsBase.Clone(prop);
            // Changing the source's Wavelength in place must not reach the clone.
            prop.XRay.PKSearchWLMax.SetValue(9, WavelengthUnit.Å);
            Assert.Equal(2.0, clone.XRay.PKSearchWLMax.GetValue(WavelengthUnit.Å), 12);
        }

        [Fact]
        public void WavelengthConvertsBetweenUnits()
        {
            // 1 nm is 10 Å, so 1.93604 Å is 0.193604 nm.
            Assert.Equal(0.193604, Wavelength.ConvertTo(1.93604, WavelengthUnit.Å, WavelengthUnit.nm), 12);
            // Energy goes as hc/λ, about 12.398 keV·Å, so 12.398 / 1.93604 ≈ 6.4039 keV. The
            // second line converts back.
            Assert.Equal(6.4039, Wavelength.ConvertTo(1.93604, WavelengthUnit.ANGSTROM, WavelengthUnit.KEV), 4);
            Assert.Equal(1.93604, Wavelength.ConvertTo(6.403883, WavelengthUnit.ENERGY, WavelengthUnit.Angstrom), 4);
            Assert.Equal(WavelengthUnit.Å.ToString(), WavelengthUnit.ANGSTROM.ToString());
            Assert.Equal("0.19360", new Wavelength(1.93604, WavelengthUnit.Å).GetValue(WavelengthUnit.nm).ToString("F5"));
            // 0.193604 nm is 1.93604 Å, expected here as text with four decimals.
            Assert.Equal("1.9360", new Wavelength(0.193604, WavelengthUnit.nm).ToString());
        }
    }
}
