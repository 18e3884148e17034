// The engine's part: builds the scenes as the editor would and plays them frame by frame with a simulated
// mouse. Arguments: the clicks on each enemy, and "reset" to press the reset button at the end.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Three clicks is what the tests use to bring an enemy from 100 health to 0: 60, then 20, then the
// slider clamps the third hit to 0. int.Parse throws if the argument is not a number.
int clicks = args.Length > 0 ? int.Parse(args[0]) : 3;
// Register must run before any LoadScene call, because LoadScene only logs and returns for a name
// that is not in SceneManager.scenes.
Scenes.Register();
// LoadScene clears Engine.objects and the running coroutines before it builds the scene, so
// nothing from an earlier scene gets frames.
SceneManager.LoadScene("Menu");
ShowMenu();
Engine.Frame(0.1f, Scenes.crit.gameObject);
Console.WriteLine("Crit button plays " + Scenes.crit.crit.state);
// arenas[0] is set interactable when the menu is built, and the menu is handed only arenas 2 to 4
// to unlock.
var arena = Scenes.arenas.Last(b => b.interactable).gameObject;
Engine.Frame(0.1f, arena);
// Play(0.5f) runs RoundToInt(5.0) = 5 frames of 0.1 s.
Scenes.Play(0.5f);
Console.WriteLine($"{arena.GetComponent<BtnLoadsScene>().sceneString} loaded 0.5 s after its press");
// The arena's builder has set Scenes.game during one of the frames above.
var game = Scenes.game;
for (int i = 0; i < Scenes.enemies.Length; i++)
{
    var enemy = Scenes.enemies[i];
    for (int c = 0; c < clicks; c++)
    {
        // Frame clicks the object passed to it and does not look at this position. The position
        // only moves the sword, which the output then prints.
        Input.mousePosition = new Vector3(100 * i, 200, 0);
        Engine.Frame(0.1f, enemy.gameObject);
        Console.WriteLine($"Enemy {i + 1} clicked: health {enemy.healthBar.value}, {(enemy.poof.activeSelf ? "poof" : enemy.crit.state)}; " +
            $"sword at {Scenes.sword.gameObject.GetComponent<RectTransform>().position} plays {Scenes.sword.cursorMesh.state}");
    }
    // Half a second lets a dying enemy finish; the tests see it deactivated and counted 0.3 s
    // after its last hit.
    Scenes.Play(0.5f);
    Console.WriteLine($"Time {game.timeText.text}, enemies left {game.numOfEnemies}");
}
while (!game.finishPanel.activeSelf) Engine.Frame(0.1f);
// The first line of the save file holds the win count.
Console.WriteLine($"Time {game.timeText.text}: {(game.oneWin.activeSelf ? "you win" : "game over")}, saved wins {File.ReadAllLines(Scenes.SaveFile)[0]}");
// Reloading builds new menu objects, so Scenes.menu and Scenes.arenas point at them from here on.
SceneManager.LoadScene("Menu");
ShowMenu();
if (args.Contains("reset"))
{
    Engine.Frame(0.1f, Scenes.reset.gameObject);
    ShowMenu();
}

// One frame without a click runs Start on newly built behaviours before winsText is read.
static void ShowMenu()
{
    Engine.Frame(0.1f);
    Console.WriteLine(Scenes.menu.winsText.text + " Open arenas: " +
        string.Join(", ", Scenes.arenas.Where(b => b.interactable).Select(b => b.gameObject.GetComponent<BtnLoadsScene>().sceneString)));
}

/// <summary>
/// Builds each scene in code and keeps static references to the parts that the host and tests
/// inspect. Each load of a scene overwrites these references. References kept from an earlier load
/// point at objects that are no longer in Engine.objects.
/// </summary>
public static class Scenes
{
    public static CreateSaveDataFile menu;
    public static BtnAnims crit;
    public static Button reset;
    public static Button[] arenas;
    public static GameScript game;
    public static EnemyClick[] enemies;
    public static SwordCursor sword;
    public static string SaveFile => Application.persistentDataPath + @"\SaveData\" + "wins.txt";

    public static void Register()
    {
        SceneManager.scenes["Menu"] = Menu;
        for (int i = 1; i <= 4; i++)
        {
            // The for loop's i is one variable shared by every pass, so each lambda captures this
            // per-pass copy instead: Arena1 builds 2 enemies and Arena4 builds 5.
            int enemies = i + 1;
            SceneManager.scenes["Arena" + i] = () => Arena(enemies);
        }
    }

    public static void Play(float seconds)
    {
        // Turns seconds into 0.1 s frames: 0.5 gives 5 frames and 16 gives 160.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 10); i++) Engine.Frame(0.1f);
    }

    static GameObject Obj(bool active = true)
    {
        // Each new GameObject adds itself to Engine.objects.
        var o = new GameObject();
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Each component gets its own object, so a click on one part reaches no other part.
    /// </summary>
    static T Add<T>() where T : Component, new() => Obj().AddComponent<T>();

    public static void Menu()
    {
        menu = Add<CreateSaveDataFile>();
        menu.winsText = Add<Text>();
        arenas = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            arenas[i] = Add<Button>();
            arenas[i].interactable = i == 0;
            var load = arenas[i].gameObject.AddComponent<BtnLoadsScene>();
            load.sceneString = "Arena" + (i + 1);
            // Assigning with = means the button has exactly one handler.
            arenas[i].onClick = load.LoadScene;
        }
        menu.arenasToUnlock = arenas.Skip(1).ToArray();
        crit = Add<BtnAnims>();
        crit.crit = crit.gameObject.AddComponent<Animator>();
        // The Button sits on the same object as BtnAnims, so clicking crit.gameObject finds it.
        crit.gameObject.AddComponent<Button>().onClick = crit.DoTheCrit;
        reset = Add<Button>();
        reset.onClick = menu.ResetData;
    }

    public static void Arena(int enemyCount)
    {
        game = Add<GameScript>();
        game.timeText = Add<Text>();
        // The panels start inactive. Inactive objects get no Update and ignore clicks.
        game.finishPanel = Obj(false);
        game.oneWin = Obj(false);
        game.gameOver = Obj(false);
        game.numOfEnemies = enemyCount;
        enemies = new EnemyClick[enemyCount];
        for (int i = 0; i < enemyCount; i++)
        {
            var enemy = enemies[i] = Add<EnemyClick>();
            enemy.enemyMesh = Obj();
            enemy.blobShadow = Obj();
            enemy.poof = Obj(false);
            enemy.healthBarHolder = Obj(false);
            enemy.healthBar = Add<Slider>();
            // maxValue must be set first, because the value setter clamps to maxValue. With the
            // default of 1, setting 100 would store 1.
            enemy.healthBar.maxValue = 100;
            enemy.healthBar.value = 100;
            enemy.damageAmount = 40;
            enemy.crit = Add<Animator>();
            enemy.gameController = game;
        }
        game.enemies = enemies.Select(e => e.gameObject).ToArray();
        sword = Add<SwordCursor>();
        // The host and the tests read the sword's position through this RectTransform.
        sword.gameObject.AddComponent<RectTransform>();
        sword.cursorMesh = Add<Animator>();
    }
}
