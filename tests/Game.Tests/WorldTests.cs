/*
 * Shared scene-building helpers plus tests for world behaviour: the navigator walking on floor
 * colliders, the snail's animation loop, rain following the weather, the tutorial dog's first
 * appearance, and returning from the easel scene. Each test builds only the objects it needs,
 * wires private fields by reflection, and advances the player by fixed 1/30 s frames or longer
 * runs. Animation events are sent by calling the listener directly, so each test decides when an
 * animation would end. Animator trigger history and event logs are what the tests compare.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using static Game.Tests.H;

namespace Game.Tests;

/// <summary>Scene-building helpers shared by the world and UI tests.</summary>
static class H
{
    /// <summary>
    /// One frame is 1/30 s; Tick advances by exactly this much.
    /// </summary>
    public const float Dt = 1f / 30;
    public static Transform Go(string name, Transform parent = null)
    {
        var t = new GameObject(name).transform;
        // worldPositionStays is false, so the new child keeps identity local values under its
        // parent.
        if (parent != null) t.SetParent(parent, false);
        return t;
    }
    public static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).gameObject.AddComponent<T>();
    /// <summary>
    /// Passes when the two points are closer than tol, 0.001 by default.
    /// </summary>
    public static void Near(Vector3 e, Vector3 a, float tol = 1e-3f) => Assert.True(Vector3.Distance(e, a) < tol, $"expected {e}, got {a}");
    public static AudioClip Clip(int n) => Resources.Load<AudioClip>("Audio/Barks/Bark" + n);
    public static void Tick() => Player.Tick(Dt);
}

public class WorldTests : TestBase
{
    static NavigatorBehaviour Walker(List<(string, Vector3, bool)> log)
    {
        // The floor is on layer 8, which matches the floor mask set below, with its 100x100 top
        // surface at y 0 (centre -0.5, height 1).
        var floor = new GameObject("Floor") { layer = 8 };
        var box = floor.AddComponent<BoxCollider>();
        box.center = new Vector3(0, -0.5f, 0);
        box.size = new Vector3(100, 1, 100);
        Add<LayerMasksDefinitions>("Layers").floorLayerMask = 1 << 8;
        Add<CharacterMovementManager>("Movement");
        var nav = Add<NavigatorBehaviour>("Walker");
        // Each event is logged as its kind, the destination and the flag passed with it; arrivals
        // always log false.
        nav.OnMoveToPosition += (t, d, u) => log.Add(("move", d, u));
        nav.OnChangedPath += (t, d, u) => log.Add(("change", d, u));
        nav.OnArrivedAtPosition += (t, d) => log.Add(("arrive", d, false));
        nav.OnCanceledMovement += (t, d, u) => log.Add(("cancel", d, u));
        return nav;
    }

    [Fact]
    public void NavigatorWalksItsWaypointsOnTheFloorAndArrives()
    {
        var log = new List<(string, Vector3, bool)>();
        var nav = Walker(log);
        nav.transform.position = new Vector3(0, 1, 0);
        Tick();
        var end = new Vector3(5, 0, 5);
        // The path has two waypoints, but only the final destination is logged.
        nav.Move(new[] { new Vector3(0, 0, 5), end });
        Assert.Equal(("move", end, false), log.Single());
        Tick();
        // One frame is enough to drop the walker from y 1 onto the floor surface.
        Assert.Equal(0f, nav.transform.position.y, 4);
        Assert.True(RunUntil(() => !nav.Moving));
        Assert.Equal("arrive", log.Last().Item1);
        // Passing the middle waypoint raises no event: just the move and the arrival.
        Assert.Equal(2, log.Count);
        Near(end, nav.transform.position, 0.11f);
        // Arriving clears the waypoint list.
        Assert.Null(nav.waypoints);
    }

    [Fact]
    public void NavigatorEventsSpeedRulesAndGrounding()
    {
        var log = new List<(string, Vector3, bool)>();
        var nav = Walker(log);
        // Before any frame has run Moving reads false, and the repeated move to the same point
        // adds no log entry.
        nav.Move(new Vector3(0, 0, 9), true);
        nav.Move(new[] { new Vector3(0, 0, 9) });
        Assert.False(nav.Moving);
        Tick();
        nav.speedWalking = 6;
        var wall = Add<BoxCollider>("Wall");
        wall.transform.position = new Vector3(0, 0, 6);
        // The wall's box spans z 5.5 to 6.5 on the way to z 9, so it is reported as the obstacle
        // as soon as the move starts.
        nav.Move(new Vector3(0, 0, 9), true);
        Assert.Equal(wall, nav.currentObstacle);
        Player.Run(0.5f);
        // At speed 6 for 0.5 s the walker covers 3 units at full relative speed.
        Assert.Equal(3f, nav.transform.position.z, 3);
        Assert.Equal(1f, nav.GetRelativeSpeed(), 4);
        // A new destination while moving logs a change and clears the obstacle.
        nav.Move(new Vector3(0, 0, 3.5f), true);
        Assert.Null(nav.currentObstacle);
        Tick();
        // Full speed would cover 6 / 30 = 0.2 in a frame; only 0.05 is covered, a quarter of that.
        Assert.Equal(3.05f, nav.transform.position.z, 3);
        Assert.Equal(0.25f, nav.GetRelativeSpeed(), 3); // 0.5 away: 0.5^2 of full speed
        nav.Move(new[] { new Vector3(0, 0, 3.3f) });
        Tick();
        Assert.Equal(0.1f, nav.GetRelativeSpeed(), 3);
        nav.Stop();
        // Stopping twice logs a single cancel, with the last destination and flag.
        nav.Stop();
        Assert.Equal(new[] { ("move", new Vector3(0, 0, 9), true), ("change", new Vector3(0, 0, 3.5f), true),
            ("change", new Vector3(0, 0, 3.3f), false), ("cancel", new Vector3(0, 0, 3.3f), false) }, log);

        var step = Add<BoxCollider>("Step");
        step.gameObject.layer = 8;
        // The step is a unit box on the floor layer, so its top is at y 1.5.
        step.transform.position = new Vector3(0, 1, 10);
        // The crate is not on the floor layer, so the walker does not stand on it.
        Add<BoxCollider>("Crate").transform.position = new Vector3(0, 0, 2);
        nav.transform.position = new Vector3(0, 0, 10);
        nav.Move(new Vector3(0, 0, 20), false);
        Tick();
        // Over the step the walker is lifted to its top.
        Assert.Equal(1.5f, nav.transform.position.y, 4);
        nav.transform.position = new Vector3(0, 0, 2);
        Tick();
        // Over the crate it stays on the floor at y 0.
        Assert.Equal(0f, nav.transform.position.y, 4);
    }

    /// <summary>
    /// Each call sets the named environment as current and wires the snail's private animator,
    /// listener, audio sources and waypoint objects by reflection.
    /// </summary>
    static (SnailBehaviour, Animator, SnailAnimationListener, AudioSource, AudioSource, GameObject[]) Snail(string place, params Vector3[] points)
    {
        Add<EnvironmentManager>("Environments").SetCurrentEnvironment(Add<Environment>(place));
        var snail = Add<SnailBehaviour>("Snail");
        var anim = snail.gameObject.AddComponent<Animator>();
        var listener = snail.gameObject.AddComponent<SnailAnimationListener>();
        AudioSource popIn = Add<AudioSource>("PopIn", snail.transform), popOut = Add<AudioSource>("PopOut", snail.transform);
        popIn.clip = popOut.clip = Clip(1);
        var wps = points.Select(p => { var g = new GameObject("Waypoint"); g.transform.position = p; return g; }).ToArray();
        Set(snail, "m_animator", anim);
        Set(snail, "m_animationListener", listener);
        Set(snail, "m_popInAudioSource", popIn);
        Set(snail, "m_popOutAudioSource", popOut);
        Set(snail, "m_waypoints", wps);
        return (snail, anim, listener, popIn, popOut, wps);
    }

    [Fact]
    public void SnailAppearsCrawlsTheLoopTurnsHidesAndComesBack()
    {
        var (snail, anim, ev, popIn, popOut, wps) = Snail("GardeningActivityEnvironment",
            new Vector3(0, 0, 0.1f), new Vector3(0.1f, 0, 0.1f), Vector3.zero);
        string Last() => anim.TriggerHistory.Last();
        void Faces(int i) => Assert.True(Vector3.Angle(snail.transform.forward, wps[i].transform.position - snail.transform.position) < 1.5f);
        void At(int i) => Near(wps[i].transform.position, snail.transform.position, 0.006f);
        // Nothing happens for the first 4.4 s; the snail appears between 4.4 and 4.6 s.
        Player.Run(4.4f);
        Assert.Empty(anim.TriggerHistory);
        Player.Run(0.2f);
        Assert.Equal("Appear", Last());
        Assert.Equal(1f, anim.GetFloat("MoveMultiplier"));
        // In this environment the pop-out sound plays when it appears.
        Assert.True(popOut.isPlaying);
        // The listener stands in for animation events; each call ends the current clip.
        ev.Appear();
        Assert.Equal("AppearToMove", Last());
        Assert.False(anim.GetBool("Appear"));
        ev.MoveForward();
        Player.Run(1f);
        // The snail crawls about 0.05 units per second, so it is halfway to the first waypoint
        // after 1 s.
        Assert.Equal(0.05f, snail.transform.position.z, 3);
        Player.Run(1.1f);
        At(0);
        ev.Stop();
        Assert.Equal("Turn", Last());
        // Turning is slow: 33 s are needed to face the second waypoint, checked within 1.5
        // degrees.
        Player.Run(33f);
        Faces(1);
        ev.Turn();
        Assert.Equal("TurnToMove", Last());
        ev.MoveForward();
        Player.Run(2.2f);
        At(1);

        // A tap hides the snail and speeds its animation to 100.
        snail.OnPointerUpAsButton(new InputManager.MyTouch());
        Assert.Equal("Hide", Last());
        Assert.Equal(100f, anim.GetFloat("MoveMultiplier"));
        Assert.True(popIn.isPlaying);
        ev.MoveForward(); // a stride ending while hidden moves nothing
        Player.Run(4.4f);
        // Hidden, it stays at the same waypoint, and reappears between 4.4 and 4.6 s.
        Assert.Equal("Hide", Last());
        At(1);
        Player.Run(0.2f);
        Assert.Equal("Appear", Last());
        ev.Appear();
        // Back at a waypoint, it comes out into a turn rather than a move.
        Assert.Equal("AppearToTurn", Last());
        Player.Run(55f);
        Faces(2);
        ev.Turn();
        ev.MoveForward();
        Player.Run(3f);
        At(2);
        ev.Stop();
        Player.Run(55f);
        // After the last waypoint it turns toward the first again, so the path loops.
        Faces(0);
    }

    [Fact]
    public void SnailHidesByStateAndIgnoresSuspendedOrEarlyTaps()
    {
        var (snail, anim, ev, popIn, popOut, wps) = Snail("Kitchen", new Vector3(0, 0, 0.05f), new Vector3(0, 0, 0.1f));
        string Last() => anim.TriggerHistory.LastOrDefault();
        // A click before the snail has appeared is ignored.
        snail.Clicked();
        Player.Run(4.6f);
        Assert.Equal(new[] { "Appear" }, anim.TriggerHistory);
        // Unlike the garden test, the pop-out sound does not play here.
        Assert.False(popOut.isPlaying);
        snail.Clicked();
        // A click while the appear clip is still running is ignored too.
        Assert.Equal("Appear", Last());
        ev.Appear();
        ev.MoveForward();
        // With world input suspended, a pointer tap is ignored; direct Clicked calls below still
        // act.
        Add<WorldInteractionManager>("World").SuspendInput = true;
        snail.OnPointerUpAsButton(new InputManager.MyTouch());
        Assert.False(popIn.isPlaying);
        Player.Run(1.1f);
        ev.Stop();
        Assert.Equal("Turn", Last());
        ev.Turn();
        // Ending a turn that has not yet faced the next waypoint starts no move.
        Assert.Equal("Turn", Last());
        snail.Clicked();
        // A click during a turn hides through its own trigger.
        Assert.Equal("TurnToHide", Last());
        Player.Run(4.6f);
        ev.Appear();
        Assert.Equal("AppearToTurn", Last());
        Player.Run(0.1f);
        // Here the second waypoint lies straight ahead, so 0.1 s of turning is enough.
        ev.Turn();
        Assert.Equal("TurnToMove", Last());
        ev.MoveForward();
        ev.Stop();
        snail.Clicked();
        Player.Run(4.6f);
        ev.Appear();
        // Hidden while moving, it comes back into a move.
        Assert.Equal("AppearToMove", Last());
    }

    [Fact]
    public void RainFollowsTheWeather()
    {
        var weather = Add<WeatherManager>("Weather");
        var rain = Add<RainfallBehaviour>("Rain");
        var ps = rain.gameObject.AddComponent<ParticleSystem>();
        Set(rain, "m_weatherManager", weather);
        Set(rain, "m_particleSystem", ps);
        Tick();
        // The weather's starting state leaves the rain off.
        Assert.False(ps.isPlaying);
        weather.State = WeatherState.Rain;
        Assert.True(ps.isPlaying);
        weather.State = WeatherState.Sun;
        Assert.False(ps.isPlaying);
        UnityEngine.Object.Destroy(rain.gameObject);
        Tick();
        // After the rain object is destroyed, a weather change must leave the particles stopped
        // without throwing.
        weather.State = WeatherState.Rain;
        Assert.False(ps.isPlaying);
    }

    [Fact]
    public void TutorialSnuffySpawnsOnTheFirstExteriorVisitAndRunsToItsTarget()
    {
        var envs = Add<EnvironmentManager>("Environments");
        var tutorial = Add<TutorialManager>("Tutorial");
        var world = Add<WorldInteractionManager>("World");
        var character = Add<CharacterBehaviour>("Character");
        var audio = Add<AudioManager>("Audio");
        var target = new GameObject("DogTarget").transform;
        target.position = new Vector3(4, 0, 0);
        var spawn = Add<SnuffyTutorialSpawn>("DogSpawn");
        spawn.transform.position = new Vector3(0, 0, 1);
        Set(spawn, "m_environmentManager", envs);
        Set(spawn, "m_tutorialManager", tutorial);
        Set(spawn, "m_snuffyTarget", target);
        var exceptions = new List<string>();
        // Exceptions are logged rather than thrown out of frame updates, so the test collects them
        // and checks the list at the end.
        Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
        Application.logMessageReceived += onLog;
        Tick();
        envs.SetCurrentEnvironment(Add<Environment>("Kitchen"));
        Player.Run(0.6f);
        // An interior environment spawns no dog.
        Assert.Null(spawn.GetComponentInChildren<SnuffyTutorialBehaviour>());
        var exterior = Add<Environment>("MiffyHouseExterior");
        envs.SetCurrentEnvironment(exterior);
        // The dog appears at once on entering the exterior, as a child of the spawn, and the
        // tutorial flag is set.
        var dog = spawn.GetComponentInChildren<SnuffyTutorialBehaviour>();
        Assert.NotNull(dog);
        Assert.True(tutorial.DayTwoSnuffyIntroduced);
        Near(spawn.transform.position, dog.transform.position);
        Assert.False(world.SuspendInput);
        Player.Run(0.6f);
        // Input is suspended and the character blocked only after a short delay, not on spawning.
        Assert.True(world.SuspendInput);
        Assert.True(character.InteractionsBlocked);
        // The run ends when input comes back, by which time the dog has reached its target.
        Assert.True(RunUntil(() => !world.SuspendInput));
        Near(target.position, dog.transform.position, 0.01f);
        Assert.False(character.InteractionsBlocked);
        // A bark clip is set on one of the audio manager's sources.
        Assert.Contains(audio.GetComponents<AudioSource>(), s => s.clip != null && s.clip.name.StartsWith("Bark"));
        envs.SetCurrentEnvironment(exterior);
        Tick();
        // Entering the exterior again destroys the dog and spawns no new one; the == null check
        // uses Unity's destroyed-object equality.
        Assert.True(dog == null);
        Assert.Null(spawn.GetComponentInChildren<SnuffyTutorialBehaviour>());
        Application.logMessageReceived -= onLog;
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// The scene starts with input suspended and the character blocked, so a test can see the easel
    /// context undo both.
    /// </summary>
    static (WorldInteractionManager, CharacterBehaviour, Animator, EnvironmentManager, Environment, ToyChest) MainScene()
    {
        var envs = new GameObject("Environments").AddComponent<EnvironmentManager>();
        var room = Add<Environment>("MiffyLivingRoom", Go("FirstFloor", envs.transform));
        var world = Add<WorldInteractionManager>("World");
        world.SuspendInput = true;
        var character = Add<CharacterBehaviour>("Character");
        var anim = character.gameObject.AddComponent<Animator>();
        Set(character, "m_animator", anim);
        character.BlockInteractions(true);
        Add<AudioManager>("Audio");
        return (world, character, anim, envs, room, Add<ToyChest>("ToyChest"));
    }

    static AudioClip Music() => AudioManager.GetInstance().GetComponent<AudioSource>().clip;

    [Fact]
    public void EaselReturnReopensTheChestUnblocksInputRestoresTheRoomAndPlaysToyMusic()
    {
        // Two toy clips are configured so the test can see which one the return plays.
        Singleton<GameConfigurationManager>.Instance.Audio.Toys.clips = new[] { Clip(1), Clip(2) };
        // The chest is opened in the scene before the easel, and is expected open again on return.
        MainScene().Item6.OpenChest(true);
        Singleton<SceneTransitionManager>.Instance.SetContext(new EaselSceneTransitionContext());
        SceneManager.LoadScene("PaintingActivity");
        Tick();
        SceneManager.LoadScene("MiffysDay");
        Tick();
        // Fresh main-scene objects stand for the reloaded scene, and the context acts on the next
        // frame.
        var (world, character, anim, envs, room, chest) = MainScene();
        Tick();
        Assert.False(world.SuspendInput);
        Assert.False(character.InteractionsBlocked);
        Assert.Equal(room, envs.CurrentEnvirontment);
        // The character is sent to idle in the living room.
        Assert.Equal("Idle", anim.TriggerHistory.Last());
        Assert.True(chest.IsOpen);
        Assert.Equal("Bark1", Music().name);
    }

    [Fact]
    public void EaselContextWaitsForTheMainSceneAppliesOnceAndCyclesTheToyMusic()
    {
        Singleton<GameConfigurationManager>.Instance.Audio.Toys.clips = new[] { Clip(1), Clip(2) };
        MainScene();
        var transitions = Singleton<SceneTransitionManager>.Instance;
        transitions.SetContext(new EaselSceneTransitionContext());
        SceneManager.LoadScene("PaintingActivity");
        Tick();
        var scene = MainScene();
        // While the painting scene is loaded, main-scene objects built there are left suspended:
        // the context waits for the main scene.
        Player.Run(0.2f);
        Assert.True(scene.Item1.SuspendInput);
        // Without renewal the first return plays the first clip; a new context plays the next
        // clip; a third return with no new context changes nothing and input stays suspended.
        foreach (var (renew, clip) in new[] { (false, "Bark1"), (true, "Bark2"), (false, null) })
        {
            if (renew) transitions.SetContext(new EaselSceneTransitionContext());
            SceneManager.LoadScene("MiffysDay");
            Tick();
            scene = MainScene();
            Player.Run(0.2f);
            Assert.Equal(clip != null, !scene.Item1.SuspendInput);
            // The chest was never opened before leaving, so it stays closed.
            Assert.False(scene.Item6.IsOpen);
            if (clip != null) Assert.Equal(clip, Music().name);
        }
    }
}
