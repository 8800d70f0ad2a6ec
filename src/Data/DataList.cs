namespace Calvetix.XB.Epma.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.DrawLib;
	using Calvetix.XB.Epma.Props;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The data items of one data file, with the settings, pictures and reports of the list.
	/// </summary>
	[Serializable]
	public class DataList : ISerializable, IEnumerable<IData>
	{
		/// <summary>The data items.</summary>
		protected List<IData> dataList = new List<IData>();

		private readonly AnalyzerType analyzerType;

		/// <summary>
		/// Initializes an empty list.
		/// </summary>
		/// <param name="type">The analyser whose data the list holds.</param>
		public DataList(AnalyzerType type)
		{
			this.analyzerType = type;
		}

		/// <summary>
		/// Initializes a list from its serialized settings.
		/// </summary>
		/// <param name="info">The serialized data.</param>
		/// <param name="context">The context.</param>
		protected DataList(SerializationInfo info, StreamingContext context)
		{
			this.analyzerType = (AnalyzerType)info.GetValue("AnalyzerType", typeof(AnalyzerType));
			string propsType = info.GetString("DataListPropType");
			if (!string.IsNullOrEmpty(propsType))
			{
				this.DataListProp = (PropsBase)Activator.CreateInstance(Type.GetType(propsType, true));
				this.DataListProp.LoadXml(info.GetString("DataListProp"));
			}
		}

		/// <summary>Gets the settings of the list.</summary>
		public PropsBase DataListProp { get; protected set; }

		/// <summary>Gets the number of data items.</summary>
		public int Count
		{
			get { return this.dataList.Count; }
		}

		/// <summary>Gets a data item.</summary>
		/// <param name="index">The index of the item.</param>
		public IData this[int index]
		{
			get { return this.dataList[index]; }
		}

		/// <summary>Removes every data item.</summary>
		public void ClearData()
		{
			this.dataList.Clear();
		}

		/// <summary>Adds a data item.</summary>
		/// <param name="data">The item.</param>
		public void AddData(IData data)
		{
			this.dataList.Add(data);
		}

		/// <summary>Enumerates the data items.</summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<IData> GetEnumerator()
		{
			return this.dataList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.dataList.GetEnumerator();
		}

		/// <summary>
		/// Writes the analyser type and the list settings; the data items stay in their files.
		/// </summary>
		/// <param name="info">The serialized data.</param>
		/// <param name="context">The context.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("AnalyzerType", this.analyzerType);
			info.AddValue("DataListPropType", this.DataListProp == null ? string.Empty : this.DataListProp.GetType().AssemblyQualifiedName);
			info.AddValue("DataListProp", this.DataListProp == null ? string.Empty : this.DataListProp.SaveXml());
		}

		/// <summary>
		/// Draws a report picture.
		/// </summary>
		/// <param name="type">The report data type.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <returns>The picture, or null when the list draws none of that type.</returns>
		public virtual MemoryStream MakeImage(ReportDataTypeBase type, int width, int height)
		{
			return null;
		}

		/// <summary>
		/// Draws the list into a picture.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="props">The drawing settings.</param>
		/// <returns>The picture.</returns>
		public virtual MemoryStream MakeImage(int width, int height, PropsBase props)
		{
			using (EnhancedMetafile emf = new EnhancedMetafile(width, height))
			{
				this.Draw(emf.Graphics, width, height, props);
				return emf.MemoryStream;
			}
		}

		/// <summary>
		/// Draws the result of a spectrum calculation into a picture.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="props">The calculation settings.</param>
		/// <returns>The picture, or null when the list calculates nothing.</returns>
		public virtual MemoryStream MakeCalcImage(int width, int height, PropsBase props)
		{
			return null;
		}

		/// <summary>
		/// Draws the thumbnail of the list into a picture.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <returns>The picture.</returns>
		public MemoryStream MakeThumbnail(int width, int height)
		{
			using (EnhancedMetafile emf = new EnhancedMetafile(width, height))
			{
				this.DrawThumbnail(emf.Graphics, width, height);
				return emf.MemoryStream;
			}
		}

		/// <summary>
		/// Draws the list.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="props">The drawing settings.</param>
		public virtual void Draw(Graphics g, int width, int height, PropsBase props)
		{
		}

		/// <summary>
		/// Gets the text table of a report.
		/// </summary>
		/// <param name="type">The report data type.</param>
		/// <param name="textArray">The cells.</param>
		/// <param name="formatArray">The cell formats.</param>
		/// <returns>Whether a table was made.</returns>
		public virtual bool GetText(ReportDataTypeBase type, out string[,] textArray, out ReportGridCellFormat[,] formatArray)
		{
			textArray = null;
			formatArray = null;
			return false;
		}

		/// <summary>
		/// Gets whether the list can report a report data type.
		/// </summary>
		/// <param name="type">The report data type.</param>
		/// <returns>Whether a data item matches.</returns>
		public virtual bool MatchesType(ReportDataTypeBase type)
		{
			return this.FindMatch(type) != null;
		}

		/// <summary>
		/// Gets the report data types that the list offers.
		/// </summary>
		/// <param name="baseType">The base report data type.</param>
		/// <returns>The types.</returns>
		public virtual IList<ReportDataTypeBase> GetAvailableTypes(ReportDataTypeBase baseType)
		{
			return new List<ReportDataTypeBase>();
		}

		/// <summary>
		/// Reads the list settings of a data file.
		/// </summary>
		/// <param name="datafile">The data file.</param>
		/// <param name="path">The folder of the data file.</param>
		public virtual void LoadListProps(DataFile datafile, string path)
		{
		}

		/// <summary>
		/// Writes the list settings of a data file.
		/// </summary>
		/// <param name="datafile">The data file.</param>
		/// <param name="path">The folder of the data file.</param>
		public virtual void SaveListProps(DataFile datafile, string path)
		{
		}

		/// <summary>
		/// Ends the measurement of a data file.
		/// </summary>
		/// <param name="dataFile">The data file.</param>
		public virtual void OnMeasureEnd(DataFile dataFile)
		{
		}

		/// <summary>
		/// Draws the thumbnail of the list.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		protected virtual void DrawThumbnail(Graphics g, int width, int height)
		{
		}

		/// <summary>
		/// Finds the data item that a report data type names.
		/// </summary>
		/// <param name="type">The report data type.</param>
		/// <returns>The item, or null.</returns>
		protected virtual IData FindMatch(ReportDataTypeBase type)
		{
			return null;
		}
	}
}
