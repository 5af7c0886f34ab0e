/*
 * Decides at start whether the app runs fully or as a demo by reading an account JSON file from
 * the persistent data folder. It exposes the result through a static Instance that other scripts
 * check before allowing file loading. A missing file means not logged in and not subscribed, and a
 * present file means logged in with the subscription taken from its Subscribed field. The demo
 * message shows when either flag is false, and a timer shows the expiry object once it runs out
 * while not logged in.
 */
using System.IO;
using UnityEngine;
using SimpleJSON;

public class LicenseManager : MonoBehaviour
{

    public bool isLoggedIn;
    public bool isSubscribed;

    //To allow testing for demo versions of the software on all platforms
    public bool isOverride;
    public GameObject demoObj;
    public GameObject demoExpObj;
    public float version = 0.8f;
    public float timeLeft = 30f;
    public static LicenseManager Instance;

    private void Awake()
    {
        // Set in Awake so other scripts can use Instance from their own Start.
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        GetLicenseFile(); //This function will modify the login and the subscription values

        if (!isLoggedIn || !isSubscribed)
        {
            DemoError();
        }
    }

    // Reads the json file
    private void GetLicenseFile()
    {
        string filePath = Application.persistentDataPath + "/Builds/VAS_Account.json";

        if (!File.Exists(filePath))
        {
            Debug.LogError("Account File is NOT found!" + filePath);
            isLoggedIn = false;
            isSubscribed = false;
        }
        else
        {
            Debug.Log("Account File is found!");
            JSONObject jsonObject = (JSONObject)JSON.Parse(File.ReadAllText(Application.persistentDataPath + "/Builds/VAS_Account.json"));
            isLoggedIn = true;
            isSubscribed = jsonObject["Subscribed"];
        }

        // The analytics event reflects the file, before isOverride forces both flags on.
        if (!isLoggedIn || !isSubscribed)
        {
            AnalyticsManager.Instance.SendCustomEvent("Launched Demo");
        }
        else
        {
            AnalyticsManager.Instance.SendCustomEvent("Launched Full");
        }

        if (isOverride)
        {
            isLoggedIn = true;
            isSubscribed = true;
        }

    }


    public void DemoError()
    {
        demoObj.SetActive(true);
    }

    private void Update()
    {
        // Decrement the timer
        timeLeft -= Time.deltaTime;

        // With the default 30, the expiry object is activated once 30 seconds have passed, and
        // again every frame after.
        if (timeLeft < 0 && !isLoggedIn)
        {
            demoExpObj.SetActive(true);
        }

    }

    public void GameOver()
    {
        Application.Quit();
    }

    public void RegisterURL()
    {
        string endPoint = "https://studio-vendor.example/register/";
        AnalManager.SendCustomEvent("Studio Register Button");
        Application.OpenURL(endPoint);

    }
}
