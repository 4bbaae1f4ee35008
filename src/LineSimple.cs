/*
 * One straight segment of a path. It maps a path-wide distance to a point and a mob scale:
 * subtracting StartPosition gives the distance along this segment, which is then walked along the
 * unit direction from StartNode.
 */
using System;
using UnityEngine;

public class LineSimple
{
	public Vector2 StartNode;
	public int Index;
	public float Length;
	private Vector2 _direction;
	public float StartPosition;
	public float FinishPosition;
	public Line.ShadowType ShadowType;
	public Line.LayerType LayerType;
	public float StartScaleMob;
	public float FinishScaleMob;
	private float DeltaScaleMob;

	public LineSimple(float startPosition, Node startNode, Node finishNode, int index)
	{
		StartNode = new Vector2(startNode.X,startNode.Y);

		Index = index;
		StartPosition = startPosition;
		_direction = new Vector2(finishNode.X - startNode.X,finishNode.Y - startNode.Y);
		Length = _direction.magnitude;
		FinishPosition = StartPosition + Length;
		// Length is taken before normalizing, so the direction becomes a unit vector; for a
		// zero-length segment, Unity's Normalize gives the zero vector.
		_direction.Normalize();

		StartScaleMob = startNode.ScaleMob;
		FinishScaleMob = finishNode.ScaleMob;
		DeltaScaleMob = FinishScaleMob - StartScaleMob;
	}

	public Vector2 Direction
	{
		get
		{
			return _direction;
		}
	}
	
	public void GetCoorFoot(float positonInPath, ref Vector2 coorTemp)
	{
		float rPath = positonInPath - StartPosition;
		
		coorTemp.x = _direction.x * rPath + StartNode.x;
		coorTemp.y = _direction.y * rPath + StartNode.y;
	}

	/// <summary>
	/// One static buffer shared by all instances; GetScorePoint returns it as a struct copy.
	/// </summary>
	static Vector2 CoorTemp = new Vector2();
	public void SetPositionMob(float positonInPath, MobSimple mob)
	{
		float rPath = positonInPath - StartPosition;
		
		CoorTemp.x = _direction.x * rPath + StartNode.x;
		CoorTemp.y = _direction.y * rPath + StartNode.y;
		
		float scaleMob;
		
		// On the first segment the scale bounces elastically from 0.4 to FinishScaleMob over 0.5 s
		// of the mob's own EasingTime, whatever its position. Other segments scale linearly: at 5
		// units into a 10-unit segment going from scale 1 to 2, the scale is 1.5.
		if(Index == 0)
		{
			float startScale = 0.4f;
			scaleMob = EaseOutElastic(mob.EasingTime,startScale,FinishScaleMob-startScale,0.5f,0.2f,1f);
			mob.EasingTime += Time.deltaTime;
		}
		else if(DeltaScaleMob == 0)
		{
			scaleMob = StartScaleMob;
		}
		else
		{
			scaleMob = rPath / Length * DeltaScaleMob + StartScaleMob;
		}
		
		mob.SetCoorAndScale(ref CoorTemp,scaleMob);
		mob.PositonInPath = positonInPath;
	}

	public void SetPositionCreditsMob(float positonInPath, CreditsMob mob)
	{
		float rPath = positonInPath - StartPosition;
		
		CoorTemp.x = _direction.x * rPath + StartNode.x;
		CoorTemp.y = _direction.y * rPath + StartNode.y;
		
		float scaleMob;
		
		if(Index == 0)
		{
			float startScale = 0.4f;
			scaleMob = EaseOutElastic(mob.EasingTime,startScale,FinishScaleMob-startScale,0.5f,0.2f,1f);
			mob.EasingTime += Time.deltaTime;
		}
		else if(DeltaScaleMob == 0)
		{
			scaleMob = StartScaleMob;
		}
		else
		{
			scaleMob = rPath / Length * DeltaScaleMob + StartScaleMob;
		}
		
		mob.SetCoorAndScale(ref CoorTemp,scaleMob);
		mob.PositonInPath = positonInPath;
	}


	/// <summary>
	/// Elastic ease-out. It gives the begin value at time 0 and begin plus change once time reaches
	/// duration, and in between an overshoot that fades by 2^(-10·t/duration). A period of 1 is
	/// replaced by 0.3·duration (0.15 for the calls here), and an amplitude smaller than |change|
	/// is replaced by change.
	/// </summary>
	private float EaseOutElastic(float currTime,float beginingValue, float change, float duration, float amplitude=1, float periud=1) 
	{
		if(currTime == 0) 
		{
			return beginingValue;
		}
		if(currTime/duration >= 1)
		{
			return beginingValue + change;
		}
		currTime /= duration;
		if(periud == 1) 
		{
			periud = duration * 0.3f;
		}
		float s;
		if(amplitude < System.Math.Abs(change)) 
		{
			amplitude = change;
			s = periud / 4;
		} 
		else 
		{
			s = periud/ (2*Mathf.PI) * Mathf.Asin (change/amplitude);
		}
		return amplitude*Mathf.Pow(2,-10*currTime) * Mathf.Sin( (currTime*duration-s)*(2*Mathf.PI)/periud ) + change + beginingValue;
	}

	public Vector2 GetScorePoint(float positonInPath)
	{
		float rPath = positonInPath - StartPosition;
		CoorTemp.x = _direction.x * rPath + StartNode.x;
		CoorTemp.y = _direction.y * rPath + StartNode.y;
		
		// Moves the point one unit along the perpendicular whose y component is never negative:
		// for both (1,0) and (-1,0) the offset is (0,1).
		if(_direction.x < 0)
		{
			CoorTemp.x = _direction.y + CoorTemp.x;
			CoorTemp.y = -_direction.x+ CoorTemp.y;
		}
		else
		{
			CoorTemp.x = -_direction.y + CoorTemp.x;
			CoorTemp.y = _direction.x + CoorTemp.y;
		}
		return CoorTemp;
	}
}
