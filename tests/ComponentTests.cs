/*
 * Checks single game components one at a time, mostly on objects built in code rather than loaded
 * from a scene. Each test sets up its objects, inside EngineHost.Build when the component reads
 * its fields at startup, then advances simulated time with EngineHost.Step or EngineHost.Wait
 * before asserting on transforms, counters or log lines. The Sphere helper and the Receiver class
 * are shared by the collision tests: Receiver counts calls to sdfg4.
 */
using System.IO;
using Lean.Touch;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// The recycler test expects Calls to reach 1 on the element it touches, so Calls counts how
    /// often sdfg4 is invoked on this object.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public int Calls;
        void sdfg4() { Calls++; }
    }

    /// <summary>
    /// A collision only registers if at least one of the two objects has a Rigidbody, so the body
    /// flag decides which side of a pair drives the contact. The trigger flag decides whether the
    /// contact arrives as a trigger or as a solid collision.
    /// </summary>
    static GameObject Sphere(string name, string tag, bool body, bool trigger)
    {
        var go = new GameObject(name) { tag = tag };
        if (body) go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>().isTrigger = trigger;
        return go;
    }

    [Fact]
    public void CameraOrbitsItsTargetOnceAHorizontalDragPasses40Pixels()
    {
        CameraRotateAroundAndFollowTarget orbit = null;
        EngineHost.Build(() =>
        {
            orbit = new GameObject("Main Camera").AddComponent<CameraRotateAroundAndFollowTarget>();
            orbit.targetObject = new GameObject("Target");
            orbit.rotateSpeedH = 60;
            orbit.transform.position = new Vector3(0, 0, -10);
        });
        // The first step runs the component's startup before any touch input is sent.
        EngineHost.Step();
        LeanTouch.Press();
        // A 30 px drag is still under the 40 px threshold, so the camera must stay 10 units behind
        // the target.
        LeanTouch.Move(new Vector2(30, 0));
        EngineHost.Step();
        Assert.Equal(-10, orbit.transform.position.z, 3);
        // The second move brings the total drag to 60 px, which passes the threshold and starts
        // the orbit.
        LeanTouch.Move(new Vector2(30, 0));
        EngineHost.Step();
        LeanTouch.Release();
        Assert.True(orbit.transform.position.x < -1);
        // The orbit keeps the camera 10 units from the target at the origin, so it swings sideways
        // without moving closer or farther away.
        Assert.Equal(10, orbit.transform.position.magnitude, 3);
        EngineHost.Step();
        Assert.Equal(30, orbit.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void RotateForeverySpinsAfterItsDelay()
    {
        RotateForevery spin = null;
        EngineHost.Build(() =>
        {
            spin = new GameObject("Fan").AddComponent<RotateForevery>();
            spin.angles = new Vector3(0, 0, 360);
            spin.speedTime = 1;
            spin.waitTime = 0.5f;
        });
        // At 0.45 s the 0.5 s delay has not ended, so no rotation has happened yet.
        EngineHost.Wait(0.45f);
        Assert.Equal(0, spin.transform.eulerAngles.z, 2);
        for (int i = 0; i < 2; i++)
        {
            EngineHost.Wait(2f);
            float before = spin.transform.eulerAngles.z;
            EngineHost.Wait(0.25f);
            // 360 degrees per 1 s gives 90 degrees per 0.25 s. Adding 360 and taking mod 360
            // handles wraparound: from 300 to 30 gives (30 - 300 + 360) % 360 = 90. Looping twice
            // checks that the rate stays steady.
            Assert.Equal(90, (spin.transform.eulerAngles.z - before + 360) % 360, 0);
        }
    }

    [Fact]
    public void ReactiveAllChildsTurnsEveryChildBackOn()
    {
        var parent = new GameObject("Stuff").AddComponent<ReactiveAllChilds>();
        for (int i = 0; i < 2; i++)
        {
            var child = new GameObject("Child" + i);
            child.transform.SetParent(parent.transform);
            child.SetActive(false);
        }
        parent.ReActiveAllChilds();
        Assert.True(parent.transform.GetChild(0).gameObject.activeSelf && parent.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void RecyclerMessagesOnlyElementsThatCollideWithIt()
    {
        var recycler = Sphere("Recycler", "Untagged", true, false);
        recycler.AddComponent<RecycleElementIfCollider>();
        var element = Sphere("Element", "Element", false, false).AddComponent<Receiver>();
        var other = Sphere("Other", "Untagged", false, false).AddComponent<Receiver>();
        // Two steps let the physics engine detect the overlaps and deliver the messages.
        EngineHost.Step(2);
        Assert.Equal(1, element.Calls);
        Assert.Equal(0, other.Calls);
    }

    [Fact]
    public void CheckIsGameOverFiresOnlyForTheLowerCaseBallTag()
    {
        var check = Sphere("Bottom", "Untagged", false, true).AddComponent<CheckIsGameOver>();
        int fired = 0;
        check.OnGameover = new UnityEvent();
        check.OnGameover.AddListener(() => fired++);
        // Tags.Ball is not the lower-case "ball" tag, so this first sphere must not fire the
        // event.
        Sphere("Snake", Tags.Ball, true, false);
        EngineHost.Step(2);
        Assert.Equal(0, fired);
        Sphere("Falling", "ball", true, false);
        EngineHost.Step(2);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void StuffPoolMakesNamedStuffAndRecyclesItOnceChildless()
    {
        StuffPoolManager pool = null;
        EngineHost.Build(() =>
        {
            pool = new GameObject("StuffPool").AddComponent<StuffPoolManager>();
            // Both prefabs get one child, and the pool treats an item as needing recycling only
            // once it has no children left.
            pool.stuffs = new[] { EngineHost.Prefab("Rock"), EngineHost.Prefab("Tree") };
            new GameObject("Leaf").transform.SetParent(pool.stuffs[0].transform);
            new GameObject("Leaf").transform.SetParent(pool.stuffs[1].transform);
        });
        var stuff = StuffPoolManager.Instance.CreateStuff(new Vector3(1, 2, 3), 90);
        Assert.Contains(stuff.name, new[] { "Rock", "Tree" });
        Assert.Equal(90, stuff.transform.eulerAngles.y, 2);
        // Destroy is deferred until the end of a frame, so a step must pass before the child count
        // drops. The same applies after RecycleStuff.
        Assert.Equal(3, stuff.transform.position.z);
        Assert.False(pool.CheckIsNeedRecyleStuff(stuff));
        Object.Destroy(stuff.transform.GetChild(0).gameObject);
        EngineHost.Step();
        Assert.True(pool.CheckIsNeedRecyleStuff(stuff));
        pool.RecycleStuff(stuff);
        EngineHost.Step();
        Assert.True(stuff == null);
    }

    [Fact]
    public void UpdatePositionVByTargetFollowsTheBallsHeightOnly()
    {
        var ball = new GameObject("Ball");
        var follower = new GameObject("Shadow").AddComponent<UpdatePositionVByTarget>();
        follower.transform.position = new Vector3(1, 3, 5);
        follower.Ball = ball;
        // The first step runs while the ball is at the origin, before it moves.
        EngineHost.Step();
        ball.transform.position = new Vector3(7, 4, 9);
        EngineHost.Step();
        // Raising the ball to height 4 lifts the follower from y 3 to 7, while its x of 1 and z of
        // 5 stay unchanged even though the ball moves in x and z. Comparing formatted strings
        // ignores float noise smaller than the printed precision.
        Assert.Equal(new Vector3(1, 7, 5).ToString(), follower.transform.position.ToString());
    }

    [Fact]
    public void TakeScreenShotSavesNumberedScreenshotsFromEveryScene()
    {
        Player.Start();
        Player.Run("key S");
        Player.Run("key S");
        var shots = Debug.Logs.FindAll(l => l.StartsWith("screenshot "));
        Assert.Equal(2, shots.Count);
        Assert.NotEqual(shots[0], shots[1]);
        // Each log line ends with the saved path after the prefix, so the second file must exist
        // on disk.
        Assert.True(File.Exists(shots[1].Substring("screenshot ".Length)));
    }
}
