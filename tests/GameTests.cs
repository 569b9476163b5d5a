using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using NAIPersonalityFSM;
using NCell;
using NDisease;
using NMenu;
using NNonPlayerCell;
using NPlayerCell;
using NTrigger;
using NVirus;
using NWallSegment;
using Object = UnityEngine.Object;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Starts on a fresh level 0, built by the first builder.
    /// </summary>
    static void Load(params Action[] levels)
    {
        // The level list is static, so builders left by an earlier test are cleared before the new
        // ones are added; index 0 is always the first builder passed in.
        Engine.levels.Clear();
        Engine.levels.AddRange(levels);
        Application.LoadLevel(0);
        Engine.Frame(0);
    }

    /// <summary>
    /// Each frame advances by deltaTime, so Frames(12, 0.4f) covers 4.8 seconds of game time.
    /// </summary>
    static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame(deltaTime);
    }

    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        // The parent is assigned before the position, so the position is applied with the parent
        // already in place.
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.position = position;
        return made;
    }

    /// <summary>
    /// A cell with T, a rigidbody and a CellSegment grandchild; returns the segment.
    /// </summary>
    static GameObject Cell<T>(string name, Vector3 position = default) where T : Component, new()
    {
        // The three levels are cell root (with T and the rigidbody), then Nucleus, then the tagged
        // CellSegment, all at the same position; tests pass the segment around and climb back with
        // Root.
        GameObject cell = Make(name, position);
        cell.AddComponent<T>();
        cell.AddComponent<Rigidbody2D>();
        GameObject segment = Make("CellSegment", position, Make("Nucleus", position, cell.transform).transform);
        segment.tag = "CellSegment";
        segment.AddComponent<CircleCollider2D>();
        return segment;
    }

    /// <summary>
    /// Goes from any part of a cell to the component on its outermost ancestor; for a segment from
    /// Cell&lt;T&gt; that is the object holding T.
    /// </summary>
    static T Root<T>(GameObject segment) => segment.transform.root.GetComponent<T>();

    /// <summary>
    /// Simulates a collision: target gets OnCollisionEnter2D with a Collision2D built from the
    /// collider on `by`, so `by` needs a Collider2D.
    /// </summary>
    static void Hit(GameObject target, GameObject by) => target.SendMessage("OnCollisionEnter2D", new Collision2D(by.collider2D));

    /// <summary>
    /// T must be the type that declares the field, because GetField with these flags does not find
    /// private fields declared on a base type; a missing field gives a null FieldInfo and SetValue
    /// throws.
    /// </summary>
    static void Set<T>(T target, string field, object value) => typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    /// <summary>
    /// A trigger of type T over a 10 x 10 box at the origin, and its obstacle.
    /// </summary>
    static GameObject Trigger<T>(GameObject obstacle) where T : AreaTrigger, new()
    {
        GameObject trigger = Make(typeof(T).Name);
        // A 10 x 10 box at the origin reaches 5 units each way, so objects at (1, 1) to (3, 3) lie
        // inside and ones at (20, 0) or (30, 0) lie outside.
        trigger.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
        T script = trigger.AddComponent<T>();
        // With a null obstacle the field keeps its default, for triggers that need none.
        if (obstacle != null)
            Set<T>(script, "obstacle", obstacle);
        return trigger;
    }

    static GameObject Obstacle()
    {
        // Placed at (50, 0), outside any trigger box, with collider and renderer off so a test can
        // see the trigger switch them on.
        GameObject obstacle = Make("Obstacle", new Vector3(50, 0));
        obstacle.AddComponent<BoxCollider2D>().enabled = false;
        obstacle.AddComponent<SpriteRenderer>().enabled = false;
        return obstacle;
    }

    static GameObject DiseaseWall(Vector3 position = default)
    {
        GameObject wall = Make("Wall", position);
        wall.AddComponent<WallSegment>();
        DiseaseWall disease = wall.AddComponent<DiseaseWall>();
        // With cureVal 5 and minVelocity 2, a player hit at speed 1 cures nothing while one at
        // speed 3 earns 5 cure.
        disease.cureVal = 5;
        disease.minVelocity = 2;
        // The emitter sits one unit above the wall; the cure test expects the shine particle to
        // appear at this position.
        Make("DiseaseEmitter", position + new Vector3(0, 1), wall.transform);
        return wall;
    }

    /// <summary>
    /// A level manager with T and LevelTransition, its menu and pause panels set.
    /// </summary>
    static T Manager<T>() where T : trigger_win, new()
    {
        GameObject manager = Make("GameManager");
        T win = manager.AddComponent<T>();
        manager.AddComponent<LevelTransition>();
        // The menu and pause fields belong to trigger_win, so they are set through that type for
        // any derived T.
        Set<trigger_win>(win, "menu", Make("Menu"));
        Set<trigger_win>(win, "pause", Make("Pause"));
        return win;
    }

    static string Output(Action action)
    {
        // Both streams go into one buffer; the finally block puts the originals back even if the
        // action throws.
        TextWriter output = Console.Out, error = Console.Error;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        Console.SetError(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return captured.ToString();
    }

    [Fact]
    public void CircleGeneratorBuildsAClosedClockwiseCircle()
    {
        Load(() => { });
        GameObject wall = Make("Wall");
        // At scale 2 the test expects every point 3 units from the centre, the first and last
        // points to meet, and the second point below the x axis, that is, the points run
        // clockwise.
        wall.transform.localScale = new Vector3(2, 2, 1);
        EdgeCollider2D edge = wall.AddComponent<EdgeCollider2D>();
        wall.AddComponent<CircularEdgeColliderGenerator>();

        Vector2[] points = edge.points;
        Assert.Equal(360, points.Length);
        Assert.All(points, point => Assert.Equal(3, point.magnitude, 3));
        Assert.Equal(0, (points[0] - points[359]).magnitude, 3);
        Assert.True(points[1].y < 0 && points[358].y > 0);

        // Without an EdgeCollider2D the generator is expected to log a message rather than throw.
        string log = Output(() => Make("Bare").AddComponent<CircularEdgeColliderGenerator>());
        Assert.Contains("EdgeCollider2D missing", log);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void FastPlayerHitCuresADiseaseWall()
    {
        // These are assigned inside the builder, which runs during Load, so they are only usable
        // afterwards.
        GameObject segment = null, stranger = null, wall = null;
        Load(() =>
        {
            segment = Cell<PlayerCell>("PlayerCell");
            stranger = Cell<Virus>("Virus");
            wall = DiseaseWall(new Vector3(3, 0));
        });
        Frames(1);
        int destroyed = 0;
        // Counts destroy callbacks, so the test can check the wall is cured exactly once.
        wall.GetComponent<DiseaseWall>().setDestroy(() => destroyed++);
        PlayerCell player = Root<PlayerCell>(segment);
        // Speed 1 is below minVelocity 2, and the virus's speed 9 is ignored because it is not the
        // player, so neither hit cures.
        player.rigidbody2D.velocity = new Vector2(1, 0);
        Root<Virus>(stranger).rigidbody2D.velocity = new Vector2(9, 0);
        Hit(wall, segment);
        Hit(wall, stranger);
        Frames(1);
        Assert.Equal(0, player.cure);
        Assert.NotNull(wall.GetComponent<DiseaseWall>());

        // At speed 3 the hit passes the threshold: the player gains cureVal 5, the DiseaseWall and
        // its emitter are removed and a ShineParticle clone appears at the emitter's (3, 1).
        player.rigidbody2D.velocity = new Vector2(3, 0);
        Hit(wall, segment);
        Frames(1);
        Assert.Equal(5, player.cure);
        Assert.Null(wall.GetComponent<DiseaseWall>());
        Assert.Equal(1, destroyed);
        Assert.Null(GameObject.Find("DiseaseEmitter"));
        Assert.Equal(new Vector3(3, 1).ToString(), GameObject.Find("ShineParticle(Clone)").transform.position.ToString());
    }

    [Fact]
    public void CellActiveTriggerWakesItsEnemiesUntilTheCooldownRunsOut()
    {
        GameObject trigger = null, player = null, virusSegment = null;
        Cell virus = null, whiteCell = null, basicCell = null, outside = null;
        Load(() =>
        {
            trigger = Trigger<CellActiveTrigger>(null);
            player = Cell<PlayerCell>("PlayerCell", new Vector3(20, 0));
            virusSegment = Cell<Virus>("Virus", new Vector3(1, 1));
            virus = Root<Virus>(virusSegment);
            whiteCell = Root<NonPlayerCell>(Cell<NonPlayerCell>("White", new Vector3(2, 2)));
            whiteCell.gameObject.AddComponent<AIWhiteBloodCell>();
            basicCell = Root<NonPlayerCell>(Cell<NonPlayerCell>("Basic", new Vector3(3, 3)));
            basicCell.gameObject.AddComponent<AIBasic>();
            outside = Root<Virus>(Cell<Virus>("Outside", new Vector3(30, 0)));
        });
        Frames(1);
        Cell[] cells = { virus, whiteCell, basicCell, outside };
        // Every cell starts disabled, so any enabled cell afterwards was woken by the trigger.
        foreach (Cell cell in cells)
            cell.deactivate();

        // A virus segment entering wakes nothing; only the player does.
        trigger.SendMessage("OnTriggerEnter2D", virusSegment.collider2D);
        Assert.All(cells, cell => Assert.False(cell.enabled));
        trigger.SendMessage("OnTriggerEnter2D", player.collider2D);
        // Only the virus and the white blood cell inside the box wake; the AIBasic cell and the
        // virus outside the box stay off.
        Assert.Equal(new[] { true, true, false, false }, cells.Select(cell => cell.enabled));

        trigger.SendMessage("OnTriggerExit2D", player.collider2D);
        // Still awake 4.8 seconds after the player leaves, and still awake after re-entering and
        // staying 2 more seconds.
        Frames(12, 0.4f);
        Assert.True(virus.enabled);
        trigger.SendMessage("OnTriggerEnter2D", player.collider2D);
        Frames(5, 0.4f);
        Assert.True(virus.enabled);

        trigger.SendMessage("OnTriggerExit2D", player.collider2D);
        // 5.2 seconds after the last exit the cooldown has run out and both woken cells are off
        // again.
        Frames(13, 0.4f);
        Assert.False(virus.enabled || whiteCell.enabled);
    }

    [Fact]
    public void CellsAreCuredEnablesTheObstacleOnceEveryCurableCellIsCured()
    {
        GameObject obstacle = null, player = null, first = null, second = null;
        Load(() =>
        {
            obstacle = Obstacle();
            Trigger<CellsAreCured>(obstacle);
            player = Cell<PlayerCell>("PlayerCell", new Vector3(20, 0));
            first = Make("First", new Vector3(1, 1));
            second = Make("Second", new Vector3(-1, 1));
            Set(first.AddComponent<NonPlayerCell>(), "dCount", 2);
            Set(second.AddComponent<NonPlayerCell>(), "dCount", 1);
            NonPlayerCell incurable = Make("Incurable", new Vector3(2, 2)).AddComponent<NonPlayerCell>();
            Set(incurable, "dCount", 3);
            // The incurable cell and the healthy one with no dCount set are expected not to hold
            // back the obstacle.
            Set(incurable, "curable", false);
            Make("Healthy", new Vector3(3, 3)).AddComponent<NonPlayerCell>();
        });
        Frames(1);
        // 10 cure covers the 2 + 1 disease counts of the two curable cells.
        Root<PlayerCell>(player).addCure(10);

        Hit(first, player);
        // Curing only the first leaves the second diseased, so the obstacle stays off.
        Assert.False(obstacle.collider2D.enabled);
        Hit(second, player);
        Assert.True(obstacle.collider2D.enabled);
    }

    [Fact]
    public void DiseaseCellsDeadDestroysTheObstacleOnceEveryCellInTheAreaIsGone()
    {
        GameObject obstacle = null, first = null, second = null;
        Load(() =>
        {
            obstacle = Obstacle();
            Trigger<DiseaseCellsDead>(obstacle);
            first = Make("First", new Vector3(1, 1));
            first.AddComponent<Virus>();
            second = Make("Second", new Vector3(-1, 1));
            second.AddComponent<NonPlayerCell>();
            Make("Outside", new Vector3(30, 0)).AddComponent<Virus>();
        });
        Frames(1);
        // The obstacle survives while the second cell in the area remains; the virus at (30, 0) is
        // outside and does not count.
        Object.Destroy(first);
        Frames(1);
        Assert.True(obstacle);
        Object.Destroy(second);
        Frames(1);
        // A destroyed engine object converts to false, so this checks the obstacle itself is gone.
        Assert.False(obstacle);
    }

    [Fact]
    public void DiseaseCellsEndRevealsTheObstacleOnceTheAreaIsEmpty()
    {
        GameObject obstacle = null, cell = null, emptyObstacle = null, emptyTrigger = null, player = null;
        Load(() =>
        {
            obstacle = Obstacle();
            Trigger<DiseaseCellsEnd>(obstacle);
            cell = Make("Cell", new Vector3(1, 1));
            cell.AddComponent<NonPlayerCell>();
            emptyObstacle = Obstacle();
            emptyTrigger = Trigger<DiseaseCellsEnd>(emptyObstacle);
            emptyTrigger.transform.position = new Vector3(100, 0);
            player = Cell<PlayerCell>("PlayerCell", new Vector3(20, 0));
        });
        Frames(1);
        // A cell inside the area keeps the obstacle hidden.
        Assert.False(obstacle.collider2D.enabled || obstacle.renderer.enabled);
        Object.Destroy(cell);
        Frames(1);
        Assert.True(obstacle.collider2D.enabled && obstacle.renderer.enabled);

        // The second trigger at (100, 0) has no cells in its area, so the player entering is
        // expected to reveal its obstacle at once.
        emptyTrigger.SendMessage("OnTriggerEnter2D", player.collider2D);
        Assert.True(emptyObstacle.collider2D.enabled && emptyObstacle.renderer.enabled);
    }

    [Fact]
    public void DiseaseWallsCuredRemovesTheObstacleBelowTwentyPercent()
    {
        GameObject obstacle = null;
        GameObject[] walls = null;
        Load(() =>
        {
            obstacle = Obstacle();
            Trigger<DiseaseWallsCured>(obstacle);
            walls = Enumerable.Range(0, 5).Select(i => DiseaseWall(new Vector3(i, 0))).ToArray();
            Make("PlainWall").AddComponent<WallSegment>();
        });
        Frames(3);
        // Four of five cured leaves 1 in 5, exactly twenty percent, which is not below it, so the
        // obstacle stays.
        foreach (GameObject wall in walls.Take(4))
            Object.Destroy(wall.GetComponent<DiseaseWall>());
        Frames(1);
        Assert.True(obstacle);
        Object.Destroy(walls[4].GetComponent<DiseaseWall>());
        Frames(1);
        Assert.False(obstacle);
    }

    [Fact]
    public void AreaTriggerGizmoDrawsItsCollider()
    {
        Load(() => { });
        GameObject circle = Make("Circle", new Vector3(1, 2));
        circle.AddComponent<CircleCollider2D>().radius = 2;
        circle.AddComponent<AreaTrigger>();
        GameObject box = Trigger<AreaTrigger>(null);

        // Each gizmo line matches the collider: the circle's centre and radius, and the box's 10 x
        // 10 size at the origin.
        Assert.Contains("wire sphere at (1, 2, 0), radius 2", Output(() => circle.SendMessage("OnDrawGizmos")));
        Assert.Contains("wire cube at (0, 0, 0), size (10, 10, 0)", Output(() => box.SendMessage("OnDrawGizmos")));
    }

    [Fact]
    public void SpikyWallDamagesAndKnocksBackAHittingSegmentsCellUntilItDies()
    {
        GameObject segment = null, stranger = null;
        SpikyWall spikes = null;
        Load(() =>
        {
            spikes = Make("Spikes").AddComponent<SpikyWall>();
            spikes.damage = 50;
            spikes.knockback = 10;
            segment = Cell<Virus>("Virus", new Vector3(3, 4));
            stranger = Cell<Virus>("Other", new Vector3(3, 4));
            // Untagged, this segment's hits are expected to be ignored, leaving its cell's
            // velocity at zero.
            stranger.tag = "Untagged";
        });
        Frames(1);
        Virus virus = Root<Virus>(segment), other = Root<Virus>(stranger);
        int destroyed = 0;
        virus.onDestroy = () => destroyed++;
        Hit(spikes.gameObject, stranger);
        Hit(spikes.gameObject, stranger);
        Hit(spikes.gameObject, segment);
        Frames(1);
        Assert.Equal(Vector2.zero, other.rigidbody2D.velocity);
        // The segment at (3, 4) is 5 units from the spikes at the origin; the unit direction (0.6,
        // 0.8) times knockback 10 gives (6, 8).
        Assert.Equal("(6, 8)", virus.rigidbody2D.velocity.ToString());
        Assert.True(virus && other);

        // The second hit of 50 damage destroys the cell, and onDestroy runs once.
        Hit(spikes.gameObject, segment);
        Frames(1);
        Assert.False(virus);
        Assert.True(other);
        Assert.Equal(1, destroyed);
    }

    [Fact]
    public void DiseasedCellTakesOnlyTheCureItNeedsAndCallsOnCureOnce()
    {
        GameObject player = null;
        NonPlayerCell cell = null;
        Load(() =>
        {
            player = Cell<PlayerCell>("PlayerCell");
            cell = Make("Cell").AddComponent<NonPlayerCell>();
            Set(cell, "dCount", 3);
        });
        Frames(1);
        int cured = 0;
        cell.onCure = () => cured++;
        PlayerCell playerCell = Root<PlayerCell>(player);
        playerCell.addCure(1);
        Hit(cell.gameObject, player);
        // One hit spends the player's single cure: dCount drops from 3 to 2 and the cell is not
        // yet cured.
        Assert.Equal((0, 2, 0), (playerCell.cure, cell.getDCount(), cured));
        playerCell.addCure(5);
        Hit(cell.gameObject, player);
        Hit(cell.gameObject, player);
        // With 5 cure the next hit takes only the 2 still needed, leaving 3; the third hit changes
        // nothing and onCure has fired once.
        Assert.Equal((3, 0, 1), (playerCell.cure, cell.getDCount(), cured));
    }

    [Fact]
    public void SpringyWallLaunchesAndLosesItsSpringiness()
    {
        GameObject wall = null;
        WallSpringifier springifier = null;
        Load(() =>
        {
            springifier = Make("Springifier").AddComponent<WallSpringifier>();
            springifier.destroyFlag = 2;
            wall = Make("Wall");
            wall.AddComponent<SpringJoint2D>().frequency = 2;
            wall.AddComponent<WallSegment>().OriginalFrequency = 2;
            SpringyWall springy = wall.AddComponent<SpringyWall>();
            springy.pullbackAmount = 1;
            springy.launchSpeed = 10;
            springy.springifier = springifier.gameObject;
        });
        Frames(1);
        SpringJoint2D spring = wall.GetComponent<SpringJoint2D>();
        WallSegment segment = wall.GetComponent<WallSegment>();
        void Launch(bool bounce)
        {
            // At 0.9 the wall is short of pullbackAmount 1, so the spring frequency stays at 2.
            wall.transform.position = new Vector3(0.9f, 0);
            Frames(1, 0.25f);
            Assert.Equal(2, spring.frequency);
            wall.transform.position = new Vector3(1, 0);
            Frames(1, 0.25f);
            wall.transform.position = Vector3.zero;
            springifier.bounceFlag = bounce;
            // Released from full pullback, the spring and the segment's stored frequency both read
            // launchSpeed 10 three frames later, then return to 2 on the next frame.
            Frames(3, 0.25f);
            Assert.Equal((10, 10), (spring.frequency, segment.OriginalFrequency));
            Frames(1, 0.25f);
            Assert.Equal((2, 2), (spring.frequency, segment.OriginalFrequency));
        }

        Launch(false);
        // destroyFlag 2 drops to 1 after a launch without bounce, a bounced launch leaves it at 1,
        // and the next unbounced launch removes SpringyWall.
        Assert.Equal(1, springifier.destroyFlag);
        Launch(true);
        Assert.Equal(1, springifier.destroyFlag);
        Launch(false);
        Assert.Null(wall.GetComponent<SpringyWall>());
    }

    [Fact]
    public void TriangulatorCoversAConcavePolygonInEitherWinding()
    {
        // An L shape: a 2 x 2 square missing a 1 x 1 corner, with area 3 and one reflex vertex at
        // (1, 1).
        Vector2[] shape = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(0, 2) };
        foreach (Vector2[] points in new[] { shape, shape.Reverse().ToArray() })
        {
            int[] indices = new Triangulator(points).Triangulate();
            // Six vertices give four triangles, that is 12 indices.
            Assert.Equal(12, indices.Length);
            float area = 0;
            for (int i = 0; i < indices.Length; i += 3)
            {
                Vector2 a = points[indices[i]], b = points[indices[i + 1]], c = points[indices[i + 2]];
                // Half the absolute cross product is each triangle's area; the four must sum to
                // the polygon's 3 in either winding.
                area += Math.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
            }
            Assert.Equal(3, area, 3);
        }
        // Two points form no triangle, so the result is empty.
        Assert.Empty(new Triangulator(shape.Take(2).ToArray()).Triangulate());
    }

    [Fact]
    public void EliminateDiseaseWinFillsTheBarsAndMovesOnOnceWon()
    {
        eliminate_disease_win win = null;
        GameObject[] bars = null, walls = null;
        Virus virus = null;
        Load(() =>
        {
            // A second, empty builder gives the win something to load as level 1.
            win = Manager<eliminate_disease_win>();
            bars = new[] { "ProgressMeterDisease", "ProgressMeterEnemy" }.Select(name => Make(name)).ToArray();
            foreach (GameObject bar in bars)
            {
                bar.AddComponent<Renderer>();
                bar.AddComponent<LifeBar>();
                Make("Fill", default, bar.transform).AddComponent<SpriteRenderer>();
            }
            walls = Enumerable.Range(0, 10).Select(i => DiseaseWall(new Vector3(i, 0))).ToArray();
            virus = Root<Virus>(Cell<Virus>("Virus"));
        }, () => { });
        Frames(4);
        Assert.All(bars, bar => Assert.Equal("progresshalf", bar.renderer.material.mainTexture.name));

        foreach (GameObject wall in walls.Take(8))
            Object.Destroy(wall.GetComponent<DiseaseWall>());
        Object.Destroy(virus.gameObject);
        Frames(1);
        // With two of ten walls and no virus left, the disease bar is expected at cutoff 0.112 and
        // the enemy bar at 0.
        Assert.Equal(new[] { 0.112f, 0 }, bars.Select(bar => (float)Math.Round(bar.renderer.material.GetFloat("_Cutoff"), 3)));
        Assert.False(win.winner);

        // Leaving one of ten walls is expected to count as won, and the progress marker shows the
        // complete sprite.
        Object.Destroy(walls[8].GetComponent<DiseaseWall>());
        Frames(1);
        Assert.True(win.winner);
        ProgClick marker = Object.FindObjectOfType<ProgClick>();
        Assert.Equal("progresscomplete", marker.GetComponent<SpriteRenderer>().sprite.name);

        marker.gameObject.SendMessage("OnMouseDown");
        // The click does not load the next level within 5 frames, but does within 12.
        Frames(5);
        Assert.Equal(0, Application.loadedLevel);
        Frames(7);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void KillTheVirusWinLoadsTheNextLevelAndGoesBackToTheFirstAfterTheLast()
    {
        Action level = () =>
        {
            Manager<kill_the_virus_win>();
            Make("Virus").AddComponent<Virus>();
        };
        Load(level, level);
        // Reset because PlayerPrefs keeps its value between tests.
        PlayerPrefs.SetInt("LevelsUnlocked", 0);
        foreach (int next in new[] { 1, 0 })
        {
            Frames(3);
            Object.Destroy(Object.FindObjectOfType<Virus>().gameObject);
            // Winning waits more than 5 frames before loading; after the last of the two levels it
            // goes back to level 0.
            Frames(5);
            Assert.NotEqual(next, Application.loadedLevel);
            Frames(10);
            Assert.Equal(next, Application.loadedLevel);
        }
        // Two wins leave two levels unlocked.
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void TriggerWinCountsWallsAboveTheAllowanceAndNeverLowersTheUnlockedLevels()
    {
        GameObject[] walls = null;
        trigger_win win = null;
        Load(() =>
        {
            win = Manager<kill_the_virus_win>();
            Make("Virus").AddComponent<Virus>();
            walls = Enumerable.Range(0, 20).Select(i => DiseaseWall(new Vector3(i, 0))).ToArray();
        }, () => { });
        Frames(3);
        foreach (GameObject wall in walls.Take(15))
            Object.Destroy(wall.GetComponent<DiseaseWall>());
        Frames(1);
        // Five walls left give 3, and two left give 0, so two walls are allowed before counting
        // starts.
        Assert.Equal(3, win.getDiseaseCells());
        foreach (GameObject wall in walls.Skip(15).Take(3))
            Object.Destroy(wall.GetComponent<DiseaseWall>());
        Frames(1);
        Assert.Equal(0, win.getDiseaseCells());
        win.addEnemy(2);
        // The one Virus plus the added 2 makes 3 enemies.
        Assert.Equal(3, win.getEnemyCount());

        PlayerPrefs.SetInt("LevelsUnlocked", 5);
        Object.Destroy(Object.FindObjectOfType<Virus>().gameObject);
        Frames(15);
        Assert.Equal(1, Application.loadedLevel);
        // Winning level 0 with 5 already unlocked leaves the value at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsUnlocked"));
    }
}
