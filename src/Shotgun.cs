/*
 * Semi-automatic shotgun that uses the SG fields of a shared AmmoData asset. Each Fire press
 * spawns pelletAmount bullets, each with its own random spread, but takes only one round. Firing
 * and reloading work only when the game isn't paused. Reload waits reloadTime and refills to
 * SGMaxAmmo without drawing on any reserve. UpdateMagazineCapacity rewrites the HUD text after
 * each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shotgun : MonoBehaviour
{
    public Bullet BulletInstance;
    public Text AmmoSupplies;
    private float fireRate = 0.2f;
    private float reloadTime = 1.7f;
    /// <summary>
    /// Sets the number of bullets spawned per shot. Ammo use stays at one round per shot.
    /// </summary>
    private int pelletAmount = 5;
    private int shootFixRotation = 90;
    private float nextFire;
    
    public Transform firePoint;


    public AmmoData data;

    private AimControl aimControl;

    // Start is called before the first frame update
    void Start()
    {
        aimControl = GetComponentInParent<AimControl>();
        // OnEnable runs before Start on the first enable, so this replaces text that OnEnable has
        // already written in the same format.
        AmmoSupplies.text = data.SGAmmo + "/" + data.SGMaxAmmo;
    }

    private void OnEnable() {
        UpdateMagazineCapacity();
    }
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0)
        {
            // GetButtonDown fires once per press, and presses must be more than fireRate, 0.2 s,
            // apart.
            if (Input.GetButtonDown("Fire") && Time.time > nextFire && data.SGAmmo > 0)
            {
                nextFire = Time.time + fireRate;

                for (int i = 0; i < pelletAmount; i++)
                {
                    float ZRotation = 0;
                    // The spread scales the aim angle instead of adding degrees, so its width
                    // depends on direction. At AimAngle 100, pellets go between 80 and 120 before
                    // the -90. At AimAngle 0, all of them go straight.
                    float aimOffset = Random.Range(0.8f, 1.2f);
                    ZRotation = (aimControl.AimAngle * aimOffset) - shootFixRotation;
                    
                    
                    FireGun(ZRotation);
                }
                
                // One round per press regardless of the pellet count. For example, a magazine of 6
                // gives 6 shots and 30 pellets.
                data.SGAmmo -= 1;

                UpdateMagazineCapacity();
                
            }
            // Firing is not blocked while a reload waits, and each press starts its own coroutine.
            // Each one sets SGAmmo to max after 1.7 s.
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
        
        data.SGAmmo = data.SGMaxAmmo;
        UpdateMagazineCapacity();
    }

    private void UpdateMagazineCapacity()
    {
        if (data.SGAmmo <= 0)
        {
            AmmoSupplies.color = Color.red;
            AmmoSupplies.text = "Press [R] to reload.";
        }
        else
        {
            AmmoSupplies.color = Color.white;
            AmmoSupplies.text = data.SGAmmo + "/" + data.SGMaxAmmo;
        }
    }
}
