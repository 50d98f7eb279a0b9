using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle scene's fighter prefabs. Child 0 of each carries its SpriteRenderer.
/// </summary>
public class FighterList : MonoBehaviour
{
    public List<GameObject> fighters = new List<GameObject>();

    public GameObject find(string name)
    {
        return fighters.Find(fighter => fighter.name == name);
    }
}
