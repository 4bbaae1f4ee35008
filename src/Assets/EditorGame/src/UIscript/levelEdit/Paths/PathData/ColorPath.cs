/*
 * Picks a display color for a new path: the first of six fixed colors that no listed path uses.
 * For example, it returns cyan when the paths already use yellow and green. If all six are taken,
 * yellow is reused.
 */
using System.Collections.Generic;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll;
using UnityEngine;

namespace  Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData{
public class ColorPath
{
    private static List<Color> _colors = new List<Color>() { Color.yellow, Color.cyan, Color.green, Color.magenta, Color.red, Color.blue };

    public ColorPath()
    {
       
    }

    public static Color GetFreeColor(List<PathEditor> paths)
    {
        bool isCheck;
        foreach (Color color in _colors)
        {
            isCheck = false;
            foreach (PathEditor pathEditor in paths)
            {
             isCheck = isCheck || pathEditor.Color ==   color;
            }
            if (!isCheck) return color;
        }
        return _colors[0];
    }
}
}
