/*
 * Moves an asteroid in a random direction with a random spin, wraps it across the edges of the
 * camera view, and removes it when its health runs out. Start gets the components first, and then
 * InitializeAsteroid turns the chosen size into health, sprite and scale before calling
 * SetupMovement. Each Update then rechecks the wrap. Hits arrive through TakeDamage, which player
 * collisions call with one point. Touching a planet damages the planet and removes the asteroid
 * outright. The size must be set before Start runs, which lets a spawner choose it right after
 * instantiating.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    public enum AsteroidSize
    {
        Small,
        Medium,
        Large,
        Huge
    }

    [Header("Настройки астероида")]
    public AsteroidSize size;

    [Header("Параметры")]
    [SerializeField] private float minSpeed = 1f;
    [SerializeField] private float maxSpeed = 3f;
    [SerializeField] private float scaleMultiplier = 1f;

    [Header("Спрайты для разных размеров")]
    [SerializeField] private Sprite[] smallSprites;
    [SerializeField] private Sprite[] mediumSprites;
    [SerializeField] private Sprite[] largeSprites;
    [SerializeField] private Sprite[] hugeSprites;

    /// <summary>
    /// Set from size in InitializeAsteroid, from 1 for Small up to 4 for Huge.
    /// </summary>
    private int currentHealth;
    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// These hold half extents of the sprite's world bounds, so the wrap tests measure from the
    /// sprite's edge rather than its centre.
    /// </summary>
    private float objectWidth;
    private float objectHeight;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Without a renderer, initialization and movement are skipped, so health stays 0 and the
        // first hit destroys the asteroid.
        if (spriteRenderer == null)
        {
            Debug.LogError("На астероиде нет SpriteRenderer!");
            return;
        }

        InitializeAsteroid();
        CalculateObjectSize();
    }

    void CalculateObjectSize()
    {
        if (spriteRenderer != null)
        {
            Bounds bounds = spriteRenderer.bounds;
            objectWidth = bounds.extents.x;
            objectHeight = bounds.extents.y;
        }
        else
        {
            objectWidth = 0.5f;
            objectHeight = 0.5f;
        }
    }

    void InitializeAsteroid()
    {
        switch (size)
        {
            case AsteroidSize.Small:
                currentHealth = 1;
                if (smallSprites != null && smallSprites.Length > 0)
                {
                    // The int overload of Random.Range excludes its upper bound, so any index from
                    // 0 to Length - 1 can be picked.
                    spriteRenderer.sprite = smallSprites[Random.Range(0, smallSprites.Length)];
                }
                // Scale factors are 0.5, 0.8, 1.2 and 1.8 by size, so with scaleMultiplier 2 a
                // Large asteroid ends up at 2.4.
                transform.localScale = Vector3.one * 0.5f * scaleMultiplier;
                break;

            case AsteroidSize.Medium:
                currentHealth = 2;
                if (mediumSprites != null && mediumSprites.Length > 0)
                {
                    spriteRenderer.sprite = mediumSprites[Random.Range(0, mediumSprites.Length)];
                }
                transform.localScale = Vector3.one * 0.8f * scaleMultiplier;
                break;

            case AsteroidSize.Large:
                currentHealth = 3;
                if (largeSprites != null && largeSprites.Length > 0)
                {
                    spriteRenderer.sprite = largeSprites[Random.Range(0, largeSprites.Length)];
                }
                transform.localScale = Vector3.one * 1.2f * scaleMultiplier;
                break;

            case AsteroidSize.Huge:
                currentHealth = 4;
                if (hugeSprites != null && hugeSprites.Length > 0)
                {
                    spriteRenderer.sprite = hugeSprites[Random.Range(0, hugeSprites.Length)];
                }
                transform.localScale = Vector3.one * 1.8f * scaleMultiplier;
                break;
        }

        // The gray tint marks an asteroid left without a sprite, because its array was empty or
        // unassigned and the prefab supplied none.
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.color = Color.gray;
        }

        SetupMovement();
    }

    void SetupMovement()
    {
        if (rb == null) return;

        // Normalizing a point inside the unit circle gives a direction of length 1 for randomSpeed
        // to scale, and the spin is between -50 and 50 degrees per second.
        Vector2 randomDirection = Random.insideUnitCircle.normalized;
        float randomSpeed = Random.Range(minSpeed, maxSpeed);
        rb.linearVelocity = randomDirection * randomSpeed;
        rb.angularVelocity = Random.Range(-50f, 50f);
    }

    void Update()
    {
        WrapAroundScreen();
    }

    void WrapAroundScreen()
    {
        if (Camera.main == null) return;

        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
        
        float left = bottomLeft.x;
        float right = topRight.x;
        float bottom = bottomLeft.y;
        float top = topRight.y;

        // Bounds are read again every frame because the body spins, and the axis-aligned box of a
        // rotated sprite changes size with its angle.
        if (spriteRenderer != null)
        {
            Bounds bounds = spriteRenderer.bounds;
            objectWidth = bounds.extents.x;
            objectHeight = bounds.extents.y;
        }

        Vector3 pos = transform.position;
        bool wrapped = false;

        // The asteroid jumps only once the whole sprite is past an edge, and it lands just beyond
        // the opposite edge. With right 8, left -8 and half-width 0.5, x 8.6 becomes -8.5. Both
        // axes are checked, so leaving at a corner wraps diagonally.
        if (pos.x - objectWidth > right)
        {
            pos.x = left - objectWidth;
            wrapped = true;
        }
        else if (pos.x + objectWidth < left)
        {
            pos.x = right + objectWidth;
            wrapped = true;
        }

        if (pos.y - objectHeight > top)
        {
            pos.y = bottom - objectHeight;
            wrapped = true;
        }
        else if (pos.y + objectHeight < bottom)
        {
            pos.y = top + objectHeight;
            wrapped = true;
        }

        // The position is written only after a wrap, so ordinary frames leave the physics-driven
        // transform alone.
        if (wrapped)
        {
            transform.position = pos;
        }
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;
        
        // Health is not clamped, so any result of zero or below destroys the asteroid.
        if (currentHealth <= 0)
        {
            DestroyAsteroid();
        }
    }

    void DestroyAsteroid()
    {
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            TakeDamage(1);
            
            Rigidbody2D playerRb = collision.gameObject.GetComponent<Rigidbody2D>();
            if (playerRb != null)
            {
                Vector2 reflection = Vector2.Reflect(
                    playerRb.linearVelocity,
                    collision.contacts[0].normal
                );
                // The player's velocity is mirrored about the first contact normal and kept at 80%
                // of its speed, so 5 units per second comes back as 4.
                playerRb.linearVelocity = reflection.normalized * playerRb.linearVelocity.magnitude * 0.8f;
            }
        }
        
        if (collision.gameObject.CompareTag("Planet"))
        {
            PlanetHealth planetHealth = collision.gameObject.GetComponent<PlanetHealth>();
            if (planetHealth != null)
            {
                planetHealth.TakeDamage(1);
            }
            // The asteroid is destroyed here whatever health it has left.
            DestroyAsteroid();
        }
    }
}
