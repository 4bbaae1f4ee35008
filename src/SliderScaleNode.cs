/*
 * Drives the mob scale slider of the node property window; the slider and instance are static, so
 * the last one to wake is used. SetValue shows a value without writing it to the node by detaching
 * listeners first. OnChangeSlider is attached only there.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderScaleNode : MonoBehaviour {
	public Text ViewValueTxt;
	private static Slider _slider;
	private static SliderScaleNode _instance;
	void Awake () {
      _instance = this;
	  _slider = this.GetComponent<Slider>();
	  _slider.minValue = Node.MIN_SCALE_MOB;
	  _slider.maxValue = Node.MAX_SCALE_MOB;
	}

	private static void OnChangeSlider(float value)
	{
	  ViewText(value);
	    if (SNodePropWindow.CurrentNodeEdit == null) return;
	    SNodePropWindow.CurrentNodeEdit.ScaleMob = value;
	}

	private static void ViewText(float value)
	{
	    // The label shows the scale times 128, rounded, so 0.5 reads 64.
	    float valueW = (float)System.Math.Round(value*128);
	    _instance.ViewValueTxt.text = string.Format("{0}", valueW);
	}

    public static void SetValue(float value)
	{
	   _slider.onValueChanged.RemoveAllListeners();
       ViewText(value);
	   _slider.value = value;
	   _slider.onValueChanged.AddListener(OnChangeSlider);
	}
}
