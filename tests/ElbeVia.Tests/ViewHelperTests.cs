using System.Reflection;
using ElbeVia.Helper;
using Xunit;

namespace ElbeVia.Tests
{
    public class ViewHelperTests
    {
        private static readonly double[] Widths = { 10, 20, 30 };

        /// <summary>
        /// ViewHelper is internal; it is reached by reflection, since Mono cannot read the WPF
        /// program's assembly attributes that a friend assembly would need.
        /// </summary>
        private static double Between(int currentIndex, int newIndex)
        {
            var method = typeof(RegionHelper).Assembly.GetType("ElbeVia.Helper.ViewHelper")
                .GetMethod("CalculateWidthBetween", BindingFlags.NonPublic | BindingFlags.Static);
            return (double)method.Invoke(null, new object[] { Widths, currentIndex, newIndex });
        }

        [Fact]
        public void WidthBetweenSumsTheSlotsCrossedInEitherDirection()
        {
            Assert.Equal(30, Between(0, 2));
            Assert.Equal(50, Between(3, 1));
            Assert.Equal(20, Between(2, 1));
        }

        [Fact]
        public void WidthBetweenIsZeroForTheSameIndexOrAStartOfMinusOne()
        {
            Assert.Equal(0, Between(1, 1));
            Assert.Equal(0, Between(-1, 2));
        }
    }
}
