// Level_1 as the game's scene holds it, built from the project's own classes as Unity would load
// it; blank objects stand for the level's art and sound. Frames runs the engine's frame loop with
// the navmesh data's one off-mesh link, the host's part that the scene's navmesh would do.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

public static class Level1
{
    // An agent that has just walked across this x is on the off-mesh link.
    public const float offMeshLinkX = 27.5f;
    /// <summary>
    /// Each agent's x from the previous frame of Frames, kept across calls. An agent with no entry
    /// yet cannot count as on the link.
    /// </summary>
    static readonly Dictionary<NavMeshAgent, float> lastX = new Dictionary<NavMeshAgent, float>();

    /// <summary>
    /// Registers Build under Level_1, so any later load of that name, SceneManager.LoadSceneAsync
    /// included, builds the level again from scratch. It then loads it at once: Engine.LoadScene
    /// destroys the running scene, runs Build and only then sends Awake, so every reference wired
    /// in Build is set before any script wakes.
    /// </summary>
    public static void Load()
    {
        Engine.RegisterScene("Level_1", Build);
        Engine.LoadScene("Level_1");
    }

    /// <summary>
    /// Runs count frames of 1/60 s each; a count of 0 runs none.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // The flags are set before Engine.Step, so FixedUpdate and Update in that step read
            // this frame's value. Each flag is set again next frame, so it holds for one frame
            // only.
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                // Example: x 27.4 last frame and 27.6 now gives (-0.1)(0.1) < 0, so the agent is
                // on the link. Each of these gives false: a first frame with no stored x, a move
                // of 1 or more (as when an agent is put in place), or landing exactly on 27.5,
                // where the product is 0.
                float x = agent.transform.position.x;
                // Walked across it this frame, not placed across it.
                agent.isOnOffMeshLink = lastX.TryGetValue(agent, out float before) && System.Math.Abs(x - before) < 1 && (before - offMeshLinkX) * (x - offMeshLinkX) < 0;
                // Stored after the test, so the next frame compares against this one.
                lastX[agent] = x;
            }
            Engine.Step();
        }
    }

    /// <summary>
    /// Builds every object of the level. It runs inside Engine.LoadScene before any script gets
    /// Awake, so components can be added and fields set here in any order.
    /// </summary>
    static void Build()
    {
        // A 400 by 20 box whose top face is at y 0, on the Ground layer that Movement and Enemy
        // are given as their layerMask.
        Box(Make("Ground", Vector3.zero, layer: "Ground"), new Vector3(0, -0.5f, 0), new Vector3(400, 1, 20)).sharedMaterial = new PhysicMaterial { name = "Stone" };
        // Low enough that the player cannot stand up under it to jump.
        Box(Make("Ceiling", new Vector3(-10, 2.1f, 0), layer: "Ground"), new Vector3(0, 0.5f, 0), new Vector3(4, 1, 4)).sharedMaterial = new PhysicMaterial { name = "Wood" };
        // Deck is handed this TimeManager below.
        TimeManager timeManager = Make("TimeManager", Vector3.zero).AddComponent<TimeManager>();
        // The HUD comes first in the scene, so it reads the weapon before the player fires.
        GameObject hudObject = Make("HUD", Vector3.zero);
        // The HUD's five texts are children of its object. Program's Shown treats the red damage
        // and green heal texts as off screen once their alpha is 0.1 or less.
        HUD hud = hudObject.AddComponent<HUD>();
        hud.health = Text(hudObject, "Health", Color.white);
        hud.stash = Text(hudObject, "Stash", Color.white);
        hud.clipSize = Text(hudObject, "ClipSize", Color.white);
        hud.damage = Text(hudObject, "Damage", Color.red);
        hud.heal = Text(hudObject, "Heal", Color.green);

        // Found by the Player tag (by EnemyAim, Program and the card command) and on the Player
        // layer that enemyScript.targetLayer and enemyFire.targetLayer select.
        GameObject player = Make("Player", Vector3.zero, tag: "Player", layer: "Player");
        // The controller and the capsule are both centred 1 above the object's position, so that
        // position is the feet.
        player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        player.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        Vitals vitals = player.AddComponent<Vitals>();
        Deck deck = player.AddComponent<Deck>();
        // The deck starts with empty lists; Program's card command adds to cards.
        deck.cards = new List<CardData>();
        deck.graveyard = new List<CardData>();
        deck.timeManager = timeManager;
        Movement movement = player.AddComponent<Movement>();
        movement.layerMask = LayerMask.GetMask("Ground");
        PlayerFire playerFire = player.AddComponent<PlayerFire>();
        DirectionController directionController = player.AddComponent<DirectionController>();
        directionController.movement = movement;
        // DirectionController gets the transform of the object holding the
        // PlayerRagdollController, which is the model child itself.
        directionController.parentTransform = Model(player, "PlayerModel").AddComponent<PlayerRagdollController>().transform;
        // The pivot is 1.2 above the feet. Aim turns it, and the shotgun is its child, so the gun
        // follows the aim; the camera follows this same pivot.
        GameObject pivot = Make("ShotgunPivot", new Vector3(0, 1.2f, 0), player.transform);
        Aim aim = pivot.AddComponent<Aim>();
        aim.shotgutPivot = pivot.transform;
        aim.target = Make("AimTarget", Vector3.zero, pivot.transform).transform;
        // Gun adds the sound clips, muzzle and Weapon. The impact and trailer objects are
        // templates that Prefab keeps out of the running scene.
        playerFire.weapon = Gun(pivot, "Shotgun", new WeaponData
        {
            name = "Shotgun", damage = 10, initialDamage = 10, fireRate = 0.5f, range = 50, clipSize = 6, reloadTime = 1.2f,
            canPartialReload = true, pellets = 6, spread = 0.05f,
            hitTrailer = Prefab<HitTrailerController>("HitTrailer"),
            stoneParticle = Prefab<DecalDestroyer>("StoneImpact").gameObject,
            fleshParticle = Prefab<DecalDestroyer>("FleshImpact").gameObject,
            metalParticle = Prefab<DecalDestroyer>("MetalImpact").gameObject,
            sandParticle = Prefab<DecalDestroyer>("SandImpact").gameObject,
            woodParticle = Prefab<DecalDestroyer>("WoodImpact").gameObject,
        });

        // The HUD is given the same Vitals and Weapon components the player uses, so it shows
        // their live values.
        hud.vitals = vitals;
        hud.weapon = playerFire.weapon;

        // Tagged MainCamera so Camera.main finds it. It starts 20 units back from the play plane
        // at z 0, at the pivot's height of 1.2.
        GameObject mainCamera = Make("Main Camera", new Vector3(0, 1.2f, -20), tag: "MainCamera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraFollow>().shotgutPivot = pivot.transform;

        GameObject gameManager = Make("GameManager", Vector3.zero);
        gameManager.AddComponent<SceneLoader>();
        GameManager manager = gameManager.AddComponent<GameManager>();
        manager.vitals = vitals;
        // The loading screen starts hidden; Program reports it as shown once something activates
        // it.
        manager.loadingScreen = Make("LoadingScreen", Vector3.zero);
        manager.loadingScreen.SetActive(false);

        // Built in full here and then made a prefab below, so this object never runs itself. The
        // scene's live enemy and the spawner's enemies come from it.
        GameObject enemy = Make("Enemy", Vector3.zero, tag: "Enemy", layer: "Enemy");
        CapsuleCollider capsule = enemy.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        capsule.sharedMaterial = new PhysicMaterial { name = "Flesh" };
        // Frames sets this agent's off-mesh-link flag. Program reports an enemy that is not dead
        // and whose agent is disabled as jumping.
        enemy.AddComponent<NavMeshAgent>();
        // Kinematic, so the physics step does not move the body.
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        Enemy enemyScript = enemy.AddComponent<Enemy>();
        enemyScript.data = new EnemyData { name = "Grunt", totalHealth = 100 };
        enemyScript.layerMask = LayerMask.GetMask("Ground");
        enemyScript.targetLayer = LayerMask.GetMask("Player");
        Model(enemy, "EnemyModel").AddComponent<EnemyRagdollController>();
        // The rifle pivot is 1.2 up, as the player's is. EnemyAim turns it toward the player, and
        // the rifle, as a child, turns with it.
        GameObject riflePivot = Make("RiflePivot", new Vector3(0, 1.2f, 0), enemy.transform);
        riflePivot.AddComponent<EnemyAim>();
        Weapon rifle = Gun(riflePivot, "Rifle", new WeaponData
        {
            name = "Rifle", damage = 5, initialDamage = 5, fireRate = 1, range = 50, clipSize = 3, reloadTime = 2,
            pellets = 1, isProjectile = true, bulletProjectile = Prefab<Bullet>("Bullet"),
        });
        // EnemyFire goes on the rifle's own object, not the enemy root, and is handed that rifle's
        // Weapon.
        EnemyFire enemyFire = rifle.gameObject.AddComponent<EnemyFire>();
        enemyFire.weapon = rifle;
        enemyFire.maxAttackRange = 15;
        enemyFire.minAttackRange = 5;
        enemyFire.targetLayer = LayerMask.GetMask("Player");
        // Takes the enemy's whole tree out of the running scene's objects, so it gets no Awake or
        // other messages and serves only as a template.
        Engine.MakePrefab(enemy);
        // The level's first live enemy, at x 30, which is 2.5 past the off-mesh link's x of 27.5.
        Object.Instantiate(enemy, new Vector3(30, 0, 0), Quaternion.identity);

        // The Spawner at x 45 is handed the enemy template, not the live copy.
        Spawner spawner = Make("Spawner", new Vector3(45, 0, 0)).AddComponent<Spawner>();
        spawner.enemy = enemy;
        // The card floats at (12, 3, 3), just past the zone at x 10.
        GameObject cardObject = Make("Card", new Vector3(12, 3, 3));
        Card card = cardObject.AddComponent<Card>();
        card.data = new CardData { name = "Mind", description = "Time slows while you leap.", layers = new List<Material> { new Material { name = "Frame" }, new Material { name = "Mind" } } };
        card.layers = new List<MeshRenderer>();
        // Three layer renderers, each a child of the card at its position.
        for (int i = 0; i < 3; i++)
        {
            card.layers.Add(Make("Layer" + i, Vector3.zero, cardObject.transform).AddComponent<MeshRenderer>());
        }
        card.description = Text(cardObject, "Description", Color.white);
        // A 2 by 4 by 4 box centred 2 up from (10, 0, 0), so the trigger covers x 9 to 11 and y 0
        // to 4, standing on the ground's top face.
        GameObject zone = Make("Zone", new Vector3(10, 0, 0), layer: "Collider");
        Box(zone, new Vector3(0, 2, 0), new Vector3(2, 4, 4)).isTrigger = true;
        TriggerEvents triggerEvents = zone.AddComponent<TriggerEvents>();
        triggerEvents.enterDelay = 0.5f;
        triggerEvents.exitDelay = 0.5f;
        // Wired as the scene wires them.
        triggerEvents.onTriggerEnter.AddListener(spawner.Spawn);
        // Both listeners run on each entry in the order added: Spawn first, then Initialize.
        triggerEvents.onTriggerEnter.AddListener(card.Initialize);

        // The fire at (-20, 0, 5): its box is 1 wide and stands 2 high from the ground, to the
        // left of the player's start and off the play plane.
        GameObject fire = Make("Fire", new Vector3(-20, 0, 5));
        Box(fire, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        ExtinguishableFire extinguishableFire = fire.AddComponent<ExtinguishableFire>();
        extinguishableFire.fireParticleSystem = Make("Flames", new Vector3(0, 0.5f, 0), fire.transform).AddComponent<ParticleSystem>();
        extinguishableFire.fireParticleSystem.Play();
        // The hose at (-25, 1, 5) is turned 90 degrees about y, which turns its forward from +z to
        // +x. It points at the fire 5 units ahead, at the same z and within the fire box's height
        // of 0 to 2. Its particles fly along forward, and ParticleCollision on the same object
        // handles what they meet.
        GameObject hose = Make("Hose", new Vector3(-25, 1, 5));
        hose.transform.rotation = Quaternion.Euler(0, 90, 0);
        hose.AddComponent<ParticleSystem>().Play();
        hose.AddComponent<ParticleCollision>();
    }

    /// <summary>
    /// Makes a named object under parent, or at the top of the scene when parent is null, with a
    /// tag and a layer looked up by name. The position is set after parenting, so it is relative to
    /// the parent: Make("Muzzle", (0, 0, 0.5), gun) sits half a unit in front of the gun.
    /// </summary>
    static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged", string layer = "Default")
    {
        var gameObject = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    /// <summary>
    /// The center is an offset from the owner, and size gives full widths, not half extents.
    /// </summary>
    static BoxCollider Box(GameObject owner, Vector3 center, Vector3 size)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    /// <summary>
    /// Makes a one-component object and takes it out of the running scene, so it gets no messages
    /// and stays only as a template. The component is returned so a typed field can hold it.
    /// </summary>
    static T Prefab<T>(string name) where T : Component, new()
    {
        T component = new GameObject(name).AddComponent<T>();
        Engine.MakePrefab(component.gameObject);
        return component;
    }

    // A character's model: its Animator and one ragdoll bone with a collider and a body.
    static GameObject Model(GameObject character, string name)
    {
        GameObject model = Make(name, Vector3.zero, character.transform);
        model.AddComponent<Animator>();
        GameObject bone = Make("Spine", Vector3.zero, model.transform);
        Box(bone, new Vector3(0, 1, 0), new Vector3(0.4f, 1, 0.4f));
        bone.AddComponent<Rigidbody>();
        return model;
    }

    /// <summary>
    /// The three clips are named after the gun, so Shotgun gets ShotgunFire, ShotgunReload and
    /// ShotgunEmpty. The gun starts able to shoot.
    /// </summary>
    static Weapon Gun(GameObject pivot, string name, WeaponData data)
    {
        data.fireSfx = new AudioClip { name = name + "Fire" };
        data.reloadSfx = new AudioClip { name = name + "Reload" };
        data.emptySfx = new AudioClip { name = name + "Empty" };
        // The gun sits 0.5 in front of its pivot and the muzzle 0.5 in front of the gun, so shots
        // start 1 unit ahead of the pivot.
        GameObject gun = Make(name, new Vector3(0, 0, 0.5f), pivot.transform);
        Weapon weapon = gun.AddComponent<Weapon>();
        weapon.data = data;
        weapon.canShoot = true;
        weapon.muzzle = Make("Muzzle", new Vector3(0, 0, 0.5f), gun.transform).transform;
        return weapon;
    }

    static TextMeshProUGUI Text(GameObject parent, string name, Color color)
    {
        TextMeshProUGUI text = Make(name, Vector3.zero, parent.transform).AddComponent<TextMeshProUGUI>();
        text.color = color;
        return text;
    }
}
