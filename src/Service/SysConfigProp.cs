namespace Calvetix.XB.Epma.Service
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// The system settings of the instrument (the file <c>SysConfig.config</c>): the global
	/// settings, the environment and the crystals of the spectrometer channels.
	/// </summary>
	[PropsClass]
	public class SysConfigProp : PropsBase
	{
		/// <summary>
		/// The items of the system settings.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The global settings: graph font and data root.</summary>
			[PropItem(typeof(SysGlobalProp))]
			SysGlobal,
			/// <summary>The environment: wavelength unit.</summary>
			[PropItem(typeof(SysEnvProp))]
			SysEnv,
			/// <summary>The crystals of the spectrometer channels.</summary>
			[PropList(typeof(ChannelCrystalProp))]
			ChannelCrystals
		}

		/// <summary>
		/// Initializes the system settings with their start values and no channel crystal.
		/// </summary>
		public SysConfigProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the global settings: graph font and data root.</summary>
		public SysGlobalProp SysGlobal
		{
			get { return (SysGlobalProp)this[Item.SysGlobal]; }
		}

		/// <summary>Gets the environment: wavelength unit.</summary>
		public SysEnvProp SysEnv
		{
			get { return (SysEnvProp)this[Item.SysEnv]; }
		}

		/// <summary>Gets the crystals of the spectrometer channels.</summary>
		public PropsList<ChannelCrystalProp> ChannelCrystals
		{
			get { return (PropsList<ChannelCrystalProp>)this[Item.ChannelCrystals]; }
		}
	}
}
