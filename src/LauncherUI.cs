/*
 * Drives a launcher screen for a separate studio application. At startup it reads the installed
 * version record and a saved account record, fetches a remote version manifest, and enables the
 * launch, update and launcher-update buttons from what it finds. Login sends the typed email to a
 * web check; on success it writes the account record that later starts restore. An update
 * downloads an archive with WebClient, and the completion handler unpacks it, deletes the archive,
 * writes the new version record and marks the app bundle binary executable, in that order. Launch
 * starts that binary under persistentDataPath and quits the launcher, and usage events go to
 * AnalManager throughout.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using File = System.IO.File;
using Debug = UnityEngine.Debug;

public class LauncherUI : MonoBehaviour
{
    public Button btnLaunch;
    public Button btnUpdate;
    public Button btnUpdateLauncher;
    public Scrollbar scrl;
    public Text txtUI;
    public Text txtVersionLauncher;
    public Text txtStudioVersion;
    public Text txtUpdateAvailable;
    /// <summary>
    /// The launcher's own version, which GetWebVersion compares with the manifest's launcher entry:
    /// 0.9 there against 0.8 here shows the launcher update button.
    /// </summary>
    public float localVersion = 0.8f;
    public Text txtEmail;
    public Text txtSubscribed;
    public Text txtLoggedIn;
    public Text txtStatus;
    /// <summary>
    /// Studio version from the remote manifest; after a download AddVersionFileToDL writes it into
    /// the version record and the completion handler displays it.
    /// </summary>
    private string versionID;
    private string versionDate;
    /// <summary>
    /// Installed studio version read by GetSessionVersion; it stays null when no version record
    /// exists, which GetWebVersion treats as 0.
    /// </summary>
    private string LocalVersionID;
    private string LocalVersionDate;
    private string webLaunchID;

    /// <summary>
    /// Base of the Windows builds folder; other platforms use Application.persistentDataPath
    /// instead.
    /// </summary>
    private string DocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    public string userEmail;
    private bool isLoggedIn;
    private bool isSubscribed;
    public GameObject inputParent;
    public GameObject logoutButton;

    void Start() {
        AnalManager.SendCustomEvent("Launcher Started");
        txtStatus.text = "";
        txtUpdateAvailable.text = "";
        btnUpdate.interactable = false;
        btnUpdate.gameObject.SetActive(false);
        btnLaunch.onClick.AddListener(Launch);
        txtVersionLauncher.text = "Launcher version: " + localVersion;
        userEmail = "";
        scrl.gameObject.SetActive(false);
        // GetSessionVersion runs before the manifest request so LocalVersionID is already set when
        // the response is compared against it.
        GetSessionVersion();
        StartCoroutine(GetWebVersion());
        GetLicenseFile();
        // The same version record path GetSessionVersion uses; its presence alone decides whether
        // launching is allowed, overriding earlier settings of btnLaunch.
        string path;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            path = DocumentsPath + @"/VirtualStudio Files/Builds/VAS_Version.json";
        }
        else {
            path = Application.persistentDataPath + @"/Builds/VAS_Version.json";
        }
        if (File.Exists(path)) {
            Debug.Log("File is found!");
            btnLaunch.interactable = true;
        }
        else {
            Debug.LogError("File is NOT found!");
            btnLaunch.interactable = false;
        }
    }

    /// <summary>
    /// Asks the account endpoint about userEmail. When Response_Code parses to 1, it marks the user
    /// logged in, copies the Subscribed field into isSubscribed and persists both through
    /// CreateLicenseFile. Any other code leaves the login panel open with a failure message.
    /// </summary>
    public IEnumerator AccountWebCheck() {
        // Escaping keeps characters such as & or + in the email from breaking the query string,
        // and a null email becomes an empty parameter.
        var url = "https://studio-vendor.example/wp-json/virtualstudio/v1/check/?email=" + Uri.EscapeDataString(userEmail ?? "") + "&";
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.SetRequestHeader("Access-Control-Allow-Origin", "*");
        request.method = "GET";
        // Timeout is in seconds.
        request.timeout = 10;
        txtStatus.text = "Connecting...";
        yield return request.Send();

        if (request.isNetworkError) {
            Debug.LogError("Something Went Wrong With the WebVersionCheck");
            isLoggedIn = false;
            txtStatus.text = "Something went wrong when logging in";
        }
        else {
            string jsonResultString = request.downloadHandler.text;
            Debug.Log("Account Info " + jsonResultString);
            JSONObject jsonResult = (JSONObject)JSON.Parse(jsonResultString);
            string jsonObject = jsonResult.ToString();
            int errorMsg = int.Parse(jsonResult["Response_Code"]);
            if (errorMsg == 1) {
                Debug.Log("Login Success " + errorMsg);
                isLoggedIn = true;
                // Convert.ToBoolean accepts "True" or "False" in any letter case, so a Subscribed
                // value of "true" gives true; it is then stored back in its string form.
                isSubscribed = Convert.ToBoolean((string)jsonResult["Subscribed"]);
                // Element order matters: CreateLicenseFile reads index 0 as the email and index 1
                // as the subscription flag.
                string[] tmp = {userEmail, isSubscribed.ToString()};
                CreateLicenseFile(tmp);
                txtEmail.text = userEmail;
                txtSubscribed.text = isSubscribed.ToString();
                txtLoggedIn.text = isLoggedIn.ToString();
                logoutButton.SetActive(true);
                inputParent.SetActive(false);
                txtStatus.text = "";
                AnalManager.SendCustomEvent("Login Successful");
            }
            else {
                Debug.LogError(url + "Login Failed " + jsonObject);
                isLoggedIn = false;
                txtStatus.text = "Login Failed. Check your details and connection.";
                AnalManager.SendCustomEvent("Login Failed");
            }
        }
    }

    /// <summary>
    /// Restores a previous login from the account record without contacting the server. If the file
    /// exists, the user is treated as logged in and the login inputs are hidden; otherwise the
    /// defaults are shown and the inputs reopen. The file is looked for under persistentDataPath
    /// even on Windows.
    /// </summary>
    private void GetLicenseFile() {
        var path = Application.persistentDataPath + @"/Builds/VAS_Account.json";
        if (File.Exists(path)) {
            Debug.Log("Account File is found!");
            var file = File.ReadAllText(path);
            var jsonInput = JSON.Parse(file);
            userEmail = (string) jsonInput["Email"];
            isLoggedIn = true;
            isSubscribed = (bool) jsonInput["Subscribed"];
            txtLoggedIn.text = isLoggedIn.ToString();
            txtSubscribed.text = isSubscribed.ToString();
            txtEmail.text = userEmail;
            inputParent.SetActive(false);
            logoutButton.SetActive(true);
            if (isSubscribed) {
                AnalManager.SendCustomEvent("Full User Launch");
            }
            else {
                AnalManager.SendCustomEvent("Logged User Launch");
            }
        }
        else {
            isLoggedIn = false;
            isSubscribed = false;
            txtLoggedIn.text = "False";
            txtSubscribed.text = "False";
            txtEmail.text = "N/A";
            Debug.LogError("Account File is NOT found!");
            inputParent.SetActive(true);
            logoutButton.SetActive(false);
            AnalManager.SendCustomEvent("Unlogged User Launch");
        }
    }

    /// <summary>
    /// Writes the account record that GetLicenseFile reads on the next start; the directory is
    /// created first because it may not exist before any download.
    /// </summary>
    private void CreateLicenseFile(string[] input) {
        var jsonResult = new JSONObject() {{"Email", input[0]}, {"Subscribed", input[1]}};
        Directory.CreateDirectory(Application.persistentDataPath + @"/Builds/");
        File.WriteAllText(Application.persistentDataPath + @"/Builds/VAS_Account.json", jsonResult.ToString());
    }

    /// <summary>
    /// Logging out removes the account record and resets the labels, so the next start shows the
    /// login inputs again.
    /// </summary>
    public void ClearLicense() {
        File.Delete(Application.persistentDataPath + @"/Builds/VAS_Account.json");

        txtEmail.text = "n/a";
        txtSubscribed.text = "False";
        txtLoggedIn.text = "False";
        inputParent.SetActive(true);
        logoutButton.SetActive(false);
        AnalManager.SendCustomEvent("Logout Button");
    }

    /// <summary>
    /// Runs the check as a coroutine so the web request does not block the UI.
    /// </summary>
    public void ButtonGetAccount() {
        StartCoroutine(AccountWebCheck());
        AnalManager.SendCustomEvent("Login Button");
    }

    /// <summary>
    /// Only stores the text; nothing is sent until ButtonGetAccount runs.
    /// </summary>
    public void UpdateEmail(string input) {
        userEmail = input;
    }

    /// <summary>
    /// Runs chmod through bash and returns true only when it exits with code 0; if the process
    /// cannot be started, the catch returns false.
    /// </summary>
    private bool Chmod(string filePath, string permissions = "700", bool recursive = false) {
        string cmd;
        // Each argument is wrapped in single quotes and any embedded quote becomes '\'' so a path
        // like it's/app stays one literal shell word.
        string safePath = "'" + (filePath ?? "").Replace("'", "'\\''") + "'";
        string safePermissions = "'" + (permissions ?? "").Replace("'", "'\\''") + "'";
        if (recursive)
            cmd = "chmod -R " + safePermissions + " " + safePath;
        else
            cmd = "chmod " + safePermissions + " " + safePath;
        try {
            // The whole command is passed inside double quotes to bash -c, so inner double quotes
            // are escaped first.
            using (Process proc = Process.Start("/bin/bash", "-c \"" + cmd.Replace("\"", "\\\"") + "\"")) {
                proc.WaitForExit();
                AnalManager.SendCustomEvent("chMod Succeeded");
                return proc.ExitCode == 0;
            }
        }
        catch {
            AnalManager.SendCustomEvent("chMod Failed");
            return false;
        }
    }

    /// <summary>
    /// Opens any URL, sending an analytics event only when it matches one of the two known pages.
    /// </summary>
    public void LaunchBrowser(string url) {
        if (url == "https://studio-vendor.example/download-virtual-studio-xr/") {
            AnalManager.SendCustomEvent("Download Launcher Update Button");
        }
        else if (url == "https://studio-vendor.example/register/") {
            AnalManager.SendCustomEvent("Register Button");
        }

        Application.OpenURL(url);
    }

    /// <summary>
    /// Fetches the JSON manifest and compares its studio and launcher versions with the installed
    /// ones, showing the matching update buttons.
    /// </summary>
    IEnumerator GetWebVersion() {
        var url = "https://drive.google.com/uc?export=download&id=1GtGrfHyaN4eqPj3toI9W7p2fL3vvzcVn";
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.Send();

        if (request.isNetworkError) {
            Debug.LogError("Something Went Wrong With the WebVersionCheck");
        }
        else {
            string jsonResultString = request.downloadHandler.text;
            Debug.Log(jsonResultString);
            var jsonResult = (JSONObject) JSON.Parse(jsonResultString);
            versionID = "0";
            webLaunchID = "0";
            versionID = jsonResult["version_vas_mac"];
            webLaunchID = jsonResult["version_launcher_mac"];
            versionDate = jsonResult["version_date"];
            // Versions are compared as floats parsed with the invariant culture, so "1.10" becomes
            // 1.1 and is not newer than "1.2", while "1.2" against an installed "1.1" offers an
            // update.
            var version = float.Parse(versionID, CultureInfo.InvariantCulture);
            var localV = 0f;
            var launcherVersion = float.Parse(webLaunchID, CultureInfo.InvariantCulture);
            Debug.Log(launcherVersion + " " + localVersion);
            // With no installed record localV stays 0, so any positive manifest version offers an
            // update.
            if (LocalVersionID != null) {
                localV = float.Parse(LocalVersionID, CultureInfo.InvariantCulture);
            }

            if (version > localV) {
                Debug.Log("Update Available");
                btnUpdate.interactable = true;
                btnUpdate.gameObject.SetActive(true);
                txtUpdateAvailable.text = "Version : " + version;
            }
            else if (version == localV) {
                Debug.Log("Perfect, Version is Up to Date");
            }

            if (launcherVersion > localVersion) {
                Debug.Log("Launcher Update Available");
                btnUpdateLauncher.gameObject.SetActive(true);
            }
            else if (launcherVersion <= localVersion) {
                btnUpdateLauncher.gameObject.SetActive(false);
                Debug.Log("Perfect, Launcher Version is Up to Date");
            }
        }
    }

    private void GetLocalVersion() {
        var path = Application.dataPath + @"/VAS_Version.json";
        if (File.Exists(path)) {
            var file = File.ReadAllText(path);
            var jsonInput = JSON.Parse(file);
            Debug.Log("Local Version " + jsonInput["version"]); //get version from json file that was downloaded
        }
        else {
            Debug.LogError("Version File is NOT found!");
            btnLaunch.interactable = false;
            btnUpdate.interactable = true;
            btnUpdate.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reads the installed version and date from the record AddVersionFileToDL writes; when the
    /// record is missing it disables launching and reports that the studio is not installed.
    /// </summary>
    private void GetSessionVersion() {
        string path;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            path = DocumentsPath + @"/VirtualStudio Files/Builds/VAS_Version.json";
        }
        else {
            path = Application.persistentDataPath + @"/Builds/VAS_Version.json";
        }

        if (File.Exists(path)) {
            var file = File.ReadAllText(path);
            var jsonInput = JSON.Parse(file);
            Debug.Log("Version " + jsonInput["version"]); //get version from json file that was downloaded
            LocalVersionID = jsonInput["version"];
            LocalVersionDate = jsonInput["date"];
            txtStudioVersion.text = "Version : " + LocalVersionID;
        }
        else {
            Debug.LogError("Version File is NOT found!");
            btnLaunch.interactable = false;
            txtStudioVersion.text = "Not yet installed";
        }
    }

    void Launch() {
        AnalManager.SendCustomEvent("Launch Core Studio Button");
        // The launch path is always under persistentDataPath, whatever the platform.
        string curPath = Application.persistentDataPath + @"/Builds/Virtual Studio.app/Contents/MacOS/Virtual Studio";
        if (File.Exists(curPath)) {
            Debug.Log("Core Studio File Found!" + curPath);
            // StartCoroutine runs MakeStudioExecutable up to its yield immediately, so chmod +x
            // has finished before the binary is started on the next line.
            StartCoroutine(MakeStudioExecutable("Hello"));
            Process.Start(curPath, "-vrmode -enabled");
            AnalManager.SendCustomEvent("Core Studio Launch Succeeded");
            // The launcher exits right after starting the studio and does not wait for it.
            Application.Quit();
        }
        else {
            Debug.LogError("Core Studio File NOT found" + curPath);
            AnalManager.SendCustomEvent("Core Studio Launched Failed");
        }
    }

    /// <summary>
    /// Shows the progress bar and starts the asynchronous download; the rest of the update happens
    /// in DownloadFileCompleted.
    /// </summary>
    public void DownloadUpdate() {
        scrl.gameObject.SetActive(true);
        txtUI.text = "Downloading Update....";
        AnalManager.SendCustomEvent("Download Button");
        DownloadFile();
    }

    private void DownloadFile() {
        // The client is disposed in DownloadFileCompleted, which receives it as sender.
        var client = new WebClient();
        client.DownloadFileCompleted += DownloadFileCompleted;
        client.DownloadProgressChanged += wc_DownloadProgressChanged;
        AnalManager.SendCustomEvent("Download Started");
        var url =
            "https://www.googleapis.com/drive/v3/files/1VJ4cJTxfIiYog35vPripaWp6DKB0XKcI/?key=YOUR_GOOGLE_API_KEY&alt=media"; //Mac Download

        // The archive goes to persistentDataPath on every platform, and DecompressFile and
        // DeleteFiles use the same path.
        var fileName = Application.persistentDataPath + "/VAS.zip";
        client.DownloadFileAsync(new Uri(url), fileName);
    }

    private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
        // Dividing by 110 keeps the bar short of full: 50% gives about 0.45 and 100% about 0.91.
        // Above 96% the label already switches to the unzip message that DecompressFile follows.
        scrl.size = e.ProgressPercentage / 110f;
        if (e.ProgressPercentage > 96) {
            txtUI.text = "Unzipping Packages...";
        }
    }

    private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
        ((WebClient)sender).Dispose();
        if (e.Error == null) {
            Debug.Log("SUCCESS");
            AnalManager.SendCustomEvent("Download Succeeded");
            btnLaunch.interactable = true;
            // The archive must be unpacked before DeleteFiles removes it, and the version record
            // written next is what GetSessionVersion reads on the next start.
            DecompressFile();
            DeleteFiles();
            AddVersionFileToDL();
            // chmod +x runs last, once the unpacked binary exists.
            StartCoroutine(MakeStudioExecutable("Hello"));
            scrl.gameObject.SetActive(false);
            btnUpdate.interactable = false;
            btnUpdate.gameObject.SetActive(false);
            txtUpdateAvailable.text = "";
            txtStudioVersion.text = "Studio version :" + versionID;
        }
        else {
            Debug.LogError("FAIL");
            AnalManager.SendCustomEvent("Download Failed");
        }
    }

    /// <summary>
    /// Hands VAS.zip to lzip.decompress_File with the builds folder as output: under Documents on
    /// Windows, and elsewhere under persistentDataPath, which is created first.
    /// </summary>
    private void DecompressFile() {
        string outPath;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            outPath = DocumentsPath + @"/VirtualStudio Files/Builds/";
        }
        else {
            Directory.CreateDirectory(Application.persistentDataPath + "/Builds/");
            outPath = Application.persistentDataPath + "/Builds/";
        }

        var completePath = Application.persistentDataPath + @"/VAS.zip";
        lzip.decompress_File(completePath, outPath);
    }

    /// <summary>
    /// Records the manifest's version and date for the new build at the path that Start and
    /// GetSessionVersion check, so launching is enabled on the next start.
    /// </summary>
    private void AddVersionFileToDL() {
        var jsonResult = new JSONObject() {{"version", versionID}, {"date", versionDate}};
        string outPath;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            outPath = DocumentsPath + @"/VirtualStudio Files/Builds/VAS_Version.json";
        }
        else {
            outPath = Application.persistentDataPath + @"/Builds/VAS_Version.json";
        }

        File.WriteAllText(outPath, jsonResult.ToString());
    }

    private static void DeleteFiles() {
        File.Delete(Application.persistentDataPath + @"/VAS.zip");
    }

    /// <summary>
    /// Makes the studio binary executable with bash chmod +x, quoting persistentDataPath the same
    /// way Chmod does. All work happens before the single yield, so the coroutine's effect is
    /// complete on the frame it starts.
    /// </summary>
    private IEnumerator MakeStudioExecutable(string command) {
        ProcessStartInfo start = new ProcessStartInfo("/bin/bash") {
            WorkingDirectory = Application.persistentDataPath + "/Builds/",
            Arguments = $"-c \"chmod +x '{Application.persistentDataPath.Replace("'", "'\\''")}/Builds/Virtual Studio.app/Contents/MacOS/Virtual Studio'\"", UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };

        using Process process = new Process() {StartInfo = start};
        process.Start();
        // chmod's output and errors are only logged, never checked.
        string serr = process.StandardError.ReadToEnd();
        string sResults = process.StandardOutput.ReadToEnd();
        Debug.Log("Output : " + sResults);
        Debug.Log("ER : " + serr);
        var readLine = process.StandardOutput.ReadLine();
        process.WaitForExit();
        yield return null;
    }
}
