/*
 * Automatic gun that uses the Uzi fields of a shared AmmoData asset. Holding Fire spawns one
 * bullet along the aim and takes one round whenever the fire-rate wait has passed. Reload waits
 * reloadTime and then refills to UziMaxAmmo without drawing on any reserve. UpdateMagazineCapacity
 * rewrites the HUD text after each change. Unlike Pistol and Shotgun, this gun has no pause check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Uzi : MonoBehaviour
{
    public Bullet BulletInstance;
    public Text AmmoSupplies;
    /// <summary>
    /// At most one shot every 0.1 s and at most one per frame. For example, a held button empties a
    /// 30-round magazine in a little over 3 s.
    /// </summary>
    private float fireRate = 0.1f;
    private float reloadTime = 0.7f;
    private float nextFire;
    private int shootFixRotation = 90;
    
    public Transform firePoint;


    public AmmoData data;

    private AimControl aimControl;

    // Start is called before the first frame update
    void Start()
    {
        aimControl = GetComponentInParent<AimControl>();
        AmmoSupplies.text = data.UziAmmo + "/" + data.UziMaxAmmo;
    }

    private void OnEnable() {
        UpdateMagazineCapacity();
    }
    // Update is called once per frame
    void Update()
    {
        // GetButton is true every frame the button is held, so the nextFire check alone limits the
        // rate.
        if (Input.GetButton("Fire") && Time.time > nextFire && data.UziAmmo > 0)
        {
            nextFire = Time.time + fireRate;
            
            float ZRotation = aimControl.AimAngle - shootFixRotation;
            FireGun(ZRotation);
            data.UziAmmo -= 1;
            UpdateMagazineCapacity();
            
        }
        // Firing is not blocked while a reload waits, and each press starts its own coroutine.
        // Each one sets UziAmmo to max after 0.7 s.
        if (Input.GetButtonDown("Reload"))
        {
            StartCoroutine("ReloadGun");
        }
    }

    public void FireGun(float ZRotation)
    {
        Quaternion Qrotation = Quaternion.Euler(0f, 0f, ZRotation);
        Instantiate(BulletInstance, firePoint.position, Qrotation);
    }

    IEnumerator ReloadGun()
    {
        AmmoSupplies.text = "Reloading...";
        AmmoSupplies.color = Color.white;
        yield return new WaitForSeconds(reloadTime);
        
        data.UziAmmo = data.UziMaxAmmo;
        UpdateMagazineCapacity();
    }

    private void UpdateMagazineCapacity()
    {
        if (data.UziAmmo <= 0)
        {
            AmmoSupplies.color = Color.red;
            AmmoSupplies.text = "Press [R] to reload.";
        }
        else
        {
            AmmoSupplies.color = Color.white;
            AmmoSupplies.text = data.UziAmmo + "/" + data.UziMaxAmmo;
        }
    }
}
