using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// dotnet run --project example -- JOB [args]: plays one job of the game on the host's scene and
/// prints what came out as name: value lines. With no JOB it plays a short level.
/// </summary>
public static partial class Jobs
{
    static List<KeyValuePair<string, string>> output;

    public static int Main(string[] args)
    {
        string job = args.Length > 0 ? args[0] : "level";
        string[] rest = args.Length > 1 ? args[1..] : new string[0];
        foreach (var line in Run(job, rest))
            Console.WriteLine(line.Key + ": " + line.Value);
        return 0;
    }

    /// <summary>Runs a job and returns its lines in order.</summary>
    public static List<KeyValuePair<string, string>> Run(string job, params string[] args)
    {
        output = new List<KeyValuePair<string, string>>();
        var set = new HashSet<string>(args);
        var list = new List<string>(args);
        switch (job)
        {
            case "gameover": GameOver(set); break;
            case "win": Win(list); break;
            case "coinshop": CoinShop(list); break;
            case "energy": Energy(list); break;
            case "buyitem": BuyItem(list); break;
            case "chest": Chest(list); break;
            case "swap": Swap(list); break;
            case "break": Break(list); break;
            case "dwarf": Dwarf(list); break;
            case "butterfly": Butterfly(list); break;
            case "walls": Walls(list); break;
            case "hud": Hud(list); break;
            case "germs": GermsJob(list); break;
            case "filth": Filth(list); break;
            case "puddle": Puddle(list); break;
            case "teeth": Teeth(list); break;
            case "level": Level(list); break;
            default: throw new ArgumentException("unknown job " + job);
        }
        return output;
    }

    /// <summary>The last value printed under name.</summary>
    public static string Get(this List<KeyValuePair<string, string>> lines, string name)
    {
        return lines.FindLast(l => l.Key == name).Value;
    }

    static void Print(string name, object value)
    {
        output.Add(new KeyValuePair<string, string>(name, value is bool b ? (b ? "true" : "false") : "" + value));
    }

    static void Scene(string prefix)
    {
        Print(prefix + "scene", SceneManager.GetActiveScene().name);
        Print(prefix + "panel type", PlayerPrefs.GetInt("keyLevelPanelType", -1));
    }

    // gameover [native]: the game-over panel of a lost level, then its Close and Try again buttons.
    static void GameOver(HashSet<string> args)
    {
        Host.Level(2, Host.Board);
        SaNativeDlg.nativeAdReady = args.Contains("native");
        Host.Play();
        foreach (string button in new[] { "close", "try again" })
        {
            MgrGame.Instance.PopAddCounter();
            Engine.Step(0.02f);
            GameOverScene panel = Host.Find("Canvas/GameOverPanel(Clone)").GetComponent<GameOverScene>();
            Print("native layout", panel.NativeMiddlePanel.gameObject.activeSelf);
            Print("plain layout", panel.middlePanel.gameObject.activeSelf);
            if (button == "close")
                panel.ClosePanel();
            else
                panel.TryAgainPanel();
            Engine.Step(0.02f);
            Print(button + " panel open", Host.Find("Canvas/GameOverPanel(Clone)") != null);
            Scene(button + " ");
        }
    }
}
