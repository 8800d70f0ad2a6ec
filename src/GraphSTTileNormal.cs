using System;
using System.Collections.Generic;
using System.Drawing;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.Types;

namespace Calvetix.XB.Epma.Data
{
    /// <summary>
    /// Tile view: each spectrum of the display list has a row of its own, with its own intensity
    /// scale, its own wavelength axis under the row and its own legend.
    /// </summary>
    internal class GraphSTTileNormal : GraphSTOverlap
    {
        // Room under every row but the last for its wavelength values; the last row uses the
        // bottom space, like the overlap views.
        private int axisSpace = 0;

        public GraphSTTileNormal( ) : base( )
        {
            drawLabel = new DrawLabel( );
            legendLabels = new List<string>( );
            legendColors = new List<Color>( );
        }

        /// <summary>
        /// Entry 0 of the display list is the top row. Each row clips to its own frame.
        /// </summary>
        protected void DrawMultiGraph( Graphics g , int width , int height )
        {
            if( this.dataList.Count == 0 )
                return;

            for( int m = 0 ; m < multiProp.SpectrumDisp.Count ; m++ )
            {
                SpectrumDispProp disp = multiProp.SpectrumDisp[ m ];
                if( disp.dataIndex < 0 || disp.dataIndex >= this.dataList.Count )
                    continue;
                DataST data = ( DataST )this.dataList[ disp.dataIndex ];
                STDataProcProp dataProp = ( STDataProcProp )data.DataProp;

                PointF [ ] pnts = RowPolygon( m );
                grhPath.Reset( );
                grhPath.AddPolygon( pnts );

                drawParams = new DrawParams( );
                drawParams.Coord.X = ( int )( origin.X + marginLeft );
                drawParams.Coord.Y = RowTop( m );
                drawParams.Coord.Width = nWidth;
                drawParams.Coord.Height = nHeight;
                drawParams.GraphicsPath = new GraphicsPathProp( );
                drawParams.GraphicsPath.SetPoint( pnts );

                drawParams.AxisColor = multiProp.GraphDisplay.AxisColor;
                drawParams.LineColor = disp.SpectrumLineColor;
                drawParams.LineStyle = disp.SpectrumLineStyle;
                drawParams.PeakColor = disp.PeakLabelColor;
                drawParams.PeakFontSize = disp.PeakLabelFontSize;
                drawParams.Xray = multiProp.CommonSetting.PeakName;
                drawParams.PeakVertical = multiProp.CommonSetting.Vertical;

                this.SetRowRange( drawParams , disp , m );
                this.AdjustXMinMax( drawParams );

                drawParams.YMax = disp.IntensityFS;
                drawParams.YMin = disp.IntensityBG;
                this.AdjustYMinMax( disp.dataIndex , drawParams );

                drawParams.IntUnit = multiProp.CommonSetting.UnitY.ToString( );
                drawParams.WLUnit = multiProp.CommonSetting.UnitX.ToString( );
                drawParams.WaveFormType = multiProp.CommonSetting.WaveformType;
                if( multiProp.CommonSetting.Log == true )
                    drawParams.ScaleType = IntensityScaleTypes.LOG;
                drawParams.PeakDisplay = multiProp.CommonSetting.ElementName;

                GraphicsUtility.DrawData( g , width , height , data , drawParams );

                if( multiProp.AnalysisParamProp.AnalysisPoint == true )
                {
                    GraphSTViewST graphST = new GraphSTViewST( );
                    drawParams.TotalDwellTime = data.DwellTime( );
                    graphST.SetDrawParams( drawParams );
                    graphST.SetXValues( data.GetWavelengthArray( drawParams ) );
                    double [ ] yValueArray = data.GetIntensityArray( drawParams );
                    graphST.SetYValues( yValueArray );
                    this.SetClips( g );
                    graphST.DrawAnaliticalLine( g , width , height , dataProp.STProcess.PeakInfo , yValueArray );
                    g.ResetClip( );
                }

                this.DrawHorizontalScale( g , width , height , drawParams );
                this.DrawVerticleScale( g , width , height , drawParams );
                this.DrawNote( g , width , height , disp , dataProp.STProcess.DrawNoteLablePos , drawParams );
            }
        }

