/*
 * Animates WPF grids over 0.3 seconds. A grid slides along Canvas.Left by the summed widths of the
 * slots between two indexes, which CalculateWidthBetween computes, or it resizes from its current
 * width to a target width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ElbeVia.Helper
{
	internal static class ViewHelper
	{
		internal static void AnimateX(Grid target, double[] widths, ref int currentIndex, int newIndex)
		{
			double passedDistance = CalculateWidthBetween(widths, ref currentIndex, newIndex);

			var oldValue = (double)target.GetValue(Canvas.LeftProperty);

			var animation = new DoubleAnimation
			{
				From = oldValue,
				To = currentIndex < newIndex ? oldValue + passedDistance : oldValue - passedDistance,
				Duration = System.TimeSpan.FromSeconds(0.3)
			};

			target.BeginAnimation(Canvas.LeftProperty, animation);
		}

		internal static void AnimateWidth(Grid target, double value)
		{
			var animation = new DoubleAnimation
			{
				From = target.ActualWidth,
				To = value,
				Duration = System.TimeSpan.FromSeconds(0.3)
			};
			
			target.BeginAnimation(FrameworkElement.WidthProperty, animation);
		}

		/// <summary>
		/// Moving right from 0 to 2 over widths {80,100,120} sums widths[0]+widths[1]=180, and
		/// moving left from 2 to 0 sums widths[1]+widths[0]=180. Equal indexes give 0, and so does
		/// a currentIndex of -1.
		/// </summary>
		internal static double CalculateWidthBetween(double[] widths, ref int currentIndex, int newIndex)
		{
			var distance = 0d;

			if (currentIndex < newIndex && currentIndex > -1)
			{
				for (var i = currentIndex; i < newIndex; i++)
				{
					distance += widths[i];
				}
			}
			else if (currentIndex > newIndex)
			{
				for (var i = currentIndex - 1; i >= newIndex; i--)
				{
					distance += widths[i];
				}
			}

			return distance;
		}
	}
}
