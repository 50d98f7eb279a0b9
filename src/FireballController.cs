using UnityEngine;

public class FireballController : MonoBehaviour
{
    public GameObject FireExplosion; //used to create explosion;
    public GameObject Fire;

    void Start()
    {
        
    }
    void Update()
    {
        
    }
    /// <summary>
    /// The explosion takes the fireball's position, the prefab's own rotation and the same parent,
    /// and then the fireball is removed.
    /// </summary>
    public void Explosion()
    {   GameObject inst = Instantiate(FireExplosion, gameObject.transform.position, FireExplosion.transform.rotation); //create object;
        inst.transform.parent = gameObject.transform.parent; //handling parents;
        Destroy(gameObject); //destroying object;
    }
}
