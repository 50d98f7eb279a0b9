using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State that outlives a scene: the next battle's enemies, the heroes' health and the corruption
/// counter carried between events and battles, and the settings.
/// </summary>
public class Constants
{
    static public List<string> Enemies = new List<string>();

    // Full health, the caps that SceneController.eventHeal uses.
    static public int ACTUALHP_MAGE = 80;
    static public int ACTUALHP_WARRIOR = 150;
    static public int ACTUALHP_PRIEST = 90;

    static public int ABSORBED = 0;
    static public bool FINALBATTLE = false;
    static public string NEXT_EVENT = "Begin";

    static public bool PRIEST_SHIELD = false;
    static public int actualTurn = 0;

    static public GameObject mageHaste;
    static public GameObject warriorHaste;
    static public GameObject priestHaste;

    static public float SFXVolume = 1;
    static public float BGMVolume = 1;
}

/// <summary>
/// Battle layout: heroes on the left, enemies on the right; the turns list sits at x = -12.
/// </summary>
public class Coords
{
    static public Coordinates[] allyCoords = { new Coordinates(-6, 3, 0), new Coordinates(-7, 0, 0), new Coordinates(-6, -3, 0) };

    static public Coordinates EnemyCoords1 = new Coordinates(5, 0, 0);
    static public Coordinates[] EnemyCoords2 = { new Coordinates(5, 2, 0), new Coordinates(5, -2, 0) };
    static public Coordinates[] EnemyCoords3 = { new Coordinates(4, 3, 0), new Coordinates(6, 0, 0), new Coordinates(4, -3, 0) };
    static public Coordinates[] EnemyCoords4 = { new Coordinates(4, 4, 0), new Coordinates(6, 1.5f, 0), new Coordinates(4, -1.5f, 0), new Coordinates(6, -4, 0) };

    static public Coordinates menu = new Coordinates(-3, -4, 0);
    static public Coordinates panel = new Coordinates(0, 4, 0);
}
