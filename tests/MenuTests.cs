/*
 * Checks the main and pause menus by typing commands into a fresh Play and reading the returned
 * screen text, along with the audio source volumes, time scale and exit flag those commands
 * change. Each test builds its own Play, whose constructor resets the static game state, so no
 * test sees another's settings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// First throws if no object has that name.
    /// </summary>
    static AudioSource Source(string name) => Engine.Objects.First(o => o.name == name).GetComponent<AudioSource>();

    [Fact]
    public void SpaceCreditsAndStart()
    {
        Play p = new Play();
        Assert.Contains("triggers: PressSpace", p.Do("key Space"));
        Assert.Contains("triggers: CreditsOn", p.Do("click Credits"));
        Assert.StartsWith("== Begin ==", p.Do("click Start"));
    }

    [Fact]
    public void VolumeSlidersReachTheSourcesAndAreKept()
    {
        Play p = new Play();
        p.Do("slide SFX 0.25", "slide BGM 0.5");
        Assert.Equal(0.25f, Source("Sound").volume);
        Assert.Equal(0.5f, Source("Music").volume);

        // A new menu starts its sliders from the stored volumes.
        Assert.Contains("volume: SFX 0.25, BGM 0.5", p.Do("click Start", "click Main Menu"));
        Assert.Equal(0.25f, Source("Sound").volume);
    }

    [Fact]
    public void WheelScalesTimeUntilExit()
    {
        Play p = new Play();
        Assert.Contains("Time Scale : 0.8", p.Do("scroll -1", "scroll -1"));
        // The physics step follows the time scale: 0.02 times 0.8 gives 0.016, compared to three
        // decimals.
        Assert.Equal(0.016f, Time.fixedDeltaTime, 3);
        Assert.Contains("Time Scale : 0.9", p.Do("scroll 1"));

        Assert.Equal("bye", p.Do("click Exit"));
        Assert.True(p.host.Done);
        // Leaving restores normal time.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseMenuShowsCreditsAndLeavesForTheMenu()
    {
        Play p = new Play();
        p.Do("click Start");
        Assert.Contains("triggers: Credits", p.Do("click Credits"));
        Assert.StartsWith("== MainMenu ==", p.Do("click Main Menu"));
    }
}
