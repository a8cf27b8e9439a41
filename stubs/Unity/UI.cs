// Stand-in for Unity's UI (UnityEngine.UI): texts, images, dropdowns and input fields.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        /// <summary>
        /// A plain field here; Unity's setter clamps it and raises onValueChanged.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();
    }
}
