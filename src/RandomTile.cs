/*
 * Turns each listed tile into either a red combat tile or a blue event tile when the scene starts.
 * Combat tiles pass an '&'-separated enemy list to Create_Combat, which stores the names in
 * Constants.Enemies and loads the Battle scene. Event tiles instantiate the EventScreen prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RandomTile : MonoBehaviour
{
    public GameObject EventScreen;
    public List<GameObject> Tiles = new List<GameObject>();
    public List<string> CombatEnemies = new List<string>();

    void Start()
    {
        for (int i = 0; i < Tiles.Count; i++)
        {
            // The integer overload of Random.Range excludes its upper bound, so this returns 1 or
            // 2 with even odds.
            switch (Random.Range(1, 3))
            {
                case 1:
                    Tiles[i].GetComponent<Image>().color = Color.red;
                    Tiles[i].GetComponent<Button>().onClick.AddListener(() => Create_Combat("slime"));
                    break;
                case 2:
                    Tiles[i].GetComponent<Image>().color = Color.blue;
                    Tiles[i].GetComponent<Button>().onClick.AddListener(() => Create_Event());
                    break;
                default:
                    i--;
                    break;
            }
        }
    }

    public void Create_Combat(string enemyString)
    {
        // A list of more than four names is ignored and the scene stays. Otherwise
        // Constants.Enemies is cleared before it is filled, so "slime" yields a battle against one
        // slime.
        List<string> enemies = Functions.separateText(enemyString, '&');

        if (enemies.Count <= 4)
        {
            Constants.Enemies.Clear();
            foreach (string enemy in enemies)
            {
                Constants.Enemies.Add(enemy);
            }

            SceneManager.LoadScene("Battle");
        }
        else
        {
            return;
        }
    }

    public void Create_Event()
    {
        GameObject.Instantiate(EventScreen);
    }
}
