/*
 * Keeps peak-search settings, one double, one bool and two ints, as typed entries behind the
 * inherited indexer, keyed by the nested Item enum.
 */
using Calvetix.XB.Epma.Base;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class PeakSearchProp : PropsBase
    {
        [PropsEnum()]
        public enum Item
        {
            [PropItem(typeof(double))] PeakSearchSensitivity,
            /// <summary>
            /// Typed as bool despite its name, so the property reads and writes a flag, not a
            /// numeric range.
            /// </summary>
            [PropItem(typeof(bool))] PeakSearchRange,
            /// <summary>
            /// Both int entries are stored exactly as given; this class does no range or sign check
            /// on them.
            /// </summary>
            [PropItem(typeof(int))] SliderDiv,
            [PropItem(typeof(int))] BGSearchRange
        }

        public PeakSearchProp() :
            base(typeof(Item), "1.00")

        {
        }

        public double PeakSearchSensitivity
        {
            get { return (double)this[Item.PeakSearchSensitivity]; }
            set { this[Item.PeakSearchSensitivity] = value; }
        }

        public bool PeakSearchRange
        {
            get { return (bool)this[Item.PeakSearchRange]; }
            set { this[Item.PeakSearchRange] = value; }
        }

        public int SliderDiv
        {
            get { return (int)this[Item.SliderDiv]; }
            set { this[Item.SliderDiv] = value; }
        }

        public int BGSearchRange
        {
            get { return (int)this[Item.BGSearchRange]; }
            set { this[Item.BGSearchRange] = value; }
        }
    }
}
