using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-gun settings. name picks the shot sound and HUDIcon the weapon picture.
/// </summary>
[CreateAssetMenu(fileName = "New Gun", menuName = "Gun")]
public class GunScriptableObject : ScriptableObject
{
    /// <summary>
    /// 'new' hides UnityEngine.Object.name. FireGun compares this field, not the asset's own name.
    /// </summary>
    public new string name;
    public float damageMultiplier;
    public float fireRate;
    public float reloadTime;
    public int pellets;
    public bool automatic;
    public Sprite HUDIcon;
}
/// <summary>
/// Generic gun driven by a GunScriptableObject and its own AmmoDataGuns. Reloads draw from the
/// reserve.
/// </summary>
public  class GunScript : MonoBehaviour
{
    [SerializeField] private GunScriptableObject gunScr;
    public Bullet BulletInstance;
    public Text AmmoSupplies;
    /// <summary>
    /// How long a reload waits, read from gunScr.reloadTime in Start.
    /// </summary>
    private float reloadTime = 0.7f;
    private float fireRate;
    private int shootFixRotation = 90;
    private float nextFire;
   
    
    public Transform firePoint;
    private bool currentlyReloading;


    public AmmoDataGuns data;

    private AimControl aimControl;

    private UnityEngine.UI.Image gunUISprite;
    
    // Start is called before the first frame update
    void Start()
    {
        aimControl = GetComponentInParent<AimControl>();
        fireRate = gunScr.fireRate;
        reloadTime = gunScr.reloadTime;
        AmmoSupplies.text = data.Ammo + "/" + data.AmmoSupplies;
        setImage();
    }

    /// <summary>
    /// On the first enable this runs before Start, so the HUD image is looked up here if it is
    /// still unset. A reload cut short when the gun was put away is dropped.
    /// </summary>
    private void OnEnable() {
        if(gunUISprite == null)
        {
            setImage();
        }
        currentlyReloading = false;
        UpdateMagazineCapacity();
        gunUISprite.sprite = gunScr.HUDIcon;
    }

    private void setImage()
    {
        // The leading slash restricts Find to a root object named HUD with a child WeaponImage.
        // The next line throws if it is absent.
        GameObject GunImage = GameObject.Find("/HUD/WeaponImage");
        gunUISprite = GunImage.GetComponent<UnityEngine.UI.Image>();
    }


    // Update is called once per frame
    void Update()
    {
        // Automatic guns try to fire on every frame the button is held, semi-automatic ones only
        // on the press frame. fireRate limits both.
        if (gunScr.automatic == true)
        {

            if (Input.GetButton("Fire"))
            {
                TryShoot();
            }
        }
        else // if gun is a semi automatic
        {
            if (Input.GetButtonDown("Fire")) // if fire is pressed
            {
                TryShoot();
            }
        }
        
        // The flag blocks a second reload and also blocks TryShoot until ReloadGun clears it.
        if (Input.GetButtonDown("Reload") && currentlyReloading == false)
        {
                currentlyReloading = true;
                StartCoroutine("ReloadGun");
            
        }
    }

    /// <summary>
    /// Each call spends one round, however many pellets it spawns.
    /// </summary>
    public  void TryShoot()
    {
        if (!currentlyReloading && Time.time > nextFire && data.Ammo > 0)
        {
            for (int i = 0; i < gunScr.pellets; i++)
            {
                if (i == 0)
                {
                    // nextFire is set once per shot, not once per pellet.
                    nextFire = Time.time + fireRate; // count down how often a gunshot can be fired in seconds
                    float ZRotation = aimControl.AimAngle - shootFixRotation;
                    FireGun(ZRotation);
                }
                else
                {
                    float RandomRotation = 0;
                    // Extra pellets spread 5 to 15 degrees to either side, and none lands within 5
                    // degrees of the centre. For example, 0.7 gives AimAngle - 7 or AimAngle + 7.
                    float aimOffset = Random.Range(0.5f, 1.5f);
                    if (Random.Range(0, 2) == 0)
                    {
                        RandomRotation = aimControl.AimAngle - (10*aimOffset) - shootFixRotation;
                    }
                    else
                    {
                        RandomRotation = aimControl.AimAngle + (10*aimOffset) - shootFixRotation;
                    }
                    FireGun(RandomRotation);
                }
                

                

                
                
            }
            data.Ammo -= 1;
            UpdateMagazineCapacity();
        }
    }

