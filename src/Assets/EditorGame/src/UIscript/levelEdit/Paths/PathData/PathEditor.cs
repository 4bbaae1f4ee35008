/*
 * Holds one path as two ordered lists, nodes and lines, where line i joins node i and node i+1,
 * plus its colour and wave rules. Insertions keep that pairing by placing new items right after a
 * given neighbour, and RemoveNode bridges the gap before the node's own lines are disposed.
 * ReNumiration relabels the markers after each change, with S and F on the two ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData
{
	public class PathEditor
	{
		private const string MARK_S = "S";
		private const string MARK_F = "F";

		private List<LineEditor> m_AllLines;

		private readonly List<NodeEditor> m_AllNodes;
		public Color Color;
		public List<WaveRules> Waves;
		private PathsManager _pathManager;

		public PathEditor(PathsManager pathManager)
		{
			_pathManager = pathManager;

			m_AllNodes = new List<NodeEditor>();
			m_AllLines = new List<LineEditor>();
		}

		public List<NodeEditor> AllNodes
		{
			get { return m_AllNodes; }
		}

		public List<LineEditor> AllLines
		{
			get { return m_AllLines; }

		}

		//Протяженность пути
		public float Lengt
		{
			// Sums each line's Length as stored by that line's last Redraw.
			get
			{
				var lengt = 0.0f;
				foreach (LineEditor line in m_AllLines)
				{
					lengt += line.Length;
				}
				return lengt;
			}
		}

		public void addNode(NodeEditor node)
		{
			m_AllNodes.Add(node);
			node.Path = this;
		}

		public void addLine(LineEditor line)
		{
			m_AllLines.Add(line);
			line.Path = this;
		}

		public void AddLineAfter(LineEditor lineFirst, LineEditor line)
		{
			// A lineFirst not in the list yields -1, so the line goes to the front.
			int index = m_AllLines.FindIndex(0, l => l == lineFirst);
			m_AllLines.Insert(index + 1, line);
			line.Path = this;
		}

		public void AddNodeAfter(NodeEditor nodeFirst, NodeEditor node)
		{
			int index = m_AllNodes.FindIndex(0, n => n == nodeFirst);
			m_AllNodes.Insert(index + 1, node);
			node.Path = this;
		}

		public void ReNumiration()
		{
			int countNodes = m_AllNodes.Count;
			for (int i = 0; i < countNodes; i++)
			{
				var node = m_AllNodes[i];
				node.Renum(i + "");
			}

			// Overwrites the end labels, so three nodes read S, 1, F.
			var nodeFirst = m_AllNodes[0];
			var nodeFinish = m_AllNodes[countNodes - 1];

			nodeFirst.Renum(MARK_S);
			nodeFinish.Renum(MARK_F);
		}

		public void RemoveNode(NodeEditor nodeEditor)
		{
			int index = m_AllNodes.IndexOf(nodeEditor);

			// The first and last nodes, or a node not in the list, are left unchanged.
			if (index < 1 || index >= m_AllNodes.Count - 1)
				return;

			NodeEditor nodeEditorFirst = m_AllNodes[index - 1];
			NodeEditor nodeEditorSecond = m_AllNodes[index + 1];

			int indexLineFirst = nodeEditor.GetMinIndexLine(m_AllLines);

			GameObject lineImage = _pathManager.CreateLine(Color);
			var lineEditor = new LineEditor(lineImage, nodeEditorFirst, nodeEditorSecond, _pathManager.LevelController);
			lineEditor.LayerType = m_AllLines[indexLineFirst].LayerType;
			lineEditor.ShadowType = m_AllLines[indexLineFirst].ShadowType;
			// Inserted at the removed node's first line: for lines AB, BC, CD and node C the list
			// becomes AB, BD, BC, CD, and the Dispose below leaves AB, BD.
			m_AllLines.Insert(indexLineFirst, lineEditor);
			lineEditor.Path = this;

			nodeEditor.Dispose();
			ReNumiration();
		}

		public void Dispose()
		{
			//Решил что при ликвидации пути должно удаляться и UI
			foreach (NodeEditor node in new List<NodeEditor>(m_AllNodes))
			{
				// Works on a copy because each node's Dispose removes it from m_AllNodes.
				node.Dispose();
			}
			Waves.Clear();
			m_AllNodes.Clear();
			m_AllLines.Clear();
			m_AllLines = null;
			_pathManager = null;
		}

		/// <summary>
		/// Destroys the markers and segments but keeps both lists and all links.
		/// </summary>
		public void Kill()
		{
			foreach (NodeEditor node in m_AllNodes)
			{
				node.Kill();
			}
			foreach (LineEditor line in m_AllLines)
			{
				line.Kill();
			}
		}
	}
}
