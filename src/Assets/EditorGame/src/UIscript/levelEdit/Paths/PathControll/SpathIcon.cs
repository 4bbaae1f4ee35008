/*
 * One row in the path list, showing a path's length label and forwarding edit, remove and clone
 * clicks to the path selection window. Path and PathSelectController are set when the row is
 * created.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll
{
	public class SpathIcon : MonoBehaviour {

public Text TextLength;
		[HideInInspector]
		public PathEditor Path;
		[HideInInspector]
		public SPathSelectController PathSelectController;

	    public string Text
	    {
	        set { TextLength.text = value; }
	    }

	    public void OnClickEdit()
		{
		PathSelectController.OnClickPathSelect(Path);
		}

		public void OnClickRemove()
		{
		PathSelectController.OnClickPathRemove(Path);
			// The window only resizes its list, so the row removes itself.
			Destroy(this.gameObject);
		}

		public void OnClickClone()
		{
		PathSelectController.OnClickPathClone(Path);
		}
	}	
}
