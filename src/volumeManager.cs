using UnityEngine;

//volumeManager handle volume on a specific audio source;
public class volumeManager: MonoBehaviour{
    /// <summary>
    /// When true this follows Constants.SFXVolume; when false it follows Constants.BGMVolume.
    /// </summary>
    public bool SFX;
    private float volume;
    public AudioSource source; //we use it to set a volume;
    void Start()
    {
        if (SFX) //is we want to control sfx;
        {
            volume = Constants.SFXVolume;
        }
        else
        {
            volume = Constants.BGMVolume; //otherwise tracks;
        }
    }
    void Update()
    {
        // The value is re-read every frame so slider changes reach playing sources at once.
        if (SFX) //every frame update volume;
        {
            volume = Constants.SFXVolume;
        }
        else
        {
            volume = Constants.BGMVolume;
        }
        source.volume = volume; //change object's source value;
    }
}
