using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one list of inactive instances per prefab. Objects are matched to an entry only by name,
/// so a pooled object's name must equal its prefab's name.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	[System.Serializable]
	public class ObjectPoolEntry
	{
        [SerializeField]
		public GameObject Prefab;
		[SerializeField]
		public int Count;

		// Object Pool
		[HideInInspector]
		public List<GameObject> pool;
	}
	// List of object pool entries to populate in the inspector
	public ObjectPoolEntry[] Entries;

	// The game object to parent the pool objects in
	protected GameObject ContainerObject;

	// Current instance of this object pool
    public static ObjectPool instance
    {
        get; private set;
    }

    /* ********************************************************************************************
     * Unity Functions
     */
    void OnEnable()
	{   
		// The most recently enabled pool becomes the shared instance.
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		ContainerObject = gameObject;

		// Setup Object Pool
		foreach (ObjectPoolEntry objectPoolEntry in Entries)
		{
            // Entries without a prefab keep a null list. Both lookups skip them, so that list is
            // never touched.
            if (objectPoolEntry.Prefab != null)
            {
                objectPoolEntry.pool = new List<GameObject>(objectPoolEntry.Count);
                for (int i=0; i < objectPoolEntry.Count; ++i)
                {
                    GameObject obj = Instantiate(objectPoolEntry.Prefab) as GameObject;
                    // Instantiate adds "(Clone)" to the name. The name is reset so PoolObject
                    // finds this entry.
                    obj.name = objectPoolEntry.Prefab.name;
                    PoolObject(obj);
                }
            }
		}
	}

	/* ********************************************************************************************
	 * Object Pool Functions
	 * */
	public GameObject GetObjectForType(string objectType, bool onlyPooled)
	{
		foreach (ObjectPoolEntry objectPoolEntry in Entries)
		{
            if (objectPoolEntry.Prefab != null && objectPoolEntry.Prefab.name == objectType)
            {
                // If there is an object of the passed in type available, return it here
                if (objectPoolEntry.pool.Count > 0)
                {
                    // Takes from the front of the list. With onlyPooled set, an empty list makes
                    // this method return null.
                    GameObject pooledObject = objectPoolEntry.pool[0];
                    objectPoolEntry.pool.RemoveAt(0);
                    return pooledObject;
                }
                else if (!onlyPooled)
                {
                    GameObject newObj = Instantiate(objectPoolEntry.Prefab) as GameObject;
                    // The suffix stops the name from matching its prefab, so PoolObject destroys
                    // this object instead of keeping it.
                    newObj.name = newObj.name + "_not_pooled";
                    return newObj;
                }
            }
		}       

		// No Object of type found, return null
		return null;
	}

	/// <summary>
	/// An object whose name matches no entry is destroyed. On its first return an object gets
	/// efectoPelea, and savePropertiesOriginal runs once.
	/// </summary>
	public void PoolObject(GameObject obj)
	{
		// Search For Correct Pool To Place Into
		foreach (ObjectPoolEntry objectPoolEntry in Entries)
		{
            if (objectPoolEntry.Prefab != null && objectPoolEntry.Prefab.name == obj.name)
			{
                obj.transform.parent = ContainerObject.transform;
                if (obj.GetComponent<efectoPelea>() == null)
                {
                    obj.AddComponent<efectoPelea>().savePropertiesOriginal();
                }
                // Deactivated before it is listed, so every pooled object is inactive.
                obj.SetActive(false);
				objectPoolEntry.pool.Add(obj);
				return;
			}
		}

		// Object was of wrong type destroy it
		Destroy(obj);
	}
}
