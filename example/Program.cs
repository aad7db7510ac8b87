// The host: builds Level_1, reads one command a line from standard input for the keyboard and
// mouse, runs the frames asked for and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;

// Parsing and printing use the invariant culture, so "0.5" reads as a half and numbers print with
// a dot on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Level1.Load();
string line;
// Reads until input ends. Blank lines are skipped, and an unknown or malformed command is echoed
// back as unreadable with nothing done.
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 0 && !Run(words))
        Console.WriteLine("cannot read: " + line);
}

// Carries out one command, or returns false when the word, the number of words or a number does
// not fit. For example, "axis Horizontal 1" keeps that axis at 1 until it is set again. "press
// Fire1" holds Fire1 from the next frame, the one frame in which GetButtonDown sees it.
static bool Run(string[] words)
{
    // Both start at 0 because the out arguments in the case guards are not assigned on every path.
    float x = 0, y = 0;
    switch (words[0])
    {
        case "axis" when words.Length == 3 && float.TryParse(words[2], out x):
            Input.SetAxis(words[1], x);
            return true;
        case "press" when words.Length == 2:
            Input.Press(words[1]);
            return true;
        case "release" when words.Length == 2:
            Input.Release(words[1]);
            return true;
        case "mouse" when words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y):
            Input.mousePosition = new Vector3(x, y, 0);
            return true;
        case "card" when words.Length == 2:
            CardData card = ScriptableObject.CreateInstance<CardData>();
            card.name = words[1];
            GameObject.FindWithTag("Player").GetComponent<Deck>().cards.Add(card);
            return true;
        // A negative count is refused; frames 0 steps nothing and just prints the status.
        case "frames" when words.Length == 2 && int.TryParse(words[1], out int count) && count >= 0:
            Level1.Frames(count);
            Console.WriteLine(Status());
            return true;
    }
    return false;
}

// One line of what the screen would show, read from the first HUD, GameManager, ExtinguishableFire
// and Card found. Health prints with at most one decimal.
static string Status()
{
    GameObject player = GameObject.FindWithTag("Player");
    HUD hud = Object.FindObjectsOfType<HUD>()[0];
    var enemies = Object.FindObjectsOfType<Enemy>().Select(e =>
        $"enemy {e.transform.position} hp {e.data.currentHealth:0.#} {(e.isDead ? "dead" : e.GetComponent<NavMeshAgent>().enabled ? "on mesh" : "jumping")}");
    bool loading = Object.FindObjectsOfType<GameManager>()[0].loadingScreen.activeSelf;
    bool burning = Object.FindObjectsOfType<ExtinguishableFire>()[0].fireParticleSystem.isPlaying;
    return $"t {Time.time:F2} scale {Time.timeScale:F2} | player {player.transform.position} hp {player.GetComponent<Vitals>().currentHealth:0.#}"
        + $" | HUD {hud.health.text} {hud.stash.text} / {hud.clipSize.text} {Shown(hud.damage)} {Shown(hud.heal)} | {string.Join(" | ", enemies)}"
        + $" | loading {(loading ? "shown" : "hidden")} | fire {(burning ? "burning" : "out")} | card \"{Object.FindObjectsOfType<Card>()[0].description.text}\"";
}

// The damage and heal numbers fade out; a faded one is not on the screen.
static string Shown(TMPro.TextMeshProUGUI text) => text.color.a > 0.1f ? text.text : "";
