using UnityEngine;

/// <summary>
/// Positions HealthBar from data.currentHealth each time, so the bar never drifts from the stored
/// health.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public RectTransform HealthBar;

    private float _healthBarStandard;
    private float _healthBarEmpty;

    private float _healthBarDownAmount;

    public PlayerData data;

    // Start is called before the first frame update
    void Start()
    {
        _healthBarStandard = -0.25f;
        // Full health puts the bar at x = 0 and zero health at x = -362.
        _healthBarEmpty = 362;
        
        _healthBarDownAmount = HealthBarDownCalculation(_healthBarStandard, _healthBarEmpty, data.MaxHealth);

        if (data.currentHealth != data.MaxHealth + data.AditionalHealth)
        {
            UpdateHealthBar(data.MaxHealth + data.AditionalHealth - data.currentHealth);
        }
    }

    void FixedUpdate()
    {
        // Re-syncs every physics step, so changes made to data.currentHealth by other code also
        // show.
        UpdateHealthBar(0);
    }

    public void TakeDamage(float damage)
    {
        data.currentHealth -= damage;
        UpdateHealthBar(damage);
        // LastScene is stored before the load, so code in the next scene can read where the player
        // died.
        if (data.currentHealth <= 0)
        {
            // Dead
            SceneInfo.LastScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");
        }
    }
    /// <summary>
    /// Position depends only on currentHealth and MaxHealth plus AditionalHealth, not on the
    /// parameter. For example, 30 of 100 gives (0.3 - 1) × 362 = -253.4.
    /// </summary>
    private void UpdateHealthBar(float health)
    {
        float formula = (data.currentHealth / (data.MaxHealth + data.AditionalHealth)) - 1;
        
        HealthBar.transform.localPosition = new Vector3(_healthBarEmpty * formula, 0, 0); 
    }
    
    private float HealthBarDownCalculation(float standard, float empty, float healthmax)
    {
        return Mathf.Abs(standard - empty) / healthmax;
    }

    public void AddCurrentHealth(float amount)
    {
        float previousHealth = data.currentHealth;
        data.currentHealth += amount;
        // Health is capped at MaxHealth + AditionalHealth, and the excess is dropped.
        if (data.currentHealth > data.MaxHealth + data.AditionalHealth)
        {
            float extra = data.currentHealth - (data.MaxHealth+data.AditionalHealth);
            data.currentHealth = data.MaxHealth + data.AditionalHealth;
            // if this condition is true the player is already full health and does not need
            // a change in the healtbarposition
            if (previousHealth != data.MaxHealth+data.AditionalHealth)
            {
                UpdateHealthBar(-extra);
            }
        }
        else if (data.currentHealth < data.MaxHealth+data.AditionalHealth)
        {
            UpdateHealthBar(-amount);    
        }
    }

    public void IncreaseMaxHealth(float amount)
    {
        // Raising the cap also refills health up to the new cap.
        data.AditionalHealth += amount;
        
        // call AddCurrentHealth to automatically fill up the player his health
        // the max amount of health acount for this purpose (scuffed I know)
        // but this way we can use currently existing code for this purpose
        float amountForcall = data.MaxHealth + data.AditionalHealth - data.currentHealth;

        AddCurrentHealth(amountForcall);
    }
}
