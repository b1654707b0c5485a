// Stand-in for the TextFx plug-in (animated UI labels): playing a label's animation prints the
// label's name and text, which is how the arrows, the delay text and the score show.
namespace TextFx {
    public class TextFxUGUI : UnityEngine.UI.Text {
        public TextFxAnimationManager AnimationManager { get { return new TextFxAnimationManager(this); } }

        public void SetText(string value) {
            text = value;
        }
    }

    public class TextFxAnimationManager {
        private readonly TextFxUGUI label;

        public TextFxAnimationManager(TextFxUGUI label) {
            this.label = label;
        }

        public void PlayAnimation() {
            UnityEngine.Debug.Log(label.name + " shows " + label.text);
        }

        public void PlayAnimation(int animationIndex, float delay) {
            PlayAnimation();
        }
    }
}
