using UnityEngine;

/// <summary>
/// One asset per gun: magazine size, loaded rounds, and the reserve that reloads draw from.
/// </summary>
[CreateAssetMenu(menuName = "Ammo data guns")]
public class AmmoDataGuns : ScriptableObject
{

    // Max Ammo of guns
    public int MaxAmmo;
    // Current Ammo in magazine
    public int Ammo;
    //Ammo reserves
    public int AmmoSupplies;
    
    
    /// <summary>
    /// Refills the magazine on load. AmmoSupplies keeps its value.
    /// </summary>
    private void Awake() {
        if (Ammo != MaxAmmo)
        {
            Ammo = MaxAmmo;
        }
    }
}
