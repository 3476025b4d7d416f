using System.Linq;
using LORDEREL;
using Pearl;
using Pearl.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : GameTest
{
    [Fact]
    public void RegisterThenLogInByTheTypedId()
    {
        Register("bob", false);
        Assert.Equal("bob@example.com", Server.Find("bob").Email);
        Assert.True(Active("Login"));

        var page = Get<LoginSystemPage>("LoginPage");
        page.ID = "bob@example.com";
        page.SendLogin();
        Frames();

        Assert.True(UserManager.IsLogged);
        Assert.Equal("bob", UserManager.Nickname);
        Assert.Contains("UserText \"Player: bob (No Patreon)\"", Screen);
    }

    [Fact]
    public void SavedLoginAtStartLogsInAgain()
    {
        Register("cleo");
        Restart();
        Assert.True(UserManager.IsLogged);
        Assert.Equal("cleo@example.com", UserManager.Email);
        Assert.True(Active("Menu"));
    }

    [Fact]
    public void WrongPasswordAndTakenNicknameAreRefused()
    {
        Register("dan", false);
        var page = Get<LoginSystemPage>("LoginPage");
        page.ID = "dan";
        page.Password = "wrong";
        page.SendLogin();
        Frames();
        Assert.False(UserManager.IsLogged);
        Assert.Contains("Wrong nickname, email or password", Screen);
        Get<QuestionChoiseUIManager>("QuestionarieUI").Yes();

        page.Nickname = "dan";
        page.Email = "other@example.com";
        page.SendRegister();
        Frames();
        Assert.Contains("The nickname or the email is taken", Screen);
        Assert.Equal("dan@example.com", Server.Find("dan").Email);
    }

    [Fact]
    public void LostPasswordClosesOnSuccessAndStaysOnAnUnknownEmail()
    {
        Register("eva", false);
        var page = Get<LoginSystemPage>("LoginPage");
        page.OpenLostPasswordUI();
        page.Email = "nobody@example.com";
        page.SendLostPassword();
        Frames();
        Assert.True(Active("LostPassword"));
        Assert.Contains("There is no account with this email", Screen);

        page.Email = "eva@example.com";
        page.SendLostPassword();
        Frames();
        Assert.False(Active("LostPassword"));
        Assert.False(Active("LoginFilter"));
    }

    [Fact]
    public void LogOffThroughTheChoiceDialogClearsTheUserAndDeleteTheAccount()
    {
        Register("finn");
        Server.SetMember("finn");
        Server.Find("finn").Cards.Add(2);
        WebManager.SendLogin(null, null, false, "finn", "pw-finn");
        Open("Extra", "Account");
        var page = Get<LoginSystemPage>("AccountPage");
        Assert.True(Active("ButtonsOnline"));

        page.LogoffPress();
        Get<QuestionChoiseUIManager>("ChoiseUI").No();
        Frames();
        Assert.True(UserManager.IsLogged);
        page.LogoffPress();
        Get<QuestionChoiseUIManager>("ChoiseUI").Yes();
        Frames();
        Assert.False(UserManager.IsLogged);
        Assert.False(UserManager.IsPatreonMember);
        Assert.True(Active("ButtonsOffline"));
        CardsSpecificManager.AddCardPee(70);
        Frames();
        Assert.Contains("TitleCard \"The Well\"", Screen);

        WebManager.SendLogin(null, null, false, "finn", "pw-finn");
        Frames();
        page.DeletePress();
        Get<QuestionChoiseUIManager>("ChoiseUI").Yes();
        Frames();
        Assert.Null(Server.Find("finn"));
        Assert.False(UserManager.IsLogged);
    }

    [Fact]
    public void PatreonCodeButtonFollowsTheLoginAndASentCodeIsRefused()
    {
        Register("gus", false);
        Open("Extra", "Patreon");
        Assert.False(Get<Selectable>("PatreonCodeButton").interactable);
        WebManager.SendLogin(null, null, false, "gus", "pw-gus");
        Frames();
        Assert.True(Get<Selectable>("PatreonCodeButton").interactable);

        var page = Get<PatreonPage>("Patreon");
        page.OpenPatreonCodeUI();
        page.PatreonCode = "CODE";
        page.SendPatrenCode();
        Frames();
        Assert.Contains("The code was refused", Screen);
        Assert.False(UserManager.IsPatreonMember);
        page.BackPatreonCodeUI();
        Assert.False(Active("PatreonCodeUI"));

        Server.SetMember("gus");
        WebManager.SendLogin(null, null, false, "gus", "pw-gus");
        Frames();
        Assert.True(UserManager.IsPatreonMember);
        Assert.False(Active("PatreonCodeButton"));
    }

    [Fact]
    public void UnreachableServerRaisesInternetReachabilityAndLogsOut()
    {
        Register("hal");
        PlayerLoop.SetField(Get<SpecificGameManager>("GameManager"), "serverAddress", "http://127.0.0.1:9/");
        WebManager.GetTotalCards(null);
        Frames();
        Assert.False(UserManager.IsLogged);
        Assert.Contains("Player: Guest (No Patreon)", Screen);
    }
}
