// The launcher: its scene built by the start's builder and driven as typed commands do.
// Where a test needs the vendor's web server it runs the stand-in program itself (a child process).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using EngineHost;
using UnityEngine.UI;
using Xunit;

public class LauncherTests : IDisposable
{
    /// <summary>
    /// Studio 1.2 and launcher 0.8; the launcher shows 0.8 as its own version, so by default only
    /// the studio update appears.
    /// </summary>
    const string VersionFile = "{\"version_vas_mac\":\"1.2\",\"version_launcher_mac\":\"0.8\",\"version_date\":\"2024-05-01\"}";
    /// <summary>
    /// FreePort leaves nothing listening there, so any request through this proxy fails on this
    /// machine.
    /// </summary>
    static readonly string ClosedProxy = "http://127.0.0.1:" + FreePort();

    // WebClient (the download) takes the HTTPS proxy from these settings at the process's first web
    // request and keeps it, so they are set before any test runs: a closed local port, nothing leaves
    // this machine.
#pragma warning disable CA2255
    [ModuleInitializer]
#pragma warning restore CA2255
    internal static void KeepDownloadsLocal()
    {
        // Both the upper- and lower-case names are set.
        Environment.SetEnvironmentVariable("HTTPS_PROXY", ClosedProxy);
        Environment.SetEnvironmentVariable("https_proxy", ClosedProxy);
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own data folder and
    /// Dispose restores what the constructor changed.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory("launcher").FullName;
    readonly string oldData = Environment.GetEnvironmentVariable("STUDIO_DATA_PATH");
    readonly string oldWeb = Environment.GetEnvironmentVariable("STUDIO_WEB_BASE");
    readonly TextWriter oldOut = Console.Out, oldError = Console.Error;
    readonly StringWriter log = new StringWriter(), errors = new StringWriter();
    Process vendor;

    public LauncherTests()
    {
        Environment.SetEnvironmentVariable("STUDIO_DATA_PATH", data);
        // Tests that start no server run with no web base set.
        Environment.SetEnvironmentVariable("STUDIO_WEB_BASE", null);
        Console.SetOut(log);
        Console.SetError(errors);
    }

    public void Dispose()
    {
        Console.SetOut(oldOut);
        Console.SetError(oldError);
        Environment.SetEnvironmentVariable("STUDIO_DATA_PATH", oldData);
        Environment.SetEnvironmentVariable("STUDIO_WEB_BASE", oldWeb);
        // The server process is killed and awaited before the data folder is deleted with
        // everything in it.
        if (vendor != null) { vendor.Kill(); vendor.WaitForExit(); vendor.Dispose(); }
        Host.Reset();
        Directory.Delete(data, true);
    }

    static int FreePort()
    {
        // Port 0 lets the OS choose a free port; stopping the listener releases it for the caller.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Runs the vendor server stand-in (its built program) serving versionFile as the
    /// version address's file, and points the web setting at it.</summary>
    void StartVendor(string versionFile)
    {
        string served = Directory.CreateDirectory(Path.Combine(data, "served")).FullName;
        File.WriteAllText(Path.Combine(served, "uc"), versionFile);
        var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/')); // .../bin/CONFIG/TFM
        // Five Parents from the TFM folder reach the folder holding tests, and bin.Parent.Name and
        // bin.Name reuse CONFIG and TFM: stubs/VendorServer/bin/CONFIG/TFM/VendorServer.dll.
        string dll = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "VendorServer", "bin", bin.Parent.Name, bin.Name, "VendorServer.dll");
        int port = FreePort();
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var a in new[] { dll, port.ToString(), served }) start.ArgumentList.Add(a);
        vendor = Process.Start(start);
        // ReadLine blocks until the server prints its first line, so the web base is set only once
        // it is listening.
        Assert.StartsWith("Listening", vendor.StandardOutput.ReadLine());
        Environment.SetEnvironmentVariable("STUDIO_WEB_BASE", "http://127.0.0.1:" + port);
    }