        /// <summary>
        /// A row has an axis of its own, so it shows its own spectrum's range (DataST.Draw applies
        /// the wavelength shift to the curve). An entry without a range falls back to the common one.
        /// </summary>
        protected virtual void SetRowRange( DrawParams param , SpectrumDispProp disp , int row )
        {
            bool ownRange = disp.WavelengthStart != disp.WavelengthEnd;
            param.XMax = ownRange ? disp.WavelengthStart : multiProp.MaxWL;
            param.XMin = ownRange ? disp.WavelengthEnd : multiProp.MinWL;
        }

        // Counted up from the bottom space like the overlap views; a remainder goes to the title.
        private int RowTop( int row )
        {
            return ( int )( origin.Y + this.height - graphBottomspace - nHeight
                - ( multiProp.SpectrumDisp.Count - 1 - row ) * shiftHeight );
        }

        private PointF [ ] RowPolygon( int row )
        {
            float left = origin.X + marginLeft;
            float top = RowTop( row );
            return new PointF [ ] { new PointF( left , top + nHeight ) , new PointF( left , top ) ,
                new PointF( left + nWidth , top ) , new PointF( left + nWidth , top + nHeight ) ,
                new PointF( left , top + nHeight ) };
        }

        /// <summary>
        /// The row's legend: the note (else the name) in the line colour, at the row's top right,
        /// moved by the spectrum's stored offset (RPSx, RPSy).
        /// </summary>
        private void DrawNote( Graphics g , int width , int height , SpectrumDispProp disp , PeakPosProp pos , DrawParams param )
        {
            legendLabels.Clear( );
            legendColors.Clear( );
            legendLabels.Add( string.IsNullOrEmpty( disp.Note ) ? disp.DataName : disp.Note );
            legendColors.Add( disp.SpectrumLineColor );

            PointF org = new PointF( param.Coord.X , param.Coord.Y );
            drawLabel.SetOrigin( org , param.Coord.Width - ( int )defaultFont.Size , param.Coord.Height );
            drawLabel.SetLabel( legendLabels , legendColors , Alignment.NorthEast , DrawLib.Direction.HORIZONTAL );
            drawLabel.SetLineRequest( Required.NO );
            drawLabel.SetBorderRequest( Required.NO );

            float locX = 0 , locY = 0;
            int labelWidth = 0;
            int labelHeight = 0;
            drawLabel.GetLoc( g , ref locX , ref locY , ref labelWidth , ref labelHeight );

            // Stored as the overlap views store it, but per row.
            pos.GraphLocX = param.Coord.X;
            pos.GraphLocY = param.Coord.Y;
            pos.Width = param.Coord.Width;
            pos.Height = param.Coord.Height;
            pos.RPx = ( locX - 2 ) / param.Coord.Width;
            pos.RPy = ( locY - 2 ) / param.Coord.Height;
            pos.LabelWidth = labelWidth;
            pos.LabelHeight = labelHeight;

            org.X += ( int )Math.Round( pos.RPSx * pos.Width );
            org.Y += ( int )Math.Round( pos.RPSy * pos.Height );
            drawLabel.SetOrigin( org , param.Coord.Width - ( int )defaultFont.Size , param.Coord.Height );
            drawLabel.Draw( g , width , height );
        }

        private void DrawVerticleScale( Graphics g , int width , int height , DrawParams param )
        {
            DrawLib.DrawVerticalScale scale = new DrawLib.DrawVerticalScale( );

            scale.SetColor( multiProp.GraphDisplay.AxisColor );
            scale.SetOriginWidthHeight( new PointF( param.Coord.X , param.Coord.Y ) , param.Coord.Width , param.Coord.Height );
            scale.SetBottomPoint( new PointF( param.Coord.X , param.Coord.Y + param.Coord.Height ) );
            scale.SetTopPoint( new PointF( param.Coord.X , param.Coord.Y ) );
            scale.SetBottomValue( param.YMin );
            scale.SetTopValue( param.YMax );
            scale.SetGridColor( multiProp.GraphDisplay.GridColor );
            if( multiProp.CommonSetting.Log == true )
                scale.SetScaleType( IntensityScaleTypes.LOG );

            // A low row has room for few round values, so it shows its ends (and middle) instead.
            if( param.Coord.Height < defaultFont.Height * 6 )
            {
                scale.SetMinMaxScale( MinMaxScaleOnly.Linear );
                scale.SetYMiddleValue( param.Coord.Height < defaultFont.Height * 3 ? Required.NO : Required.YES );
            }

            // Grid lines when the YAxis flag is set, as DataST and the 3D view read it.
            scale.SetGridLines( multiProp.GraphDisplay.YAxis ? Required.YES : Required.NO );
            scale.SetFontName( multiProp.FontName );
            scale.SetFontSize( multiProp.DefaultFontHeight );

            scale.Draw( g , width , height );
        }

