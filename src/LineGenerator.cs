/*
 * Turns a path's node list into consecutive straight segments. Each pair of neighboring nodes
 * becomes one LineSimple, which starts at the summed length of all earlier segments and copies its
 * shadow and layer from the Line entry with the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LineGenerator
{
	public static List<LineSimple> Generate(LevelInfo.Path path)
	{
		List<Node> nodes = path.Nodes;
		List<Line> lines = path.Lines;
		int linesCount = 0;
		Line lineInfo;

		List<LineSimple> result = new List<LineSimple>();
		
		Node node = null;
		LineSimple lineSimple = null;
		Node lastNode = nodes[0];
		int nodesCount = nodes.Count;
		if (nodesCount < 2)
		{
			throw new Exception("Недостаточное количество узлов в пути!");
		}
		
		float position = 0;
		for(int i = 1; i < nodesCount; i++)
		{
			node = nodes[i];
			lineSimple = new LineSimple(position,lastNode,node,i-1);
			// Segment i-1 uses Lines[i-1], so Lines needs at least one entry fewer than Nodes.
			lineInfo = lines[linesCount];
			linesCount++;
			lineSimple.ShadowType = (Line.ShadowType)lineInfo.Shadow;
			lineSimple.LayerType = (Line.LayerType)lineInfo.Layer;
			result.Add(lineSimple);
			position += lineSimple.Length;
			lastNode = node;
		}

		return result;
	}
	
}
