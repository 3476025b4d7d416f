/*
 * Tests for the BRARODEX helpers: a serializable list, transform child enumeration, coroutine
 * sequencing and gating, lazily created services, and the style inspector's buttons. Each test
 * drives frames by hand through PlayerLoop.Run, so coroutines and service setup advance only when
 * the test asks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRARODEX;
using BRARODEX.Service;
using BRARODEX.UI;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BrarodexTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a reset loop; because
    /// the tests share this static state, the assembly attribute runs them one at a time.
    /// </summary>
    public BrarodexTests() => PlayerLoop.Reset();

    [Fact]
    public void SRListKeepsItemsAcrossSerializationAndChangesOutsidePlayMode()
    {
        var list = new SRList<int> { 1, 2 };
        // A serialize then deserialize round trip must leave the items unchanged.
        list.OnBeforeSerialize();
        list.OnAfterDeserialize();
        Assert.Equal(new[] { 1, 2 }, list.ToArray());

        try
        {
            // Edits are made outside play mode; the finally block restores play mode so later
            // tests are unaffected.
            Application.isPlaying = false;
            list.Add(3);
            list[0] = 4;
            Assert.Equal(new[] { 4, 2, 3 }, list.ToArray());
        }
        finally
        {
            Application.isPlaying = true;
        }
    }

    [Fact]
    public void ChildrenAndAllChildrenYieldDirectChildrenOnly()
    {
        var root = new GameObject("root");
        var a = new GameObject("a");
        var b = new GameObject("b");
        a.transform.SetParent(root.transform);
        b.transform.SetParent(root.transform);
        // The grandchild hangs under "a", so both assertions confirm that neither method descends
        // past direct children.
        new GameObject("grandchild").transform.SetParent(a.transform);

        Assert.Equal(new[] { "a", "b" }, root.transform.Children().Select(t => t.name));
        Assert.Equal(new[] { "a", "b" }, root.transform.AllChildren().Select(t => t.name));
    }

    [Fact]
    public void AppendRunsEachRoutineToTheEndInOrder()
    {
        var log = new List<string>();
        IEnumerator Routine(string name)
        {
            log.Add(name + " start");
            // Yielding splits each routine across a frame, so the log order shows "b" starts only
            // after "a" has finished.
            yield return null;
            log.Add(name + " end");
        }

        var runner = new GameObject("runner").AddComponent<MonoBehaviour>();
        runner.StartCoroutine(Coroutines.Append(Routine("a"), Routine("b")));
        PlayerLoop.Run(0.1f);

        Assert.Equal(new[] { "a start", "a end", "b start", "b end" }, log);
    }

    [Fact]
    public void DoAfterWaitsOnItsHandle()
    {
        var handle = new WaitHandle();
        bool ran = false;
        IEnumerator Routine()
        {
            ran = true;
            yield break;
        }

        new GameObject("runner").AddComponent<MonoBehaviour>().StartCoroutine(Coroutines.DoAfter(handle, Routine()));
        // With the handle still pending, 0.1 s of frames must not start the routine.
        PlayerLoop.Run(0.1f);
        Assert.False(ran);
        handle.Complete();
        // After Complete, 0.02 s of frames is enough for the routine to run.
        PlayerLoop.Run(0.02f);
        Assert.True(ran);
    }

    [Fact]
    public void ServicesAreSetUpOnceTheirDependenciesAreReady()
    {
        // The example's services: Clock waits on its Power handle, Weather loads its implementation as a child.
        var clock = SRServiceManager.GetService<BrarodexExample.Clock>();
        // Repeated requests return the same instance.
        Assert.Same(clock, SRServiceManager.GetService<BrarodexExample.Clock>());
        PlayerLoop.Run(0.1f);
        // Instance stays null until the Power handle completes, even after frames have run.
        Assert.Null(BrarodexExample.Clock.Instance);
        BrarodexExample.Clock.Power.Complete();
        PlayerLoop.Run(0.02f);
        Assert.Same(clock, BrarodexExample.Clock.Instance);
        Object.Destroy(clock.gameObject);
        // Destroying the object clears Instance.
        Assert.Null(BrarodexExample.Clock.Instance);

        SRServiceManager.GetService<BrarodexExample.Weather>();
        PlayerLoop.Run(0.02f);
        Assert.Equal("SRServices", BrarodexExample.Weather.Instance.transform.parent.name);
        Assert.NotSame(SRServiceManager.GetService<BrarodexExample.Weather>(), BrarodexExample.Weather.Instance);
    }

    [Fact]
    public void StyleInspectorsButtonsRefreshAndRecalculate()
    {
        var sheet = ScriptableObject.CreateInstance<StyleSheet>();
        var style = new StyleSheet.Style { key = "title", color = new Color(1f, 0f, 0f) };
        var styles = new List<StyleSheet.Style> { style };
        // SetField writes the private fields by name, and the test keeps the list so it can add to
        // it later.
        PlayerLoop.SetField(sheet, "styles", styles);
        StyleComponent Styled()
        {
            var component = new GameObject("styled", typeof(Image)).AddComponent<StyleComponent>();
            PlayerLoop.SetField(component, "styleSheet", sheet);
            PlayerLoop.SetField(component, "styleKey", "title");
            component.RefreshMode = StyleComponent.RefreshModes.Manual;
            return component;
        }

        StyleComponent a = Styled(), b = Styled();
        // In Manual mode the button is active, and one click restyles both selected components.
        Assert.Contains("[Refresh now]\n  clicked", InspectorWindow.Show("Refresh now", a, b));
        Assert.All(new[] { a, b }, c => Assert.Equal(style.color, c.GetComponent<Image>().color));
        a.RefreshMode = b.RefreshMode = StyleComponent.RefreshModes.AsNeeded;
        // Under AsNeeded the same button is greyed out.
        Assert.Contains("[Refresh now] (greyed)", InspectorWindow.Show("Refresh now", a, b));

        var added = new StyleSheet.Style { key = "body" };
        styles.Add(added);
        // A style added straight to the list is not found until Recalculate is clicked.
        Assert.Null(sheet.GetStyle("body"));
        Assert.Contains("clicked [Recalculate]", InspectorWindow.Show("Recalculate", sheet));
        Assert.Same(added, sheet.GetStyle("body"));
    }
}
