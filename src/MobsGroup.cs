/*
 * A list of mobs sharing one speed, combo count and id; assigning Id copies it into every member's
 * ParentGroupId. Ids 0 and 1 mark the wait and main groups, and a new group starts with id 2,
 * speed from PathConfig and combo 1.
 */
using System.Collections.Generic;

public class MobsGroup<T> : List<T> where T : MobSimple
{
    public const int MAIN_GROUP_ID = 1;
    public const int WAIT_GROUP_ID = 0;
    public const int NO_GROUP_ID = -1;

    int _id;
    public float Speed;
    public int   Combo;

    public MobsGroup()
    {
        Speed = SingletonGameObject<PathConfig>.Instance.StartSpeedCollapse;
        Combo = 1;
        Id = 2;
    }

    void SetGroupIdForAllMobs(int id)
    {
        foreach (var item in this)
        {
            item.ParentGroupId = id;
        }
    }

    public int  Id { get { return _id; } set { _id = value; SetGroupIdForAllMobs(_id); } }
    /// <summary>
    /// Lider is the first mob and Last the final one; both are null on an empty group.
    /// </summary>
    public T Lider { get { return Count > 0 ? this[0] : null; } }
    public T Last { get { return Count-1 >= 0 ? this[Count - 1] : null; } }
    public bool CanDelete { get { return Count == 0 && !isMain && _id != WAIT_GROUP_ID; } }
    public bool isMain { get { return _id == MAIN_GROUP_ID; } }

    public bool HasMobWithType(MobsInfo.MobColor color)
    {
        foreach (T item in this)
        {
            if (item.Color == color)
                return true;
        }

        return false;
    }

    public MobsInfo.BonusMobType[] GetMobsBonusTypes(int first = 0, int count = 0)
	{
        // A count of 0 means the whole list; otherwise count types are read from index first, so
        // first 1 and count 2 return the types of mobs 1 and 2.
        count = count == 0 ? Count : count;
		MobsInfo.BonusMobType[] types = new MobsInfo.BonusMobType[count];
		int i = first;
		int j = 0;
		while (i < first + count)
		{
			types[j] = this[i].BonusType;
			i++;
			j++;
		}

		return types;
	}
}
