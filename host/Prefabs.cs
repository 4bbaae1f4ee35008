using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefab table: each prefab the code loads, as a GameObject carrying the project component it
/// needs.
/// </summary>
public static class Prefabs
{
    static readonly Regex ButtonHandler = new Regex("(Click|Clicked|Cliked|Pressed|Handler)$|^BtClick|^btn.*Click$");

    public static void Register()
    {
    }

    /// <summary>
    /// A panel or popup canvas named after its type, carrying its component; each of the
    /// component's button handlers gets a child button of the same name wired to it, as the
    /// inspector would.
    /// </summary>
    public static GameObject Panel(string name, Type component, params string[] children)
    {
        var panel = new GameObject(name);
        panel.AddComponent<Canvas>();
        panel.AddComponent<GraphicRaycaster>();
        foreach (string child in children)
        {
            Child(panel, child);
        }
        var behaviour = (MonoBehaviour)panel.AddComponent(component);
        foreach (MethodInfo method in component.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (method.ReturnType == typeof(void) && method.GetParameters().Length == 0 && ButtonHandler.IsMatch(method.Name)
                && typeof(MonoBehaviour).IsAssignableFrom(method.DeclaringType) && method.DeclaringType != typeof(MonoBehaviour))
            {
                Button button = Child(panel, method.Name).AddComponent<Button>();
                UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), behaviour, method));
            }
        }
        return panel;
    }

    static GameObject Child(GameObject parent, string path)
    {
        Transform at = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = at.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.SetParent(at);
            }
            at = next;
        }
        return at.gameObject;
    }
}
