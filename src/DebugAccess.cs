/*
 * Debug shortcut: pressing E starts a battle against slime, skeleton, slime, skeleton by refilling
 * Constants.Enemies and loading the Battle scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugAccess : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.E)){
            newBattle("slime&skeleton&slime&skeleton");
        }        
    }

    public void newBattle(string enemyString){
        List<string> enemyTypes = Functions.separateText(enemyString, '&');

        // More than four names leave Constants.Enemies unchanged and load nothing, in line with
        // the four enemy layouts in Battle.setPlacers.
        if(enemyTypes.Count > 4){
            return;
        }

        Constants.Enemies.Clear();

        foreach(string s in enemyTypes){
            Constants.Enemies.Add(s);
        }

        SceneManager.LoadScene("Battle");
    }
}
