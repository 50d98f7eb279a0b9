/*
 * Loads the MainMenu scene or fires the Credits trigger on this object's own Animator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuController : MonoBehaviour
{
    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void LoadCredits()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Credits");
    }
}
