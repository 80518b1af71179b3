// Plain stand-in for LottieSharp's LottieAnimationView: it renders no animation; it keeps the file
// it is given and whether it is playing.
using System.Windows.Controls;

namespace LottieSharp
{
    public class LottieAnimationView : UserControl
    {
        public string FileName { get; set; }

        public bool IsPlaying { get; private set; }

        public void PlayAnimation()
        {
            IsPlaying = true;
        }

        public void CancelAnimation()
        {
            IsPlaying = false;
        }
    }
}
