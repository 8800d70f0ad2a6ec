/*
 * Draws several spectra overlaid in one plot rectangle with a single shared pair of axes, using
 * GDI+. The caller first stores the outer area with SetOriginWidthHeight. SetDrawprops then takes
 * the settings and works out margins, the plot size (nWidth/nHeight) and the boundary points. Draw
 * paints the title, unit labels, background and border, then DrawMultiGraph plots each display
 * entry, draws the axes once and finishes with the legend in DrawNote. The shared state is in
 * fields (drawParams, the legend lists, shared pen and brush) and in each spectrum's
 * DrawNoteLablePos, which records where its graph and legend were placed.
 */
using System;
using System.Drawing;
using Calvetix.XB.Epma.Base;
using Calvetix.XB.Epma.Data;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.Types;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;

namespace Calvetix.XB.Epma.Data
{
    internal class GraphSTOverlapSingleScale : GraphSTOverlap
    {
        /// <summary>
        /// graphBoundryPoints starts as six empty points. DrawMultiGraph reads its length and
        /// elements, so Calc3DBoundryPoints (run from SetDrawprops) has to fill it before Draw for
        /// the clip polygon to mean anything.
        /// </summary>
        public GraphSTOverlapSingleScale() : base()
        {
            drawLabel = new DrawLabel( );
            legendLabels = new System.Collections.Generic.List<string>();
            legendColors = new System.Collections.Generic.List<Color>();

            multiProp = new MultiDisplaySettingsProp( );
            myPen = new Pen( Color.Black );
            myBrush = new SolidBrush( Color.Black );
            graphBoundryPoints = new PointF[6];
        }

