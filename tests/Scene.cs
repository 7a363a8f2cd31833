using System.Linq;
using Host;
using Tool.Utils.Time.GameClock2;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene as the host builds it, driven by the host's own commands.
/// </summary>
public abstract class Scene : Fresh
{
    protected static GameData Data => GameData.Instance;

    protected static void Launch()
    {
        Program.BuildScene(false);
        RunUntil(() => GameClock.ServerDataSuccess.Value);
        Frame.Run(2);
    }

    /// <summary>A second start of the game on the same device.</summary>
    protected static void Relaunch()
    {
        string save = Application.persistentDataPath;
        ResetStatics();
        Application.persistentDataPath = save;
        Launch();
    }

    /// <summary>Each command, then a tenth of a second.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
            Frame.Run(0.1f);
        }
    }

    /// <summary>A new player through the guide, to the first question.</summary>
    protected static void Guide()
    {
        Launch();
        Do("wait 1.3", "tap NewGuide1UI/btnClose", "tap MainUI/btnRight", "tap SettlementUI/btnNext", "wait 1");
    }

    protected static void Answer(bool right)
    {
        bool leftIsRight = Text("MainUI/btnLeft/Text") == GameManager.instance.ShowProblem1.Value.right;
        Do("tap MainUI/" + (leftIsRight == right ? "btnLeft" : "btnRight"), "tap SettlementUI/btnNext", "wait 1");
    }

    protected static Transform Find(string path) => Program.Find(path);
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    protected static string Text(string path) => Get<Text>(path).text;
    protected static bool Active(string path) => Find(path)?.gameObject.activeInHierarchy == true;
    protected static string SpriteOf(string path) => Get<Image>(path).sprite?.name;
}
