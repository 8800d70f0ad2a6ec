namespace Calvetix.XB.Epma.Properties
{
	using System.ComponentModel;
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// The strings of the library, read from the resources of Resource.resx
	/// (manifest resource <c>Calvetix.XB.Epma.Properties.Resource.resources</c>) in the culture
	/// of the user interface.
	/// </summary>
	internal static class Resource
	{
		private static ResourceManager resourceMan;

		/// <summary>
		/// Gets the resource manager of the strings, made on first use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new ResourceManager("Calvetix.XB.Epma.Properties.Resource", typeof(Resource).Assembly);
				}

				return resourceMan;
			}
		}

		/// <summary>
		/// Gets "Curve fitting": the name of the fitted curve in a curve-fitting graph.
		/// </summary>
		internal static string CurveFitting
		{
			get { return ResourceManager.GetString("CurveFitting", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Data name: ": precedes the element of the shown spectra.
		/// </summary>
		internal static string DataName
		{
			get { return ResourceManager.GetString("DataName", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Area (%)": heading of the area column of the curve-fitting table.
		/// </summary>
		internal static string HeaderCurveAreaInt
		{
			get { return ResourceManager.GetString("HeaderCurveAreaInt", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Centre ({0})": heading of the centre column of the curve-fitting table; {0} is the wavelength unit.
		/// </summary>
		internal static string HeaderCurveCenter
		{
			get { return ResourceManager.GetString("HeaderCurveCenter", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Height": heading of the height column of the curve-fitting table.
		/// </summary>
		internal static string HeaderCurveHigh
		{
			get { return ResourceManager.GetString("HeaderCurveHigh", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Half width ({0})": heading of the half-width column of the curve-fitting table; {0} is the wavelength unit.
		/// </summary>
		internal static string HeaderCurveHM
		{
			get { return ResourceManager.GetString("HeaderCurveHM", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Curve": heading of the name column of the curve-fitting table.
		/// </summary>
		internal static string HeaderCurveName
		{
			get { return ResourceManager.GetString("HeaderCurveName", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Data": heading of the data column of the peak-synthesis table.
		/// </summary>
		internal static string HeaderData
		{
			get { return ResourceManager.GetString("HeaderData", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Synthesis coefficient": heading of the coefficient column of the peak-synthesis table.
		/// </summary>
		internal static string HeaderSynthesisCoeff
		{
			get { return ResourceManager.GetString("HeaderSynthesisCoeff", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Wrong expression.": shown when a spectrum calculation expression is empty or wrong.
		/// </summary>
		internal static string MessageErrorWrongExpression
		{
			get { return ResourceManager.GetString("MessageErrorWrongExpression", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Division by zero.": shown when a spectrum calculation divides by zero.
		/// </summary>
		internal static string MessageErrorZeroDevide
		{
			get { return ResourceManager.GetString("MessageErrorZeroDevide", CultureInfo.CurrentUICulture); }
		}

		/// <summary>
		/// Gets "Area intensity: ": precedes the area intensity of the residual curve.
		/// </summary>
		internal static string SurfaceIntencity
		{
			get { return ResourceManager.GetString("SurfaceIntencity", CultureInfo.CurrentUICulture); }
		}
	}
}
