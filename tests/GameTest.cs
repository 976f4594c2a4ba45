using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scene as the start does, in a fresh copy of data/, and plays the host's part.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;
    protected readonly CanvasManager cm;
    protected readonly GameManager gm;
    protected readonly Player pl;
    protected readonly RotateCard rc;

    protected GameTest()
    {
        Host.Reset();
        UnityEngine.Random.InitState(7);
        string source = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../data"));
        dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            if (file.EndsWith("Bybin.txt")) continue;
            string target = Path.Combine(dataPath, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Application.dataPath = dataPath;
        GameObject canvas = MainScene.Build();
        cm = canvas.GetComponent<CanvasManager>();
        gm = canvas.GetComponent<GameManager>();
        pl = canvas.GetComponent<Player>();
        rc = canvas.GetComponent<RotateCard>();
        Host.Frame();
    }

    public void Dispose() => Directory.Delete(dataPath, true);

    protected static void Wait(float seconds) => Host.Run(seconds);

    /// <summary>The i-th active component of a type, in creation order, as the start's call finds it.</summary>
    protected static T Get<T>(int i = 0) where T : MonoBehaviour =>
        Host.Behaviours.OfType<T>().Where(b => b.gameObject.activeInHierarchy).ElementAt(i);

    protected static T[] All<T>() where T : MonoBehaviour =>
        Host.Behaviours.OfType<T>().Where(b => b.gameObject.activeInHierarchy).ToArray();

    protected static void NoErrors() => Assert.Empty(Host.Errors);

    /// <summary>New game with the first character, on the main menu.</summary>
    protected void NewGame()
    {
        Wait(2);
        cm.ButtonUp(0);
        pl.Start_state(1);
        Wait(1);
    }

    /// <summary>From a new game, opens the stage list and starts stage 1 on the given difficulty.</summary>
    protected void StartStage(int stage = 0, int dis = 0)
    {
        cm.UsualDown(true);
        Wait(1);
        Get<Fuben_Button>(stage).Btndown();
        Get<FubenManage>().Ts_goto(dis);
        Get<FubenManage>().Fb_chosse(true);
        Wait(4);
    }

    /// <summary>Drags a hand card to the mouse position and lets it go, then runs the frame in which it takes effect.</summary>
    protected void PlayCard(Mycard card, float mouseY = 0)
    {
        Input.mousePosition = new Vector3(0, mouseY, 0);
        card.buttondown();
        Host.Frame();
        card.buttonup();
        Host.Frame();
        Host.Frame();
    }

    protected Mycard HandCard(int id) => rc.item.Select(c => c.GetComponent<Mycard>()).First(m => m.cardID == id);
}
