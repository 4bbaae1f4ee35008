using UnityEngine;
using UnityEngine.UI;

public class FirsPay : MonoBehaviour
{

	[SerializeField]
	private Image FirstPayImage;
	// Use this for initialization
	void Start ()
	{
		// Applied again on every frame in Update, so changes to the flag show without any event.
		FirstPayImage.gameObject.SetActive (SKGamehelp.firstPay);
	}
	
	// Update is called once per frame
	void Update ()
	{
		FirstPayImage.gameObject.SetActive (SKGamehelp.firstPay);
	}
}
