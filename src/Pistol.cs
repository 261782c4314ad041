/*
 * Semi-automatic pistol that uses the Deagle fields of a shared AmmoData asset. A Fire press fires
 * when the game isn't paused, the fire-rate wait has passed and the magazine isn't empty. Each
 * shot spawns one bullet along the aim and takes one round. Reload waits reloadTime and then
 * refills to DeagleMaxAmmo without drawing on any reserve. UpdateMagazineCapacity rewrites the HUD
 * text after each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pistol : MonoBehaviour
{
    public Bullet BulletInstance;
    public Text AmmoSupplies;
    private float fireRate = 0.15f;
    private float reloadTime = 0.6f;
    private float nextFire;
    /// <summary>
    /// Subtracting 90 from AimAngle makes the bullet's local up, its travel direction, match the
    /// aim.
    /// </summary>
    private int shootFixRotation = 90;
    
    public Transform firePoint;


    public AmmoData data;

    private AimControl aimControl;

    // Start is called before the first frame update
    void Start()
    {
        aimControl = GetComponentInParent<AimControl>();
        // OnEnable runs before Start on the first enable, so this replaces text that OnEnable has
        // already written in the same format.
        AmmoSupplies.text = data.DeagleAmmo + "/" + data.DeagleMaxAmmo;
    }

    private void OnEnable() {
        UpdateMagazineCapacity();
    }
    // Update is called once per frame
    void Update()
    {
        // A timeScale of 0 blocks both firing and starting a reload.
        if (Time.timeScale != 0)
        {
            if (Input.GetButtonDown("Fire") && Time.time > nextFire && data.DeagleAmmo > 0)
            {
                // A shot at 2.00 s sets nextFire to 2.15, so the next shot needs a press after
                // 2.15 s.
                nextFire = Time.time + fireRate;
                
                float ZRotation = aimControl.AimAngle - shootFixRotation;
                FireGun(ZRotation);
                data.DeagleAmmo -= 1;
                UpdateMagazineCapacity();
                
            }
            // Firing is not blocked while a reload waits, and each press starts its own coroutine.
            // Each one sets the count to max when its wait ends.
            if (Input.GetButtonDown("Reload"))
            {
                StartCoroutine("ReloadGun");
            }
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
        
        data.DeagleAmmo = data.DeagleMaxAmmo;
        UpdateMagazineCapacity();
    }

    private void UpdateMagazineCapacity()
    {
        if (data.DeagleAmmo <= 0)
        {
            AmmoSupplies.color = Color.red;
            AmmoSupplies.text = "Press [R] to reload.";
        }
        else
        {
            AmmoSupplies.color = Color.white;
            AmmoSupplies.text = data.DeagleAmmo + "/" + data.DeagleMaxAmmo;
        }
    }
}
