/*
 * Drives the cards page, its card widgets and the card-earning path through the GameTest harness.
 * The tests check which card positions are on screen, how the arrows and the two filter types page
 * through them, and when the long description opens. They also check that a card earned while
 * logged off reaches the server only at the next login. Each test registers its own user on the
 * test server first, because what the page shows and where an earned card goes both depend on who
 * is logged in.
 */
using System.Linq;
using LORDEREL;
using UnityEngine;
using Xunit;

public class CardsTests : GameTest
{
    /// <summary>
    /// Reads the position of each active card widget among Card1 to Card3, in slot order, so a page
    /// holding only two cards yields two numbers, such as 6 and 7 on the last page.
    /// </summary>
    private static int[] Shown() => Enumerable.Range(1, 3).Where(i => Active("Card" + i)).Select(i => Get<CardWidget>("Card" + i).Card.position).ToArray();

    /// <summary>Logs in a user who owns the card, and opens the cards page, which first shows all the cards.</summary>
    private CardsPage OpenAllCards(string nickname, int owned)
    {
        Register(nickname);
        // Gives the user the card at the given index before login, so once logged in the page
        // treats that card as owned.
        Server.Find(nickname).Cards.Add(owned);
        WebManager.SendLogin(null, null, false, nickname, "pw-" + nickname);
        Open("Extra", "Cards");
        // Lets the page build its widgets before they are read.
        Frames();
        return Get<CardsPage>("Cards");
    }

    [Fact]
    public void FiltersListTheirOwnCardsAndArrowsPage()
    {
        CardsPage page = OpenAllCards("ivy", 0);
        Assert.Equal(new[] { 0, 1, 2 }, Shown());
        // The owned card at position 0 shows its image while the next one is locked; carriage
        // returns are stripped so the expected line breaks match.
        Assert.Contains("Card1 [image 1x1, RGBA(1, 1, 1, 1)]\n      Title \"The Lord\"", Screen.Replace("\r", ""));
        Assert.Contains("Card2 [image locked, RGBA(1, 1, 1, 1)]\n      Description \"Carries the banner.\"", Screen.Replace("\r", ""));
        Assert.False(Active("LeftArrow"));
        // Two right clicks move from positions 0 to 2 onto the last page, 6 and 7, where the right
        // arrow hides just as the left one does on the first page.
        page.ClickRightArrow();
        page.ClickRightArrow();
        Frames();
        Assert.Equal(new[] { 6, 7 }, Shown());
        Assert.Contains("Description \"Shows the way.\"", Screen);
        Assert.False(Active("RightArrow"));
        page.ClickLeftArrow();
        Frames();
        Assert.Equal(new[] { 3, 4, 5 }, Shown());

        // The specific type starts again from position 0, and one right click leaves only position
        // 3, so that set holds four cards.
        page.SetSpecificType();
        Frames();
        Assert.Equal(new[] { 0, 1, 2 }, Shown());
        page.ClickRightArrow();
        Frames();
        Assert.Equal(new[] { 3 }, Shown());
        // Switching back to the general type shows positions 4 to 6, not its first page.
        page.SetGeneralType();
        Frames();
        Assert.Equal(new[] { 4, 5, 6 }, Shown());
    }

    [Fact]
    public void LongDescriptionOpensForAnOwnedCardAndCloses()
    {
        CardsPage page = OpenAllCards("jo", 1);

        // Card1 holds position 0, which this user does not own, so viewing it leaves the big
        // description hidden.
        Get<CardWidget>("Card1").ViewCard();
        Assert.False(Active("BigDescription"));
        Get<CardWidget>("Card2").ViewCard();
        Assert.Equal("The Squire carries the banner of the keep into every battle.", Get<TMPro.TMP_Text>("LongText").text);
        page.CloseDescription();
        Assert.False(Active("BigDescription"));
    }

    [Fact]
    public void EarnedCardIsKeptWhileLoggedOffSentAtTheNextLoginAndShown()
    {
        // The user is registered but not logged in, so an earned card cannot go to the server yet.
        Register("kim", false);
        // AddCardPee with 49 brings up the card HUD with an empty title, while 50 below names a
        // card.
        CardsSpecificManager.AddCardPee(49);
        Frames();
        Assert.Contains("TitleCard \"\"", Screen);

        CardsSpecificManager.AddCardPee(50);
        Frames();
        Assert.Contains("TitleCard \"The Well\"", Screen);
        // After a restart the server still has no card for the user, yet the earned card is sent
        // by the next login, which then reports card 2 on both server and client.
        Restart();
        Assert.Empty(Server.Find("kim").Cards);

        var page = Get<LoginSystemPage>("LoginPage");
        page.ID = "kim";
        page.Password = "pw-kim";
        page.SendLogin();
        Frames();
        Assert.Equal(new[] { 2 }, Server.Find("kim").Cards);
        Assert.Equal(new[] { 2 }, UserManager.CurrentCards);
    }
}
