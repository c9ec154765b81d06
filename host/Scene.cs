// Builds in code the scene and the prefabs that the Unity editor would hold, with placeholder art (named clips and
// materials, empty renderers), and loads the scene into the engine. Every target's collider is centred on its object.
using System.Linq;
using UnityEngine;

/// <summary>
/// Load creates its objects with Make, which only builds them, and hands the finished roots to
/// Engine.Load at the end, so every script's fields are set before its Awake runs.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Load sets this and Fire reads it, so calling Fire before Load throws.
    /// </summary>
    public static BeamRaycast Beam { get; private set; }

    public static void Load()
    {
        // Clearing first lets Load run again without the old objects, the pending Invokes and
        // Destroys, or the clock carrying over.
        Engine.Clear();
        // A 100 by 1 by 100 box centred at y -0.5 has its top face at y 0, the floor that falling
        // bodies come to rest on.
        var ground = Make("Ground", new Vector3(0, -0.5f, 0));
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        ground.AddComponent<DirtController>();

        var game = Make("GameManager", Vector3.zero);
        var manager = game.AddComponent<GameManager>();
        manager.skyBoxNormal = new Material { name = "Sky Normal" };
        manager.skyBoxHappy = new Material { name = "Sky Happy" };
        manager.fogNormal = new Color(0.6f, 0.8f, 1f);
        manager.fogHappy = new Color(1f, 0.8f, 0.6f);
        var duckSpawn = game.AddComponent<DuckSpawn>();
        // The ducks, the dog, the round-end dogs, Top Score and the logo are prefabs: they are
        // never given to Engine.Load, so they get no Awake and no frames, and FindObjectsOfType
        // can't see them until Object.Instantiate copies them into the scene.
        duckSpawn.prefab1 = Duck("Duck Black");
        duckSpawn.prefab2 = Duck("Duck Blue");
        duckSpawn.prefab3 = Duck("Duck Red");
        game.AddComponent<DogSpawn>().prefab = Dog();
        game.AddComponent<AudioSource>();
        Clips(game.AddComponent<GameAudio>());
        var roundEndSpawn = game.AddComponent<RoundEndSpawn>();
        roundEndSpawn.dogLaughing = RoundEndDog("Dog Laughing");
        roundEndSpawn.dog1Duck = RoundEndDog("Dog 1 Duck");
        roundEndSpawn.dog2Ducks = RoundEndDog("Dog 2 Ducks");
        roundEndSpawn.dog3Ducks = RoundEndDog("Dog 3 Ducks");
        var logo = Logo(Digits<TopScoreManager>("Top Score"));
        game.AddComponent<GameEndSpawn>().logoMenu = logo;

        var hits = Make("Hits", Vector3.zero);
        hits.AddComponent<ScoreDucksManager>();
        var quota = Make("Quota", Vector3.zero);
        quota.AddComponent<DucksBarManager>();
        // Ten hit markers and ten quota bars, each pair sharing index i from 0 to 9.
        for (var i = 0; i < 10; i++)
        {
            var hit = Make("Hit " + i, Vector3.zero, hits);
            hit.AddComponent<Animator>();
            hit.AddComponent<ScoreDuckManager>().index = i;
            var bar = Make("Bar " + i, Vector3.zero, quota);
            bar.AddComponent<Renderer>();
            bar.AddComponent<RendererToggle>();
            bar.AddComponent<DuckBarManager>().index = i;
        }
        var bullets = Make("Bullets", Vector3.zero);
        bullets.AddComponent<Animator>();
        bullets.AddComponent<BulletsManager>();

        var plant = Make("Pipe Plant", new Vector3(2.5f, 0, 1.5f));
        plant.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Down")
            .Add("Down", "Up", "PlantUp").Add("Up", "Down", "PlantDown");
        // The stem sits 0.5 above the plant, at (2.5, 0.5, 1.5), so its box of height 1 spans y 0
        // to 1.
        var stem = Target(Make("Plant", new Vector3(0, 0.5f, 0), plant), new Vector3(0.3f, 1, 0.3f));
        stem.AddComponent<PipePlantTarget>().manager = plant.AddComponent<PipePlantManager>();

        // The body is kinematic, so Physics.Simulate never moves it, and its 0.3 box stays centred
        // at (-2.5, 1.5, 2).
        var gravityTarget = Target(Make("Gravity Target", new Vector3(-2.5f, 1.5f, 2f)), new Vector3(0.3f, 0.3f, 0.3f));
        var body = gravityTarget.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        gravityTarget.AddComponent<GravityTarget>();

        var zapper = Make("Zapper", new Vector3(0, 0.5f, -2f));
        var beam = Make("Beam", Vector3.zero, zapper);
        zapper.AddComponent<Zapper>().beam = Beam = beam.AddComponent<BeamRaycast>();
        beam.AddComponent<BeamLight>();

        // Awake runs root by root in this order, so the scripts on the GameManager object wake
        // before the rest; the Score digits, unlike Top Score, are loaded directly.
        foreach (var root in new[] { game, ground, Digits<ScoreManager>("Score"), hits, quota, bullets, plant, gravityTarget, zapper })
            Engine.Load(root);
        // The copy, named Logo(Clone), is placed at (0, 0.5, 2.5); its topScorePrefab still points
        // at the unloaded Top Score prefab, because Instantiate remaps only references inside the
        // logo's own hierarchy.
        Object.Instantiate(logo, new Vector3(0f, 0.5f, 2.5f), Quaternion.identity);
    }

    // Turns the beam to the spot, presses the trigger and runs one frame.
    public static void Fire(Vector3 at)
    {
        // The beam sits at the zapper, (0, 0.5, -2); for "fire 0 0.5 2" the direction is (0, 0,
        // 4), so the beam's up axis turns to +z.
        Beam.transform.up = at - Beam.transform.position;
        // Engine.Step clears pressed buttons at its end, so only this frame's Update sees the
        // press, and that is where the Zapper checks it.
        Input.Press("Fire1");
        Engine.Step();
    }

    /// <summary>
    /// Setting parent keeps the world position, so localPosition is set afterwards, which makes the
    /// given position relative to the parent.
    /// </summary>
    static GameObject Make(string name, Vector3 localPosition, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    static GameObject Target(GameObject gameObject, Vector3 size)
    {
        gameObject.tag = "Target";
        gameObject.AddComponent<BoxCollider>().size = size;
        return gameObject;
    }

    // Names each of the script's clips after its field.
    static void Clips(MonoBehaviour script)
    {
        // Each public AudioClip field gets a new clip named after the field with "Clip" removed,
        // so a field named shotClip would hold a clip named shot.
        foreach (var field in script.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(script, new AudioClip { name = field.Name.Replace("Clip", "") });
    }

    /// <summary>
    /// T goes on the parent, and six children carry Digit 0 to 5, the digits that Look reads.
    /// </summary>
    static GameObject Digits<T>(string name) where T : Component
    {
        var score = Make(name, Vector3.zero);
        score.AddComponent<T>();
        for (var i = 0; i < 6; i++)
        {
            var digit = Make("Digit " + i, Vector3.zero, score);
            digit.AddComponent<Animator>();
            digit.AddComponent<ScoreDigitManager>().Digit = i;
        }
        return score;
    }

    static GameObject Duck(string name)
    {
        var duck = Make(name, Vector3.zero);
        // Without gravity the duck moves only by its velocity and never comes to rest on the
        // ground.
        duck.AddComponent<Rigidbody>().useGravity = false;
        duck.AddComponent<Animator>();
        duck.AddComponent<AudioSource>();
        duck.AddComponent<Renderer>();
        duck.AddComponent<SpriteShadow>();
        var manager = duck.AddComponent<DuckManager>();
        duck.AddComponent<DuckMoves>();
        duck.AddComponent<DuckAnimationModes>();
        Clips(duck.AddComponent<DuckAudio>());
        duck.AddComponent<DuckHappyEnd>();
        // The head is made first, so it is child 0; the head and the body both pass hits to the
        // same DuckManager.
        var head = Make("Head", new Vector3(0, 0.1f, 0.3f), duck);
        head.tag = "Target";
        head.AddComponent<SphereCollider>().radius = 0.1f;
        head.AddComponent<DuckTarget>().duckManager = manager;
        Target(Make("Body", Vector3.zero, duck), new Vector3(0.2f, 0.2f, 0.3f)).AddComponent<DuckTarget>().duckManager = manager;
        return duck;
    }

    static GameObject Dog()
    {
        var dog = Target(Make("Dog", Vector3.zero), new Vector3(0.5f, 0.5f, 0.2f));
        dog.AddComponent<Rigidbody>().useGravity = false;
        dog.AddComponent<Renderer>();
        dog.AddComponent<SpriteShadow>();
        dog.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Idle")
            .Add("Idle", "Walking", null).Add("Walking", "Barking", "Jump").Add("Barking", "Jumping", null, 0.5f)
            .Add("Jumping", "Gone", null, 1f, "DetroyDog");
        dog.AddComponent<DogTarget>();
        dog.AddComponent<DogWalkingManager>();
        return dog;
    }

    static GameObject RoundEndDog(string name)
    {
        // Round-end dogs get no Rigidbody, so Physics.Simulate never moves them.
        var dog = Target(Make(name, Vector3.zero), new Vector3(0.5f, 0.5f, 0.2f));
        dog.AddComponent<DogLaughingMovement>();
        dog.AddComponent<DestroyWithDelay>();
        dog.AddComponent<Animator>();
        dog.AddComponent<DogTarget>();
        return dog;
    }

    static GameObject Logo(GameObject topScore)
    {
        var logo = Make("Logo", Vector3.zero);
        logo.AddComponent<LogoManager>().topScorePrefab = topScore;
        var options = Make("Options", new Vector3(0, -0.3f, 0), logo);
        options.AddComponent<LogoOptionsManager>();
        options.AddComponent<ColliderToggle>().enabled = true;
        var turn = new RuntimeAnimatorController("Idle").Add("Idle", "Turning", "Rotate360").Add("Turning", "Idle", null, 1f, "PlayNewGame");
        for (var i = 0; i < 3; i++)
        {
            // The options are Game A, B and C at x -0.6, 0 and 0.6 below the logo, with
            // optionIndex 0 to 2.
            var option = Target(Make("Game " + "ABC"[i], new Vector3(0.6f * (i - 1), 0, 0), options), new Vector3(0.5f, 0.2f, 0.1f));
            option.AddComponent<Animator>().runtimeAnimatorController = turn;
            option.AddComponent<OptionTarget>().optionIndex = i;
        }
        return logo;
    }
}
