/*
 * Drives whole battles through the Play harness, which takes commands such as "click Attack", "key
 * Space", "hold LeftShift" or "scene Map", returns the screen as text and finds fighters by name;
 * the facts then check health, turn order, spell effects and the way out of a fight. Health,
 * enemies and corruption live in static Constants fields that carry from scene to scene, so a fact
 * that needs other starting health sets them before BeginBattle or the scene load. Until waits on
 * screen text or a condition, so enemy turns can run between steps, and asserts that follow such
 * waits allow for that.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void SetUpOrdersTurnsBySpeedAndColoursHealth()
    {
        Play p = new Play();
        (Constants.ACTUALHP_MAGE, Constants.ACTUALHP_WARRIOR, Constants.ACTUALHP_PRIEST) = (41, 75, 9);
        p.BeginBattle();
        // The priest acts first and the miconids last, with miconid 2 ahead of miconid 1.
        Assert.Contains("turns list:\npriest\nwarrior\nmage\nmiconid 2\nmiconid 1\n", p.screen);
        Assert.Contains("41 / 80  RGBA(0, 1, 0, 1)", p.screen);
        Assert.Contains("75 / 150  RGBA(1, 1, 0, 1)", p.screen);
        Assert.Contains("9 / 90  RGBA(1, 0, 0, 1)", p.screen);
    }

    [Fact]
    public void AttackHitsTheChosenEnemy()
    {
        Play p = new Play();
        p.BeginBattle();
        p.Until("[Attack]");
        // Attack first asks for a target, offering both miconids as buttons.
        Assert.Contains("[miconid 1] [miconid 2]", p.Do("click Attack"));
        string screen = p.Do("click miconid 1");
        // Only the chosen miconid is checked here: it is left at 148.
        Assert.Equal(148, p["miconid 1"].HP);
        Assert.Contains("\nAttack\n", screen);
        Assert.Contains("sounds: Ability", screen);
        // The turn then passes on to the warrior.
        p.Until(() => p.Turn.returnName() == "warrior");
    }

    [Fact]
    public void DefendTakesLessFromEnemiesUntilTheHerosNextTurn()
    {
        Play p = new Play();
        p.BeginBattle();
        p.Until("[Defend]");
        p.Do("click Defend");
        Fighter priest = p["priest"];
        p["miconid 1"].attack(priest);
        // While defending, the priest loses only 2 of its 90 to the miconid's hit.
        Assert.Equal(88, priest.HP);

        // Once the priest's menu comes round again, the defence flag is cleared.
        p.MenuOf("priest");
        Assert.False(priest.isDefending);
    }

    [Fact]
    public void HasteSpeedsAHeroForTwoRounds()
    {
        Play p = new Play();
        p.BeginBattle();
        p.Until("[Magic]");
        // This spell asks for a hero as target, offering all three heroes.
        Assert.Contains("[mage] [warrior] [priest]", p.Do("click Magic"));
        p.Do("click mage");
        Fighter mage = p["mage"];
        // The hasted mage's speed reads 105, and mageHaste holds the spell until it runs out.
        Assert.Equal(105, mage.speed);
        Assert.True(Constants.mageHaste != null);

        p.Until("turns list:\nmage\n", defend: true);
        // After the mage has led the turn list, its speed falls back to 5 and mageHaste empties,
        // so haste had added 100.
        p.Until(() => mage.speed == 5, defend: true);
        Assert.True(Constants.mageHaste == null);
    }

    [Fact]
    public void ShieldTakesTheNextEnemyHit()
    {
        Play p = new Play();
        p.BeginBattle();
        p.Until("[Magic]");
        // Space steps the element choice; two presses land on Earth, and Magic then raises
        // PRIEST_SHIELD.
        Assert.Contains("element: Earth", p.Do("key Space", "key Space"));
        p.Do("click Magic");
        Assert.True(Constants.PRIEST_SHIELD);
        p.Until("Defending!");
        Assert.Contains("Defending!  RGBA(1, 0.75, 0, 1)", p.screen);

        p.Until(() => !Constants.PRIEST_SHIELD, defend: true);
        // Once the shield is used up, every hero is still at full health (80, 150, 90), so the hit
        // that spent it did no damage.
        Assert.Equal(new[] { 80, 150, 90 }, p.HeroesHP);
    }

    [Fact]
    public void HealingWaterRaisesAFallenHero()
    {
        Play p = new Play();
        Constants.ACTUALHP_MAGE = 0;
        p.BeginBattle();
        p.Until("[Magic]");
        // One Space press picks the element whose spell, aimed at the fallen mage, raises it from
        // 0 to 32.
        p.Do("key Space", "click Magic", "click mage");
        Fighter mage = p["mage"];
        Assert.Equal(32, mage.HP);

        p.Until("32  RGBA(0, 1, 0, 1)");
        Assert.False(mage.dead);
        // Reviving also turns the mage's sprite, the battler's first child, back to white.
        Assert.Equal(Color.white, mage.battler.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void DamageSpellsHitOneEnemyOrEvery()
    {
        Play p = new Play();
        p.BeginBattle();
        p.MenuOf("warrior");
        // The warrior's single-target spell takes miconid 1 to 123.
        p.Do("click Magic", "click miconid 1");
        Assert.Equal(123, p["miconid 1"].HP);

        p.MenuOf("mage");
        p["miconid 2"].defense = 100;
        // After two Space presses, the mage's spell needs no target and hits both: miconid 1 drops
        // from 123 to 111, while miconid 2, given defense 100, stays at 150.
        p.Do("key Space", "key Space", "click Magic");
        Assert.Equal(new[] { 111, 150 }, new[] { p["miconid 1"].HP, p["miconid 2"].HP });

        // A defense above the spell's damage blocks it; it does not heal. The miconids' turns
        // came between, and one may have healed itself.
        p.MenuOf("warrior");
        int before = p["miconid 2"].HP;
        p.Do("click Magic", "click miconid 2");
        Assert.Equal(before, p["miconid 2"].HP);
    }

    [Fact]
    public void SoothingMistHealsEveryLivingHero()
    {
        Play p = new Play();
        (Constants.ACTUALHP_MAGE, Constants.ACTUALHP_WARRIOR, Constants.ACTUALHP_PRIEST) = (70, 100, 0);
        p.BeginBattle();
        p.MenuOf("mage");
        p.Do("key Space", "click Magic");
        // Each living hero gains up to 20: the warrior goes from 100 to 120, the mage from 70
        // stops at its maximum of 80, and the fallen priest stays at 0.
        Assert.Equal(new[] { 80, 120, 0 }, p.HeroesHP);
    }

    [Fact]
    public void JointSpellsJoinTwoHeroesTurns()
    {
        Play p = new Play();
        p.BeginBattle();
        p.Until("[Magic]");
        // Holding LeftShift while the priest casts starts a combination instead of a spell, shown
        // as Combining with the priest's name.
        Assert.Contains("Combining:\npriest", p.Do("hold LeftShift", "click Magic"));

        p.MenuOf("warrior");
        p.Do("click Magic", "click miconid 1");
        // The warrior joining that combination takes miconid 1 to 105, lower than the 123 its lone
        // spell leaves, and clears Buffer.combining.
        Assert.Equal(105, p["miconid 1"].HP);
        Assert.Null(Buffer.combining);

        p.MenuOf("mage");
        p.Do("click Magic");
        p.MenuOf("priest");
        int[] before = p.HeroesHP;
        p.Do("click Magic", "release LeftShift");
        // The mage and priest combine into a heal of 40 for each hero, capped at its maximum; a
        // warrior at 130, for example, reaches 150, not 170.
        Assert.Equal(new[] { 80, 150, 90 }.Zip(before, (full, hp) => System.Math.Min(full, hp + 40)), p.HeroesHP);
        // The rain shows on the spawned spell; the prefab stays as it was.
        Assert.True(Engine.Objects.Last(o => o.name == "MnP(Clone)").transform.GetChild(0).gameObject.activeInHierarchy);
        Assert.False(p.Battle.spells[10].transform.GetChild(0).gameObject.activeInHierarchy);
        Assert.Null(Buffer.combining);
    }

    [Fact]
    public void SlimesAndSkeletonsEachHitOneHero()
    {
        Play p = new Play();
        p.Do("scene Map", "key E");
        // Key E on the map starts a fight against two slimes and two skeletons.
        Assert.Equal(new[] { "slime", "skeleton", "slime", "skeleton" }, Constants.Enemies);
        Assert.Contains("turns list:\npriest\nskeleton 2\nskeleton 1\nwarrior\nslime 2\nslime 1\nmage\n", p.screen);

        // The first skeleton hits for 30: less 10 for the mage, 15 for the warrior, 12 × 1.5 for the defending priest.
        p.Until("Bone strike", defend: true);
        Assert.Contains("skeletonHit", p.screen);
        // 320 is the heroes' full health, 80 + 150 + 90, so the drop in the sum is the one hit
        // taken.
        Assert.Contains(320 - p.HeroesHP.Sum(), new[] { 20, 15, 12 });

        p.Until("Mud splash", defend: true);
        Assert.Contains("MudMonsterSplat", p.screen);
    }

    [Theory]
    [InlineData("Begin", "Heal the deer", "Tree sweep|Wooden pole|Photosynthesis")]
    [InlineData("Event2", "Summon a wisp", "Shadowy strike")]
    [InlineData("Event3", "Purify the ground", "Arcane Missile|Arcane Explosion")]
    public void EnemiesActOnTheirTurns(string scene, string choice, string moves)
    {
        Play p = new Play();
        p.Do("scene " + scene, "click " + choice, "click Continue");
        // Waits until any of the scene's enemy moves, split on '|', shows up, then until a hero's
        // turn comes back.
        p.Until(() => moves.Split('|').Any(p.screen.Contains), defend: true);
        p.Until(() => p.Turn is Ally, defend: true);
    }

    [Fact]
    public void DarkMageHealsOnceWhenWeak()
    {
        Play p = new Play();
        p.Do("scene Event3", "click Purify the ground", "click Continue");
        Fighter boss = p["Dark Mage"];
        p.Until(() => p.Turn is Ally, defend: true);
        // The boss is lowered to 60 on a hero's turn; its Healing Aura then brings it to 91, 31
        // more, and after that it uses one of its other moves.
        boss.HP = 60;
        p.Until("Healing Aura", defend: true);
        Assert.Equal(91, boss.HP);
        p.Until(() => p.screen.Contains("Powerful sweep") || p.screen.Contains("Defense stance"), defend: true);
    }

    [Theory]
    [InlineData("Absorb", "You embraced the magic\nof 2 enemies", 2)]
    [InlineData("Purify", "You purified the magic\nof 2 enemies", 0)]
    public void WinLeadsToTheNextEventWithHealthCarried(string button, string text, int absorbed)
    {
        Play p = new Play();
        (Constants.ACTUALHP_MAGE, Constants.ACTUALHP_PRIEST) = (50, 0);
        p.BeginBattle();
        // Key H drops every enemy to 1, so the warrior's attack and the mage's spell each finish
        // one miconid.
        p.Do("key H");
        p.MenuOf("warrior");
        p.Do("click Attack", "click miconid 1");
        p.MenuOf("mage");
        p.Do("click Magic", "click miconid 2");

        p.Until("[" + button + "]");
        Assert.Contains(text, p.Do("click " + button));
        // Absorb adds both enemies to ABSORBED, while Purify leaves it at 0.
        Assert.Equal(absorbed, Constants.ABSORBED);
        p.Until("== Event2 ==");
        // A fallen hero leaves with 1.
        Assert.Equal(new[] { 50, 150, 1 }, new[] { Constants.ACTUALHP_MAGE, Constants.ACTUALHP_WARRIOR, Constants.ACTUALHP_PRIEST });
    }

    [Fact]
    public void LossShowsGameOverAndReturnsToTheMenu()
    {
        Play p = new Play();
        p.BeginBattle();
        p.Do("key G");
        // Key G leaves every hero at 1, so the enemies can finish them.
        p.Until("Game Over", defend: true);
        Assert.StartsWith("== MainMenu ==", p.Do("click Return to menu"));
    }

    [Fact]
    public void DebugKeysSetHealth()
    {
        Play p = new Play();
        p.BeginBattle();
        p.Do("key G");
        Assert.Equal(new[] { 1, 1, 1 }, p.HeroesHP);
        p.Do("key H");
        // Fighters lists the three heroes first, so the rest are the enemies.
        Assert.All(p.Fighters.Skip(3), f => Assert.Equal(1, f.HP));

        Fighter mage = p["mage"];
        mage.HP = 0;
        // checkDead marks the mage fallen; key F then restores every hero to full health and lifts
        // both dead and disabled.
        mage.checkDead();
        p.Do("key F");
        Assert.Equal(new[] { 80, 150, 90 }, p.HeroesHP);
        Assert.False(mage.dead || mage.disabled);
    }
}
