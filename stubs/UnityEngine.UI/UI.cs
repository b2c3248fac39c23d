// Stand-in for the engine's UI components the screens use: Text, Image, Toggle and Slider. They
// draw nothing; the host prints their state.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public void SetNativeSize() { }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;

        /// <summary>A tap flips the toggle, as the engine's input does.</summary>
        public void OnPointerClick()
        {
            isOn = !isOn;
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
