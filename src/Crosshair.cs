/*
 * Each frame, places this object at the mouse's world position with z set to 0.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
    private void Update()
    {
        Vector3 pz = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pz.z = 0;
        transform.position = pz;
    }
}
