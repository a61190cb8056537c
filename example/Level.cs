/*
 * Creates every object of scene 1 in code and fills their fields, in place of a scene saved by the
 * editor. Host.LoadScene runs Build after clearing the old scene, and only then sends Awake and
 * OnEnable to the root objects, so every reference set here exists before any script reacts. Small
 * helpers build the parts: Make places a root object, Point adds a child marker, Box, Body and
 * Tint add components, and Solid and Foe combine them. Prefab and Shot prepare objects that enter
 * the scene only as clones. Layer masks are built from the layer constants as 1 << layer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds scene 1 the way the editor's scene would hold it. From left to right: the wall to slide
/// on, the hero, coins, the explosion pickup, the ground enemy's pen, a pit over the kill zone, the
/// blue, red and purple enemies, and the boss arena. The floor's top is at y 0.
/// </summary>
public static class Level
{
    /// <summary>
    /// Layer numbers; a mask sets bit n for layer n, so 1 &lt;&lt; EnemyLayer | 1 &lt;&lt;
    /// ShotLayer is 1024 + 2048 = 3072. Every Solid sits on GroundLayer, so one mask serves the
    /// hero as both ground and wall.
    /// </summary>
    internal const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10, ShotLayer = 11, MagicLayer = 12, EdgeLayer = 13;

    internal static void Build()
    {
        // Nothing in the scripts switches the coin magnet on, so the level does.
        Coin.moneyMagnet = true;

        // Each effect is a prefab carrying Destroyer, keyed by its own name. ToDictionary throws
        // on a repeated name, and a lookup below throws if its name does not match one here.
        var effects = new[] { "TakeOf Effect", "Land Effect", "Dash Effect", "Ripple Dash Effect", "Death Effect", "Impact Effect",
            "Coin Effect", "Power Up Effect", "Life Potion Effect", "Explosion Effect" }
            .ToDictionary(name => name, name => Prefab(name, typeof(Destroyer)));

        var camera = Make("Main Camera", 0, 4);
        // Camera.main finds the camera by this tag, and its screen mapping measures offsets from
        // this object's position, (0, 4).
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var shaker = camera.AddComponent<CameraShaker>();

        // Solid takes a centre and a size: the first floor spans x -14 to 24 and y -2 to 0, and
        // the second spans x 27 to 92, leaving the pit from 24 to 27. The walls close both ends.
        Solid("Left Wall", -14.5f, 6, 1, 12);
        Solid("Floor", 5, -1, 38, 2);
        Solid("Pen Wall", 12, .5f, .5f, 1);
        // A trigger on EdgeLayer rather than a Solid, so it carries no Ground; of the masks set
        // here, only the ground enemy's edge check includes EdgeLayer.
        Box(Make("Pen Edge", 23.4f, .5f, EdgeLayer), .2f, 1, true);
        Solid("Floor", 59.5f, -1, 65, 2);
        Solid("End Wall", 92.5f, 6, 1, 12);
        // The ceiling spans x 63.5 to 86.5 at height 9.5 to 10.5. The arena walls at x 64 and 86
        // reach from y -31 up to -1, the floor's underside, and go to the boss as boss.walls.
        Solid("Arena Ceiling", 75, 10, 23, 1);
        var arenaWalls = new[] { Solid("Arena Wall", 64, -16, 1, 30), Solid("Arena Wall", 86, -16, 1, 30) };
        // Spans x -21 to 99 and y -12 to -8, under the whole level including the pit.
        Box(Make("Kill Zone", 39, -10), 120, 4, true).gameObject.AddComponent<Destructor>();

        // The hero and its bullet.
        var hero = Make("Hero", 0, .5f, PlayerLayer);
        // RedShoot and PurpleShoot find the hero through this tag when each shot starts.
        hero.tag = "Player";
        hero.AddComponent<Rigidbody2D>().gravityScale = 3;
        // A 1 by 1 box centred at y 0.5, so the hero's feet rest on the floor's top at 0.
        Box(hero, 1, 1);
        hero.AddComponent<Animator>();
        hero.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Hero" };
        // MaterialTintColor reads the SpriteRenderer's material in Awake, which runs after Build
        // returns, so the renderer only has to exist by then.
        var heroTint = Tint(hero);
        var player = hero.AddComponent<Player>();

        // Only clones made when firing enter the scene. Host.Clone copies the Magic fields and
        // points rb at the clone's own body.
        var bullet = Prefab("Magic", typeof(Destroyer));
        bullet.layer = MagicLayer;
        Box(bullet, .4f, .4f, true);
        var magic = bullet.AddComponent<Magic>();
        magic.speed = 12;
        // With zero gravity, the velocity Magic sets in Start carries the bullet in a straight
        // line.
        magic.rb = Body(bullet, 0);

        player.speed = 5;
        player.health = 3;
        player.numberOfHearts = 3;
        player.lifePotion = 2;
        player.powerUpEffect = effects["Power Up Effect"];
        player.lifePotionEffect = effects["Life Potion Effect"];
        player.takeOfEffect = effects["TakeOf Effect"];
        player.jumpForce = 10;
        player.jumpTime = .25f;
        player.extraJump = 1;
        // Offsets follow the 1 by 1 box: the ground check sits at its bottom edge, the front check
        // at its right edge, and the fire point 0.2 beyond it, outside the hero's box.
        player.groundCheck = Point(hero, "Ground Check", 0, -.5f);
        player.groundCheckRadius = .1f;
        // 1 << 8 is 256, GroundLayer only.
        player.whatIsGrounded = 1 << GroundLayer;
        player.materialTintColor = heroTint;
        // Host.Set writes the named field by reflection and returns the component so that calls
        // chain. It throws MissingFieldException if no class in the chain declares the field.
        player.playerInput = hero.AddComponent<PlayerInput>().Set("player", player);
        player.playerMovement = hero.AddComponent<PlayerMovement>().Set("player", player);
        player.playerCollision = hero.AddComponent<PlayerCollision>().Set("player", player);
        player.playerDash = hero.AddComponent<DashMove>().Set("player", player);
        player.playerDash.rippleDashEffect = effects["Ripple Dash Effect"];
        player.dashEffect = effects["Dash Effect"];
        player.cameraShaker = shaker;
        player.dashSpeed = 15;
        player.dashTime = .2f;
        player.doubleTapTime = .3f;
        player.distanceBetweenImages = .5f;
        player.landEffect = effects["Land Effect"];
        player.frontCheck = Point(hero, "Front Check", .5f, 0);
        player.wallCheckRadius = .1f;
        player.whatIsWall = 1 << GroundLayer;
        player.wallSlidingSpeed = 2;
        player.xWallForce = 1;
        player.yWallForce = 8;
        player.wallJumpTime = .2f;
        player.bulletPrefab = bullet;
        player.firePoint = Point(hero, "Fire Point", .7f, 0);
        player.timeBetweenShoot = .4f;
        player.playerShoot = hero.AddComponent<Shooter>();
        player.playerShoot.player = player;
        player.timeAttackProof = 1.2f;
        player.deathEffect = effects["Death Effect"];
        player.magic = magic;
        player.explosionRadius = 5;
        player.force = 300;
        player.explosionDamage = 20;
        player.explosionReloadTime = 3;
        // 1024 | 2048 = 3072: enemies and enemy shots, leaving out the hero and its magic.
        player.whatWillBeExploded = 1 << EnemyLayer | 1 << ShotLayer;
        player.explosionEffect = effects["Explosion Effect"];

        var afterImage = Prefab("AfterImage", typeof(SpriteRenderer), typeof(AfterImage));
        Make("AfterImagePool", 0, 0).AddComponent<AfterImagePool>().Set("afterImage", afterImage);

        // The HUD.
        var fullHeart = new Sprite { name = "Full Heart" };
        var health = Make("Hearts", 0, 0).AddComponent<Health>();
        health.player = player;
        // Five images, Heart 1 to Heart 5, for three hearts; Program counts the ones that are
        // enabled and show the full sprite.
        health.hearts = Enumerable.Range(1, 5).Select(i => Make("Heart " + i, 0, 0).AddComponent<Image>()).ToArray();
        health.fullHeart = fullHeart;
        health.emptyHeart = new Sprite { name = "Empty Heart" };
        health.cameraShaker = shaker;

        var coinText = Make("Coin Text", 0, 0);
        coinText.AddComponent<TextMeshProUGUI>();
        coinText.AddComponent<CoinDisplay>().player = player;

        var boomDisplay = Make("Boom Display", 0, 0);
        boomDisplay.AddComponent<Slider>();
        boomDisplay.AddComponent<BoomReloadProgress>().Set("player", player);
        // Inactive objects are left out of Host.Live and skipped by Host.Enable, so the display
        // gets no Awake, Start or Update until it is activated. Boom Activation holds the
        // reference.
        boomDisplay.SetActive(false);
        Make("Boom Activation", 0, 0).AddComponent<BoomActivation>().Set("player", player).Set("boomDisplay", boomDisplay);

        var deathMenu = Make("Death Menu", 0, 0);
        // Program reports the menu open only while this object is live.
        deathMenu.SetActive(false);
        Make("Death Menu Controller", 0, 0).AddComponent<DeathMenu>().deathMenu = deathMenu;

        var sounds = Make("Audio Manager", 0, 0).AddComponent<AudioManeger>();
        sounds.sounds = new[] { new Sound(), new Sound() };

        // Coins and the explosion pickup, whose icon is a HUD image.
        foreach (var x in new[] { 4f, 5 })
        {
            // Coins stand at x 4 and 5 on the floor; 1 << PlayerLayer is 512.
            var coin = Box(Make("Coin", x, .5f), .5f, .5f, true).gameObject.AddComponent<Coin>();
            coin.Set("player", player).Set("coinEffect", effects["Coin Effect"]);
            coin.magnetAreaRadius = 2;
            coin.whatCanAttact = 1 << PlayerLayer;
        }
        var boomIcon = Make("Boom Icon", 0, 0).AddComponent<Image>();
        Box(Make("Boom Power Up", 7, .5f), .6f, .6f, true).gameObject.AddComponent<BoomImageDisplay>().image = boomIcon;

        // The ground enemy faces left; its check points stand on its front, and its shots spawn there.
        var enemyShot = Prefab("Enemy Shot");
        // Gravity 3 drops it onto the floor at x 18, between the pen wall at 12 and the edge at
        // 23.4.
        var enemyObject = Foe("Enemy", 18, .5f, 3);
        var enemy = enemyObject.AddComponent<Enemy>();
        enemy.health = 10;
        enemy.damage = 1;
        enemy.normalSpeed = 1.5f;
        enemy.chasingSpeed = 2.5f;
        enemy.stoppingDistance = 4;
        enemy.retreatDistance = 2;
        enemy.deathEffect = effects["Death Effect"];
        enemy.play = player;
        enemy.cameraShaker = shaker;
        // Negative local x lies on its left, the side it faces. The hit areas sit 0.6 out on each
        // side, just beyond the 1-wide box.
        enemy.getLeftHitArea = Point(enemyObject, "Left Hit Area", .6f, 0);
        enemy.getRightHitArea = Point(enemyObject, "Right Hit Area", -.6f, 0);
        enemy.enemyEdgeCheck = Point(enemyObject, "Edge Check", -.5f, 0);
        enemy.detectPlayerArea = Point(enemyObject, "Detect Player Area", -.6f, 0);
        enemy.areaCheck = 8;
        enemy.TimeBetweenShoots = 1.5f;
        enemy.projectShoot = enemyShot;
        // 256 + 8192 = 8448, so the edge trigger counts for this check.
        enemy.whatEnemyEdgeCheckCanHit = 1 << GroundLayer | 1 << EdgeLayer;
        enemy.whatEnemyWillChase = 1 << PlayerLayer;
        enemy.hitAreaRadius = .3f;
        enemy.whatCanHit = 1 << MagicLayer;
        enemy.materialTintColor = enemyObject.GetComponent<MaterialTintColor>();
        // Shot changes the prefab in place, so every clone gets ShotLayer, a 0.3 trigger box, a
        // gravity-free body and these EnemyShoot fields.
        var enemyShoot = Shot(enemyShot).AddComponent<EnemyShoot>();
        enemyShoot.speed = 6;
        enemyShoot.impactEffect = effects["Impact Effect"];
        enemyShoot.enemy = enemy;

        var blueObject = Foe("Blue Enemy", 33, 3, 0);
        var blue = blueObject.AddComponent<BlueEnemy>();
        blue.health = 10;
        blue.damage = 1;
        blue.deathEffect = effects["Death Effect"];
        blue.cameraShaker = shaker;
        blue.boxCollider = Point(blueObject, "Contact Box", 0, 0);
        blue.boxWidth = 1;
        blue.boxHeight = 1;
        blue.materialTintColor = blueObject.GetComponent<MaterialTintColor>();
        blue.play = player;
        // Root objects, not children, so they stay at x 31 and 35 while the enemy moves.
        blue.patrolPos = new[] { Make("Patrol Point", 31, 3).transform, Make("Patrol Point", 35, 3).transform };
        blue.speed = 2;
        blue.chaseSpeed = 3;
        blue.detectPlayerArea = 3;
        blue.startWaitTime = 1;
        blue.whatCanBeDetected = 1 << PlayerLayer;

        var redObject = Foe("Red Enemy", 44, .5f, 3);
        var red = redObject.AddComponent<RedEnemy>();
        red.health = 10;
        red.deathEffect = effects["Death Effect"];
        red.cameraShaker = shaker;
        red.materialTintColor = redObject.GetComponent<MaterialTintColor>();
        red.projectShoot = Prefab("Red Shot");
        red.TimeBetweenShoots = 2;
        red.detectRadius = 6;
        red.whatCanBeDetected = 1 << PlayerLayer;
        // Red and purple share the same settings except their shot scripts, which aim where the
        // hero stands when each clone starts.
        var redShoot = Shot(red.projectShoot).AddComponent<RedShoot>();
        redShoot.speed = 6;
        redShoot.damage = 1;
        redShoot.impactEffect = effects["Impact Effect"];

        var purpleObject = Foe("Purple Enemy", 56, 3, 0);
        var purple = purpleObject.AddComponent<PurpleEnemy>();
        purple.health = 10;
        purple.deathEffect = effects["Death Effect"];
        purple.cameraShaker = shaker;
        purple.materialTintColor = purpleObject.GetComponent<MaterialTintColor>();
        purple.projectShoot = Prefab("Purple Shot");
        purple.TimeBetweenShoots = 2;
        purple.detectRadius = 6;
        purple.whatCanBeDetected = 1 << PlayerLayer;
        var purpleShoot = Shot(purple.projectShoot).AddComponent<PurpleShoot>();
        purpleShoot.speed = 6;
        purpleShoot.damage = 1;
        purpleShoot.impactEffect = effects["Impact Effect"];

        // The boss sleeps in its arena, facing left, with its check points on top, bottom and front.
        var bossShot = Prefab("Boss Shot");
        // The checks are children, so Host.Clone copies them with each shot and points these
        // fields at the clone's own children.
        var bossShoot = Shot(bossShot).AddComponent<BossShoot>();
        bossShoot.speed = 2;
        bossShoot.damage = 1;
        bossShoot.shootTime = 4;
        bossShoot.impactEffect = effects["Impact Effect"];
        bossShoot.ceillingCheck = Point(bossShot, "Ceilling Check", 0, .3f);
        bossShoot.groundCheck = Point(bossShot, "Ground Check", 0, -.3f);
        bossShoot.wallCheck = Point(bossShot, "Wall Check", -.3f, 0);
        bossShoot.checkRadius = .1f;
        bossShoot.whatCanCheck = 1 << GroundLayer;

        var bossObject = Foe("Boss", 78, 1.5f, 0);
        // Foe gave a 1 by 1 solid box; the boss gets a 2 by 2 trigger instead, spanning x 77 to 79
        // and y 0.5 to 2.5.
        bossObject.GetComponent<Collider2D>().size = new Vector2(2, 2);
        bossObject.GetComponent<Collider2D>().isTrigger = true;
        bossObject.AddComponent<Animator>();
        var boss = bossObject.AddComponent<Boss>();
        boss.speed = 2;
        boss.idleDirection = new Vector2(-1, 1);
        boss.life = 100;
        boss.damage = 1;
        boss.attackMoveDirection = new Vector2(-1, 1);
        boss.attackPlayerSpeed = 6;
        boss.attackTime = 2;
        boss.cameraShaker = shaker;
        boss.deathEffect = effects["Death Effect"];
        boss.projectShoot = bossShot;
        boss.shootTime = 2;
        // Checks 1.2 from the centre with radius 0.3 reach from 0.9 to 1.5, across the box's edge
        // at 1.
        boss.ceillingCheck = Point(bossObject, "Ceilling Check", 0, 1.2f);
        boss.groundCheck = Point(bossObject, "Ground Check", 0, -1.2f);
        boss.wallCheck = Point(bossObject, "Wall Check", -1.2f, 0);
        boss.checkRadius = .3f;
        boss.whatCanCheck = 1 << GroundLayer;
        boss.materialTintColor = bossObject.GetComponent<MaterialTintColor>();
        boss.walls = arenaWalls;
        boss.whatCanDetect = 1 << PlayerLayer;
    }

    /// <summary>
    /// A root object at (x, y, 0); layer 0 is in none of the masks built here.
    /// </summary>
    static GameObject Make(string name, float x, float y, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// The local position moves and turns with the parent, and Host enables, destroys and clones
    /// children together with their parent.
    /// </summary>
    static Transform Point(GameObject parent, string name, float x, float y)
    {
        var point = new GameObject(name).transform;
        point.SetParent(parent.transform);
        point.localPosition = new Vector3(x, y);
        return point;
    }

    /// <summary>
    /// Host.Prefab keeps the object out of the running scene, so only its clones receive messages.
    /// </summary>
    static GameObject Prefab(string name, params System.Type[] components)
    {
        var go = Host.Prefab(new GameObject(name));
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Returns the collider so callers can chain on to its gameObject.
    /// </summary>
    static Collider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Ground is what Magic and the shots look for to end on contact.
    /// </summary>
    static GameObject Solid(string name, float x, float y, float width, float height)
    {
        var go = Make(name, x, y, GroundLayer);
        Box(go, width, height);
        go.AddComponent<Ground>();
        return go;
    }

    static Rigidbody2D Body(GameObject go, float gravityScale)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        return body;
    }

    /// <summary>
    /// At 6 alpha per second, a full flash fades in 1/6 s, ten frames at the host's 1/60 s step.
    /// </summary>
    static MaterialTintColor Tint(GameObject go)
    {
        var tint = go.AddComponent<MaterialTintColor>();
        tint.tintFadeSpeed = 6;
        return tint;
    }

    // An enemy's body, solid box, sprite and tint.
    static GameObject Foe(string name, float x, float y, float gravityScale)
    {
        // EnemyLayer is in the hero's explosion mask.
        var go = Make(name, x, y, EnemyLayer);
        Body(go, gravityScale);
        Box(go, 1, 1);
        go.AddComponent<SpriteRenderer>();
        Tint(go);
        return go;
    }

    // An enemy shot: a trigger box with a body that gravity leaves alone.
    static GameObject Shot(GameObject go)
    {
        go.layer = ShotLayer;
        Box(go, .3f, .3f, true);
        Body(go, 0);
        return go;
    }
}
