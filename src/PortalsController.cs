/*
 * Creates portals from a prefab loaded on first use. A static list keeps each portal so that Reset
 * can restart all their animations; Init empties the list. CreatePortal parents the portal to the
 * given layer, turns it by the line's shadow type, scales it and starts it tinted with its colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortalsController
{
    public enum PortalColor
    {
        Blue,
        Green
    };

    private static Vector3 LEFT = new Vector3(0, 180, 0);
    private static Vector3 RIGHT = new Vector3(0, 0, 0);
    private static Vector3 DOWN = new Vector3(0, 0, 270);

    private static Vector3 PORTAL_START_SCALE = Vector3.one * 0.75f;
    /// <summary>
    /// The finish scale equals the start scale, so both branches below give 0.75 on every axis.
    /// </summary>
    private static Vector3 PORTAL_FINISH_SCALE = PORTAL_START_SCALE;

    private static List<PortalSetup> _portals = new List<PortalSetup>();

    private static GameObject _portalPrefab;
    public static GameObject PortalPrefab
    {
        get
        {
            if (PortalsController._portalPrefab == null)
            {
                _portalPrefab = ResourceManager.GetResource<GameObject>("p-portal");
            }
            return PortalsController._portalPrefab;
        }
    }

    private static Dictionary<PortalColor, Color32> ColorTable = new Dictionary<PortalColor, Color32>
        {
            {PortalColor.Blue, new Color32(0, 147, 237, 255)},
            {PortalColor.Green, new Color32(35, 130, 11, 255)},
        };

    public static void Init()
    {
        _portals.Clear();
    }

    public static PortalSetup CreatePortal(Transform portalsLayer, float x, float y, bool isStart, PortalColor color, int shadow)
    {
        GameObject portal = Object.Instantiate(PortalPrefab) as GameObject;
        portal.transform.SetParent(portalsLayer);

        portal.transform.localPosition = new Vector3(x, y);

        // The int is cast to a line shadow type. Left mirrors the portal about y, Right keeps the
        // default rotation, and any other value turns it 270 degrees about z.
        Line.ShadowType shadowType = (Line.ShadowType)shadow;
        switch (shadowType)
        {
            case Line.ShadowType.Left:
                portal.transform.localEulerAngles = LEFT;
                break;
            case Line.ShadowType.Right:
                portal.transform.localEulerAngles = RIGHT;
                break;
            default:
                portal.transform.localEulerAngles = DOWN;
                break;
        }


        if (isStart)
        {
            portal.transform.localScale = PORTAL_START_SCALE;
        }
        else
        {
            portal.transform.localScale = PORTAL_FINISH_SCALE;
        }
        PortalSetup portalSetup = portal.GetComponent<PortalSetup>();
        portalSetup.Play(ColorTable[color], isStart);
        // Entries are removed only by Init, so Reset also reaches portals from earlier calls.
        _portals.Add(portalSetup);
        return portalSetup;
    }


    public static void Reset()
    {
        foreach (var portal in _portals)
        {
            portal.Play();
        }
    }
}
