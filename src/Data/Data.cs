namespace Calvetix.XB.Epma.Data
{
	using System.Drawing;
	using System.IO;
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.DrawLib;
	using Calvetix.XB.Epma.Service;

	/// <summary>
	/// The base of a data item: its place in the data file, its folder, its settings and the measurement events.
	/// </summary>
	public class Data : IData
	{
		private bool unsaved = true;

		/// <summary>
		/// Initializes a new, unsaved data item.
		/// </summary>
		public Data()
		{
		}

		/// <summary>Gets the data file that holds the item.</summary>
		public DataFile DataFile { get; internal set; }

		/// <summary>Gets the settings of the item.</summary>
		public PropsBase DataProp { get; protected set; }

		/// <summary>Gets the spectrometer channel of the item, from 1.</summary>
		public int Channel { get; internal set; }

		/// <summary>Gets the index of the measure sequence of the item.</summary>
		public int Sequence { get; internal set; }

		/// <summary>Gets whether the item has not been saved or loaded yet.</summary>
		public virtual bool Dirty
		{
			get { return this.unsaved; }
		}

		/// <summary>Gets whether the measurement of the item is complete.</summary>
		public virtual bool IsMeasureComplete
		{
			get { return false; }
		}

		/// <summary>Gets the folder that the item was last loaded from or saved to.</summary>
		protected string DataFolderPath { get; private set; }

		/// <summary>
		/// Reads the item from its folder.
		/// </summary>
		/// <param name="path">The folder of the item.</param>
		public virtual void Load(string path)
		{
			this.DataFolderPath = path;
			this.unsaved = false;
		}

		/// <summary>
		/// Writes the item into its folder, which is created when missing.
		/// </summary>
		/// <param name="path">The folder of the item.</param>
		public virtual void SaveAs(string path)
		{
			Directory.CreateDirectory(path);
			this.DataFolderPath = path;
			this.unsaved = false;
		}

		/// <summary>
		/// Draws the item into a picture.
		/// </summary>
		/// <param name="width">The width of the picture.</param>
		/// <param name="height">The height of the picture.</param>
		/// <param name="propsBase">The drawing settings.</param>
		/// <returns>The picture.</returns>
		public virtual MemoryStream MakeImage(int width, int height, PropsBase propsBase)
		{
			using (EnhancedMetafile emf = new EnhancedMetafile(width, height))
			{
				this.Draw(emf.Graphics, width, height, propsBase);
				return emf.MemoryStream;
			}
		}

		/// <summary>
		/// Draws a view of the item that its processing settings choose into a picture.
		/// </summary>
		/// <param name="width">The width of the picture.</param>
		/// <param name="height">The height of the picture.</param>
		/// <param name="param">The drawing settings.</param>
		/// <param name="processProps">The processing settings.</param>
		/// <returns>The picture.</returns>
		public virtual MemoryStream MakeSpecificImage(int width, int height, PropsBase param, PropsBase processProps)
		{
			return this.MakeImage(width, height, param);
		}

		/// <summary>
		/// Draws the item with drawing settings.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="propsBase">The drawing settings.</param>
		public virtual void Draw(Graphics g, int width, int height, PropsBase propsBase)
		{
			this.Draw(g, width, height);
		}

		/// <summary>
		/// Draws the item.
		/// </summary>
		/// <param name="g">The surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public virtual void Draw(Graphics g, int width, int height)
		{
		}

		/// <summary>Prepares the buffers of a measurement.</summary>
		/// <param name="size">The sizes of the data.</param>
		public virtual void OnMeasurePrepareData(params int[] size)
		{
		}

		/// <summary>Begins a measurement.</summary>
		public virtual void OnMeasureBegin()
		{
			this.unsaved = true;
		}

		/// <summary>Begins a measurement position.</summary>
		/// <param name="position">The position.</param>
		public virtual void OnMeasurePositionBegin(int position)
		{
		}

		/// <summary>Begins an integration.</summary>
		/// <param name="integralCount">The integration.</param>
		public virtual void OnMeasureIntegralBegin(int integralCount)
		{
		}

		/// <summary>Takes a result of the instrument.</summary>
		/// <param name="eventType">The kind of result.</param>
		/// <param name="data">The result.</param>
		public virtual void OnMeasure(DComEvent eventType, object data)
		{
		}

		/// <summary>Takes the beam current sampled over a scan.</summary>
		/// <param name="current">The sampled current.</param>
		public virtual void OnMeasureCurrent(DComSamplingCurrent current)
		{
		}

		/// <summary>Ends an integration.</summary>
		/// <param name="integralCount">The integration.</param>
		public virtual void OnMeasureIntegralEnd(int integralCount)
		{
		}

		/// <summary>Ends a measurement position.</summary>
		/// <param name="position">The position.</param>
		public virtual void OnMeasurePositionEnd(int position)
		{
		}

		/// <summary>Ends a measurement.</summary>
		public virtual void OnMeasureEnd()
		{
		}
	}
}
