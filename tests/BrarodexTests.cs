using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRARODEX;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BrarodexTests
{
    public BrarodexTests() => PlayerLoop.Reset();

    [Fact]
    public void SRListKeepsItemsAcrossSerializationAndReloadsOutsidePlayMode()
    {
        var list = new SRList<int> { 1, 2 };
        list.OnBeforeSerialize();
        list.OnAfterDeserialize();
        Assert.Equal(new[] { 1, 2 }, list.ToArray());

        try
        {
            Application.isPlaying = false;
            list.Add(3);
            Assert.Equal(new[] { 1, 2 }, list.ToArray());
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
            yield return null;
            log.Add(name + " end");
        }

        var runner = new GameObject("runner").AddComponent<MonoBehaviour>();
        runner.StartCoroutine(Coroutines.Append(Routine("a"), Routine("b")));
        PlayerLoop.Run(0.1f);

        Assert.Equal(new[] { "a start", "a end", "b start", "b end" }, log);
    }
}
