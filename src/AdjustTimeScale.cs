using UnityEngine;
using TMPro;
using System;

//Time.timeScale used in a game
//this scrip is quite useful to controll game's delta time and flow speed;
public class AdjustTimeScale : MonoBehaviour
{
    /// <summary>
    /// This may be missing; the null checks let the script run without a label.
    /// </summary>
    TextMeshProUGUI textMesh; //text mesh, which show timeScale in a game by pressing on a certain key;

    void Start()
    {
       textMesh = GetComponent<TextMeshProUGUI>();    //getting text mesh component
    }

    void Update()
    {
        //Input.GetAxis("Mouse ScrollWheel") is positive if we spin wheel forward
        //and negative if we spin it back;
        if (Input.GetAxis("Mouse ScrollWheel") > 0) // forward
        {
            //if not at max
            if (Time.timeScale < 1f)
            {
                // Increasing is only allowed below 1, so starting from 1 the scale never rises.
                // Steps of 0.1 build up float error, which is why the label rounds to two places.
                Time.timeScale += .1f; //incress delta of time;
            }
            // The physics step scales with time, so steps per real second stay at 50. For example,
            // at a scale of 0.5 the step is 0.01.
            Time.fixedDeltaTime = 0.02f * Time.timeScale; //delta time is fps handler;
            if (textMesh != null) //if not null;
            {
                textMesh.text = ("Time Scale : " + Math.Round( Time.timeScale,2));

            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0) // backward
        {
            //if not at min
            if (Time.timeScale >= .2f)
            {
                Time.timeScale -= .1f; //decress timeScale;
            }
            Time.fixedDeltaTime = 0.02f * Time.timeScale; //delta time is fps handler;

            if (textMesh != null) //if not null;
            {
                textMesh.text = ("Time Scale : " + Math.Round(Time.timeScale, 2));

            }
        }
    }

    /// <summary>
    /// This restores the scale of 1 and its matching 0.02 step.
    /// </summary>
    void OnApplicationQuit()
    {
        //reseting everything
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }
}
