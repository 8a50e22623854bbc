/*
 * xUnit tests that build a game scene with GameScene.Build and drive it with Play command strings.
 * They then assert on positions, velocities, animator triggers, played clips and on-screen texts.
 * The checks cover player movement, weapons and bullets, enemies, the spawner, health, upgrades
 * paid in ducks, camera shake and sound effects. GameScene.Set writes private fields by name, and
 * GameScene.TextOf reads the text shown by a given component.
 */
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.Object;

public class GameTests
{
    [Fact]
    public void PlayerMovesOverWalkableGroundFacingTheCursor()
    {
        // The flag passed to Build selects the scene variant; the legacy-axes test passes true and
        // every other test passes false.
        GameScene scene = GameScene.Build(false);
        Animator animator = scene.player.GetComponent<Animator>();
        scene.Play("50 d mouse 700 300");
        // Position formats through Vector2.ToString, so expected values are written as strings
        // with two decimals.
        Assert.Equal("(2.94, 0.00)", Position(scene.player));
        Assert.Equal(1f, animator.GetFloat("moveX"));
        Assert.True(scene.player.GetComponent<SpriteRenderer>().flipX);
        scene.Play("200 d");
        Assert.InRange(scene.player.transform.position.x, 6.7f, 6.76f);
        scene.Play("1 fire mouse 100 300");
        Assert.Equal("Attack", animator.lastTrigger);
        // Reflection reads the private playerControls before the player is destroyed. After the
        // destroy, the test checks that a held "d" no longer reaches the Move action.
        PlayerControls controls = (PlayerControls)typeof(PlayerController).GetField("playerControls", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.player.GetComponent<PlayerController>());
        Destroy(scene.player);
        scene.Play("1 d");
        Assert.Equal(Vector2.zero, controls.Movement.Move.ReadValue<Vector2>());
    }

    [Fact]
    public void LegacyPlayerMovementMovesByTheAxes()
    {
        GameScene scene = GameScene.Build(true);
        scene.Play("50 w a");
        Assert.Equal("(-2.94, 2.94)", Position(scene.player));
    }

    [Fact]
    public void WeaponsFireTowardTheCursorAtTheirOwnRatesAndHandsAimOnTheirOwn()
    {
        GameScene scene = GameScene.Build(false);
        Weapon weapon = FindObjectOfType<Weapon>();
        scene.Play("1 fire mouse 700 480");
        // The first bullet appears exactly at the weapon's fire point.
        Assert.Equal(Position(weapon.firePoint.gameObject), Position(FindObjectOfType<Bullet>().gameObject));
        scene.Play("30 fire");
        Vector2[] velocities = FindObjectsOfType<Bullet>().Select(b => b.GetComponent<Rigidbody2D>().velocity).ToArray();
        // The expected velocity is the unit vector from the weapon to the world point (5, 3) times
        // 10. That point is the one the test pairs with mouse 700 480.
        Assert.Equal(((new Vector2(5f, 3f) - (Vector2)weapon.transform.position).normalized * 10f).ToString(), velocities[0].ToString());
        // Five bullets in total: three moving upward and two with zero vertical speed, matched by
        // five PlayerAttack plays.
        Assert.Equal(3, velocities.Count(v => v.y > 1f));
        Assert.Equal(2, velocities.Count(v => v.y == 0f));
        Assert.Equal(5, FindObjectOfType<AudioSource>().played.Count(clip => clip.name == "PlayerAttack"));
        Assert.Equal("ShootFire", weapon.firePoint.GetComponent<Animator>().lastTrigger);
        scene.Play("hand");
        scene.Play("2 mouse 100 300");
        Assert.Equal("(-0.30, -0.10)", Position(weapon.gameObject));
        Transform hand = FindObjectOfType<Hand>().transform;
        // After the hand upgrade, the hand's right axis points at (-5, 0), the world point the
        // test pairs with mouse 100 300.
        Assert.Equal((new Vector2(-5f, 0f) - (Vector2)hand.position).normalized.ToString(), ((Vector2)hand.right).ToString());
    }

