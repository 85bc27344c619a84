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

    // Loads Resources/Prefabs/Particles/<type>, places a copy at position (under the NGUI "Anchor" when isUI) and
    // destroys it after lifeTime seconds when autoDestroy is set.
    public GameObject Create(string type, Vector3 position, bool isUI, bool autoDestroy, float lifeTime)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/Particles/" + type);
        if (prefab == null)
        {
            Debug.LogWarning("ParticlesManager: no particles " + type);
            return null;
        }
        GameObject particles = (GameObject)Object.Instantiate(prefab);
        GameObject anchor = GameObject.Find("Anchor");
        if (isUI && anchor != null)
        {
            particles.transform.parent = anchor.transform;
        }
        particles.transform.position = position;
        particles.SetActive(true);
        if (autoDestroy)
        {
            Object.Destroy(particles, lifeTime > 0 ? lifeTime : 1f);
        }
        return particles;
    }
}
