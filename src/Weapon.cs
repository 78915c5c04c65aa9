/*
 * A simple gun that fires physics bullets while a magazine with ammo is loaded; loading and
 * unloading only swap the magazine reference.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [SerializeField] private Transform firePoint;
    [SerializeField] private GameObject bulletPrefab;
    public WeaponMagazine Magazine;
 
    public void Fire()
    {
        if (Magazine == null || Magazine.CurrentAmmo <= 0)
            return;
        
        Magazine.CurrentAmmo--;
        var shell = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);

        // Each shot gets a new Rigidbody pushed along the fire point's forward direction with a
        // single force of 500.
        var rb = shell.AddComponent<Rigidbody>();
        rb.AddForce(firePoint.forward * 500.0f);
    }

    public void UnloadMagazine()
    {
        Magazine = null;
    }

    public void LoadMagazine(WeaponMagazine magazine)
    {
        Magazine = magazine;
    }
}
