/*
 * Sets the path editor's editing mode from a group of toggle buttons by writing a mode string into
 * PathsManager.StateEdit. Adding or removing nodes also closes the line and node property windows,
 * which drops their current selections. Editing properties leaves those windows open.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;

namespace Assets.EditorGame.src.UIscript.LineProp
{
    public class SToogleLine : SToogleBtns {
       
        public GameObject LineWindow;
        
        private SLineWindow _sLineWindow;       
        
        /// <summary>
        /// Looks up the line window once, after the base toggle setup has run.
        /// </summary>
        protected override void Start() {
             base.Start();            
            _sLineWindow = LineWindow.GetComponent<SLineWindow>();
        }

        public void SelectAdd(Button btn) {
            SelectBtn(btn);
            PathsManager.StateEdit = "Add Node";
            _sLineWindow.Deselect();
            SNodePropWindow.Deselect();
        }

        public void SelectDel(Button btn) {
            SelectBtn(btn);
            PathsManager.StateEdit = "Remove Node";
            _sLineWindow.Deselect();
            SNodePropWindow.Deselect();
        }

        public void SelectLayer(Button btn) {
            SelectBtn(btn);
            PathsManager.StateEdit = "Edit Properties";
        }

    }
}
