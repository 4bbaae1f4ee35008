/*
 * Each effect is a copy of one shared prefab that plays a named animation state. The name given to
 * RunEffect becomes both the Animator state that plays and the EffectType that callers use to find
 * and tint effects.
 */
using UnityEngine;

public class MobEffect : MonoBehaviour
{
    /// <summary>
    /// When set, LateUpdate paints the sprite white every frame, overriding any tint applied
    /// earlier in that frame.
    /// </summary>
    private bool _hardWhite;


    /// <summary>
    /// Loaded on first use and shared by every effect.
    /// </summary>
    protected static GameObject _effectPrefab = null;

    private string _effectType = string.Empty;
    public string EffectType
    {
        get
        {
            return _effectType;
        }
    }

    /// <summary>
    /// These five effect names follow the mob's body colour; every other effect keeps its own
    /// colour.
    /// </summary>
    public bool IsSameColored
    {
        get
        {
            switch (_effectType) {
                case "GlowUp":
                case "GlowDown":
                case "ReverceExplosion":
                case "SmellSmell":
                case "ToBase": {
                        return true;
                    }
                default: {
                        return false;
                    }
            }
        }
    }


    /// <summary>
    /// РАЗМЕСТИ ЭФФЕКТ
    /// </summary>
    /// <returns>The effect.</returns> 
    /// <param name="name">Name.</param>
    private static GameObject RunEffect(string name)
    {
        if (_effectPrefab == null)
            _effectPrefab = ResourceManager.GetResource<GameObject>("p-0005");

        var gObject = Instantiate(_effectPrefab) as GameObject;
        gObject.name = "Effect " + name;
        return gObject;
    }

    public static GameObject RunEffect(string name, Transform parent) {
        if (_effectPrefab == null)
            _effectPrefab =  ResourceManager.GetResource<GameObject>("p-0005");

        var gObject = Instantiate(_effectPrefab) as GameObject;
        gObject.name = "Effect " + name;
        // Local position and scale are reset after parenting, so the effect sits at the parent's
        // origin at the parent's scale.
        gObject.transform.SetParent(parent);

        gObject.transform.localPosition = Vector3.zero;
        gObject.transform.localScale = Vector3.one;
        gObject.SetActive(true);

        gObject.GetComponent<MobEffect>().PlayAnim(name);

        return gObject;
    }

    void Start()
    {
        _hardWhite = false;
    }

    void LateUpdate()
    {
        if (_hardWhite)
            GetComponent<SpriteRenderer>().color = Color.white;
    }

    public void PlayAnim(string anim)
    {
        gameObject.GetComponent<Animator>().Play(anim);
        _effectType = anim;
    }

    public void Del()
    {
        Destroy(gameObject);
    }

    public void SetWhite(int bool_set) {
        // Any positive value turns forced white on; zero or a negative value turns it off.
        _hardWhite = bool_set > 0;
    }
}
