/*
 * Destroys each child of a parent GameObject; Unity defers Destroy to the end of the frame, so
 * indices stay valid during the loop.
 */
using UnityEngine;

internal class DisplayUtil
{
    public static void RemoveChildrens(GameObject parentGameObject)
    {
        Transform parentTransform = parentGameObject.transform;
        int childCount = parentTransform.childCount;

        for (int i = 0; i < childCount; ++i)
        {
            UnityEngine.Object.Destroy(parentTransform.GetChild(i).gameObject);
        }
    }

}
