/*
 * Asset that holds per-size asteroid settings for small, medium, large and huge asteroids:
 * sprites, health, speed range, scale and score value, created from the asset menu.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "AsteroidData", menuName = "Game/Asteroid Data")]
public class AsteroidData : ScriptableObject
{
    [System.Serializable]
    public class AsteroidSizeData
    {
        public string sizeName;
        public List<Sprite> sprites;
        public int health;
        public float minSpeed;
        public float maxSpeed;
        public float scale;
        public int scoreValue;
    }

    public AsteroidSizeData smallAsteroids;
    public AsteroidSizeData mediumAsteroids;
    public AsteroidSizeData largeAsteroids;
    public AsteroidSizeData hugeAsteroids;
}
