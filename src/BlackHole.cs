/*
 * Moves a spinning object to random spots in the middle of the view on a timer, pulls players
 * toward its center, and applies one of fifteen randomly chosen effects to asteroids that enter
 * its trigger. Update drives the rotation and the countdown; a teleport coroutine hides the sprite
 * and particles, picks a spot away from the "Planet"-tagged object, then shows them again. Trigger
 * contacts go to a player handler or to ApplyRandomEffect. Most timed asteroid effects run as
 * coroutines on this component. Several of them save the values they change and write them back
 * when time is up if the asteroid still exists.
 */
using UnityEngine;
using System.Collections;

public class BlackHole : MonoBehaviour
{
    [Header("Настройки телепортации")]
    [SerializeField] private float teleportInterval = 5f;
    /// <summary>
    /// Distance from the "Planet"-tagged object that a new spot should keep, enforced by at most
    /// ten rerolls.
    /// </summary>
    [SerializeField] private float minTeleportDistance = 3f;
    /// <summary>
    /// Spawned twice per teleport, at the old spot and at the new one; when null, nothing is
    /// spawned.
    /// </summary>
    [SerializeField] private GameObject teleportEffect;
    
    [Header("Настройки вращения")]
    [SerializeField] private float rotationSpeed = 30f;
    
    [Header("Настройки эффектов")]
    [SerializeField] private Color[] randomColors;
    /// <summary>
    /// Spawned on every player or asteroid contact, and at double scale when an explosive asteroid
    /// goes off.
    /// </summary>
    [SerializeField] private GameObject blackHoleEffect;
    [SerializeField] private AudioClip blackHoleSound;
    
    [Header("Визуальные эффекты")]
    [SerializeField] private ParticleSystem blackHoleParticles;
    
    private Camera mainCamera;
    /// <summary>
    /// Counts down in Update; a teleport starts once it reaches zero or below.
    /// </summary>
    private float teleportTimer;
    /// <summary>
    /// Width and height of the box used for random positions, computed once in Start, so later
    /// camera or screen changes are not picked up.
    /// </summary>
    private Vector2 screenBounds;
    /// <summary>
    /// True for the whole teleport coroutine, so an expiring timer cannot start a second teleport
    /// meanwhile.
    /// </summary>
    private bool isTeleporting = false;

    void Start()
    {
        mainCamera = Camera.main;
        // Bounds must exist before any teleport picks a spot; with no main camera they stay zero
        // and GetRandomPosition returns the current position instead.
        CalculateScreenBounds();
        teleportTimer = teleportInterval;
        
        // Устанавливаем цвета по умолчанию если не указаны
        if (randomColors == null || randomColors.Length == 0)
        {
            // Fallback palette; the last entry mixes full red with half green.
            randomColors = new Color[]
            {
                Color.red, Color.green, Color.blue, Color.yellow,
                Color.magenta, Color.cyan, Color.white, new Color(1f, 0.5f, 0f)
            };
        }
    }

    void Update()
    {
        // Вращение
        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
        
        // Таймер телепортации
        teleportTimer -= Time.deltaTime;
        
        // The timer is reset as soon as a teleport starts, so the next interval counts from its
        // start rather than from its end, 0.3 seconds later.
        if (teleportTimer <= 0f && !isTeleporting)
        {
            StartCoroutine(TeleportToRandomPosition());
            teleportTimer = teleportInterval;
        }
    }

    /// <summary>
    /// Takes viewport points at 10% and 90% of each axis, so the bounds span the middle 80% of the
    /// view; a view 20 by 10 world units wide gives bounds of 16 by 8.
    /// </summary>
    private void CalculateScreenBounds()
    {
        if (mainCamera == null) return;
        
        Vector3 screenBottomLeft = mainCamera.ViewportToWorldPoint(new Vector3(0.1f, 0.1f, 0f));
        Vector3 screenTopRight = mainCamera.ViewportToWorldPoint(new Vector3(0.9f, 0.9f, 0f));
        screenBounds = new Vector2(
            Mathf.Abs(screenTopRight.x - screenBottomLeft.x),
            Mathf.Abs(screenTopRight.y - screenBottomLeft.y)
        );
    }

