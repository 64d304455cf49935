using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools are matched to prefabs by index and retrieved by prefab name; an object counts as free
/// while inactive in hierarchy.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
    public static ObjectPooling instance;
    /// <summary>
    /// Prefabs to pool
    /// </summary>
    public List<GameObject> _PrefabsToPool = new List<GameObject>();
    public List<GameObject>[] _AvailableObjects;
    public int[] _AmountToCreate;
    protected GameObject _UnusedContainer;

    GameObject _PoolParentObj;
    Transform _PoolParent;

    void Awake()
    {
        // Each new instance replaces the static reference.
        instance = this;
        _PoolParentObj = new GameObject("PoolParent");
        _PoolParent = _PoolParentObj.transform;
        Create();
    }

    void Create()
    {
        // _AmountToCreate must hold at least as many entries as _PrefabsToPool, one count per
        // prefab.
        _AvailableObjects = new List<GameObject>[_PrefabsToPool.Count];

        for (int i = 0; i < _PrefabsToPool.Count; i++)
        {
            _AvailableObjects[i] = new List<GameObject>();
            for (int num = 0; num < _AmountToCreate[i]; num++)
            {
                var objectInPool = Instantiate(_PrefabsToPool[i]);
                objectInPool.name = _PrefabsToPool[i].name;
                // Parked off-screen and inactive so it is both hidden and seen as free.
                objectInPool.transform.position = new Vector3(-100, -100, -100);
                objectInPool.transform.SetParent(_PoolParent);
                objectInPool.SetActive(false);
                _AvailableObjects[i].Add(objectInPool);
            }
        }

        // Counts are discarded after creation, so Create cannot be run twice.
        _AmountToCreate = null;
    }

    /// <summary>
    /// Creates the given amount of new gameobjects in the pool
    /// </summary>
    public void CreateObjects(string name, int count)
    {
        GameObject obj = null;
        // If no prefab matches the name, obj stays null and AddObjects fails on Instantiate.
        int index = 0;
        for (int i = 0; i < _PrefabsToPool.Count; i++)
        {
            var g = _PrefabsToPool[i];
            if (g.name == name)
            {
                index = i;
                obj = g;
                break;
            }
        }

        AddObjects(obj, count, index);
    }

    public void AddObjects(GameObject type, int count, int index)
    {
        for (int num = 0; num < count; num++)
        {
            var objectInPool = Instantiate(type);
            objectInPool.name = type.name;
            objectInPool.transform.position = new Vector3(-100, -100, -100);
            objectInPool.transform.parent = _PoolParent;
            objectInPool.SetActive(false);
            _AvailableObjects[index].Add(objectInPool);
        }
    }

    /// <summary>
    /// Retrieves an iobject from the pool(of specific type), and returns it as a gameobject, with option to extend the pool
    /// </summary>
    public GameObject GetObject(string objectType, bool add = true)
    {
        // Returns the first inactive object without activating it; the caller must place it and
        // call SetActive(true), or it may be handed out again.
        for (int i = 0; i < _PrefabsToPool.Count; i++)
        {
            var g = _PrefabsToPool[i];

            if (g.name == objectType)
            {
                for (int num = 0; num < _AvailableObjects[i].Count; num++)
                {
                    if (!_AvailableObjects[i][num].activeInHierarchy)
                    {
                        return _AvailableObjects[i][num];
                    }
                }
            }
        }

        // Growing the pool still returns null on this call; the two new objects are only available
        // on later requests.
        if (add)
        {
            //Add objects
            CreateObjects(objectType, 2);
        }

        return null;
    }

    /// <summary>
    /// Retrives all available objects from the pool. Useful if you need to iterate through all gameobjects of certain type
    /// </summary>
    public GameObject[] GetAllObjects(string type)
    {
        for (int i = 0; i < _PrefabsToPool.Count; i++)
        {
            var g = _PrefabsToPool[i];

            if (g.name == type)
            {
                // Returns active and inactive objects alike; null when the name is unknown.
                var returnArray = new GameObject[_AvailableObjects[i].Count];

                for (int num = 0; num < _AvailableObjects[i].Count; num++)
                {
                    returnArray[num] = _AvailableObjects[i][num];
                }

                return returnArray;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts objects of certain type that are inactive (and therefore could be retrieved from the pool)
    /// </summary>
    public int GetCount(string type)
    {
        int rtn = 0;

        for (int i = 0; i < _PrefabsToPool.Count; i++)
        {
            var g = _PrefabsToPool[i];
            if (g.name == type)
            {
                for (int num = 0; num < _AvailableObjects[i].Count; num++)
                {
                    if (!_AvailableObjects[i][num].activeInHierarchy)
                    {
                        rtn++;
                    }
                }
            }
        }

        return rtn;
    }

    /// <summary>
    /// Counts active objects of given type, this type gets reduced when used is sent back to pool
    /// </summary>
    public int CountActive(string type)
    {
        int rtn = 0;

        for (int i = 0; i < _PrefabsToPool.Count; i++)
        {
            var g = _PrefabsToPool[i];
            if (g.name == type)
            {
                for (int num = 0; num < _AvailableObjects[i].Count; num++)
                {
                    if (_AvailableObjects[i][num].activeInHierarchy)
                    {
                        rtn++;
                    }
                }
            }
        }

        return rtn;
    }

    /// <summary>
    /// Deactivates every pooled object, returning all of them to the pool
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < _PrefabsToPool.Count; i++)
        {
            for (int j = 0; j < _AvailableObjects[i].Count; j++)
            {
                _AvailableObjects[i][j].SetActive(false);
            }
        }
    }
}
