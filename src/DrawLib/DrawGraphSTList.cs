namespace Calvetix.XB.Epma.DrawLib
{
	using System.Collections.Generic;
	using System.Drawing;

	/// <summary>
	/// Several <see cref="DrawGraphST"/> drawn in turn over one another: the first usually with
	/// its background, axes and border, the others with their curves only.
	/// </summary>
	public class DrawGraphSTList
	{
		private readonly List<DrawGraphST> graphs;

		/// <summary>
		/// Initializes an empty list.
		/// </summary>
		public DrawGraphSTList()
		{
			this.graphs = new List<DrawGraphST>();
		}

		/// <summary>
		/// Adds a graph, drawn after those already added.
		/// </summary>
		/// <param name="graph">The graph; null is ignored.</param>
		public void Add(DrawGraphST graph)
		{
			if (graph != null)
			{
				this.graphs.Add(graph);
			}
		}

		/// <summary>
		/// Draws the graphs in the order they were added.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width of the surface.</param>
		/// <param name="height">The height of the surface.</param>
		public void Draw(Graphics g, int width, int height)
		{
			foreach (DrawGraphST graph in this.graphs)
			{
				graph.Draw(g, width, height);
			}
		}
	}
}
