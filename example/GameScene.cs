// The game scene, built in code as the Unity scene would hold it: serialized fields are set as the
// Inspector would, private ones through reflection as Unity's serializer does. Play runs one line
// of the play script and gives the status line.
using System;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the handles Play needs after Build; the bullet and enemy prefabs are kept out of the scene
/// list.
/// </summary>
public class GameScene
{
    public const int GroundLayer = 8;
    public GameObject player;
    public Weapon2 rage;
    public HandAdder handAdder;
    public GameObject bulletPrefab;
    public GameObject enemyPrefab;

    public static GameScene Build(bool legacy)
    {
        // Clears everything left by any earlier Build and reseeds Random with 1, so each Build
        // starts at time zero with the same random sequence.
        StandIn.Reset();
        GameScene scene = new GameScene();
        // Only bit 8 is set, value 256, so raycasts on this mask hit the ground box and not the
        // walls or bodies, which are all on layer 0.
        LayerMask ground = 1 << GroundLayer;
        // Camera.main finds this camera by its tag, and the starting mouse position (400, 300)
        // maps to world x 0, y 0.
        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
        mainCamera.AddComponent<Camera>();
        GameObject virtualCamera = new GameObject("Virtual Camera");
        virtualCamera.AddComponent<CinemachineVirtualCamera>();
        virtualCamera.AddComponent<CinemachineBasicMultiChannelPerlin>();
        virtualCamera.AddComponent<CinemachineShake>();
        GameObject groundBox = Box("Ground", 0f, 0f, 13.4f, 10f);
        groundBox.layer = GroundLayer;
        // As a trigger, the ground is left out of the contact pass, so bodies never bump into it,
        // yet raycasts still hit it.
        groundBox.GetComponent<BoxCollider2D>().isTrigger = true;
        // The walls meet the edges of the 13.4 by 10 ground; for example, the left wall spans x
        // -7.7 to -6.7. They have no Rigidbody2D, so they never collide with each other.
        Box("Wall", -7.2f, 0f, 1f, 12f);
        Box("Wall", 7.2f, 0f, 1f, 12f);
        Box("Wall", 0f, 5.5f, 15.4f, 1f);
        Box("Wall", 0f, -5.5f, 15.4f, 1f);

        // Health's field is an int, so passing 10f here would make SetValue throw.
        Set(Ui("Health").AddComponent<Health>(), "health", 10);
        Ui("Timer").AddComponent<Timer>();
        Ui("MessagesForGamer").AddComponent<MessagesForGamer>();
        new GameObject("Ducks").AddComponent<Ducks>().foodCount = 40;
        new GameObject("BulletManager").AddComponent<BulletManager>().damage = 1f;
        AudioManager audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
        audioManager.gameObject.AddComponent<AudioSource>();
        Set(audioManager, "sounds", new[] { new Sound { name = "PlayerAttack", clip = new AudioClip { name = "PlayerAttack" } } });

        scene.bulletPrefab = Body("Bullet", 0.2f);
        Bullet bullet = scene.bulletPrefab.AddComponent<Bullet>();
        bullet.canBounce = true;
        Set(bullet, "maxUpdates", 3);
        scene.enemyPrefab = Body("Enemy", 0.6f);
        scene.enemyPrefab.tag = "Enemy";
        scene.enemyPrefab.AddComponent<Enemy>();
        EnemyFollow follow = scene.enemyPrefab.AddComponent<EnemyFollow>();
        Set(follow, "walkableLayer", ground);
        Set(follow, "stoppingDistance", 0.5f);
        GameObject hand = new GameObject("Hand");
        hand.AddComponent<Hand>();
        Arm(hand.AddComponent<Weapon2>(), scene.bulletPrefab, 0.4f, 0.6f);
        // Once these three and their children are out of the scene list, frames, finds and counts
        // ignore them, while copies made by Instantiate still join the scene. This has to come
        // after Arm, or the hand's FirePoint would stay behind.
        StandIn.Prefab(scene.bulletPrefab);
        StandIn.Prefab(scene.enemyPrefab);
        StandIn.Prefab(hand);

        scene.player = Body("Player", 0.5f);
        scene.player.tag = "Player";
        scene.player.AddComponent<Animator>();
        Set(scene.player.AddComponent<Player>(), "health", 10f);
        // With legacy the player moves by PlayerMovement on its own defaults; otherwise
        // PlayerController gets a speed of 3 and the ground mask.
        if (legacy)
        {
            scene.player.AddComponent<PlayerMovement>();
        }
        else
        {
            PlayerController controller = scene.player.AddComponent<PlayerController>();
            Set(controller, "moveSpeed", 3f);
            Set(controller, "walkableLayer", ground);
        }
        scene.handAdder = scene.player.AddComponent<HandAdder>();
        scene.handAdder.prefab = hand;
        scene.handAdder.parentTransform = scene.player.transform;
        scene.handAdder.spawnPosition = new Vector3(0f, 1f, 0f);
        Set(scene.handAdder, "maxUpdates", 2);
        // As built, with the player at the origin and no rotation, this fire point sits at world
        // (1.1, -0.1): the weapon's (0.3, -0.1) plus 0.8 along its x axis.
        Weapon weapon = Arm(Child(scene.player, "Weapon", 0.3f, -0.1f).AddComponent<Weapon>(), scene.bulletPrefab, 0.25f, 0.8f);
        Set(weapon, "xPos", 0.3f);
        Set(weapon, "yPos", 0.1f);
        weapon.firePoint.gameObject.AddComponent<FirePoint>();
        weapon.firePoint.gameObject.AddComponent<Animator>();
        scene.rage = Arm(Child(scene.player, "Rage", 0f, -0.5f).AddComponent<Weapon2>(), scene.bulletPrefab, 0.3f, 0.5f);
        scene.rage.gameObject.AddComponent<EatFunc>();
        Set(scene.rage, "maxUpdates", 2);

        EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        Set(spawner, "enemySpawnData", new[] { new EnemySpawnData { enemyPrefab = scene.enemyPrefab, spawnRate = 2f } });
        Set(spawner, "flatLayer", ground);
        return scene;
    }

