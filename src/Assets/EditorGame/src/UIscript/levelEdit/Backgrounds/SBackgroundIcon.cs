/*
 * One icon in the background picker: Setup stores the background key and shows its sprite, and a
 * pointer click hands this icon to the controller. The controller must be assigned before the
 * first click; createBackIcon assigns it before calling Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.EditorGame.src.UIscript.levelEdit.Backgrounds
{
    public class SBackgroundIcon : MonoBehaviour, IPointerClickHandler
    {
        private SBackgroundController m_BackgroundController;
        public SBackgroundController BackgroundController
        {
            set { this.m_BackgroundController = value; }
            get { return this.m_BackgroundController; }
        }
        public Image selectImg;
        public Image backgroundImg;
        private string m_ID;
        public string ID { get { return this.m_ID; } }
        public void Setup(Sprite sprite, string key)
        {
            this.m_ID = key;
            this.backgroundImg.sprite = sprite;
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            this.m_BackgroundController.SelectElement(this);
        }
    }
}
