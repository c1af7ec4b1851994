/*
 * Recycles GameObjects grouped by a string key, moving each between an active list and an inactive
 * list instead of destroying it. I() returns one shared component, creating it if none exists.
 * PoolOn reuses the oldest inactive object for a key or clones the given prefab. PoolOff parks an
 * object far away and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    private static ObjectPool _instance;
    Dictionary<string, List<GameObject>> OnPool;
    Dictionary<string, List<GameObject>> OffPool;

    /// <summary>
    /// Searches the scene before creating a new holder object, so repeated calls return the same
    /// pool.
    /// </summary>
    public static ObjectPool I()
	{
        if (!_instance)
		{
			_instance = FindObjectOfType(typeof(ObjectPool)) as ObjectPool;
			if (!_instance)
			{
                GameObject OBJ = new GameObject();
                _instance = OBJ.AddComponent<ObjectPool>();
                OBJ.name = "ObjectPool";
            }
		}
		return _instance;
	}

    void OnDestroy()
    {
		// Clearing the static reference lets the next I() call find or create a fresh pool.
		_instance = null;
    }
    // Awake is called when the script instance is being loaded
    void Awake()
    {
        OnPool = new Dictionary<string, List<GameObject>>();
        OffPool = new Dictionary<string, List<GameObject>>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// A time of zero or below, including the default -1, keeps the object active until PoolOff is
    /// called.
    /// </summary>
    public GameObject PoolOn(string name, GameObject g, float time = -1)
	{
		if(OffPool.ContainsKey(name) == false)
		{
			List<GameObject> L = new List<GameObject>(); 
			OffPool.Add(name, L);
		}

		if(OnPool.ContainsKey(name) == false)
		{
			List<GameObject> L = new List<GameObject>();
			OnPool.Add(name, L);
		}


		if(OffPool[name].Count > 0)
		{
			GameObject G = OffPool[name][0];
			OnPool[name].Add(G);
			OffPool[name].RemoveAt(0);
			G.SetActive(true);

			if(time > 0)
            {
				StartCoroutine(DelayOff(name, G, time));
			}

			return G;
		}
		else
		{
			GameObject G = Instantiate(g);
			G.SetActive(true);
			OnPool[name].Add(G);

			if (time > 0)
            {
				StartCoroutine(DelayOff(name, G, time));
			}

			return G;
		}
	}

	public IEnumerator DelayOff(string name, GameObject g, float delay)
	{
		yield return new WaitForSeconds(delay);
		PoolOff(name, g);
	}
	public void PoolOff(string name, GameObject g)
	{
		if(OffPool.ContainsKey(name) == false)
		{
			List<GameObject> L = new List<GameObject>(); 
			OffPool.Add(name, L);
		}

		if(OnPool.ContainsKey(name) == false)
		{
			List<GameObject> L = new List<GameObject>();
			OnPool.Add(name, L);
		}

		// Objects not listed as active under this key are ignored, so a repeated PoolOff does
		// nothing.
		if(OnPool[name].Contains(g))      
        {
			g.transform.position = Vector3.one * 1000;
			g.SetActive(false);
			OffPool[name].Add(g);
			OnPool[name].Remove(g);
		}
	}
}
