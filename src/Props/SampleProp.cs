namespace Calvetix.XB.Epma.Props
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The sample that a new data file belongs to: the group, sample and subset folders it is
	/// written under, its file name, comment and analyst.
	/// </summary>
	[PropsClass]
	public class SampleProp : PropsBase
	{
		/// <summary>
		/// The items of the sample.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The group folder.</summary>
			[PropItem(typeof(string))]
			GroupName,
			/// <summary>The sample folder.</summary>
			[PropItem(typeof(string))]
			SampleName,
			/// <summary>The subset folder.</summary>
			[PropItem(typeof(string))]
			SubsetName,
			/// <summary>The comment of the sample.</summary>
			[PropItem(typeof(string))]
			SampleComment,
			/// <summary>The analyst.</summary>
			[PropItem(typeof(string))]
			Analyzer,
			/// <summary>The name of the data file.</summary>
			[PropItem(typeof(string))]
			FileName,
			/// <summary>Whether a time stamp is added to the file name.</summary>
			[PropItem(typeof(DataFileNameTimeStamp))]
			TimeStamp
		}

		/// <summary>
		/// Initializes a sample with empty names and no time stamp.
		/// </summary>
		public SampleProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets or sets the group folder.</summary>
		public string GroupName
		{
			get { return (string)this[Item.GroupName]; }
			set { this[Item.GroupName] = value; }
		}

		/// <summary>Gets or sets the sample folder.</summary>
		public string SampleName
		{
			get { return (string)this[Item.SampleName]; }
			set { this[Item.SampleName] = value; }
		}

		/// <summary>Gets or sets the subset folder.</summary>
		public string SubsetName
		{
			get { return (string)this[Item.SubsetName]; }
			set { this[Item.SubsetName] = value; }
		}

		/// <summary>Gets or sets the comment of the sample.</summary>
		public string SampleComment
		{
			get { return (string)this[Item.SampleComment]; }
			set { this[Item.SampleComment] = value; }
		}

		/// <summary>Gets or sets the analyst.</summary>
		public string Analyzer
		{
			get { return (string)this[Item.Analyzer]; }
			set { this[Item.Analyzer] = value; }
		}

		/// <summary>Gets or sets the name of the data file.</summary>
		public string FileName
		{
			get { return (string)this[Item.FileName]; }
			set { this[Item.FileName] = value; }
		}

		/// <summary>Gets or sets whether a time stamp is added to the file name.</summary>
		public DataFileNameTimeStamp TimeStamp
		{
			get { return (DataFileNameTimeStamp)this[Item.TimeStamp]; }
			set { this[Item.TimeStamp] = value; }
		}
	}
}
