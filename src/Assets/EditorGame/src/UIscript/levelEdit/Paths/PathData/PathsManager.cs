/*
 * Owns every editable path and converts between it and the saved LevelInfo.Path form.
 * ReconstructPaths builds node markers, line objects and editors from saved data and must run
 * before AddPath, Clear or RemovePath, since it creates the path list; constructPathsInfo goes the
 * other way. Saved coordinates use a scale where half the field is 512 wide and 384 high, which
 * createNodeImg and constructPathsInfo map to and from field pixels. AddNodes splits a clicked
 * line in two, and the static StateEdit string picks what a line click does.
 */
#region

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData
{
    public class PathsManager
    {
	    public SLevelController LevelController;
        private List<PathEditor> _allPathsEditor;

		public PathsManager(SLevelController sLevelController)
	    {
		    LevelController = sLevelController;
	    }

		public List<PathEditor> AllPathsEditor
		{
			get { return _allPathsEditor; }
		}

		/// <summary>
		/// Shared by every instance; LineEditor.OnClick reacts to "Add Node" and "Edit Properties"
		/// and ignores other values.
		/// </summary>
		public static string StateEdit = "Add Node";

        public List<LevelInfo.Path> constructPathsInfo()
        {
            var list = new List<LevelInfo.Path>();

            foreach (PathEditor path in _allPathsEditor)
            {
                var nodeList = path.AllNodes;
                var nodes = new List<Node>();
                int count = nodeList.Count;
                for (int i = 0; i < count; i++)
                {
                    var nodeEditor = nodeList[i];
                    Vector2 p = nodeEditor.GetPosition();
					// GameFieldWidth / 2 is integer division; with a 1440 by 1080 field, x = 360
					// becomes 360 / 720 * 512 = 256.
					p.x /= (LevelController.GameFieldWidth / 2);
					p.y /= (LevelController.GameFieldHeight / 2);
                    p.x *= 512;
                    p.y *= 384;
                    var node = new Node(p.x, p.y, nodeEditor.ScaleMob);
                    nodes.Add(node);
                }

                var lines = path.AllLines;
                var linesInfo = new List<Line>();
                // Line entries are saved in list order, so they stay matched to node pairs only
                // while AllLines follows the node order.
                count = lines.Count;
                for (int i = 0; i < count; i++)
                {
                    LineEditor line = lines[i];
                    var lineInfo = new Line();
                    lineInfo.Shadow = (int) line.ShadowType;
                    lineInfo.Layer = (int) line.LayerType;
                    linesInfo.Add(lineInfo);
                }
                
                list.Add(new LevelInfo.Path(nodes, linesInfo, path.Waves));

            }

            return list;
        }

        public void ReconstructPaths(List<LevelInfo.Path> paths)
        {
            _allPathsEditor = new List<PathEditor>();

            foreach (LevelInfo.Path pathInfo in paths)
            {
                var path = new PathEditor(this);
                path.Waves = pathInfo.WaveRules;
                path.Color = ColorPath.GetFreeColor(_allPathsEditor);

                // Needs at least two nodes and one line entry per node pair, since the do loop
                // reads nodes[1] and linesInfo[j] before any check.
                List<Node> nodes = pathInfo.Nodes;

                int i = 0;
                int count = nodes.Count;

                Node node1 = nodes[i];
                GameObject gameObject = createNodeImg(node1.X, node1.Y, path.Color);
                var nodeEditor1 = new NodeEditor(gameObject);
                nodeEditor1.ScaleMob = node1.ScaleMob;
                path.addNode(nodeEditor1);
                i++;

                var linesInfo = pathInfo.Lines;
                int j = 0;

                do
                {
                    Node node2 = nodes[i];
                    gameObject = createNodeImg(node2.X, node2.Y, path.Color);
                    var nodeEditor2 = new NodeEditor(gameObject);
                    nodeEditor2.ScaleMob = node2.ScaleMob;
                    path.addNode(nodeEditor2);

                    GameObject lineImage = CreateLine(path.Color);

                    var lineEditor = new LineEditor(lineImage, nodeEditor1, nodeEditor2, this.LevelController);
					Line lineInfo = linesInfo[j];
					j++;

                    lineEditor.ShadowType = (Line.ShadowType) lineInfo.Shadow;
                    lineEditor.LayerType = (Line.LayerType) lineInfo.Layer;

                    path.addLine(lineEditor);

                    // The new node becomes the start of the next segment, chaining the lines in
                    // node order.
                    nodeEditor1 = nodeEditor2;

                    i++;
                } while (i < count);

                path.ReNumiration();
                _allPathsEditor.Add(path);
            }
        }

		public void AddNodes(LineEditor line, PointerEventData eventData)
		{
			Vector3 pos;
			// Converts the click to a world point on the line layer; the node is then placed there
			// through position, overriding the anchored value createNodeImg set.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(LevelController.RectTransLineLayer, eventData.position, eventData.pressEventCamera, out pos);

			PathEditor path = line.Path;
			GameObject gameObject = createNodeImg(pos.x, pos.y, path.Color);
			RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
			rectTransform.position = pos;
			var middleNode = new NodeEditor(gameObject);
			// The node goes after Node1 and the new line after the clicked one, then the clicked
			// line is cut back to end at the new node, so node pairs and line order still match;
			// RedrawLines then refreshes both halves.
			path.AddNodeAfter(line.Node1, middleNode);
			path.ReNumiration();

			GameObject lineImage = CreateLine(path.Color);
			var lineEditor2 = new LineEditor(lineImage, middleNode, line.Node2, this.LevelController);
			lineEditor2.LayerType = line.LayerType;
			lineEditor2.ShadowType = line.ShadowType;
			path.AddLineAfter(line, lineEditor2);

			//line перейдет на вновь созданный узел - this.m_Node2 = node; плюс RemoveLine(this), AddLine(this)
			line.ChangeNode2(middleNode);

			middleNode.RedrawLines();
		}

        public void Clear()
        {
            // Empties the list only; the objects are destroyed elsewhere, as clearEditor does
            // through the layers.
            _allPathsEditor.Clear();
        }

        public void AddPath()
        {
            var path = new PathEditor(this);
            path.Color = ColorPath.GetFreeColor(_allPathsEditor);
	        path.Waves = new List<WaveRules> {new WaveRules()};

            // Three starting nodes in saved units; with a 1440-wide field the first lands at
            // -153.6 / 512 * 720 = -216 pixels.
            GameObject gameObject = createNodeImg(-153.6f, 0 , path.Color);
            var nodeEditor1 = new NodeEditor(gameObject);
            path.addNode(nodeEditor1);

            gameObject = createNodeImg(0, -38.4f, path.Color);
            var nodeEditor2 = new NodeEditor(gameObject);
            path.addNode(nodeEditor2);

            gameObject = createNodeImg(153.6f, 0, path.Color);
            var nodeEditor3 = new NodeEditor(gameObject);
            path.addNode(nodeEditor3);

            path.ReNumiration();

            GameObject lineImage = CreateLine(path.Color);
            var lineEditor1 = new LineEditor(lineImage, nodeEditor1, nodeEditor2, this.LevelController);
            path.addLine(lineEditor1);

            lineImage = CreateLine(path.Color);
            var lineEditor2 = new LineEditor(lineImage, nodeEditor2, nodeEditor3, this.LevelController);
            path.addLine(lineEditor2);

            _allPathsEditor.Add(path);
        }

        private GameObject createNodeImg(float x, float y, Color color)
        {
            // Maps saved units to anchored field pixels, the inverse of the scaling in
            // constructPathsInfo.
            x /= 512;
            x *= LevelController.GameFieldWidth / 2;
            y /= 384;
            y *= LevelController.GameFieldHeight / 2;

            var go = Object.Instantiate(LevelController.NodePrefab) as GameObject;
            go.transform.SetParent(LevelController.NodeLayer.transform);
            var rectTransform = go.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(x, y);

            var image = go.GetComponent<Image>();
            image.color = color;

            return go;
        }

        public GameObject CreateLine(Color color)
        {
            GameObject go = Object.Instantiate(LevelController.LinePrefab) as GameObject;
            go.transform.SetParent(LevelController.LineLayer.transform);
            var image = go.GetComponent<Image>();
            image.color = color;
            return go;
        }

		public void RemovePath(PathEditor path)
		{
			_allPathsEditor.Remove(path);
			// The path's objects are destroyed, but its nodes and lines keep their links.
			path.Kill();
		}

	    public void CloneToOther(PathEditor path)
	    {
			// Every other path drops its waves and receives a Clone of each of this path's waves,
			// in order.
			foreach (PathEditor pathEditor in _allPathsEditor)
			{
				if (pathEditor == path)
					continue;

				pathEditor.Waves.Clear();
				for (int i = 0; i < path.Waves.Count; i++)
				{
					pathEditor.Waves.Add(path.Waves[i].Clone());
				}
			}
	    }
    }
}