    public void FireGun(float ZRotation)
    {
        // Creates a quaternion (rotation) based on the Euler angles(usual 3 axis rotation)
        Quaternion Qrotation = Quaternion.Euler(0f, 0f, ZRotation);
        // Creates a copy of your instance, it gets placed at the firepoint position and it's rotated
        Instantiate(BulletInstance, firePoint.position, Qrotation);
        // Searches the whole scene and takes the first active object named "Sprite". It must have
        // an Animator with a "Shooting" trigger.
        GameObject obj = GameObject.Find("Sprite");
        obj.GetComponent<Animator>().SetTrigger("Shooting");
        // play shotsound
        if (gunScr.name == "Pistol")
        {
            SoundManager.PlaySound("pistol_shot");
        }
        else if (gunScr.name == "Uzi")
        {
            SoundManager.PlaySound("uzi_shot");
        }
        else if (gunScr.name == "Shotgun")
        {
            SoundManager.PlaySound("shotgun_shot");
        }
    }

    void FixedUpdate()
    {
        // Skipped during a reload so the "Reloading..." text stays visible.
        if (currentlyReloading==false)
        {
            UpdateMagazineCapacity();
        }
    }

    IEnumerator ReloadGun()
    {
        // With a full magazine, or an empty reserve, this returns at once and only clears the
        // flag.
        if (data.Ammo < data.MaxAmmo)
        {
            if (data.AmmoSupplies <= 0)
            {
                //no ammo in reserve
                if (data.Ammo == 0)
                {
                    //display: "You're out of ammo"
                    AmmoSupplies.text = "You're out of bullets!";
                }
            }
            else
            {
                AmmoSupplies.text = "Reloading...";
                AmmoSupplies.color = Color.white;
                // Wait for the reload time
                yield return new WaitForSeconds(reloadTime);
            
                // if the leftover ammo can't fill up the whole magazine
                if ((data.MaxAmmo - data.Ammo) > (data.AmmoSupplies))
                {
                    // Example: MaxAmmo 30, Ammo 10, reserve 12. 20 is needed but only 12 remain,
                    // so Ammo becomes 22 and the reserve 0. With a reserve of 25, the else branch
                    // leaves 5 in reserve and 30 loaded.
                    data.Ammo += data.AmmoSupplies;
                    data.AmmoSupplies = 0;
                }
                // if there are enough leftover munitions for a full magazine
                else
                {
                    data.AmmoSupplies -= (data.MaxAmmo - data.Ammo);
                    data.Ammo = data.MaxAmmo;
                }
                UpdateMagazineCapacity();
            }
        }

        // Reached on every path, so the reloading flag always clears.
        currentlyReloading = false;
    }
    private void UpdateMagazineCapacity()
    {
        // Red text means an empty magazine. The message tells whether a reload can still help.
        if (data.Ammo <= 0)
        {
            if (data.AmmoSupplies <= 0)
            {
                AmmoSupplies.color = Color.red;
                AmmoSupplies.text = "No ammo left.";
            }
            else
            {
                AmmoSupplies.color = Color.red;
                AmmoSupplies.text = "Press [R] to reload.";
            }
        }
        else { 
            AmmoSupplies.color = Color.white; // this changes color back to white from red after reloading
            AmmoSupplies.text = data.Ammo + "/" + data.AmmoSupplies;
        }
        
    }
}
