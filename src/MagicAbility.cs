/// <summary>
/// One spell as Menu.doMagic and SubMenu.executeMagic read it. panelText is its caption; damage
/// is round(caster damage × baseDMG) less the target's defense × baseDEF, or × extraDEF while it
/// defends, and never below 0. A heal restores round(caster damage × baseDMG).
/// </summary>
public class MagicAbility
{
    public bool area;
    public bool heal;
    public bool toEnemies;
    public string panelText;
    public float baseDMG;
    public float baseDEF;
    public float extraDEF;

    public MagicAbility(bool area_, bool heal_, bool toEnemies_, string panelText_, float baseDMG_, float baseDEF_, float extraDEF_)
    {
        area = area_;
        heal = heal_;
        toEnemies = toEnemies_;
        panelText = panelText_;
        baseDMG = baseDMG_;
        baseDEF = baseDEF_;
        extraDEF = extraDEF_;
    }
}

/// <summary>
/// The spells by caster and element (M mage, W warrior, P priest; F fire, W water, E earth), and
/// the joint spells of two heroes.
/// </summary>
public class MAGIC
{
    static public MagicAbility MF = new MagicAbility(false, false, true, "Fireball", 1.6f, 1, 1.5f);
    static public MagicAbility MW = new MagicAbility(true, true, false, "Soothing Mist", 1, 0, 0);
    static public MagicAbility ME = new MagicAbility(true, false, true, "Earthquake", 1.2f, 0.5f, 0.8f);

    static public MagicAbility WF = new MagicAbility(false, false, true, "Blazing Slash", 1.5f, 1, 1.5f);
    static public MagicAbility WW = new MagicAbility(false, false, true, "Tidal Slash", 1.3f, 0.7f, 1.1f);
    static public MagicAbility WE = new MagicAbility(false, false, true, "Rock Slash", 1.4f, 0.8f, 1.2f);

    // Haste on one hero, known by its panel text.
    static public MagicAbility PF = new MagicAbility(false, false, false, "Protective Fire", 0, 0, 0);
    // Heals one hero, and raises a fallen one.
    static public MagicAbility PW = new MagicAbility(false, true, false, "Healing Water", 1.2f, 0, 0);
    // The shield on every hero, known by its panel text.
    static public MagicAbility PE = new MagicAbility(true, false, false, "Stone Shield", 0, 0, 0);

    static public MagicAbility MnW = new MagicAbility(true, false, true, "Meteor", 1.8f, 1, 1.5f);
    static public MagicAbility MnP = new MagicAbility(true, true, false, "Healing Rain", 1.5f, 0, 0);
    static public MagicAbility WnP = new MagicAbility(false, false, true, "Holy Strike", 2, 1, 1.5f);
}
