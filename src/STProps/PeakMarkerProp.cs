/*
 * Groups peak-marker settings: a bool flag, a LineType, a double and a list of PeakElementProp
 * entries. Each one is read and written through the inherited indexer by its Item key.
 */
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class PeakMarkerProp : PropsBase
    {
        [PropsEnum()]
        public enum Item
        {
            [PropItem(typeof(bool))] PeakMarker,
            [PropItem(typeof(Calvetix.XB.Epma.Types.LineType))] LineType,
            /// <summary>
            /// This entry is declared with PropList rather than PropItem, and its property has only
            /// a getter. Callers change the returned PropsList&lt;PeakElementProp&gt; in place
            /// instead of replacing it.
            /// </summary>
            [PropList(typeof(PeakElementProp))] Elements,
            [PropItem(typeof(double))] LowIntensityRatio
        }

        public PeakMarkerProp() :
            base(typeof(Item), "1.00")

        {
        }

        public bool PeakMarker
        {
            get { return (bool)this[Item.PeakMarker]; }
            set { this[Item.PeakMarker] = value; }
        }

        public Calvetix.XB.Epma.Types.LineType LineType
        {
            get { return (Calvetix.XB.Epma.Types.LineType)this[Item.LineType]; }
            set { this[Item.LineType] = value; }
        }

        public PropsList<PeakElementProp> Elements
        {
            get { return (PropsList<PeakElementProp>)this[Item.Elements]; }
        }

        public double LowIntensityRatio
        {
            get { return (double)this[Item.LowIntensityRatio]; }
            set { this[Item.LowIntensityRatio] = value; }
        }

    }
}
