/*
 * Keeps one persistent object across scenes that holds the player's saved progress, counts
 * sessions, shows ads with a minimum gap between them, logs analytics events and drives Google
 * Play Games sign-in, leaderboard and achievements. Start decides whether this copy is the first.
 * Only that copy loads progress from PlayerPrefs, reads the ad gap and starts a download of the
 * remote config; any later copy destroys itself. Update polls that download and stores the parsed
 * ad gap. StopToAd freezes game time and audio before an ad, and the ad end callbacks undo it.
 */
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class DataManager : MonoBehaviour, IInterstitialAdListener, ISkippableVideoAdListener
{


    #region FACEBOOK
    const string AppId = "YOUR_FACEBOOK_APP_ID";
    const string ShareUrl = "http://www.facebook.com/dialog/feed";
    #endregion

    #region TWITTER
    const string Address = "http://twitter.com/intent/tweet";
    #endregion

    public GoogleAnalyticsV3 GA;

    /// <summary>
    /// Current stage, read by BossNumber and by the enemy spawner to set difficulty.
    /// </summary>
    public int Stage = 1;
    /// <summary>
    /// Level layout by whole-unit x and z, 0..12 each, written by every editor Tile with its Type.
    /// </summary>
    public int[,] Map = new int[13, 13];

    public int TankLevel = 1;

    public int StartLive = 2;

    public int BackLevel = 0;

    /// <summary>
    /// Real time of the last ad. It is 0 at launch, so the first ad can appear only AdPeriod
    /// seconds after startup.
    /// </summary>
    private float AdTime = 0;

    /// <summary>
    /// Minimum seconds between ads: 180 by default, replaced by the saved value and then by the
    /// remote config.
    /// </summary>
    private float AdPeriod = 180;

    public string LandingPage = "https://landing.example/tankgame";
    public string PostPicture = "https://media.example/share-picture.jpg";

    /// <summary>
    /// Set by StopToAd so that the next ad end resumes the paused audio exactly once.
    /// </summary>
    private bool StopAd = false;

    private AudioSource AudioS;
#pragma warning disable 414

    private bool AdIsShowing = false;
    [Range(1, 5)]
    public int PeriodAds = 1;
    private int NPokaz;

    public bool first = true;

    public int NSesion = 0;

    public bool isNewLevel = false;
    private int StartLevel = 1;

    public GameObject RatingButton;

    // Use this for initialization
    void Start()
    {
        // A missing key marks the first launch, which also sets quality level 4.
        if (!PlayerPrefs.HasKey("NSesion"))
        {
            NSesion = 1;
            QualitySettings.SetQualityLevel(4);
        }
        else
        {
            NSesion = PlayerPrefs.GetInt("NSesion");
        }

        // Saves the next session number. A second copy, made when the menu loads again, reads the
        // number already saved for the next session and saves nothing. The rating button shows
        // only from the eighth session on (NSesion > 7).
        if (NSesion >= 1)
        {
            if (FindObjectsOfType<DataManager>().Length > 1)
                NSesion--;
            else
                PlayerPrefs.SetInt("NSesion", NSesion + 1);
            if (NSesion > 7)
                RatingButton.SetActive(true);
            else
                RatingButton.SetActive(false);
        }


        // Runs on every copy, before the duplicate check below.
        StartScreen("MainMenu");

        AdTime = 0;

        // The copy kept is the one carried over by DontDestroyOnLoad. A copy made when the menu
        // scene reloads finds it and removes itself.
        if (FindObjectsOfType<DataManager>().Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            first = true;
            LoadGame();
            LoadConfig();

            Appodeal.disableLocationPermissionCheck();
            Appodeal.confirm(Appodeal.SKIPPABLE_VIDEO);

            string appKey = "YOUR_APPODEAL_APP_KEY";

            Appodeal.disableNetwork("amazon_ads");
            Appodeal.disableNetwork("inmobi", Appodeal.INTERSTITIAL);
            Appodeal.disableNetwork("inmobi", Appodeal.SKIPPABLE_VIDEO);
            Appodeal.disableNetwork("facebook");
            Appodeal.disableNetwork("flurry");

            // Google Play Auth
            PlayGamesPlatform.Activate();
            // The sign-in result is ignored. The leaderboard and achievement methods check
            // Social.localUser.authenticated on each call, so they do nothing until sign-in
            // succeeds.
            Social.localUser.Authenticate((bool success) => { });

            // Both ad types are set up in one call, after the network choices above. The callbacks
            // go to this object's listener methods.
            Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO);
            Appodeal.setInterstitialCallbacks(this);
            Appodeal.setSkippableVideoCallbacks(this);

        }

        DontDestroyOnLoad(transform.gameObject);

        NPokaz = PeriodAds;


    }

    public void FaceBook(int Score)
    {
        ButtonClick("ShareFaceBook");
        // The score goes into the post description, e.g. 120 becomes "My result is 120 points in
        // TankDestroyer. Try it out!".
        ShareFB(LandingPage, PostPicture, "TankDestroyer", "I got a new score!", "My result is " + Score + " points in TankDestroyer. Try it out!", "https://www.facebook.com");
    }


    public void Twitter(int Score)
    {
        ButtonClick("ShareTwitter");
        ShareTW("My result is " + Score + " points in #TankDestroyerGame. Try it out!", LandingPage, "@ExampleGameStudio", "en");
    }

    private static void ShareFB(string link, string pictureLink, string name, string caption, string description, string redirectUri)
    {
        Application.OpenURL(ShareUrl +
                          "?app_id=" + AppId +
                          "&link=" + WWW.EscapeURL(link) +
                          "&picture=" + WWW.EscapeURL(pictureLink) +
                          "&name=" + WWW.EscapeURL(name) +
                          "&caption=" + WWW.EscapeURL(caption) +
                          "&description=" + WWW.EscapeURL(description) +
                          "&redirect_uri=" + WWW.EscapeURL(redirectUri));
    }

    /// <summary>
    /// Escaping matters here: the '#' in the hashtag would otherwise start a URL fragment and cut
    /// off the rest of the query.
    /// </summary>
    public static void ShareTW(string text, string url, string related, string lang = "en")
    {
        Application.OpenURL(Address +
                          "?text=" + WWW.EscapeURL(text) +
                          "&url=" + WWW.EscapeURL(url) +
                          "&related=" + WWW.EscapeURL(related) +
                          "&lang=" + WWW.EscapeURL(lang));
    }

    /// <summary>
    /// The saved or default gap is logged, then Check starts the download. The result is parsed in
    /// Update, not here.
    /// </summary>
    private void LoadConfig()
    {
        if (!PlayerPrefs.HasKey("AdPeriod"))
        {
            AdPeriod = 180;
        }
        else
        {
            AdPeriod = PlayerPrefs.GetFloat("AdPeriod");
        }
        GA.LogEvent("AdPeriod", AdPeriod.ToString(), string.Empty, 1);
        StartCoroutine(Check());
    }

    WWW w;
    /// <summary>
    /// Only reports download errors. The null check covers the case where Update has already taken
    /// the finished request and cleared w.
    /// </summary>
    IEnumerator Check()
    {
        string configLink = "https://config.example/TankDestroyerConfig.txt";

        Debug.Log(configLink);
        w = new WWW(configLink);
        yield return w;
        if (w != null && w.error != null)
        {
            Debug.Log("Error .. " + w.error);
            GA.LogException("Error .. " + w.error, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, so holding S saves one 4x-scale
        // screenshot per frame, named screen1.png, screen2.png and so on.
        if (Input.GetKey(KeyCode.S))
        {
            Application.CaptureScreenshot("screen" + screenN + ".png", 4);
            screenN++;
        }

        if (w != null)
        {
            if (w.isDone)
            {
                string text = w.text;
                // Splitting on both CR and LF with empty entries removed handles either line
                // ending without leaving blank lines.
                List<string> lines = new List<string>(text.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries));
                string periodLine = lines.Find(line => line.StartsWith("AdPeriodAndroid"));
                if (periodLine != null)
                {
                    // The key "AdPeriodAndroid" is 15 characters, so removing 16 also drops one
                    // separator: "AdPeriodAndroid=120" leaves "120", an ad gap of 120 seconds.
                    // float.Parse throws if the rest is not a number.
                    periodLine = periodLine.Remove(0, 16);
                    AdPeriod = float.Parse(periodLine);
                    // Saved so that the next launch uses this gap from the start, before its own
                    // download finishes.
                    PlayerPrefs.SetFloat("AdPeriod", AdPeriod);

                    Debug.Log(AdPeriod);
                }

                // Clearing w ends the polling, whether or not a period line was found.
                w = null;
            }

            if (w != null)
                if (w.error != null)
                {
                    Debug.Log("Error .. " + w.error);
                    GA.LogException("Error .. " + w.error, false);
                }
        }

    }

    // GooglePlayGames
    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public void ShowLiderboard()
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_ochki);
    }

    public void SetLiderBoard(int Score)
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(Score, GPGSIds.leaderboard_ochki, (bool success) => { });
    }

    public void ShowAchivment()
    {
        if (Social.localUser.authenticated)
            Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Values of n from 1 to 5 pick the achievement. Reporting 100.0 percent unlocks it.
    /// </summary>
    public void SetAchivment(int n)
    {
        if (Social.localUser.authenticated)
        {
            string Ach = string.Empty;

            if (n == 1)
                Ach = GPGSIds.achievement_bronze;
            if (n == 2)
                Ach = GPGSIds.achievement_silver;
            if (n == 3)
                Ach = GPGSIds.achievement_glod;
            if (n == 4)
                Ach = GPGSIds.achievement_grand_master;
            if (n == 5)
                Ach = GPGSIds.achievement_complete;

            Social.ReportProgress(Ach, 100.0, (bool success) => { });
        }
    }
    #region GAME
    private void DidComplete()
    {
        Manager manager = FindObjectOfType<Manager>();
        manager.Revard();
    }

    /// <summary>
    /// Writes the same three keys that LoadGame reads.
    /// </summary>
    public void SaveGame()
    {
        PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt("TankLevel", TankLevel);
        PlayerPrefs.SetInt("StartLive", StartLive);
    }

    public void onInterstitialLoaded()
    {
        print("Interstitial loaded");
    }
    public void onInterstitialFailedToLoad()
    {
        print("Interstitial failed");
    }
    public void onInterstitialShown()
    {
        AdIsShowing = true;

    }
    /// <summary>
    /// Every ad end callback resets the time scale to 1, even when StopToAd was not called. It
    /// replays the audio only if StopToAd paused it.
    /// </summary>
    public void onInterstitialClosed()
    {
        AdIsShowing = false;
        Time.timeScale = 1;
        if (StopAd)
        {
            AudioS.Play();
            StopAd = false;
        }
    }
    public void onInterstitialClicked()
    {
        AdIsShowing = false;
        Time.timeScale = 1;
        if (StopAd)
        {
            AudioS.Play();
            StopAd = false;
        }
    }

    public void onSkippableVideoLoaded()
    {
        print("Video loaded");
    }
    public void onSkippableVideoFailedToLoad()
    {
        print("Video failed");
    }
    public void onSkippableVideoShown()
    {
        AdIsShowing = true;

    }
    public void onSkippableVideoFinished()
    {
        AdIsShowing = false;
        Time.timeScale = 1;
        if (StopAd)
        {
            AudioS.Play();
            StopAd = false;
        }
    }
    public void onSkippableVideoClosed()
    {
        AdIsShowing = false;
        Time.timeScale = 1;
        if (StopAd)
        {
            AudioS.Play();
            StopAd = false;
        }
    }

    /// <summary>
    /// Pauses game time and the given audio before an ad. The close, click and finish callbacks
    /// restore both.
    /// </summary>
    public void StopToAd(AudioSource AS)
    {
        StopAd = true;
        Time.timeScale = 0;
        AS.Pause();
        AudioS = AS;
    }

    public void StartScreen(string Screen)
    {
        GA.LogScreen(Screen);
    }

    public void ButtonClick(string TypeButton)
    {
        GA.LogEvent("Button", TypeButton, string.Empty, 1);
    }

    /// <summary>
    /// The label joins the type and the level with a space, e.g. "Win" and 3 give "Win 3".
    /// </summary>
    public void GAPlayerWin(string Type, int NLevel)
    {
        GA.LogEvent("EndLevel", Type + " " + NLevel.ToString(), string.Empty, 1);
    }

    public void ShawRewAds()
    {
    }

    /// <summary>
    /// Missing keys fall back to level StartLevel (1), tank level 1 and 2 starting lives.
    /// </summary>
    public void LoadGame()
    {
        


        if (!PlayerPrefs.HasKey("PlayerLevel"))
        {
            PlayerLevel = StartLevel;
        }
        else
        {
            PlayerLevel = PlayerPrefs.GetInt("PlayerLevel");
        }
        if (!PlayerPrefs.HasKey("TankLevel"))
        {
            TankLevel = 1;
        }
        else
        {
            TankLevel = PlayerPrefs.GetInt("TankLevel");
        }
        if (!PlayerPrefs.HasKey("StartLive"))
        {
            StartLive = 2;
        }
        else
        {
            StartLive = PlayerPrefs.GetInt("StartLive");
        }
    }

    /// <summary>
    /// Stages 7, 14, 21 and 28 return bosses 1 to 4, and any other stage returns 0.
    /// EnemyRespown.BossRespown subtracts 1 from this to index its Boss array, so it needs one of
    /// these stages.
    /// </summary>
    public int BossNumber()
    {
        if (Stage == 7)
            return 1;
        if (Stage == 14)
            return 2;
        if (Stage == 21)
            return 3;
        if (Stage == 28)
            return 4;

        return 0;
    }

    /// <summary>
    /// With AdPeriod at 180 and the last ad at 100 s, calls before 280 s return at once. The
    /// skippable video is preferred when it is loaded; otherwise the interstitial is requested
    /// without a load check. The timer restarts either way.
    /// </summary>
    public void ShowAd()
    {
        if (Time.realtimeSinceStartup - AdTime < AdPeriod)
            return;

        if (Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO))
            Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
        else
            Appodeal.show(Appodeal.INTERSTITIAL);
        AdTime = Time.realtimeSinceStartup;
    }

    public bool AdIsShow()
    {
        return AdIsShowing;
    }

    public int PlayerLevel = 1;
    #endregion
    /// <summary>
    /// Number used in the next screenshot file name, advanced after each capture.
    /// </summary>
    int screenN = 1;
}