    /// <summary>
    /// Hides the hole for 0.3 seconds, moves it, then shows it again, spawning the teleport effect
    /// at both ends.
    /// </summary>
    private IEnumerator TeleportToRandomPosition()
    {
        isTeleporting = true;
        
        // Эффект перед телепортацией
        if (teleportEffect != null)
        {
            Instantiate(teleportEffect, transform.position, Quaternion.identity);
        }
        
        // Скрываем чёрную дыру
        SetVisible(false);
        
        // Ждём немного
        yield return new WaitForSeconds(0.3f);
        
        // Выбираем случайную позицию
        Vector3 newPosition = GetRandomPosition();
        
        // Проверяем расстояние до планеты
        GameObject planet = GameObject.FindWithTag("Planet");
        // With no planet in the scene the first random spot is accepted.
        if (planet != null)
        {
            int attempts = 0;
            // Rerolls at most ten times; if every try lands closer than minTeleportDistance, the
            // last one is used anyway.
            while (Vector3.Distance(newPosition, planet.transform.position) < minTeleportDistance && attempts < 10)
            {
                newPosition = GetRandomPosition();
                attempts++;
            }
        }
        
        // Телепортируем
        transform.position = newPosition;
        
        // Эффект после телепортации
        if (teleportEffect != null)
        {
            Instantiate(teleportEffect, transform.position, Quaternion.identity);
        }
        
        // Показываем чёрную дыру
        SetVisible(true);
        
        isTeleporting = false;
    }

    /// <summary>
    /// Picks a point uniformly in a box of screenBounds centered on the world origin, not on the
    /// camera; with 16 by 8 bounds, x falls in -8..8 and y in -4..4, and z is always zero.
    /// </summary>
    private Vector3 GetRandomPosition()
    {
        if (mainCamera == null)
        {
            return transform.position;
        }
        
        float randomX = Random.Range(-screenBounds.x / 2f, screenBounds.x / 2f);
        float randomY = Random.Range(-screenBounds.y / 2f, screenBounds.y / 2f);
        
        return new Vector3(randomX, randomY, 0);
    }