    /// <summary>
    /// Finds the instance field by name whatever its access, except private fields of a base class.
    /// A name that is not found throws NullReferenceException, and a value of the wrong type throws
    /// ArgumentException.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// A leading number N runs up to N frames holding the named w, a, s, d keys and fire, e.g. "25
    /// w d fire mouse 500 300". The dmg, rage and hand commands run no frame.
    /// </summary>
    public string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        // mouse counts only after the first word, and the next two words must parse as numbers or
        // Play throws.
        int mouse = Array.IndexOf(words, "mouse");
        if (mouse > 0)
        {
            Input.mousePosition = new Vector3(float.Parse(words[mouse + 1]), float.Parse(words[mouse + 2]), 0f);
        }
        if (int.TryParse(command, out int frames))
        {
            // Input is rewritten on every numeric line, so any keys or fire not named there are
            // released.
            Input.heldKeys = string.Concat(words.Where(word => word is "w" or "a" or "s" or "d"));
            Input.mouseHeld = words.Contains("fire");
            for (int i = 0; i < frames && SceneManager.requestedScene < 0; i++)
            {
                StandIn.Frame();
            }
        }
        else if (command == "dmg")
        {
            // Takes the first bullet with nonzero speed, so bullets at rest are skipped.
            Bullet bullet = Object.FindObjectsOfType<Bullet>().FirstOrDefault(b => b.GetComponent<Rigidbody2D>().velocity.magnitude > 0f);
            if (bullet == null)
            {
                return "no bullet in flight";
            }
            bullet.UpdateDMG();
        }
        else if (command == "rage")
        {
            rage.UpdateFireRate();
        }
        else if (command == "hand")
        {
            handAdder.AddWeapon();
        }
        // Play never clears the request, so once a script asks for a scene every later line gets
        // this answer.
        if (SceneManager.requestedScene >= 0)
        {
            return $"scene {SceneManager.requestedScene} asked for";
        }
        // Before the first frame no Awake has run, so the timer and health show empty text.
        return $"t={Time.time:F2} timer={TextOf<Timer>()} player={(Vector2)player.transform.position} health={TextOf<Health>()}"
            + $" ducks={Object.FindObjectOfType<Ducks>().foodCount} enemies={Count<Enemy>()} bullets={Count<Bullet>()}"
            + $" hands={Count<Hand>()} rage={rage.fireRate:F2} message=\"{TextOf<MessagesForGamer>()}\"";
    }

    private static GameObject Box(string name, float x, float y, float width, float height)
    {
        GameObject box = new GameObject(name);
        box.transform.localPosition = new Vector3(x, y, 0f);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    private static GameObject Body(string name, float size)
    {
        GameObject body = Box(name, 0f, 0f, size, size);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<SpriteRenderer>();
        return body;
    }

    private static GameObject Ui(string name)
    {
        GameObject ui = new GameObject(name);
        ui.AddComponent<Text>();
        return ui;
    }

    private static GameObject Child(GameObject parent, string name, float x, float y)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, 0f);
        return child;
    }

    /// <summary>
    /// Fields are set by name, so any weapon type with these fields fits. The fire point is a new
    /// child placed reach units along the weapon's x axis.
    /// </summary>
    private static T Arm<T>(T weapon, GameObject bulletPrefab, float fireRate, float reach) where T : MonoBehaviour
    {
        Set(weapon, "bulletPrefab", bulletPrefab);
        Set(weapon, "fireRate", fireRate);
        Set(weapon, "firePoint", Child(weapon.gameObject, "FirePoint", reach, 0f).transform);
        return weapon;
    }

    /// <summary>
    /// Counts scene objects only, so prefabs are never counted, and an object with a delayed
    /// Destroy still counts until its time passes.
    /// </summary>
    private static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    public static string TextOf<T>() where T : Component => Object.FindObjectOfType<T>().GetComponent<Text>().text;
}
