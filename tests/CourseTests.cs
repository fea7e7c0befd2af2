/*
 * Runs the game's course scripts on the host engine and checks what they do by positions, label
 * texts and the money, score and damage read back from Manager and Guns. Each test starts a game
 * with Game or Run, places prefab copies with Spawn, advances with Engine.Step, Frames or Until,
 * and asserts on the results. Clones, Z and Placed pick out and check spawned objects. Shots and
 * TargetRound build the bullet and target-round setups that several tests share.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Course building and movement, boards, enemies, obstacles, finish and target round.
public class CourseTests : World
{
    /// <summary>
    /// Only instantiated copies match, because they bear the prefab name plus "(Clone)". The prefab
    /// itself and other objects that share the tag are left out.
    /// </summary>
    static GameObject[] Clones(string tag, string prefab) => GameObject.FindGameObjectsWithTag(tag).Where(g => g.name == prefab + "(Clone)").ToArray();
    static float Z(GameObject go) => go.transform.position.z;

    /// <summary>
    /// Sorting the z values means zs must be given in ascending order, and Assert.Equal on the
    /// sequences also requires the counts to match. The y value is compared to 4 decimal places,
    /// and x must lie within the inclusive range.
    /// </summary>
    static void Placed(GameObject[] spawned, float[] zs, float y, float minX, float maxX, Vector3 forward)
    {
        Assert.Equal(zs, spawned.Select(Z).OrderBy(z => z));
        Assert.All(spawned, g => Assert.Equal(y, g.transform.position.y, 4));
        Assert.All(spawned, g => Assert.InRange(g.transform.position.x, minX, maxX));
        Assert.All(spawned, g => Near(forward, g.transform.forward));
    }

    [Fact]
    public void SpawnersFillThePlaneAlongZAtTheHeightsAndTurnsTheirCodeGives()
    {
        Game(course: true);
        var kinds = new[] { ("DamageFireRateCombined", "CombinedBoard"), ("Blade", "SawBlade"), ("Env", "spike"), ("Untagged", "MoneyBoard") };
        // The four kinds together take five slots 30 apart, from -70 to 50. One object of any of
        // the kinds stands at each slot.
        Assert.Equal(new float[] { -70, -40, -10, 20, 50 }, kinds.SelectMany(k => Clones(k.Item1, k.Item2)).Select(Z).OrderBy(z => z));
        Assert.All(Clones("DamageFireRateCombined", "CombinedBoard"), g => Assert.Equal(3.55f, g.transform.position.y, 4));
        Assert.All(Clones("Blade", "SawBlade"), g => Assert.Equal(6.17f, g.transform.position.y, 4));
        // Vector3.forward * -1 means the blade is turned to face along -z.
        Assert.All(Clones("Blade", "SawBlade"), g => Near(Vector3.forward * -1, g.transform.forward));
        Assert.All(Clones("Env", "spike"), g => Assert.Equal(0.0228f, g.transform.position.y, 4));
        Assert.All(Clones("Untagged", "MoneyBoard"), g => Near(new Vector3(-1, 0, 0), g.transform.forward));
        Assert.All(Clones("Untagged", "MoneyBoard"), g => Assert.InRange(g.transform.position.x, -3, 3));

        var enemies = Clones("Enemy", "Enemy").Concat(Clones("Boss", "Boss")).ToArray();
        // Enemies and bosses together take six slots 30 apart, from -60 to 90, with x between -3
        // and 1.
        Placed(enemies, new float[] { -60, -30, 0, 30, 60, 90 }, 0.155f, -3, 1, Vector3.forward * -1);
        // Damage and fire-rate boards share the same four z values, 40 apart. Each kind stands at
        // every one of them, with x between -4 and 4.
        Placed(Clones("Boost", "DamageBoard"), new float[] { -70, -30, 10, 50 }, 1, -4, 4, Vector3.forward);
        Placed(Clones("Boost", "FireRateBoard"), new float[] { -70, -30, 10, 50 }, 1, -4, 4, Vector3.forward);
    }

    [Fact]
    public void CourseObjectsMoveAsTheirScriptsSay()
    {
        Game();
        GameObject floor = Scenes.Make("Floor"), boost = Scenes.Make("Boost"), gold = Spawn(Scenes.Gold, Vector3.zero);
        floor.AddComponent<FloorMove>();
        boost.AddComponent<BoostMove>();
        GameObject blade = Spawn(Scenes.SawBlade, new Vector3(0, 6, 0), 180), boss = Spawn(Scenes.Boss, new Vector3(0, 0, 40), 180);
        GameObject enemy = Spawn(Scenes.Enemy, new Vector3(-1, 0.155f, 60), 180);
        Engine.Step();
        blade.GetComponent<WallMove>().StopWall();
        float finish = Z(Scenes.Finish), bladeZ = Z(blade), bossZ = Z(boss), floorX = floor.transform.position.x, boostZ = Z(boost), goldZ = Z(gold);
        // Before Begin, 60 frames leave the finish, blade and boss where they were. In the same
        // frames the floor moves 10 along -x, and the boost and gold each move 10 along -z.
        Frames(60);
        Assert.Equal((finish, bladeZ, bossZ), (Z(Scenes.Finish), Z(blade), Z(boss)));
        Near(new Vector3(floorX - 10, boostZ - 10, goldZ - 10), new Vector3(floor.transform.position.x, Z(boost), Z(gold)));

        // The enemy has not moved yet, because the game has not begun.
        Assert.Equal(60, Z(enemy));
        Begin();
        EnemyMove walker = enemy.GetComponent<EnemyMove>();
        // The speed is drawn from 3 or 4 for a zigzagger and from 7 or 8 otherwise, so the test
        // reads ifZig before choosing the allowed set.
        Assert.Contains(walker.speed, walker.ifZig ? new float[] { 3, 4 } : new float[] { 7, 8 });
        finish = Z(Scenes.Finish);
        bladeZ = Z(blade);
        bossZ = Z(boss);
        float enemyZ = Z(enemy);
        Frames(60);
        Near(new Vector3(finish - 10, bladeZ - 10, bossZ - 10), new Vector3(Z(Scenes.Finish), Z(blade), Z(boss)));
        // Over the same 60 frames the enemy drops back by exactly its speed. For example, at speed
        // 7 it goes from 60 to 53, to 2 decimal places.
        Assert.Equal(enemyZ - walker.speed, Z(enemy), 2);

        Scenes.Target.GetComponent<WallMove>().setBounceBack();
        Scenes.Finish.GetComponent<WallMove>().StopWall();
        float target = Z(Scenes.Target);
        finish = Z(Scenes.Finish);
        Frames(10);
        // The bounced target moves forward by 20/6, about 3.33, in 10 frames. Over the next 6
        // frames it drops back by 1, while the stopped finish stays put.
        Assert.Equal(target + 20f / 6, Z(Scenes.Target), 2);
        Frames(6);
        Assert.Equal(target + 20f / 6 - 1, Z(Scenes.Target), 2);
        Assert.Equal(finish, Z(Scenes.Finish));
    }

    [Fact]
    public void ZigzaggersTurnAtTheLaneLimits()
    {
        Game();
        GameObject enemy = Spawn(Scenes.Enemy, new Vector3(2, 0.155f, 60), 180);
        Engine.Step();
        EnemyMove walker = enemy.GetComponent<EnemyMove>();
        walker.ifZig = true;
        walker.speed = 3;
        Begin();
        // The enemy starts at x 2 and must first reach 2.5. Two frames later it has to be heading
        // the other way, far enough to reach -3.5 within 300 frames.
        Until(() => enemy.transform.position.x >= 2.5f, 60);
        Frames(2);
        Until(() => enemy.transform.position.x <= -3.5f, 300);
        Frames(2);
        // Two frames after reaching -3.5 it is back inside that limit, so it turned there.
        Assert.True(enemy.transform.position.x > -3.5f);
    }

    [Fact]
    public void BoardsPayMoneyCountBulletsAndHandTheirTotalToTheGun()
    {
        // The income level is saved before Game so the game starts with it. The money board then
        // pays 20, where the same board pays 10 at the default level in the next test.
        Save(("IncomeLevel", 1));
        Game();
        GameObject damage = Spawn(Scenes.DamageBoard, Gun + new Vector3(0, 0.25f, 15)), fireRate = Spawn(Scenes.FireRateBoard, Gun + new Vector3(0, 0.25f, 30));
        Guns.setFireRate(-2);
        Begin();
        GameObject money = Spawn(Scenes.MoneyBoard, Gun + new Vector3(0, 0, 3), 270);
        Until(() => money == null, 30);
        Assert.Equal(20, Manager.GetMoney());

        // With a fire rate of 0 the gun fires once; three more bullets go into the damage board, two into the fire-rate board.
        Shots(damage, 3);
        Frames(25);
        // The board counts 4: three bullets from Shots plus the gun's single shot.
        Assert.Equal("<b>Damage</b> + 4", Text(damage.transform.Find("Canvas/BulletDamageText").gameObject));
        Until(() => damage == null);
        // The board's 4 is added to the gun's starting damage of 1, giving 5.
        Assert.Equal(5, Guns.getBulletDamage());

        Shots(fireRate, 2);
        GameObject enemyBullet = Spawn(Scenes.EnemyBullet, fireRate.transform.position + new Vector3(0, 0, 1), 180);
        Frames(10);
        // An enemy bullet spawned just ahead of the fire-rate board, facing back, is gone within
        // 10 frames.
        Assert.True(enemyBullet == null);
        Assert.Equal("<b>Fire Rate</b> + 2", Text(fireRate.transform.Find("Canvas/FireRateText").gameObject));
        Until(() => fireRate == null);
        Frames(1);
        Assert.Equal("Bullet Speed 0.1", Scenes.MenuLabels[0].text);
    }

    [Fact]
    public void ABoardThatTheGunMeetsByTriggerAndRayInOneFramePaysOnce()
    {
        Game();
        // At the default income level the money board, 0.6 ahead of the gun, pays 10 within two
        // frames.
        Spawn(Scenes.MoneyBoard, Gun + new Vector3(0, 0, 0.6f), 270);
        GameObject fireRate = Spawn(Scenes.FireRateBoard, Gun + new Vector3(0.5f, 0, 2.6f));
        GameObject label = fireRate.transform.Find("Canvas/FireRateText").gameObject;
        Frames(2);
        Assert.Equal(10, Manager.GetMoney());

        // The board comes on at gun height, beside the gun's centre line: one bullet hits it, and it is met
        // by its trigger and, one frame step nearer, by its ray.
        Begin();
        Until(() => fireRate == null, 30);
        Frames(1);
        // A single "+ 1" shows the bullet was counted once, although the board was met two ways in
        // the same frame.
        Assert.Equal("<b>Fire Rate</b> + 1", Text(label));
        Assert.Equal("Bullet Speed 2.05", Scenes.MenuLabels[0].text);
    }

    /// <summary>
    /// Bullets go 1 to count units in front of the board along -z. Scaling them fivefold makes
    /// their boxes five times larger here, since a box is localScale times meshSize, so they reach
    /// the board at once.
    /// </summary>
    static void Shots(GameObject board, int count)
    {
        for (int i = 1; i <= count; i++)
            Spawn(Scenes.Bullet, board.transform.position - new Vector3(0, 0, i)).transform.localScale = Vector3.one * 5;
    }

    [Fact]
    public void EnemiesTakeTheGunsDamageDieIntoGoldShootBackAndGoAtTheFinish()
    {
        Game();
        GameObject enemy = Spawn(Scenes.Enemy, new Vector3(2.5f, 0.155f, -60), 180), boss = Spawn(Scenes.Boss, Gun + new Vector3(0, -0.6f, 12), 180);
        GameObject walker = Spawn(Scenes.Enemy, new Vector3(2.5f, 0.155f, Z(Scenes.Finish) - 3), 180);
        Engine.Step();
        enemy.GetComponent<EnemyMove>().speed = 0;
        walker.GetComponent<EnemyMove>().speed = 0;
        Begin();
        // At Begin the labels show the enemy's health of 10 and the boss's health of 1000.
        Assert.Equal(("10", "1000"), (Text(enemy.transform.Find("Canvas/Health").gameObject), Text(boss.transform.Find("Canvas/Health").gameObject)));
        Frames(45);
        // Only enemy bullets behind z 0 are taken, ordered so that shots[0] is the nearer one, at
        // the lower z. Twenty frames later that one must be gone while the other remains.
        GameObject[] shots = GameObject.FindGameObjectsWithTag("EnemyBullet").Where(b => Z(b) < 0).OrderBy(Z).ToArray();
        Assert.Equal(2, shots.Length);
        Frames(20);
        Assert.True(shots[0] == null && shots[1] != null);
        Until(() => Log.ToString().Contains("Game Over"), 120);
        // With the gun's starting damage of 1, a health of 996 to 999 allows one to four hits
        // before "Game Over" is logged.
        Assert.InRange(int.Parse(Text(boss.transform.Find("Canvas/Health").gameObject)), 996, 999);

        enemy.transform.position = new Vector3(-1, 0.155f, -70);
        Vector3 at = enemy.transform.position;
        Until(() => enemy == null, 600);
        // The dead enemy leaves gold 0.33 above where it stood.
        Near(at + new Vector3(0, 0.33f, 0), GameObject.FindGameObjectWithTag("Gold").transform.position);

        // The enemy placed 3 before the finish is removed within 60 frames, even at speed 0.
        Until(() => walker == null, 60);
    }

    [Fact]
    public void EnemyDamageIsRoundedAndAnEnemyTouchingTheGunPushesTheCourseBackAndCutsDamage()
    {
        Game();
        GameObject enemy = Spawn(Scenes.Enemy, Gun + new Vector3(0, -0.6f, 4), 180);
        Engine.Step();
        EnemyMove walker = enemy.GetComponent<EnemyMove>();
        walker.speed = 0;
        // setBulletDamage adds to the starting 1, so the gun deals 3.33, as the 3.33 * 0.9 check
        // below confirms.
        Guns.setBulletDamage(2.33);
        Begin();
        Until(() => Text(enemy.transform.Find("Canvas/Health").gameObject) != "10", 40);
        // 10 - 3.33 = 6.67, which the label shows rounded to 6.7.
        Assert.Equal("6.7", Text(enemy.transform.Find("Canvas/Health").gameObject));

        walker.speed = 30;
        walker.ifZig = false;
        // The test waits until the enemy's collider is off before reading the values that follow.
        Until(() => !enemy.GetComponent<Collider>().enabled, 60);
        float finish = Z(Scenes.Finish);
        // After the enemy touches the gun, damage is cut to 90%: 3.33 * 0.9 = 2.997.
        Assert.Equal(3.33 * 0.9, Guns.getBulletDamage(), 4);
        Frames(10);
        // In the 10 frames after that, the finish moves more than 2.5 toward +z.
        Assert.True(Z(Scenes.Finish) > finish + 2.5f);

        Object.Destroy(enemy);
        Frames(70);
        string before = Scenes.MenuLabels[0].text;
        GameObject enemyBullet = Spawn(Scenes.EnemyBullet, Gun);
        enemyBullet.AddComponent<EnemyBulletLifetime>();
        Frames(2);
        Assert.True(enemyBullet == null);
        // An enemy bullet reaching the gun lowers the menu's bullet-speed number by exactly 0.01,
        // to 4 decimal places.
        Assert.Equal(double.Parse(before.Replace("Bullet Speed ", "")) - 0.01, double.Parse(Scenes.MenuLabels[0].text.Replace("Bullet Speed ", "")), 4);
    }

    [Fact]
    public void ABladeTouchingTheGunPushesTheCourseBackOnceAndBarriersRemoveBullets()
    {
        Game();
        GameObject blade = Spawn(Scenes.SawBlade, Gun + new Vector3(0, 5.4f, 6), 180);
        Engine.Step();
        blade.GetComponent<WallMove>().StopWall();
        Begin();
        GameObject bullet = Spawn(Scenes.Bullet, blade.transform.position + new Vector3(0, -5, -1));
        bullet.transform.localScale = Vector3.one * 5;
        // A bullet that meets the blade is removed within 10 frames.
        Until(() => bullet == null, 10);

        Until(() => !blade.GetComponent<Collider>().enabled, 60);
        float finish = Z(Scenes.Finish);
        // The starting damage of 1 is cut once, to 0.9.
        Assert.Equal(0.9, Guns.getBulletDamage(), 4);
        Frames(10);
        Assert.True(Z(Scenes.Finish) > finish + 2.5f);
        Frames(30);
        // Thirty more frames leave the damage at 0.9, so the cut does not repeat.
        Assert.Equal(0.9, Guns.getBulletDamage(), 4);

        GameObject stray = Spawn(Scenes.Bullet, new Vector3(3.5f, 1, -50)), enemyBullet = Spawn(Scenes.EnemyBullet, new Vector3(-5.5f, 1, -50));
        Frames(2);
        // A stray bullet at x 3.5 and an enemy bullet at x -5.5 are both gone within two frames.
        Assert.True(stray == null && enemyBullet == null);
    }

    /// <summary>Brings the finish to the gun, then one bullet of the given damage into the target, far out of the gun's range.</summary>
    static AddTarget TargetRound(double damage)
    {
        // The finish is placed 2 ahead of the gun and the target 50 ahead. The test then waits up
        // to 30 frames until no object tagged "Bar" is left.
        Scenes.Finish.transform.position = Gun + new Vector3(0, 0, 2);
        Scenes.Target.transform.position = Gun + new Vector3(0, 0, 50);
        Until(() => GameObject.FindGameObjectWithTag("Bar") == null, 30);
        // The bullet has to carry exactly the given damage, so 1 is taken off to allow for the
        // gun's starting damage.
        Guns.setBulletDamage(damage - 1);
        Spawn(Scenes.Bullet, Scenes.Target.transform.position - new Vector3(0, 0, 1));
        return Scenes.Target.GetComponent<AddTarget>();
    }

    [Fact]
    public void TheFinishStartsTheTargetRoundWhichScoresPaysCoinsAndOpensTheUpgradeMenu()
    {
        Save(("HighScore", 100));
        // Run is used here in place of Game followed by Begin.
        Run();
        AddTarget target = TargetRound(6850);
        float stopped = Z(Scenes.Target);
        // Six seconds of frames later the target shows the damage, still stands active where it
        // stopped, and the upgrade menu is still closed.
        Frames(60 * 6);
        Assert.Equal("Damage = 6850", Text(target.damageAddedText.gameObject));
        Assert.True(Scenes.Target.activeSelf);
        Assert.Equal(stopped, Z(Scenes.Target));
        Assert.False(Scenes.UpgradeMenu.activeSelf);

        Until(() => !Scenes.Target.activeSelf, 70);
        // The high score of 100 is beaten and becomes 6850. The money must equal the sum 6000 +
        // 1200 + 400 + 100 + 50 = 7750.
        Assert.Equal((6850, 6000 + 1200 + 400 + 100 + 50), (Manager.GetHighScore(), Manager.GetMoney()));
        Assert.True(Scenes.UpgradeMenu.activeSelf);
        Assert.Equal(new[] { "Level 0", "100", "Level 0", "100" }, Scenes.UpgradeLabels.Take(4).Select(l => l.text));
        Assert.True(Guns.targetDone);
    }

    [Fact]
    public void TheHighScoreStaysUnlessBeatenAndTheTargetsIncomeUpgradeCostsWhatTheMenusDoes()
    {
        Save(("HighScore", 9000), ("PlayerMoney", 50));
        Game();
        AddTarget target = Scenes.Target.GetComponent<AddTarget>();
        target.IncreaseIncome();
        target.MoneyCost();
        // With 50 money and an upgrade costing 100, IncreaseIncome changes nothing, and the cost
        // text stays "100".
        Assert.Equal((50, 0, "100"), (Manager.GetMoney(), Manager.GetIncomeLevel(), target.MoneyCostText.text));
        // The upgrade button is off because 50 is less than the cost of 100.
        Assert.False(target.buttonUpgradeIncome.GetComponent<Button>().interactable);

        Begin();
        TargetRound(250);
        Until(() => !Scenes.Target.activeSelf, 60 * 8);
        // A round of 250 leaves the high score of 9000 in place. Money goes from 50 to 150, so the
        // round paid 100.
        Assert.Equal((9000, 150), (Manager.GetHighScore(), Manager.GetMoney()));

        Manager.AddMoney(50);
        target.IncreaseIncome();
        target.MoneyCost();
        // Money of 150 plus 50 gives 200. The upgrade takes 100, leaving 100, and raises the
        // income level to 1, after which the next upgrade costs 150.
        Assert.Equal((100, 1, "150"), (Manager.GetMoney(), Manager.GetIncomeLevel(), target.MoneyCostText.text));
    }
}
