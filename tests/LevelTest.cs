// Each test loads Level_1 through the example, as the game starts it, and drives it through the
// engine stand-in's input and frame loop.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class LevelTest
{
    protected readonly GameObject player;
    protected readonly Vitals vitals;
    protected readonly Deck deck;
    protected readonly Weapon shotgun;
    protected readonly Enemy enemy;

    protected LevelTest()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        foreach (string button in new[] { "Fire1", "Jump", "Crouch", "Reload" })
            Input.Release(button);
        Input.SetAxis("Horizontal", 0);
        // The cursor on the enemy's side, level with the shotgun.
        Input.mousePosition = new Vector3(1900, 540, 0);
        Level1.Load();
        player = GameObject.FindWithTag("Player");
        vitals = player.GetComponent<Vitals>();
        deck = player.GetComponent<Deck>();
        shotgun = player.GetComponentInChildren<Weapon>();
        enemy = GameObject.FindWithTag("Enemy").GetComponent<Enemy>();
    }

    protected static T Find<T>() => Object.FindObjectsOfType<T>()[0];

    protected static void Frames(int count) => Level1.Frames(count);

    protected void AddCard(string name)
    {
        CardData card = ScriptableObject.CreateInstance<CardData>();
        card.name = name;
        deck.cards.Add(card);
    }

    // A box on a layer, added to the running level.
    protected static BoxCollider Box(string layer, Vector3 center, Vector3 size)
    {
        BoxCollider box = new GameObject("Box") { layer = LayerMask.NameToLayer(layer) }.AddComponent<BoxCollider>();
        box.transform.position = center;
        box.size = size;
        return box;
    }
}
