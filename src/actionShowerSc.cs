using TMPro;
using UnityEngine;

//action shower is a small object used to show, which action was performed==
public class actionShowerSc : MonoBehaviour
{
    public TextMeshProUGUI text; //action shower text;
    float timer; //timer to destroy object after some time;
    void Start()
    {
        transform.position = (Functions.coords2d(Coords.panel)); //move to a panel position;
        timer = 0;
    }
    void Update()
    {
        // Time.deltaTime follows Time.timeScale, so at a scale of 0.5 the caption stays for two
        // real seconds.
        timer += Time.deltaTime; //in order to destroy object after timer reaches a value 1;
        if (timer >= 1)
        {
            Destroy(gameObject); //self destroy;
        }
    }
}
