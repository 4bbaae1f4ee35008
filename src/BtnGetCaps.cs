/*
 * Shows the profile's gold count on a child Text label and keeps it current. Start styles the
 * label and subscribes SetCounter to the session's gold-change event. OnDestroy removes that
 * handler, but only while the Profile singleton still exists, so the event never keeps a handler
 * for a destroyed button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnGetCaps : MonoBehaviour
{
    Text _counter;

    public BtnGetCaps()
    {
    }

    void Start()
    {
        // GetComponentInChildren returns the first Text on this object or its children; if there
        // is none, the next line throws.
        _counter = gameObject.GetComponentInChildren<Text>();

        _counter.text
            = SingletonGameObject<Profile>.Instance.GameSessionContainer.Gold.ToString();

        _counter.horizontalOverflow = HorizontalWrapMode.Overflow;

        _counter.color = new Color(1.0f, 0.9f, 0.5f);
        
        _counter.transform.localScale = new Vector3(0.5f, 0.5f, 1);

        _counter.font = Resources.Load<Font>("Fonts/font3D2/DalrivioBitmapNumber");
        _counter.material = Resources.Load<Material>("Fonts/font3D2/FontBitmap");


        // Keeps the label in step with gold changes until this button is destroyed.
        SingletonGameObject<Profile>.Instance.GameSessionContainer.OnChangeGoldCount +=  SetCounter;
    }

    void OnDestroy()
    {
        // IsWasDestroyed is checked first so that Instance is not reached once the singleton
        // reports itself destroyed.
        if (!SingletonGameObject<Profile>.IsWasDestroyed)
        {
            SingletonGameObject<Profile>.Instance.GameSessionContainer.OnChangeGoldCount -= SetCounter;
        }
    }

    /// <summary>
    /// Only nextCount is used. The null check covers an event that arrives before Start has found
    /// the label.
    /// </summary>
    private void SetCounter(int prevCount, int nextCount) {
        if (_counter != null) {
            _counter.text = nextCount.ToString();
        }
    }
}
