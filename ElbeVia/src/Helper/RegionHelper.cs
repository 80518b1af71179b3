using System.Collections.Generic;

namespace ElbeVia.Helper
{
	/// <summary>
	/// Region checks use the ISO 3166 alpha-3 code of the current Windows region, not the user's
	/// real location.
	/// </summary>
	public class RegionHelper
	{
		protected static readonly List<string> SouthAmericaStrings = new List<string>()
		{
			"ARG", // Argentina
			"BOL", // Bolivien
			"BRA", // Brasilien
			"CHL", // Chile
			"COL", // Kolumbien
			"ECU", // Ecuador
			"FLK", // Falklandinseln
			"GUF", // Französisch-Guayana
			"GUY", // Guyana
			"PRY", // Paraguay
			"PER", // peru
			"SUR", // Suriname
			"URY", // Uruguay
			"VEN", // Venezuela
		};
		protected static readonly List<string> CentralAmericaStrings = new List<string>
		{
			"BLZ", // Belize, Hauptstadt Belmopan
			"CRI", // Costa Rica, Hauptstadt San José
			"SLV", // El Salvador, Hauptstadt San Salvador
			"GTM", // Guatemala, Hauptstadt Guatemala-Stadt
			"HND", // Honduras, Hauptstadt Tegucigalpa
			"MEX", // Mexico, Hauptstadt Mexiko-Stadt
			"NIC", // Nicaragua, Hauptstadt Managua
			"PAN" // Panama, Hauptstadt Panama-Stadt
		};
		/// <summary>
		/// Includes GBR, so IsMemberofEuropeanUnion is also true for the United Kingdom.
		/// </summary>
		protected static readonly List<string> EuropeanUnionStrings = new List<string>
		{
			"AUT", // Österreich
			"BEL", // Belgien
			"BGR", // Bulgarien
			"CYP", // Republik Zypern
			"CZE", // Tschechien
			"DEU", // Deutschland
			"DNK", // Dänemark
			"ESP", // Spanien
			"EST", // Estland
			"FIN", // Finnland
			"FRA", // Frankreich
			"GBR", // Vereinigtes Königreich
			"GRC", // Griechenland
			"HRV", // Kroatien
			"HUN", // Ungarn
			"IRL", // Irland
			"ITA", // Italien
			"LTU", // Litauen
			"LUX", // Luxemburg
			"LVA", // Lettland
			"MLT", // Malta
			"NLD", // Niederlande
			"POL", // Polen
			"PRT", // Portugal
			"ROU", // Rumänien
			"SVK", // Slowakei
			"SVN", // Slowenien
			"SWE", // Schweden
		};

		public static bool IsSouthAmerica()
		{
			var region = System.Globalization.RegionInfo.CurrentRegion;
			// Comparison is case-sensitive; RegionInfo returns upper-case codes, so entries must
			// stay upper-case.
			return SouthAmericaStrings.Contains(region.ThreeLetterISORegionName);
		}

		public static bool IsCentralAmerica()
		{
			var region = System.Globalization.RegionInfo.CurrentRegion;
			return CentralAmericaStrings.Contains(region.ThreeLetterISORegionName);
		}

		public static bool IsMemberofEuropeanUnion()
		{
			var region = System.Globalization.RegionInfo.CurrentRegion;
			return EuropeanUnionStrings.Contains(region.ThreeLetterISORegionName);
		}
	}
}
