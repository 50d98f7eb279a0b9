using UnityEngine;

/// <summary>
/// Looks up the shader property and starts the child particle system once on startup.
/// </summary>
public class SpawnEffect1 : MonoBehaviour
{

    public float spawnEffectTime = 2;
    public float pause = 1;

    public AnimationCurve fadeIn;
    private ParticleSystem ps;

    private Renderer _renderer;
    private int shaderProperty;
    // Use this for initialization
    void Start()
    {
        //start our particle effect from scratch
        shaderProperty = Shader.PropertyToID("_cutoff");
        _renderer = GetComponent<Renderer>();
        // Throws if no child ParticleSystem exists, so the prefab needs one.
        ps = GetComponentInChildren<ParticleSystem>();
        ps.Play();
    }
}
