/*
 * Hands out pooled MobSimple objects with a monster type, which is either passed in or picked at
 * random, and takes them back into the pool. Init must run before Get or Return, because both use
 * the pool that Init builds. Pool<T> creates its items up front and tracks free ones with a
 * counter. On each load it either reuses an inactive item or builds a new one. PoolContainer
 * lazily creates one scene object that persists across scene loads and parks it at
 * HideCoordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public static class MobsFactory 
{
    public static Vector3 HideCoordinates;
    public static GameObject PoolContainer
    {
        get
        {
            if (_pool == null)
            {
                // HideCoordinates is only assigned here, so it reads as zero until PoolContainer
                // is first accessed.
                HideCoordinates = new Vector3(-6000, -6000, 0);
                _pool = new GameObject("PoolContainer");
                UnityEngine.Object.DontDestroyOnLoad(_pool);
                _pool.transform.position = HideCoordinates;
            }
            return _pool;
        }
    }
    private static GameObject _pool;

    private static Pool<MobSimple> Pool;

    private static readonly int MobTypesCount = 6;


    public static MobSimple Get(MobControl.MonsterType monsterType)
    {
        var mob = Pool.LoadItem();
        mob.MonsterType = monsterType;
        return mob;
    }

    public static void Init()
    {
       // Builds 125 MobSimple items at once; they are reused until the free counter runs out.
       Pool = new Pool<MobSimple>(125);
    }

    public static MobSimple Get()
    {
        return Get(GetRandomType());
    }

    public static void Return(MobSimple mobSimple)
    {
        Pool.UnLoadItem(mobSimple);
    }

    private static MobControl.MonsterType GetRandomType()
    {
        // The integer range excludes its maximum, giving types 1–6.
        return (MobControl.MonsterType) Random.Range(1, MobTypesCount + 1);
    }
}


/// <summary>
/// Items are added but never removed, so Size only grows.
/// </summary>
public class Pool<T> where T : IPoolable, new()
{
    private readonly HashSet<T> _items = new HashSet<T>();

    private int _freeItems = 0;

    public Pool(int size = 20)
    {
        Size = 0;
        while (Size < size)
        {
            GenerateNewItem();
        }
    } 

    public T LoadItem()
    {
        _freeItems--;
        // Trace: after the constructor builds 125 items, the counter is 125. The first 124 loads
        // reuse inactive items. The 125th load takes the counter to 0, so a new item is built, and
        // building it raises the counter back to 1.
        var item = _freeItems <= 0 ? GenerateNewItem() : _items.First(i => !i.IsActiveState);
        item.Load();
        return item;
    }

    public void UnLoadItem(T item)
    {
        // Only items created by this pool are accepted; any other item throws.
        if(!_items.Contains(item))
             throw new Exception("Trying to unload item, that have never been at pool");
        item.UnLoad();
        item.ResetState();
        _freeItems++;
    }

    public int Size { get; private set; }

    private T GenerateNewItem()
    {
        Size++;
        var item = new T();
        _items.Add(item);
        _freeItems++;
        return item;
    }
}
