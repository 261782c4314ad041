/*
 * Holds the shared magazine capacity and the current rounds for three guns. When the asset's Awake
 * runs, each current count is set back to its max, so every magazine starts full.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Ammo data")]
public class AmmoData : ScriptableObject
{

    // Max Ammo of guns
    public int UziMaxAmmo;
    public int SGMaxAmmo;
    public int DeagleMaxAmmo;

    // Current Ammo in magazine
    public int UziAmmo;
    public int SGAmmo;
    public int DeagleAmmo;

    
    private void Awake() {
        if (DeagleAmmo != DeagleMaxAmmo)
            {
                DeagleAmmo = DeagleMaxAmmo;
            }
        if (UziAmmo != UziMaxAmmo)
        {
            UziAmmo = UziMaxAmmo;
        }
        if (SGAmmo != SGMaxAmmo)
        {
            SGAmmo = SGMaxAmmo;
        }
    }
}
