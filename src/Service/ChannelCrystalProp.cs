namespace Calvetix.XB.Epma.Service
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// An analysing crystal mounted on a spectrometer channel: the channel, the crystal's
	/// direction (its position) on the channel, the crystal and its parameters.
	/// </summary>
	[PropsClass]
	public class ChannelCrystalProp : PropsBase
	{
		/// <summary>
		/// The items of the channel crystal.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The spectrometer channel, from 1.</summary>
			[PropItem(typeof(int))]
			Channel,
			/// <summary>The direction (position) of the crystal on its channel, as <c>XRayProp.CrystalDir</c> gives it.</summary>
			[PropItem(typeof(int))]
			CrystalDir,
			/// <summary>The crystal.</summary>
			[PropItem(typeof(CrystalType))]
			Crystal,
			/// <summary>The parameters of the crystal.</summary>
			[PropItem(typeof(CrystalParameterProp))]
			Parameter
		}

		/// <summary>
		/// Initializes an unknown crystal on no channel.
		/// </summary>
		public ChannelCrystalProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the spectrometer channel, from 1.</summary>
		public int Channel
		{
			get { return (int)this[Item.Channel]; }
		}

		/// <summary>Gets the direction (position) of the crystal on its channel.</summary>
		public int CrystalDir
		{
			get { return (int)this[Item.CrystalDir]; }
		}

		/// <summary>Gets the crystal.</summary>
		public CrystalType Crystal
		{
			get { return (CrystalType)this[Item.Crystal]; }
		}

		/// <summary>Gets the parameters of the crystal.</summary>
		public CrystalParameterProp Parameter
		{
			get { return (CrystalParameterProp)this[Item.Parameter]; }
		}
	}
}
