// Stand-in for the SimplePool script, not that script: Spawn reuses a despawned copy of a prefab or
// instantiates one, and Despawn deactivates a copy for reuse.
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
    private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        Stack<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new Stack<GameObject>();
            pools[prefab] = pool;
        }
        while (pool.Count > 0)
        {
            GameObject reused = pool.Pop();
            // A copy that a scene change has destroyed is not reused.
            if (reused.destroyed) continue;
            reused.transform.position = pos;
            reused.transform.rotation = rot;
            reused.SetActive(true);
            return reused;
        }
        GameObject made = Object.Instantiate(prefab, pos, rot);
        prefabOf[made] = prefab;
        return made;
    }

    public static void Despawn(GameObject obj)
    {
        GameObject prefab;
        obj.SetActive(false);
        if (prefabOf.TryGetValue(obj, out prefab)) pools[prefab].Push(obj);
    }
}
