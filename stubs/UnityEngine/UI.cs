// A plain stand-in for the Unity engine's UI, which is not rebuilt: texts, images and the level dropdown.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Dropdown : Component
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public Text captionText;

        // Either way, the caption shows the chosen option's text; nothing listens for the change.
        public int value
        {
            set => SetValueWithoutNotify(value);
        }

        public void SetValueWithoutNotify(int input) => captionText.text = options[input].text;
    }
}

// Only exists: the scripts name the namespace and call nothing in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