    /// <summary>
    /// Toggles the sprite and the particle system together; either one may be absent and is then
    /// skipped.
    /// </summary>
    private void SetVisible(bool visible)
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            renderer.enabled = visible;
        }
        
        if (blackHoleParticles != null)
        {
            if (visible)
                blackHoleParticles.Play();
            else
                blackHoleParticles.Stop();
        }
    }

    /// <summary>
    /// Only colliders tagged Player or Asteroid react, and asteroids also need an Asteroid
    /// component.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        // Если игрок влетел в чёрную дыру
        if (other.CompareTag("Player"))
        {
            PlayerJumpEffect(other.gameObject);
        }
        
        // Если астероид влетел в чёрную дыру
        if (other.CompareTag("Asteroid"))
        {
            Asteroid asteroid = other.GetComponent<Asteroid>();
            if (asteroid != null)
            {
                ApplyRandomEffect(asteroid);
            }
        }
    }

    /// <summary>
    /// Keeps the player's current speed but points it straight at the hole's center, times 1.5, so
    /// a player moving at 4 units per second leaves at 6; a player exactly at the center gets zero
    /// velocity, because normalizing a zero vector gives zero.
    /// </summary>
    private void PlayerJumpEffect(GameObject player)
    {
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            // Текущая скорость
            Vector2 currentVelocity = rb.linearVelocity;
            // Направление к чёрной дыре
            Vector2 toBlackHole = (transform.position - player.transform.position).normalized;
            
            // Резко меняем направление скорости на направление к чёрной дыре
            rb.linearVelocity = toBlackHole * currentVelocity.magnitude * 1.5f;
        }
        
        // Эффект чёрной дыры
        if (blackHoleEffect != null)
        {
            Instantiate(blackHoleEffect, transform.position, Quaternion.identity);
        }
        
        // Звук
        if (blackHoleSound != null)
        {
            AudioSource.PlayClipAtPoint(blackHoleSound, transform.position);
        }
    }

    private void ApplyRandomEffect(Asteroid asteroid)
    {
        // Integer Random.Range excludes the upper bound, so 0 through 14 map one to one onto the
        // fifteen cases, each equally likely.
        int effectType = Random.Range(0, 15);
        
        switch (effectType)
        {
            case 0: // Меняет размер на случайный
                Effect_ChangeSize(asteroid);
                break;
                
            case 1: // Меняет цвет
                Effect_ChangeColor(asteroid);
                break;
                
            case 2: // Случайно меняет скорость
                Effect_ChangeSpeed(asteroid);
                break;
                
            case 3: // Убивает астероид и спасает планету
                Effect_DestroyAndHealPlanet(asteroid);
                break;
                
            case 4: // Меняет направление движения
                Effect_ReverseDirection(asteroid);
                break;
                
            case 5: // Телепортирует на случайную позицию
                Effect_TeleportAsteroid(asteroid);
                break;
                
            case 6: // Эффект для всех астероидов
                Effect_ApplyToAllAsteroids();
                break;
                
            case 7: // Разделяется на два меньших
                Effect_SplitAsteroid(asteroid);
                break;
                
            case 8: // Временная невидимость
                Effect_TemporaryInvisibility(asteroid);
                break;
                
            case 9: // Притягивается к планете
                Effect_AttractToPlanet(asteroid);
                break;
                
            case 10: // Превращается в щит
                Effect_BecomeShield(asteroid);
                break;
                
            case 11: // Замедляет время
                Effect_TimeSlow(asteroid);
                break;
                
            case 12: // Становится призраком
                Effect_GhostAsteroid(asteroid);
                break;
                
            case 13: // Магнитит другие астероиды
                Effect_MagneticAsteroid(asteroid);
                break;
                
            case 14: // Взрывается
                Effect_ExplosiveAsteroid(asteroid);
                break;
        }
        
        // Эффект чёрной дыры
        if (blackHoleEffect != null)
        {
            // The effect and the sound use the asteroid's position as read after the chosen
            // effect, so a teleported asteroid gets them at its new spot.
            Instantiate(blackHoleEffect, asteroid.transform.position, Quaternion.identity);
        }
        
        // Звук
        if (blackHoleSound != null)
        {
            AudioSource.PlayClipAtPoint(blackHoleSound, asteroid.transform.position);
        }
    }

    private void Effect_ChangeSize(Asteroid asteroid)
    {
        // Выбираем случайный размер
        System.Array sizes = System.Enum.GetValues(typeof(Asteroid.AsteroidSize));
        // Any declared size is equally likely, including the one the asteroid already has.
        Asteroid.AsteroidSize randomSize = (Asteroid.AsteroidSize)sizes.GetValue(Random.Range(0, sizes.Length));
        
        asteroid.size = randomSize;
        
        // Масштаб в зависимости от размера
        float scale = randomSize switch
        {
            Asteroid.AsteroidSize.Small => 0.5f,
            Asteroid.AsteroidSize.Medium => 0.8f,
            Asteroid.AsteroidSize.Large => 1.2f,
            Asteroid.AsteroidSize.Huge => 1.8f,
            _ => 1f
        };
        
        // Scale is set outright, replacing any earlier scale; a size outside the four listed gets
        // 1.
        asteroid.transform.localScale = Vector3.one * scale;
    }

    private void Effect_ChangeColor(Asteroid asteroid)
    {
        SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
        if (sr != null && randomColors.Length > 0)
        {
            // The chosen color may equal the current one, in which case nothing visibly changes.
            Color randomColor = randomColors[Random.Range(0, randomColors.Length)];
            Color originalColor = sr.color;
            
            // Плавное изменение цвета
            StartCoroutine(SmoothColorChange(sr, originalColor, randomColor));
        }
    }

    /// <summary>
    /// Blends once per frame over 3 seconds, with progress equal to elapsed divided by duration, so
    /// at 1.5 seconds the color is halfway; the loop stops early if the renderer is destroyed.
    /// </summary>
    private IEnumerator SmoothColorChange(SpriteRenderer sr, Color fromColor, Color toColor)
    {
        float duration = 3f;
        float elapsed = 0f;
        
        while (elapsed < duration && sr != null)
        {
            float progress = elapsed / duration;
            sr.color = Color.Lerp(fromColor, toColor, progress);
            elapsed += Time.deltaTime;
            yield return null;
        }
    }

    private void Effect_ChangeSpeed(Asteroid asteroid)
    {
        Rigidbody2D rb = asteroid.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            // The float Random.Range includes both ends; the same multiplier scales movement and
            // spin, so a speed of 5 becomes anything from 1.5 to 15.
            float speedMultiplier = Random.Range(0.3f, 3f);
            rb.linearVelocity *= speedMultiplier;
            rb.angularVelocity *= speedMultiplier;
        }
    }

    private void Effect_DestroyAndHealPlanet(Asteroid asteroid)
    {
        // The planet is looked up by tag; when none is found, the asteroid is still damaged.
        GameObject planet = GameObject.FindWithTag("Planet");
        if (planet != null)
        {
            PlanetHealth planetHealth = planet.GetComponent<PlanetHealth>();
            if (planetHealth != null)
            {
                planetHealth.TakeDamage(-1); // Восстанавливает 1 HP
            }
        }
        
        // Уничтожаем астероид
        asteroid.TakeDamage(999);
    }

    private void Effect_ReverseDirection(Asteroid asteroid)
    {
        Rigidbody2D rb = asteroid.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            // Полностью меняем направление
            rb.linearVelocity = -rb.linearVelocity;
            // Spin is reversed along with the movement direction.
            rb.angularVelocity = -rb.angularVelocity;
        }
    }

    private void Effect_TeleportAsteroid(Asteroid asteroid)
    {
        // Uses the same box as the hole's own teleport; with no main camera, GetRandomPosition
        // returns the hole's position, so the asteroid lands on the hole.
        asteroid.transform.position = GetRandomPosition();
    }

    private void Effect_ApplyToAllAsteroids()
    {
        Asteroid[] allAsteroids = FindObjectsOfType<Asteroid>();
        // One effect is drawn for the whole set; in case 0 each asteroid still rolls its own
        // multiplier, because Effect_ChangeSpeed draws anew on every call.
        int randomEffect = Random.Range(0, 3);
        
        foreach (Asteroid asteroid in allAsteroids)
        {
            switch (randomEffect)
            {
                case 0: // Все меняют скорость
                    Effect_ChangeSpeed(asteroid);
                    break;
                case 1: // Все становятся серыми
                    SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
                    if (sr != null) sr.color = Color.gray;
                    break;
                case 2: // Все ускоряются
                    Rigidbody2D rb = asteroid.GetComponent<Rigidbody2D>();
                    if (rb != null) rb.linearVelocity *= 1.5f;
                    break;
            }
        }
    }

    private void Effect_SplitAsteroid(Asteroid originalAsteroid)
    {
        // Small asteroids cannot be split and get a speed change instead.
        if (originalAsteroid.size != Asteroid.AsteroidSize.Small)
        {
            // Создаём два меньших астероида
            Asteroid.AsteroidSize smallerSize = (Asteroid.AsteroidSize)((int)originalAsteroid.size - 1);
            
            for (int i = 0; i < 2; i++)
            {
                // Clones the whole asteroid object, so each copy starts with all the original's
                // components and values, scale included; only the size field is changed
                // afterwards.
                GameObject newAsteroid = Instantiate(
                    originalAsteroid.gameObject,
                    originalAsteroid.transform.position + (Vector3)Random.insideUnitCircle * 0.5f,
                    Quaternion.identity
                );
                
                Asteroid ast = newAsteroid.GetComponent<Asteroid>();
                if (ast != null)
                {
                    ast.size = smallerSize;
                    
                    // Направляем в разные стороны
                    Rigidbody2D rb = newAsteroid.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        // Each copy moves in its own random direction at speed 2, whatever the
                        // original's velocity was.
                        rb.linearVelocity = Random.insideUnitCircle.normalized * 2f;
                    }
                }
            }
            
            // Уничтожаем оригинальный астероид
            originalAsteroid.TakeDamage(999);
        }
        else
        {
            // Если маленький - просто меняем скорость
            Effect_ChangeSpeed(originalAsteroid);
        }
    }

    private void Effect_TemporaryInvisibility(Asteroid asteroid)
    {
        StartCoroutine(InvisibilityRoutine(asteroid));
    }

    /// <summary>
    /// Drops alpha to 0.3 for 5 seconds and keeps the RGB; the saved color is written back
    /// afterwards, replacing any color change made in between.
    /// </summary>
    private IEnumerator InvisibilityRoutine(Asteroid asteroid)
    {
        SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            Color originalColor = sr.color;
            sr.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0.3f);
            
            yield return new WaitForSeconds(5f);
            
            if (asteroid != null)
            {
                sr.color = originalColor;
            }
        }
    }

    private void Effect_AttractToPlanet(Asteroid asteroid)
    {
        StartCoroutine(AttractRoutine(asteroid));
    }

    /// <summary>
    /// Blends from the entry velocity toward 8 units per second aimed at the planet over 3 seconds,
    /// recomputing the direction every frame; at 1.5 seconds the mix is half and half. Nothing is
    /// restored, so the last velocity set stays.
    /// </summary>
    private IEnumerator AttractRoutine(Asteroid asteroid)
    {
        GameObject planet = GameObject.FindWithTag("Planet");
        if (planet == null) yield break;
        
        Rigidbody2D rb = asteroid.GetComponent<Rigidbody2D>();
        if (rb == null) yield break;
        
        float duration = 3f;
        float elapsed = 0f;
        Vector2 originalVelocity = rb.linearVelocity;
        
        while (elapsed < duration && asteroid != null && planet != null)
        {
            Vector2 toPlanet = (planet.transform.position - asteroid.transform.position).normalized;
            rb.linearVelocity = Vector2.Lerp(originalVelocity, toPlanet * 8f, elapsed / duration);
            
            elapsed += Time.deltaTime;
            yield return null;
        }
    }

    private void Effect_BecomeShield(Asteroid asteroid)
    {
        StartCoroutine(ShieldRoutine(asteroid));
    }

    /// <summary>
    /// Makes the body kinematic so physics stops moving it, then orbits the planet at radius 2 and
    /// 180 degrees per second, a full circle every 2 seconds or four in 8 seconds, before releasing
    /// it.
    /// </summary>
    private IEnumerator ShieldRoutine(Asteroid asteroid)
    {
        GameObject planet = GameObject.FindWithTag("Planet");
        if (planet == null) yield break;
        
        Rigidbody2D rb = asteroid.GetComponent<Rigidbody2D>();
        SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
        if (rb == null || sr == null) yield break;
        
        // Сохраняем настройки
        Color originalColor = sr.color;
        sr.color = Color.blue;
        
        // Прилипаем к планете и вращаемся вокруг неё
        rb.linearVelocity = Vector2.zero;
        rb.isKinematic = true;
        
        float radius = 2f;
        float speed = 180f;
        float angle = 0f;
        
        float duration = 8f;
        float elapsed = 0f;
        
        while (elapsed < duration && asteroid != null && planet != null)
        {
            // The angle accumulates in radians from zero, so the orbit starts on the planet's
            // positive x side.
            angle += speed * Time.deltaTime * Mathf.Deg2Rad;
            float x = Mathf.Cos(angle) * radius;
            float y = Mathf.Sin(angle) * radius;
            
            asteroid.transform.position = planet.transform.position + new Vector3(x, y, 0);
            
            elapsed += Time.deltaTime;
            yield return null;
        }
        
        // Отпускаем
        if (asteroid != null)
        {
            // Physics and color come back only if the asteroid still exists; it is released in a
            // random direction at speed 2.
            rb.isKinematic = false;
            sr.color = originalColor;
            rb.linearVelocity = Random.insideUnitCircle.normalized * 2f;
        }
    }

    private void Effect_TimeSlow(Asteroid asteroid)
    {
        StartCoroutine(TimeSlowRoutine(asteroid));
    }

    private IEnumerator TimeSlowRoutine(Asteroid asteroid)
    {
        Rigidbody2D rb = asteroid.GetComponent<Rigidbody2D>();
        SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
        if (rb == null || sr == null) yield break;
        
        // Entry velocity, spin and color are saved before anything changes, so the restore puts
        // back exactly these values.
        Vector2 originalVelocity = rb.linearVelocity;
        float originalAngularVelocity = rb.angularVelocity;
        Color originalColor = sr.color;
        sr.color = Color.cyan;
        
        // Замедляем
        float slowFactor = 4f;
        // A factor of 4 turns a speed of 8 into 2. After 4 seconds the saved entry velocity and
        // spin are written back, replacing any change made in between.
        rb.linearVelocity /= slowFactor;
        rb.angularVelocity /= slowFactor;
        
        yield return new WaitForSeconds(4f);
        
        if (asteroid != null)
        {
            // Возвращаем нормальную скорость
            rb.linearVelocity = originalVelocity;
            rb.angularVelocity = originalAngularVelocity;
            sr.color = originalColor;
        }
    }

    private void Effect_GhostAsteroid(Asteroid asteroid)
    {
        StartCoroutine(GhostRoutine(asteroid));
    }

    /// <summary>
    /// As a trigger, the collider stops blocking solid colliders for 5 seconds but still reports
    /// trigger contacts; the earlier isTrigger value is written back afterwards.
    /// </summary>
    private IEnumerator GhostRoutine(Asteroid asteroid)
    {
        Collider2D collider = asteroid.GetComponent<Collider2D>();
        SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
        if (collider == null || sr == null) yield break;
        
        bool wasTrigger = collider.isTrigger;
        collider.isTrigger = true;
        
        Color originalColor = sr.color;
        sr.color = new Color(0.5f, 1f, 0.5f, 0.3f);
        
        yield return new WaitForSeconds(5f);
        
        if (asteroid != null)
        {
            collider.isTrigger = wasTrigger;
            sr.color = originalColor;
        }
    }

    private void Effect_MagneticAsteroid(Asteroid asteroid)
    {
        StartCoroutine(MagneticRoutine(asteroid));
    }

    /// <summary>
    /// For 6 seconds, every frame pulls each other asteroid within 3 units toward this one, and the
    /// red tint is removed at the end.
    /// </summary>
    private IEnumerator MagneticRoutine(Asteroid asteroid)
    {
        SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
        if (sr == null) yield break;
        
        Color originalColor = sr.color;
        sr.color = Color.red;
        
        float duration = 6f;
        float elapsed = 0f;
        
        while (elapsed < duration && asteroid != null)
        {
            // Searches the whole scene every frame; the results include this asteroid, which the
            // check below skips.
            Asteroid[] otherAsteroids = FindObjectsOfType<Asteroid>();
            
            foreach (Asteroid otherAsteroid in otherAsteroids)
            {
                if (otherAsteroid != asteroid)
                {
                    float distance = Vector3.Distance(asteroid.transform.position, otherAsteroid.transform.position);
                    
                    if (distance < 3f)
                    {
                        Vector2 toAsteroid = (asteroid.transform.position - otherAsteroid.transform.position).normalized;
                        Rigidbody2D otherRb = otherAsteroid.GetComponent<Rigidbody2D>();
                        
                        if (otherRb != null)
                        {
                            // Force falls linearly with distance, 6 at 1 unit and 0 at 3, and is
                            // added again every frame the other asteroid stays in range.
                            float force = (3f - distance) * 3f;
                            otherRb.AddForce(toAsteroid * force);
                        }
                    }
                }
            }
            
            elapsed += Time.deltaTime;
            yield return null;
        }
        
        if (asteroid != null)
        {
            sr.color = originalColor;
        }
    }

    private void Effect_ExplosiveAsteroid(Asteroid asteroid)
    {
        StartCoroutine(ExplosiveRoutine(asteroid));
    }

    private IEnumerator ExplosiveRoutine(Asteroid asteroid)
    {
        SpriteRenderer sr = asteroid.GetComponent<SpriteRenderer>();
        if (sr == null) yield break;
        
        Color originalColor = sr.color;
        
        // Предупреждение перед взрывом
        float warningTime = 3f;
        float elapsed = 0f;
        
        while (elapsed < warningTime && asteroid != null)
        {
            // PingPong swings from 0 to 1 and back every 0.25 seconds, flashing toward red; it
            // uses global time, so the first flash does not start at zero.
            float progress = Mathf.PingPong(Time.time * 8f, 1f);
            sr.color = Color.Lerp(originalColor, Color.red, progress);
            
            elapsed += Time.deltaTime;
            yield return null;
        }
        
        if (asteroid != null)
        {
            // Эффект взрыва
            if (blackHoleEffect != null)
            {
                GameObject effect = Instantiate(blackHoleEffect, asteroid.transform.position, Quaternion.identity);
                effect.transform.localScale *= 2f;
            }
            
            // Наносим урон всем рядом
            Collider2D[] nearby = Physics2D.OverlapCircleAll(asteroid.transform.position, 2f);
            // Everything within 2 units is hit once: a planet loses 1 through TakeDamage, and
            // every other asteroid takes 1; this asteroid is excluded.
            foreach (Collider2D col in nearby)
            {
                if (col.CompareTag("Planet"))
                {
                    PlanetHealth ph = col.GetComponent<PlanetHealth>();
                    if (ph != null) ph.TakeDamage(1);
                }
                else if (col.CompareTag("Asteroid") && col.gameObject != asteroid.gameObject)
                {
                    Asteroid ast = col.GetComponent<Asteroid>();
                    if (ast != null) ast.TakeDamage(1);
                }
            }
            
            // Removed with Destroy directly rather than through its own TakeDamage.
            Destroy(asteroid.gameObject);
        }
    }
}
