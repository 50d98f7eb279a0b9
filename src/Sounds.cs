/*
 * Holds the game's audio clips as public fields, grouped into button sounds, battle and menu
 * music, and effects, for other scripts to read. It has no methods, so nothing here plays, loads
 * or checks any clip.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{

    //buttons
    public AudioClip menuClick;
    public AudioClip select;
    public AudioClip Ability;

    //battle music
    public AudioClip battle1;
    public AudioClip battle2;
    public AudioClip battle3;
    public AudioClip battle4;

    /// <summary>
    /// Kept apart from the numbered battle tracks, so boss and menu music are picked by field name.
    /// </summary>
    public AudioClip boss;
    public AudioClip menuHorror;

    //sfx
    public AudioClip attackmaybe;
    public AudioClip attackmaybe2;
    public AudioClip Absorb;
    public AudioClip bossMaybe;
    public AudioClip bossMaybe2;
    public AudioClip electric;
    public AudioClip elementchange;
    public AudioClip elementchangecut;
    public AudioClip explosion;
    public AudioClip fireMatches;
    public AudioClip healMaybe;
    public AudioClip ice;
    public AudioClip ice2;
    public AudioClip fire;
    public AudioClip maybeUseful;
    public AudioClip MudMonsterHiss;
    public AudioClip MudMonsterSplat;
    public AudioClip purifymaybe;
    public AudioClip rockImpact;
    public AudioClip skeletonHit;
    public AudioClip EntAttackRoot;
    public AudioClip EntRoar;
    public AudioClip whoosh;
    public AudioClip whoosh2;
    public AudioClip wizardLaugh;
    public AudioClip wizardLaugh2;
    public AudioClip wizardLaugh3;
    public AudioClip wizardLaugh4;
    public AudioClip wizardLaugh5;
    public AudioClip ghost;
}
