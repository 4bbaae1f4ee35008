/*
 * Pulls detached mob groups back toward the group ahead of them on the path, then explodes or
 * merges them on contact. Steering walks group indexes from the rear down to 2 and moves each
 * group so its last mob nears the leader of the group at the previous index, or the spawn point
 * when that group is the empty main group. On contact, CollapseGroups checks whether the touching
 * run of one color is long enough to explode; if not, GroupsList.ConnectGroups joins the two
 * groups. The float fields are scratch values rewritten on each call.
 */
using UnityEngine;

public class CollapseController
{
	GroupsList<MobsGroup<MobSimple>> _groups;
	PathController		   _pathController;
	MobSimple			   _liderMob;
	float				   _distanceBetween;
	float				   _addDistance;
	float				   _deltaTime;

	public void Init(PathController pathController)
	{
		_pathController   = pathController;
		_groups			  = _pathController.Groups;
	}

	public void Steering()
	{
		if(!_groups.HasCollapsedGroups)
			return;

		_deltaTime = Time.deltaTime;

		bool result;
        bool searchAble = _groups.Wait.Count == 0;

		// Indexes 0 and 1 are the wait and main groups, so only collapsed groups are moved;
		// ConnectGroups removes an entry, which the index check below guards against.
		for (int i = _groups.Count-1; i > 1; i--)
		{
			if(i >= _groups.Count)
				continue;

			MobsGroup<MobSimple> group		= _groups[i];
			MobsGroup<MobSimple> nextGroup	= _groups[i - 1];

			bool isNextGroupEmpty = nextGroup.Count == 0;
			if (!isNextGroupEmpty)
			{
                // The target is the front mob of the group ahead; a true result means this frame
                // brought the two groups into contact.
                result = MoveGroupToPosition(group, nextGroup.Lider.PositonInPath);
                if (result && !CollapseGroups(group, nextGroup))
                {
                    _groups.ConnectGroups(group, nextGroup);

                    if (result && nextGroup.isMain)
                    {
                        _pathController.Groups.Main.Speed = -SingletonGameObject<PathConfig>.Instance.AfterCollapseBackStrenght;
                    }
                }

			}
            else if (nextGroup.isMain)
            {
                // Toward an empty main group the target is LengthRespawn when it is negative,
                // otherwise 0.
                float targetPositon = _pathController.LengthRespawn < 0 ? _pathController.LengthRespawn : 0f;

				result = MoveGroupToPosition(group, targetPositon);

                // With the wait group empty the group is merged into main even before contact.
                if (searchAble || result)
                {
                    if (_pathController.State != PathController.PathStates.BonusReverse)
                        _pathController.LengthRespawn = SingletonGameObject<PathConfig>.Instance.DistanceRespawn;

                    if (_groups.Main.Count > 0)
                        nextGroup.Speed = -SingletonGameObject<PathConfig>.Instance.AfterCollapseBackStrenght;

					_groups.ConnectGroups(group, nextGroup);
				}
			}
		}
	}

	bool MoveGroupToPosition(MobsGroup<MobSimple> group, float targetPositon)
	{
		bool result = false;
		_liderMob = group.Last;

		// Above MaxAcceleration the speed is multiplied by AccelerationSpeedCollapse every frame.
		if (group.Speed > SingletonGameObject<PathConfig>.Instance.MaxAcceleration)
			group.Speed *= SingletonGameObject<PathConfig>.Instance.AccelerationSpeedCollapse;

		_addDistance     = group.Speed * _deltaTime;
		_distanceBetween = _liderMob.PositonInPath + _addDistance - targetPositon;

		// If this frame's step would bring the last mob within DistanceRespawn of the target, the
		// step is clamped to stop exactly DistanceRespawn away; with the last mob at 20, step -5,
		// target 12 and DistanceRespawn 4, the gap 3 is at most 4, so the step becomes 12 - 20 + 4
		// = -4 and the mob stops at 16.
		if (_distanceBetween <= SingletonGameObject<PathConfig>.Instance.DistanceRespawn)
		{
			_addDistance = targetPositon - _liderMob.PositonInPath + SingletonGameObject<PathConfig>.Instance.DistanceRespawn; 
			result       = true;
		}

		foreach (MobSimple mob in group)
		{
			_pathController.TranslateMob(mob, _addDistance);
		}

		return result;
	}

	bool CollapseGroups(MobsGroup<MobSimple> group, MobsGroup<MobSimple> nextGroup)
	{
		// The run starts with the group's last mob (count 1), extends backward through the same
		// color and forward from the front of the next group; it explodes when the total reaches
		// MinimumMobsInCombination and the next group adds at least one. Tail R,R meeting front
		// R,B with a minimum of 3 gives 2 + 1 and explodes.
		MobsInfo.MobColor liderColor = group.Last.Color;

		int sameInGroup    = 1;
		int sameInNextGoup = 0;

		for (int i = 0; i < nextGroup.Count; i++)
		{
			if (nextGroup[i].Color == liderColor)
				sameInNextGoup++;
			else
				break;
		}

		for (int i = group.Count - 2; i >= 0; i--)
		{
			if (group[i].Color == liderColor)
				sameInGroup++;
			else
				break;
		}

		if (sameInGroup + sameInNextGoup >= SingletonGameObject<PathConfig>.Instance.MinimumMobsInCombination && sameInNextGoup > 0)
		{
			group.Combo++;
			// Both collapses below run inside one big explosion, so bonus handling treats them as
			// a single event.
			_pathController.OneBigExploision(true);
			MobsInfo.BonusMobType[] allBonus = GetTypesArrayByGroups(sameInNextGoup, sameInGroup, group, nextGroup);
			_pathController.OnAddScoreCombo.SafeInvoke(allBonus, group.Combo, false, _pathController.GetScorePositionInCenterOfPart(group[group.Count - sameInGroup].PositonInPath, nextGroup[sameInNextGoup - 1].PositonInPath));
			// Ranges are inclusive: the first sameInNextGoup mobs of nextGroup and the last
			// sameInGroup mobs of group.
			_pathController.DoCollapseInGroup(0, sameInNextGoup - 1, nextGroup, true, group.Combo);
			_pathController.DoCollapseInGroup(group.Count - sameInGroup, group.Count-1, group, true, group.Combo);
			_pathController.OneBigExploision(false);

			if (group.Combo > SKGamehelp.ComboCount)
				SKGamehelp.ComboCount = group.Combo;

			SKGamehelp.comboSum += group.Combo;
			Debug.Log("Collision Combo count:" + group.Combo);
			return true;
		}

		return false;
	}

	MobsInfo.BonusMobType[] GetTypesArrayByGroups(int countInNext, int countInGroup, MobsGroup<MobSimple> group, MobsGroup<MobSimple> nextGroup)
	{
		// The next group's part is listed first, then the group's tail in list order.
		MobsInfo.BonusMobType[] allMobs = new MobsInfo.BonusMobType[countInNext + countInGroup];
		int index = 0;

		
		for (; index < countInNext; index++)
		{
			allMobs[index] = nextGroup[index].BonusType;
		}
		
		int first = group.Count - countInGroup;
		int last = first + countInGroup;
		for (int i = first; i < last; i++)
		{
			allMobs[index] = group[i].BonusType;
			index++;
		}

		return allMobs;
	}
}