        /// <summary>
        /// Renders the curves for every entry of multiProp.SpectrumDisp, then the axes and legend.
        /// With an empty dataList nothing is drawn, not even axes or legend.
        /// </summary>
        protected void DrawMultiGraph( Graphics g , int width , int height )
        {
            if( this.dataList.Count == 0 )
                return;

            Calvetix.XB.Epma.Data.STProps.STDataProcProp dataProp;
            legendLabels.Clear();
            legendColors.Clear();
            DataST data;

            // Copies the boundary points and repeats the first one at the end to close the
            // polygon. With six points, pnts has seven, and pnts[6] equals pnts[0].
            PointF [ ] pnts = new PointF[ graphBoundryPoints.Length + 1 ];
            for( int i = 0 ; i < graphBoundryPoints.Length ; i++ )
            {
                pnts[ i ] = graphBoundryPoints[ i ];
            }
            pnts[ pnts.Length - 1 ] = graphBoundryPoints[ 0 ];
            grhPath.Reset( );
            grhPath.AddPolygon( pnts );


            // Walk the display list from last to first so entry 0 is drawn last and ends up on
            // top. The axis scales are drawn only on that final pass (m == 0). legendLabels and
            // legendColors are filled in reverse display order.
            for( int m = multiProp.SpectrumDisp.Count - 1 ; m >= 0 ; m-- )
            {
                // A fresh DrawParams is built on every pass, so no setting leaks from one curve to
                // the next. After the loop, the field holds entry 0's parameters, which DrawNote
                // then uses.
                drawParams = new DrawParams( );

                drawParams.Coord.X = ( int )( origin.X  + marginLeft );
                // This places the top edge of the plot. Because shiftHeight is 0, nHeight = height
                // - graphTitleSpace - graphBottomspace. For example, origin.Y 10, height 400,
                // title space 60 and bottom space 40 give nHeight 300 and Y = 10 + 400 - 300 - 40
                // = 70, the same top edge that FillGraphInsideColor uses (10 + 60).
                drawParams.Coord.Y = ( int )( origin.Y + this.height - nHeight - graphBottomspace);

                drawParams.Coord.Width = nWidth;
                drawParams.Coord.Height = nHeight;

                drawParams.GraphicsPath = new GraphicsPathProp( );
                drawParams.GraphicsPath.SetPoint( pnts );

                // Graph Display
                drawParams.AxisColor = multiProp.GraphDisplay.AxisColor;

                // Spectrum Disp
                drawParams.LineColor = multiProp.SpectrumDisp[ m ].SpectrumLineColor;
                drawParams.LineStyle = multiProp.SpectrumDisp[ m ].SpectrumLineStyle;

                // Common setting
                drawParams.PeakColor = multiProp.SpectrumDisp[ m ].PeakLabelColor;
                drawParams.PeakFontSize = multiProp.SpectrumDisp[ m ].PeakLabelFontSize;
                drawParams.Xray = multiProp.CommonSetting.PeakName;
                drawParams.PeakVertical = multiProp.CommonSetting.Vertical;

                this.SetDefaultFont( multiProp.DefaultFontHeight );

                drawParams.XMax = multiProp.MaxWL;
                drawParams.XMin = multiProp.MinWL;
                this.AdjustXMinMax( drawParams );

                drawParams.YMax = multiProp.MaxIntensity;
                drawParams.YMin = multiProp.MinIntensity;
                // One shared scale: every curve is drawn against entry 0's limits, the ones its axis shows.
                this.AdjustYMinMax( multiProp.SpectrumDisp[ 0 ].dataIndex , drawParams );

                drawParams.IntUnit = multiProp.CommonSetting.UnitY.ToString( );
                drawParams.WLUnit = multiProp.CommonSetting.UnitX.ToString( );

                drawParams.WaveFormType = multiProp.CommonSetting.WaveformType;

                // ScaleType is only ever switched to LOG here. Otherwise it keeps whatever a new
                // DrawParams starts with.
                if( multiProp.CommonSetting.Log == true )
                    drawParams.ScaleType = IntensityScaleTypes.LOG;

                drawParams.PeakDisplay = multiProp.CommonSetting.ElementName;

                // dataIndex maps the display entry to a spectrum in dataList. Several entries may
                // name the same spectrum.
                data = ( DataST )this.dataList[ multiProp.SpectrumDisp[ m ].dataIndex ];

                // Draw 
                GraphicsUtility.DrawData( g , width , height , data , drawParams );

                // The analysis overlay rebuilds the x and y arrays from the same drawParams as the
                // curve, so the analytical lines line up with the plotted spectrum.
                if( multiProp.AnalysisParamProp.AnalysisPoint == true )
                {
                    GraphSTViewST graphST = new GraphSTViewST( );

                    drawParams.TotalDwellTime = data.DwellTime( );

                    graphST.SetDrawParams( drawParams );

                    double [ ] xValueArray = data.GetWavelengthArray( drawParams );
                    graphST.SetXValues( xValueArray );
                    double [ ] yValueArray = data.GetIntensityArray( multiProp.CommonSetting.WaveformType , "" );
                    yValueArray = data.GetIntensityArray( drawParams );

                    graphST.SetYValues( yValueArray );
                    // The clip is set only around the analytical lines and reset right after, so
                    // later scale and label drawing is not clipped.
                    this.SetClips( g );
                    graphST.DrawAnaliticalLine( g , width , height , ( ( Calvetix.XB.Epma.Data.STProps.STDataProcProp )data.DataProp ).STProcess.PeakInfo , yValueArray );
                    g.ResetClip( );
                }

                if( m == 0 )
                {
                    this.DrawHorizontalScale( g , width , height , drawParams );
                    this.DrawVerticleScale( g , width , height , drawParams );
                }

                dataProp = ( ( Calvetix.XB.Epma.Data.STProps.STDataProcProp )data.DataProp );

                // This records the plot rectangle in the spectrum's own properties. DrawNote later
                // multiplies its Width and Height by the stored legend offsets. When two entries
                // share a dataIndex, the lower m, written later, wins.
                dataProp.STProcess.DrawNoteLablePos.GraphLocX = drawParams.Coord.X;
                dataProp.STProcess.DrawNoteLablePos.GraphLocY = drawParams.Coord.Y;
                dataProp.STProcess.DrawNoteLablePos.Width = drawParams.Coord.Width;
                dataProp.STProcess.DrawNoteLablePos.Height = drawParams.Coord.Height;

                // Labels and colors are appended in the same pass, so index k of legendLabels
                // always pairs with index k of legendColors.
                legendLabels.Add( multiProp.SpectrumDisp[ m ].Note );
                legendColors.Add( multiProp.SpectrumDisp[ m ].SpectrumLineColor );
            }

            this.DrawNote( g , width , height , drawParams );
        }

