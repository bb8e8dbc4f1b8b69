/*
 * Runs the in-race heads-up display and the end-of-race flow for the player's car. Update reads
 * the rigidbody speed and runs a race clock once StartNow has been called. Outside time-trial mode
 * it also compares the player's and the enemy's waypoint indices, sends the enemy SlowDown or
 * BoostUp, and swaps which screen slot each name is drawn in. OnGUI scales every Rect from a
 * 1280x800 layout and draws the speedometer, gear, timer, standings and the pause and help
 * overlays, pausing through Time.timeScale and AudioListener.pause. When the static lap counter
 * reaches 2 while the clock runs, Finish stores a best time, settles a win, loss or time-trial
 * result, and for a win or loss later loads the menu scene. The flags start, show, win, lose,
 * TimeTrial and ShowPause carry state between these methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarGUI : MonoBehaviour
{
    /// <summary>
    /// Layout size that every Rect field is authored in; OnGUI scales by screen size over these, so
    /// on a 2560x1600 screen each rect is drawn at twice its stored size.
    /// </summary>
    public float native_width = 1280;
    public float native_height = 800;

    public float speed;
    public Texture2D SpeedoMeter;
    public Rect SpeedoMeterR = new Rect(0, 0, 0, 0);
    public GUISkin mySkin;
    public Rect SpeedR = new Rect(0, 0, 0, 0);

    public Texture2D TimerTex;
    public Rect TimerR = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Seconds since StartNow. The private timeCounter text below stays null until the clock first
    /// runs.
    /// </summary>
    public float timecount;
    private float starttime;
    private string timeCounter;

    public Rect timerR = new Rect(0, 0, 0, 0);
    public Rect GearR = new Rect(0, 0, 0, 0);

    public GUIStyle HelpStyle;
    public Rect HelpR = new Rect(0, 0, 0, 0);

    public Texture2D PlayerStatus;
    public Rect StatusR = new Rect(0, 0, 0, 0);

    public Texture2D PlayerPic;
    public Texture2D[] EnemyPic;
    public int Index;

    public Rect UpRect = new Rect(0, 0, 0, 0);
    public Rect DownRect = new Rect(0, 0, 0, 0);

    private string PlayerName = "Player";
    public string EnemyName = "Enemy";
    public Rect PlayerNameR = new Rect(0, 0, 0, 0);
    public Rect EnemyNameR = new Rect(0, 0, 0, 0);

    public Rect Name1 = new Rect(0, 0, 0, 0);
    public Rect Name2 = new Rect(0, 0, 0, 0);

    public Rect PlayerR = new Rect(0, 0, 0, 0);
    public Rect EnemyR = new Rect(0, 0, 0, 0);

    public GameObject Enemy;
    public int EnemyPos;
    public int myPos;

    public Rect PauseR = new Rect(0, 0, 0, 0);
    public GUIStyle PauseStyle;
    public bool ShowPause;

    /// <summary>
    /// Cleared by Finish to hide the racing HUD; the pause, help and result overlays are drawn
    /// regardless.
    /// </summary>
    public bool show = true;
    bool ShowHelp;

    public GUIStyle Resume, MainMenu;
    public Rect ResumeR = new Rect(0, 0, 0, 0);
    public Rect MainMenuR = new Rect(0, 0, 0, 0);

    public Texture2D HelpInfo;
    public Rect HelpInfoR = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Set by StartNow and cleared by Finish; gates both the clock and the finish check in Update.
    /// </summary>
    public bool start;

    public Texture2D showWin;
    public Rect WinR = new Rect(0, 0, 0, 0);
    public Texture2D showLose;

    public bool win, lose;
    /// <summary>
    /// Elapsed race time in milliseconds, the value Finish submits and stores as a score.
    /// </summary>
    public long TimeMiliSec;

    public GameObject PlayService;

    /// <summary>
    /// How many waypoints the enemy leads by; negative when the player is ahead.
    /// </summary>
    public int Difference;

    /// <summary>
    /// Guards AddPrize so rank and money are granted once; Start sets it to true.
    /// </summary>
    public bool once;
    public bool TimeTrial;

    public Texture2D TimeScreen;
    public Rect TimeTrialR = new Rect(0, 0, 0, 0);
    public Rect TotalTimeR = new Rect(0, 0, 0, 0);
    public int Rank;
    public Rect RankR = new Rect(674, 394, 0, 0);

    public Rect MenuR = new Rect(0, 0, 0, 0);

    public GUIStyle Post;
    public Rect PostR = new Rect(0, 0, 0, 0);

    public GameObject AdMobBanner, AdMobFull;

    public void Awake()
    {
        // Ad objects are found by tag before Start runs, since Start and OnGUI send messages to
        // them.
        AdMobBanner = GameObject.FindWithTag("Banner");
        AdMobFull = GameObject.FindWithTag("Fullscreen");
        PlayerName = PlayerPrefs.GetString("PlayerName");
        AdMobBanner.SendMessage("HideBanner");
    }

    public void Start()
    {
        Enemy = GameObject.FindWithTag("Enemy");
        AdMobBanner.SendMessage("HideBanner");
        once = true;
        // Time.timeScale is global and survives scene loads, so it is set back to 1 here.
        Time.timeScale = 1;
        PlayService = GameObject.Find("PlayServices");
        EnemyName = GameManager.EnemyName;
    }

    /// <summary>
    /// Starts the race clock. Until it is called, timeCounter stays null and Update never starts
    /// Finish.
    /// </summary>
    public void StartNow()
    {
        start = true;
        starttime = Time.time;
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PauseNow();
        }


        // Finish clears start before its first wait, so it runs once however long currentLap
        // stays at 2.
        if (CarCheckpoint.currentLap == 2 && start)
        {
            StartCoroutine(Finish());
        }

        // Velocity magnitude is in metres per second; 2.237 converts it to miles per hour, then
        // 1.5 scales it for display. For example, 20 m/s gives 20 × 2.237 × 1.5 = 67.11, floored
        // to 67.
        speed = Mathf.FloorToInt(GetComponent<Rigidbody>().velocity.magnitude * 2.237f * 1.5f);

        if (GameManager.GameType != "TimeTrial")
        {
            // The standing and rubber-banding stop once there is a result.
            if (!win && !lose)
            {
                EnemyPos = Enemy.GetComponent<AICar_Script>().myWayPoint;
                myPos = this.gameObject.GetComponent<PlayerCar_Script>().myWayPoint;
                Difference = EnemyPos - myPos;
                // With a lead of 6 or more the enemy slows, with 3 or less (including any negative
                // lead) it boosts, and at 4 or 5 neither message is sent.
                if (Difference > 5)
                {
                    Enemy.SendMessage("SlowDown");
                }
                else if (Difference < 4)
                {
                    Enemy.SendMessage("BoostUp");
                }
                if (myPos < EnemyPos)
                {
                    PlayerR = DownRect;
                    PlayerNameR = Name2;
                    EnemyR = UpRect;
                    EnemyNameR = Name1;
                }
                // On a tie the player takes the upper slot, as when ahead.
                if (myPos >= EnemyPos)
                {
                    PlayerR = UpRect;
                    PlayerNameR = Name1;
                    EnemyR = DownRect;
                    EnemyNameR = Name2;
                }
            }
        }

        if (start)
        {
            timecount = Time.time - starttime;
            // For example, timecount 75.37 gives minutes 1, seconds 15 and tenths 3 (753.7 % 10),
            // shown as "01:15:03"; the last field is a single tenths digit padded to two places.
            // TimeMiliSec is then 75370.
            int minutes = (int)Mathf.Floor(timecount / 60);
            int seconds = (int)(timecount % 60);
            int tenths = (int)((timecount * 10) % 10);
            TimeMiliSec = (long)(timecount * 1000);
            timeCounter = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, tenths);
        }
    }

    public void OnGUI() 
    {
        float rx = Screen.width / native_width;
        float ry = Screen.height / native_height;
        // Scaling the GUI matrix lets all Rect fields keep their 1280x800 coordinates on any
        // screen.
        GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

        if (ShowPause == false && show)
        {
            GUI.DrawTexture(SpeedoMeterR, SpeedoMeter, ScaleMode.ScaleToFit, true, 0);
            // mySkin must hold at least three custom styles, as indices up to 2 are used in these
            // files.
            GUI.Label(SpeedR, speed.ToString(), mySkin.customStyles[0]);
            GUI.Label(GearR, PlayerCar_Script.myGear.ToString(), mySkin.customStyles[1]);

            GUI.DrawTexture(TimerR, TimerTex, ScaleMode.ScaleToFit, true, 0);
            GUI.Label(timerR, timeCounter, mySkin.customStyles[1]);

            if (ShowHelp == false)
            {
                // Help freezes time and audio but, unlike pause, leaves PlayerCar_Script enabled.
                // It reopens the same HelpR button, which the help block below uses to close.
                if (GUI.Button(HelpR, "", HelpStyle))
                {
                    Camera.main.SendMessage("Click");
                    Time.timeScale = 0;
                    AudioListener.pause = true;
                    ShowHelp = true;
                }
            }

            if (GameManager.GameType != "TimeTrial")
            {
                GUI.DrawTexture(StatusR, PlayerStatus, ScaleMode.ScaleToFit, true, 0);
                GUI.Label(PlayerNameR, PlayerName, mySkin.customStyles[1]);
                GUI.Label(EnemyNameR, EnemyName, mySkin.customStyles[1]);
            }

            if (GUI.Button(PauseR, "", PauseStyle))
            {
                // A pause press is ignored while the help overlay is open.
                if (ShowHelp == false)
                {
                    Camera.main.SendMessage("Click");
                    this.gameObject.GetComponent<PlayerCar_Script>().enabled = false;
                    AdMobBanner.SendMessage("ShowBanner");
                    AdMobFull.SendMessage("ShowBanner");
                    Time.timeScale = 0;
                    AudioListener.pause = true;
                    ShowPause = true;
                }
            }
        }

        if (ShowPause == true)
        {
            if (GUI.Button(ResumeR, "", Resume))
            {
                Camera.main.SendMessage("Click");
                Time.timeScale = 1;
                AudioListener.pause = false;
                this.gameObject.GetComponent<PlayerCar_Script>().enabled = true;
                ShowPause = false;
                AdMobBanner.SendMessage("HideBanner");
            }

            // Time scale and audio pause are global, so they are restored before the scene load.
            if (GUI.Button(MainMenuR, "", MainMenu))
            {
                Camera.main.SendMessage("Click");
                Time.timeScale = 1;
                AudioListener.pause = false;
                AdMobFull.SendMessage("ShowBanner");
                Application.LoadLevel("NewMenu");
            }
        }

        if (ShowHelp == true)
        {
            GUI.DrawTexture(HelpInfoR, HelpInfo, ScaleMode.ScaleToFit, true, 0);
            if (GUI.Button(HelpR, "", HelpStyle))
            {
                Time.timeScale = 1;
                AudioListener.pause = false;
                Camera.main.SendMessage("Click");
                ShowHelp = false;
            }
        }

        if (win)
        {
            // Win and lose images share WinR.
            GUI.DrawTexture(WinR, showWin, ScaleMode.ScaleToFit, true, 0);
        }

        if (lose)
        {
            GUI.DrawTexture(WinR, showLose, ScaleMode.ScaleToFit, true, 0);
        }

        if (TimeTrial)
        {
            GUI.DrawTexture(TimeTrialR, TimeScreen, ScaleMode.ScaleToFit, true, 0);
            GUI.Label(TotalTimeR, timeCounter, mySkin.customStyles[1]);
            // Rank is reloaded from PlayerPrefs on every GUI event while the time-trial screen
            // shows.
            Rank = PlayerPrefs.GetInt("Rank");
            GUI.Label(RankR, Rank.ToString(), mySkin.customStyles[1]);

            if (GUI.Button(MenuR, "", MainMenu))
            {
                Application.LoadLevel("Menu");
            }
            if (GUI.Button(PostR, "", Post))
            {
                PlayService.SendMessage("ShowLeads");
            }
        }

    }

    public IEnumerator Finish()
    {
        // For example, with 90000 stored, a run of 85000 ms is submitted and saved, while 95000
        // leaves the stored value unchanged.
        if (PlayerPrefs.HasKey("MyScore"))
        {
            int myScore = PlayerPrefs.GetInt("MyScore");
            // Only a faster time, in milliseconds, replaces the stored score and is submitted.
            if (myScore > TimeMiliSec)
            {
                PlayService.SendMessage("submitScore", TimeMiliSec);
                PlayerPrefs.SetInt("MyScore", (int)TimeMiliSec);
            }
        }
        else
        {
            PlayService.SendMessage("submitScore", TimeMiliSec);
            PlayerPrefs.SetInt("MyScore", (int)TimeMiliSec);
        }
        // The result is judged by waypoint index at the moment Finish starts; a tie counts as not
        // winning.
        if (myPos > EnemyPos)
        {
            start = false;
            show = false;
            GetComponent<AudioSource>().mute = true;

            // WaitForSeconds uses scaled time. After it, the rigidbody is made kinematic so
            // physics stops moving the car, the camera is blurred, and the controls are disabled.
            yield return new WaitForSeconds(1.2f);
            GetComponent<Rigidbody>().isKinematic = true;
            Camera.main.GetComponent<BlurEffect>().enabled = true;
            GetComponent<PlayerCar_Script>().enabled = false;
            win = true;

            if (GameManager.GameType == "Mission")
            {
                // Records the win under the enemy's name. A boss win also moves the stored Mission
                // counter up by one, for example from 2 to 3.
                PlayerPrefs.SetString(GameManager.EnemyName, "Win");

                if (GameManager.isBoss)
                {
                    int Index = PlayerPrefs.GetInt("Mission");
                    Index++;
                    PlayerPrefs.SetInt("Mission", Index);
                    GameManager.isBoss = false;
                }
            }

            AddPrize();
            yield return new WaitForSeconds(2);
            AdMobBanner.SendMessage("ShowBanner");
            AdMobFull.SendMessage("ShowBanner");
            yield return new WaitForSeconds(2);
            Application.LoadLevel("NewMenu");
        }
        else
        {
            // Time trial loads no scene here; the player leaves through the MenuR button drawn in
            // OnGUI.
            if (GameManager.GameType == "TimeTrial")
            {
                start = false;
                show = false;
                GetComponent<AudioSource>().mute = true;

                yield return new WaitForSeconds(1.2f);
                GetComponent<Rigidbody>().isKinematic = true;
                Camera.main.GetComponent<BlurEffect>().enabled = true;
                GetComponent<PlayerCar_Script>().enabled = false;
                TimeTrial = true;
            }
            else
            {
                start = false;
                show = false;
                GetComponent<AudioSource>().mute = true;

                yield return new WaitForSeconds(1.2f);
                GetComponent<Rigidbody>().isKinematic = true;
                Camera.main.GetComponent<BlurEffect>().enabled = true;
                GetComponent<PlayerCar_Script>().enabled = false;
                lose = true;

                yield return new WaitForSeconds(2);
                AdMobFull.SendMessage("ShowBanner");
                Time.timeScale = 1;
                AudioListener.pause = false;
                yield return new WaitForSeconds(2);
                Application.LoadLevel("NewMenu");
            }
        }
    }

    /// <summary>
    /// Escape path: it pauses like the pause button but sends no Click or ad messages.
    /// </summary>
    public void PauseNow()
    {
        if (ShowHelp == false)
        {
            this.gameObject.GetComponent<PlayerCar_Script>().enabled = false;
            Time.timeScale = 0;
            AudioListener.pause = true;
            ShowPause = true;
        }
    }

    /// <summary>
    /// Adds one to the stored Rank and GameManager.MissionPrize to Money; with Money 1000 and a
    /// prize of 250, 1250 is saved. The local Rank is separate from the Rank field.
    /// </summary>
    public void AddPrize()
    {
        if (once)
        {
            int Rank = PlayerPrefs.GetInt("Rank");
            Rank++;
            PlayerPrefs.SetInt("Rank", Rank);
            int Total = PlayerPrefs.GetInt("Money");
            Total += GameManager.MissionPrize;
            PlayerPrefs.SetInt("Money", Total);
            once = false;
        }
    }
}
