/*
 * Each test loads the level with Load, steps frames with Run while the named keys are held, moves
 * objects with Place, and checks component fields or how many clones of a named prefab exist.
 * Assertions depend on frame counts, because a jump, effect, slow or reload must have finished or
 * still be running at each check. Changing a timing value in the game usually means changing these
 * counts as well.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test for each thing the game does, played through the level from held keys.
/// </summary>
public class GameplayTests
{
    [Fact]
    public void RunsAtSpeedAndTurningMirrorsTheChildPoints()
    {
        var player = Load();
        Run(30, "d");
        // 5 is the run speed. The dash check below expects 15, three times that, and the slow
        // checks expect 3.25, which is 65 percent of it.
        Assert.Equal(5, player.rb.velocity.x);
        Assert.True(player.transform.position.x > 2);
        Assert.True(player.firePoint.position.x > player.transform.position.x);
        // Ten frames of A turn the hero, and the fire point and front check, both child
        // transforms, must then sit on the left of the body.
        Run(10, "a");
        Assert.False(player.playerMovement.isFacingRight);
        Assert.True(player.firePoint.position.x < player.transform.position.x);
        Assert.True(player.frontCheck.position.x < player.transform.position.x);
    }

    [Fact]
    public void JumpsHigherWhileHeldTakesOneExtraJumpAndRaisesDustOnLanding()
    {
        var player = Load();
        Run(30, "w");
        Assert.Equal(1, Clones("TakeOf Effect"));
        // A tap peaks near 2.2; holding W for jumpTime goes well past it.
        Assert.True(player.transform.position.y > 3.5f);
        // The hero releases for one frame and presses again. That second press in the air spends
        // the one extra jump and adds a takeoff effect, while a third press finds none left and
        // the count stays at 2.
        Run(1);
        Run(1, "w");
        Assert.Equal(2, Clones("TakeOf Effect"));
        Run(1);
        Run(1, "w");
        Assert.Equal(2, Clones("TakeOf Effect"));
        // Ninety idle frames bring the hero back to ground height 0.5, to two decimals, with
        // exactly one landing effect.
        Run(90);
        Assert.Equal(.5f, player.transform.position.y, 2);
        Assert.Equal(1, Clones("Land Effect"));
    }

    [Fact]
    public void SlidesDownAWallAndJumpsOffIt()
    {
        var player = Load();
        Place(player, -13, .5f);
        // Holding A with W jumps into the wall on the left, and holding A alone then keeps the
        // hero pressed to it.
        Run(15, "a", "w");
        Run(40, "a");
        Assert.True(player.playerMovement.GetWallSliding());
        // The fall speed is capped at wallSlidingSpeed, and a y above 0.6 shows the hero is still
        // on the wall rather than on the floor at 0.5.
        Assert.True(player.rb.velocity.y >= -player.wallSlidingSpeed);
        Assert.True(player.transform.position.y > .6f);
        Run(1, "a", "w");
        // A jump while sliding pushes off to the right at 5 and upward at 8.
        Assert.Equal(new Vector2(5, 8), player.rb.velocity);
    }

    [Fact]
    public void DashesWithEffectsTintAndPooledAfterimagesWhileTheCameraJitters()
    {
        var player = Load();
        var camera = Find<Camera>().transform;
        // Tapping D, releasing for one frame and tapping again is what starts the dash here.
        Run(1, "d");
        Run(1);
        Run(1, "d");
        Assert.Equal(1, Clones("Ripple Dash Effect"));
        // (0, 4) is the camera's rest position, so any other value means it is shaking.
        Assert.NotEqual(new Vector3(0, 4), camera.localPosition);
        Run(6, "d");
        Assert.Equal(15, player.rb.velocity.x);
        Assert.Equal(1, player.materialTintColor.tintColor.g);
        Assert.True(Clones("Dash Effect") > 0);
        Assert.True(Clones("AfterImage") > 0);
        Run(30);
        // Once the dash is over, no afterimage stays active and the camera is back at rest.
        Assert.Equal(0, Clones("AfterImage"));
        Assert.Equal(new Vector3(0, 4), camera.localPosition);
    }

    [Fact]
    public void ShootsMagicThatHurtsTheFirstEnemyItEntersAndGoesAway()
    {
        var player = Load();
        var enemy = Find<Enemy>();
        Place(player, 14, .5f);
        // At three units apart, the shot reaches the enemy within 20 frames and is removed when it
        // hits.
        Place(enemy, 17, .5f);
        Run(1, "space");
        Assert.Equal(1, Clones("Magic"));
        Run(20);
        Assert.Equal(5, enemy.health);
        Assert.Equal(0, Clones("Magic"));
    }

    [Fact]
    public void DrinksAPotionBelowFullHearts()
    {
        var player = Load();
        player.health = 2;
        Run(1, "c");
        // One potion heals one heart and leaves one in stock, with a blue tint whose fade speed
        // rises from 1 to 6 after 61 frames.
        Assert.Equal(3, player.health);
        Assert.Equal(1, player.lifePotion);
        Assert.Equal(1, Clones("Life Potion Effect"));
        Assert.Equal(1, player.materialTintColor.tintColor.b);
        Assert.Equal(1, player.materialTintColor.tintFadeSpeed);
        Run(61);
        Assert.Equal(6, player.materialTintColor.tintFadeSpeed);
    }

    [Fact]
    public void PicksUpTheExplosionReloadsAndBlastsTheBoss()
    {
        var player = Load();
        var icon = Find<BoomImageDisplay>().image;
        Run(1);
        Assert.True(icon.enabled);
        // The pickup icon is drawn at the screen point of world position (7, 0.5), which running
        // right for 80 frames reaches.
        Assert.Equal(Camera.main.WorldToScreenPoint(new Vector3(7, .5f)), icon.transform.position);
        Run(80, "d");
        Assert.True(player.GetExplosion());
        Assert.Equal(1, Clones("Power Up Effect"));
        // After 200 frames the reload bar is full at its maximum of 3. Firing with B beside the
        // boss knocks it rightward and empties the bar.
        Run(200);
        var bar = Find<BoomReloadProgress>().slider;
        Assert.Equal(3, bar.maxValue);
        Assert.Equal(3, bar.value);
        var boss = Find<Boss>();
        Place(player, 73.5f, .5f);
        Run(1, "b");
        Assert.Equal(80, boss.life);
        Assert.True(boss.rb2d.velocity.x > 0);
        Assert.Equal(1, Clones("Explosion Effect"));
        Assert.True(bar.value < .1f);
    }

    [Fact]
    public void IsHurtThenSlowedThenDies()
    {
        var player = Load();
        var camera = Find<Camera>().transform;
        // Health drops from 3 to 2 and speed to 3.25. The magenta tint at 120 frames and the full
        // restore by 185 frames bracket how long the slow lasts.
        player.TakeDamageAndSlow(1);
        Assert.Equal(2, player.health);
        Assert.Equal(3.25f, player.speed);
        Run(120);
        Assert.Equal(new Color(1, 0, 1, 1), player.materialTintColor.tintColor);
        Run(65);
        Assert.Equal(5, player.speed);
        Assert.Equal(0, player.materialTintColor.tintColor.a);
        // A plain hit tints red and shakes the camera without touching speed.
        player.TakeDamage(1);
        Run(1);
        Assert.Equal(1, player.health);
        Assert.Equal(1, player.materialTintColor.tintColor.r);
        Assert.NotEqual(new Vector3(0, 4), camera.localPosition);
        Run(80);
        player.TakeDamage(1);
        Run(1);
        Assert.True(player.dead);
        Assert.Equal(1, Clones("Death Effect"));
        Assert.Null(Find<Player>());
    }

    [Fact]
    public void HeartsFollowHealthHideExtrasAndEmptyOnDeath()
    {
        var player = Load();
        var health = Find<Health>();
        player.TakeDamage(1);
        Run(1);
        // Of five heart images at health 2, the first two show full hearts, the third is shown but
        // not full, and the last two are hidden.
        Assert.Equal(new[] { true, true, false, false, false }, health.hearts.Select(h => h.enabled && h.sprite == health.fullHeart));
        Assert.Equal(new[] { true, true, true, false, false }, health.hearts.Select(h => h.enabled));
        Run(80);
        player.TakeDamage(100);
        Run(2);
        Assert.All(health.hearts, h => Assert.Equal(health.emptyHeart, h.sprite));
    }

    [Fact]
    public void CollectsCoinsThatTheMagnetPulls()
    {
        var player = Load();
        var coin = Find<Coin>();
        Place(player, 3, .5f);
        Run(5);
        // The coin has moved toward the hero within five frames. A total of 2 with two coin
        // effects, and no coin left, shows both pickups.
        Assert.True(coin.transform.position.x < 4);
        Run(60);
        Assert.Equal(2, player.money);
        Assert.Equal(2, Clones("Coin Effect"));
        Assert.Equal("2", Find<CoinDisplay>().text.text);
        Assert.Null(Find<Coin>());
    }

    [Fact]
    public void GroundEnemyTurnsAtItsWallChasesShootsAndPaysOnDeath()
    {
        var player = Load();
        var enemy = Find<Enemy>();
        // 240 frames give the enemy time to reach its wall and turn to face right.
        Run(240);
        Assert.True(enemy.isFacingRight);
        Place(player, 22, .5f);
        Run(200);
        Assert.True(Clones("Enemy Shot") + Clones("Impact Effect") > 0);
        Assert.True(player.health < 3);
        Assert.True(enemy.transform.position.x > 16);
        byte health = player.health;
        enemy.TakeDamage(10);
        Run(1);
        Assert.Null(Find<Enemy>());
        Assert.Equal(2, player.money);
        // Killing it pays 2 coins and restores one heart, measured against the health left after
        // its shots.
        Assert.Equal(health + 1, player.health);
    }

    [Fact]
    public void BlueEnemyPatrolsChasesHurtsOnContactAndPaysOnDeath()
    {
        var player = Load();
        var blue = Find<BlueEnemy>();
        Run(60);
        // Leaving its start point (33, 3) shows the patrol. After the hero arrives, it drops below
        // y 2 and costs one heart on contact.
        Assert.NotEqual(new Vector3(33, 3), blue.transform.position);
        Place(player, 33, .5f);
        Run(60);
        Assert.True(blue.transform.position.y < 2);
        Assert.Equal(2, player.health);
        blue.TakeDamage(20);
        Run(1);
        Assert.Null(Find<BlueEnemy>());
        Assert.Equal(3, player.money);
        // Its death pays 3 coins and heals the hero back to 3.
        Assert.Equal(3, player.health);
    }

    [Fact]
    public void RedEnemyShootsAtTheHeroAndDies()
    {
        var player = Load();
        var red = Find<RedEnemy>();
        Place(player, 40, .5f);
        // RunUntil reports whether a Red Shot ever appears. Sixty frames later that shot has hit
        // the hero and is gone.
        Assert.True(RunUntil(() => Clones("Red Shot") == 1));
        Run(60);
        Assert.Equal(2, player.health);
        Assert.Equal(0, Clones("Red Shot"));
        red.TakeDamage(10);
        Run(1);
        Assert.Null(Find<RedEnemy>());
        Assert.Equal(1, Clones("Death Effect"));
    }

    [Fact]
    public void PurpleEnemyShotsHurtAndSlowTheHero()
    {
        var player = Load();
        Place(player, 53, .5f);
        Run(180);
        // Within 180 frames, purple shots both take a heart and cut speed to 3.25.
        Assert.Equal(2, player.health);
        Assert.Equal(3.25f, player.speed);
        Find<PurpleEnemy>().TakeDamage(10);
        Run(1);
        Assert.Null(Find<PurpleEnemy>());
        // A second slowing hit or Slow within a slow still ends at the start speeds.
        Run(180);
        player.TakeDamageAndSlow(1);
        Run(90);
        player.TakeDamageAndSlow(0);
        Run(300);
        Assert.Equal(5, player.speed);
        player.Slow();
        Run(60);
        player.Slow();
        Run(300);
        // 15 is the dash speed before any slow, so two overlapping Slow calls must not compound.
        Assert.Equal(15, player.dashSpeed);
    }

    [Fact]
    public void BossWakesClosesTheArenaBouncesShootsRagesAndDies()
    {
        var player = Load();
        var boss = Find<Boss>();
        Place(player, 75, .5f);
        Run(1);
        // Standing at 75 wakes the boss and moves every arena wall to y 15.
        Assert.True(boss.playerStucked);
        Assert.All(boss.walls, wall => Assert.Equal(15, wall.transform.position.y));
        Place(player, 66, .5f);
        Run(240);
        Assert.False(boss.goingUp);
        Assert.True(Clones("Boss Shot") > 0);
        // Losing 50 life makes it attack with a blue tint within 130 frames, and losing 20 more
        // sets shootTime to 1.6.
        boss.TakeDamage(50);
        Run(130);
        Assert.True(boss.attack);
        Assert.Equal(new Color(0, 0, 1, 1), boss.materialTintColor.tintColor);
        boss.TakeDamage(20);
        Run(60);
        Assert.Equal(1.6f, boss.shootTime);
        // The count before the final hit is kept so that the boss's own death effect shows up as
        // an increase.
        int deathEffects = Clones("Death Effect");
        boss.TakeDamage(50);
        Run(1);
        Assert.Null(Find<Boss>());
        Assert.True(Clones("Death Effect") > deathEffects);
    }

    [Fact]
    public void KillZoneRemovesEnemiesAndKillsTheHero()
    {
        var player = Load();
        // At x 25.5 an enemy is removed, and the hero placed there dies with health 0.
        Place(Find<Enemy>(), 25.5f, .5f);
        Run(60);
        Assert.Null(Find<Enemy>());
        Place(player, 25.5f, .5f);
        Run(60);
        Assert.True(player.dead);
        Assert.Equal(0, player.health);
    }

    [Fact]
    public void EffectsGoAwayAfterTheirDelay()
    {
        Load();
        Run(1, "w");
        // The takeoff effect still exists after 56 frames and is gone by 66, so its delay lies
        // between those two.
        Run(55);
        Assert.Equal(1, Clones("TakeOf Effect"));
        Run(10);
        Assert.Equal(0, Clones("TakeOf Effect"));
    }

    [Fact]
    public void DeathMenuOpensOnceTheHeroIsGoneAndRestartsOrQuits()
    {
        var player = Load();
        var menu = Find<DeathMenu>();
        Run(1);
        // The menu object is missing from Host.Live() until the hero has died.
        Assert.DoesNotContain(menu.deathMenu, Host.Live());
        player.TakeDamage(100);
        Run(2);
        Assert.Contains(menu.deathMenu, Host.Live());
        menu.Restart();
        Assert.NotNull(Find<Player>());
        // Restart brings back a hero at (0, 0.5), so later calls use Find again rather than the
        // old references.
        Assert.Equal(new Vector3(0, .5f), Find<Player>().transform.position);
        Find<DeathMenu>().Quit();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void ExtraJumpPowerGivesOneExtraJumpAgain()
    {
        var player = Load();
        // With extraJump at 0, a second press in the air adds no takeoff effect. SetExtraJump
        // grants one again and spawns a power-up effect.
        player.extraJump = 0;
        Run(10, "w");
        Run(1);
        Run(1, "w");
        Assert.Equal(1, Clones("TakeOf Effect"));
        Run(90);
        player.SetExtraJump();
        Assert.Equal(1, Clones("Power Up Effect"));
        Run(1);
        Run(10, "w");
        Run(1);
        Run(1, "w");
        Assert.Equal(2, Clones("TakeOf Effect"));
    }
}
