// The licence and demo, analytics, the settings panel's ways out and the main menu. No test writes an account file: the
// studio starts without one, as a plain run does.
using System;
using System.IO;
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestStudio;

/// <summary>
/// Each xUnit test gets a fresh instance, so the constructor's console redirection and Dispose's
/// restore wrap exactly one test.
/// </summary>
public class MenuTests : IDisposable
{
    /// <summary>
    /// The real console writers, kept so Dispose can put them back.
    /// </summary>
    readonly TextWriter oldOut = Console.Out, oldError = Console.Error;
    /// <summary>
    /// log collects standard output, where analytics confirmations and OpenURL lines appear; errors
    /// collects standard error.
    /// </summary>
    readonly StringWriter log = new StringWriter(), errors = new StringWriter();

    public MenuTests() { Console.SetOut(log); Console.SetError(errors); }
    public void Dispose() { Console.SetOut(oldOut); Console.SetError(oldError); }

    static GameObject Find(string name) => Host.FindAny(name);

    [Fact]
    public void WithNoAccountFileTheDemoShowsAndExpiresAfterThirtySeconds()
    {
        // Load returns the data directory, used below to check that no account file was written.
        string dir = Load(subscribed: false);
        var license = LicenseManager.Instance;
        Assert.True(license.demoObj.activeSelf);
        Assert.Contains("Launched Demo", Host.AnalyticsEvents.Select(e => e.name));
        Assert.Contains("Event Ok: Launched Demo", log.ToString());
        // Waits until 29.9 s of game time, just short of the demo's 30 s; the invariant culture
        // keeps a dot as decimal separator in any locale.
        Run("wait " + (29.9f - Time.time).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.False(license.demoExpObj.activeSelf);
        // 0.2 s more crosses 30 s, and the expired panel appears.
        Run("wait 0.2");
        Assert.True(license.demoExpObj.activeSelf);
        Assert.False(File.Exists(dir + "/Builds/VAS_Account.json"));
    }

    [Fact]
    public void LoggedInTheDemoDoesNotExpire()
    {
        // Subscribed, the expired panel stays hidden even after 31 s.
        Load();
        Run("wait 31");
        Assert.False(LicenseManager.Instance.demoExpObj.activeSelf);
    }

    [Fact]
    public void RegisterOpensTheRegisterPageAndGameOverQuits()
    {
        Load(subscribed: false);
        Run("call LicenseManager LicenseManager.RegisterURL");
        Assert.Contains("Event Ok: Studio Register Button", log.ToString());
        Assert.Contains("OpenURL: https://studio-vendor.example/register/", log.ToString());
        Assert.False(Host.QuitRequested);
        // Quitting is only requested by GameOver, not by the register button.
        Run("call LicenseManager LicenseManager.GameOver");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ReturnHomeShowsTheMissingExecutableAndTheMenuAndHelpOpen()
    {
        string dir = Load();
        string settings = "call \"Settings Parent\" SettingsPanel.";
        // Three settings buttons in one run: home, help, and the jump to the menu scene.
        Run(settings + "ReturnHome", settings + "GetHelp", settings + "JumptoMenu");
        // The missing executable's path is written to standard error; nothing is launched.
        Assert.Contains(dir + "/Builds/VAS_Windows/Virtual Studio VR.exe", errors.ToString());
        Assert.Contains("OpenURL: www.norsavex.com/tutorials", log.ToString());
        // After JumptoMenu the menu scene is loaded: its TabController exists and the studio's
        // Help Panel is gone.
        Assert.NotNull(Find("TabController"));
        Assert.Null(Find("Help Panel"));
    }

    /// <summary>
    /// Loads the menu scene alone; a new temporary data directory per call guarantees no account
    /// file, Host.Reset clears the previous test's scene, and one frame runs the scene's start-up.
    /// </summary>
    static void LoadMenu()
    {
        Environment.SetEnvironmentVariable("STUDIO_DATA_PATH", Directory.CreateTempSubdirectory("menu").FullName);
        Host.Reset();
        Scenes.RegisterAll();
        Host.LoadScene("MainMenu");
        Host.Frame();
    }

    [Fact]
    public void TheMenuSwitchesTabsAndThePortalTakesTheHeadIntoTheStudio()
    {
        LoadMenu();
        Assert.True(Find("Studio Panel").activeSelf && !Find("Settings Panel").activeSelf);
        Assert.Equal(Color.gray, Find("Studio Tab").GetComponent<Image>().color);
        Assert.True(Find("Demo Panel").activeSelf);  // the menu's own licence check
        Run("point \"Settings Tab\"", "press", "release");
        Assert.True(Find("Settings Panel").activeSelf && !Find("Studio Panel").activeSelf && !Find("Lessons Panel").activeSelf);
        Assert.Equal(Color.gray, Find("Settings Tab").GetComponent<Image>().color);
        Assert.Equal(Color.white, Find("Studio Tab").GetComponent<Image>().color);
        // The analytics events arrive in this order: the default Studio panel, the menu's licence
        // check, then the tab click.
        Assert.Equal(new[] { "Main Menu Studio Panel", "Launched Demo", "Main Menu Settings Panel" }, Host.AnalyticsEvents.Select(e => e.name));
        Assert.Contains("Event Ok: Main Menu Settings Panel", log.ToString());

        // The portal loads the studio when the player's head touches it.
        Run("touch Portal \"Player head\"");
        Assert.Null(Find("TabController"));
        Assert.NotNull(Find("Help Panel"));
    }

    [Fact]
    public void OnlyAHeadEntersThePortalAndTheStudioButtonLoadsTheStudio()
    {
        LoadMenu();
        // A touch by anything other than the head, here the portal itself, leaves the menu loaded.
        Run("touch Portal Portal");
        Assert.NotNull(Find("TabController"));
        Run("point \"Enter Studio\"", "press", "release");
        Assert.NotNull(Find("Help Panel"));
    }
}