        /// <summary>
        /// Zero shift means CalcGraphSize subtracts nothing per extra spectrum, so every curve gets
        /// the full plot rectangle instead of a stepped offset.
        /// </summary>
        protected override void CalcShiftValues( )
        {
            shiftWidth = 0;
            shiftHeight = 0;
        }

        /// <summary>
        /// Lays out the legend twice. First it sets the label at a default origin to measure its
        /// location and size. Then it moves the origin by the offsets stored on the spectra and
        /// draws it there.
        /// </summary>
        private void DrawNote( Graphics g , int width , int height , DrawParams param )
        {
            Calvetix.XB.Epma.Data.STProps.STDataProcProp dataProp;
            PointF org = new PointF( );
            org.X = origin.X + marginLeft;
            // The default legend origin sits one font height below the title area, at the plot's
            // left edge.
            org.Y = origin.Y + graphTitleSpace + defaultFont.Height;

            DataST data;

            drawLabel.SetOrigin( org , nWidth - ( int )defaultFont.Size , nHeight );

            drawLabel.SetLabel( legendLabels , legendColors , Alignment.NorthEast , DrawLib.Direction.HORIZONTAL );
            drawLabel.SetLineRequest( Required.NO );
            drawLabel.SetBorderRequest( Required.NO );


            float locX = 0 , locY = 0;
            int labelWidth = 0;
            int labelHeight = 0;

            // GetLoc fills locX, locY, labelWidth and labelHeight for the label as currently set
            // up, without drawing it.
            drawLabel.GetLoc( g , ref locX , ref locY , ref labelWidth , ref labelHeight );

            // Each display entry's position is kept on the spectrum its dataIndex names, as
            // DrawMultiGraph draws it.
            for( int i = multiProp.SpectrumDisp.Count - 1 ; i >= 0 ; i-- )
            {
                data = ( DataST )this.dataList[ multiProp.SpectrumDisp[ i ].dataIndex ];
                dataProp = ( ( Calvetix.XB.Epma.Data.STProps.STDataProcProp )data.DataProp );

                // The measured position, less 2 pixels, is divided by the plot width and height,
                // so the legend position is kept as a fraction of the plot size.
                dataProp.STProcess.DrawNoteLablePos.RPx = ( locX - 2 ) / param.Coord.Width;
                dataProp.STProcess.DrawNoteLablePos.RPy = ( locY - 2 ) / param.Coord.Height;
                dataProp.STProcess.DrawNoteLablePos.LabelWidth = labelWidth;
                dataProp.STProcess.DrawNoteLablePos.LabelHeight = labelHeight;
            }

            float tmpX = org.X;
            float tmpY = org.Y;

            // Each pass overwrites org, so the final origin comes from the spectrum of entry 0,
            // the last one visited. For example, RPSx 0.25 with a stored Width of 400 moves the
            // legend 100 pixels right of tmpX.
            for( int i = multiProp.SpectrumDisp.Count - 1 ; i >= 0 ; i-- )
            {
                data = ( DataST )this.dataList[ multiProp.SpectrumDisp[ i ].dataIndex ];
                dataProp = ( ( Calvetix.XB.Epma.Data.STProps.STDataProcProp )data.DataProp );
                org.X = tmpX + ( int )( System.Math.Round( dataProp.STProcess.DrawNoteLablePos.RPSx * dataProp.STProcess.DrawNoteLablePos.Width ) );
                org.Y = tmpY + ( int )( System.Math.Round( dataProp.STProcess.DrawNoteLablePos.RPSy * dataProp.STProcess.DrawNoteLablePos.Height ) );
            }

            // The label settings are applied again on the moved origin before the actual draw.
            drawLabel.SetOrigin( org , nWidth - ( int )defaultFont.Size , nHeight );
            drawLabel.SetLabel( legendLabels , legendColors , Alignment.NorthEast , DrawLib.Direction.HORIZONTAL );
            drawLabel.SetLineRequest( Required.NO );
            drawLabel.SetBorderRequest( Required.NO );
            drawLabel.Draw( g , width , height );
        }

