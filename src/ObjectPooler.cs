using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only CONCRETE is pooled. Any other type gets null.
/// </summary>
public class ObjectPooler : MonoBehaviour {

    public static ObjectPooler instance;

    public GameObject concreteParticles;

    public int maxConcrete;

    List<GameObject> concretePool;

    Transform pooledObjectParent;

    int loopIndex = -1; //"-1" since we add a "+1" before starting the loop

    int i;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {

        //Create a new Parent Object for all objects that are spawned from the pool
        pooledObjectParent = new GameObject("PoolObjectParent").transform;

        // The pool is built here, so GetPooledObject must not run before this Start.
        concretePool = new List<GameObject>();
        for(int i=0; i<maxConcrete; i++)
        {
            GameObject obj = Instantiate(concreteParticles, transform.position, transform.rotation);
            obj.transform.SetParent(pooledObjectParent);
            obj.SetActive(false);
            concretePool.Add(obj);
        }
    }

    public GameObject GetPooledObject(PoolObjectType objectType)
    {
        if(objectType == PoolObjectType.CONCRETE)
        {
            for(i=0; i< concretePool.Count; i++)
            {
                if(!concretePool[i].activeInHierarchy)
                {
                    loopIndex = -1;
                    return concretePool[i];
                }
            }

            // Every object is active, so one is reused in turn. With 3 objects, calls give 0, 1,
            // 2, 0. Finding a free one restarts this order at 0.
            loopIndex++;
            if (loopIndex >= concretePool.Count)
            {
                loopIndex = 0;
            }
            return concretePool[loopIndex];
        }
        return null;
    }
}
