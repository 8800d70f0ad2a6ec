namespace Calvetix.XB.Epma.Service
{
	using System;
	using System.IO;
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The global system settings: the font of graphs and the folder that holds the data files.
	/// </summary>
	[PropsClass]
	public class SysGlobalProp : PropsBase
	{
		/// <summary>
		/// The items of the global settings.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The font of graph texts.</summary>
			[PropItem(typeof(string))]
			GraphFontName,
			/// <summary>The data root as written in the settings: a folder, absolute or relative to the system temp folder.</summary>
			[PropItem(typeof(string))]
			DataRoot
		}

		/// <summary>
		/// Initializes the global settings with empty names.
		/// </summary>
		public SysGlobalProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the font of graph texts.</summary>
		public string GraphFontName
		{
			get { return (string)this[Item.GraphFontName]; }
		}

		/// <summary>
		/// Gets the folder on this machine that holds the data files when no other is given:
		/// the setting with its environment variables expanded, taken under the system temp
		/// folder when it is relative (the shipped setting is relative).
		/// </summary>
		public string DataRoot
		{
			get
			{
				string root = Environment.ExpandEnvironmentVariables((string)this[Item.DataRoot] ?? string.Empty);
				if (Path.IsPathRooted(root))
				{
					return root;
				}

				return Path.Combine(Path.GetTempPath(), root);
			}
		}
	}
}
