// Stands in for UnityEngine.UI's graphics: Graphic, Image, RawImage, Text. They hold
// their values; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        private string textValue = "";

        public int fontSize = 14;

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in textValue.Split('\n'))
                {
                    longest = Math.Max(longest, line.Length);
                }
                // Unity measures the text with its font; this stub estimates the width as the
                // longest line's character count times fontSize times 0.6.
                return longest * fontSize * 0.6f;
            }
        }
    }
}
