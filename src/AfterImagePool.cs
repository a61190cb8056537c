/*
 * Keeps a queue of inactive after-image objects, created in batches of 15 as children of this
 * object. GetFromPool activates one, and AfterImage returns itself through AddToPool, which
 * deactivates it again. Instance is set in Awake, so other scripts can use it only after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfterImagePool : MonoBehaviour
{
    [SerializeField] private GameObject afterImage;
    public static AfterImagePool Instance { get; private set; }
    private Queue<GameObject> availableObjects = new Queue<GameObject>();

    private void Awake()
    {
        Instance = this;
        GrowPool();
    }

    internal void GrowPool()
    {
        for (int i = 0; i < 15; i++)
        {
            var instanceToAdd = Instantiate(afterImage);
            instanceToAdd.transform.SetParent(transform);
            AddToPool(instanceToAdd);
        }
    }

    internal void AddToPool(GameObject instance)
    {
        instance.SetActive(false);

        availableObjects.Enqueue(instance);
    }

    internal GameObject GetFromPool()
    {
        if (availableObjects.Count == 0)
        {
            GrowPool();
        }

        var instance = availableObjects.Dequeue();

        instance.SetActive(true);

        return instance;
    }
}
