namespace Calvetix.XB.Epma.Types
{
	/// <summary>
	/// Chemical elements; <see cref="Null"/> (also spelled <see cref="NONE"/>) is no element.
	/// </summary>
	public enum Element
	{
		/// <summary>No element.</summary>
		Null = 0,
		/// <summary>No element (another spelling of <see cref="Null"/>).</summary>
		NONE = Null,
		H, He, Li, Be, B, C, N, O, F, Ne, Na, Mg, Al, Si, P, S, Cl, Ar, K, Ca,
		Sc, Ti, V, Cr, Mn, Fe, Co, Ni, Cu, Zn, Ga, Ge, As, Se, Br, Kr, Rb, Sr, Y, Zr,
		Nb, Mo, Tc, Ru, Rh, Pd, Ag, Cd, In, Sn, Sb, Te, I, Xe, Cs, Ba, La, Ce, Pr, Nd,
		Pm, Sm, Eu, Gd, Tb, Dy, Ho, Er, Tm, Yb, Lu, Hf, Ta, W, Re, Os, Ir, Pt, Au, Hg,
		Tl, Pb, Bi, Po, At, Rn, Fr, Ra, Ac, Th, Pa, U
	}

	/// <summary>
	/// X-ray lines; <see cref="None"/> (also <see cref="NONE"/>) is no line.
	/// </summary>
	public enum XRayType
	{
		/// <summary>No line.</summary>
		None = 0,
		/// <summary>No line (another spelling of <see cref="None"/>).</summary>
		NONE = None,
		Ka, Kb, La, Lb, Ma, Mb
	}

	/// <summary>
	/// Analysing crystals; <see cref="Unknown"/> (also <see cref="NONE"/>) is none or unknown.
	/// </summary>
	public enum CrystalType
	{
		/// <summary>No or unknown crystal.</summary>
		Unknown = 0,
		/// <summary>No or unknown crystal (another spelling of <see cref="Unknown"/>).</summary>
		NONE = Unknown,
		PET,
		LIF,
		TAP,
		RAP,
		LDE1
	}

	/// <summary>Line styles of a drawn curve.</summary>
	public enum LineStyle
	{
		Solid,
		Dash,
		Dot
	}

	/// <summary>Line kinds of a peak marker.</summary>
	public enum LineType
	{
		Solid,
		Dash,
		Dot
	}

	/// <summary>
	/// The waveform of a spectrum that a setting or report names.
	/// </summary>
	public enum WaveformType
	{
		/// <summary>The raw counts.</summary>
		Raw = 0,
		/// <summary>The raw counts (another spelling of <see cref="Raw"/>).</summary>
		RawData = Raw,
		Presentation,
		LowStd,
		StdContin,
		HighStd,
		WDK,
		/// <summary>The raw counts as peak composition reads them (another spelling of <see cref="Raw"/>).</summary>
		PeakLocationDefocus = Raw
	}

	/// <summary>The processing stage of a spectrum's intensities.</summary>
	public enum WaveTypes
	{
		Rawdata,
		Smoothed,
		BaselineRemoved
	}

	/// <summary>
	/// Units of the wavelength axis. The spellings of one unit are aliases of one value.
	/// </summary>
	public enum WavelengthUnit
	{
		// The order of the spellings makes ToString() give Å, nm and keV under Mono.

		/// <summary>Ångström.</summary>
		Angstrom = 0,
		WAVELENGTH = Angstrom,
		ANGSTROM = Angstrom,
		Å = Angstrom,
		A = Angstrom,
		/// <summary>Nanometre.</summary>
		Nanometer = 1,
		NM = Nanometer,
		NANOMETER = Nanometer,
		nm = Nanometer,
		THETA_ENERGY = Nanometer,
		/// <summary>Energy in keV, E = 12.398 / λ(Å).</summary>
		ENERGY_IN_EV = 2,
		KEV = ENERGY_IN_EV,
		eV = ENERGY_IN_EV,
		keV = ENERGY_IN_EV,
		ENERGY = ENERGY_IN_EV,
		KeV = ENERGY_IN_EV,
		/// <summary>Micrometre.</summary>
		um = 4,
		/// <summary>2d axis; its values are kept as they are in nm.</summary>
		WAVELENGTH2D = 5
	}

	/// <summary>Units of the intensity axis.</summary>
	public enum IntensityType
	{
		Counts = 0,
		CPS = 1,
		Cps = CPS,
		K = 2
	}

	/// <summary>How several spectra are shown together.</summary>
	public enum WaveDisplayType
	{
		Overlap,
		Tile,
		Merge
	}

	/// <summary>Intensity scales of the overlap display.</summary>
	public enum MultiDisplayScales
	{
		multiScale,
		singleScale,
		standardScale
	}

	/// <summary>Smoothing methods.</summary>
	public enum SmoothingMethod
	{
		Moving,
		SavitzkyGolay_Method
	}

	/// <summary>Orders in which picked-up peaks are shown.</summary>
	public enum PeakDisplayOrder
	{
		Wavelength,
		Intensity
	}

	/// <summary>Operations of the spectrum calculation.</summary>
	public enum CalculationTypes
	{
		Plus,
		Minus,
		Division,
		User
	}

	/// <summary>States of a measurement and of the drawing of its marker.</summary>
	public enum Measure
	{
		Measured,
		Integration,
		EndIntegration,
		End,
		ANALYSIS,
		FIVEPOINTS
	}

	/// <summary>Kinds of analyser whose data a data file holds.</summary>
	public enum AnalyzerType
	{
		ST,
		STEPXDispersePreProcess
	}

	/// <summary>Units of the beam current.</summary>
	public enum CurrentUnit
	{
		μA,
		nA
	}

	/// <summary>Kinds of tool the program runs as.</summary>
	public enum ToolType
	{
		Multi
	}
}
