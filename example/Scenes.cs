// The game's two scenes, built in code as the editor would lay them out (engine scenes are not
// written as files): every object the scripts look up by tag or name, and every inspector field they
// use without looking it up, wired. Art is blank boxes: meshSize stands for a mesh or box collider.
// The example plays these scenes; the tests build the same ones.
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static fields hold what the last build made, for the example and the tests to reach. A load does
/// not clear them, so after loading the other scene they may still refer to objects of the scene
/// that was left.
/// </summary>
public static class Scenes
{
    // Title scene
    public static GameObject StartText, QuitText;

    // GunGame scene
    public static GameObject GunParent, MenuText, ExitText, UpgradeMenu, PlayButton, ShopMenu, BuyButton, Target, Finish, Plane;
    /// <summary>
    /// The order of each label array gives each index its meaning. The wiring below reads them by
    /// index, so reordering the names changes what GunManager, CameraLogic and AddTarget write to.
    /// </summary>
    public static TextMeshProUGUI[] MenuLabels, UpgradeLabels;
    /// <summary>
    /// BuildPrefabs sets these templates on every GunGame build. They are marked as prefabs, so
    /// they stay out of the scene and are reached only through these fields or the spawner wiring.
    /// </summary>
    public static GameObject Bullet, EnemyBullet, MoneyBoard, DamageBoard, FireRateBoard, Combined, SawBlade, Spike, Enemy, Boss, Gold;

