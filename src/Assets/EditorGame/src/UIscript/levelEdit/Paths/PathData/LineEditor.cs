/*
 * Keeps one on-screen segment of a path in step with the two nodes it joins. The constructor
 * registers the line with both nodes and with the SLineEdit component on its object, so a moved
 * node can call Redraw and a click reaches OnClick, which acts by the shared
 * PathsManager.StateEdit mode. ChangeNode2 and Dispose keep the node back-links matching, while
 * Kill only destroys the object.
 */
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData
{
	public class LineEditor
	{
		private float _length;
		private SLevelController m_LevelController;
		private GameObject m_Line;
		private NodeEditor m_Node1;
		private NodeEditor m_Node2;
		private PathEditor m_Path;
		private RectTransform m_RectTrans;

		private Image m_ImgLine;
		private Color m_Color;

		/// <summary>
		/// Set to Down and Top by the constructor; loading, splitting and node removal then
		/// overwrite both from existing data.
		/// </summary>
		public Line.ShadowType ShadowType;

		public Line.LayerType LayerType;

		public LineEditor()
		{
		}

		public LineEditor(GameObject line, NodeEditor node1, NodeEditor node2, SLevelController levelController)
		{
			m_LevelController = levelController;
			m_Line = line;
			m_Node1 = node1;
			m_Node2 = node2;

			m_ImgLine = line.GetComponent<Image>();
			// Kept so Selected(false) can restore the tint the line had at creation.
			m_Color = m_ImgLine.color;

			var lineEdit = m_Line.GetComponent<SLineEdit>();
			lineEdit.Line = this;

			m_Node1.AddLine(this);
			m_Node2.AddLine(this);

			m_RectTrans = m_Line.GetComponent<RectTransform>();

			ShadowType = Line.ShadowType.Down;
			LayerType = Line.LayerType.Top;

			Redraw();
		}

		public PathEditor Path
		{
			get { return m_Path; }
			set { m_Path = value; }
		}

		public NodeEditor Node1
		{
			get { return m_Node1; }
		}

		public NodeEditor Node2
		{
			get { return m_Node2; }
		}

		public float Length
		{
			get { return _length; }
		}

		public void Redraw()
		{
			Vector2 position1 = m_Node1.GetPosition();
			Vector2 position2 = m_Node2.GetPosition();

			// Anchors the rectangle at node 1, sizes it 10 high and as long as the gap, then turns
			// it toward node 2; nodes at (0,0) and (30,40) give length 50 and an angle of about
			// 53.13 degrees.
			m_RectTrans.anchoredPosition = position1;
			_length = Vector2.Distance(position1, position2);
			m_RectTrans.sizeDelta = new Vector2(_length, 10);

			Vector2 direction = position2 - position1;
			var angle = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg + 0;
			m_Line.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}

		public void OnClick(PointerEventData eventData)
		{
			if (PathsManager.StateEdit == "Add Node")
			{
				m_LevelController.PathManager.AddNodes(this, eventData);
			}
			else if (PathsManager.StateEdit == "Edit Properties")
			{
				m_LevelController.SLineWindow.SetCurrentLineEdit(this);
			}
		}

		/// <summary>
		/// Moves only the end point and does not redraw; the caller must, as AddNodes does through
		/// RedrawLines.
		/// </summary>
		internal void ChangeNode2(NodeEditor node)
		{
			m_Node2.RemoveLine(this);
			m_Node2 = node;
			node.AddLine(this);
		}

		public void Kill()
		{
			Object.Destroy(m_Line);
		}

		/// <summary>
		/// Unlinks from both nodes and from the path's line list before destroying the object,
		/// whereas Kill leaves every link in place.
		/// </summary>
		public void Dispose()
		{
			m_Node1.RemoveLine(this);
			m_Node2.RemoveLine(this);
			m_Path.AllLines.Remove(this);
			Object.Destroy(m_Line);
			m_Node1 = null;
			m_Node2 = null;
			m_Path = null;
			m_Line = null;
			m_RectTrans = null;
			m_LevelController = null;
		}

		public void Selected(bool value)
		{
			if (value)
			{
				m_ImgLine.color = Color.white;
			}
			else
			{
				m_ImgLine.color = m_Color;
			}
		}
	}
}
