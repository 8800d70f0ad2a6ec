/*
 * Draws a spectrum graph through the GraphST base and then overlays three text labels: the
 * bracketed intensity unit at the top left, the bracketed wavelength unit at the top right, and a
 * beam and crystal caption at the bottom left. SetDrawParams, SetXrayProp and SetCondProp must all
 * run before Draw. The label code reads the stored origin and size, and it dereferences both the
 * X-ray and condition objects. When the full caption would not fit the stored width, it is cut
 * down to the crystal and channel text.
 */
using System.Collections.Generic;
using System.Drawing;
using Calvetix.XB.Epma.Props;
using Calvetix.XB.Epma.DrawLib;
using Calvetix.XB.Epma.Data.STProps;
using Calvetix.XB.Epma.MathLib;
using Calvetix.XB.Epma.Condition;

namespace Calvetix.XB.Epma.Data
{
    /// <summary>
    /// 2窓形式共通グラフクラス
    /// </summary>
    internal class GraphSTViewList : GraphST
    {
        /// <summary>
        /// Supplies the crystal name and channel for the bottom caption; it stays null until
        /// SetXrayProp is called.
        /// </summary>
        XRayProp xrayProp;
        /// <summary>
        /// Supplies the accelerating voltage and beam current text; it stays null until SetCondProp
        /// is called.
        /// </summary>
        CondSTProp cond;
        //描画原点
        private PointF origin;
        //描画幅
        private int width;
        //描画高さ
        private int height;

        /// <summary>
        /// 描画処理を行います。
        /// </summary>
        /// <param name="g">描画ハンドル</param>
        public override void Draw(Graphics g, int width, int height)
        {
            base.Draw(g, width, height);
            // Labels are drawn after the base graph so they sit on top of it. They use the origin
            // and size stored by SetDrawParams, not the width and height passed to Draw.
            DrawViewListLabel(g);
        }

        /// <summary>
        /// This method hides the base method rather than overriding it, so the origin and size
        /// fields are filled only when it is called through a GraphSTViewList reference.
        /// </summary>
        public void SetDrawParams(DrawParams param)
        {
            //描画原点
            origin = new PointF(param.Coord.X, param.Coord.Y);
            //描画幅
            width = param.Coord.Width;
            //描画高さ
            height = param.Coord.Height;
            base.SetDrawParams(param);
        }

        private void DrawViewListLabel(Graphics graphics)
        {
            List<string> label = new List<string>();
            List<Color> color = new List<Color>();

            //ラベルを作成
            label.Add("(" + drawParams.IntUnit + ")");
            color.Add(drawParams.AxisColor);
            DrawLabel drLabel = new DrawLabel();
            drLabel.SetOrigin(new PointF(origin.X, origin.Y), width, height);
            drLabel.SetFontSize(drawParams.FontSize);
            drLabel.SetLabel(label, color, Alignment.TopLeft, Direction.Horizontal);
            drLabel.Draw(graphics, width, height);

            //ラベルを作成
            label = new List<string>();
            color = new List<Color>();
            label.Add("(" + drawParams.WLUnit + ")");
            color.Add(drawParams.AxisColor);
            drLabel = new DrawLabel();
            drLabel.SetOrigin(new PointF(origin.X, origin.Y), width, height);
            drLabel.SetFontSize(drawParams.FontSize);
            drLabel.SetLabel(label, color, Alignment.TopRight, Direction.Horizontal);
            drLabel.Draw(graphics, width, height);

            string strLabel = GetLabelString(graphics);

            //ラベルを作成
            label = new List<string>();
            color = new List<Color>();
            label.Add(strLabel);
            color.Add(drawParams.AxisColor);
            DrawLabel drawLabel = new DrawLabel();
            drawLabel.SetOrigin(new PointF(origin.X, origin.Y), width, height);
            drawLabel.SetFontSize(drawParams.FontSize);
            drawLabel.SetLabel(label, color, Alignment.BottomLeft, Direction.Horizontal);
            drawLabel.Draw(graphics, width, height);
        }

        public void SetXrayProp(XRayProp xrays)
        {
            xrayProp = xrays;
        }

        public void SetCondProp(CondSTProp condition)
        {
            cond = condition;
        }

        /// <summary>
        /// Builds the caption from channel, crystal, voltage and current, measuring each part with
        /// a 9-point font wrapped at 200 pixels. For example, parts measuring 40, 40 and 80, plus
        /// 30 for the bracketed intensity unit, total 190. A stored width of 300 then gives the
        /// full voltage, current and crystal text, while 150 gives only the crystal and channel.
        /// </summary>
        private string GetLabelString(Graphics graphics)
        {
            //ゾーン
            string ch = "CH" + this.xrayProp.Channel;
            //結晶(2D)
            string crystal = this.xrayProp.CrystalName + "/" + ch;
            
            string kv = this.cond.Beam.AccVoltage.InternalString + " ";
            string nA = this.cond.Beam.BeamCurrent.InternalString + " ";

            // 電圧<電流<結晶(2D)の幅　表示
            string strLabel;

            System.Drawing.SizeF kvWidth;
            System.Drawing.SizeF nAWidth;
            System.Drawing.SizeF crystalWidth;
            System.Drawing.SizeF bracketWidth;
            float fontSize = 9;
            Font font = new Font("", fontSize);
            int maxWidth = 200;
            kvWidth = graphics.MeasureString(kv, font, maxWidth);
            nAWidth = graphics.MeasureString(nA, font, maxWidth);
            crystalWidth = graphics.MeasureString(crystal, font, maxWidth);
            bracketWidth = graphics.MeasureString("("+this.drawParams.IntUnit+")",font,maxWidth);
            font.Dispose();

            // The test is strict, so a width exactly equal to the measured total still falls back
            // to the short caption.
            if (width > (kvWidth.Width + nAWidth.Width + crystalWidth.Width + bracketWidth.Width))
            {
                strLabel = kv + nA + crystal;
            }
            else
            {
                strLabel = crystal;
            }
            return strLabel;
        }
    }
}
