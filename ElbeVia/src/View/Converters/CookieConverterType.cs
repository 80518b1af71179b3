/*
 * Numbers two cookie groups: Google as 0 and YouTube as 1.
 */
using AntiBrowserSpyLibrary.Interfaces.Cookies;
using AntiBrowserSpyLibrary.Models.Cookies;
using AntiBrowserSpyLibrary.Models;

namespace ElbeVia.View.Converters
{
	public enum CookieConverterType
	{
		Google = 0,
		YouTube = 1
	}
}
