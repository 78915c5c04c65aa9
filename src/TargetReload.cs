/*
 * Restarts the target course: it plays a start sound here, destroys the previously spawned targets
 * if any, and spawns a fresh copy of the prefab.
 */
using FMODUnity;
using HurricaneVR.Framework.Core.Utils;
using UnityEngine;

public class TargetReload : MonoBehaviour
{
    [SerializeField] private GameObject targetsPrefab;
    [SerializeField] private EventReference startSound;
    GameObject instTargets;
 
    public void StartGame()
    {
        SFXPlayer.Instance.PlaySFX(startSound, transform.position);
        
        if (instTargets)
        {
            Destroy(instTargets);
        }

        instTargets = Instantiate(targetsPrefab);
    }
}
