/*
 * Keeps inactive GameObjects for reuse, keyed by tag. SetGameObject deactivates an object and
 * files it under its tag; GetGameObject returns the oldest filed one for a name, or instantiates
 * "Prefabs/" + name, then activates, reparents and scales it up.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ObjectPool : MonoBehaviour {

    /// <summary>
    /// Set in Awake; calls made before then find no pool.
    /// </summary>
    public static ObjectPool instance;

    Dictionary<string, List<GameObject>> pool;
    // Use this for initialization
    void Awake () {

        instance = this;
        pool = new Dictionary<string, List<GameObject>>();
	}

    public void SetGameObject(GameObject current)
    {
        current.SetActive(false);
        if (pool.ContainsKey(current.tag))
        {
            pool[current.tag].Add(current);
        }
        else {
            pool[current.tag] = new List<GameObject>() { current };
        }
    }

    /// <summary>
    /// Reuse only works when objName equals the tag the object was stored under; a null parent
    /// moves it to the scene root.
    /// </summary>
    public GameObject GetGameObject(string objName,Transform parent = null)
    {
        GameObject current;
        if (pool.ContainsKey(objName) && pool[objName].Count>0)
        {
            current = pool[objName][0];
            pool[objName].RemoveAt(0);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>(UtilName.ResourcesPrefab + objName);
            current = Instantiate(prefab);
        }
        current.SetActive(true);
        current.transform.parent = parent;
        current.transform.DOScale(Vector3.one, 0.1f);
        return current;
    }
}
