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
        StandIn.Reset();
        GameScene scene = new GameScene();
        LayerMask ground = 1 << GroundLayer;
        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
        mainCamera.AddComponent<Camera>();
        GameObject virtualCamera = new GameObject("Virtual Camera");
        virtualCamera.AddComponent<CinemachineVirtualCamera>();
        virtualCamera.AddComponent<CinemachineBasicMultiChannelPerlin>();
        virtualCamera.AddComponent<CinemachineShake>();

        GameObject groundBox = Body("Ground", 13.4f, 10f, false);
        groundBox.layer = GroundLayer;
        groundBox.GetComponent<BoxCollider2D>().isTrigger = true;
        Body("Wall", 1f, 12f, false).transform.localPosition = new Vector3(-7.2f, 0f, 0f);
        Body("Wall", 1f, 12f, false).transform.localPosition = new Vector3(7.2f, 0f, 0f);
        Body("Wall", 15.4f, 1f, false).transform.localPosition = new Vector3(0f, 5.5f, 0f);
        Body("Wall", 15.4f, 1f, false).transform.localPosition = new Vector3(0f, -5.5f, 0f);

        Set(Ui("Health").AddComponent<Health>(), "health", 10);
        Ui("Timer").AddComponent<Timer>();
        Ui("MessagesForGamer").AddComponent<MessagesForGamer>();
        new GameObject("Ducks").AddComponent<Ducks>().foodCount = 40;
        new GameObject("BulletManager").AddComponent<BulletManager>().damage = 1f;
        GameObject audioManager = new GameObject("AudioManager");
        audioManager.AddComponent<AudioSource>();
        Sound attack = new Sound { name = "PlayerAttack", clip = new AudioClip { name = "PlayerAttack" } };
        Set(audioManager.AddComponent<AudioManager>(), "sounds", new[] { attack });

        scene.bulletPrefab = Body("Bullet", 0.2f, 0.2f, true);
        Bullet bullet = scene.bulletPrefab.AddComponent<Bullet>();
        bullet.canBounce = true;
        Set(bullet, "maxUpdates", 3);
        StandIn.Prefab(scene.bulletPrefab);

        scene.enemyPrefab = Body("Enemy", 0.6f, 0.6f, true);
        scene.enemyPrefab.tag = "Enemy";
        scene.enemyPrefab.AddComponent<Enemy>();
        EnemyFollow follow = scene.enemyPrefab.AddComponent<EnemyFollow>();
        Set(follow, "walkableLayer", ground);
        Set(follow, "stoppingDistance", 0.5f);
        StandIn.Prefab(scene.enemyPrefab);

        GameObject hand = new GameObject("Hand");
        hand.AddComponent<Hand>();
        Weapon2 handWeapon = hand.AddComponent<Weapon2>();
        handWeapon.bulletPrefab = scene.bulletPrefab;
        handWeapon.fireRate = 0.4f;
        handWeapon.firePoint = Child(hand, "HandFirePoint", 0.6f, 0f).transform;
        StandIn.Prefab(hand);

        scene.player = Body("Player", 0.5f, 0.5f, true);
        scene.player.tag = "Player";
        scene.player.AddComponent<Animator>();
        Set(scene.player.AddComponent<Player>(), "health", 10f);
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

        Weapon weapon = Child(scene.player, "Weapon", 0.3f, -0.1f).AddComponent<Weapon>();
        weapon.bulletPrefab = scene.bulletPrefab;
        weapon.fireRate = 0.25f;
        Set(weapon, "xPos", 0.3f);
        Set(weapon, "yPos", 0.1f);
        GameObject firePoint = Child(weapon.gameObject, "FirePoint", 0.8f, 0f);
        firePoint.AddComponent<FirePoint>();
        firePoint.AddComponent<Animator>();
        weapon.firePoint = firePoint.transform;

        scene.rage = Child(scene.player, "Rage", 0f, -0.5f).AddComponent<Weapon2>();
        scene.rage.gameObject.AddComponent<EatFunc>();
        scene.rage.bulletPrefab = scene.bulletPrefab;
        scene.rage.fireRate = 0.3f;
        scene.rage.firePoint = Child(scene.rage.gameObject, "RageFirePoint", 0.5f, 0f).transform;
        Set(scene.rage, "maxUpdates", 2);

        EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        Set(spawner, "enemySpawnData", new[] { new EnemySpawnData { enemyPrefab = scene.enemyPrefab, spawnRate = 2f } });
        Set(spawner, "flatLayer", ground);
        return scene;
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        if (int.TryParse(command, out int frames))
        {
            Input.heldKeys = string.Concat(words.Where(word => word is "w" or "a" or "s" or "d"));
            Input.mouseHeld = words.Contains("fire");
            int mouse = Array.IndexOf(words, "mouse");
            if (mouse > 0)
            {
                Input.mousePosition = new Vector3(float.Parse(words[mouse + 1]), float.Parse(words[mouse + 2]), 0f);
            }
            for (int i = 0; i < frames && SceneManager.requestedScene < 0; i++)
            {
                StandIn.Frame();
            }
        }
        else if (command == "dmg")
        {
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
        if (SceneManager.requestedScene >= 0)
        {
            return $"scene {SceneManager.requestedScene} asked for";
        }
        return $"t={Time.time:F2} timer={TextOf<Timer>()} player={(Vector2)player.transform.position} health={TextOf<Health>()}"
            + $" ducks={Object.FindObjectOfType<Ducks>().foodCount} enemies={Count<Enemy>()} bullets={Count<Bullet>()}"
            + $" hands={Count<Hand>()} rage={rage.fireRate:F2} message=\"{TextOf<MessagesForGamer>()}\"";
    }

    private static GameObject Body(string name, float width, float height, bool withRigidbody)
    {
        GameObject body = new GameObject(name);
        body.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        if (withRigidbody)
        {
            body.AddComponent<Rigidbody2D>();
            body.AddComponent<SpriteRenderer>();
        }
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

    private static int Count<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>().Length;
    }

    private static string TextOf<T>() where T : Component
    {
        return Object.FindObjectOfType<T>().GetComponent<Text>().text;
    }
}
