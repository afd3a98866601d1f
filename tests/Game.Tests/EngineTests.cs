/*
 * Drives the scene components through EngineHost: each test builds its objects inside Scene or
 * directly, advances simulated frames or seconds, feeds mouse, axis and key input, and asserts on
 * transforms, component fields and global settings. The host's state is static and shared, so the
 * constructor resets it before every test. Sixty frames make one second in these tests: 90 degrees
 * a second reaches 90 after RunFrames(60), and a 30 frame flick is the 0.5 s its comment names.
 * Locals captured and assigned inside a Scene delegate are set by the time Scene returns.
 */
using System.Collections.Generic;
using CommonEnum;
using UnityEngine;
using Xunit;

// The scene components, on objects built as a scene holds them, run by the engine stand-in.
public class EngineTests
{
    public EngineTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every one; without
        // it, mouse state, screen size or registered scenes and prefabs could carry over from an
        // earlier test.
        EngineHost.Reset();
    }

    // Builds the objects as a loaded scene: every Awake after the whole build.
    static void Scene(System.Action build)
    {
        EngineHost.RegisterScene("Test", build);
        EngineHost.LoadScene("Test");
    }

    static Camera MainCamera(Vector3 position)
    {
        GameObject go = new GameObject("Camera");
        // The MainCamera tag makes this the camera that Camera.main returns, which is how Unity
        // code finds the main camera.
        go.tag = "MainCamera";
        go.transform.position = position;
        return go.AddComponent<Camera>();
    }

    // Presses at the screen centre (on the unit box at the origin), drags dx pixels over n frames, releases.
    static void Flick(float dx, int frames)
    {
        // (640, 360) is the centre of the 1280 by 720 screen these tests have unless one sets
        // another size, and the unit box at the origin lies under it with the camera 10 back on z.
        EngineHost.MousePosition = new Vector3(640, 360, 0);
        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(1);
        EngineHost.MousePosition = new Vector3(640 + dx, 360, 0);
        // The whole dx is made in the first frame after the press and the other frames - 1 hold
        // still, so with 30 frames the press and the release are 30 frames, 0.5 s, apart.
        EngineHost.RunFrames(frames - 1);
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunFrames(1);
    }

    [Fact]
    public void AutoRotateSpinsAndAFlickOnItsColliderAddsSpeedThatDecaysToTheBase()
    {
        AutoRotate rot = null;
        Scene(delegate
        {
            MainCamera(new Vector3(0, 0, -10));
            rot = new GameObject("Model").AddComponent<AutoRotate>();
            rot.rotateAngle = new Vector3(0, 90, 0);
            rot.mouseEnabled = true;
        });
        // At 60 frames a second, a base spin of 90 degrees a second times the base speed 1 ends at
        // 90.
        EngineHost.RunFrames(60);
        Assert.Equal(90f, rot.transform.localEulerAngles.y, 1);

        // 100 px to the left in 0.5 s: y gains (100 * 3 / 0.5) / 2, then damps by 0.98 that frame
        Flick(-100, 30);
        // The leftward drag gives a positive gain: a dx of -100 adds +300 to y.
        Assert.Equal((1 + 300) * 0.98f, rot.rotateSpeed.y, 1);
        EngineHost.RunFrames(300);
        // Exact equality: after 300 frames the decay has settled on the base 1 itself, not just
        // near it.
        Assert.Equal(1f, rot.rotateSpeed.y);

        // a press off the collider starts no drag
        EngineHost.MousePosition = new Vector3(10, 10, 0);
        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(20);
        // The pointer moves 290 px and the button is released before that frame runs.
        EngineHost.MousePosition = new Vector3(300, 10, 0);
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunFrames(1);
        Assert.Equal(1f, rot.rotateSpeed.y);
    }

    [Fact]
    public void RotateObjFollowsTheDragWhileHeldAndDecaysAfter()
    {
        RotateObj rot = null;
        Scene(delegate
        {
            MainCamera(new Vector3(0, 0, -10));
            rot = new GameObject("Model").AddComponent<RotateObj>();
            // The turn per second is rotateAngle times rotateSpeed: 1 * 30 gives 30 after 60
            // frames, just as 90 * 1 gave 90 for AutoRotate.
            rot.rotateAngle = new Vector3(0, 1, 0);
            rot.rotateSpeed = new Vector3(0, 30, 0);
            rot.mouseEnabled = true;
        });
        EngineHost.RunFrames(60);
        Assert.Equal(30f, rot.transform.localEulerAngles.y, 1);

        EngineHost.MousePosition = new Vector3(640, 360, 0);
        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(1);
        EngineHost.MousePosition = new Vector3(630, 360, 0);
        // The 10 px move to the left happens within a single frame of 1/60 s, a rate of 600 px a
        // second.
        EngineHost.RunFrames(1);
        // 10 px in one frame: 30 + (10 * 3 * 60) / 2, damped once
        Assert.Equal((30 + 900) * 0.98f, rot.rotateSpeed.y, 1);
        // The button is still held but the pointer is at rest, and one frame later the speed is
        // exactly 30 again: while held, the speed follows the drag instead of decaying.
        EngineHost.RunFrames(1);
        Assert.Equal(30f, rot.rotateSpeed.y);
        EngineHost.SetMouseButton(0, false);
        // The release frame applies the drag's speed again, well above the base.
        EngineHost.RunFrames(1);
        Assert.True(rot.rotateSpeed.y > 100);
        // As with AutoRotate, 300 frames of damping settle exactly on the base.
        EngineHost.RunFrames(300);
        Assert.Equal(30f, rot.rotateSpeed.y);
    }

    [Fact]
    public void SetColliderTypeLeavesOneColliderOfThatType()
    {
        // Built without Scene: setColliderType is called directly, before any frame runs.
        GameObject go = new GameObject("Model");
        go.AddComponent<BoxCollider>();
        go.AddComponent<CapsuleCollider>();
        AutoRotate a = go.AddComponent<AutoRotate>();
        a.setColliderType(ColliderType.Sphere);
        // The new collider is in coli at once, before any frame.
        Assert.IsType<SphereCollider>(a.coli);
        // The old box and capsule only disappear after a frame, so the count is checked after
        // RunFrames(1).
        EngineHost.RunFrames(1);
        Assert.Single(go.GetComponents<Collider>());

        RotateObj r = go.AddComponent<RotateObj>();
        // Called on a second component of the same object, this also removes the sphere that
        // AutoRotate added, which leaves one collider in all.
        r.setColliderType(ColliderType.Capsule);
        EngineHost.RunFrames(1);
        Collider[] left = go.GetComponents<Collider>();
        Assert.Single(left);
        Assert.IsType<CapsuleCollider>(left[0]);
        // r.coli refers to that one remaining capsule.
        Assert.Same(left[0], r.coli);
    }

    [Fact]
    public void RotateAndZoomOrbitsUntilAKeyThenDragsAndTheWheelZoomsWithinLimits()
    {
        RotateAndZoom rz = null;
        Camera cam = null;
        Scene(delegate
        {
            cam = MainCamera(new Vector3(1, 2, -5));
            rz = new GameObject("Pivot").AddComponent<RotateAndZoom>();
        });
        // Sixty frames of idle orbit at 30 degrees a second take y from 0 to -30, which reads as
        // 330.
        EngineHost.RunFrames(60);
        // the camera goes to the minimum distance, 2, on z only
        Assert.Equal(new Vector3(1, 2, -2), cam.transform.position);

        // the idle orbit turns 30 degrees a second, to the left, until a key ends it
        Assert.Equal(330f, rz.transform.eulerAngles.y, 1);
        // One frame after the key the angle has not moved, so no orbit step ran.
        EngineHost.PressKey(KeyCode.Space);
        EngineHost.RunFrames(1);
        Assert.Equal(330f, rz.transform.eulerAngles.y, 1);

        // a drag: Mouse X 0.1 turns 2.5 degrees a frame; Mouse Y 1 tilts 12
        EngineHost.SetMouseButton(0, true);
        EngineHost.SetAxis("Mouse X", 0.1f);
        EngineHost.SetAxis("Mouse Y", 1f);
        // The axes keep their values across frames: two frames of X 0.1 take y from 330 to 325,
        // and two frames of Y 1 take x from 0 to 24.
        EngineHost.RunFrames(2);
        Assert.Equal(325f, rz.transform.eulerAngles.y, 1);
        Assert.Equal(24f, rz.transform.eulerAngles.x, 1);

        EngineHost.SetAxis("Mouse ScrollWheel", -0.5f);
        // A scroll of -0.5 moves the camera 5 further back in one frame, from -2 to -7.
        EngineHost.RunFrames(1);
        Assert.Equal(-7f, cam.transform.position.z, 3);
        // Another step of 5 would reach -12, but the camera stops at -10, its maximum distance.
        EngineHost.RunFrames(1);
        Assert.Equal(-10f, cam.transform.position.z, 3);
        EngineHost.SetAxis("Mouse ScrollWheel", 3f);
        // A scroll of 3 would pass the minimum, so the camera stops at -2, distance 2.
        EngineHost.RunFrames(1);
        Assert.Equal(-2f, cam.transform.position.z, 3);
    }

    [Fact]
    public void AutoSpringAndAutoBalloonGoToTheMaxTurnBackAndReturnToTheMin()
    {
        AutoSpring spring = null;
        AutoBalloon balloon = null;
        Scene(delegate
        {
            spring = new GameObject("Spring").AddComponent<AutoSpring>();
            spring.MaxPosition = new Vector3(0, 3, 0);
            balloon = new GameObject("Balloon").AddComponent<AutoBalloon>();
            balloon.MaxScale = new Vector3(2, 2, 2);
            balloon.MinScale = Vector3.one;
        });
        List<float> ys = new List<float>();
        List<float> scales = new List<float>();
        // One sample per frame, 300 in all, which covers a rise, a turn and the start of the next
        // rise.
        for (int i = 0; i < 300; i++)
        {
            EngineHost.RunFrames(1);
            ys.Add(spring.transform.localPosition.y);
            scales.Add(balloon.transform.localScale.x);
        }
        // The spring's minimum is its starting y of 0.
        AssertSwings(ys, 3f, 0f, 0.035f);
        AssertSwings(scales, 2f, 1f, 0.02f);
    }

    // Rises to max (no further), turns there, falls back near min, then rises again.
    static void AssertSwings(List<float> v, float max, float min, float near)
    {
        // IndexOf gives the first frame that reaches the maximum.
        int top = v.IndexOf(System.Linq.Enumerable.Max(v));
        Assert.InRange(v[top], max - near, max + near);
        // FindIndex starts at top itself, so requiring bottom > top fails both when the top is
        // already near min and when no sample comes back near it (FindIndex then gives -1).
        int bottom = v.FindIndex(top, delegate (float f) { return f <= min + near; });
        Assert.True(bottom > top);
        // If bottom falls within 10 samples of the end, this index throws, so the swing must come
        // back early enough within the 300 frames.
        Assert.True(v[bottom + 10] > v[bottom]);
    }

    [Fact]
    public void AutoAjustSizeScalesOnceByTheScreenAgainstItsResolution()
    {
        // The size is set before the scene loads, so the component reads 1920 by 1080 on its first
        // frame.
        EngineHost.SetScreenSize(1920, 1080);
        AutoAjustSize a = null;
        Scene(delegate
        {
            a = new GameObject("Ui").AddComponent<AutoAjustSize>();
            a.AjustType = AutoAjustSize.AutoAJustType.Both;
            a.RelativeResolution = new Vector2(960, 720);
            a.originScale = new Vector3(1, 2, 1);
        });
        EngineHost.RunFrames(1);
        // (1920 / 960 + 1080 / 720) / 2 = 1.75
        Assert.Equal(new Vector3(1.75f, 3.5f, 1.75f), a.transform.localScale);
        // The component disables itself after that one scaling, so the later change to 960 by 720
        // (ratio 1) leaves the scale as it was.
        Assert.False(a.enabled);
        EngineHost.SetScreenSize(960, 720);
        EngineHost.RunFrames(1);
        Assert.Equal(new Vector3(1.75f, 3.5f, 1.75f), a.transform.localScale);
    }

    [Fact]
    public void AnimateTextureStepsItsOffsetByAQuarterAndWraps()
    {
        Material m = new Material();
        Scene(delegate
        {
            GameObject go = new GameObject("Water");
            go.AddComponent<Renderer>().sharedMaterial = m;
            go.AddComponent<AnimateTexture>();
        });
        List<float> us = new List<float>();
        for (int i = 0; i < 5; i++)
        {
            // Each value is read before its frame runs: the first is the offset before any step,
            // and the fifth wraps back to 0 once four quarter steps add up to 1.
            us.Add(m.GetTextureOffset("_MainTex").x);
            EngineHost.RunFrames(1);
        }
        Assert.Equal(new float[] { 0, 0.25f, 0.5f, 0.75f, 0 }, us);
    }

    [Fact]
    public void ObjGeneratorSpawnsCopiesOfItsPrefabsInsideItsBoxUnderObjParent()
    {
        GameObject coin = new GameObject("Coin");
        // The prefab is registered with the host and also added to Prefebs below.
        EngineHost.RegisterPrefab("Coin", coin);
        ObjGenerator gen = null;
        Transform parent = null;
        Scene(delegate
        {
            parent = new GameObject("Coins").transform;
            // The parent sits at x 5, so a child placed by local position would fall outside the
            // box; the check below uses world positions.
            parent.position = new Vector3(5, 0, 0);
            gen = new GameObject("Generator").AddComponent<ObjGenerator>();
            gen.transform.position = new Vector3(10, 0, 0);
            // A BoxCollider is there right after AddComponent<ObjGenerator>, and its size sets the
            // spawn box: x 8 to 12, y -1 to 1 and z -3 to 3 around the generator.
            gen.GetComponent<BoxCollider>().size = new Vector3(4, 2, 6);
            gen.Prefebs.Add(coin);
            // Equal ends fix the draws: exactly 2 objects every 0.5 s.
            gen.RandomNumRange = new Vector2(2, 2);
            gen.IntervalTimeRange = new Vector2(0.5f, 0.5f);
            gen.ObjParent = parent;
        });
        // At 0.45 s the first 0.5 s interval has not ended, so nothing has spawned; at 0.65 s the
        // first batch is there.
        EngineHost.RunSeconds(0.45f);
        Assert.Equal(0, parent.childCount);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(2, parent.childCount);
        Bounds box = new Bounds(new Vector3(10, 0, 0), new Vector3(4, 2, 6));
        for (int i = 0; i < 2; i++)
        {
            Transform c = parent.GetChild(i);
            // Clones take the prefab's name followed by (Clone), as Unity's Instantiate names
            // them.
            Assert.Equal("Coin(Clone)", c.name);
            Assert.True(box.Contains(c.position));
        }
    }

    [Fact]
    public void SerializedLightmapSettingSetsTheLightmapsAndRemovesItself()
    {
        Texture2D far0 = new Texture2D(1, 1), far1 = new Texture2D(1, 1), near0 = new Texture2D(1, 1);
        GameObject go = null;
        Scene(delegate
        {
            go = new GameObject("Lightmaps");
            SerializedLightmapSetting s = go.AddComponent<SerializedLightmapSetting>();
            s.lightmapFar = new Texture2D[] { far0, far1 };
            s.lightmapNear = new Texture2D[] { near0 };
            s.mode = LightmapsMode.CombinedDirectional;
        });
        // Read before any frame runs, so the settings are applied while the scene loads.
        LightmapData[] maps = LightmapSettings.lightmaps;
        // Two far maps and one near map make two entries, and the second entry has no near map, so
        // its lightmapNear stays null.
        Assert.Equal(2, maps.Length);
        Assert.Same(far0, maps[0].lightmapFar);
        Assert.Same(near0, maps[0].lightmapNear);
        Assert.Same(far1, maps[1].lightmapFar);
        Assert.Null(maps[1].lightmapNear);
        Assert.Equal(LightmapsMode.CombinedDirectional, LightmapSettings.lightmapsMode);
        EngineHost.RunFrames(1);
        // After a frame the component is gone but the GameObject stays; Unity's overloaded !=
        // would count a destroyed object as null.
        Assert.Null(go.GetComponent<SerializedLightmapSetting>());
        Assert.True(go != null);
    }
}
