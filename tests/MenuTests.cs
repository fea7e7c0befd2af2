/*
 * Checks GameManager's persistence and the path from title to run. It covers which setters write
 * PlayerPrefs at once and which values wait for quit, and the single manager kept across scene
 * loads. It also covers the title's hover, start and quit, the menu's labels, the delayed start of
 * a run and the triggers that reload a run. The rest is steering by axis and by touch, with the
 * camera following. Several tests check behaviour on both sides of the 125-frame transition after
 * the menu click.
 */
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Player data, title, menu and start, new run, steering and camera.
public class MenuTests : World
{
    [Fact]
    public void PlayerDataIsLoadedSavedByTheSettersAndOnQuitAndResetBySemicolon()
    {
        Save(("PlayerMoney", 500), ("HighScore", 70), ("DamageLevel", 2), ("Gun", 1));
        Game();
        GameManager manager = Manager;
        // Lifetime is not saved and reads as its default of 2, and the income level defaults to 0.
        Assert.Equal((500, 70, 2f, 2, 1, 0), (manager.GetMoney(), manager.GetHighScore(), manager.GetLifetime(), manager.GetDamageLevel(), manager.GetGun(), manager.GetIncomeLevel()));

        manager.SetIncomeLevel();
        manager.SetLifetime(0.5f);
        manager.AddMoney(-100);
        // The setters save at once, and Saved rereads the file: income level goes from 0 to 1,
        // money from 500 − 100 to 400, lifetime from 2 + 0.5 to 2.5.
        Assert.Equal((1, 400), (Saved("IncomeLevel"), Saved("PlayerMoney")));
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("Lifetime"));

        // A direct write to the field is not saved until Application.Quit.
        manager.playerMoney = 7;
        Application.Quit();
        Assert.Equal(7, Saved("PlayerMoney"));

