// Each test starts the game afresh through the host's builders and plays it with the host's input.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest {
    static bool registered;
    protected readonly Player player = new Player();

    protected GameTest() {
        if (!registered) {
            Scenes.RegisterAll();
            registered = true;
        }
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        AppConfigs.levelNum = 1;
        GameConfigs configs = SingleTon<GameConfigs>.Instance;
        configs.clearFishData();
        configs.clearElissaData();
        configs.clearSwimData();
        configs.clearThomasData();
    }

    protected string Scene {
        get { return SceneManager.GetActiveScene().name; }
    }

    // Opens a scene the way the game reaches it, with the level the map would have set.
    protected void Open(string scene, int level = 1) {
        AppConfigs.levelNum = level;
        Engine.LoadScene(scene);
    }

    protected bool Logged(string text) {
        return Engine.Lines.Any(l => l.Contains(text));
    }

    // Plays until the scene opens (at most the given game time) and checks it did.
    protected void WaitFor(string scene, float seconds = 60) {
        for (float t = 0; t < seconds && Scene != scene; t += 0.5f) {
            player.Wait(0.5f);
        }
        Assert.Equal(scene, Scene);
    }

    protected string Look() {
        return player.Look();
    }
}
