using System;
using System.IO;
using System.Linq;
using Backend;
using LORDEREL;
using Pearl;
using UnityEngine;

/// <summary>
/// Each test runs the game as the example starts it: the scene, a fresh player folder and a stand-in server on loopback.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer Server = new GameServer();

    protected GameTest()
    {
        Application.companyName = "LORDERELTests-" + Guid.NewGuid().ToString("N");
        LocalizationManager.Language = SystemLanguage.English;
        Restart();
    }

    /// <summary>A new start of the game, keeping the player's folder and the server.</summary>
    protected void Restart()
    {
        PlayerLoop.Reset();
        GameScene.Build(Server.Address);
        Frames();
    }

    protected static void Frames(float seconds = 0.2f) => PlayerLoop.Run(seconds);

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Active(string name) => GameObject.Find(name);

    protected static string Screen => Program.Screen();

    /// <summary>Leaves the login page for the menu if it is open, then follows the labels.</summary>
    protected static void Open(params string[] labels)
    {
        if (Active("LoginPage")) Get<LoginSystemPage>("LoginPage").Exit();
        foreach (string label in labels)
        {
            GameManager.CheckTransitionsAfterChangeLabel(label, true);
            Frames();
        }
    }

    /// <summary>Registers the user through the login page, then logs in by nickname.</summary>
    protected static void Register(string nickname, bool logIn = true)
    {
        var page = Get<LoginSystemPage>("LoginPage");
        page.OpenRegisterUI();
        page.Nickname = nickname;
        page.Email = nickname + "@example.com";
        page.Password = "pw-" + nickname;
        page.SendRegister();
        Frames();
        Get<Pearl.UI.QuestionChoiseUIManager>("QuestionarieUI").Yes();
        if (!logIn) return;
        page.ID = nickname;
        page.SendLogin();
        Frames();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Server.Dispose();
        string folder = Path.GetDirectoryName(Application.persistentDataPath);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}
