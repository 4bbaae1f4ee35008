/*
 * Wraps one node marker of a path. It holds the lines that touch the node so RedrawLines can
 * refresh them after the node moves, shows the node's label through Renum, and ties the marker to
 * SDragNode by a back-reference. Dispose tears down every attached line first, then leaves the
 * path's node list and destroys the marker. GetMinIndexLine lets PathEditor find where the node's
 * lines sit in the path's ordered line list.
 */
#region

using System.Collections.Generic;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData
{
    public class NodeEditor
    {
        public enum NodeType
        {
            Start,
            Normal,
            Finish
        }

        private PathEditor _path;
        private GameObject m_Img;
        private List<LineEditor> m_Lines;
        private RectTransform m_RectTrans;
        private Text m_Txt;

        private Image m_ImgNode;
        private Color m_Color;

        /// <summary>
        /// Starts at Node.MAX_SCALE_MOB; loading and saving copy it to and from the saved node's
        /// ScaleMob.
        /// </summary>
        public float ScaleMob;

        public NodeEditor(GameObject img)
        {
            m_Lines = new List<LineEditor>();

            m_Img = img;

			m_Txt = m_Img.GetComponentInChildren<Text>();

            var dragNode = m_Img.GetComponent<SDragNode>();
            dragNode.Node = this;

            m_RectTrans = m_Img.GetComponent<RectTransform>();

            m_ImgNode = m_Img.GetComponent<Image>();
            m_Color = m_ImgNode.color;

            ScaleMob = Node.MAX_SCALE_MOB;
        }

        public PathEditor Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Anchored position in field pixels, read by LineEditor.Redraw and by the path save in
        /// PathsManager.
        /// </summary>
        public Vector2 GetPosition()
        {
            return m_RectTrans.anchoredPosition;
        }

        public void AddLine(LineEditor line)
        {
            m_Lines.Add(line);
        }

        internal void RedrawLines()
        {
            foreach (LineEditor line in m_Lines)
            {
                line.Redraw();
            }
        }

        public void RemoveLine(LineEditor line)
        {
            m_Lines.Remove(line);
        }

        public void Renum(string value)
        {
            m_Txt.text = value;
        }

        public void RemoveFromPath()
        {
            _path.RemoveNode(this);
        }

        public void Kill()
        {
            Object.Destroy(m_Img);
        }

        public void RemoveNodeAndOneLine()
        {

        }

        public void Dispose()
        {
            // Iterates over a copy because each LineEditor.Dispose calls RemoveLine, which would
            // change m_Lines during enumeration and make the foreach throw.
            var lines = new List<LineEditor>();
            foreach (LineEditor line in m_Lines)
            {
                lines.Add(line);
            }
            foreach (LineEditor line in lines)
            {
                line.Dispose();
            }
            lines.Clear();
            lines = null;

            _path.AllNodes.Remove(this);

            Object.Destroy(m_Img);
            m_Img = null;
            m_Lines.Clear();
            m_Lines = null;
            m_RectTrans = null;
            m_Txt = null;
        }

        /// <summary>
        /// Returns int.MaxValue when the node has no lines and -1 if one of them is missing from
        /// allLines; for a middle node whose lines sit at indices 2 and 3, it returns 2.
        /// </summary>
        public int GetMinIndexLine(List<LineEditor> allLines)
        {
            int index = int.MaxValue;
            foreach (LineEditor line in m_Lines)
            {
                int i = allLines.FindIndex(0, l => l == line);

                if (i < index)
                    index = i;
            }

            return index;
        }

		public void Selected(bool value)
		{
			if (value)
			{
				m_ImgNode.color = Color.white;
			}
			else
			{
				m_ImgNode.color = m_Color;
			}
		}
    }
}
