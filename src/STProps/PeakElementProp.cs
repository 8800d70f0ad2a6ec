/*
 * Pairs an XRayProp entry with a display Color, both kept in the inherited indexer under the
 * nested Item keys. PeakMarkerProp holds a list of these pairs.
 */
using Calvetix.XB.Epma.Base;
using System.Drawing;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class PeakElementProp : PropsBase
    {
        [PropsEnum()]
        public enum Item
        {
            [PropItem(typeof(Calvetix.XB.Epma.Props.XRayProp))] XRay,
            [PropItem(typeof(System.Drawing.Color))] ElementColor
        }

        public PeakElementProp() :
            base(typeof(Item), "1.00")

        {
        }
        /// <summary>
        /// The type is written out in full because this file imports no Calvetix.XB.Epma.Props
        /// namespace. The getter casts to the same type that its PropItem declares.
        /// </summary>
        public Calvetix.XB.Epma.Props.XRayProp XRay
        {
            get { return (Calvetix.XB.Epma.Props.XRayProp)this[Item.XRay]; }
            set { this[Item.XRay] = value; }
        }

        public Color ElementColor
        {
            get { return (Color)this[Item.ElementColor]; }
            set { this[Item.ElementColor] = value; }
        }

    }
}