        /// <summary>
        /// Builds the intensity axis down the plot's left edge. YMin sits at the bottom (Coord.Y +
        /// Height) and YMax at the top (Coord.Y), switching to log spacing when the Log setting is
        /// on.
        /// </summary>
        private void DrawVerticleScale( Graphics g , int width , int height , DrawParams param )
        {
            DrawLib.DrawVerticalScale scale = new DrawLib.DrawVerticalScale( );

            scale.SetColor( multiProp.GraphDisplay.AxisColor );
            scale.SetFontSize( multiProp.DefaultFontHeight );

            scale.SetOriginWidthHeight( new PointF( param.Coord.X , param.Coord.Y ) , param.Coord.Width , param.Coord.Height );

            scale.SetBottomPoint( new PointF( param.Coord.X , param.Coord.Y + param.Coord.Height ) );
            scale.SetTopPoint( new PointF( param.Coord.X , param.Coord.Y ) );
            scale.SetBottomValue( param.YMin );
            scale.SetTopValue( param.YMax );
            scale.SetGridColor( multiProp.GraphDisplay.GridColor );

            if( multiProp.CommonSetting.Log == true )
                scale.SetScaleType( IntensityScaleTypes.LOG );


            // The YAxis flag works inverted: true turns grid lines off and false turns them on.
            if( multiProp.GraphDisplay.YAxis == true )
                scale.SetGridLines( Required.NO );
            else
                scale.SetGridLines( Required.YES );

            scale.SetFontName( multiProp.FontName );
            scale.SetFontSize( multiProp.DefaultFontHeight );

            scale.Draw( g , width , height );
        }

        /// <summary>
        /// Builds the wavelength axis along the plot's bottom edge, with XMin at the left point and
        /// XMax at the right point.
        /// </summary>
        private void DrawHorizontalScale( Graphics g , int width , int height , DrawParams param )
        {
            DrawLib.DrawHorizontalScale scale = new DrawLib.DrawHorizontalScale( );
            
            scale.SetXValueDisplay( param.XValueDisplay );

            scale.SetColor( multiProp.GraphDisplay.AxisColor );
            scale.SetOriginWidthHeight( new PointF( param.Coord.X , param.Coord.Y ) , param.Coord.Width , param.Coord.Height );
            // Units are compared by their enum names. Only KeV selects the INV_HORIZONTAL
            // direction.
            if( multiProp.CommonSetting.UnitX.ToString( ).Equals( WavelengthUnit.KeV.ToString( ) ) )
                scale.SetDirection( DrawDirection.INV_HORIZONTAL );
            else
                scale.SetDirection( DrawDirection.HORIZONTAL );

            scale.SetFontSize( multiProp.DefaultFontHeight );
            scale.SetGridColor( multiProp.GraphDisplay.GridColor );

            // As on the vertical scale, XAxis true suppresses the grid lines.
            if( multiProp.GraphDisplay.XAxis == true )
                scale.SetGridLines( Required.NO );
            else
                scale.SetGridLines( Required.YES );

            scale.SetLeftPoint( new PointF( param.Coord.X , param.Coord.Y + param.Coord.Height ) );
            scale.SetRightPoint( new PointF( param.Coord.X + param.Coord.Width , param.Coord.Y + param.Coord.Height ) );
            scale.SetLeftValue( param.XMin );
            scale.SetRightValue( param.XMax );
            scale.SetFontName( multiProp.FontName );
            scale.SetFontSize( multiProp.DefaultFontHeight );

            scale.Draw( g , width , height );
        }

