/*
 * One tappable package in the bonus game. OnClick hands the pick to the popup, ChoosePrize plays
 * its Open animation, ShowPrize places a copy of a prize view inside it, and Close resets it for a
 * new round. _opened lets a package show one prize between Close calls.
 */
using Assets.Scripts.GameLogic;
using UnityEngine;
using UnityEngine.UI;

public class UIPackage : MonoBehaviour
{
    public static int OpenTrig = Animator.StringToHash("Opened");
    private bool _opened;
    private GameObject _showedPrize;
    [SerializeField]
    private Transform _placeForPrize;
    [SerializeField]
    private UIBonusGamePopUp _bonusGame;
    private Vector3 _basePos = Vector3.zero;
    void Start()
    {
        // The base position is taken only while still zero, so a package sitting at its parent's
        // origin never records one, and Close then won't reset its position.
        if (_basePos == Vector3.zero)
        {
            _basePos = gameObject.transform.localPosition;
        }
    }
    public void ChoosePrize()
    {
        if (gameObject.GetComponent<Animator>() != null)
        {
            gameObject.GetComponent<Animator>().Play("Open");
            _placeForPrize.localRotation = Quaternion.identity;
        }
    }
    public void ShowPrize(GameObject prizeView, bool choosed = false)
    {
        if (_opened)
        {
            return;
        }
        if (prizeView)
        {
            // The view is copied, so the popup can rewrite the template for the next prize without
            // changing this one.
            _showedPrize = Instantiate(prizeView) as GameObject;
            _showedPrize.transform.SetParent(_placeForPrize);
            _showedPrize.transform.localPosition = Vector3.zero;
            _showedPrize.transform.localScale = Vector3.one * 1f;
            
            _showedPrize.transform.Find("Count").gameObject.GetComponent<Text>().font =
                Resources.Load<Font>("Fonts/pangwanjianti");

        }
        gameObject.GetComponent<Button>().enabled = false;

        if (gameObject.GetComponent<Animator>() != null && ! choosed)
        {
            _placeForPrize.localRotation = Quaternion.identity;
            // Packages that weren't chosen get a random tilt of -20 to 20 degrees and play Hide
            // after a random 0 to 0.4 second delay.
            _placeForPrize.Rotate(0,0, Random.Range(-20f, 20f));
            SingletonGameObject<DelaysManager>.Instance.ScheduleAction(OpenLater,Random.Range(0f,0.4f));
        }

        _opened = true;
    }

    protected void OpenLater()
    {
        gameObject.GetComponent<Animator>().Play("Hide");
    }

    public void OnClick()
    {
        if (_opened)
        {
            return;
        }
        _bonusGame.ChoosePackage(this.gameObject);
        _placeForPrize.gameObject.SetActive(true);
    }

    public void Close()
    {
        // Unlike ChoosePrize, Close assumes an Animator and a Button are present.
        gameObject.GetComponent<Animator>().SetBool(OpenTrig, false);
        gameObject.GetComponent<Animator>().Play("Idle");

        if (_basePos != Vector3.zero)
        {
            var cont = gameObject.GetComponent<Animator>().runtimeAnimatorController;
            gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
            gameObject.transform.localPosition = _basePos;
            gameObject.GetComponent<Animator>().runtimeAnimatorController = cont;
        }
        gameObject.GetComponent<Button>().enabled = true;
        Destroy(_showedPrize);
        _showedPrize = null;
        _opened = false;
    }

    public void SetInactive()
    {
        gameObject.GetComponent<Button>().enabled = false;
    }
}
