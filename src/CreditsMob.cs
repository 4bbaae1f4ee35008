/*
 * Wraps one instantiated mob object that shows a credit sprite, together with the path state
 * CreditsLevel moves it by: its current line and its position along the path. The enabled property
 * maps to the object's active state, and the object starts inactive. Kill detaches and destroys
 * the object, so the wrapper has nothing left to act on afterwards.
 */
using UnityEngine;

public class CreditsMob {
	public LineSimple CurrentLine;
	public float PositonInPath;
	public float EasingTime;
	
	Vector3 _coorScreen;
	
	private GameObject _mob;
	
	public GameObject MobControl {
		get{ return _mob; }
	}
	
	public bool enabled {
		get{ return _mob.activeSelf; }
		set{ _mob.SetActive(value); }
	}
	
	public CreditsMob(Transform mobsLayer, Sprite spr)
	{
		_coorScreen = new Vector3();
		
		GameObject mobPrefab = ResourceManager.GetResource<GameObject>("p-0009");
		_mob = Object.Instantiate(mobPrefab) as GameObject;
		_mob.GetComponent<SpriteRenderer>().sprite = spr; 
		_mob.transform.parent = mobsLayer; 
		_mob.SetActive(false);
	}
	
	/// <summary>
	/// Only x and y are copied, so z stays at the 0 set in the constructor. Scale is set on x and y
	/// and keeps the existing z.
	/// </summary>
	public void SetCoorAndScale(ref Vector2 coor, float scale) {
		_coorScreen.x = coor.x;
		_coorScreen.y = coor.y;
			
		_mob.transform.position = _coorScreen;

        Vector3 scaleVector = _mob.transform.localScale;
        scaleVector.x = scale;
        scaleVector.y = scale;
        _mob.transform.localScale = scaleVector;
	}
	
	public void Kill(Canvas creditsCanvas) {
        CurrentLine = null;
		_mob.transform.parent = null;
		_mob.SetActive(false);

        Object.Destroy(_mob);
	}
}
