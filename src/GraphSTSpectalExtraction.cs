/*
 * Draws an ST spectrum through the base GraphST, then adds three text labels: the intensity unit
 * inside at the bottom left, the wavelength unit inside at the right, and a crystal, channel and
 * beam-condition caption outside at the top right. SetDrawParams keeps its own copy of the plot
 * rectangle for these labels. SetXrayProp and SetCondProp must supply their objects before Draw,
 * because the caption reads both.
 */
using System.Drawing;
using System.Collections.Generic;

using Calvetix.XB.Epma.Props ;
using Calvetix.XB.Epma.Types ;
using Calvetix.XB.Epma.DrawLib ;
using Calvetix.XB.Epma.Condition;
using Calvetix.XB.Epma.Foundation;
using Calvetix.XB.Epma.Graph.Property;

namespace Calvetix.XB.Epma.Data
{
    class GraphSTSpectalExtraction : GraphST
    {
        /// <summary>
        /// These supply the crystal name and channel, and the beam voltage and current, for the
        /// caption.
        /// </summary>
        private XRayProp xrayProp;
        private CondSTProp cond;
        /// <summary>
        /// Copy of the DrawParams rectangle, used only to place the extra labels.
        /// </summary>
        private PointF origin;
        private int width;
        private int height;

        public override void Draw(Graphics g, int width, int height)
        {
            base.Draw(g, width, height);
            
            DrawSpectExtractionLabel(g);
        }

        /// <summary>
        /// The rectangle is stored before forwarding to the base, so the labels use the same area
        /// as the plot.
        /// </summary>
        public void SetDrawParams(DrawParams param)
        {
            this.origin = new PointF(param.Coord.X, param.Coord.Y);
            this.width = param.Coord.Width;
            this.height = param.Coord.Height;
            base.SetDrawParams(param);
        }
        private void DrawSpectExtractionLabel(Graphics graphics)
        {
            // Y軸 - label
            List<string> labels = new List<string>();
            List<Color> colors = new List<Color>();
            // Each unit is wrapped in parentheses and drawn in the axis colour.
            labels.Add("(" + drawParams.IntUnit + ")");
            colors.Add(drawParams.AxisColor);

            DrawLabel intensityLabel = new DrawLabel();
            intensityLabel.SetOrigin(new PointF(this.origin.X, this.origin.Y), this.width, this.height);
            intensityLabel.SetFontSize(this.drawParams.FontSize);
            intensityLabel.SetLabel(labels, colors, Alignment.INNER_BOTTOM_LEFT, Direction.HORIZONTAL);
            intensityLabel.Draw(graphics, width, height);
            
            //X軸に単位
            labels = new List<string>();
            colors = new List<Color>();
            labels.Add("(" + drawParams.WLUnit + ")");
            colors.Add(drawParams.AxisColor);
            
            DrawLabel waveLengthLabel = new DrawLabel();
            waveLengthLabel.SetOrigin(new PointF(this.origin.X, this.origin.Y), this.width, this.height);
            waveLengthLabel.SetFontSize(this.drawParams.FontSize);
            waveLengthLabel.SetLabel(labels, colors, Alignment.INNER_RIGHT, Direction.HORIZONTAL);
            waveLengthLabel.Draw(graphics, width, height);

            // How much the caption contains depends on the plot width.
            string str = GetLabelString(graphics);

            labels = new List<string>();
            colors = new List<Color>();
            labels.Add(str);
            colors.Add(drawParams.AxisColor);

            DrawLabel xRayLabel = new DrawLabel();
            xRayLabel.SetOrigin(new PointF(this.origin.X, this.origin.Y), this.width, this.height);
            xRayLabel.SetFontSize(this.drawParams.FontSize);
            xRayLabel.SetLabel(labels, colors, Alignment.OUTER_TOP_RIGHT, Direction.HORIZONTAL);
            xRayLabel.Draw(graphics, width, height);
        }

        public void SetXrayProp(XRayProp xrays)
        {
            this.xrayProp = xrays;
        }

        public void SetCondProp(CondSTProp condition)
        {
            this.cond = condition;
        }

        /// <summary>
        /// Builds "crystal/CH" plus the channel, and adds voltage and current only when all four
        /// strings, measured in a 9-point font, fit the plot width. For example, widths of 40, 45,
        /// 60 and 25 total 170, so a 300-wide plot shows the full caption and a 150-wide plot shows
        /// only crystal and channel.
        /// </summary>
        private string GetLabelString(Graphics graphics)
        {
            string ch = "CH" + this.xrayProp.Channel;
            string xrayStr = this.xrayProp.CrystalName + "/" + ch;

            string hv = this.cond.Beam.AccVoltage.InternalString + " ";
            string pc = this.cond.Beam.BeamCurrent.InternalString + " ";

            string result;
            SizeF measureLenHv ; 
            SizeF measureLenPc ;
            SizeF measureLenXRay ;
            SizeF measureLenUnit;

            int fontSize = 9;

            Font tmpFont = new Font("", fontSize);

            int layoutWidth = 200;

            measureLenHv = graphics.MeasureString(hv, tmpFont, layoutWidth);
            measureLenPc = graphics.MeasureString(pc, tmpFont, layoutWidth);
            measureLenXRay = graphics.MeasureString(xrayStr, tmpFont, layoutWidth);
            measureLenUnit = graphics.MeasureString("(" + drawParams.IntUnit + ")", tmpFont, layoutWidth);

            // Only the measured sizes are needed, so the temporary font is disposed straight away.
            tmpFont.Dispose();

            if (this.width > measureLenHv.Width + measureLenPc.Width +  measureLenXRay.Width + measureLenUnit.Width)
            {
                result = hv + pc + xrayStr;
            }
            else
            {
                result = xrayStr;
            }

            return result;
        }
    }
}
