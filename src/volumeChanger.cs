using UnityEngine;
using UnityEngine.UI;

//used in menu to change volume settings;
//manege to float values;
public class volumeChanger : MonoBehaviour
{
    public Slider SFXslider; //theses are object in a menu;
    public Slider BGMslider;
    public float SFXvolume; //referens to slider1.value; (value is [0.00,1.00])
    public float BGMvolume; //referens to slider2.value;


    /// <summary>
    /// Stored values are pushed into the sliders first; otherwise the first Update would copy the
    /// sliders' defaults into Constants.
    /// </summary>
    void Start()
    {
        SFXvolume = Constants.SFXVolume; //getting initial values;
        BGMvolume = Constants.BGMVolume;
        //setting up initial values;
        SFXslider.value = SFXvolume;
        BGMslider.value = BGMvolume;
    }

    /// <summary>
    /// Slider values in the range 0 to 1 are written to Constants every frame, and volumeManager
    /// applies them.
    /// </summary>
    void Update()
    {
        //getting not initial values;
        SFXvolume = SFXslider.value;
        BGMvolume = BGMslider.value;
        //setting values we use in a game;
        Constants.SFXVolume = SFXvolume;
        Constants.BGMVolume = BGMvolume;
    }
}
