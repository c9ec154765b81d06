// The start: loads the scene and plays it from commands on standard input, one a line:
// wait <seconds>, fire <x> <y> <z>, look. An optional first argument seeds Random.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Seeding before the scene loads makes every later Random draw repeat for the same seed; an
// argument that is not an integer makes int.Parse throw before anything runs.
if (args.Length > 0)
    UnityEngine.Random.InitState(int.Parse(args[0]));
Scene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Several spaces count as one, and a blank line splits to no words, so it matches no branch
    // and is skipped without a message.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Each word after the command becomes a float read with the invariant culture, or NaN if it
    // won't parse, so "fire 1 x 2" is rejected whole before the command is looked at.
    var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
    if (numbers.Any(float.IsNaN))
        Console.WriteLine("not a number: " + line);
    else if (words.Length == 2 && words[0] == "wait")
        Engine.Run(numbers[0]);
    else if (words.Length == 4 && words[0] == "fire")
        Scene.Fire(new Vector3(numbers[0], numbers[1], numbers[2]));
    else if (words.Length == 1 && words[0] == "look")
        Look();
    else if (words.Length > 0)
        Console.WriteLine("unknown command: " + line + " (wait <seconds>, fire <x> <y> <z>, look)");
}

// What the screen shows, read from the scene.
static void Look()
{
    var game = GameManager.SharedInstance;
    Console.WriteLine($"  time {Time.fixedTime:F2}, level {game.level}, round {game.round}, sky {RenderSettings.skybox?.name}");
    // Digits are grouped by their parent's name with "(Clone)" removed, so a copied Top Score
    // prints as "top score", and each group prints its Number values from Digit 5 down to Digit 0.
    foreach (var score in Object.FindObjectsOfType<ScoreDigitManager>().GroupBy(d => d.transform.parent.gameObject.name.Replace("(Clone)", "")))
        Console.WriteLine($"  {score.Key.ToLower()} " + string.Concat(score.OrderByDescending(d => d.Digit).Select(d => d.GetComponent<Animator>().GetInteger("Number"))));
    var hits = Object.FindObjectsOfType<ScoreDuckManager>().OrderBy(h => h.index).Select(h => h.GetComponent<Animator>());
    // Taking [0] needs a BulletsManager in the scene; hit markers print in index order as x when
    // scored, o when only activated and - otherwise.
    Console.WriteLine($"  bullets {Object.FindObjectsOfType<BulletsManager>()[0].GetComponent<Animator>().GetInteger("Bullets")}, hits "
        + string.Concat(hits.Select(a => a.GetBool("Scored") ? 'x' : a.GetBool("Activated") ? 'o' : '-'))
        + $", quota bars {Object.FindObjectsOfType<DuckBarManager>().Count(b => b.GetComponent<Renderer>().enabled)}");
    // States are tested in the order leaving, down, dead, shot, so a duck that is both dead and
    // down prints as down; child 0 is the head, which Scene builds before the body.
    foreach (var duck in Object.FindObjectsOfType<DuckManager>())
        Console.WriteLine($"  {duck.gameObject.name} at {duck.transform.position}, head {duck.transform.GetChild(0).position}, "
            + (duck.isExiting ? "leaving" : duck.isDown ? "down" : duck.isDead ? "dead" : duck.isShot ? "shot" : "flying"));
    foreach (var dog in Object.FindObjectsOfType<DogTarget>())
        Console.WriteLine($"  {dog.gameObject.name} at {dog.transform.position}");
    foreach (var option in Object.FindObjectsOfType<OptionTarget>())
        Console.WriteLine($"  {option.gameObject.name} at {option.transform.position}");
    // Any animator state not named Up prints as down.
    foreach (var plant in Object.FindObjectsOfType<PipePlantTarget>())
        Console.WriteLine($"  pipe plant {(plant.manager.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Up") ? "up" : "down")} at {plant.transform.position}");
    foreach (var target in Object.FindObjectsOfType<GravityTarget>())
        Console.WriteLine($"  gravity target at {target.transform.position}");
}
