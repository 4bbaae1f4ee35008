using UnityEngine;

internal class DisplayUtil
{
    /// <summary>
    /// Destroy is deferred until the end of the frame, so GetChild(i) still finds every child and
    /// the loop removes all of them.
    /// </summary>
    public static void RemoveChildrens(GameObject parentGameObject)
    {
        Transform parentTransform = parentGameObject.transform;
        int childCount = parentTransform.childCount;
        GameObject childGameObject;

        for (int i = 0; i < childCount; ++i)
        {
            childGameObject = parentTransform.GetChild(i).gameObject;
            UnityEngine.Object.Destroy(childGameObject);
        }
    }

}
