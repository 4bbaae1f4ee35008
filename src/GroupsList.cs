/*
 * Holds mob groups in a fixed layout: index 0 is the wait group, index 1 the main group, and
 * indexes from 2 up are detached groups with their own speed and combo. Main, Wait and the
 * counters read those first two slots directly, so both must exist. Besides counting and
 * enumerating mobs by slot, the class looks groups up by id, merges neighbors and moves mobs
 * between groups.
 */
using System.Collections.Generic;

public class GroupsList<T> : List<T>, IResetable where T : MobsGroup<MobSimple>, new()
{
	int _lastGroupId;

	public GroupsList() { }

	public void Init()
	{
		// Ids up to 2 are taken, and the pre-increment in AddNewGroup makes the first new group id
		// 3.
		_lastGroupId = 2;
	}

	public void Reset()
	{
		// Every mob is destroyed and every group emptied; DelEmpty then drops the empty collapsed
		// groups and leaves the wait and main slots in place.
		for (int i = Count - 1; i >= 0; i--)
		{
			MobsGroup<MobSimple> group = this[i];

			for (int j = group.Count - 1; j >= 0; j--)
			{
				group[j].Destroy();
			}

			group.Clear();
		}

		DelEmpty();
	}

	public void DeInit()
	{
		Reset();
	}

	public void ConnectGroups(T group, T nextGroup)
	{
		group.AddRange(nextGroup);

		// Merging into main hands the merged group the main id, which rewrites ParentGroupId on
		// all its mobs, and the main group's speed.
		if (nextGroup.Id == MobsGroup<MobSimple>.MAIN_GROUP_ID)
        {
            group.Id                     = MobsGroup<MobSimple>.MAIN_GROUP_ID;
            group.Speed                  = nextGroup.Speed;
        }

		group.Combo = 1;

		// The merged group takes nextGroup's slot and its own slot is removed; oldIndex is read
		// before the assignment, which would otherwise make IndexOf find the new slot. With group
		// at 3 and nextGroup at 2, slot 2 becomes group and index 3 is removed.
		int i = FindIndex(groupFind => groupFind == nextGroup);
		int oldIndex = IndexOf(group);
		this[i] = group;
		RemoveAt(oldIndex);
	}

	public void AddNewGroup(List<MobSimple> mobs, int pos = 2, float speed = 0, int combo = 1)
	{
		if (mobs.Count == 0)
			return;

		// A speed of 0 stands for the configured start speed.
		if (speed == 0f)
			speed = SingletonGameObject<PathConfig>.Instance.StartSpeedCollapse;

		T group = new T();
		group.AddRange(mobs);
		group.Id = ++ _lastGroupId;
		group.Speed = speed;
		group.Combo = combo;
		// The default position 2 puts the new group ahead of all other collapsed groups.
		Insert(pos, group);
	}

	public T Main { get { return this[1]; } set { this[1] = value; } }
	public T Wait { get { return this[0]; } }

	public int CountInWave()
	{
		return Wait.Count + CountMobsOnScreen();
	}

	public int CountMobsOnScreen()
	{
		return Main.Count + CountMobsInGroups();
	}

	public int CountMobsInGroups()
	{
		int count = 0;

		for (int i = 2; i < Count; i++)
		{
			count += this[i].Count;
		}

		return count;
	}

	public IEnumerable<MobSimple> AllMobs()
	{
		for (int i = 0; i < Count; i++)
		{
			MobsGroup<MobSimple> group = this[i];

			for (int j = 0; j < group.Count; j++)
			{
				yield return group[j];
			}
		}
	}

	public IEnumerable<MobSimple> AllMobsOnScreen()
	{
		for (int i = 1; i < Count; i++)
		{
			MobsGroup<MobSimple> group = this[i];

			for (int j = 0; j < group.Count; j++)
			{
				yield return group[j];
			}
		}
	}

    public IEnumerable<MobSimple> AllMobsOnScreenInRandom()
    {
        ShuffleSequence seqOfGroups = new ShuffleSequence(1, Count-1);

        foreach (int grIndex in seqOfGroups)
        {
            ShuffleSequence seqOfMobs = new ShuffleSequence(0, this[grIndex].Count - 1);

            foreach (int mobIndex in seqOfMobs)
            {
                yield return this[grIndex][mobIndex];
            }
        }
    }

	public void RemoveMob(MobSimple mob)
	{
		// Main mobs are found by id at once; a mob whose group id matches no group is left where
		// it is.
		if (mob.ParentGroupId == MobsGroup<MobSimple>.MAIN_GROUP_ID)
        {
			Main.Remove(mob);
			return;
		}

		MobsGroup<MobSimple> group = GetGroupById(mob.ParentGroupId);
        if (group != null)
		    group.Remove(mob);
	}

	public MobsGroup<MobSimple> GetGroupById(int id)
	{
		if (id == MobsGroup<MobSimple>.MAIN_GROUP_ID)
			return Main;


		int index = FindIndex(groupFind => groupFind.Id == id);

		if (index == -1)
			return null;

		
		return this[index];
	}

	public void DelEmpty()
	{
		for (int i = Count-1; i > 1; i--)
		{
			if (this[i].Count == 0)
				RemoveAt(i);
		}
	}

	public bool HasCollapsedGroups
	{
		get
		{
			return Count > 2;
		}
	}

	public bool HasMobWithType(MobsInfo.MobColor color)
	{
		foreach (MobsGroup<MobSimple> group in this)
		{
            if (group.HasMobWithType(color))
                return true;
		}

		return false;
	}

	public int CountColorsOnScreen()
	{
		int           result   = 0;

		foreach (MobSimple mob in AllMobsOnScreen())
		{
			// Colors are combined as bit flags and the set bits counted; colors 1, 4 and 4 give 5,
			// which has two bits set, so the result is 2.
			result = result | (int)mob.Color;
		}

		int retVal = 0;
		while (result > 0)
		{
			retVal += result & 1;
			result >>= 1;
		}

		return retVal;
	}

	public void FromMainToDamage(MobSimple mob)
	{
		Main.Remove(mob);
		mob.ParentGroupId = MobsGroup<MobSimple>.NO_GROUP_ID;
        mob.View(false);
		mob.Destroy();
	}

	public void FormMainToWait(MobSimple mob)
	{
	    mob.EasingTime = 0f;
		// RemoveMob needs the old group id, so the id is reset only after the removal.
		RemoveMob(mob);
		mob.ParentGroupId = MobsGroup<MobSimple>.NO_GROUP_ID;
		mob.View(false);
		Wait.Add(mob);
	}
}
