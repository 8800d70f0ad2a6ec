namespace Calvetix.XB.Epma.Service
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The environment of the system settings.
	/// </summary>
	[PropsClass]
	public class SysEnvProp : PropsBase
	{
		/// <summary>
		/// The items of the environment.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The environment of the applications.</summary>
			[PropItem(typeof(SysEnvApplicationProp))]
			Application
		}

		/// <summary>
		/// Initializes the environment with its start values.
		/// </summary>
		public SysEnvProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the environment of the applications.</summary>
		public SysEnvApplicationProp Application
		{
			get { return (SysEnvApplicationProp)this[Item.Application]; }
		}
	}
}
