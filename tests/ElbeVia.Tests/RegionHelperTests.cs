/*
 * Checks that RegionHelper's European Union, South America and Central America checks follow the
 * current thread culture. Each case switches to a sample culture and clears any cached region,
 * then restores the original culture afterwards.
 */
using System.Globalization;
using System.Reflection;
using System.Threading;
using ElbeVia.Helper;
using Xunit;

namespace ElbeVia.Tests
{
    public class RegionHelperTests
    {
        /// <summary>
        /// Mono takes the current region from the culture and keeps it; the kept region is dropped
        /// so that the next culture counts.
        /// </summary>
        private static void SetRegion(string culture)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            // The null-conditional makes the reset do nothing on a runtime where the field does
            // not exist.
            typeof(RegionInfo).GetField("currentRegion", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
        }

        /// <summary>
        /// Each case picks one culture per region, plus en-US, which belongs to none of them.
        /// </summary>
        [Theory]
        [InlineData("en-GB", true, false, false)]
        [InlineData("es-AR", false, true, false)]
        [InlineData("es-MX", false, false, true)]
        [InlineData("en-US", false, false, false)]
        public void RegionIsTakenFromTheCurrentRegion(string culture, bool europeanUnion, bool southAmerica, bool centralAmerica)
        {
            // The original culture is saved so the finally block can restore it and the culture
            // change does not leak into other tests on this thread.
            var original = Thread.CurrentThread.CurrentCulture;
            try
            {
                SetRegion(culture);
                Assert.Equal(europeanUnion, RegionHelper.IsMemberofEuropeanUnion());
                Assert.Equal(southAmerica, RegionHelper.IsSouthAmerica());
                Assert.Equal(centralAmerica, RegionHelper.IsCentralAmerica());
            }
            finally
            {
                SetRegion(original.Name);
            }
        }
    }
}
