/*
 * Checks the set-up scripts after their first frame. Every display is activated, the canvas
 * reference resolution follows the screen's orientation and the shadow measures its floor. Unity
 * Services either initialize or log a failure, the stats labels format their values, and the
 * dropdown sample reports its choices.
 */
using StandIn;
using TMPro;
using Unity.Services.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Screen set-up, services, stats labels, the dropdown sample.
public class SetupTests : World
{
    [Fact]
    public void DisplaysAreActivatedTheCanvasFollowsTheScreenAndTheFloorIsMeasured()
    {
        Display.displays = new[] { new Display(), new Display() };
        Screen.width = 1080;
        Screen.height = 1920;
        Engine.Load("Title");
        Engine.Step();
        // Two displays are supplied, and after the title's first frame both are active.
        Assert.All(Display.displays, d => Assert.True(d.active));
        // The canvas takes the screen's width and height as its reference, portrait here and
        // landscape after the reload below.
        Assert.Equal(new Vector2(1080, 1920), GameObject.Find("Canvas").GetComponent<CanvasScaler>().referenceResolution);

        Screen.width = 1920;
        Screen.height = 1080;
        Engine.Load("Title");
        Engine.Step();
        Assert.Equal(new Vector2(1920, 1080), GameObject.Find("Canvas").GetComponent<CanvasScaler>().referenceResolution);

        Game();
        FloorDetection shadow = GameObject.Find("Shadow").GetComponent<FloorDetection>();
        // The shadow measures 0.3 to the ground and is scaled to 10 in x and 200 in z.
        Assert.Equal(0.3f, shadow.distanceToGround, 4);
        Assert.Equal((10f, 200f), (shadow.transform.localScale.x, shadow.transform.localScale.z));
    }

    [Fact]
    public void ServicesStartInProductionAndAnEmptyEnvironmentIsLoggedNotThrown()
    {
        Game();
        Assert.Equal((ServicesInitializationState.Initialized, "production"), (UnityServices.State, UnityServices.EnvironmentName));

        // Reset empties the world, so the only initializer is the one with an empty environment.
        // Initialization fails, the state stays uninitialized, and the error goes to Console.Error
        // instead of escaping the frame.
        Engine.Reset();
        new GameObject("Services").AddComponent<InitializeUGS>().environment = "";
        Engine.Step();
        Assert.Equal(ServicesInitializationState.Uninitialized, UnityServices.State);
        Assert.Contains("An error occurred during initialization", Errors.ToString());
    }

    [Fact]
    public void StatsLabelsShowSpeedDamageAndMoney()
    {
        StatsManager stats = new GameObject("Stats").AddComponent<StatsManager>();
        stats.shootingSpeedText = Scenes.Label("Speed", null);
        stats.damageText = Scenes.Label("Damage", null);
        stats.moneyText = Scenes.Label("Money", null);
        stats.UpdateShootingSpeed(2.5f);
        stats.UpdateDamage(3);
        stats.UpdateMoney(40);
        // Speed and damage print as given, and money gets a dollar sign.
        Assert.Equal(("Shooting Speed: 2.5", "Damage: 3", "Money: $40"), (stats.shootingSpeedText.text, stats.damageText.text, stats.moneyText.text));
    }

    [Fact]
    public void TheDropdownSampleWritesBothChoicesOrAnError()
    {
        DropdownSample sample = new GameObject("Sample").AddComponent<DropdownSample>();
        TextMeshProUGUI text = Scenes.Label("Text", null);
        TMP_Dropdown plain = new GameObject("Plain").AddComponent<TMP_Dropdown>(), placeholder = new GameObject("Placeholder").AddComponent<TMP_Dropdown>();
        // The inspector's part: the private [SerializeField] references.
        foreach (var (field, value) in new (string, object)[] { ("text", text), ("dropdownWithoutPlaceholder", plain), ("dropdownWithPlaceholder", placeholder) })
            typeof(DropdownSample).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sample, value);
        // The placeholder dropdown's value stays 0, so the report reads 2 - 0.
        plain.value = 2;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 0", text.text);
        // −1 on the placeholder dropdown means no choice, and the sample writes an error instead.
        placeholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }
}
