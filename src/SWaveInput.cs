/*
 * Clamps an integer input field to [MinValue, MaxValue] when editing ends and writes the result
 * back. Text that is empty or not an integer counts as zero before clamping, so with MinValue 1 it
 * becomes 1. Fields marked as sequences then refresh the wave panel's totals through its static
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves;

public class SWaveInput : MonoBehaviour 
{

    public int MinValue;
    public int MaxValue;
    public bool IsSequences;
    private InputField _inputField;

	void Start ()
	{
	    _inputField = this.GetComponentInChildren<InputField>();
	     _inputField.onEndEdit.AddListener(this.OnSubmit);
	}

    public void OnSubmit(string value)
    {
        SetAprroveInt(_inputField, value,MinValue,MaxValue);
        if (IsSequences) SWaveBalanceController.Instance.ViewCounts();
    }

    static  void SetAprroveInt(InputField field,string value,int minSize, int maxSize)
    { 
        int result = StringToInt(value);
            if (result > maxSize)
            {
                result = maxSize;
            }
            else if(result < minSize)
            {
                result = minSize;
            }
            field.text = result.ToString();
    }

 static int StringToInt(string value)
    {
        if (string.IsNullOrEmpty(value)) return 0;
        int result;
        if (!int.TryParse(value, out result))
        {
            result = 0;
        }
        return result;
    }
}
