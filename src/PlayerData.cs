/*
 * Player state shared as an asset: health, the health-bar offset, and the gun list and index. When
 * Awake runs, it fills health to MaxHealth, selects gun 0 and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Player data")]
public class PlayerData : ScriptableObject
{
    public float currentHealth;
    public float MaxHealth;
    public float AditionalHealth;

    public Vector2 HealthbarOffset;

    public int GunIndex;
    public List<Transform> GunsInstances;

    private void Awake() {
        currentHealth = MaxHealth;
        GunIndex = 0;
        GunsInstances = new List<Transform>();
    }
}