        /// <summary>
        /// CalcGraphSize reads the stored width and height, so this must run before SetDrawprops or
        /// the layout uses stale sizes.
        /// </summary>
        public void SetOriginWidthHeight( PointF origin , int width , int height )
        {
            this.origin = origin;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The order sets the layering. The background fill comes before the curves so it does not
        /// cover them, and the axes and legend are painted last inside DrawMultiGraph.
        /// </summary>
        public void Draw( Graphics g , int width , int height )
        {
            this.DrawTitle( g , width , height );
            this.DrawIntensityUnitLabel( g );
            this.DrawWavelengthUnitLabel( g );
            this.FillGraphInsideColor( g );
            Draw3DBorder( g );
            this.DrawMultiGraph( g , width , height );
        }

        /// <summary>
        /// This reuses the shared myBrush and leaves it set to the background color.
        /// DrawIntensityUnitLabel draws with the same brush in whatever color it holds.
        /// </summary>
        protected void FillGraphInsideColor( Graphics g )
        {
            myBrush.Color = multiProp.GraphDisplay.GraphInBkgColor;
            Rectangle rect = new Rectangle( ( int )origin.X + marginLeft, ( int )origin.Y + graphTitleSpace, nWidth, nHeight );
            g.FillRectangle( myBrush, rect );
        }

        /// <summary>
        /// Only the top and right edges are drawn. The left and bottom edges are covered by the
        /// axis scales.
        /// </summary>
        protected void Draw3DBorder(Graphics g)
        {
            myPen.Color = multiProp.GraphDisplay.AxisColor;

            Point leftTop = new Point( ( int )(origin.X + marginLeft ), ( int )(origin.Y + graphTitleSpace));
            Point rightTop = new Point( ( int )(origin.X + marginLeft + nWidth), ( int )(origin.Y + graphTitleSpace));
            Point rightBottom = new Point( ( int )(origin.X + marginLeft + nWidth), ( int )(origin.Y + graphTitleSpace + nHeight));

            // Anti-aliasing is turned off so the one-pixel edges stay sharp, and the caller's mode
            // is restored afterwards.
            System.Drawing.Drawing2D.SmoothingMode savedMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

            g.DrawLine(myPen, leftTop, rightTop);
            g.DrawLine(myPen, rightTop, rightBottom);

            g.SmoothingMode = savedMode;
        }

        protected override void DrawIntensityUnitLabel( Graphics g )
        {
            SizeF sz = g.MeasureString( this.intensityLable , this.defaultFont );
            System.Drawing.Drawing2D.GraphicsState gstate = g.Save( );

            // Both transforms use Append, so the text is first rotated 270 degrees to read
            // bottom-to-top and then moved to x = origin.X + marginLeft/5, level with the plot's
            // vertical middle.
            g.RotateTransform( 270f , System.Drawing.Drawing2D.MatrixOrder.Append );
            

            g.TranslateTransform( ( origin.X + marginLeft / 5f ), ( origin.Y + graphTitleSpace + nHeight / 2f ),
                System.Drawing.Drawing2D.MatrixOrder.Append );
            // Starting at minus half the measured width centers the rotated text on that point.
            // For example, a width of 80 starts it at -40. Restore then undoes both transforms.
            g.DrawString( this.intensityLable , this.defaultFont , myBrush , -( sz.Width / 2 ) , 0 );
            g.Restore( gstate );
        }

        /// <summary>
        /// The order matters. The font is set before the title and margin sizes are measured.
        /// multiProp is assigned before CalcGraphSize reads SpectrumDisp.Count. CalcShiftValues
        /// runs before CalcGraphSize, which uses the shift values.
        /// </summary>
        public void SetDrawprops( DrawParams param , MultiDisplaySettingsProp drawProp )
        {
            drawParams = param;
            this.SetDefaultFont( param.FontSize );

            
            multiProp = drawProp;
            this.PrepareGraphTitle( );
            this.PrepareBottomSpace( );
            CalcRightLeftMargins( );
            CalcShiftValues( );
            CalcGraphSize( );
            this.PrepareLabels( );
            this.Calc3DBoundryPoints( );
        }

        /// <summary>
        /// For example, width 600 with margins 80 and 20 gives 500. Subtracting shiftWidth times
        /// (Count - 1), which is 0 here, leaves nWidth 500. An empty SpectrumDisp makes the factor
        /// -1, but a zero shift still subtracts nothing.
        /// </summary>
        protected void CalcGraphSize( )
        {
            int heightBelowTitle = height - graphTitleSpace;
            int widthInsideMargins = width - marginLeft - marginRight;
            int totalShiftW = shiftWidth * ( multiProp.SpectrumDisp.Count - 1 );
            int totalShiftH = shiftHeight * ( multiProp.SpectrumDisp.Count - 1 );

            nWidth = widthInsideMargins - totalShiftW;
            nHeight = heightBelowTitle - totalShiftH - graphBottomspace;
        }
    }
}
