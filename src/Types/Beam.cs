namespace Calvetix.XB.Epma.Types
{
	using System.Globalization;

	/// <summary>
	/// The accelerating voltage of the electron beam, in kV.
	/// </summary>
	public class Voltage
	{
		private double kiloVolt;

		/// <summary>Initializes a voltage of 0 kV.</summary>
		public Voltage()
		{
		}

		/// <summary>Initializes a voltage.</summary>
		/// <param name="kiloVolt">The voltage in kV.</param>
		public Voltage(double kiloVolt)
		{
			this.kiloVolt = kiloVolt;
		}

		/// <summary>Gets the value with its unit, as the program writes it.</summary>
		public string InternalString
		{
			get { return this.ToString() + this.ToUnitString(); }
		}

		/// <summary>Gets the text of the unit.</summary>
		/// <returns>"kV".</returns>
		public string ToUnitString()
		{
			return "kV";
		}

		/// <summary>Gets the text of the value in kV.</summary>
		/// <returns>The value.</returns>
		public override string ToString()
		{
			return this.kiloVolt.ToString("0.0", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// The current of the electron beam.
	/// </summary>
	public class Current
	{
		private double value;
		private CurrentUnit unit;

		/// <summary>Initializes a current of 0 nA.</summary>
		public Current()
			: this(0, CurrentUnit.nA)
		{
		}

		/// <summary>Initializes a current.</summary>
		/// <param name="value">The value.</param>
		/// <param name="unit">The unit of the value.</param>
		public Current(double value, CurrentUnit unit)
		{
			this.value = value;
			this.unit = unit;
		}

		/// <summary>Gets the value with its unit, as the program writes it.</summary>
		public string InternalString
		{
			get { return this.ToString() + this.ToUnitString(); }
		}

		/// <summary>Gets the value in a unit.</summary>
		/// <param name="unit">The unit.</param>
		/// <returns>The value in that unit.</returns>
		public double GetValue(CurrentUnit unit)
		{
			if (unit == this.unit)
			{
				return this.value;
			}

			return unit == CurrentUnit.μA ? this.value / 1000.0 : this.value * 1000.0;
		}

		/// <summary>Gets the text of the unit.</summary>
		/// <returns>"μA" or "nA".</returns>
		public string ToUnitString()
		{
			return this.unit.ToString();
		}

		/// <summary>Gets the text of the value in its unit.</summary>
		/// <returns>The value.</returns>
		public override string ToString()
		{
			return this.value.ToString("0.###", CultureInfo.InvariantCulture);
		}
	}
}
