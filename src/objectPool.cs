/*
 * Reuses GameObjects cloned from one prefab under a container transform. The constructor
 * pre-creates numPool instances. GetPool hands out the oldest idle item, or clones a new one when
 * the pool is empty. AddPool takes an item back. The isSetParent flag only controls whether items
 * are deactivated or activated; parenting always happens.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    public List<GameObject> listPool;
    /// <summary>
    /// Holds only the instances created by the constructor, not clones made later in GetPool.
    /// </summary>
    public List<GameObject> lstAllPreferent;
    private Transform layerContainer;
    private GameObject prefab;
    private int numPool;
    public ObjectPool (int numPool, Transform layerContainer, GameObject prefab, bool isSetParent = true)
    {
        this.numPool = numPool;
        this.layerContainer = layerContainer;
        this.prefab = prefab;
        this.listPool = new List<GameObject> ();
        lstAllPreferent = new List<GameObject>();
        for (int i = 0; i < this.numPool; i++) {
            createItem(isSetParent);
            lstAllPreferent.Add(this.listPool[i]);
        }
    }

    private GameObject createItem (bool isSetParent)
    {
        Transform tran = GameObject.Instantiate (prefab).transform;
        tran.SetParent (layerContainer);
        // New clones sit at local position (1,1,1) with unit scale.
        tran.localPosition = Vector3.one;
        tran.localScale = Vector3.one;
        if (isSetParent) {
			tran.gameObject.SetActive(false);
		}
        this.listPool.Add (tran.gameObject);
        return tran.gameObject;
    }

    public void AddPool (GameObject item, bool isSetParent = true)
    {
        if (listPool == null)
            listPool = new List<GameObject> ();
		if (isSetParent) {
			item.SetActive (false);
		}
        // Resets the position before reparenting, so the local position applies under the previous
        // parent.
        item.transform.localPosition = Vector2.one;
        item.transform.SetParent (layerContainer);
        listPool.Add (item);
    }

    public GameObject GetPool (bool isSetParent = true)
    {
        if (listPool == null)
            listPool = new List<GameObject> ();
        GameObject ob = null;
      
        if (listPool.Count <= 0) {
            // createItem appends the new clone to listPool, so index 0 below is always valid.
            ob = createItem (isSetParent);
        }
        // Takes from the front, first in first out.
        ob = listPool [0];
		if (isSetParent) {
			ob.SetActive(true);
		}
        listPool.RemoveAt (0);
        return ob;
    }

}
