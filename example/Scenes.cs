// The host's part that Unity would do: builds in code the scenes that the scripts load by name, with the
// objects, inspector fields and wiring that the scripts read. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder here creates the objects of one scene and wires their inspector fields; EngineHost
/// runs the builder registered under a scene's name when that scene loads. Builders are plain
/// methods with no state of their own, and they share only the helpers below.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layers 11 and 13 are named; the others are written as numbers: 8 for enemies (masks 1
    /// &lt;&lt; 8 = 256), 9 and 10 for the two balls, 12 for the healing circle, 14 for snake heads
    /// and 15 for snake bodies.
    /// </summary>
    const int projectileLayer = 11, wallLayer = 13;

    /// <summary>
    /// The names must match the strings the scripts pass to SceneManager.LoadScene. The three game
    /// scenes share one builder, and Game reads the active scene's name so that each level's
    /// Restart reloads itself.
    /// </summary>
    public static void Register()
    {
        EngineHost.Register("Splash", Splash);
        EngineHost.Register("Main Menu", MainMenu);
        EngineHost.Register("Game 1", Game);
        EngineHost.Register("Game 2", Game);
        EngineHost.Register("Tutorial", Game);
    }

    /// <summary>
    /// The team logo is built hidden, so only the MIREREL label shows when the scene opens.
    /// </summary>
    static void Splash()
    {
        ToNextSplashScreen splash = Obj("Splash").AddComponent<ToNextSplashScreen>();
        splash.mirerelScreen = Label("MirerelScreen", null, "MIREREL").gameObject;
        splash.teamLogo = Label("TeamLogo", null, "TEAM LOGO").gameObject;
        splash.teamLogo.SetActive(false);
        Fade();
    }

    static void MainMenu()
    {
        Camera();
        Obj("EventSystem").AddComponent<EventSystem>();
        GameObject music = Obj("Music");
        music.AddComponent<AudioSource>();
        // The effects object gets a single sound slot.
        Sounds(Obj("Effects"), 1);
        // SettingsSaver gets the music object and the options panel, and the two sliders below
        // report their changes to it.
        SettingsSaver settings = Obj("Settings").AddComponent<SettingsSaver>();
        settings.bgAudio = music;
        MainMenuBehaviour menu = Obj("Menu").AddComponent<MainMenuBehaviour>();
        Transform canvas = Obj("Canvas").transform;
        menu.title = Label("Title", canvas, "DOUBLE STICK").gameObject;

        // Only the first button of each panel gets the "firstButton" tag.
        menu.mainMenu = Obj("MainMenu", canvas);
        Btn("Play", menu.mainMenu, menu.ToLevelSelectMenu, "firstButton");
        Btn("Options", menu.mainMenu, menu.ToOptionsMenu);
        Btn("Credits", menu.mainMenu, menu.ToCreditsMenu);
        Btn("Quit", menu.mainMenu, menu.ToQuitPopUp);

        menu.levelSelectMenu = Obj("LevelSelectMenu", canvas);
        Btn("Game1", menu.levelSelectMenu, () => menu.ToGameLevel("Game 1"), "firstButton");
        Btn("Game2", menu.levelSelectMenu, () => menu.ToGameLevel("Game 2"));
        Btn("Tutorial", menu.levelSelectMenu, () => menu.ToGameLevel("Tutorial"));
        Btn("LevelSelectBack", menu.levelSelectMenu, menu.ToMainMenu);

        // A chained assignment, so the menu and the settings share one options panel object.
        menu.optionsMenu = settings.optionsPanel = Obj("OptionsMenu", canvas);
        menu.bgmSlider = Obj("MusicSlider", menu.optionsMenu.transform).AddComponent<Slider>();
        menu.bgmSlider.onValueChanged.AddListener(settings.backGroundMusic);
        menu.sfxSlider = Obj("EffectsSlider", menu.optionsMenu.transform).AddComponent<Slider>();
        menu.sfxSlider.onValueChanged.AddListener(settings.sfxMusic);
        Btn("OptionsBack", menu.optionsMenu, menu.ToMainMenu, "firstButton");

        menu.creditsMenu = Obj("CreditsMenu", canvas);
        Label("CreditsText", menu.creditsMenu.transform, "A GAME BY MIREREL");
        Btn("CreditsBack", menu.creditsMenu, menu.ToMainMenu, "firstButton");

        menu.confirmQuitMenu = Obj("ConfirmQuitMenu", canvas);
        Label("QuitText", menu.confirmQuitMenu.transform, "QUIT THE GAME?");
        Btn("QuitNo", menu.confirmQuitMenu, menu.ToMainMenu, "firstButton");
        Btn("QuitYes", menu.confirmQuitMenu, menu.QuitGame);

        // All five panels are listed here, with the main menu first.
        menu.UIPanels = new[] { menu.mainMenu, menu.levelSelectMenu, menu.optionsMenu, menu.creditsMenu, menu.confirmQuitMenu };
        Fade();
        // The diamond template hangs under an inactive holder, so the template itself takes no
        // part in play while its clones do.
        Diamonds(Obj("Prefabs", active: false).transform);
    }

    // "Game 1", "Game 2" and "Tutorial"
    static void Game()
    {
        // Only the game scenes give the camera a ScreenShake.
        Camera().AddComponent<ScreenShake>();
        Obj("EventSystem").AddComponent<EventSystem>();
        Transform prefabs = Obj("Prefabs", active: false).transform;
        // This one explosion object serves as the particles for enemy, clear-screen, pulse and
        // pickup effects alike.
        GameObject particles = Particles("Explosion", prefabs);

        // Blue first: RepulsionBehaviour finds the balls by tag and takes the first as the blue ball
        GameObject player2 = Ball("Player2", 10, 3f);
        // Player1 starts at x = -3 on layer 9. Player2 was built first and starts at x = 3 on
        // layer 10.
        GameObject player1 = Ball("Player1", 9, -3f);
        player1.AddComponent<ParticleSystem>();
        player1.AddComponent<ParticleSystemRenderer>();

        GameObject controller = Obj("GameController", tag: "GameController");
        controller.AddComponent<CameraData>();
        PlayerController players = controller.AddComponent<PlayerController>();
        Sounds(controller, 8);
        GameUIManager ui = controller.AddComponent<GameUIManager>();
        LevelManager levels = controller.AddComponent<LevelManager>();
        PowerUpManager powerUps = controller.AddComponent<PowerUpManager>();
        RepulsionBehaviour repulsion = controller.AddComponent<RepulsionBehaviour>();
        LineReady lineReady = controller.AddComponent<LineReady>();

        // Index 0 is Player1 and index 1 is Player2; the masks, shields and explode objects below
        // keep this order.
        players.player = new[] { player1, player2 };
        players.slowerMoveSpeed = 3f;
        // Each mask is one layer bit: enemies 256, Player1 512, Player2 1024.
        players.maskEnemies = 1 << 8;
        players.maskPlayer0 = 1 << 9;
        players.maskPlayer1 = 1 << 10;
        players.shield = new[] { Obj("Shield1", player1.transform, active: false), Obj("Shield2", player2.transform, active: false) };
        players.maxLineLength = 10f;
        players.particleMovingSpeed = 25f;
        players.lineDamageAmt = 0.5f;
        players.reviveDetectionRadius = 2f;
        // The revive feedback starts at scale 0 and the revive radius at scale 2.
        players.reviveFeedback = Obj("ReviveFeedback", scale: 0f);
        players.reviveRadius = Obj("ReviveRadius", scale: 2f);
        players.playerExplode = new[] { Obj("Player1Explode", active: false), Obj("Player2Explode", active: false) };
        players.enemyExplodeParticles = players.clearScreenParticles = particles;
        players.explodeTime = 1f;
        players.reviveParticle = Particles("ReviveParticle", null).GetComponent<ParticleSystem>();
        players.reviveMat = new[] { new Material(), new Material() };
        lineReady.ready = new[] { Particles("Ready1", null).GetComponent<ParticleSystem>(), Particles("Ready2", null).GetComponent<ParticleSystem>() };

        Transform hud = Obj("HUD").transform;
        ui.spawnTimerText = Label("SpawnTimer", hud);
        ui.score = Label("Score", hud);
        ui.level = Label("Level", hud);
        ui.highScoreText = Label("HighScore", hud);
        ui.powerUpToolTip = Label("PowerUpToolTip", hud);
        // The tips are listed in the same order as the power-up prefabs below: damage first, then
        // speed.
        ui.toolTipText = new[] { "DAMAGE UP!", "SPEED UP!" };
        ui.specialTxt = Label("SpecialText", hud);
        ui.specialChargeBar = Bar("SpecialChargeBar", hud);
        // The special bar starts empty; ChargeDestroy adds specialChargePerIncrease to it for each
        // charge a ball picks up.
        ui.specialChargeBar.fillAmount = 0f;
        powerUps.powerUpTimeUI = Bar("PowerUpTime", hud);
        ui.player0HealthObj = Obj("Player1Health", hud);
        ui.player0HealthBar = Bar("Player1HealthBar", ui.player0HealthObj.transform);
        ui.player1HealthObj = Obj("Player2Health", hud);
        ui.player1HealthBar = Bar("Player2HealthBar", ui.player1HealthObj.transform);
        ui.gameOver = Bar("GameOver", hud);
        ui.gameOverTxt = Label("GameOverText", hud);
        // The pulse bar is a Slider, and its "PULSE READY!" label sits as a child.
        repulsion.pulseBar = Obj("PulseBar", hud).AddComponent<Slider>();
        Label("PulseReady", repulsion.pulseBar.transform, "PULSE READY!");
        repulsion.maskEnemies = 1 << 8;
        repulsion.pulseParticle = particles;
        repulsion.repulsionForce = 600f;
        // No listener is passed, so Btn adds none; the button only carries the "button_Pause" tag.
        Btn("PauseButton", Obj("PauseButtonHolder", hud), null, "button_Pause");

        PauseScreenBehaviour pause = Obj("PauseScreen", hud).AddComponent<PauseScreenBehaviour>();
        // The name is read while the level is being built. The Restart lambda captures it, so
        // Restart passes "Game 1", "Game 2" or "Tutorial" as it stands.
        string scene = SceneManager.GetActiveScene().name;
        // One panel object serves both the UI manager and the pause script. It starts inactive,
        // like the two confirm panels.
        ui.pausePanel = pause.pausePanel = Obj("PausePanel", hud, active: false);
        Btn("Resume", ui.pausePanel, ui.ResumeGame, "firstButton");
        // Restart and QuitGame both open the confirm pop-up, one with the scene name and one with
        // "Quit" as the target.
        Btn("Restart", ui.pausePanel, () => ui.ToQuitPopUp(scene));
        Btn("QuitGame", ui.pausePanel, () => ui.ToQuitPopUp("Quit"));
        Btn("MainMenu", ui.pausePanel, pause.OpenQuitPopUp);
        ui.confirmSelectionPanel = Obj("ConfirmSelectionPanel", hud, active: false);
        Btn("ConfirmYes", ui.confirmSelectionPanel, ui.RestartLevel, "firstButton");
        Btn("ConfirmNo", ui.confirmSelectionPanel, ui.DontQuitGame);
        pause.confirmPanel = Obj("ConfirmMenuPanel", hud, active: false);
        Btn("MenuYes", pause.confirmPanel, pause.ReturnToMainMenu, "firstButton");
        Btn("MenuNo", pause.confirmPanel, pause.DontQuitGame);

        // The circle is a trigger of radius 2 centred at (0, -6). The barrier is a solid child on
        // the same layer whose radius HealingBarrierBehaviour changes.
        GameObject healingCircle = Obj("HealingCircle", layer: 12);
        healingCircle.transform.position = new Vector3(0f, -6f);
        healingCircle.AddComponent<CircleCollider2D>().radius = 2f;
        healingCircle.GetComponent<CircleCollider2D>().isTrigger = true;
        GameObject barrier = Obj("HealingBarrier", healingCircle.transform, layer: 12);
        barrier.AddComponent<CircleCollider2D>();
        barrier.AddComponent<HealingBarrierBehaviour>();
        Diamonds(prefabs);

        // Walls just outside the camera's view; as the layer collision matrix says, they stop only the enemies
        Vector3 min = UnityEngine.Camera.main.ViewportToWorldPoint(Vector3.zero), max = UnityEngine.Camera.main.ViewportToWorldPoint(Vector3.one);
        // With the camera from Camera() the view runs from (-17.78, -10) to (17.78, 10). The left
        // wall is then centred at x = -22.78 and is 40 high, and the top wall is centred at y = 15
        // and is 35.56 wide. The side walls reach past both ends, so they also close the corners.
        const float thickness = 10f;
        Wall(new Vector3(min.x - thickness / 2f, 0f), new Vector3(thickness, max.y - min.y + 2f * thickness));
        Wall(new Vector3(max.x + thickness / 2f, 0f), new Vector3(thickness, max.y - min.y + 2f * thickness));
        Wall(new Vector3(0f, min.y - thickness / 2f), new Vector3(max.x - min.x, thickness));
        Wall(new Vector3(0f, max.y + thickness / 2f), new Vector3(max.x - min.x, thickness));
        // Besides the balls and projectiles, snake heads (14) and snake bodies (15) also pass
        // through the walls.
        foreach (int layer in new[] { 9, 10, 14, 15, projectileLayer })
            Physics2D.IgnoreLayerCollision(wallLayer, layer);
        // Projectiles pass through enemies.
        Physics2D.IgnoreLayerCollision(projectileLayer, 8);

        // The prefabs: pickups, then the enemy kinds, easiest first
        GameObject charge = Pickup<ChargeDestroy>("Charge", prefabs);
        powerUps.powerUps = new[] { Pickup<PowerUpDestroy>("DamagePowerUp", prefabs), Pickup<PowerUpDestroy>("SpeedPowerUp", prefabs) };
        foreach (GameObject powerUp in powerUps.powerUps)
            powerUp.GetComponent<PowerUpDestroy>().explodeFeedback = particles;

        // The explosion radius is built hidden at scale 3, and the countdown starts at scale 0.
        ChaseEnemy chase = Enemy<ChaseEnemy>("ChaseEnemy", prefabs, particles, charge);
        chase.explosionRadiusObj = Obj("ExplosionRadius", chase.transform, active: false, scale: 3f);
        chase.explodeCountdown = Obj("ExplodeCountdown", chase.transform, scale: 0f);
        chase.explodeDuration = 2f;
        chase.maskPlayer0 = 1 << 9;
        chase.maskPlayer1 = 1 << 10;

        BouncingEnemy bouncing = Enemy<BouncingEnemy>("BouncingEnemy", prefabs, particles, charge);
        bouncing.maxSpeed = 12f;

        // The dodging and shooting enemies use trigger colliders instead of solid ones.
        EnemyDodgeBehaviour dodge = Enemy<EnemyDodgeBehaviour>("DodgeEnemy", prefabs, particles, charge);
        dodge.GetComponent<Collider2D>().isTrigger = true;
        dodge.dist = 3f;
        dodge.minX = dodge.minY = -1f;
        dodge.maxX = dodge.maxY = 1f;

        ShootingBehaviour shooting = Enemy<ShootingBehaviour>("ShootingEnemy", prefabs, particles, charge);
        shooting.GetComponent<Collider2D>().isTrigger = true;
        shooting.timeToShoot = 3f;
        // The shooter also carries a MoveBehaviour with the same range of -1 to 1 that the dodge
        // enemy has.
        MoveBehaviour move = shooting.gameObject.AddComponent<MoveBehaviour>();
        move.timeToMove = 2f;
        move.minX = move.minY = -1f;
        move.maxX = move.maxY = 1f;
        // The projectile is built as a plain BaseEnemy on the projectile layer, so it has health,
        // sounds and a charge like the other enemies.
        shooting.proj = Enemy<BaseEnemy>("Projectile", prefabs, particles, charge, layer: projectileLayer).gameObject;
        shooting.proj.AddComponent<ProjectileBehaviour>().projSpeed = 10f;

        // Passing false leaves out the circle collider, and a polygon collider takes its place.
        // The laser's mask covers both balls: 512 | 1024 = 1536.
        LaserEnemyBehaviour laser = Enemy<LaserEnemyBehaviour>("LaserEnemy", prefabs, particles, charge, false);
        laser.gameObject.AddComponent<PolygonCollider2D>();
        laser.gameObject.AddComponent<LineRenderer>();
        laser.laserHitLayer = (1 << 9) | (1 << 10);

        Snake snake = MakeSnake<Snake>("Snake", prefabs, particles, charge);

        LargeBossBehaviour boss = Obj("LargeBoss", prefabs).AddComponent<LargeBossBehaviour>();
        Sounds(boss.gameObject, 4);
        // The boss's body prefab is itself a full snake of the LargeSnakeBehaviour kind.
        boss.bodyPrefab = MakeSnake<LargeSnakeBehaviour>("LargeSnake", prefabs, particles, charge).transform;
        boss.maxParts = 3;
        boss.incrementSize = 2;

        // The projectile, the large snake, the charge and the power-ups are prefabs too, but they
        // are not in this list.
        levels.enemyPrefabs = new[] { chase.gameObject, bouncing.gameObject, dodge.gameObject, shooting.gameObject,
            laser.gameObject, snake.gameObject, boss.gameObject };
        levels.enemyHolder = Obj("Enemies").transform;
    }

    /// <summary>
    /// The tag and layer are set as the object is made. A child is first placed at its parent's
    /// world position and only then reparented. Activation comes last, after scale and parent are
    /// set.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", int layer = 0, bool active = true, float scale = 1f)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.localScale = Vector3.one * scale;
        if (parent != null)
        {
            go.transform.position = parent.position;
            go.transform.SetParent(parent);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The camera sits at z = -10 with orthographic size 10. At the default 16/9 aspect this gives
    /// a view 20 high and about 35.6 wide.
    /// </summary>
    static GameObject Camera()
    {
        GameObject camera = Obj("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 10f;
        return camera;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Bar(string name, Transform parent) => Obj(name, parent).AddComponent<Image>();

    /// <summary>
    /// The button's Text holds its own name, so Program.Screen prints each button by name. A null
    /// onClick adds no listener.
    /// </summary>
    static Button Btn(string name, GameObject panel, UnityAction onClick, string tag = "Untagged")
    {
        GameObject go = Obj(name, panel.transform, tag);
        go.AddComponent<Text>().text = name;
        Button button = go.AddComponent<Button>();
        go.AddComponent<Animator>();
        go.AddComponent<ButtonBehaviour>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The fade Image and Animator sit on the same object as FadeBehaviour.
    /// </summary>
    static void Fade()
    {
        FadeBehaviour fade = Obj("Fade").AddComponent<FadeBehaviour>();
        fade.fadeSprite = fade.gameObject.AddComponent<Image>();
        fade.anim = fade.gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// Every slot is filled with a blank clip, so no index below slots is null. The AudioSource is
    /// added before the scripts that use it.
    /// </summary>
    static void Sounds(GameObject go, int slots)
    {
        go.AddComponent<AudioSource>();
        PlaySoundEffects sounds = go.AddComponent<PlaySoundEffects>();
        sounds.soundEffects = new AudioClip[slots];
        for (int i = 0; i < slots; i++)
            sounds.soundEffects[i] = new AudioClip();
        go.AddComponent<SFXSoundLevel>();
    }

    static GameObject Particles(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleSystemRenderer>();
        return go;
    }

    /// <summary>
    /// The diamond mask covers enemies, both balls and snake heads: 256 + 512 + 1024 + 16384 =
    /// 18176. Snake bodies and projectiles are left out. A grid of 24 by 42 gives 1008 diamonds.
    /// </summary>
    static void Diamonds(Transform prefabs)
    {
        DiamondSpawn spawn = Obj("DiamondSpawn").AddComponent<DiamondSpawn>();
        spawn.diamonds = Obj("Diamonds").transform;
        spawn.diamond = Obj("Diamond", prefabs).AddComponent<SpriteRenderer>();
        DiamondBehaviour diamond = spawn.diamond.gameObject.AddComponent<DiamondBehaviour>();
        diamond.mask = (1 << 8) | (1 << 9) | (1 << 10) | (1 << 14);
        diamond.lightRadius = 1.5f;
        diamond.minBlink = 0.05f;
        diamond.maxBlink = 0.5f;
        diamond.fadeIn = diamond.fadeOut = 1f;
        diamond.maxSize = new Vector3(0.6f, 0.6f, 1f);
        diamond.minSize = 0.4f;
        diamond.scaleSpeed = new Vector3(0.01f, 0.01f, 0f);
        diamond.rotateAmt = 5f;
        // enough to cover the camera's view
        spawn.rows = 24;
        spawn.columns = 42;
    }

    static void Wall(Vector3 position, Vector3 size)
    {
        // The wall's size comes from its scale, applied to a box collider of default size.
        GameObject wall = Obj("Wall", layer: wallLayer);
        wall.transform.position = position;
        wall.transform.localScale = size;
        wall.AddComponent<BoxCollider2D>();
    }

    static GameObject Ball(string name, int layer, float x)
    {
        // The "Player" tag is the one ChargeDestroy checks before filling the special bar.
        GameObject ball = Obj(name, tag: "Player", layer: layer);
        ball.transform.position = new Vector3(x, 0f);
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        return ball;
    }

    static GameObject Pickup<T>(string name, Transform prefabs) where T : MonoBehaviour, new()
    {
        GameObject pickup = Obj(name, prefabs);
        pickup.AddComponent<T>();
        // Pickups use trigger colliders, so the balls pass through them and fire OnTriggerEnter2D.
        pickup.AddComponent<CircleCollider2D>().isTrigger = true;
        pickup.AddComponent<AudioSource>();
        pickup.AddComponent<SFXSoundLevel>();
        return pickup;
    }

    // An enemy: its own script first (RepulsionBehaviour disables the first MonoBehaviour), a health circle
    static T Enemy<T>(string name, Transform parent, GameObject particles, GameObject charge, bool circle = true, int layer = 8)
        where T : BaseEnemy, new()
    {
        // Every enemy is tagged "Enemy", scaled by 1.2 and put on layer 8 unless another layer is
        // given.
        GameObject go = Obj(name, parent, "Enemy", layer, scale: 1.2f);
        T enemy = go.AddComponent<T>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>();
        if (circle)
            go.AddComponent<CircleCollider2D>();
        Sounds(go, 4);
        // Every kind starts with the same stats; only the kind-specific fields differ after this.
        enemy.enemyHealth = 1f;
        enemy.enemySpeed = 3f;
        enemy.dmgInvulTime = 0.5f;
        enemy.scoreIncrease = 10f;
        // The health circle is an Image child named after the enemy, for example
        // "ChaseEnemyHealth".
        enemy.healthCircle = Bar(name + "Health", go.transform);
        enemy.smallExplodeParticle = enemy.explodeParticle = particles;
        enemy.chargePrefab = charge;
        return enemy;
    }

    // A snake: the root holds the head as its first body part; the body part prefab is beside it
    static T MakeSnake<T>(string name, Transform prefabs, GameObject particles, GameObject charge) where T : Snake, new()
    {
        // The snake's root has no collider of its own; its head is a trigger enemy on layer 14,
        // placed beneath it.
        T snake = Obj(name, prefabs).AddComponent<T>();
        Sounds(snake.gameObject, 4);
        SnakeHeadBehaviour head = Enemy<SnakeHeadBehaviour>(name + "Head", snake.transform, particles, charge, layer: 14);
        head.GetComponent<Collider2D>().isTrigger = true;
        // The body template sits beside the root under the prefabs holder. It is on layer 15 and
        // has no enemy script.
        GameObject body = Obj(name + "Body", prefabs, layer: 15);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<CircleCollider2D>();
        snake.bodyPrefab = body.transform;
        // The head is added as body part 0 before any body parts exist.
        snake.bodyParts.Add(head.transform);
        snake.smallExplodeParticle = particles;
        snake.numbodyParts = 4;
        snake.minGap = 0.8f;
        snake.speed = 4f;
        snake.amplitude = 2f;
        snake.period = 3f;
        snake.timeToDestroyPart = 0.2f;
        snake.minDist = 5f;
        snake.timeToTarget = 2f;
        return snake;
    }
}
