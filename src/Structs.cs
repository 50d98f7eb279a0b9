/*
 * Groups per-type stat constants for fighters and enemies, a plain three-float coordinate value
 * type, and static fields that hold shared selection state.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// A struct, so assigning or passing a Coordinates copies all three components rather than sharing
/// them.
/// </summary>
public struct Coordinates
{
    public float x;
    public float y;
    public float z;

    public Coordinates(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

/// <summary>
/// Per-type speed, passed with damage and defence into each fighter's base constructor.
/// </summary>
public class Speed
{
    public const float MAGE = 5f;
    public const float WARRIOR = 8f;
    public const float PRIEST = 10f;
    public const float SLIME = 7f;
    public const float SKELETON = 9f;
    public const float ENT = 4f;
    public const float SPIRIT = 11f;
    public const float FINALBOSS = 12f;

}

/// <summary>
/// Per-type attack damage, passed as the third base-constructor argument by ent and spirit; ent,
/// for example, passes 20.
/// </summary>
public class Damage
{
    public const int MAGE = 20;
    public const int WARRIOR = 35;
    public const int PRIEST = 27;
    public const int SLIME = 15;
    public const int SKELETON = 30;
    public const int ENT = 20;
    public const int SPIRIT = 35;
    public const int FINALBOSS = 45;

}

/// <summary>
/// Per-type defence, passed as the fourth base-constructor argument by ent and spirit.
/// </summary>
public class Defense 
{
    public const int MAGE = 10;
    public const int WARRIOR = 15;
    public const int PRIEST = 12;
    public const int SLIME = 10;
    public const int SKELETON = 15;
    public const int ENT = 25;
    public const int SPIRIT = 10;
    public const int FINALBOSS = 20;

}




/// <summary>
/// Every member is static, so one shared value exists for the whole program, and any code can read
/// or replace it without holding an instance.
/// </summary>
public class Buffer
{
    static public Fighter selectedFighter;

    static public MagicAbility selectedAbility;

    static public bool Shifting;

    static public Ally combining;
}
