using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Faults the scripts once had, now mended. One W press taking off once, the dash start's ripple
/// effect and a lethal TakeDamage leaving 0 health are checked in the jump, dash and kill zone
/// gameplay tests.
/// </summary>
public class MendedFaultTests
{
    [Fact]
    public void BossSurvivesAHitSmallerThanItsLife()
    {
        Load();
        var boss = Find<Boss>();
        boss.TakeDamage(60);
        Run(1);
        Assert.NotNull(Find<Boss>());
        Assert.Equal(40, boss.life);
    }

    [Fact]
    public void BlueEnemyDiesFromAHitEqualToItsHealth()
    {
        Load();
        Find<BlueEnemy>().TakeDamage(10);
        Run(1);
        Assert.Null(Find<BlueEnemy>());
    }

    [Fact]
    public void ALethalSlowingHitLeavesZeroHealth()
    {
        var player = Load();
        player.TakeDamageAndSlow(5);
        Assert.Equal(0, player.health);
        Assert.True(player.dead);
    }

    [Fact]
    public void AnEnemyFacingLeftSeesAndShootsTheHeroInFrontOfIt()
    {
        var player = Load();
        var enemy = Find<Enemy>();
        Place(player, 14, .5f);
        Assert.True(RunUntil(() => Clones("Enemy Shot") == 1, 120));
        Assert.False(enemy.isFacingRight);
    }
}

/// <summary>
/// What the code checks for: keys pressed too early or with nothing to do, and hits while the
/// hero is still proof against attack.
/// </summary>
public class GuardTests
{
    [Fact]
    public void ExplosionBeforeTheReloadIsFullDoesNothing()
    {
        var player = Load();
        var boss = Find<Boss>();
        player.SetExplosion();
        Place(player, 73.5f, .5f);
        Run(60);
        Run(1, "b");
        Assert.Equal(100, boss.life);
        Assert.Equal(0, Clones("Explosion Effect"));
        Assert.True(player.playerInput.GetExplosionTime() > 1);
    }

    [Fact]
    public void ExplosionRemovesEnemyShotsInRange()
    {
        var player = Load();
        player.SetExplosion();
        Run(180);
        Place(player, 40, .5f);
        Assert.True(RunUntil(() => Clones("Red Shot") == 1));
        Run(1, "b");
        Assert.Equal(0, Clones("Red Shot"));
        Assert.Equal(2, Clones("Explosion Effect"));
    }

    [Fact]
    public void PotionAtFullHealthDoesNothing()
    {
        var player = Load();
        Run(1, "c");
        Assert.Equal(3, player.health);
        Assert.Equal(2, player.lifePotion);
        Assert.Equal(0, Clones("Life Potion Effect"));
    }

    [Fact]
    public void SecondShotWithinTimeBetweenShootDoesNothing()
    {
        Load();
        Run(1, "space");
        Run(1);
        Run(1, "space");
        Assert.Equal(1, Clones("Magic"));
        Run(30);
        Run(1, "space");
        Assert.Equal(2, Clones("Magic"));
    }

    [Fact]
    public void SecondHitWithinTimeAttackProofDoesNothing()
    {
        var player = Load();
        player.TakeDamage(1);
        Run(60);
        player.TakeDamage(1);
        Assert.Equal(2, player.health);
        Run(20);
        player.TakeDamage(1);
        Assert.Equal(1, player.health);
    }
}
