using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineLoopTests
{
    public class Recorder : MonoBehaviour
    {
        public List<string> calls = new List<string>();
        void Awake() { calls.Add("Awake"); }
        void Start() { calls.Add("Start"); }
        void Update() { calls.Add("Update"); }
        void OnDestroy() { calls.Add("OnDestroy"); }
    }

    public class Waiter : MonoBehaviour
    {
        public bool done;
        public int count;
        public IEnumerator Wait() { yield return new WaitForSeconds(1); done = true; }
        IEnumerator Count() { while (true) { count++; yield return null; } }
    }

    [Fact]
    public void StartRunsBeforeTheFirstUpdate()
    {
        Engine.Reset();
        var r = new GameObject("r").AddComponent<Recorder>();
        // AddComponent runs Awake at once, but Start waits for the first frame.
        Assert.Equal(new[] { "Awake" }, r.calls);
        Engine.Frame();
        Engine.Frame();
        // Start runs once, before the first Update; the second frame adds only an Update.
        Assert.Equal(new[] { "Awake", "Start", "Update", "Update" }, r.calls);
    }

    [Fact]
    public void WaitForSecondsCountsScaledTime()
    {
        Engine.Reset();
        var w = new GameObject("w").AddComponent<Waiter>();
        w.StartCoroutine(w.Wait());
        Time.timeScale = 0;
        // At a time scale of 0, three seconds add no scaled time, so the one-second wait is still
        // pending.
        Engine.Run(3);
        Assert.False(w.done);
        Time.timeScale = 1;
        Engine.Run(0.9f);
        Assert.False(w.done);
        // 0.9 and then 0.1 seconds at a scale of 1 make exactly the one second.
        Engine.Run(0.1f);
        Assert.True(w.done);
    }

    [Fact]
    public void StopCoroutineByNameStopsOnlyWhatWasStartedByName()
    {
        Engine.Reset();
        var w = new GameObject("w").AddComponent<Waiter>();
        w.StartCoroutine("Count");
        // StartCoroutine runs the body up to its first yield at once, so count is already 1 before
        // any frame.
        Assert.Equal(1, w.count);
        Engine.Run(0.1f);
        // The 1 from the start plus one per frame: three frames fit in these 0.1 seconds.
        Assert.Equal(4, w.count);
        w.StopCoroutine("Count");
        Engine.Run(0.1f);
        Assert.Equal(4, w.count);
        w.StartCoroutine(w.Wait());
        // Wait was started from an IEnumerator, not by name, so stopping it by name leaves it
        // running.
        w.StopCoroutine("Wait");
        Engine.Run(1);
        Assert.True(w.done);
    }

    [Fact]
    public void LoadSceneDestroysWhatIsNotKept()
    {
        Engine.Reset();
        var shown = new List<string>();
        Engine.Output = shown.Add;
        Engine.SceneBuilder = name => { new GameObject(name + "-obj").AddComponent<Recorder>(); return true; };
        Engine.LoadScene("first");
        var old = GameObject.Find("first-obj").GetComponent<Recorder>();
        var kept = new GameObject("kept");
        Object.DontDestroyOnLoad(kept);
        Application.LoadLevelAsync("second");
        Engine.Frame();
        // Output goes back to the console before the asserts, so a failing assert does not leave
        // later tests writing into this list.
        Engine.Output = System.Console.WriteLine;
        Assert.Equal("second", Application.loadedLevelName);
        // The Recorder compares equal to null once destroyed, yet the object can still be read, so
        // its recorded calls stay checkable.
        Assert.True(old == null);
        Assert.Equal(new[] { "Awake", "Start", "Update", "OnDestroy" }, old.calls);
        Assert.Null(GameObject.Find("first-obj"));
        Assert.NotNull(GameObject.Find("second-obj"));
        Assert.True(kept != null);
        Assert.Equal(new[] { "scene first", "scene second" }, shown);
    }
}