    [Fact]
    public void BulletHittingAnEnemyTakesBulletManagersDamageAndIsGone()
    {
        GameScene scene = GameScene.Build(false);
        // The enemy dies from bullet damage set on BulletManager to 3.
        FindObjectOfType<BulletManager>().damage = 3f;
        GameObject enemy = Spawn(scene.enemyPrefab, 3f, 0f);
        Spawn(scene.bulletPrefab, 1.5f, 0f);
        scene.Play("20");
        // A destroyed object compares equal to null here.
        Assert.True(enemy == null);
        Assert.Empty(FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void BulletsBounceUpToMaxBouncesAndExpireAfterDestroyTime()
    {
        GameScene scene = GameScene.Build(false);
        new GameObject("Wall").AddComponent<BoxCollider2D>().transform.localPosition = new Vector3(1.5f, 2f, 0f);
        new GameObject("Wall").AddComponent<BoxCollider2D>().transform.localPosition = new Vector3(4.5f, 2f, 0f);
        // The two walls sit at x 1.5 and 4.5. The bouncing bullet starts between them at height
        // 2.3, level with the walls. The plain one starts at 1.7 with bouncing switched off.
        GameObject bouncing = Spawn(scene.bulletPrefab, 3f, 2.3f);
        GameObject plain = Spawn(scene.bulletPrefab, 3f, 1.7f);
        plain.GetComponent<Bullet>().canBounce = false;
        GameObject still = Spawn(scene.bulletPrefab, 3f, 4f);
        still.GetComponent<Bullet>().bulletSpeed = 0f;
        scene.Play("30");
        Assert.True(plain == null);
        // After 30 frames the plain bullet is gone at the first wall, and the bouncing one has
        // reversed to (-10, 0).
        Assert.Equal("(-10.00, 0.00)", bouncing.GetComponent<Rigidbody2D>().velocity.ToString());
        scene.Play("6");
        Assert.True(bouncing == null);
        scene.Play("60");
        // The zero-speed bullet hits nothing. It is still alive after 96 played frames and gone by
        // 106, so its destroy time falls in that window.
        Assert.True(still != null);
        scene.Play("10");
        Assert.True(still == null);
    }

    [Fact]
    public void SpawnerSpawnsOverFlatGroundOnlyAndShortensItsInterval()
    {
        GameScene scene = GameScene.Build(false);
        scene.player.tag = "Untagged";
        // The private interval fields are set before Play, so the spawner uses them from its first
        // update.
        GameScene.Set(FindObjectOfType<EnemySpawner>(), "decreaseInterval", 4f);
        GameScene.Set(FindObjectOfType<EnemySpawner>(), "decreaseAmount", 0.5f);
        scene.Play("360");
        Assert.Equal(4, FindObjectsOfType<Enemy>().Length);
        // The first trigger box is moved to x 6.7. Every enemy spawned after this must then be at
        // x 0 or more.
        FindObjectsOfType<BoxCollider2D>().First(box => box.isTrigger).transform.localPosition = new Vector3(6.7f, 0f, 0f);
        scene.Play("500");
        Enemy[] later = FindObjectsOfType<Enemy>().Skip(4).ToArray();
        Assert.NotEmpty(later);
        Assert.All(later, enemy => Assert.True(enemy.transform.position.x >= 0f));
    }

    [Fact]
    public void EnemiesChaseStopNearThePlayerHurtItAndDieAtZeroHealth()
    {
        GameScene scene = GameScene.Build(false);
        Enemy enemy = Spawn(scene.enemyPrefab, 4f, 0f).GetComponent<Enemy>();
        scene.Play("25");
        // Starting at x 4, the enemy has moved only to about x 3 to 3.1 after 25 frames.
        Assert.InRange(enemy.transform.position.x, 3f, 3.1f);
        scene.Play("70");
        // The enemy stops between 0.45 and 0.5 from the player. The health text reads 9 after its
        // hits.
        Assert.InRange(Vector2.Distance(enemy.transform.position, scene.player.transform.position), 0.45f, 0.5f);
        Assert.Equal("9", GameScene.TextOf<Health>());
        enemy.TakeDamage(2f);
        scene.Play("1");
        // Two damage leaves the enemy alive; one more removes it, so its health reaches zero at 3.
        Assert.True(enemy != null);
        enemy.TakeDamage(1f);
        scene.Play("1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void PlayerHealthShowsWholePointsAndDeathAsksForGameOver()
    {
        GameScene scene = GameScene.Build(false);
        Player player = scene.player.GetComponent<Player>();
        scene.Play("1");
        player.TakeDamage(2.7f);
        // Losing 2.7 shows 8, and healing 1.5 then shows 9. Fractional health is displayed as
        // whole points.
        Assert.Equal("8", GameScene.TextOf<Health>());
        player.Heal(1.5f);
        Assert.Equal("9", GameScene.TextOf<Health>());
        player.TakeDamage(9f);
        // Frames are stepped directly rather than through Play.
        for (int i = 0; i < 100; i++)
        {
            StandIn.Frame();
        }
        Assert.True(scene.player == null);
        Assert.Equal("00:00", GameScene.TextOf<Timer>());
        // The player's death shows the timer as 00:00 and requests the scene at build index 2.
        Assert.Equal(2, SceneManager.requestedScene);
    }

    [Fact]
    public void UpgradesCostDucksUpToTheirMaxLevel()
    {
        GameScene scene = GameScene.Build(false);
        Ducks ducks = FindObjectOfType<Ducks>();
        scene.Play("2 fire");
        ducks.foodCount = 6;
        // With 6 ducks, the first level of each of the three upgrades is refused.
        Press(scene, "rage", "Not enough ducks", "hand", "Not enough ducks", "dmg", "Not enough ducks");
        ducks.foodCount = 100;
        Press(scene, "rage", "Rage was Upped(1/2)", "rage", "Rage was Upped(2/2)", "rage", "Max level");
        Press(scene, "hand", "Hand was added(1/2)", "hand", "Hand was added(2/2)", "hand", "Max level");
        Press(scene, "dmg", "DMG was upped(1/3)", "dmg", "DMG was upped(2/3)", "dmg", "DMG was upped(3/3)", "dmg", "Max level");
        // The rage levels cost 14 ducks in total, the hand levels 30 and the damage levels 30.
        // Refused presses at max level cost nothing.
        Assert.Equal(100 - 14 - 30 - 30, ducks.foodCount);
        Assert.Equal(0.26f, scene.rage.fireRate, 3);
        Assert.Equal(2, FindObjectsOfType<Hand>().Length);
        Assert.Equal(2.5f, FindObjectsOfType<Bullet>().Max(bullet => bullet.damage));
    }

    [Fact]
    public void StoredLevelsAreReappliedAtStartButNoneAboveMaxUpdates()
    {
        GameScene scene = GameScene.Build(false);
        // Stored upgrade counts are written before Play, so the start-up code reapplies them.
        GameScene.Set(scene.rage, "updates", 2);
        GameScene.Set(scene.handAdder, "updates", 2);
        GameScene.Set(scene.bulletPrefab.GetComponent<Bullet>(), "updates", 3);
        scene.Play("2 fire");
        Bullet bullet = FindObjectOfType<Bullet>();
        // Each pass asks for one level above the maximum, which must leave the values unchanged.
        // The second pass checks that the unchanged state holds after the first such request.
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(0.26f, scene.rage.fireRate, 3);
            Assert.Equal(2, FindObjectsOfType<Hand>().Length);
            Assert.Equal(2.5f, bullet.damage);
            scene.rage.ChangeUpdates(3);
            scene.handAdder.ChangeUpdates(3);
            bullet.ChangeUpdates(4);
        }
    }

    [Fact]
    public void CameraShakeFadesTheAmplitudeToZero()
    {
        GameScene scene = GameScene.Build(false);
        scene.Play("1");
        CinemachineShake.Instance.ShakeCamera(2f, 1f);
        scene.Play("25");
        // Shaking at intensity 2 for 1 second leaves a gain of about 1 after 25 frames. After 26
        // more, past the duration, it is exactly 0.
        Assert.Equal(1f, FindObjectOfType<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain, 2);
        scene.Play("26");
        Assert.Equal(0f, FindObjectOfType<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain);
    }

    [Fact]
    public void PlaySfxPlaysTheNamedClipOnly()
    {
        GameScene.Build(false).Play("1");
        AudioManager.Instance.PlaySFX("PlayerAttack");
        AudioManager.Instance.PlaySFX("Missing");
        // An unknown clip name adds nothing to the source's played list.
        Assert.Equal(new[] { "PlayerAttack" }, FindObjectOfType<AudioSource>().played.Select(clip => clip.name));
    }

    /// <summary>
    /// Arguments alternate between a command and the message expected after it, so an odd count
    /// would index past the end.
    /// </summary>
    private static void Press(GameScene scene, params string[] commandsAndMessages)
    {
        for (int i = 0; i < commandsAndMessages.Length; i += 2)
        {
            scene.Play(commandsAndMessages[i]);
            Assert.Equal(commandsAndMessages[i + 1], GameScene.TextOf<MessagesForGamer>());
        }
    }

    private static GameObject Spawn(GameObject prefab, float x, float y) => Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);

    private static string Position(GameObject gameObject) => ((Vector2)gameObject.transform.position).ToString();
}
