using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Treats the children of this object as guns and cycles through them. GunIndex lives in
/// PlayerData, so the selection outlives the scene.
/// </summary>
public class WeaponSwitching : MonoBehaviour
{
    
    public AimControl AimControlScript;
    public PlayerData data;
    // Start is called before the first frame update
    void Start()
    {
        // this script will fill an array list with all the children of the object that this script is attached to
        data.GunsInstances = new List<Transform>();
        // Child order in the hierarchy is the switching order.
        foreach (Transform item in transform) {
            
            
            data.GunsInstances.Add(item);
        }
        // Only the selected gun is enabled here. This throws if there are no children or GunIndex
        // is past the end.
        data.GunsInstances[data.GunIndex].gameObject.SetActive(true);

        AimControlScript.ActiveGun = data.GunsInstances[data.GunIndex].gameObject.name;
    }

    // Update is called once per frame
    void Update()
    {
        // Ignored while the game is paused (timeScale 0).
        if(Input.GetButtonDown("SwitchGun") && Time.timeScale != 0)
        {
            // this will first disable the current childed gun
            data.GunsInstances[data.GunIndex].gameObject.SetActive(false);

            // update the guninstancesList index
            data.GunIndex += 1;
            // Wraps from the last gun back to the first.
            if (data.GunIndex > data.GunsInstances.Count-1)
            {
                data.GunIndex = 0;
            }
            // activate the gun from the updated index
            data.GunsInstances[data.GunIndex].gameObject.SetActive(true);

            AimControlScript.ActiveGun = data.GunsInstances[data.GunIndex].gameObject.name;
        }
    }
}
