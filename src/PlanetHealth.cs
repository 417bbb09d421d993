using UnityEngine;

/// <summary>
/// The planet's health. Rocks that hit it and explosions near it take it down; a negative amount
/// heals it. At 0 the planet is destroyed.
/// </summary>
public class PlanetHealth : MonoBehaviour
{
    [Header("Здоровье планеты")]
    [SerializeField] private int maxHealth = 5;

    private int currentHealth;

    void Start()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(int damage)
    {
        // A negative amount heals, with no cap.
        currentHealth -= damage;
        Debug.Log("Здоровье планеты: " + currentHealth);

        if (currentHealth <= 0)
        {
            Debug.Log("Планета уничтожена!");
            Destroy(gameObject);
        }
    }
}