    static LauncherUI Launcher()
    {
        // Reset clears the host first, so each call yields a new launcher; the culture test relies
        // on this when it calls Launcher a second time.
        Host.Reset();
        Scenes.RegisterAll();
        Host.LoadScene(Scenes.Names["launcher"]);
        Host.Frames(2);
        return Host.FindAny("LauncherUI").GetComponent<LauncherUI>();
    }

    static bool Active(string name) => Host.FindAny(name).activeInHierarchy;
    static bool Event(string name) => Host.AnalyticsEvents.Any(e => e.name == name);
    string Builds => Path.Combine(data, "Builds");
    string Studio => Path.Combine(Builds, "Virtual Studio.app", "Contents", "MacOS", "Virtual Studio");

    static bool WaitFor(Func<bool> done)
    {
        // Up to 100 polls 50 ms apart, about 5 s, then one last check gives the answer.
        for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
        return done();
    }

    [Fact]
    public void StartShowsVersionsAndLoginFieldsWithoutAccount()
    {
        var ui = Launcher();
        Assert.Equal("Launcher version: 0.8", ui.txtVersionLauncher.text);
        // With no version file in Builds the studio reads as not installed and Launch stays off.
        Assert.Equal("Not yet installed", ui.txtStudioVersion.text);
        Assert.False(ui.btnLaunch.interactable);
        Assert.Equal("N/A", ui.txtEmail.text);
        Assert.Equal("False", ui.txtLoggedIn.text);
        Assert.True(Active("inputParent"));
        Assert.False(Active("logoutButton"));
        Assert.False(File.Exists(Path.Combine(Builds, "VAS_Account.json")));
    }

