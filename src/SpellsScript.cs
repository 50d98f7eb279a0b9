using UnityEngine;

/// <summary>
/// Lets an animation end a spell by removing its object.
/// </summary>
public class SpellsScript : MonoBehaviour
{

    public Menu MenuScript;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void EndParticle()
    {
        // The one second delay lets the effect finish before the object and its OnDestroy handlers
        // run.
        Destroy(this.gameObject, 1);
    }
}
