/*
 * Destroys its GameObject after a set delay when Process is called. On destruction it spawns an
 * optional prefab at its own position, or at an override transform's position.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{
    [SerializeField] float timeToDestroy;
    [SerializeField] GameObject prefab;
    [SerializeField] Transform overridePrefabPosition;

    private void OnDestroy()
    {
        if (!prefab)
            return;

        var pos = transform;
        if (overridePrefabPosition)
            pos = overridePrefabPosition;

        Instantiate(prefab, pos.position, Quaternion.identity);
    }

    public void Process()
    {
        Destroy(this.gameObject, timeToDestroy);
    }
}
