/*
 * Tests fighter rules by calling Fighter methods directly on the fighters of the first event's
 * battle, then reading HP, flags, sprite colours and the screen text; the text splitter is tested
 * on its own.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// The battler's first child holds the sprite that death darkens or hides.
    /// </summary>
    static SpriteRenderer Sprite(Fighter f) => f.battler.transform.GetChild(0).GetComponent<SpriteRenderer>();

    [Fact]
    public void HitIsDamageLessDefenceNeverBelowZero()
    {
        Play p = new Play();
        p.BeginBattle();
        Fighter warrior = p["warrior"], ent = p["miconid 1"];
        warrior.attack(ent);
        Assert.Equal(140, ent.HP);

        // While defending, defence counts 1.5 times, rounded: 35 less 38 deals nothing.
        ent.isDefending = true;
        warrior.attack(ent);
        Assert.Equal(140, ent.HP);
        // Defending with defence 10 counts as 15, so 35 less 15 takes 20, and 140 becomes 120.
        ent.defense = 10;
        warrior.attack(ent);
        Assert.Equal(120, ent.HP);
    }

    [Fact]
    public void CheckDeadKillsAtZeroAndRaisesAHealedFighter()
    {
        Play p = new Play();
        p.BeginBattle();
        Fighter ent = p["miconid 1"], mage = p["mage"];
        ent.HP = 0;
        ent.checkDead();
        Assert.True(ent.dead && ent.disabled);
        // A dead enemy's sprite stays, darkened; a dead hero's is hidden.
        Assert.True(Sprite(ent).color.a == 1 && Sprite(ent).color.r < 1);

        // HP below zero counts as dead too.
        mage.HP = -5;
        mage.checkDead();
        Assert.True(mage.dead && Sprite(mage).color.a == 0);
        // Raising HP and checking again revives the hero.
        mage.HP = 10;
        mage.checkDead();
        Assert.False(mage.dead || mage.disabled);
        Assert.Equal(Color.white, Sprite(mage).color);
    }

    [Fact]
    public void FallenHeroPassesItsTurnAtOnce()
    {
        Play p = new Play();
        // Set before the battle is built, so the priest starts it fallen.
        Constants.ACTUALHP_PRIEST = 0;
        p.BeginBattle();
        Assert.Contains("turns list:\n\nwarrior\n", p.screen);
        // A fallen hero is shown greyed out at zero HP.
        Assert.Contains("0 / 90  RGBA(0.5, 0.5, 0.5, 1)", p.screen);
        p.Until("[Defend]");
        Assert.Equal("warrior", p.Turn.returnName());
    }

    [Fact]
    public void SeparateTextSplitsAtEachSeparator()
    {
        Assert.Equal(new[] { "slime", "skeleton" }, Functions.separateText("slime&skeleton", '&'));
        Assert.Equal(new[] { "spirit" }, Functions.separateText("spirit", '&'));
    }
}
