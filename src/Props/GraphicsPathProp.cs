namespace Calvetix.XB.Epma.Props
{
	using System.Drawing;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// An optional polygon, such as the clip outline of a graph.
	/// </summary>
	[PropsClass]
	public class GraphicsPathProp : PropsBase
	{
		/// <summary>
		/// The items of the polygon.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The corner points; none when no polygon is set.</summary>
			[PropItem(typeof(PointF[]))]
			Points
		}

		/// <summary>
		/// Initializes a setting with no polygon.
		/// </summary>
		public GraphicsPathProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>
		/// Gets the corner points.
		/// </summary>
		/// <returns>The points, or null when no polygon is set.</returns>
		public PointF[] GetPoint()
		{
			return (PointF[])this[Item.Points];
		}

		/// <summary>
		/// Sets the corner points.
		/// </summary>
		/// <param name="points">The points, or null for no polygon.</param>
		public void SetPoint(PointF[] points)
		{
			this[Item.Points] = points;
		}
	}
}
