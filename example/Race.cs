/*
 * Plays the engine's part for one race: builds the scene in code, then steps it, delivering the
 * messages that Unity would and moving the bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only one Race is live at a time: the constructor clears the shared scene, so an earlier Race
/// stops getting messages. Build one, then call Run or Tick.
/// </summary>
public class Race
{
    /// <summary>
    /// Seconds of game time per Tick, also handed to DOTween; the 60-second default of Run comes to
    /// 3000 ticks.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// Extra width added to each road beyond its leg, and also the span of the finish and of the
    /// pickups that cross the road.
    /// </summary>
    const float Width = 50;
    // Corners of the course, legs alternating -x and +z; the last one is the finish.
    static readonly Vector3[] corners =
    {
        new Vector3(-200, 1, 0), new Vector3(-200, 1, 120), new Vector3(-320, 1, 120),
        new Vector3(-320, 1, 240), new Vector3(-440, 1, 240)
    };

    public readonly GameObject player, computer, camera, keptCoin;
    public readonly Slider progress;
    public float time;
    /// <summary>
    /// Half-open intervals [start, end) in game seconds during which mouse button 0 counts as held.
    /// </summary>
    readonly (float start, float end)[] taps;
    /// <summary>
    /// For each car, the colliders its position was inside after the last tick; a change between
    /// ticks sends the enter and exit messages. Only cars made by Car are keys, so only they are
    /// moved.
    /// </summary>
    readonly Dictionary<GameObject, HashSet<Collider>> inside = new Dictionary<GameObject, HashSet<Collider>>();
    /// <summary>
    /// Keeps Over false during the opening sweep, when both camera flags are still false.
    /// </summary>
    bool started;

    public Race(params (float start, float end)[] taps)
    {
        this.taps = taps;
        // The scene list is static and shared, so without this the objects of an earlier race
        // would keep receiving messages.
        GameObject.scene.Clear();
        // A fixed seed gives the same Random.Range sequence on every run.
        UnityEngine.Random.InitState(1);

        var waypoints = new GameObject("Waypoints");
        waypoints.AddComponent<Waypoints>();
        var from = new Vector3(20, 1, 0);
        foreach (var corner in corners)
        {
            new GameObject("Waypoint").transform.parent = waypoints.transform;
            waypoints.transform.GetChild(waypoints.transform.childCount - 1).position = corner;
            var size = from - corner;
            // The road box sits centred between the leg's ends and 1 lower, so with height 2 its
            // top is at y = 1 where the cars ride; (20,1,0) to (-200,1,0) gives centre (-90,0,0),
            // size (270,2,50).
            Box("Road", "RoadMap", (from + corner) / 2 - new Vector3(0, 1, 0),
                new Vector3(Math.Abs(size.x) + Width, 2, Math.Abs(size.z) + Width), false);
            from = corner;
        }
        Box("Final", "Final", corners[^1], new Vector3(Width, 10, Width), true);

        // Pickups along the first legs' racing line.
        Box("Coin", "Coin", new Vector3(-40, 1, 0), new Vector3(4, 4, 8), true).AddComponent<RotationY>();
        Box("luZhang", "luZhang", new Vector3(-80, 1, 0), new Vector3(4, 4, Width), true);
        Box("SpeedPlus", "SpeedPlus", new Vector3(-130, 1, 0), new Vector3(6, 4, Width), true);
        Box("UpSlope", "UpSlope", new Vector3(-200, 1, 50), new Vector3(Width, 4, 4), true);
        Box("DownSlope", "DownSlope", new Vector3(-200, 1, 90), new Vector3(Width, 4, 4), true);
        Box("jianSu", "jianSu", new Vector3(-260, 1, 120), new Vector3(2, 4, Width), false);
        // At z = -20 with depth 4 it spans z -22 to -18, off the cars' line at z = 0, so it is
        // never reached.
        keptCoin = Box("Coin", "Coin", new Vector3(-40, 1, -20), new Vector3(4, 4, 4), true);
        keptCoin.AddComponent<RotationY>();

        player = Car("Player", new Vector3(0, 1, 0));
        player.AddComponent<CarController1>().myName = "Player";
        computer = Car("Computer", new Vector3(0, 1, 6));
        computer.AddComponent<CarAI>().myName = "Computer";

        camera = new GameObject("WrapCamera") { tag = "WrapCamera" };
        camera.AddComponent<CameraFollow>().target = player;
        camera.AddComponent<GameManager1>();
        var panel = new GameObject("PanelGame") { tag = "PanelGame" };
        progress = panel.AddComponent<Slider>();
        panel.AddComponent<PanelGame>().progress = progress;
        var sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<Sound>();

        // Awake goes to every object before any Start; Waypoints fills its points here from the
        // children made above.
        Send("Awake");
        Send("Start");
    }

    static GameObject Box(string name, string tag, Vector3 position, Vector3 size, bool isTrigger)
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.position = position;
        var collider = box.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return box;
    }

    GameObject Car(string name, Vector3 position)
    {
        var car = new GameObject(name);
        car.transform.position = position;
        car.AddComponent<Rigidbody>();
        new GameObject("CarName").transform.parent = car.transform;
        inside[car] = new HashSet<Collider>();
        return car;
    }

    static void Send(string message)
    {
        // A snapshot, so objects made or destroyed while a message runs don't break the loop.
        foreach (var gameObject in GameObject.scene.ToArray())
        {
            gameObject.SendMessage(message);
        }
    }

    /// <summary>True once the game has said success or failure and the closing sweep has ended.</summary>
    public bool Over => started && !GameData.Instance.startFollowCamera && !GameData.Instance.endMoveCamera;

    public void Run(float seconds = 60)
    {
        while (!Over && time < seconds) Tick();
    }

    public void Tick()
    {
        Time.deltaTime = Step;
        Input.buttonsHeld.Clear();
        if (taps.Any(t => t.start <= time && time < t.end)) Input.buttonsHeld.Add(0);
        // FixedUpdate runs before the bodies move, so a velocity set there takes effect in this
        // same tick.
        Send("FixedUpdate");
        var colliders = GameObject.scene.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();
        foreach (var car in inside.Keys)
        {
            Move(car, colliders.Where(c => c.tag == "RoadMap"));
            foreach (var collider in colliders)
            {
                // Only the car's position point is tested, not a box round the car.
                bool now = Contains(collider, car.transform.position);
                if (now == inside[car].Contains(collider)) continue;
                if (now) inside[car].Add(collider); else inside[car].Remove(collider);
                if (collider.isTrigger) car.SendMessage(now ? "OnTriggerEnter" : "OnTriggerExit", collider);
                else car.SendMessage(now ? "OnCollisionEnter" : "OnCollisionExit", new Collision(collider.gameObject));
            }
        }
        Send("Update");
        DOTween.ManualUpdate(Step, Step);
        // Once set, started stays true even after a failure clears startMove.
        started |= GameData.Instance.startMove;
        time += Step;
    }

    /// <summary>Moves a body by its velocity, pulled down by gravity unless it rests on a road's top.</summary>
    static void Move(GameObject car, IEnumerable<Collider> roads)
    {
        var body = car.GetComponent<Rigidbody>();
        var position = car.transform.position + body.velocity * Step;
        // A road holds the body only while it is less than 1 below the road's top; once it sinks
        // lower, no road catches it again.
        var road = roads.FirstOrDefault(r => Contains(r, position) && position.y > Top(r) - 1);
        if (road != null)
        {
            position.y = Top(road);
            // Downward speed is dropped on landing; upward speed is kept.
            body.velocity.y = Math.Max(body.velocity.y, 0);
        }
        else
        {
            body.velocity.y -= 9.81f * Step;
        }
        car.transform.position = position;
    }

    static float Top(Collider box) => box.transform.position.y + box.size.y / 2;

    static bool Contains(Collider box, Vector3 point)
    {
        var d = point - box.transform.position;
        return Math.Abs(d.x) <= box.size.x / 2 && Math.Abs(d.y) <= box.size.y / 2 && Math.Abs(d.z) <= box.size.z / 2;
    }
}
