/*
 * Runs each scenario on the same scene builders and Engine.Frame that the host uses, and checks
 * the results through the objects in Scenes and the save file. The constructor gives every test an
 * empty save folder and registers the scenes. Load can seed the save file, loads a scene, and
 * plays one frame so that each Start runs. The tests cover the win count on the menu, reset and
 * arena unlocks, the delayed arena load, enemy damage and death, the round timer's outcome, and
 * the sword cursor.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is one per process, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates a new instance for each test, so the constructor runs before every test.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Application.persistentDataPath reads this variable on each access, so every later path
        // lands in the new folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        // Registering again only overwrites dictionary entries, so repeating it for each test
        // cannot fail on a duplicate key.
        Scenes.Register();
    }

    static void Load(string scene, string saved = null)
    {
        // The file is written before the scene loads so that the menu's Start can read it.
        if (saved != null) File.WriteAllText(Scenes.SaveFile, saved);
        SceneManager.LoadScene(scene);
        Engine.Frame(0.1f);
    }

    static void Click(EnemyClick enemy, int times = 1)
    {
        // Each click gets its own 0.1 s frame.
        for (int i = 0; i < times; i++) Engine.Frame(0.1f, enemy.gameObject);
    }

    [Fact]
    public void MenuCreatesSaveFileAndShowsWins()
    {
        Load("Menu");
        Assert.Equal(new[] { "0" }, File.ReadAllLines(Scenes.SaveFile));
        Assert.Equal("Select arena! You won 0 games.", Scenes.menu.winsText.text);
        Assert.All(Scenes.menu.arenasToUnlock, b => Assert.False(b.interactable));
    }

    [Fact]
    public void ResetZeroesCountKeepsLaterLinesAndLocksArenas()
    {
        // 15 wins, plus a second line that the reset must keep.
        Load("Menu", "15\nlater\n");
        var log = new StringWriter();
        // Debug.Log writes to Console, so the reset message ends up in log.
        Console.SetOut(log);
        Engine.Frame(0.1f, Scenes.reset.gameObject);
        Assert.Equal(new[] { "0", "later" }, File.ReadAllLines(Scenes.SaveFile));
        Assert.Equal("Select arena! You won 0 games.", Scenes.menu.winsText.text);
        Assert.All(Scenes.menu.arenasToUnlock, b => Assert.False(b.interactable));
        Assert.Contains("All data has been reset", log.ToString());
    }

    [Fact]
    public void CritButtonPlaysItsAnimation()
    {
        Load("Menu");
        Engine.Frame(0.1f, Scenes.crit.gameObject);
        Assert.Equal("Base Layer.buttoncrit_go", Scenes.crit.crit.state);
    }

    [Fact]
    public void ArenaButtonLoadsItsSceneHalfASecondLater()
    {
        Load("Menu");
        // Clearing game lets the assertions tell whether Arena1 has been built yet.
        Scenes.game = null;
        Engine.Frame(0.1f, Scenes.arenas[0].gameObject);
        // Four frames bring the time to 0.4 s after the press, which is short of the 0.5 s the
        // load waits for.
        Scenes.Play(0.4f);
        Assert.Null(Scenes.game);
        Scenes.Play(0.1f);
        // Arena1 has 2 enemies.
        Assert.Equal(2, Scenes.game.numOfEnemies);
    }

    [Fact]
    public void EnemyClicksLowerHealthThenKill()
    {
        Load("Arena1");
        var enemy = Scenes.enemies[0];
        Click(enemy);
        Assert.True(enemy.healthBarHolder.activeSelf);
        // 100 − 40 = 60.
        Assert.Equal(60, enemy.healthBar.value);
        Assert.Equal("Base Layer.attackcrit_go", enemy.crit.state);
        Scenes.Play(0.5f);
        Assert.False(enemy.healthBarHolder.activeSelf);
        // 60 → 20 → 0, and the slider clamps the last value to 0.
        Click(enemy, 2);
        Assert.False(enemy.enemyMesh.activeSelf || enemy.blobShadow.activeSelf);
        Assert.True(enemy.poof.activeSelf);
        // The count holds while the poof shows, then drops after 0.3 s.
        Assert.Equal(2, Scenes.game.numOfEnemies);
        Scenes.Play(0.3f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(1, Scenes.game.numOfEnemies);
    }

    [Fact]
    public void TimerEndsAWonRoundAndSavesOneWin()
    {
        Load("Arena1", "0");
        // The round timer starts at 15.
        Assert.Equal("15", Scenes.game.timeText.text);
        foreach (var enemy in Scenes.enemies) Click(enemy, 3);
        // 160 frames run the timer down to 0.
        Scenes.Play(16);
        Assert.Equal("0", Scenes.game.timeText.text);
        Assert.True(Scenes.game.finishPanel.activeSelf && Scenes.game.oneWin.activeSelf);
        Assert.All(Scenes.game.enemies, e => Assert.False(e.activeSelf));
        Assert.Equal("1", File.ReadAllLines(Scenes.SaveFile)[0]);
    }

    [Fact]
    public void SwordCursorFollowsMouseAndSwingsOnClick()
    {
        // Cursor.visible is static, and an earlier test may have left it false.
        Cursor.visible = true;
        Load("Arena1");
        Assert.False(Cursor.visible);
        Input.mousePosition = new Vector3(5, 6, 0);
        Engine.Frame(0.1f);
        Assert.Equal(Input.mousePosition, Scenes.sword.gameObject.GetComponent<RectTransform>().position);
        Assert.Null(Scenes.sword.cursorMesh.state);
        Click(Scenes.enemies[0]);
        Assert.Equal("Base Layer.sword_swing", Scenes.sword.cursorMesh.state);
    }

    [Theory]
    [InlineData(4, 0)]
    [InlineData(5, 1)]
    [InlineData(10, 2)]
    [InlineData(15, 3)]
    public void ArenasUnlockAtFiveTenAndFifteenWins(int wins, int unlocked)
    {
        Load("Menu", wins + "\n");
        Assert.Equal($"Select arena! You won {wins} games.", Scenes.menu.winsText.text);
        // For 10 wins, unlocked is 2, so the expected sequence is true, true, false.
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i < unlocked), Scenes.menu.arenasToUnlock.Select(b => b.interactable));
    }

    [Fact]
    public void RoundLostWithAnEnemyAliveShowsGameOverAndSavesNothing()
    {
        Load("Arena1", "7\n");
        // Without any clicks, both enemies are still alive when the time runs out.
        Scenes.Play(16);
        Assert.True(Scenes.game.gameOver.activeSelf);
        Assert.False(Scenes.game.oneWin.activeSelf);
        Assert.Equal("7", File.ReadAllLines(Scenes.SaveFile)[0]);
    }

    [Fact]
    public void ClickDamageDoesNotDependOnFrameLength()
    {
        Load("Arena1");
        // A 0.02 s frame still deals the full 40, and the next 0.5 s frame deals 40 again: 60 →
        // 20.
        Engine.Frame(0.02f, Scenes.enemies[0].gameObject);
        Assert.Equal(60, Scenes.enemies[0].healthBar.value);
        Engine.Frame(0.5f, Scenes.enemies[0].gameObject);
        Assert.Equal(20, Scenes.enemies[0].healthBar.value);
    }

    [Fact]
    public void DyingEnemyClickedAgainCountsOnce()
    {
        Load("Arena1");
        // The fourth click lands on an enemy that is already dying.
        Click(Scenes.enemies[0], 4);
        Scenes.Play(0.5f);
        // The count falls from 2 to 1 only once.
        Assert.Equal(1, Scenes.game.numOfEnemies);
    }
}
