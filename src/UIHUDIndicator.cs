/*
 * Maps MobColor values to fixed Color32 tints and shows the current and next colour on two images.
 * The properties convert in both directions through Colors, which Start fills, so reading or
 * writing them before Start hits a null dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIHUDIndicator : MonoBehaviour
{
    [SerializeField]
    private Image _current;
    [SerializeField]
    private Image _next;
    

    public MobsInfo.MobColor Next
    {
        get
        {
            // The Color32 value converts implicitly to Color for the comparison; First throws when
            // the image tint matches no entry.
            return Colors.First(item => item.Value == _next.color).Key;
        }
        set
        {
            _next.color = Colors[value];
        }
    }

    public MobsInfo.MobColor Current 
    {
        get
        {
            return Colors.First(item => item.Value == _current.color).Key;
        }
        set
        {
            _current.color = Colors[value];
        }
    }

    private void Start()
    {
        Dictionary<MobsInfo.MobColor, Color32> colors = new Dictionary<MobsInfo.MobColor, Color32>();
         
        colors.Add(MobsInfo.MobColor.Red, new Color32(222, 14, 0, 255));
        colors.Add(MobsInfo.MobColor.Orange, new Color32(255, 195, 25, 255));
        colors.Add(MobsInfo.MobColor.Blue, new Color32(0, 227, 210, 255));
        colors.Add(MobsInfo.MobColor.Violet, new Color32(110, 42, 255, 255));
        colors.Add(MobsInfo.MobColor.Green, new Color32(40, 199, 0, 255));
        colors.Add(MobsInfo.MobColor.Pink, new Color32(255, 73, 194, 255));

        // Replaces whatever Colors held, including a dictionary assigned from outside before
        // Start.
        Colors = colors;
    }

    public Dictionary<MobsInfo.MobColor, Color32> Colors { get; set; }
}
