using UnityEngine;

/// <summary>
/// Sits on the player's gun holder and turns it toward the mouse. The guns aim their bullets by
/// AimAngle.
/// </summary>
public class AimControl : MonoBehaviour
{
    // Degrees, 0 pointing right and counter-clockwise.
    public float AimAngle;
    // Name of the active gun, handed over by WeaponSwitching.
    public string ActiveGun;

    void Update()
    {
        Vector3 aim = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        AimAngle = Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, AimAngle);
    }
}
