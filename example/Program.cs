// The start: does the engine's part for two levels. It builds each level's scene in code, runs
// frames, and delivers the collisions and the click that the engine's physics and input would, with
// SendMessage. Private serialized fields are set by reflection, as the engine's scene loading would.
using System;
using System.Reflection;
using UnityEngine;
using NDisease;
using NMenu;
using NPlayerCell;
using NVirus;
using NWallSegment;
using Object = UnityEngine.Object;

static class Example
{
    /// <summary>
    /// Each Step runs its frames before printing, so a printed line shows the state after the
    /// actions above it.
    /// </summary>
    static void Main()
    {
        // Builders are taken in order, so this one makes level 0, with two disease walls and an
        // eliminate_disease_win manager. The next one makes level 1, with no walls.
        Engine.levels.Add(() => Level<eliminate_disease_win>(2));
        Engine.levels.Add(() => Level<kill_the_virus_win>(0));
        Application.LoadLevel(0);
        Step("level 0 loaded and started", 5);

        GameObject player = GameObject.Find("PlayerCell");
        GameObject segment = GameObject.Find("CellSegment");
        // A speed of 1 is below the walls' minVelocity of 2, so this hit should leave cure
        // unchanged. The later hits at speed 5 are fast enough to cure.
        player.rigidbody2D.velocity = new Vector2(1, 0);
        Hit(GameObject.Find("Wall"), segment);
        Step("slow hit on a wall");
        player.rigidbody2D.velocity = new Vector2(5, 0);
        foreach (DiseaseWall wall in Object.FindObjectsOfType<DiseaseWall>())
            Hit(wall.gameObject, segment);
        Step("fast hits on both walls");
        // Destroy is carried out at the end of a frame, so a Step has to run before
        // FindObjectOfType stops finding the dead virus.
        while (Object.FindObjectOfType<Virus>())
        {
            SpikeVirus();
            Step("the spiky wall hits the virus");
        }
        Object.FindObjectOfType<ProgClick>().gameObject.SendMessage("OnMouseDown");
        Step("click on the completion marker, fade", 6);

        Step("level 1 started", 3);
        // No Step runs between these, so both hits land on the same virus within one frame.
        SpikeVirus();
        SpikeVirus();
        Step("the spiky wall kills the virus, fade", 7);
    }

    /// <summary>
    /// Runs at load time. The walls argument counts the disease walls, placed at x 3 and y 0, 2, 4
    /// and so on.
    /// </summary>
    static void Level<T>(int walls) where T : trigger_win, new()
    {
        GameObject manager = new GameObject("GameManager");
        T win = manager.AddComponent<T>();
        manager.AddComponent<LevelTransition>();
        GameObject menu = new GameObject("Menu");
        // An inactive menu is skipped by GameObject.Find and FindObjectsOfType until it is
        // activated.
        menu.SetActive(false);
        Set(win, "menu", menu);
        Set(win, "pause", new GameObject("Pause"));
        foreach (string name in new[] { "ProgressMeterDisease", "ProgressMeterEnemy" })
        {
            GameObject bar = new GameObject(name);
            // Fill reports 1 - _Cutoff, so a cutoff of 1 prints 0 until the game changes it.
            bar.AddComponent<Renderer>().material.SetFloat("_Cutoff", 1);
            bar.AddComponent<LifeBar>();
            Child("Fill", bar).AddComponent<SpriteRenderer>();
        }
        Cell<PlayerCell>("PlayerCell", "Nucleus").AddComponent<CircleCollider2D>();
        for (int i = 0; i < walls; i++)
        {
            GameObject wall = new GameObject("Wall");
            wall.transform.position = new Vector3(3, 2 * i);
            wall.AddComponent<WallSegment>();
            DiseaseWall disease = wall.AddComponent<DiseaseWall>();
            disease.cureVal = 5;
            disease.minVelocity = 2;
            Child("DiseaseEmitter", wall);
        }
        Cell<Virus>("Virus", "Body").transform.position = new Vector3(-3, 0);
        SpikyWall spikes = new GameObject("SpikyWall").AddComponent<SpikyWall>();
        spikes.damage = 60;
        spikes.knockback = 4;
    }

    /// <summary>
    /// A cell with a rigidbody, a child, and a CellSegment grandchild; returns the child.
    /// </summary>
    static GameObject Cell<T>(string name, string part) where T : Component, new()
    {
        GameObject cell = new GameObject(name);
        cell.AddComponent<T>();
        cell.AddComponent<Rigidbody2D>();
        GameObject child = Child(part, cell);
        GameObject segment = Child("CellSegment", child);
        // SpikyWall acts only on a segment carrying this tag.
        segment.tag = "CellSegment";
        segment.AddComponent<CircleCollider2D>();
        return child;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static void Set(trigger_win win, string field, object value)
    {
        // GetField with NonPublic does not return private fields of a base class, so the lookup
        // must name trigger_win, not the runtime type.
        typeof(trigger_win).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(win, value);
    }

    static void Hit(GameObject target, GameObject by)
    {
        target.SendMessage("OnCollisionEnter2D", new Collision2D(by.collider2D));
    }

    static void SpikeVirus()
    {
        // The child of the child is the virus's CellSegment, which carries the collider that Hit
        // needs.
        Hit(GameObject.Find("SpikyWall"), Object.FindObjectOfType<Virus>().transform.GetChild(0).GetChild(0).gameObject);
    }

    static void Step(string what, int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(0.25f);
        trigger_win win = Object.FindObjectOfType<trigger_win>();
        PlayerCell player = Object.FindObjectOfType<PlayerCell>();
        Console.WriteLine($"{what}: cure {player?.cure}, disease bar {Fill("ProgressMeterDisease")}, enemy bar {Fill("ProgressMeterEnemy")}, "
            + $"enemies {win.getEnemyCount()}, diseases {win.getDiseaseCells()}, won {win.winner}, level {Application.loadedLevel}, "
            + $"LevelsUnlocked {PlayerPrefs.GetInt("LevelsUnlocked")}");
    }

    static string Fill(string bar)
    {
        GameObject found = GameObject.Find(bar);
        // A cutoff of 0.112 prints 0.888. A bar that Find can't see prints hidden.
        return found ? (1 - found.renderer.material.GetFloat("_Cutoff")).ToString("0.###") : "hidden";
    }
}
