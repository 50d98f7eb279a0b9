/*
 * On start, plays the spell's clip through the battle's AudioFX source; on destruction, ends the
 * turn and pops each affected fighter's damage text in textColor.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellDestroy : MonoBehaviour
{
    public float aliveTime = 5;
    public Menu ScriptMenu;
    public List<Fighter> affected = new List<Fighter>();
    public List<string> damages = new List<string>();
    public Color textColor;
    public AudioClip sound;


    // Start is called before the first frame update
    void Start()
    {
        if (ScriptMenu != null)
        {
            ScriptMenu.BattleScripts.AudioFX.clip = sound;
            ScriptMenu.BattleScripts.AudioFX.Play();
        }

    }


    private void OnDestroy()
    {

        if (ScriptMenu != null)
        {
            ScriptMenu.endTurn();
        }

        // damages is read at the same index, so it needs at least as many entries as affected.
        for(int i=0; i<affected.Count; i++)
        {
            affected[i].popText(damages[i], textColor);
        }
    }
}
