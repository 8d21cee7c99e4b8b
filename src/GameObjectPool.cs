using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of one prefab: PutObject hides a copy, GetObject shows a hidden one or makes one.
/// PoolIndex marks each copy's place in the pool.
/// </summary>
public class GameObjectPool
{
    GameObject prefab;
    List<GameObject> objects = new List<GameObject>();

    public GameObjectPool(GameObject prefab)
    {
        this.prefab = prefab;
    }

    public GameObject GetObject()
    {
        foreach (GameObject obj in objects)
        {
            if (obj != null && !obj.activeSelf)
            {
                obj.SetActive(true);
                return obj;
            }
        }
        GameObject created = Object.Instantiate(prefab);
        PoolIndex index = created.GetComponent<PoolIndex>();
        if (index == null)
            index = created.AddComponent<PoolIndex>();
        index.poolIndex = objects.Count;
        objects.Add(created);
        return created;
    }

    public void PutObject(GameObject obj)
    {
        PoolIndex index = obj.GetComponent<PoolIndex>();
        if (index != null && index.poolIndex >= 0 && index.poolIndex < objects.Count && objects[index.poolIndex] == obj)
            obj.SetActive(false);
        else
            Object.Destroy(obj);
    }
}
