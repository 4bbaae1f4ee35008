// Stand-in for Unity's UnityEngine.UI.Graphic, Image and Text (the engine is not on this machine).
// They keep what they would draw; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public Material material { get; set; }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }

        // Sizes the rectangle to the sprite's pixels, as Unity does for a canvas of 100 pixels per unit.
        public void SetNativeSize()
        {
            if (sprite == null)
                return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        private string m_Text = string.Empty;

        // Never null: null is kept as the empty string, as in Unity.
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }

        public HorizontalWrapMode horizontalOverflow { get; set; }
    }
}
