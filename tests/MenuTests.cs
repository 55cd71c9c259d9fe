/*
 * Drives the pause menu, sound menu, settings panel and skill tooltips through commands, and reads
 * the open menus, pause flag, volumes and tooltip from the status text.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void HoveringANodeShowsItsTooltipAndPausingShowsTheNamedOne()
    {
        Assert.Contains("tooltip=\"<color=#00ff00>Moon Dash</color> / Dash through space", Run("hover MoonDash"));
        Assert.DoesNotContain("tooltip", Run("leave MoonDash"));
        // While paused, the tooltip shows the fixed text "ShowTooltip" rather than a skill's text.
        Assert.Contains("tooltip=\"ShowTooltip\"", Run("Escape"));
        Assert.DoesNotContain("tooltip", Run("Escape"));
    }

    [Fact]
    public void PauseStopsTimeAndTheSoundMenuTakesThePlaceOfThePlayersCanvas()
    {
        Vector3 position = Position;
        // D is held for twenty steps while paused, and with timeScale at zero the player must not
        // move.
        string status = Run("Escape", "D x20");
        Assert.Contains("paused=True menus=[Canvas,PauseMenu]", status);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(position, Position);

        Assert.Contains("menus=[PauseMenu,SoundMenu]", Run("click Sound"));
        Run("slide BackgroundVolume 0.25");
        // The status shows the background volume first and the player volume second.
        Assert.Contains("volume=0.25/0.50", Run("slide PlayerVolume 0.5"));
        Assert.Contains("menus=[Canvas,PauseMenu]", Run("click Back"));
        Assert.Contains("paused=False menus=[Canvas]", Run("click Resume"));
        Run("D x20");
        Assert.True(Position.x > position.x);
        // The Pause button and Escape both toggle the same paused state.
        Assert.Contains("paused=True", Run("click Pause"));
        Assert.Contains("paused=False", Run("Escape"));
    }

    [Fact]
    public void TheSettingsPanelOpensShowsItsSliderAndTheMutedIconAtZeroAndCloses()
    {
        Assert.Contains("menus=[Canvas,SettingsPanel]", Run("click OpenSettings"));
        // At zero the settings show the Muted icon, and above zero they show the Sound icon.
        Assert.Contains("settings=0 Muted", Run("slide Volume 0"));
        Assert.Contains("settings=0.4 Sound", Run("slide Volume 0.4"));
        Assert.DoesNotContain("settings", Run("click CloseSettings"));
    }
}
