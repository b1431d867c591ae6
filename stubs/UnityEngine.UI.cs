// Stand-in for Unity's UI (Text, Slider, Button) and for TweenMain, a third-party UI tween in the same
// namespace. Nothing is drawn: the components keep what the scripts set.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    // Runs for its duration on the engine's loop once played, then calls onFinished, which a scene
    // wires as the inspector would.
    public class TweenMain : MonoBehaviour
    {
        public float duration = 1f;
        public Action onFinished;
        private float elapsed;
        private bool playing;

        public void ResetToBeginning()
        {
            elapsed = 0f;
        }

        public void Play()
        {
            playing = true;
        }

        private void Update()
        {
            if (playing && (elapsed += Time.deltaTime) >= duration)
            {
                playing = false;
                onFinished?.Invoke();
            }
        }
    }
}
