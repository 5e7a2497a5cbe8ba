// Each test plays the example as a player does, typed commands in and printed lines out, in a home folder
// of its own, so that the player's saved high score is never touched.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts its own process, so static state never carries from one test into another.
/// </summary>
public class GameTests
{
    private const string Start = "click StartButton\n";
    private const string Day = "hit Quill\nhit Meat\nhit Clock\nhit Wine\nhit Cauldron\n";
    /// <summary>
    /// DropHit moves a drop clone to 1 unit along z from a witch placed at (100, 1, 0), and then
    /// hits a Drop.
    /// </summary>
    private const string DropHit = "move Drop(Clone) 100 1 1\nhit Drop\n"; // next to a witch at (100, 1, 0)

    /// <summary>
    /// Closing standard input makes ReadLine in the example return null, which ends its loop, so
    /// ReadToEnd returns once the game has finished.
    /// </summary>
    private static string[] Play(string input, string home = null)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        // PlayerPrefs keeps its file under the user profile folder, which .NET takes from HOME on
        // Unix. A fresh temporary folder per run starts with no saved score.
        start.Environment["HOME"] = home ?? Directory.CreateTempSubdirectory().FullName;
        using var game = Process.Start(start);
        game.StandardInput.Write(input);
        game.StandardInput.Close();
        var output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output.Split('\n');
    }

    /// <summary>
    /// Each expected line must equal some whole output line. Order and repeats are not checked.
    /// </summary>
    private static void Shows(string[] lines, params string[] expected)
    {
        foreach (var line in expected)
            Assert.Contains(line, lines);
    }

    /// <summary>
    /// This keeps the output order, so one show command gives one entry per matching prefix.
    /// </summary>
    private static string[] Starting(string[] lines, string prefix) => lines.Where(l => l.StartsWith(prefix)).ToArray();

    [Fact]
    public void StartButtonLoadsTheForest()
    {
        var lines = Play("show\n" + Start + "show\n");
        // Exactly one output line must equal this text.
        Assert.Single(lines, "Click registered!");
        Assert.Equal(new[] { "level: _Salem_Menu", "level: _Salem_Forest" }, Starting(lines, "level: "));
    }

    [Fact]
    public void HudStartsAsTheCanvasSetsItAndKeepsTheHighScore()
    {
        // Both runs share one home folder, so the high score saved by the first day is read back
        // by the second run.
        var home = Directory.CreateTempSubdirectory().FullName;
        Shows(Play(Start + "show\n" + Day, home), "QuillText: quill [empty]", "MeatText: meat [empty]", "ClockText: clock [empty]",
            "WineText: wine [empty]", "HealthText: Health: 3", "DaysText: Days: 0", "HighScoreText: High Score: 0");
        Shows(Play(Start + "show\n", home), "DaysText: Days: 0", "HighScoreText: High Score: 1");
    }

    [Fact]
    public void RainFallsInWavesThatShrinkAsTheWitchAdvances()
    {
        var lines = Play(Start + "move Witch 20 1 45\nshow\nframes 60\nmove Witch 20 1 200\nshow\nframes 60\nmove Drop(Clone) 5 -1 5\nshow\n");
        // "Drop: " is 6 characters long, so the count starts at index 6. Each of the three show
        // commands adds one entry.
        var drops = Starting(lines, "Drop: ").Select(l => int.Parse(l.Substring(6))).ToArray();
        Assert.Contains(drops[0], new[] { 17, 17 + 13 }); // 17 at z 0, then maybe a first wave at z 45
        Assert.True(drops[1] > drops[0] && (drops[1] - 17) % 13 == 0, "waves of 17 - 45 / 10 at z 45: " + drops[1]);
        Assert.Equal(drops[1] - 1, drops[2]); // none at z 200, and the one below bottomY is gone
    }

    [Fact]
    public void OnlyDropsNearTheWitchCanHitHer()
    {
        // The first hit finds nothing, because every drop clone keeps its collider off. The second
        // moves a clone beside the witch, and health goes from 3 to 2.
        var lines = Play(Start + "move Witch 100 1 0\nhit Drop\n" + DropHit + "show\n");
        Shows(lines, "nothing tagged Drop to hit", "HealthText: Health: 2");
    }

    [Fact]
    public void ItemsAreSpawnedAndMarkTheirLabelsFull()
    {
        var lines = Play(Start + "show\nhit Quill\nhit Meat\nhit Clock\nhit Wine\nshow\n");
        Shows(lines, "Quill: 4", "Meat: 4", "Clock: 4", "Wine: 4", "QuillText: QUILL [FULL]", "MeatText: MEAT [FULL]",
            "ClockText: CLOCK [FULL]", "WineText: WINE [FULL]", "Quill: 3", "Meat: 3", "Clock: 3", "Wine: 3");
    }

    [Fact]
    public void HealthBelowZeroBringsUpThePanel()
    {
        // Three hits take health from 3 to 0, and a fourth takes it to -1. The panel question must
        // be printed only once.
        var lines = Play(Start + "move Witch 100 1 0\n" + DropHit + DropHit + DropHit + "show\n" + DropHit + "show\n");
        Shows(lines, "HealthText: Health: 0", "HealthText: Health: -1");
        Assert.Equal(new[] { "QuestionText: You have lost all health!" }, Starting(lines, "QuestionText: "));
    }

    [Fact]
    public void MobCatchesUpCreepsAndCatchesTheWitch()
    {
        var lines = Play(Start + "move Witch 20 1 200\nshow Mob\nframes 499\nshow Mob\nhit Mob2\nshow\n");
        // Sibling index 1 is the Mob's root place: Witch 0, Mob 1, Cauldron 2, HUD 3, PauseCanvas
        // 4, MenuLoader 5, MainCamera 6, TopCamera 7 and so on. The prefabs were taken out of the
        // roots.
        Shows(lines, "Mob (20.0, 0.0, 190.0) active #1", "Mob (20.0, 0.0, 191.0) active #1", "QuestionText: The mob got to you!");
    }

    [Fact]
    public void CauldronWithAllItemsStartsTheNextDay()
    {
        var lines = Play(Start + Day + "show\n" + Day + Day + Day + "show\n");
        Shows(lines, "level: _Salem_Beach", "DaysText: Days: 1", "HealthText: Health: 4", "HighScoreText: High Score: 1", "Quill: 3",
            "mobSpeed = 0.5", "DSN = 20", "DaysText: Days: 4", "HighScoreText: High Score: 4", "Quill: 2");
        Assert.Equal("level: _Salem_Forest", Starting(lines, "level: ").Last());
    }

    [Fact]
    public void CauldronWithoutAllItemsBringsUpThePanel()
    {
        var lines = Play(Start + "hit Quill\nhit Cauldron\nshow\n");
        Shows(lines, "level: _Salem_Forest", "DaysText: Days: 0", "QuestionText: You did not collect all items! Your potion cannot be completed.");
    }

    [Fact]
    public void PanelYesRestartsInTheForestWithEveryStaticReset()
    {
        // The Mob2 hit brings up the panel, and Yes restarts from the Forest. The next Day must
        // then load the Beach again, with the first day's values.
        var lines = Play(Start + Day + "hit Mob2\nclick YesButton\nshow\n" + Day + "show\n");
        Shows(lines, "DaysText: Days: 0", "HealthText: Health: 3", "Quill: 4");
        Assert.Equal(2, lines.Count(l => l == "DSN = 17"));
        Assert.Equal(2, lines.Count(l => l == "mobSpeed = 0.1"));
        Assert.Equal(new[] { "level: _Salem_Forest", "level: _Salem_Beach" }, Starting(lines, "level: "));
    }

    [Fact]
    public void PanelNoQuits()
    {
        // No quits the game, so the loop ends before show can print a level.
        Assert.Empty(Starting(Play(Start + "hit Cauldron\nclick NoButton\nshow\n"), "level: "));
    }

    [Fact]
    public void FlyingWitchStartsOneUnitHigher()
    {
        Assert.Contains("Witch (20.0, 1.0, 0.0) active #0", Play(Start + "show Witch\n"));
    }

    [Fact]
    public void NextCameraShowsTheNextCameraOnly()
    {
        var lines = Play(Start + "show\nclick NextCameraButton\nshow\nshow MainCamera\nshow TopCamera\n");
        // Once the click has switched cameras, MainCamera is inactive and TopCamera is active.
        // They keep their root indexes, 6 and 7.
        Shows(lines, "CameraText: MainCamera", "CameraText: TopCamera", "MainCamera (20.0, 5.0, -10.0) inactive #6", "TopCamera (0.0, 0.0, 0.0) active #7");
    }

    [Fact]
    public void LevelResetReloadsTheLevel()
    {
        var lines = Play(Start + "hit Quill\nclick ResetButton\nshow\n");
        Shows(lines, "level: _Salem_Forest", "QuillText: quill [empty]", "Quill: 4");
    }

    [Fact]
    public void MenuLoaderInstantiatesTheMenu()
    {
        // Roots 0 to 13 are the Level objects, so the clone is appended as the fifteenth root,
        // index 14.
        Assert.Contains("MenuUI(Clone) (0.0, 0.0, 0.0) active #14", Play(Start + "show MenuUI(Clone)\n"));
    }

    [Fact]
    public void MenuButtonsLoadTheMenuAndOpenTheAddress()
    {
        var lines = Play(Start + "click URLButton\nclick MenuButton\nshow\n");
        Shows(lines, "OpenURL: https://example.com/", "level: _Salem_Menu");
    }

    [Fact]
    public void ClickPlacesTheTargetOffTheHitSurface()
    {
        // The click ray meets the Boulder at (20, 5, 15), so the target's z of 13.5 lies on the
        // camera's side of that surface.
        Assert.Contains("Target (20.0, 5.0, 13.5) active #12", Play(Start + "mouse 0 0\nshow Target\n"));
    }

    [Fact]
    public void PauseMenuIsBroughtToFront()
    {
        // MenuUI's children are PauseMenu, MenuButton and URLButton, in that order. Index 2 means
        // PauseMenu was moved to the last place.
        Assert.Contains("PauseMenu (0.0, 0.0, 0.0) active #2", Play(Start + "show PauseMenu\n"));
    }
}
