using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwiftAttack : MonoBehaviour
{
    public List<GameObject> SwiftAttacks = new List<GameObject>();
    public float waitTime; //time between animations;
    public int NumberOfAttacks; //how many animations occur;

    void Start()
    {
        StartCoroutine(Slash());
    }
    void Update()
    {
        
    }
    /// <summary>
    /// Entries are shown in list order, waitTime apart, and each one needs an Animation component.
    /// </summary>
    IEnumerator Slash()
    {
        //for each ability in list;
        for (int i=0;i<SwiftAttacks.Count;i++)
        {
            SwiftAttacks[i].SetActive(true); //display it;
            SwiftAttacks[i].GetComponent<Animation>().Play(); //animate it;
            yield return new WaitForSeconds(waitTime);
        }
    }
}
