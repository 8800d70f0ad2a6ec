namespace Calvetix.XB.Epma.DrawLib
{
	using System.Drawing;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// Drawing helpers that join the graphs to the data items.
	/// </summary>
	public static class GraphicsUtility
	{
		/// <summary>
		/// Draws a data item with drawing settings.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="data">The data item; for none, nothing is drawn.</param>
		/// <param name="param">The drawing settings (a <c>DrawParams</c>).</param>
		public static void DrawData(Graphics g, int width, int height, Calvetix.XB.Epma.Data.Data data, PropsBase param)
		{
			if (data != null)
			{
				data.Draw(g, width, height, param);
			}
		}
	}
}
