/*
 * Steps through the story scenes with the Play harness. For each choice it checks the values
 * carried in Constants: hero health, ABSORBED, NEXT_EVENT and the enemies of the next battle. It
 * also checks the ending picked by ABSORBED and how the map's tiles and buttons open events and
 * fights.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventTests
{
    [Fact]
    public void ChoicesChangeHealthAndCorruptionAndOpenTheirBattles()
    {
        Play p = new Play();
        Constants.ACTUALHP_MAGE = 50;
        Assert.Contains("gather some wood", p.Do("scene Begin", "click Hunt it for dinner"));
        // Hunting the deer gives the mage 8, taking it from 50 to 58, and adds 1 to ABSORBED.
        Assert.Equal(new[] { 58, 150, 90, 1 }, new[] { Constants.ACTUALHP_MAGE, Constants.ACTUALHP_WARRIOR, Constants.ACTUALHP_PRIEST, Constants.ABSORBED });
        p.Do("click Continue");
        // Continue sets the next fight to two ents.
        Assert.Equal(new[] { "ent", "ent" }, Constants.Enemies);

        // Each hero loses a tenth of its health, rounded.
        p.Do("scene Event2", "click Turn back");
        // 58 loses 5.8, rounded to 6, giving 52; 150 and 90 lose 15 and 9.
        Assert.Equal(new[] { 52, 135, 81 }, new[] { Constants.ACTUALHP_MAGE, Constants.ACTUALHP_WARRIOR, Constants.ACTUALHP_PRIEST });
        p.Do("click Continue");
        Assert.Equal(new[] { "spirit" }, Constants.Enemies);

        p.Do("scene Event3", "click Absorb the magic");
        // Absorbing the magic adds 3, taking ABSORBED from 1 to 4.
        Assert.Equal(4, Constants.ABSORBED);
        Assert.Equal("TBC", Constants.NEXT_EVENT);
        Assert.Contains("battle3", p.Do("click Continue"));
        Assert.Equal(new[] { "FinalBoss" }, Constants.Enemies);
    }

    [Fact]
    public void EndingFollowsCorruption()
    {
        Play p = new Play();
        Constants.ABSORBED = 6;
        Assert.Contains("Nexus starts claiming them", p.Do("scene TBC", "click Approach the Nexus"));
        Constants.ABSORBED = 5;
        // An ABSORBED of 6 gives the corrupted ending and 5 the purified one, so the line falls
        // between them.
        Assert.Contains("you purified the Nexus", p.Do("scene TBC", "click Approach the Nexus"));
        Assert.StartsWith("== MainMenu ==", p.Do("click Continue"));
    }

    [Fact]
    public void MapTilesOpenAnEventOrAFight()
    {
        Play p = new Play();
        Image[] tiles;
        for (int tries = 0; ; tries++)
        {
            // The map is rebuilt, up to 30 times, until its four coloured tiles include both red
            // and blue.
            Assert.True(tries < 30, "no map with both kinds of tile");
            p.Do("scene Map");
            tiles = Engine.Objects.Where(o => o.name.StartsWith("Tile")).Select(o => o.GetComponent<Image>()).ToArray();
            Assert.Equal(4, tiles.Count(t => t.color.Equals(Color.red) || t.color.Equals(Color.blue)));
            if (tiles.Any(t => t.color.Equals(Color.red)) && tiles.Any(t => t.color.Equals(Color.blue)))
            {
                break;
            }
        }

        // The copy of the event screen answers through its own controller.
        p.Do("click " + tiles.First(t => t.color.Equals(Color.blue)).gameObject.name);
        Assert.Contains("Roeche takes out his sword", p.Do("click End its suffering"));
        Assert.Contains("[Continue]", p.screen);

        // A red tile opens a battle against a single slime.
        Assert.StartsWith("== Battle ==", p.Do("click " + tiles.First(t => t.color.Equals(Color.red)).gameObject.name));
        Assert.Equal(new[] { "slime" }, Constants.Enemies);
    }

    [Fact]
    public void MapOpensAnEventOnTop()
    {
        Play p = new Play();
        string screen = p.Do("scene Map", "click Enter the forest");
        // The event loads on top of the map, so both scene names show and the tiles stay.
        Assert.StartsWith("== Map + Begin ==", screen);
        Assert.Contains("[Heal the deer]", screen);
        Assert.Contains("[Tile 1", screen);
    }
}
