/*
 * When the object is destroyed with its damage handler's Life at zero or below, spawns a prefab at
 * its position and destroys that copy after a timer.
 */
using HurricaneVR.Framework.Components;
using UnityEngine;

public class DestroyedInstance : MonoBehaviour
{
    public HVRDamageHandler handler;
    public GameObject prefab;
    public float timerToDestroyPrefab;

    private void Awake()
    {
        // Awake replaces any handler assigned in the Inspector with the one on this GameObject.
        handler = GetComponent<HVRDamageHandler>();
    }

    private void OnDestroy()
    {
        if (!handler)
            return;

        if (handler.Life > 0)
            return;

        var inst = Instantiate(prefab, transform.position, Quaternion.identity);

        Destroy(inst, timerToDestroyPrefab);
    }
}
