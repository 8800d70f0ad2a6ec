namespace Calvetix.XB.Epma.Types
{
	using System;
	using System.Globalization;

	/// <summary>
	/// A wavelength value with its unit.
	/// </summary>
	public class Wavelength
	{
		/// <summary>hc in keV·Å: E = 12.398 / λ.</summary>
		private const double HC = 12.398173542694;

		private double value;
		private WavelengthUnit unit;

		/// <summary>
		/// Initializes a wavelength of 0 Å.
		/// </summary>
		public Wavelength()
			: this(0, WavelengthUnit.Å)
		{
		}

		/// <summary>
		/// Initializes a wavelength.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="unit">The unit of the value.</param>
		public Wavelength(double value, WavelengthUnit unit)
		{
			this.value = value;
			this.unit = unit;
		}

		/// <summary>
		/// Gets the wavelength unit that the system settings choose (Å until they are read).
		/// </summary>
		public static WavelengthUnit EnvironmentUnit { get; internal set; }

		/// <summary>
		/// Converts a value between wavelength units.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="from">The unit of the value.</param>
		/// <param name="to">The unit to convert to.</param>
		/// <returns>The converted value.</returns>
		public static double ConvertTo(double value, WavelengthUnit from, WavelengthUnit to)
		{
			if (from == to)
			{
				return value;
			}

			return FromAngstrom(ToAngstrom(value, from), to);
		}

		/// <summary>
		/// Formats a value with the number of decimals of its unit.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="unit">The unit of the value.</param>
		/// <returns>The text of the value.</returns>
		public static string ToValueString(double value, WavelengthUnit unit)
		{
			string format;
			switch (unit)
			{
				case WavelengthUnit.nm:
				case WavelengthUnit.WAVELENGTH2D:
					format = "F5";
					break;
				case WavelengthUnit.um:
					format = "F6";
					break;
				default:
					format = "F4";
					break;
			}

			return value.ToString(format, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gets the value in a unit.
		/// </summary>
		/// <param name="unit">The unit.</param>
		/// <returns>The value in that unit.</returns>
		public double GetValue(WavelengthUnit unit)
		{
			return ConvertTo(this.value, this.unit, unit);
		}

		/// <summary>
		/// Sets the value and its unit.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="unit">The unit of the value.</param>
		public void SetValue(double value, WavelengthUnit unit)
		{
			this.value = value;
			this.unit = unit;
		}

		/// <summary>
		/// Formats the value in its own unit.
		/// </summary>
		/// <returns>The text of the value.</returns>
		public string ToValueString()
		{
			return ToValueString(this.value, this.unit);
		}

		/// <summary>
		/// Formats the value for display, in the environment unit.
		/// </summary>
		/// <returns>The text of the value.</returns>
		public override string ToString()
		{
			return ToValueString(this.GetValue(EnvironmentUnit), EnvironmentUnit);
		}

		private static double ToAngstrom(double value, WavelengthUnit unit)
		{
			switch (unit)
			{
				case WavelengthUnit.nm:
				case WavelengthUnit.WAVELENGTH2D:
					return value * 10.0;
				case WavelengthUnit.um:
					return value * 1.0e4;
				case WavelengthUnit.eV:
					return HC / value;
				default:
					return value;
			}
		}

		private static double FromAngstrom(double value, WavelengthUnit unit)
		{
			switch (unit)
			{
				case WavelengthUnit.nm:
				case WavelengthUnit.WAVELENGTH2D:
					return value / 10.0;
				case WavelengthUnit.um:
					return value / 1.0e4;
				case WavelengthUnit.eV:
					return HC / value;
				default:
					return value;
			}
		}
	}
}
