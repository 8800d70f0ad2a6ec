namespace Calvetix.XB.Epma.Data
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The properties of a data file itself.
	/// </summary>
	[PropsClass]
	public class DataFileProp : PropsBase
	{
		/// <summary>
		/// The items of the properties.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The comment on the sample.</summary>
			[PropItem(typeof(string))]
			Comment,
			/// <summary>The analyser whose data the file holds.</summary>
			[PropItem(typeof(AnalyzerType))]
			Analyzer
		}

		/// <summary>
		/// Initializes empty properties.
		/// </summary>
		public DataFileProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets or sets the comment on the sample.</summary>
		public string Comment
		{
			get { return (string)this[Item.Comment]; }
			set { this[Item.Comment] = value; }
		}

		/// <summary>Gets or sets the analyser whose data the file holds.</summary>
		public AnalyzerType Analyzer
		{
			get { return (AnalyzerType)this[Item.Analyzer]; }
			set { this[Item.Analyzer] = value; }
		}
	}
}