    [Fact]
    public void UpdateCheckShowsNewerStudioVersion()
    {
        StartVendor(VersionFile);
        var ui = Launcher();
        Assert.True(Active("btnUpdate"));
        Assert.True(ui.btnUpdate.interactable);
        Assert.Equal("Version : 1.2", ui.txtUpdateAvailable.text);
        Assert.False(Active("btnUpdateLauncher"));

        Directory.CreateDirectory(Builds);               // 1.15 installed, where a comma marks decimals
        File.WriteAllText(Path.Combine(Builds, "VAS_Version.json"), "{\"version\":\"1.15\",\"date\":\"2024-01-01\"}");
        var culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma; the update must still be offered for 1.2 over the
        // installed 1.15.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.True(Launcher().btnUpdate.interactable); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void LoginIsRefusedByTheVendorServer()
    {
        StartVendor(VersionFile);
        var ui = Launcher();
        Commands.Run("call LauncherUI LauncherUI.UpdateEmail me@example.org");
        // "Connecting..." shows at once; the refusal appears a frame later.
        ui.ButtonGetAccount(); // the login button
        Assert.Equal("Connecting...", ui.txtStatus.text);
        Host.Frame();
        Assert.Equal("Login Failed. Check your details and connection.", ui.txtStatus.text);
        Assert.True(Event("Login Failed"));
        Assert.Equal("N/A", ui.txtEmail.text);
        Assert.False(File.Exists(Path.Combine(Builds, "VAS_Account.json")));
    }

    [Fact]
    public void LogoutShowsLoginFields()
    {
        var ui = Launcher();
        Directory.CreateDirectory(Builds); // as after a login (no account file is written)
        ui.inputParent.SetActive(false);
        ui.logoutButton.SetActive(true);
        Commands.Run("call LauncherUI LauncherUI.ClearLicense");
        Assert.True(Active("inputParent"));
        Assert.False(Active("logoutButton"));
        // Logout writes lowercase "n/a", not the "N/A" shown at start.
        Assert.Equal("n/a", ui.txtEmail.text);
        Assert.True(Event("Logout Button"));
    }

    [Fact]
    public void DownloadUpdateFailsThroughClosedProxyAndInstallsNothing()
    {
        // Checks that the proxy setting applies to HTTPS before the download starts.
        Assert.Equal(new Uri(ClosedProxy), WebRequest.DefaultWebProxy.GetProxy(new Uri("https://www.googleapis.com/")));
        var ui = Launcher();
        Commands.Run("call LauncherUI LauncherUI.DownloadUpdate");
        Assert.True(Active("scrl"));
        Assert.Equal("Downloading Update....", ui.txtUI.text);
        // The failure comes after DownloadUpdate returns, so the error log is polled.
        Assert.True(WaitFor(() => { lock (Console.Error) return errors.ToString().Contains("FAIL"); }));
        Assert.False(Directory.Exists(Builds));
        Assert.False(ui.btnLaunch.interactable);
        Assert.Equal("Not yet installed", ui.txtStudioVersion.text);
    }

    [Fact]
    public void LaunchButtonRunsInstalledStudioAndQuits()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Studio));
        File.WriteAllText(Path.Combine(Builds, "VAS_Version.json"), "{\"version\":\"1.2\",\"date\":\"2024-05-01\"}");
        string ran = Path.Combine(data, "ran.txt");
        // The script writes its arguments to ran.txt, so the test sees how the studio was started.
        File.WriteAllText(Studio, "#!/bin/sh\necho \"$@\" > '" + ran + "'\n"); // not executable: the launch makes it so
        var ui = Launcher();
        Assert.Equal("Version : 1.2", ui.txtStudioVersion.text);
        Commands.Run("point btnLaunch");
        Commands.Run("press");
        Commands.Run("release");
        Assert.True(WaitFor(() => File.Exists(ran) && File.ReadAllText(ran) != ""));
        Assert.Equal("-vrmode -enabled\n", File.ReadAllText(ran));
        // After starting the studio the launcher asks to quit.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LaunchBrowserSendsEventAndOpensAddress()
    {
        Launcher();
        Commands.Run("call LauncherUI LauncherUI.LaunchBrowser https://studio-vendor.example/register/");
        Assert.True(Event("Register Button"));
        // Opening the address shows in the log as an OpenURL line.
        Assert.Contains("OpenURL: https://studio-vendor.example/register/", log.ToString());
    }

    [Fact]
    public void UnreachableServerIsLogged()
    {
        // A free port with nothing listening: the version check fails and is logged, and no update
        // button shows.
        Environment.SetEnvironmentVariable("STUDIO_WEB_BASE", "http://127.0.0.1:" + FreePort());
        Launcher();
        Assert.Contains("Something Went Wrong With the WebVersionCheck", errors.ToString());
        Assert.False(Active("btnUpdate"));
    }

    [Fact]
    public void LoginWithoutServerFails()
    {
        var ui = Launcher();
        Commands.Run("call LauncherUI LauncherUI.UpdateEmail me@example.org");
        Commands.Run("call LauncherUI LauncherUI.ButtonGetAccount");
        Assert.Equal("Something went wrong when logging in", ui.txtStatus.text);
        // Unlike the refused login, no "Login Failed" event is sent here.
        Assert.False(Event("Login Failed"));
    }

    [Fact]
    public void NewerLauncherVersionShowsLauncherUpdateButton()
    {
        // The served launcher 0.9 is newer than the running 0.8.
        StartVendor(VersionFile.Replace("\"version_launcher_mac\":\"0.8\"", "\"version_launcher_mac\":\"0.9\""));
        Launcher();
        Assert.True(Active("btnUpdateLauncher"));
    }

    [Fact]
    public void MissingStudioIsLoggedOnLaunch()
    {
        // A version file but no studio program: the launch logs an error, sends a failure event
        // and does not quit.
        Directory.CreateDirectory(Builds);
        File.WriteAllText(Path.Combine(Builds, "VAS_Version.json"), "{\"version\":\"1.2\",\"date\":\"2024-05-01\"}");
        Launcher();
        Commands.Run("point btnLaunch");
        Commands.Run("press");
        Commands.Run("release");
        Assert.Contains("Core Studio File NOT found", errors.ToString());
        Assert.True(Event("Core Studio Launched Failed"));
        Assert.False(Host.QuitRequested);
    }
}