    /// <summary>
    /// Only records the builders: nothing is built until Engine.Load names a scene, and a name not
    /// registered here fails at Load's dictionary lookup.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Title", BuildTitle);
        Engine.RegisterScene("GunGame", BuildGunGame);
    }

    /// <summary>
    /// Parents first and then sets localPosition, so x, y and z are relative to the parent, or are
    /// world positions when parent is null; a FirePoint made at z 0.6 under a gun sits at local z
    /// 0.6 from that gun.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A blank box of the given size with a collider.</summary>
    public static GameObject Box(string name, Transform parent, string tag, Vector3 position, Vector3 size, bool trigger = false)
    {
        GameObject go = Make(name, parent, tag, position.x, position.y, position.z);
        go.meshSize = size;
        // Trigger is set for the boards, barriers, finish and target, and left false for walls,
        // blades, spikes, guns and walkers.
        go.AddComponent<Collider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Returns the text component, not the new object, so texts whose object is needed later
    /// (Start, Quit, Exit) are made with Make and given a TextMeshProUGUI separately.
    /// </summary>
    public static TextMeshProUGUI Label(string name, Transform parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// Adds the component and, when wire is given, sets its fields at once; a null wire leaves the
    /// component as added.
    /// </summary>
    static T Add<T>(GameObject go, System.Action<T> wire = null) where T : Component
    {
        T c = go.AddComponent<T>();
        wire?.Invoke(c);
        return c;
    }

    /// <summary>
    /// The Start and Quit texts carry the same MouseHover script and differ only in whether isStart
    /// or isQuit is set.
    /// </summary>
    static void BuildTitle()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<AdaptiveCanvasScaler>();
        canvas.AddComponent<DisplaySetup>();
        Label("Title", canvas.transform).text = "GunGame";
        StartText = Make("Start", canvas.transform);
        StartText.AddComponent<TextMeshProUGUI>().text = "Start";
        Add<MouseHover>(StartText, m => m.isStart = true);
        QuitText = Make("Quit", canvas.transform);
        QuitText.AddComponent<TextMeshProUGUI>().text = "Quit";
        Add<MouseHover>(QuitText, m => m.isQuit = true);
    }

    /// <summary>
    /// Each template is marked with Engine.Prefab as soon as its box exists, and the components
    /// added afterwards still go with every copy. Bullet and EnemyBullet share the Bullet script
    /// and differ only in tag and in size, 0.02 against 0.1.
    /// </summary>
    static void BuildPrefabs()
    {
        Bullet = Engine.Prefab(Box("Bullet", null, "Bullet", Vector3.zero, new Vector3(0.02f, 0.02f, 0.02f)));
        Bullet.AddComponent<Rigidbody>();
        Bullet.AddComponent<Bullet>();

        EnemyBullet = Engine.Prefab(Box("EnemyBullet", null, "EnemyBullet", Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f)));
        EnemyBullet.AddComponent<Rigidbody>();
        EnemyBullet.AddComponent<Bullet>();

        // Gold is made with Make, not Box, so it has no collider or mesh size.
        Gold = Engine.Prefab(Make("Gold", null, "Gold"));
        Gold.AddComponent<GoldMove>();

        // The money board is tagged Untagged rather than Boost, so the example's steering, which
        // looks only for Boost objects, never aims at a money board.
        MoneyBoard = Engine.Prefab(Box("MoneyBoard", null, "Untagged", Vector3.zero, new Vector3(2, 2, 0.5f), true));
        MoneyBoard.AddComponent<AddMoney>();
        MoneyBoard.AddComponent<FloorMove>();

        DamageBoard = Board("DamageBoard", "BulletDamageText");
        DamageBoard.AddComponent<AddDamage>();
        FireRateBoard = Board("FireRateBoard", "FireRateText");
        FireRateBoard.AddComponent<AddFireRate>();

        Combined = Engine.Prefab(Box("CombinedBoard", null, "DamageFireRateCombined", Vector3.zero, new Vector3(2, 2, 0.5f), true));
        Combined.AddComponent<WallMove>();

        SawBlade = Engine.Prefab(Box("SawBlade", null, "Blade", Vector3.zero, new Vector3(2, 12, 0.3f)));
        SawBlade.AddComponent<BladeHit>();
        SawBlade.AddComponent<BladeMove>();
        SawBlade.AddComponent<WallMove>();

        Spike = Engine.Prefab(Box("spike", null, "Env", Vector3.zero, new Vector3(1, 0.3f, 1)));
        Spike.AddComponent<WallMove>();

        Enemy = Walker("Enemy", "Enemy");
        Add<Enemy>(Enemy, e => e.gold = Gold);
        // EnemyMove is wired after Walker so it can take the collider that Walker's Box already
        // added.
        Add<EnemyMove>(Enemy, m => m.enemyCollider = Enemy.GetComponent<Collider>());
        // The fire point is a child inside the Enemy template. When an enemy is copied,
        // Instantiate points the copy's EnemyShoot.firePoint at the copy's own child rather than
        // at the template's.
        GameObject firePoint = Make("EnemyFirePoint", Enemy.transform, "EnemyFirePoint", 0, 0.6f, 0.6f);
        Add<EnemyShoot>(Enemy, s => { s.bulletPrefab = EnemyBullet; s.firePoint = firePoint.transform; });

        // Unlike the enemy, the boss gets no EnemyShoot and no fire point.
        Boss = Walker("Boss", "Boss");
        Boss.AddComponent<BossEnemy>();
        Add<BossEnemyMove>(Boss, m => m.enemyCollider = Boss.GetComponent<Collider>());
    }

    /// <summary>
    /// Boards are tagged Boost, the tag the example counts and steers toward. The named label sits
    /// on a child Canvas, with no text set here.
    /// </summary>
    static GameObject Board(string name, string label)
    {
        GameObject board = Engine.Prefab(Box(name, null, "Boost", Vector3.zero, new Vector3(2, 2, 0.5f), true));
        board.AddComponent<WallMove>();
        Label(label, Make("Canvas", board.transform).transform);
        return board;
    }

    /// <summary>
    /// A walker gets a kinematic Rigidbody and a Health label on a child Canvas; the callers add
    /// the enemy scripts.
    /// </summary>
    static GameObject Walker(string name, string tag)
    {
        GameObject walker = Engine.Prefab(Box(name, null, tag, Vector3.zero, new Vector3(1, 1.5f, 1)));
        walker.AddComponent<Rigidbody>().isKinematic = true;
        Label("Health", Make("Canvas", walker.transform).transform);
        return walker;
    }

    static void BuildGunGame()
    {
        // BuildPrefabs runs first because the wiring below reads the prefab fields it sets, and
        // each Add runs its wire at once. In any later order the first build would hand the
        // spawners and the finish null templates.
        BuildPrefabs();

        GameObject manager = Make("GameManager", null, "GameManager");
        manager.AddComponent<GameManager>();

        GameObject systems = Make("Systems");
        systems.AddComponent<ResetGameStats>();
        systems.AddComponent<Escape>();
        systems.AddComponent<InitializeUGS>();

        // The course: a plane 10 wide and 200 long, the gun near its start, the finish and target at its end.
        Plane = Box("Plane", null, "Plane", new Vector3(-1, 0, 0), new Vector3(10, 0, 200));
        Plane.AddComponent<Renderer>();
        Make("FireRateSign", null, "FireRate", -1, 3, -88).AddComponent<Renderer>().gameObject.meshSize = new Vector3(0.5f, 0.5f, 0.1f);
        Make("Shadow", null, "Untagged", -1, 0.3f, -99).AddComponent<FloorDetection>();
        Make("SpeedArrows", null, "Untagged", -1, 0.01f, -90).AddComponent<BoostMove>();
        // AddBoots and AddEnemies both sit on the plane and get it as their plane field. The enemy
        // list holds the Enemy template three times and the Boss once.
        Add<AddBoots>(Plane, a => { a.plane = Plane; a.objectsToSpawn = new[] { Combined, SawBlade, Spike, MoneyBoard }; });
        Add<AddEnemies>(Plane, a => { a.plane = Plane; a.objectsToSpawn = new[] { Enemy, Enemy, Enemy, Boss }; });
        Add<PlaneDamage>(Plane, p => p.DamageToSpawn = DamageBoard);
        Add<PlaneFireRate>(Plane, p => p.FireRateToSpawn = FireRateBoard);
        // The walls stand 5.5 either side of the plane's centre x of -1: half the plane's width of
        // 10 plus half their own width of 1.
        foreach (float x in new[] { -6.5f, 4.5f })
            Box("Wall", null, "Env", new Vector3(x, 1, 0), new Vector3(1, 2, 200)).AddComponent<WallMove>();
        // The barriers stand 4.5 from that same centre, inside the walls. They are triggers, 400
        // long against the plane's 200.
        foreach (float x in new[] { -5.5f, 3.5f })
            Box("Barrier", null, "Untagged", new Vector3(x, 1, 0), new Vector3(1, 3, 400), true).AddComponent<barrier>();

        // HUD: the bar, the gold pop-up and the target round's labels.
        GameObject hud = Make("HUD");
        // The bar is wired into no field, so only its tag or name can reach it.
        Make("Bar", hud.transform, "Bar");
        GameObject goldAdd = Make("GoldAdd", hud.transform);
        TextMeshProUGUI goldAddText = Label("GoldAddText", goldAdd.transform);
        // The gold pop-up and its child text start hidden; GunManager gets both of them.
        goldAdd.SetActive(false);
        TextMeshProUGUI highScore = Label("HighScore", hud.transform), damageAdded = Label("DamageAdded", hud.transform), timer = Label("Timer", hud.transform);

        // The upgrade menu, shown after the target round.
        UpgradeMenu = Make("UpgradeMenu");
        // Index order matters here. AddTarget and GunManager both take [0], [2] and [3], so they
        // write the same range level, income level and income cost labels; only GunManager gets
        // [1] and [4].
        UpgradeLabels = new[] { "RangeLevel", "RangeCost", "IncomeLevel", "IncomeCost", "GunCost" }.Select(n => Label(n, UpgradeMenu.transform)).ToArray();
        GameObject rangeButton = Make("RangeButton", UpgradeMenu.transform), incomeButton = Make("IncomeButton", UpgradeMenu.transform), gunButton = Make("GunUpgradeButton", UpgradeMenu.transform);
        // Only these three get a Button, which the example checks for interactable. The Play
        // object below has the UpgradeMenu script but no Button.
        foreach (GameObject b in new[] { rangeButton, incomeButton, gunButton }) b.AddComponent<Button>();
        // The same UpgradeMenu script goes on three objects, each with one flag set and each
        // pointing at the menu itself; the gun button gets none.
        Add<UpgradeMenu>(rangeButton, u => { u.isRange = true; u.upgradeMenu = UpgradeMenu; });
        Add<UpgradeMenu>(incomeButton, u => { u.isIncome = true; u.upgradeMenu = UpgradeMenu; });
        PlayButton = Make("Play", UpgradeMenu.transform);
        Add<UpgradeMenu>(PlayButton, u => { u.isUpgradeMenu = true; u.upgradeMenu = UpgradeMenu; });

        // The finish line sits 10 short of the target on z (95 against 105) and is given the Enemy
        // template.
        Finish = Box("Finish", null, "Finish", new Vector3(-1, 1, 95), new Vector3(10, 4, 1), true);
        Finish.AddComponent<FinishLine>().enemyPrefab = Enemy;
        Finish.AddComponent<WallMove>();
        // The example's target loop runs only while this object is active.
        Target = Box("Target", null, "Target", new Vector3(-1, 1, 105), new Vector3(10, 4, 1), true);
        Target.AddComponent<WallMove>();
        // AddTarget shares the HUD labels, upgrade labels and income button with GunManager below.
        Add<AddTarget>(Target, t =>
        {
            t.damageAddedText = damageAdded; t.timerText = timer; t.highScoreText = highScore;
            t.lifetimeText = UpgradeLabels[0]; t.IncomeLevelText = UpgradeLabels[2]; t.MoneyCostText = UpgradeLabels[3];
            t.upgradeMenu = UpgradeMenu; t.buttonUpgradeIncome = incomeButton;
        });

        // The gun: a parent that moves sideways, holding Gun0..Gun8, each with its FirePoint.
        GunParent = Make("GunParent", null, "GunParent", -1, 0.75f, -85);
        // GunParent starts at x -1, the plane's centre, at z -85. The nine guns are children at
        // its own position.
        GunParent.AddComponent<Rigidbody>().isKinematic = true;
        // All nine guns sit at local zero with the same box. Nothing here hides any of them, and
        // CameraFollow and CameraLogic get all nine transforms.
        GameObject[] guns = Enumerable.Range(0, 9).Select(i => Box("Gun" + i, GunParent.transform, "Gun", Vector3.zero, new Vector3(0.4f, 0.4f, 1))).ToArray();
        // Each fire point is 0.6 ahead of its gun's centre, 0.1 past the front face of a box 1
        // long.
        foreach (GameObject gun in guns) Make("FirePoint", gun.transform, "FirePoint", 0, 0, 0.6f);
        Transform[] gunTransforms = guns.Select(g => g.transform).ToArray();

        // The menu: labels and upgrade buttons, the shop button, the start and exit texts.
        GameObject menuCanvas = Make("MenuCanvas");
        TextMeshProUGUI title = Label("Title", menuCanvas.transform);
        title.text = "GunGame";
        GameObject buttons = Make("Buttons", menuCanvas.transform);
        // Index order: 0 BulletSpeed, 1 Damage, 2 SpeedLevel, 3 DamageLevel, 4 SpeedCost, 5
        // DamageCost, 6 Money. Status in the example prints [0] and [1].
        MenuLabels = new[] { "BulletSpeed", "Damage", "SpeedLevel", "DamageLevel", "SpeedCost", "DamageCost", "Money" }.Select(n => Label(n, buttons.transform)).ToArray();
        // These object names are what the example prints when it presses the buttons.
        GameObject damageButton = Make("BulletDamage", buttons.transform), speedButton = Make("ShootingSpeed", buttons.transform);
        damageButton.AddComponent<Button>();
        speedButton.AddComponent<Button>();
        Add<MenuClicks>(damageButton, m => m.isDamage = true);
        Add<MenuClicks>(speedButton, m => m.isSpeed = true);
        // This object is named StartText in this scene while its static field is MenuText; the
        // Title scene's start text is the object named Start.
        MenuText = Make("StartText", menuCanvas.transform);
        MenuText.AddComponent<TextMeshProUGUI>().text = "Tap to start";
        ExitText = Make("Exit", menuCanvas.transform);
        ExitText.AddComponent<TextMeshProUGUI>().text = "Exit";
        // Exit reuses MouseHover with isQuit, as the title's Quit does. The example clicks it last
        // and returns 0 only if QuitRequested was set.
        Add<MouseHover>(ExitText, m => m.isQuit = true);
        GameObject shopButton = Make("ShopButton", menuCanvas.transform);
        shopButton.AddComponent<Button>();

        // The shop: money, the next gun's image and bonuses, and the buy button.
        ShopMenu = Make("ShopMenu");
        Add<Shop>(ShopMenu, s => s.moneyText = Label("Money", ShopMenu.transform));
        GameObject images = Make("GunImages", ShopMenu.transform);
        // These are eight image objects, Gun1 to Gun8, against the nine guns Gun0 to Gun8.
        for (int i = 1; i <= 8; i++) Make("Gun" + i, images.transform, "GunUpgradeRawImage");
        // The buy button is a child of the image holder, beside the eight images, and has no tag.
        BuyButton = Make("GunUpgrade", images.transform);
        BuyButton.AddComponent<Button>();
        BuyButton.AddComponent<Purchase>();
        Add<GunImage>(images, g => { g.FireRateText = Label("FireRateText", ShopMenu.transform); g.DamageText = Label("DamageText", ShopMenu.transform); });
        Add<ShopButton>(shopButton, s => { s.shop = ShopMenu; s.mainMenu = buttons; s.canvas = menuCanvas; });

        // GunManager and CameraLogic below are given the same menu labels and the same two upgrade
        // buttons.
        Add<GunManager>(GunParent, g =>
        {
            g.bulletPrefab = Bullet;
            g.shootingSpeedText = MenuLabels[0]; g.damageText = MenuLabels[1]; g.moneyText = MenuLabels[6];
            g.SpeedTextLevel = MenuLabels[2]; g.DamageTextLevel = MenuLabels[3]; g.SpeedCostText = MenuLabels[4]; g.DamageCostText = MenuLabels[5];
            g.BulletDamage = damageButton; g.ShootingSpeed = speedButton;
            g.lifetimeText = UpgradeLabels[0]; g.lifetimeCostText = UpgradeLabels[1]; g.IncomeLevelText = UpgradeLabels[2]; g.MoneyCostText = UpgradeLabels[3]; g.GunCostText = UpgradeLabels[4];
            g.buttonUpgradeLifetime = rangeButton; g.buttonUpgradeIncome = incomeButton; g.buttonGunUpgrade = gunButton;
            g.highScoreText = highScore; g.GoldAdd = goldAdd; g.GoldAddText = goldAddText;
        });
        // Movement gets only Gun0's collider.
        Add<Movement>(GunParent, m => m.gun = guns[0].GetComponent<Collider>());

        // The cameras: the character camera follows the gun; the menu camera runs the menu and the start.
        GameObject characterCamera = Make("CharacterCamera");
        Camera character = characterCamera.AddComponent<Camera>();
        Add<CameraFollow>(characterCamera, f => f.targets = gunTransforms);
        // The menu camera is tagged MainMenu and placed behind and above the gun's start: z -95
        // against the gun's -85, at y 5.
        GameObject menuCamera = Make("MainMenuCamera", null, "MainMenu", -1, 5, -95);
        Camera menu = menuCamera.AddComponent<Camera>();
        Add<CameraLogic>(menuCamera, c =>
        {
            c.mainMenuCamera = menu; c.characterCamera = character; c.targets = gunTransforms;
            c.shootingSpeedText = MenuLabels[0]; c.damageText = MenuLabels[1]; c.moneyText = MenuLabels[6];
            c.SpeedTextLevel = MenuLabels[2]; c.DamageTextLevel = MenuLabels[3]; c.SpeedCostText = MenuLabels[4]; c.DamageCostText = MenuLabels[5];
            c.BulletDamage = damageButton; c.ShootingSpeed = speedButton;
            c.ExitText = ExitText.GetComponent<TextMeshProUGUI>(); c.StartText = MenuText.GetComponent<TextMeshProUGUI>(); c.TitleText = title;
            c.upgradeMenu = UpgradeMenu; c.buttons = buttons; c.shop = shopButton; c.shopMenu = ShopMenu;
        });
        // The menu text gets MenuClicks with isMenu and the menu camera object, which holds
        // CameraLogic; the example clicks it to start the run.
        Add<MenuClicks>(MenuText, m => { m.isMenu = true; m.cam = menuCamera; });
    }
}
