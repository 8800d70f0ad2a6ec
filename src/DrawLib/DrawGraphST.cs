namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	/// <summary>
	/// A spectrum graph for the processing views (curve fitting, spectrum calculation, profile
	/// comparison): a <see cref="DrawGraph"/> with grid lines and values set per axis, peak names
	/// and a label in the plot.
	/// </summary>
	public class DrawGraphST : DrawGraph
	{
		private readonly DrawPeakNames peakNames;
		private DrawLabel label;
		private int labelFontSize;

		/// <summary>
		/// Initializes a graph with no peaks and no label (see <see cref="DrawGraph()"/> for the rest).
		/// </summary>
		public DrawGraphST()
			: base()
		{
			this.peakNames = new DrawPeakNames();
		}

		/// <summary>
		/// Sets the upper Y limit, keeping the Y values.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetYMax(double value)
		{
			this.SetYValuesYminYmax(this.YValues, this.YMin, value);
		}

		/// <summary>
		/// Sets the lower Y limit, keeping the Y values.
		/// </summary>
		/// <param name="value">The limit.</param>
		public void SetYMin(double value)
		{
			this.SetYValuesYminYmax(this.YValues, value, this.YMax);
		}

		/// <summary>
		/// Sets the colour of the vertical grid lines.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetXGridColor(Color color)
		{
			this.XScale.SetGridColor(color);
		}

		/// <summary>
		/// Sets the colour of the horizontal grid lines.
		/// </summary>
		/// <param name="color">The colour.</param>
		public void SetYGridColor(Color color)
		{
			this.YScale.SetGridColor(color);
		}

		/// <summary>
		/// Turns the vertical grid lines (at the wavelength ticks) on or off.
		/// </summary>
		/// <param name="req">On for grid lines.</param>
		public void SetXGridLines(Required req)
		{
			this.XScale.SetGridLines(req);
		}

		/// <summary>
		/// Turns the horizontal grid lines (at the intensity ticks) on or off.
		/// </summary>
		/// <param name="req">On for grid lines.</param>
		public void SetYGridLines(Required req)
		{
			this.YScale.SetGridLines(req);
		}

		/// <summary>
		/// Shows or hides the wavelength values under the axis.
		/// </summary>
		/// <param name="req">On to show them.</param>
		public void SetXValueDisplay(Required req)
		{
			this.XScale.SetXValueDisplay(req);
		}

		/// <summary>
		/// Shows or hides the lowest intensity value.
		/// </summary>
		/// <param name="req">On to show it.</param>
		public void SetYStartValue(Required req)
		{
			this.YScale.SetYFirstValue(req);
		}

		/// <summary>
		/// Shows or hides the highest intensity value.
		/// </summary>
		/// <param name="req">On to show it.</param>
		public void SetYLastValue(Required req)
		{
			this.YScale.SetYLastValue(req);
		}

		/// <summary>
		/// Sets the peaks to name: their names, wavelengths and intensities, the direction of the
		/// names and their colour.
		/// </summary>
		/// <param name="names">The names; an empty name is skipped.</param>
		/// <param name="wavelengths">The wavelengths, in the unit of the X values.</param>
		/// <param name="intensities">The intensities, in the unit of the Y values.</param>
		/// <param name="direction">Horizontal or vertical names.</param>
		/// <param name="color">The colour of the names.</param>
		public void SetPeaks(string[] names, double[] wavelengths, double[] intensities, Direction direction, Color color)
		{
			float[] x = null;
			float[] y = null;
			if (names != null && wavelengths != null && intensities != null)
			{
				int count = Math.Min(names.Length, Math.Min(wavelengths.Length, intensities.Length));
				x = new float[count];
				y = new float[count];
				for (int i = 0; i < count; i++)
				{
					x[i] = (float)wavelengths[i];
					y[i] = (float)intensities[i];
				}
			}

			this.peakNames.SetPeaks(names);
			this.peakNames.SetPeakPos(x, y);
			this.peakNames.SetDirection(direction);
			this.peakNames.SetPKColor(color);
		}

		/// <summary>
		/// Sets a label drawn in the plot.
		/// </summary>
		/// <param name="labels">The texts.</param>
		/// <param name="colors">Their colours.</param>
		/// <param name="alignment">The place.</param>
		/// <param name="direction">Horizontal or vertical text.</param>
		public void SetLabel(List<string> labels, List<Color> colors, Alignment alignment, Direction direction)
		{
			this.label = new DrawLabel();
			this.label.SetLabel(labels, colors, alignment, direction);
		}

		/// <summary>
		/// Sets the font size of the axis values, the peak names and the label.
		/// </summary>
		/// <param name="fontSize">The size in points; 0 or less means one that follows the width of the plot.</param>
		public override void SetFontSize(int fontSize)
		{
			base.SetFontSize(fontSize);
			this.labelFontSize = fontSize;
		}

		/// <summary>
		/// Draws the graph, then the peak names and the label over it.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface.</param>
		/// <param name="height">The height of the surface.</param>
		public override void Draw(Graphics g, int width, int height)
		{
			base.Draw(g, width, height);
			if (g == null || this.Width <= 0 || this.Height <= 0)
			{
				return;
			}

			this.peakNames.SetOrigin(this.Origin);
			this.peakNames.SetOriginWidthHeight(this.Width, this.Height);
			this.peakNames.SetXMin(this.XMin);
			this.peakNames.SetXMax(this.XMax);
			this.peakNames.SetYMin(this.YMin);
			this.peakNames.SetYMax(this.YMax);
			this.peakNames.SetDrawDirection(this.XScale.CurrentDirection);
			this.peakNames.SetFont(null, this.labelFontSize);
			this.peakNames.Draw(g, width, height);

			if (this.label != null)
			{
				this.label.SetOrigin(this.Origin, this.Width, this.Height);
				this.label.SetFontSize(this.labelFontSize);
				this.label.Draw(g, width, height);
			}
		}
	}
}
