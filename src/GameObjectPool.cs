using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of a prefab. Spawn takes an inactive copy made from that prefab, or instantiates
/// a new one, places it and activates it, so a reused copy gets OnEnable again. Unspawn only
/// deactivates the object, which keeps it for the next Spawn.
/// </summary>
public static class GameObjectPool
{
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            pools[prefab] = pool;
        }
        // Copies destroyed with their scene are dropped.
        pool.RemoveAll(copy => copy == null);
        GameObject obj = pool.Find(copy => !copy.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, position, rotation);
            pool.Add(obj);
        }
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Unspawn(GameObject obj)
    {
        obj.SetActive(false);
    }
}
