namespace Calvetix.XB.Epma.Condition
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Props;

	/// <summary>
	/// The measurement condition of an ST (spectrum) measurement: the X-rays it measures,
	/// the measure sequences that assign them to channels, and the electron beam.
	/// </summary>
	[PropsClass]
	public class CondSTProp : PropsBase
	{
		/// <summary>
		/// The items of the condition.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The X-rays measured, in the order the sequences index them.</summary>
			[PropList(typeof(XRayProp))]
			XRays,
			/// <summary>The measure sequences; each gives the X-ray index measured on each channel.</summary>
			[PropList(typeof(CondMeasureSeqProp))]
			Sequences,
			/// <summary>The electron beam.</summary>
			[PropItem(typeof(CondBeamProp))]
			Beam,
			/// <summary>Whether the beam current is monitored during the measurement.</summary>
			[PropItem(typeof(bool))]
			BeamMonitor
		}

		/// <summary>
		/// Initializes a condition with no X-ray, no sequence, a beam of 0 kV and 0 nA and no beam monitor.
		/// </summary>
		public CondSTProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets the X-rays measured, in the order the sequences index them.</summary>
		public PropsList<XRayProp> XRays
		{
			get { return (PropsList<XRayProp>)this[Item.XRays]; }
		}

		/// <summary>Gets the measure sequences; each gives the X-ray index measured on each channel.</summary>
		public PropsList<CondMeasureSeqProp> Sequences
		{
			get { return (PropsList<CondMeasureSeqProp>)this[Item.Sequences]; }
		}

		/// <summary>Gets the electron beam.</summary>
		public CondBeamProp Beam
		{
			get { return (CondBeamProp)this[Item.Beam]; }
		}

		/// <summary>
		/// Gets or sets whether the beam current is monitored during the measurement; when it is,
		/// the measured counts are corrected by the currents sampled at its start and end.
		/// </summary>
		public bool BeamMonitor
		{
			get { return (bool)this[Item.BeamMonitor]; }
			set { this[Item.BeamMonitor] = value; }
		}
	}
}
