using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data
{
    /// <summary>
    /// Tile view with a common X axis: each spectrum of the display list has a row of its own,
    /// with its own intensity scale and legend; all rows share one wavelength range, whose
    /// values are written once, under the bottom row.
    /// </summary>
    internal class GraphSTTileCommonXAxis : GraphSTTileNormal
    {
        /// <summary>
        /// One wavelength range for every row, so the rows line up over one axis. Every row has the
        /// ticks and grid of the common axis on its bottom edge; only the bottom row writes the values.
        /// </summary>
        protected override void SetRowRange( DrawParams param , SpectrumDispProp disp , int row )
        {
            param.XMax = multiProp.MaxWL;
            param.XMin = multiProp.MinWL;
            if( row != multiProp.SpectrumDisp.Count - 1 )
                param.XValueDisplay = Required.NO;
        }

        /// <summary>
        /// A gap of one line between rows, so the top value of one row's intensity scale stays
        /// clear of the bottom value of the row above.
        /// </summary>
        protected override int RowSpace( )
        {
            return defaultFont.Height;
        }
    }
}
