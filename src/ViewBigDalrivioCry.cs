/*
 * Animates the tears-of-joy effect. StartView sets an end point, and Update moves the object there
 * from the origin, speeding up over the first half of the distance and slowing down over the
 * second. The object grows from scale 1 to 2 on the way.
 */
using System;
using UnityEngine;

//для анимации "Слезы счастья"
public class ViewBigDalrivioCry : MonoBehaviour 
{
	private const float SPEED = 100;
	private const float ACCELERATION1 = 1.08f;
	private const float ACCELERATION2 = 0.95f;

	private bool _isWait;
	private Vector2 _speed;
	private Vector2 _gotoDalrivio;
	private Vector3 _position;
	private float _distance;
	private Vector2 _velocity;
	private float _maxDistance;
	private Vector3 _scale;
	private float _acceleration;

	

	void Awake()
	{
		_isWait = true;
		_velocity = new Vector2(0,0);
		_speed = new Vector2(0,0);
		_acceleration = 1;

		_gotoDalrivio = new Vector2(0,0);
		_position = new Vector3(0,0,0);
		_scale = new Vector3(1,1,1);
	}
	
	public void StartView(Vector3 dalrivioPosition)
	{
		_isWait = false;
		//отсчет относительно центра ViewCry
		_gotoDalrivio.x = dalrivioPosition.x * 2;
		_gotoDalrivio.y = dalrivioPosition.y * 2;
		
		// The end point is the mirror of the doubled position: with dalrivioPosition (100, 50) it
		// is (-200, -100), about 223.6 units away along the normalised direction.
		_speed.x = -_gotoDalrivio.x;
		_speed.y = -_gotoDalrivio.y;
		_speed.Normalize();
		_distance = _gotoDalrivio.magnitude;
		_maxDistance = _distance;
	}

	void Update () 
	{
		if(_isWait)
			return;

		_velocity.x = _speed.x;
		_velocity.y = _speed.y;
		float p = _distance / _maxDistance;

		// Acceleration compounds each frame, by 1.08 in the first half and by 0.95 in the second
		// with a floor of 1, so the speed curve depends on the frame count. Each frame moves 100 ×
		// deltaTime × acceleration units.
		if(p > 0.5)
		{
			_acceleration *= ACCELERATION1;
			_velocity = _velocity * SPEED * Time.deltaTime * _acceleration;
		}
		else
		{
			_acceleration *= ACCELERATION2;
			if(_acceleration<1)
				_acceleration = 1;

			_velocity = _velocity * SPEED * Time.deltaTime * _acceleration;
		}

		// calculate movement
		_position.x += _velocity.x;
		_position.y += _velocity.y;

		_distance -= _velocity.magnitude;

		// An overshoot snaps the object to the exact end point and stops further updates.
		if(_distance <= 0)
		{
			_position.x = -_gotoDalrivio.x;
			_position.y = -_gotoDalrivio.y;
			_distance = 0;
		
			_isWait = true;
		}
		
		gameObject.transform.position = _position;

		// Scale runs from 1 at the start to 2 at the end; with half the distance left it is 1.5.
		_scale.x = 2f - _distance / _maxDistance;
		_scale.y = _scale.x;
		gameObject.transform.localScale = _scale;
	}

}
