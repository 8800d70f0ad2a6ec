namespace Calvetix.XB.Epma.Data
{
	using System.IO;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Condition;

	/// <summary>
	/// A data file: a folder holding the measurement condition, the file's own properties, the list settings
	/// and one folder per data item.
	/// </summary>
	public class DataFile
	{
		private const string ConditionFileName = "\\condition.config";
		private const string PropsFileName = "\\file.config";
		private const string ListPropsFileName = "\\draw.config";

		/// <summary>
		/// Initializes the data file of a folder.
		/// </summary>
		/// <param name="filePath">The folder, ending in <c>Group\Sample\Subset\Name.dat</c>.</param>
		internal DataFile(string filePath)
		{
			this.FilePath = filePath;
			this.Props = new DataFileProp();
		}

		/// <summary>Gets the folder of the data file.</summary>
		public string FilePath { get; private set; }

		/// <summary>Gets the measurement condition (a <see cref="CondSTProp"/>).</summary>
		public PropsBase Condition { get; internal set; }

		/// <summary>Gets the data file's own properties.</summary>
		public DataFileProp Props { get; private set; }

		/// <summary>Gets the list of the data items.</summary>
		public DataList DataList { get; internal set; }

		/// <summary>
		/// Reads the condition and the properties, makes the list for the analyser, one data item per measured
		/// channel of the first measure sequence, loads each item and the list settings.
		/// </summary>
		public void Open()
		{
			CondSTProp condition = new CondSTProp();
			condition.Load(this.FilePath + ConditionFileName);
			this.Condition = condition;
			this.Props.Load(this.FilePath + PropsFileName);
			this.DataList = new DataSTList();

			CondMeasureSeqProp sequence = condition.Sequences.Count > 0 ? condition.Sequences[0] : null;
			for (int slot = 0; sequence != null && slot < 5; slot++)
			{
				if ((int)sequence[(CondMeasureSeqProp.Item)slot] < 0)
				{
					continue;
				}

				DataST data = new DataST();
				data.DataFile = this;
				data.Channel = slot + 1;
				data.Sequence = 0;
				this.DataList.AddData(data);
				data.Load(this.ItemFolder(this.DataList.Count - 1));
			}

			this.DataList.LoadListProps(this, this.FilePath);
		}

		/// <summary>
		/// Saves what has changed: each changed data item into its folder, the condition, the properties and the
		/// list settings.
		/// </summary>
		public void Close()
		{
			Directory.CreateDirectory(this.FilePath);
			for (int i = 0; i < this.DataList.Count; i++)
			{
				Data data = (Data)this.DataList[i];
				if (data.Dirty || data.DataProp.Dirty)
				{
					data.SaveAs(this.ItemFolder(i));
					data.DataProp.ClearDirty();
				}
			}

			SaveChanged(this.Condition, this.FilePath + ConditionFileName);
			SaveChanged(this.Props, this.FilePath + PropsFileName);
			PropsBase listProps = this.DataList.DataListProp;
			if (listProps.Dirty || !File.Exists(this.FilePath + ListPropsFileName))
			{
				this.DataList.SaveListProps(this, this.FilePath);
				listProps.ClearDirty();
			}
		}

		private static void SaveChanged(PropsBase props, string path)
		{
			if (props.Dirty || !File.Exists(path))
			{
				props.SaveAs(path);
				props.ClearDirty();
			}
		}

		private string ItemFolder(int index)
		{
			return this.FilePath + "\\data" + (index + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
