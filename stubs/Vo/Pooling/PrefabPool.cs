// Stand-in for the maker's framework Vo (not published): PrefabPool (global namespace), a component that hands
// out instances of its prefab under a parent, reusing the ones given back instead of making new ones.
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool : MonoBehaviour
{
    public GameObject prefab;
    public Transform parent;

    private readonly List<GameObject> spawned = new List<GameObject>();
    private readonly List<GameObject> despawned = new List<GameObject>();

    // An active instance of the prefab (a reused one when there is one), as its component T.
    public T Spawn<T>() where T : Component
    {
        GameObject instance = null;
        while (instance == null && despawned.Count > 0)
        {
            instance = despawned[despawned.Count - 1];
            despawned.RemoveAt(despawned.Count - 1);
        }
        if (instance == null)
        {
            instance = Instantiate(prefab, parent != null ? parent : transform);
        }
        instance.SetActive(true);
        spawned.Add(instance);
        return instance.GetComponent<T>();
    }

    // Deactivates an instance and keeps it for reuse.
    public void Despawn(Component item)
    {
        if (item == null)
        {
            return;
        }
        GameObject instance = item.gameObject;
        spawned.Remove(instance);
        instance.SetActive(false);
        if (!despawned.Contains(instance))
        {
            despawned.Add(instance);
        }
    }

    public void DespawnAll()
    {
        foreach (GameObject instance in spawned.ToArray())
        {
            if (instance != null)
            {
                instance.SetActive(false);
                despawned.Add(instance);
            }
        }
        spawned.Clear();
    }
}
