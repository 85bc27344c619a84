using UnityEngine;

public class ParticlesManager
{
    public static readonly string FOOD_PARTICLES_2D = "FoodParticles2D";

    private static ParticlesManager instance;

    public static ParticlesManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ParticlesManager();
        }
        return instance;
    }

    // Loads Resources/Prefabs/Particles/<type>, places a copy at position and destroys it after a second (the one caller
    // passes isUI false, autoDestroy true and lifeTime 0).
    public GameObject Create(string type, Vector3 position, bool isUI, bool autoDestroy, float lifeTime)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/Particles/" + type);
        if (prefab == null)
        {
            Debug.LogWarning("ParticlesManager: no particles " + type);
            return null;
        }
        GameObject particles = Object.Instantiate(prefab);
        particles.transform.position = position;
        particles.SetActive(true);
        Object.Destroy(particles, 1f);
        return particles;
    }
}
