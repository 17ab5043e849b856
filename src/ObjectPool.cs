using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of a prefab under one parent: Despawn deactivates, Spawn reactivates or
/// instantiates.
/// </summary>
public class ObjectPool<T> where T : Component
{
    private readonly T prefab;
    private readonly Transform parent;
    private readonly Stack<T> pooled = new Stack<T>();

    public ObjectPool(T prefab, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
    }

    /// <summary>
    /// An active instance: a pooled one (those destroyed meanwhile are skipped) or a new copy,
    /// active even when the prefab is a hidden template.
    /// </summary>
    public T Spawn()
    {
        T obj = null;
        while (obj == null && pooled.Count > 0)
        {
            obj = pooled.Pop();
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, parent);
        }
        obj.gameObject.SetActive(true);
        return obj;
    }

    public void Despawn(T obj)
    {
        obj.gameObject.SetActive(false);
        pooled.Push(obj);
    }

    /// <summary>
    /// Destroys the pooled instances; spawned ones stay with their owner.
    /// </summary>
    public void Dispose()
    {
        foreach (var obj in pooled)
        {
            if (obj != null)
            {
                Object.Destroy(obj.gameObject);
            }
        }
        pooled.Clear();
    }
}
