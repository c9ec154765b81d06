/*
 * Plays the game scene without a window, as a player would. Load sends console output into a
 * buffer, clears stored prefs, seeds the random generator with 1 and loads the scene; each test
 * then advances fixed time with Engine.Run or Engine.Step and fires at world points with
 * Scene.Fire. Results are read from the GameManager singleton, from animator parameters on the
 * HUD, and from the "sound: " lines that the audio stub prints into the buffer. The console,
 * PlayerPrefs and the singleton are shared by the whole process, so the assembly attribute keeps
 * tests from running in parallel, and every test calls Load first, directly or through StartGame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the host's scene and plays it as a player would: fire at a spot, wait, read the scripts and the HUD.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets an empty buffer before
    /// Load redirects the console into it.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    static GameManager Game => GameManager.SharedInstance;

    /// <summary>
    /// Keeps only the round's entries whose Object converts to true, which excludes null slots, so
    /// Length counts the ducks still present.
    /// </summary>
    static DuckManager[] Ducks => Game.roundDuckManagers.Where(d => d).ToArray();

    /// <summary>
    /// Takes the lines the AudioSource stub prints and joins the names in the order they were
    /// played. For example, "   1.20  sound: levelStart" and "   2.00  sound: roundStart" give
    /// "levelStart roundStart". Trim drops any carriage return left after splitting on '\n'.
    /// </summary>
    string Sounds => string.Join(" ", printed.ToString().Split('\n').Where(l => l.Contains("sound: ")).Select(l => l.Split("sound: ")[1].Trim()));

    /// <summary>
    /// The console is redirected before Scene.Load so that awake messages land in the buffer, and
    /// the top score is written after DeleteAll so it is the only stored pref.
    /// </summary>
    void Load(int topScore = 0)
    {
        Console.SetOut(printed);
        PlayerPrefs.DeleteAll();
        if (topScore > 0)
            PlayerPrefs.SetInt("TopScore", topScore);
        UnityEngine.Random.InitState(1);
        Scene.Load();
    }

    // Shoots option A, B or C on the menu and waits for the dog to bring on the first round.
    void StartGame(int option = 0, int topScore = 0)
    {
        Load(topScore);
        Engine.Run(1.2f);
        // The options sit 0.6 apart along x at height 0.2 and depth 2.5: option 0 gives x -0.6
        // (Game A), 1 gives 0 and 2 gives 0.6.
        Scene.Fire(new Vector3(0.6f * (option - 1), 0.2f, 2.5f));
        WaitFor(() => Ducks.Length > 0);
        Engine.Run(0.1f);
    }

    /// <summary>
    /// Steps until the condition holds or seconds / fixedDeltaTime frames have run, then asserts
    /// it. With a 0.02 s step, the default 20 s allows up to 1000 steps. A condition that is
    /// already true takes no step.
    /// </summary>
    static void WaitFor(Func<bool> condition, float seconds = 20)
    {
        for (var frames = 0; !condition() && frames < seconds / Time.fixedDeltaTime; frames++)
            Engine.Step();
        Assert.True(condition());
    }

    /// <summary>
    /// A head shot aims at the duck's first child and a body shot at its own origin. The shooting
    /// test shows that a body shot scores 100 and a head shot 150.
    /// </summary>
    static void Shoot(DuckManager duck, bool head = true) => Scene.Fire(head ? duck.transform.GetChild(0).position : duck.transform.position);

    /// <summary>
    /// Aims at a point meant to hit nothing; the shooting test shows the miss still spends a
    /// bullet.
    /// </summary>
    static void Miss() => Scene.Fire(new Vector3(0, 10, 5));

    // Shoots every duck of the round, or none, and waits for the next round or the game's end.
    static void PlayRound(bool shoot)
    {
        // The round is read before any shot so that the wait can tell a new round from this one.
        var round = Game.round;
        foreach (var duck in shoot ? Ducks : new DuckManager[0])
            Shoot(duck);
        // && binds tighter than ||, so either a later round that has ducks or an inactive game
        // ends the wait.
        WaitFor(() => Game.round > round && Ducks.Length > 0 || !Game.IsGameActive, 30);
        Engine.Run(0.1f);
    }

    /// <summary>
    /// Collects the digits under a parent whose name starts with the label, highest Digit first,
    /// each giving its animator's Number. "Top Score" does not start with "Score", so
    /// Shown("Score") reads only the score. For example, digits 5 to 0 holding 0,1,2,3,0,0 give
    /// "012300".
    /// </summary>
    static string Shown(string score) => string.Concat(Object.FindObjectsOfType<ScoreDigitManager>()
        .Where(d => d.transform.parent.gameObject.name.StartsWith(score)).OrderByDescending(d => d.Digit)
        .Select(d => d.GetComponent<Animator>().GetInteger("Number")));

    /// <summary>
    /// Single throws unless exactly one object matches, so each call also checks that the object is
    /// unique.
    /// </summary>
    static Animator AnimatorOf<T>(string name = null) where T : Component =>
        Object.FindObjectsOfType<T>().Single(c => name == null || c.gameObject.name == name).GetComponent<Animator>();

    [Fact]
    public void Start_TheMenuShowsTheStoredTopScoreASecondLater()
    {
        Load(12300);
        Engine.Run(0.9f);
        // An empty string means that no digit objects were found, since an unset Number still
        // reads 0 through the Animator stub.
        Assert.Equal("", Shown("Top Score"));
        Engine.Run(0.3f);
        Assert.Equal("012300", Shown("Top Score"));
        Assert.Equal("000000", Shown("Score"));
        Assert.Contains("GameManager awake", printed.ToString());
    }

    [Theory]
    [InlineData(0, "Game A", 1, 1)]
    [InlineData(1, "Game B", 11, 2)]
    [InlineData(2, "Game C", 21, 3)]
    public void Menu_ShootingAnOptionTurnsItAndStartsItsGame(int option, string name, int level, int ducks)
    {
        Load();
        Engine.Run(1.2f);
        Scene.Fire(new Vector3(0.6f * (option - 1), 0.2f, 2.5f));
        Assert.True(AnimatorOf<OptionTarget>(name).GetCurrentAnimatorStateInfo(0).IsName("Turning"));
        WaitFor(() => Ducks.Length > 0);
        // Levels 1, 11 and 21 give 1, 2 and 3 ducks per round, in agreement with the level table
        // test.
        Assert.Equal(level, Game.level);
        Assert.Equal(ducks, Ducks.Length);
        Assert.Empty(Object.FindObjectsOfType<OptionTarget>());
    }

    [Fact]
    public void DogIntro_TheDogWalksInJumpsAndTheFirstRoundBegins()
    {
        Load();
        Engine.Run(1.2f);
        Scene.Fire(new Vector3(-0.6f, 0.2f, 2.5f));
        Engine.Run(1.1f);
        var dog = AnimatorOf<DogWalkingManager>();
        var states = "";
        // Appends each state to the string only when it differs from the last one appended,
        // stopping at round 1 or after 30 s of fixed time.
        while (Game.round == 0 && Time.fixedTime < 30)
        {
            // The dog is tested first so that no state is read once the dog converts to false.
            var state = new[] { "Walking", "Barking", "Jumping" }.FirstOrDefault(s => dog && dog.GetCurrentAnimatorStateInfo(0).IsName(s));
            if (state != null && !states.EndsWith(state))
                states += state;
            if (state == "Walking")
                Assert.True(dog.transform.position.x <= 0.33f);
            Engine.Step();
        }
        Assert.Equal("WalkingBarkingJumping", states);
        Engine.Step();
        Assert.Equal((1, 1, 1), (Game.level, Game.round, Ducks.Length));
        Engine.Run(0.2f);
        Assert.True(dog == null);
        // This comparison covers the whole buffer, so no other sound may have played since Load.
        Assert.Equal("levelStart roundStart", Sounds);
    }

    [Fact]
    public void Ducks_FlyWithinTheirBoundsAndQuack()
    {
        StartGame();
        var duck = Ducks[0];
        var bounds = duck.GetComponent<DuckMoves>();
        var start = duck.transform.position;
        (bounds.minimumX, bounds.maximumX, bounds.minimumY, bounds.maximumY) = (start.x - 0.3f, start.x + 0.3f, start.y, start.y + 0.5f);
        (bounds.minimumZ, bounds.maximumZ) = (start.z - 0.1f, start.z + 0.1f);
        // Runs 450 steps with a 0.05 tolerance on each axis. After them, the duck must have moved
        // more than 0.1 and quacked at least once.
        for (var i = 0; i < 450; i++)
        {
            Engine.Step();
            var p = duck.transform.position;
            Assert.InRange(p.x, bounds.minimumX - 0.05f, bounds.maximumX + 0.05f);
            Assert.InRange(p.y, bounds.minimumY - 0.05f, bounds.maximumY + 0.05f);
            Assert.InRange(p.z, bounds.minimumZ - 0.05f, bounds.maximumZ + 0.05f);
        }
        Assert.True((duck.transform.position - start).magnitude > 0.1f);
        Assert.Contains("kwek", Sounds);

        // On a faster level a duck that bounces off a bound keeps its speed multiplier.
        duck.speedMult = 5f;
        // Putting maximumX 1 below the duck forces a bounce on the next step. The x velocity must
        // then point to -x with a size between 1.25 and 5.
        bounds.maximumX = duck.transform.position.x - 1f;
        Engine.Step();
        Assert.InRange(duck.rb.velocity.x, -5f, -1.25f);
    }

    [Fact]
    public void Shooting_BodyAndHeadScoreEachShotSpendsABulletAndNoneIsLeftForAFourth()
    {
        StartGame(1);
        Shoot(Ducks[0], head: false);
        Assert.Equal((100, 2), (Game.score, Game.bullets));
        Shoot(Ducks[1]);
        Assert.Equal((250, 1), (Game.score, Game.bullets));
        Miss();
        Assert.Equal(0, Game.bullets);
        // Right after the last bullet is spent, the round has about 2 s left.
        Assert.InRange(Game.RoundRemainingTime, 1.9f, 2f);
        var gravityTarget = Object.FindObjectsOfType<GravityTarget>()[0];
        Scene.Fire(gravityTarget.transform.position);
        // There is no bullet left for a fourth shot, so the target is not marked as shot.
        Assert.False(gravityTarget.isShot);
    }

    [Fact]
    public void Shooting_ThePipePlantScoresOnlyWhenUpAndTheGravityTargetFalls()
    {
        Load();
        Engine.Run(1.2f);
        var plant = Object.FindObjectsOfType<PipePlantTarget>()[0].transform.position;
        Scene.Fire(plant);
        Scene.Fire(plant);
        // Two shots at once score 50 in total, so only one of them counts.
        Assert.Equal(50, Game.score);
        var gravityTarget = Object.FindObjectsOfType<GravityTarget>()[0].transform;
        Scene.Fire(gravityTarget.position);
        Engine.Run(1);
        var landed = gravityTarget.position.y;
        Engine.Run(1);
        Assert.InRange(gravityTarget.position.y, 0f, 0.15f);
        // The height after 2 s equals the height after 1 s and lies between 0 and 0.15, so the
        // target landed and stays put.
        Assert.Equal(landed, gravityTarget.position.y);
    }

    [Fact]
    public void ShotDuck_DiesFallsLandsAndGoes_TheRoundEndsAndTheDogHoldsItUpWhereItFell()
    {
        StartGame();
        var duck = Ducks[0];
        Shoot(duck);
        Assert.True(duck.isShot && !duck.isDead);
        Engine.Run(1);
        Assert.True(duck.isDead);
        WaitFor(() => duck.isDown, 3);
        Assert.InRange(duck.transform.position.y, 0f, 0.1f);
        // Once the duck is down, about 0.5 s of the round remains.
        Assert.InRange(Game.RoundRemainingTime, 0.45f, 0.5f);
        var fell = duck.transform.position;
        Engine.Run(0.52f);
        var dog = AnimatorOf<DogTarget>("Dog 1 Duck(Clone)").transform.position;
        // 0.52 s after the landing, the dog holding one duck stands at the duck's x and z.
        Assert.Equal((fell.x, fell.z), (dog.x, dog.z));
        Engine.Run(0.5f);
        Assert.True(duck == null);
    }

    [Fact]
    public void RoundTimeout_TheDuckFliesOffTheSkyTurnsHappyTheDogLaughsAndTheNextRoundFollows()
    {
        StartGame();
        var duck = Ducks[0];
        var start = Time.fixedTime;
        WaitFor(() => duck.isExiting, 11);
        var end = Time.fixedTime;
        // The duck starts leaving between 9.8 and 10 s into the round.
        Assert.InRange(end - start, 9.8f, 10f);
        Assert.Equal("Sky Happy", RenderSettings.skybox.name);
        Shoot(duck);
        // A shot at a leaving duck neither scores nor marks it.
        Assert.Equal((0, false), (Game.score, duck.isShot));
        var dog = AnimatorOf<DogTarget>("Dog Laughing(Clone)");
        Assert.True(dog.transform.position.y < -3);
        Engine.Run(0.5f);
        Assert.InRange(dog.transform.position.y, -0.2f, 0f);
        // Fires 0.15 above the dog's origin, and the Shot bool is checked at once.
        Scene.Fire(dog.transform.position + new Vector3(0, 0.15f, 0));
        Assert.True(dog.GetBool("Shot"));
        WaitFor(() => Game.round == 2, 3);
        // Round 2 begins 2 to 2.03 s after the duck started leaving.
        Assert.InRange(Time.fixedTime - end, 2f, 2.03f);
        Assert.Equal("Sky Normal", RenderSettings.skybox.name);
        WaitFor(() => duck == null, 5);
    }

    [Theory]
    [InlineData(2, "Dog 2 Ducks(Clone)")]
    [InlineData(3, "Dog 3 Ducks(Clone)")]
    public void RoundEnd_TheDogHoldsUpAsManyDucksAsWereShot(int shot, string dog)
    {
        // Game C puts three ducks in a round, so up to three can be shot.
        StartGame(2);
        foreach (var duck in Ducks.Take(shot))
            Shoot(duck);
        WaitFor(() => Game.RoundEndTime == 0, 11);
        // After RoundEndTime reads 0, one more step runs before the test looks for the dog named
        // for the number shot.
        Engine.Step();
        Assert.NotNull(AnimatorOf<DogTarget>(dog));
    }

    [Fact]
    public void LevelEnd_TenDucksDownMeetTheQuotaAndTheNextLevelBegins()
    {
        StartGame();
        for (var round = 0; round < 10; round++)
            PlayRound(shoot: true);
        // Rounds keep counting across levels: ten rounds from round 1 end in round 11 of level 2.
        Assert.Equal((2, 11), (Game.level, Game.round));
        Assert.EndsWith("flawlessVictory levelEnd levelStart roundStart", Sounds);
    }

    [Fact]
    public void GameOver_AMissedQuotaEndsTheGameAndABeatenTopScoreIsSavedAndAnnounced()
    {
        StartGame(topScore: 100);
        PlayRound(shoot: true);
        for (var round = 1; round < 10; round++)
            PlayRound(shoot: false);
        Assert.False(Game.IsGameActive);
        // 150 is the one head shot of the first round, which beats the stored 100.
        Assert.Equal((150, "Sky Happy"), (PlayerPrefs.GetInt("TopScore", 0), RenderSettings.skybox.name));
        Assert.EndsWith("levelEnd gameOver", Sounds);
        Engine.Run(1.52f);
        // After 1.52 s the topScore sound follows gameOver, with only quacks allowed between them.
        Assert.Matches("gameOver( kwek)* topScore$", Sounds);
        // Three option targets return here, against six after a game over without a new top score.
        Assert.Equal(3, Object.FindObjectsOfType<OptionTarget>().Length);
        Assert.Equal("000150", Shown("Top Score"));
    }

    [Fact]
    public void GameOver_WithoutABeatenTopScoreKeepsItAndBringsBackTheMenu()
    {
        Load(500);
        Engine.Run(1.2f);
        Game.score = 100;
        // GameOver is called directly with a score of 100, below the stored 500.
        Game.GameOver();
        Engine.Run(2);
        Assert.Equal(500, PlayerPrefs.GetInt("TopScore", 0));
        Assert.Equal("gameOver", Sounds);
        Assert.Equal(6, Object.FindObjectsOfType<OptionTarget>().Length);
    }

    [Fact]
    public void Hud_ScoreHitMarkersQuotaBarsAndBulletsFollowTheGame()
    {
        StartGame();
        var bullets = AnimatorOf<BulletsManager>();
        var marker = AnimatorOf<ScoreDuckManager>("Hit 0");
        Assert.Equal((3, true, false), (bullets.GetInteger("Bullets"), marker.GetBool("Activated"), marker.GetBool("Scored")));
        // Four quota bars are shown at level 1.
        Assert.Equal(4, Object.FindObjectsOfType<DuckBarManager>().Count(b => b.GetComponent<Renderer>().enabled));
        Shoot(Ducks[0]);
        Engine.Step();
        // After one head shot: 2 bullets, a score of 150 shown as six digits, and the marker set
        // to scored.
        Assert.Equal((2, "000150", true), (bullets.GetInteger("Bullets"), Shown("Score"), marker.GetBool("Scored")));
        Game.score = 1234567;
        Engine.Step();
        // A score with more than six digits shows as 999999.
        Assert.Equal("999999", Shown("Score"));
    }

    [Fact]
    public void Sounds_TheHeadShotStreakABodyShotEndsItAndTheDucksQuackAreHitAndDie()
    {
        StartGame(2);
        Engine.Run(4);
        PlayRound(shoot: true);
        Shoot(Ducks[0], head: false);
        Shoot(Ducks[1]);
        Engine.Run(1);
        var sounds = Sounds;
        Assert.Contains("kwek", sounds);
        // Three head shots in a row make a streak that names each kill in turn.
        Assert.Contains("headShot doubleKill tripleKill", sounds);
        // In the next round, a body shot plays hit and breaks the streak, so the head shot after
        // it plays headShot again, and then both ducks die.
        Assert.EndsWith("roundStart hit headShot dead dead", sounds);
    }

    [Fact]
    public void LevelTables_DucksPerRoundQuotaAndSpeedByLevelWithinTheirBounds()
    {
        Load();
        int[] levels = { 0, 10, 11, 21, 31, 200 };
        // Each lambda sets the level, then reads the property. For example, level 11 gives 2
        // ducks, a quota of 4 and a speed of 1.
        Assert.Equal(new[] { 1, 1, 2, 3, 3, 3 }, levels.Select(l => { Game.level = l; return Game.roundDucksCountForLevel; }));
        Assert.Equal(new[] { 4, 10, 4, 4, 10, 10 }, levels.Select(l => { Game.level = l; return Game.duckQuotaForLevel; }));
        // Rounding to three places absorbs float error, so level 31 compares as exactly 1.1.
        Assert.Equal(new[] { 1f, 1f, 1f, 1f, 1.1f, 10f }, levels.Select(l => { Game.level = l; return (float)Math.Round(Game.duckSpeedForLevel, 3); }));
    }

    [Fact]
    public void SceneHelpers_TogglesSwitchAWholeHierarchyAndDestroyWithDelayAndInstantiatorsPlaceTheirPrefab()
    {
        Load();
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        child.transform.parent = root.transform;
        child.AddComponent<Renderer>();
        child.AddComponent<BoxCollider>();
        child.AddComponent<SpriteShadow>();
        var renderers = root.AddComponent<RendererToggle>();
        var colliders = root.AddComponent<ColliderToggle>();
        root.AddComponent<DestroyWithDelay>().destroyDelay = 1;
        var prefab = new GameObject("Thing");
        root.AddComponent<InstantiatePrefab>().prefab = prefab;
        root.AddComponent<InstantiateDogLaughig>().prefab = prefab;
        Engine.Load(root);
        Engine.Step();
        // After one step, the child's renderer and collider are off and its renderer receives
        // shadows.
        Assert.Equal((false, false, true), (child.GetComponent<Renderer>().enabled, child.GetComponent<Collider>().enabled, child.GetComponent<Renderer>().receiveShadows));
        // Turning the toggles on brings the child's renderer and collider back, so the toggles act
        // on descendants.
        renderers.enabled = colliders.enabled = true;
        Engine.Step();
        Assert.True(child.GetComponent<Renderer>().enabled && child.GetComponent<Collider>().enabled);
        root.GetComponent<InstantiatePrefab>().CreatePrefabAtPosition(new Vector3(1, 2, 3));
        root.GetComponent<InstantiateDogLaughig>().CreatePrefabAtPosition();
        var placed = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Thing(Clone)").Select(t => t.position);
        // The plain instantiator places its clone at the given point, and the dog one places its
        // clone at (0, 0, 1.75) with no point given. Clones are found by their "(Clone)" name.
        Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(0, 0, 1.75f) }, placed);
        Engine.Run(1);
        // After 1 s the delayed destroy has removed the root and its child together.
        Assert.True(root == null && child == null);
    }
}
