// The BRARODEX library's example: an SRList, Children, Coroutines.Append and DoAfter, two services through
// SRServiceManager, and the BRARODEX.UI inspectors' buttons clicked through the editor stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRARODEX;
using BRARODEX.Service;
using BRARODEX.UI;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each PlayerLoop.Run(0.1f) call sits between a step that starts deferred work, such as a
/// coroutine or a service load, and the line that prints its outcome.
/// </summary>
public static class BrarodexExample
{
    public interface IClock { }

    public class Clock : SRDependencyServiceBase<IClock>, IClock
    {
        /// <summary>
        /// Power is shared by every Clock and is its only dependency; Run completes it midway to
        /// print Instance before and after.
        /// </summary>
        public static readonly WaitHandle Power = new WaitHandle();
        protected override IEnumerable<WaitHandle> GetDependencies() { yield return Power; }
    }

    /// <summary>
    /// Weather passes Impl for both type arguments.
    /// </summary>
    public class Weather : SRSceneServiceBase<Weather.Impl, Weather.Impl>
    {
        public class Impl : MonoBehaviour { }
    }

    private static IEnumerator Say(string text)
    {
        Console.WriteLine(text);
        yield return null;
    }

    public static void Run()
    {
        var list = new SRList<string> { "one", "two" };
        // The serialization callbacks are called directly, so the printed contents show what
        // survives a round trip.
        list.OnBeforeSerialize();
        list.OnAfterDeserialize();
        Console.WriteLine($"SRList after a serialization round: {string.Join(", ", list)}");

        var root = new GameObject("root");
        foreach (string name in new[] { "a", "b" }) new GameObject(name).transform.SetParent(root.transform);
        // The grandchild sits under "a", so the printed list shows whether Children reaches below
        // the first level.
        new GameObject("grandchild").transform.SetParent(root.transform.GetChild(0));
        Console.WriteLine($"Children of root: {string.Join(", ", root.transform.Children().Select(t => t.name))}");

        var runner = root.AddComponent<MonoBehaviour>();
        // The two routines print distinct lines, so the output shows the order in which Append
        // runs them.
        runner.StartCoroutine(Coroutines.Append(Say("Append: first routine"), Say("Append: second routine")));
        PlayerLoop.Run(0.1f);
        var handle = new WaitHandle();
        // The PlayerLoop.Run before handle.Complete() gives the routine a chance to run early; its
        // line should appear only after "completing the handle".
        runner.StartCoroutine(Coroutines.DoAfter(handle, Say("DoAfter: ran after the handle completed")));
        PlayerLoop.Run(0.1f);
        Console.WriteLine("DoAfter: completing the handle");
        handle.Complete();
        PlayerLoop.Run(0.1f);

        Clock clock = SRServiceManager.GetService<Clock>();
        PlayerLoop.Run(0.1f);
        // GetService is called twice to print whether the same instance comes back.
        Console.WriteLine($"Clock service: Instance set before its dependency: {Clock.Instance != null}; same service again: {SRServiceManager.GetService<Clock>() == clock}");
        Clock.Power.Complete();
        PlayerLoop.Run(0.1f);
        Console.WriteLine($"Clock service: Instance set after its dependency: {ReferenceEquals(Clock.Instance, clock)}");
        SRServiceManager.GetService<Weather>();
        PlayerLoop.Run(0.1f);
        Console.WriteLine($"Weather service: Instance is the loaded child '{Weather.Instance.name}' under '{Weather.Instance.transform.parent.name}'");

        var sheet = ScriptableObject.CreateInstance<StyleSheet>();
        // SetField writes private serialized fields, so the sheet and component hold what the
        // inspector would have set.
        PlayerLoop.SetField(sheet, "styles", new List<StyleSheet.Style> { new StyleSheet.Style { key = "title", color = new Color(1f, 0f, 0f) } });
        var styled = new GameObject("Title", typeof(Image), typeof(StyleComponent)).GetComponent<StyleComponent>();
        PlayerLoop.SetField(styled, "styleSheet", sheet);
        PlayerLoop.SetField(styled, "styleKey", "title");
        // With Manual mode, the colour printed next depends on the "Refresh now" click shown just
        // before it.
        styled.RefreshMode = StyleComponent.RefreshModes.Manual;
        Console.Write(InspectorWindow.Show("Refresh now", styled));
        Console.WriteLine($"Title colour: {styled.GetComponent<Image>().color}");
        Console.Write(InspectorWindow.Show("Recalculate", sheet));
        Console.Write(InspectorWindow.Show(null, new GameObject("Button", typeof(LongPressButton)).GetComponent<LongPressButton>()));
    }
}
