/*
 * Drives the title screen: Space fires the PressSpace animator trigger, and public methods load
 * the Begin scene, fire CreditsOn or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuControllerScript : MonoBehaviour
{
    public Animator MenuAnimator;
    void Start()
    {

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MenuAnimator.SetTrigger("PressSpace");
        }
    }
    public void StartGame()
    {
        SceneManager.LoadScene("Begin");
    }
    public void CreditsStart()
    {
        MenuAnimator.SetTrigger("CreditsOn");
    }
    public void ExitGame()
    {
        Application.Quit();
    }
}
