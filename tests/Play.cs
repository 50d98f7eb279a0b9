using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player at the host: a fresh game at the main menu, driven by typed commands.
/// </summary>
public class Play
{
    public readonly Host host;
    public string screen;

    public Play()
    {
        Constants.Enemies = new List<string>();
        (Constants.ACTUALHP_MAGE, Constants.ACTUALHP_WARRIOR, Constants.ACTUALHP_PRIEST) = (80, 150, 90);
        (Constants.ABSORBED, Constants.FINALBATTLE, Constants.NEXT_EVENT) = (0, false, "Begin");
        Constants.PRIEST_SHIELD = false;
        Constants.SFXVolume = Constants.BGMVolume = 1;
        Buffer.combining = null;
        Buffer.Shifting = false;
        host = new Host();
        screen = host.Screen();
    }

    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            screen = host.Do(command);
        }
        return screen;
    }

    /// <summary>
    /// Plays frames until done holds; with defend, each hero whose menu is open defends.
    /// </summary>
    public void Until(Func<bool> done, bool defend = false)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 6000, "the game is stuck at:\n" + screen);
            Do(defend && screen.Contains("[Defend]") ? "click Defend" : "wait 0.02");
        }
    }

    public void Until(string shown, bool defend = false) => Until(() => screen.Contains(shown), defend);

    /// <summary>
    /// The first event's battle, against two miconids.
    /// </summary>
    public void BeginBattle() => Do("scene Begin", "click Heal the deer", "click Continue");

    public int[] HeroesHP => Fighters.Take(3).Select(f => f.HP).ToArray();

    public Battle Battle => GameObject.FindWithTag("GameController").GetComponent<Battle>();

    public List<Fighter> Fighters => Field<List<Fighter>>("fighters");

    public Fighter this[string name] => Fighters.First(f => f.returnName() == name);

    /// <summary>
    /// The fighter whose turn it is, none between rounds.
    /// </summary>
    public Fighter Turn => Field<List<Fighter>>("orderedFighters").ElementAtOrDefault(Constants.actualTurn);

    T Field<T>(string name) => (T)typeof(Battle).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Battle);

    /// <summary>
    /// Waits, with the others defending, until this hero's menu is open.
    /// </summary>
    public void MenuOf(string hero) => Until(() => screen.Contains("[Defend]") && Turn?.returnName() == hero, defend: true);
}
