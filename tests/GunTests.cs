/*
 * Drives the GunGame scene frame by frame through the World helpers to check firing, bullet flight
 * and lifetime, the paid upgrades that GunManager and Shoot both offer, buying guns, the shop
 * screen and the store's purchase callback. Each test seeds PlayerPrefs with Save before Game or
 * Run loads the scene. It then advances with Engine.Step and reads state back through Manager,
 * Guns and the Scenes handles. One step counts as a sixtieth of a second, so 60 frames are one
 * second of play, and the 125 frames after the menu click cover the camera's transition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Shooting, upgrades, the gun upgrade and shop, the store.
public class GunTests : World
{
    /// <summary>
    /// A new shot is found as a tagged object that was absent from the previous frame's result.
    /// </summary>
    static GameObject[] Bullets() => GameObject.FindGameObjectsWithTag("Bullet");

    [Fact]
    public void WhileTheRunIsOnTheActiveGunFiresGrowingBulletsThatFlyAndExpire()
    {
        // With Gun 1 saved, Gun1 is the active child, so its FirePoint is where bullets must
        // appear.
        Save(("Gun", 1));
        Game();
        // Before the menu click the run is off, so thirty frames fire nothing.
        Frames(30);
        Assert.Empty(Bullets());

        Engine.Click(Scenes.MenuText);
        Frames(125);
        var shots = new List<(float time, GameObject bullet, Vector3 position)>();
        // 120 frames cover two seconds, about eight shots, each stamped with the Time.time of the
        // frame it first appears in.
        for (int i = 0; i < 120; i++)
        {
            var before = Bullets();
            Engine.Step();
            shots.AddRange(Bullets().Except(before).Select(b => (Time.time, b, b.transform.position)));
        }
        // Zip pairs each shot with the one before it, and every gap must be 0.25 s. Up to 1.1
        // frames of lateness is allowed, since a shot can only appear on a frame boundary.
        Assert.All(shots.Skip(1).Zip(shots, (b, a) => b.time - a.time), gap => Assert.InRange(gap, 0.25f, 0.25f + 1.1f / 60));
        Assert.All(shots, s => Near(Scenes.GunParent.transform.Find("Gun1/FirePoint").position, s.position));

        var (fired, bullet, _) = shots[^1];
        Assert.Equal(5.3f, bullet.transform.localScale.x, 4);
        Frames(2);
        float z = bullet.transform.position.z;
        Frames(30);
        // Thirty frames are half a second, so a 10 unit advance in z means 20 units per second.
        // Measuring from two frames after spawn keeps the spawn frame out of the distance.
        Assert.Equal(z + 10, bullet.transform.position.z, 3);
        // The bullet must still exist just under two seconds after firing and be gone three frames
        // later, which brackets a two second lifetime.
        Until(() => Time.time > fired + 1.99f);
        // Here == null uses Unity's object equality, which is true once the object has been
        // destroyed.
        Assert.False(bullet == null);
        Frames(3);
        Assert.True(bullet == null);
    }

    [Fact]
    public void BulletsPassThePlaneButStopAtAnythingElse()
    {
        // The course spawners are disabled, so only the two boxes placed below lie in the bullets'
        // path.
        Run();
        Scenes.Box("Floor", null, "Plane", Gun + new Vector3(0, 0, 4), Vector3.one);
        Scenes.Box("Crate", null, "Untagged", Gun + new Vector3(0, 0, 10), Vector3.one);
        float farthest = float.MinValue;
        for (int i = 0; i < 90; i++)
        {
            Engine.Step();
            foreach (var b in Bullets()) farthest = Math.Max(farthest, b.transform.position.z);
        }
        // Bullets must pass the far face of the Plane box at z+4.5, yet never reach beyond the
        // crate at z+10.
        Assert.InRange(farthest, Gun.z + 4.5f, Gun.z + 10);
    }

    [Fact]
    public void ShootFiresFromItsOwnFirePointAndBuysAsTheGunManagerDoes()
    {
        // 150 buys exactly one damage level at level 1 and leaves nothing for a second press.
        Save(("PlayerMoney", 150), ("DamageLevel", 1), ("RangeLevel", 1));
        Game();
        // Shoot is built by hand with its own fire point at x=2, away from the gun parent, so its
        // bullets can be told apart.
        Shoot shoot = Scenes.Make("Shooter").AddComponent<Shoot>();
        shoot.bulletPrefab = Scenes.Bullet;
        shoot.firePoint = Scenes.Make("ShooterPoint", null, "Untagged", 2, 0.75f, -60).transform;
        shoot.shootingSpeedText = Scenes.Label("Speed", null);
        shoot.damageText = Scenes.Label("Damage", null);
        shoot.moneyText = Scenes.Label("Money", null);
        shoot.lifetimeText = Scenes.Label("Range", null);
        shoot.DamageCostText = Scenes.Label("DamageCost", null);
        shoot.DamageTextLevel = Scenes.Label("DamageLevel", null);
        shoot.SpeedCostText = Scenes.Label("SpeedCost", null);
        shoot.SpeedTextLevel = Scenes.Label("SpeedLevel", null);
        shoot.lifetimeCostText = Scenes.Label("RangeCost", null);
        shoot.MoneyCostText = Scenes.Label("IncomeCost", null);
        shoot.IncomeLevelText = Scenes.Label("IncomeLevel", null);
        shoot.BulletDamage = Scenes.Make("DamageButton");
        shoot.ShootingSpeed = Scenes.Make("SpeedButton");
        shoot.buttonUpgradeLifetime = Scenes.Make("RangeButton");
        shoot.buttonUpgradeIncome = Scenes.Make("IncomeButton");
        // The Button components give the upgrade objects the interactable flag checked below.
        foreach (GameObject button in new[] { shoot.BulletDamage, shoot.ShootingSpeed, shoot.buttonUpgradeLifetime, shoot.buttonUpgradeIncome }) button.AddComponent<Button>();
        Engine.Click(Scenes.MenuText);
        Frames(125);
        Assert.Contains(Bullets(), b => b.transform.position.x == 2);

        // The saved levels price the upgrades from the start: range and damage level 1 cost 150 each.
        Assert.Equal("150", shoot.lifetimeCostText.text);
        shoot.IncreaseDamage();
        shoot.IncreaseDamage();
        // The first press costs 150, takes money to 0 and sets level 2. The second press is
        // refused, and the next price is 150 × 1.5 = 225.
        Assert.Equal((0, 2, "225"), (Manager.GetMoney(), Manager.GetDamageLevel(), shoot.DamageCostText.text));
        // Damage here is 1 plus 0.1 per level, so level 2 gives 1.2.
        Assert.Equal(1.2, shoot.getBulletDamage(), 4);
        Assert.False(shoot.BulletDamage.GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Presses the four upgrades once each, in the order damage, fire rate, range, income.
    /// </summary>
    static void PressUpgrades(GunManager guns)
    {
        guns.IncreaseDamage();
        guns.IncreaseFireRate();
        guns.increaseLifetime();
        guns.IncreaseIncome();
    }

    [Fact]
    public void UpgradesSpendTheirCostRaiseTheirLevelAndReprice()
    {
        Save(("PlayerMoney", 1000));
        Game();
        GunManager guns = Guns;
        PressUpgrades(guns);
        // Every level-0 upgrade costs 100, so four presses take 1000 down to 600 and set each
        // level to 1.
        Assert.Equal((600, 1, 1, 1, 1), (Manager.GetMoney(), Manager.GetDamageLevel(), Manager.GetShootingSpeedLevel(), Manager.GetRangeLevel(), Manager.GetIncomeLevel()));
        // Lifetime starts at 2, and one range level adds 0.1.
        Assert.Equal(2.1f, Manager.GetLifetime(), 4);
        Assert.Equal(1.1, guns.getBulletDamage(), 4);
        Assert.Equal(new[] { "150", "150", "150", "150" }, new[] { guns.DamageCostText, guns.SpeedCostText, guns.lifetimeCostText, guns.MoneyCostText }.Select(t => t.text));

        // The GoldAdd pop-up shows the last spend and hides again within 61 frames, about one
        // second.
        Assert.Equal("-100", guns.GoldAddText.text);
        Assert.True(guns.GoldAdd.activeSelf);
        Frames(61);
        Assert.False(guns.GoldAdd.activeSelf);

        // stealMoney takes 18 of the 600 and shows it through the same pop-up.
        guns.stealMoney();
        Assert.Equal(582, Manager.GetMoney());
        Assert.Equal("-18", guns.GoldAddText.text);
    }

    [Fact]
    public void UpgradesAreRefusedWhenTheMoneyFallsShortAndAfterTheTargetRoundTheButtonsFollowTheMoney()
    {
        // 99 is one short of the cheapest first upgrade, so every press and the 10000 gun purchase
        // are refused.
        Save(("PlayerMoney", 99));
        Game();
        GunManager guns = Guns;
        PressUpgrades(guns);
        guns.upgradeGun();
        Assert.Equal((99, 0, 0, 0, 0, 0), (Manager.GetMoney(), Manager.GetDamageLevel(), Manager.GetShootingSpeedLevel(), Manager.GetRangeLevel(), Manager.GetIncomeLevel(), Manager.GetGun()));
        Button[] buttons = new[] { guns.BulletDamage, guns.ShootingSpeed, guns.buttonUpgradeLifetime, guns.buttonUpgradeIncome, guns.buttonGunUpgrade }.Select(b => b.GetComponent<Button>()).ToArray();
        guns.lifetimeCost();
        guns.MoneyCost();
        Assert.All(buttons, b => Assert.False(b.interactable));

        // After TargetDone and a started run, the five buttons follow the money: two frames after
        // adding 20000, all are enabled.
        guns.TargetDone();
        Engine.Click(Scenes.MenuText);
        Frames(125);
        Manager.AddMoney(20000);
        Frames(2);
        Assert.All(buttons, b => Assert.True(b.interactable));
    }

    [Fact]
    public void UpgradeGunBuysTheNextGunWithItsDamageAndFireRate()
    {
        // 32999 covers the first gun at 10000 and leaves 22999, one short of the next price of
        // 23000, so the second press is refused.
        Save(("PlayerMoney", 32999));
        Game();
        Assert.Equal("10000", Guns.GunCostText.text);
        Guns.upgradeGun();
        Guns.upgradeGun();
        Engine.Step();
        Assert.Equal((1, 22999), (Manager.GetGun(), Manager.GetMoney()));
        Assert.Equal(new[] { "Gun1" }, ActiveGuns);
        Assert.Equal(3, Guns.getBulletDamage());
        // The purchase writes the new gun's stats to Console.Out, which World captures in Log.
        Assert.Contains("Bullet Damage: 3 Fire Rate: 4", Log.ToString());
        Assert.Equal("23000", Guns.GunCostText.text);
        Assert.False(Guns.buttonGunUpgrade.GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheGunsDamageAndFireRateKeepTheBoughtLevels()
    {
        // Damage 3 + 2 × 0.1 = 3.2 and fire rate 4 + 1 × 0.2 = 4.2: the bought levels add on top
        // of Gun 1's base values.
        Save(("Gun", 1), ("DamageLevel", 2), ("ShootingSpeedLevel", 1));
        Run();
        Assert.Equal(3.2, Guns.getBulletDamage(), 4);
        Assert.Equal("Bullet Speed 4.2", Scenes.MenuLabels[0].text);
    }

    [Fact]
    public void GunChangeRaisesTheGunAndTheShopShowsTheNextOne()
    {
        Game();
        GunChange change = Scenes.GunParent.AddComponent<GunChange>();
        // GunChange gets every child of the gun parent as its gun list.
        change.guns = Scenes.GunParent.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        Engine.Step();
        change.changeGun();
        Assert.Equal(1, Manager.GetGun());
        Assert.Equal(new[] { "Gun1" }, ActiveGuns);

        Manager.AddMoney(70);
        ShopButton shop = GameObject.Find("ShopButton").GetComponent<ShopButton>();
        // GoToShop swaps the canvas and main menu for the shop, whose raw image for the next gun
        // is Gun2.
        shop.GoToShop();
        Engine.Step();
        Assert.True(Scenes.ShopMenu.activeSelf);
        Assert.False(shop.canvas.activeSelf || shop.mainMenu.activeSelf);
        Assert.Equal(new[] { "Gun2" }, GameObject.FindGameObjectsWithTag("GunUpgradeRawImage").Select(g => g.name));
        Assert.Equal(("70", "Fire Rate: 2 -> 4"), (Text(Scenes.ShopMenu.transform.Find("Money").gameObject), Text(Scenes.ShopMenu.transform.Find("FireRateText").gameObject)));

        shop.GoBack();
        Assert.False(Scenes.ShopMenu.activeSelf);
        Assert.True(shop.canvas.activeSelf && shop.mainMenu.activeSelf);
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndOnlyAPaidPurchaseRaisesTheGun()
    {
        Game();
        Purchase purchase = Scenes.BuyButton.GetComponent<Purchase>();
        // The store answers this purchase as failed and logs the product id, and the gun is
        // unchanged.
        purchase.BuyGunUpgrade();
        Assert.Contains("Purchase failed - Product: 'gun_upgrade'", Log.ToString());
        Assert.Equal(0, Manager.GetGun());

        // A paid purchase, made by the test alone: the store itself never answers paid.
        var other = new PurchaseEventArgs(new Product(new ProductDefinition("coins", ProductType.Consumable)));
        // A product id other than gun_upgrade leaves the gun alone.
        purchase.ProcessPurchase(other);
        Assert.Equal(0, Manager.GetGun());
        var paid = new PurchaseEventArgs(new Product(new ProductDefinition("gun_upgrade", ProductType.Consumable)));
        // Only gun_upgrade completes and raises the gun to 1, with Gun1 shown.
        Assert.Equal(PurchaseProcessingResult.Complete, purchase.ProcessPurchase(paid));
        Assert.Equal(1, Manager.GetGun());
        Assert.Equal(new[] { "Gun1" }, ActiveGuns);
    }
}