        // Semicolon zeroes every saved int and puts Lifetime back to 2.
        Engine.PressKey(KeyCode.Semicolon);
        Engine.Step();
        Assert.Equal((0, 0, 0, 0, 0), (Saved("PlayerMoney"), Saved("HighScore"), Saved("IncomeLevel"), Saved("DamageLevel"), Saved("Gun")));
        Assert.Equal(2f, PlayerPrefs.GetFloat("Lifetime"));
    }

    [Fact]
    public void OneGameManagerOutlivesASceneLoad()
    {
        Game();
        GameManager first = Manager;
        first.playerMoney = 33;
        // Reloading the scene leaves one tagged manager: the first one, still holding its money.
        SceneManager.LoadScene("GunGame");
        Frames(2);
        Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));
        Assert.Same(first, Manager);
        Assert.Equal(33, Manager.GetMoney());
    }

    [Fact]
    public void TitleTextTurnsRedUnderThePointerStartLoadsTheGameAndQuitSaves()
    {
        Engine.Load("Title");
        var start = Scenes.StartText.GetComponent<TextMeshProUGUI>();
        // The colour set before the first frame is the one that pointer exit restores.
        start.color = new Color(0, 0, 1);
        Engine.Step();
        Engine.PointerEnter(Scenes.StartText);
        Assert.Equal(Color.red, start.color);
        Engine.PointerExit(Scenes.StartText);
        Assert.Equal(new Color(0, 0, 1), start.color);

        Engine.Click(Scenes.StartText);
        Engine.Step();
        Assert.Equal("GunGame", SceneManager.GetActiveScene().name);
        Engine.Step();
        Manager.playerMoney = 12;

        Engine.Load("Title");
        // Quit from the title requests quit and saves the money of the manager that came along
        // from GunGame.
        Engine.Click(Scenes.QuitText);
        Assert.True(Engine.QuitRequested);
        Assert.Equal(12, Saved("PlayerMoney"));
    }

    [Fact]
    public void MenuShowsLevelsAndCostsAndItsClickStartsTheRun()
    {
        Save(("PlayerMoney", 200), ("ShootingSpeedLevel", 2), ("DamageLevel", 1));
        Game();
        // Speed is 2 + 2 × 0.2 = 2.4 and damage 1 + 0.1. Then come the two levels, the speed price
        // 100 × 1.5² = 225, the damage price 150 and the money 200.
        Assert.Equal(new[] { "Bullet Speed 2.4", "Damage 1.1", "Level: 2", "Level: 1", "225", "150", "200" }, Scenes.MenuLabels.Select(l => l.text));
        CameraLogic logic = GameObject.FindGameObjectWithTag("MainMenu").GetComponent<CameraLogic>();
        // 200 is below 225, so only the damage button is enabled.
        Assert.False(logic.ShootingSpeed.GetComponent<Button>().interactable);
        Assert.True(logic.BulletDamage.GetComponent<Button>().interactable);

        // Before the run these buttons only log their names, and the finish stays put.
        Engine.Click(logic.BulletDamage);
        Engine.Click(logic.ShootingSpeed);
        Assert.Contains("Damage\nSpeed\n", Log.ToString().Replace("\r", ""));
        float finish = Scenes.Finish.transform.position.z;
        Frames(5);
        Assert.False(logic.isGameRunning());
        Assert.Equal(finish, Scenes.Finish.transform.position.z);

        Engine.Click(Scenes.MenuText);
        // 100 frames into the transition the menu is cleared, but the run is not on until frame
        // 125.
        Frames(100);
        Assert.Equal(("", ""), (logic.StartText.text, logic.TitleText.text));
        Assert.False(logic.buttons.activeSelf || logic.shop.activeSelf);
        Assert.False(logic.isGameRunning());
        Frames(25);
        Assert.True(logic.isGameRunning());
        Assert.True(logic.characterCamera.gameObject.activeSelf);
        Near(Gun + new Vector3(-0.3f, 0.672f, -2), logic.mainMenuCamera.transform.position);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Bar"));
        Frames(6);
        // Once running, the finish comes toward the gun by more than 0.9 in six frames.
        Assert.True(Scenes.Finish.transform.position.z < finish - 0.9f);
    }

    [Fact]
    public void UpgradeMenuPlayAndEscapeLoadANewRunAndTheOtherFlagsOnlyLog()
    {
        Game();
        GameObject target = Scenes.Target;
        Engine.Click(Scenes.UpgradeMenu.transform.Find("RangeButton").gameObject);
        Engine.Click(Scenes.UpgradeMenu.transform.Find("IncomeButton").gameObject);
        Engine.Step();
        Assert.Contains("Range Upgrade\nIncome Upgrade\n", Log.ToString().Replace("\r", ""));
        Assert.Same(target, Scenes.Target);

        Engine.Click(Scenes.PlayButton);
        Engine.Step();
        // PlayButton and Escape each reload the run, destroying the old target and making a new
        // one.
        Assert.True(target == null);
        target = Scenes.Target;

        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(target == null);
        Assert.NotNull(Scenes.Target);
    }

    [Fact]
    public void TheAxisMovesTheGunAtEightWithinTheLaneAndTheCameraFollows()
    {
        Game();
        Engine.SetAxis("Horizontal", 1);
        Frames(5);
        // Before the run, the axis does not move the gun from its start at x = −1.
        Assert.Equal(-1f, Gun.x);

        Engine.SetAxis("Horizontal", 0);
        Engine.Click(Scenes.MenuText);
        Frames(125);
        Engine.SetAxis("Horizontal", 1);
        Engine.Step();
        // One frame at 8 per second gives −1 + 8/60.
        Assert.Equal(-1f + 8f / 60, Gun.x, 4);
        Frames(60);
        // The gun is clamped 0.2 inside the lane's edges: 3 − 0.2 on the right and −5 + 0.2 on the
        // left.
        Assert.Equal(3f - 0.2f, Gun.x, 4);
        Near(Gun + new Vector3(-0.3f, 0.672f, -2), GameObject.Find("CharacterCamera").transform.position);

        Engine.SetAxis("Horizontal", -1);
        Frames(100);
        Assert.Equal(-5f + 0.2f, Gun.x, 4);
    }

    [Fact]
    public void ATouchDragSteersAndGunEightHasItsOwnCameraOffset()
    {
        Save(("Gun", 8));
        Run();
        Engine.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(100, 0) });
        Engine.Step();
        Engine.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(292, 0) });
        Engine.Step();
        // The 192 pixel drag is 0.1 of 1920. Scaled by 64 and by speed 8 for one frame, it gives
        // −1 + 0.1 × 64 × 8 / 60 ≈ −0.147.
        Assert.Equal(-1f + 192f / 1920 * 64 * 8 / 60, Gun.x, 4);
        // Gun 8 uses the camera offset (−0.5, 0.641, −2.089) instead of the (−0.3, 0.672, −2) of
        // the other guns.
        Near(Gun + new Vector3(-0.5f, 0.641f, -2.089f), GameObject.Find("CharacterCamera").transform.position);
    }
}
