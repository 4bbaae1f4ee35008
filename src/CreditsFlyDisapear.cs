/*
 * Fades this object's Text out once StartDisapear is called, then destroys the object; until that
 * call Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsFlyDisapear : MonoBehaviour
{
  #region PRIVATE

  private const float Alpha_Speed = 5f;

  private Text _text;
  private bool _isFinish;
  private bool _isWait;

  #endregion

  #region UNITY

  private void Start()
  {
    this._isWait = true;
    this._isFinish = false;
    this._text = this.gameObject.GetComponent<Text>();
  }


  private void Update()
  {
    if (this._isFinish || this._isWait) return;
    Color buf = this._text.color;
    // Alpha drops 5 per second, so from full opacity it passes below 0.1 after about 0.18 s (0.9 /
    // 5), and then it is zeroed and the object destroyed.
    buf.a -= Alpha_Speed*Time.deltaTime;
    if (buf.a < 0.1)
    {
      this._isFinish = true;
      buf.a = 0;
      this._text.color = buf;

      Destroy(this.gameObject);
    }
    else
      this._text.color = buf;
  }

  public void StartDisapear()
  {
    this._isWait = false;
  }

  #endregion
}
