/*
 * One clickable wave entry: a click asks the wave window to select it, and Select paints the icon
 * yellow when selected or white otherwise. WaveData is the wave it stands for. The Image is looked
 * up in Start, so Select needs Start to have run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves
{
    /// <summary>
    /// Модель иконки волны
    /// </summary>
    public class SWaveIcon : MonoBehaviour, IPointerClickHandler
    {
        private Image m_Image;
        public SWaveSelectController WaveSelectControll { set; get; }
        public WaveRules WaveData;


        public void OnPointerClick(PointerEventData eventData)
        {
            this.WaveSelectControll.SelectWave(this);
        }

        void Start()
        {
            m_Image = this.gameObject.GetComponent<Image>();
        }
        public void Select(bool value)
        {
            if (value)
            {
                m_Image.color = Color.yellow;
            }
            else
            {
                m_Image.color = Color.white;
            }
        }
    }
}
