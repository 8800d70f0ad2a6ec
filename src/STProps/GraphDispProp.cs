/*
 * Holds the display settings of a graph as typed entries: two bool flags, five
 * System.Drawing.Color values and one double. Each property casts whatever the inherited indexer
 * returns for its Item key, and its setter stores the value back under the same key. The class
 * declares no fields of its own, so all state lives in the base.
 */
using Calvetix.XB.Epma.Base;
using System.Drawing;

namespace Calvetix.XB.Epma.Data.STProps
{
    [PropsClass()]
    public class GraphDispProp : PropsBase
    {
        /// <summary>
        /// Each member's PropItem type must match the cast in its property. The getters unbox, so
        /// reading a stored value of another type, or a null, would throw.
        /// </summary>
        [PropsEnum()]
        public enum Item
        {
            [PropItem(typeof(bool))] Xaxis,
            [PropItem(typeof(bool))] Yaxis,
            [PropItem(typeof(System.Drawing.Color))] GridColor,
            [PropItem(typeof(System.Drawing.Color))] GraphInBkgColor,
            [PropItem(typeof(System.Drawing.Color))] ROIBkgColor,
            [PropItem(typeof(System.Drawing.Color))] GraphOutBkgColor,
            [PropItem(typeof(System.Drawing.Color))] AxisColor,
            [PropItem(typeof(double))] WLShift,
        }

        /// <summary>
        /// Passes the Item enum type to the base, together with the same "1.00" string that every
        /// class in this folder passes.
        /// </summary>
        public GraphDispProp() :
            base(typeof(Item), "1.00")

        {
        }

        public bool Xaxis
        {
            get { return (bool)this[Item.Xaxis]; }
            set { this[Item.Xaxis] = value; }
        }

        public bool Yaxis
        {
            get { return (bool)this[Item.Yaxis]; }
            set { this[Item.Yaxis] = value; }
        }

        public Color GridColor
        {
            get { return (Color)this[Item.GridColor]; }
            set { this[Item.GridColor] = value; }
        }

        public Color GraphInBkgColor
        {
            get { return (Color)this[Item.GraphInBkgColor]; }
            set { this[Item.GraphInBkgColor] = value; }
        }

        public Color ROIBkgColor
        {
            get { return (Color)this[Item.ROIBkgColor]; }
            set { this[Item.ROIBkgColor] = value; }
        }

        public Color GraphOutBkgColor
        {
            get { return (Color)this[Item.GraphOutBkgColor]; }
            set { this[Item.GraphOutBkgColor] = value; }
        }

        public Color AxisColor
        {
            get { return (Color)this[Item.AxisColor]; }
            set { this[Item.AxisColor] = value; }
        }

        public double WLShift
        {
            get { return (double)this[Item.WLShift]; }
            set { this[Item.WLShift] = value; }
        }

    }
}
