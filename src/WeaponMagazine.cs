/*
 * Holds the rounds left in one magazine as a plain public field.
 */
using UnityEngine;

public class WeaponMagazine : MonoBehaviour
{
    public int CurrentAmmo;
}
