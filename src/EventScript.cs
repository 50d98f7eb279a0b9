/*
 * Holds editor-assigned references to the title and event text, two images and an action object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class EventScript : MonoBehaviour
{
    public TMP_Text Title;
    public TMP_Text Event;

    public Image Image;

    public Image Background;

    public GameObject Action;
}
