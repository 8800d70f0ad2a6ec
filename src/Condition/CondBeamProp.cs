namespace Calvetix.XB.Epma.Condition
{
	using Calvetix.XB.Epma.Base;
	using Calvetix.XB.Epma.Types;

	/// <summary>
	/// The electron beam of a measurement condition: its accelerating voltage and current.
	/// </summary>
	[PropsClass]
	public class CondBeamProp : PropsBase
	{
		/// <summary>
		/// The items of the beam.
		/// </summary>
		[PropsEnum]
		public enum Item
		{
			/// <summary>The accelerating voltage.</summary>
			[PropItem(typeof(Voltage))]
			AccVoltage,
			/// <summary>The beam current.</summary>
			[PropItem(typeof(Current))]
			BeamCurrent
		}

		/// <summary>
		/// Initializes a beam of 0 kV and 0 nA.
		/// </summary>
		public CondBeamProp()
			: base(typeof(Item), "1.00")
		{
		}

		/// <summary>Gets or sets the accelerating voltage.</summary>
		public Voltage AccVoltage
		{
			get { return (Voltage)this[Item.AccVoltage]; }
			set { this[Item.AccVoltage] = value; }
		}

		/// <summary>Gets or sets the beam current.</summary>
		public Current BeamCurrent
		{
			get { return (Current)this[Item.BeamCurrent]; }
			set { this[Item.BeamCurrent] = value; }
		}
	}
}
