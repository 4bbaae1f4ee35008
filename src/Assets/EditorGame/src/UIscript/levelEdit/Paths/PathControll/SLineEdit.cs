/*
 * Forwards pointer clicks on a drawn path line to the LineEditor assigned to Line, and keeps the
 * line object alive across scene loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll
{
    public class SLineEdit : MonoBehaviour, IPointerClickHandler
    {
        void Start()
        {
            DontDestroyOnLoad(this.gameObject);
        }
        private LineEditor m_Line;
        public LineEditor Line { set { this.m_Line = value; } get { return this.m_Line; } }
        public void OnPointerClick(PointerEventData eventData)
        {
            this.Line.OnClick(eventData);
        }

    }
}
