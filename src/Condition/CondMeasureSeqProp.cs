namespace Calvetix.XB.Epma.Condition
{
	using Calvetix.XB.Epma.Base;

	/// <summary>
	/// One measure sequence of a condition: for each of the five spectrometer channels, the index
	/// of the X-ray (in <see cref="CondSTProp.XRays"/>) that the channel measures, or -1 when the
	/// channel measures nothing. Slot k is channel k + 1; callers reach a slot by casting the
	/// zero-based channel to <see cref="Item"/>.
	/// </summary>
	[PropsClass]
	public class CondMeasureSeqProp : PropsBase
	{
		/// <summary>The value of a slot whose channel measures no X-ray.</summary>
		private const int NoXRay = -1;

		/// <summary>
		/// The channel slots of the sequence, in channel order.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The X-ray index measured on channel 1, or -1.</summary>
			[PropItem(typeof(int))]
			Ch1,
			/// <summary>The X-ray index measured on channel 2, or -1.</summary>
			[PropItem(typeof(int))]
			Ch2,
			/// <summary>The X-ray index measured on channel 3, or -1.</summary>
			[PropItem(typeof(int))]
			Ch3,
			/// <summary>The X-ray index measured on channel 4, or -1.</summary>
			[PropItem(typeof(int))]
			Ch4,
			/// <summary>The X-ray index measured on channel 5, or -1.</summary>
			[PropItem(typeof(int))]
			Ch5
		}

		/// <summary>
		/// Initializes a sequence in which no channel measures an X-ray: every slot holds -1.
		/// The readers take -1 as "no X-ray on this channel", while the item start value 0 would
		/// point every unset channel at the first X-ray.
		/// </summary>
		public CondMeasureSeqProp()
			: base(typeof(Item), "1.00")
		{
			this[Item.Ch1] = NoXRay;
			this[Item.Ch2] = NoXRay;
			this[Item.Ch3] = NoXRay;
			this[Item.Ch4] = NoXRay;
			this[Item.Ch5] = NoXRay;

			// Start values are not changes.
			this.ClearDirty();
		}
	}
}
