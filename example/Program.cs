// The start: does the engine's part for one run of GunGame, as a player would play it, at a fixed
// 1/60 s a frame. The title's Start is clicked, the menu text starts the run, the gun steers toward
// the boards ahead until the target round ends, the upgrades the money allows are bought, the store
// is asked for a gun upgrade (it answers unpaid) and Quit is clicked. PlayerPrefs keep the result.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

UnityEngine.Random.InitState(7);
Scenes.Register();
Engine.Load("Title");
Engine.Step();
Engine.PointerEnter(Scenes.StartText);
Engine.Step();
Engine.PointerExit(Scenes.StartText);
Engine.Click(Scenes.StartText);
Engine.Step();
Console.WriteLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

for (int i = 0; i < 5; i++) Engine.Step();
Engine.Click(Scenes.MenuText);
Console.WriteLine("Menu clicked");

for (int frame = 0; frame < 60 * 60 && Scenes.Target.activeSelf; frame++)
{
    Transform gun = Scenes.GunParent.transform;
    Transform board = GameObject.FindGameObjectsWithTag("Boost")
        .Where(b => b.transform.position.z > gun.position.z + 1)
        .OrderBy(b => b.transform.position.z).Select(b => b.transform).FirstOrDefault();
    Engine.SetAxis("Horizontal", board == null ? 0 : Mathf.Clamp((board.position.x - gun.position.x) * 2, -1, 1));
    string before = Status();
    Engine.Step();
    if (Status() != before) Console.WriteLine($"[{Time.time:F2} s] {Status()}");
}
Engine.SetAxis("Horizontal", 0);
Console.WriteLine("Target round over: " + (Scenes.UpgradeMenu.activeSelf ? "upgrade menu open" : "upgrade menu closed"));

GunManager gunManager = Scenes.GunParent.GetComponent<GunManager>();
var upgrades = new (GameObject button, Action press)[]
{
    (gunManager.BulletDamage, gunManager.IncreaseDamage), (gunManager.ShootingSpeed, gunManager.IncreaseFireRate),
    (gunManager.buttonUpgradeLifetime, gunManager.increaseLifetime), (gunManager.buttonUpgradeIncome, gunManager.IncreaseIncome),
    (gunManager.buttonGunUpgrade, gunManager.upgradeGun),
};
foreach (var (button, press) in upgrades)
{
    Engine.Step();
    if (button.GetComponent<Button>().interactable)
    {
        Console.WriteLine("Pressed " + button.name);
        press();
    }
}
Engine.Step();

Scenes.BuyButton.GetComponent<Purchase>().BuyGunUpgrade();
Engine.Step();
Engine.Click(Scenes.ExitText);
Console.WriteLine("Saved in " + PlayerPrefs.FilePath + ": money " + PlayerPrefs.GetInt("PlayerMoney") + ", high score " + PlayerPrefs.GetInt("HighScore"));
return Engine.QuitRequested ? 0 : 1;

// What a player sees change: the gun's labels, the boards, enemies and gold on the course.
static string Status() => $"{Scenes.MenuLabels[0].text}, {Scenes.MenuLabels[1].text}, boards {GameObject.FindGameObjectsWithTag("Boost").Length}, " +
    $"enemies {GameObject.FindGameObjectsWithTag("Enemy").Length}, gold {GameObject.FindGameObjectsWithTag("Gold").Length}";
