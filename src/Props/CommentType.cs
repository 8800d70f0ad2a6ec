namespace Calvetix.XB.Epma.Props
{
	/// <summary>
	/// The results that a text or table of a report shows.
	/// </summary>
	public enum CommentType
	{
		/// <summary>The coefficients of a peak synthesis.</summary>
		PeakSynthesis,
		/// <summary>The curves of a curve fitting.</summary>
		CurveFitting
	}
}
