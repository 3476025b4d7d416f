/*
 * Checks rules of the Pearl helpers the game relies on: parsing key-value answer strings and
 * lists, localized text lookup with fallback, removal of event actions, and the layered focus
 * store. The tests use only static helpers and EventSystem state, and the focus test clears the
 * saved focus at the end.
 */
using System.Collections.Generic;
using Pearl;
using Pearl.Events;
using Pearl.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PearlRulesTests : GameTest
{
    [Fact]
    public void AnswerStringsSplitAtTheFirstEqualSignAndDropEmptyEntries()
    {
        // Only the first equal sign splits a pair, so a value keeps any later equal signs. An
        // empty string gives null rather than an empty dictionary, and a trailing separator adds
        // no empty entry.
        Dictionary<string, ContainerString> answer = "name=A;image=iVBO==;position=3".GetDictionaryString("=", ";");
        Assert.Equal("iVBO==", answer["image"].value);
        Assert.Equal("3", answer["position"].value);
        Assert.Null("".GetDictionaryString("=", ";"));
        Assert.Equal(new[] { "1", "4" }, "1;4;".GetListString(';'));
    }

    [Fact]
    public void TextsFollowTheLanguageAndMissingKeysFallBack()
    {
        LocalizationManager.Language = SystemLanguage.Spanish;
        Assert.Equal("Invitado", TextManager.GetStringLocalize("LORDEREL", "guest", true));
        LocalizationManager.Language = SystemLanguage.English;
        Assert.Equal("Guest", TextManager.GetStringLocalize("LORDEREL", "guest", true));
        // A missing key returns the key itself when the last argument is true, and an empty string
        // when it is false.
        Assert.Equal("nothing", TextManager.GetStringLocalize("LORDEREL", "nothing", true));
        Assert.Equal("", TextManager.GetStringLocalize("LORDEREL", "nothing", false));
    }

    [Fact]
    public void RemovedActionsAreNotCalled()
    {
        int calls = 0;
        UnityEngine.Events.UnityAction<int> action = value => calls += value;
        PearlEventsManager.AddAction("count", action);
        PearlEventsManager.CallEvent("count", PearlEventType.Normal, 2);
        // The call with no argument leaves the count unchanged, and after removal a call with 5
        // adds nothing, so the total stays 2.
        PearlEventsManager.CallEvent("count");
        PearlEventsManager.RemoveAction("count", action);
        PearlEventsManager.CallEvent("count", PearlEventType.Normal, 5);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void FocusLayersRestoreTheFocusSavedBelow()
    {
        GameObject first = new GameObject("first"), second = new GameObject("second");
        // The focus saved on the lower layer comes back after going down a layer, even though
        // another focus was saved above it; Clear empties what was saved, so restoring then
        // selects nothing.
        FocusManager.SetFocus(first);
        FocusManager.PreserveCurrentFocus();
        FocusManager.UpLayer();
        FocusManager.SetFocus(second);
        FocusManager.PreserveCurrentFocus();
        FocusManager.DownLayer();
        FocusManager.RestoreFocusSaved();
        Assert.Same(first, EventSystem.current.currentSelectedGameObject);
        FocusManager.Clear();
        FocusManager.RestoreFocusSaved();
        Assert.Null(EventSystem.current.currentSelectedGameObject);
    }
}
