/*
 * Represents one footstep marker on a path and holds its position along the path and its index.
 * StartAnim activates the object and caches its Animator. ShowNext raises OnNeedToPlayNext and
 * replays the footStepAnim state, while EndAnim raises OnEndAnim and hides the object. ShowNext
 * needs StartAnim to have run first, because it uses the cached Animator.
 */
using UnityEngine;

public class FootStepBehavior : MonoBehaviour {

	float _positionInPath;
	Animator _animator;
	int _index;
	
	public System.Action<FootStepBehavior> OnNeedToPlayNext;
	public System.Action OnEndAnim;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Init(FootstepsPathCreator.Footstep footstep, int index) {
		_positionInPath = footstep.PositionInPath; 
		_index = index;
	}
	
	public void StartAnim() {
		gameObject.SetActive(true);
		_animator = gameObject.GetComponent<Animator>(); 
	}

	void ShowNext()
	{
		OnNeedToPlayNext.SafeInvoke(this);
		_animator.Play("footStepAnim");
	}

	void EndAnim()
	{
		OnEndAnim.SafeInvoke();
		gameObject.SetActive(false);
	}
	
	public float PositionInPath {
		get{ return _positionInPath; }
	}
	
	public int Index {
		get{ return _index; }
	}
}
