/*
 * Shows one car's lock state on a garage screen and handles buying it, choosing its colour and
 * selecting it. Start turns the PlayerPrefs entry keyed by CarName into the locked and show flags:
 * a missing entry is written as "Locked", and the Corvette is always written as "Unlocked". OnGUI
 * draws either a lock-and-price overlay with a buy button or, once unlocked, colour arrows and a
 * select button on the same SelectR. Buying debits "Money" in PlayerPrefs and clears show, so the
 * unlocked controls take over. OnEnable puts the last saved colour back on the shared Body
 * material.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour
{
    public string CarName = string.Empty;

    public int CarPrice;
    public int CarIndex;
    /// <summary>
    /// Set together with show in Start and on purchase; show decides which set of buttons OnGUI
    /// draws.
    /// </summary>
    public bool locked;

    public Rect SpecsR = new Rect(-7.4f, 495, 470, 270);
    public Texture2D Specs;

    public bool show;
    public Rect SelectR = new Rect(0, 0, 0, 0);
    public GUIStyle SelectStyle;
    public GUIStyle BuyStyle;
    public Rect LockR = new Rect(0, 0, 0, 0);
    public Texture2D Lock;

    public Rect PriceTagR = new Rect(0, 0, 0, 0);
    float native_width = 1280;
    float native_height = 800;

    public Rect PriceR = new Rect(0, 0, 0, 0);
    public Texture2D PriceTag;
    public GUISkin mySkin;
    public long TotalCredits;

    public GameObject creditManager;

    public Texture2D MoneyIcon;
    public Rect MoneyIconR = new Rect(0, 0, 0, 0);

    public Texture2D CompanyLogo;
    public Rect LogoR = new Rect(0, 0, 0, 0);

    public Rect ColorR = new Rect(576, 540, 200, 100);
    public GUIStyle ColorButton;

    public Material Body;

    public GUIStyle BackStyle;
    public Rect BackR = new Rect(1061,625, 200, 100);

    public GUIStyle NextStyle, PrevStyle;
    public Rect NextR = new Rect(0, 0, 0, 0);
    public Rect PrevR = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Colors and ColorButtons are both indexed by ColorIndex, so ColorButtons needs at least as
    /// many entries as Colors.
    /// </summary>
    public Color[] Colors;
    public int ColorIndex;

    public Texture2D[] ColorButtons;

    public GameObject PlayService;

    public void Start()
    {
        creditManager = GameObject.Find("CreditManager");
        TotalCredits = PlayerPrefs.GetInt("Money");
        PlayService = GameObject.Find("PlayServices").gameObject;

        if (CarName == "Corvette")
        {
            PlayerPrefs.SetString(CarName, "Unlocked");
        }

        // GetString returns an empty string for a missing key. Any stored value other than
        // "Locked" or "Unlocked" leaves locked and show at their Inspector values.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(CarName)))
        {
            PlayerPrefs.SetString(CarName, "Locked");
            locked = true;
            show = true;
        }
        else if (PlayerPrefs.GetString(CarName) == "Locked")
        {
            locked = true;
            show = true;
        }
        else if (PlayerPrefs.GetString(CarName) == "Unlocked")
        {
            locked = false;
            show = false;
        }
    }

    public void Update()
    {
    }

    public void OnGUI()
    {
        float rx = Screen.width / native_width;
        float ry = Screen.height / native_height;
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

        GUI.DrawTexture(LogoR, CompanyLogo, ScaleMode.ScaleToFit, true, 0);
        GUI.DrawTexture(SpecsR, Specs, ScaleMode.ScaleToFit, true, 0);

        if (show)
        {
            GUI.DrawTexture(LockR, Lock, ScaleMode.ScaleToFit, true, 0);
            GUI.DrawTexture(PriceTagR, PriceTag, ScaleMode.ScaleToFit, true, 0);
            GUI.DrawTexture(MoneyIconR, MoneyIcon, ScaleMode.ScaleToFit, true, 0);
            GUI.Label(PriceR, CarPrice.ToString(), mySkin.customStyles[2]);

            if (GUI.Button(SelectR, "", BuyStyle))
            {
                // Read again, as another entry may have spent credits since Start.
                TotalCredits = PlayerPrefs.GetInt("Money");
                // For example, with Money 5000 and a price of 3500, the car unlocks and 1500 is
                // saved.
                if (TotalCredits >= CarPrice && locked)
                {
                    Camera.main.SendMessage("Buy");
                    PlayerPrefs.SetString(CarName, "Unlocked");
                    int RemainingCredits = (int)(TotalCredits - CarPrice);
                    PlayerPrefs.SetInt("Money", RemainingCredits);
                    locked = false;

                    // The HasKey markers make each of these messages go out only once across all
                    // purchases.
                    if (!PlayerPrefs.HasKey("1stCar"))
                    {
                        PlayService.SendMessage("UnlockGarage");
                        PlayerPrefs.SetString("1stCar", "Done");
                    }

                    if (CarName == "McLaren" && !PlayerPrefs.HasKey("McLarenBought"))
                    {
                        PlayService.SendMessage("UnlockMcLaren");
                        PlayerPrefs.SetString("McLarenBought", "Done");
                    }
                    // Refreshes the credit display after Money changed in PlayerPrefs.
                    creditManager.GetComponent<CreditManager>().UpdateCredits();
                    show = false;
                }
                else
                {
                    Camera.main.SendMessage("Click");
                }
            }
        }
        if (!show)
        {
            // The colour button's face follows the current colour on every GUI pass.
            ColorButton.normal.background = ColorButtons[ColorIndex];
            if (GUI.Button(ColorR, "", ColorButton))
            {
                Camera.main.SendMessage("Click");
                Camera.main.SendMessage("HideBack");
            }

            if (GUI.Button(SelectR, "", SelectStyle))
            {
                if (!locked)
                {
                    Camera.main.SendMessage("Click");
                    CarActivator.PlayerIndex = CarIndex;
                    // Saved under "<CarName>_Color" and read back in OnEnable.
                    PlayerPrefs.SetInt(CarName + "_Color", ColorIndex);
                    GameManager.CarName = CarName;
                    PlayerPrefs.SetInt("HasCar", 1);
                    PlayerPrefs.SetInt("SelectedIndex", CarIndex);
                    Application.LoadLevel("Menu");
                }
            }

            if (GUI.Button(NextR, "", NextStyle))
            {
                Camera.main.SendMessage("Click");
                // The index wraps around: with 4 colours, Next goes from 3 to 0 and Prev goes from
                // 0 to 3.
                if (ColorIndex < Colors.Length - 1)
                {
                    ColorIndex += 1;
                }
                else if (ColorIndex == Colors.Length - 1)
                {
                    ColorIndex = 0;
                }
                Body.color = Colors[ColorIndex];
            }

            if (GUI.Button(PrevR, "", PrevStyle))
            {
                Camera.main.SendMessage("Click");
                if (ColorIndex > 0)
                {
                    ColorIndex -= 1;
                }
                else if (ColorIndex == 0)
                {
                    ColorIndex = Colors.Length - 1;
                }
                Body.color = Colors[ColorIndex];
            }
        }
    }

    public void OnEnable()
    {
        // Without a saved key, Body keeps whatever colour it already has.
        if (PlayerPrefs.HasKey(CarName + "_Color"))
        {
            ColorIndex = PlayerPrefs.GetInt(CarName + "_Color");
            Body.color = Colors[ColorIndex];
        }
    }
}