        private void DrawHorizontalScale( Graphics g , int width , int height , DrawParams param )
        {
            DrawLib.DrawHorizontalScale scale = new DrawLib.DrawHorizontalScale( );

            scale.SetXValueDisplay( param.XValueDisplay );
            scale.SetColor( multiProp.GraphDisplay.AxisColor );
            scale.SetOriginWidthHeight( new PointF( param.Coord.X , param.Coord.Y ) , param.Coord.Width , param.Coord.Height );
            // Energy runs the other way, as DataST.Draw draws the curve.
            if( multiProp.CommonSetting.UnitX == WavelengthUnit.KEV )
                scale.SetDirection( DrawDirection.INV_HORIZONTAL );
            else
                scale.SetDirection( DrawDirection.HORIZONTAL );
            scale.SetGridColor( multiProp.GraphDisplay.GridColor );
            scale.SetGridLines( multiProp.GraphDisplay.XAxis ? Required.YES : Required.NO );

            scale.SetLeftPoint( new PointF( param.Coord.X , param.Coord.Y + param.Coord.Height ) );
            scale.SetRightPoint( new PointF( param.Coord.X + param.Coord.Width , param.Coord.Y + param.Coord.Height ) );
            scale.SetLeftValue( param.XMin );
            scale.SetRightValue( param.XMax );
            scale.SetFontName( multiProp.FontName );
            scale.SetFontSize( multiProp.DefaultFontHeight );

            scale.Draw( g , width , height );
        }

        public void SetOriginWidthHeight( PointF origin , int width , int height )
        {
            this.origin = origin;
            this.width = width;
            this.height = height;
        }

        public void Draw( Graphics g , int width , int height )
        {
            this.DrawTitle( g , width , height );
            this.DrawIntensityUnitLabel( g );
            this.DrawWavelengthUnitLabel( g );
            this.FillGraphInsideColor( g );
            Draw3DBorder( g );
            this.DrawMultiGraph( g , width , height );
        }

        protected void FillGraphInsideColor( Graphics g )
        {
            myBrush.Color = multiProp.GraphDisplay.GraphInBkgColor;
            for( int m = 0 ; m < multiProp.SpectrumDisp.Count ; m++ )
                g.FillRectangle( myBrush , ( int )origin.X + marginLeft , RowTop( m ) , nWidth , nHeight );
        }

        // Top and right edge of every row; the left and bottom edges come from the row's scales.
        protected void Draw3DBorder( Graphics g )
        {
            myPen.Color = multiProp.GraphDisplay.AxisColor;
            System.Drawing.Drawing2D.SmoothingMode savedMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            int left = ( int )origin.X + marginLeft;
            for( int m = 0 ; m < multiProp.SpectrumDisp.Count ; m++ )
            {
                int top = RowTop( m );
                g.DrawLine( myPen , left , top , left + nWidth , top );
                g.DrawLine( myPen , left + nWidth , top , left + nWidth , top + nHeight );
            }
            g.SmoothingMode = savedMode;
        }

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

        protected override void CalcShiftValues( )
        {
            shiftWidth = 0;
            axisSpace = this.RowSpace( );
        }

        /// <summary>Room under every row but the last: two lines for its wavelength values.</summary>
        protected virtual int RowSpace( )
        {
            return defaultFont.Height * 2;
        }

        /// <summary>
        /// N rows share the height between title and bottom space, axisSpace under each of the
        /// first N-1: 400 px, 3 rows, axisSpace 30 give rows of 113 px, 143 px apart. shiftHeight
        /// is that pitch; it also centres the inherited intensity label.
        /// </summary>
        protected void CalcGraphSize( )
        {
            int count = Math.Max( multiProp.SpectrumDisp.Count , 1 );
            int tmpHeight = height - graphTitleSpace - graphBottomspace;

            nWidth = Math.Max( width - marginLeft - marginRight , 1 );
            nHeight = Math.Max( ( tmpHeight - axisSpace * ( count - 1 ) ) / count , 1 );
            shiftHeight = nHeight + axisSpace;
        }
    }
}
