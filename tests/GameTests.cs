using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void BulletHittingAnEnemyTakesBulletManagersDamageAndIsGone()
    {
        GameScene scene = GameScene.Build(false);
        Object.FindObjectOfType<BulletManager>().damage = 1.5f;
        Enemy enemy = Object.Instantiate(scene.enemyPrefab, new Vector3(3f, 0f, 0f), Quaternion.identity).GetComponent<Enemy>();
        Object.Instantiate(scene.bulletPrefab, new Vector3(1.5f, 0f, 0f), Quaternion.identity);
        scene.Play("20");
        Assert.Equal(1.5f, Get<float>(enemy, "health"));
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    private static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
