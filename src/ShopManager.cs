/*
 * Shop screen for choosing an animal and buying it, its color skins and its stat upgrades. All
 * state lives in PlayerPrefs, and the fields here act as a cache. Start seeds first-run keys, then
 * UpdateShopWindow redraws from PlayerPrefs. Each purchase routine calls Buy, which deducts the
 * price from money, saves the balance and is followed by a redraw. UpdateShopWindow re-reads money
 * and selectedanimal from PlayerPrefs, so a new selectedanimal must be saved before it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ShopManager : MonoBehaviour {

    private static ShopManager instance;
    /// <summary>
    /// Found in the scene on first access; Awake also claims the slot and destroys any later
    /// duplicate GameObject.
    /// </summary>
    public static ShopManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShopManager>();
            }
            return instance;
        }
    }
    [SerializeField] private TrasesMenu[] trases;
    public int money;
    public Text moneyText;
    public GameObject[] HelicopterPictures;
    public GameObject[] Maxupdates;
    public GameObject BuyButton;
    public GameObject[] red;
    public GameObject noMoney;
    public Text HelicopterCostText;
    public Image[] Bars;
    public Image[] BarsMaxAvailable;
    /// <summary>
    /// Price of any non-base color for the animal at the same index.
    /// </summary>
    public int[] MatCost;
    /// <summary>
    /// Chosen material per animal: loaded from matselect keys by MenuManager.PlayerPrefsLoad and
    /// saved by SetMaterial.
    /// </summary>
    public int[] MatSelected;
    /// <summary>
    /// Animal price indexed by selectedanimal, which ranges over HelicopterPictures, so each
    /// picture needs an entry here.
    /// </summary>
    private int[] HelicoptersCost = {0, 900, 1800, 2600, 100500, 100501,100502,100503 };
    /// <summary>
    /// Upgrade price indexed by the stat's current level, e.g. level 2 costs 290; UpdateShopWindow
    /// reads it only when the level is below 8.
    /// </summary>
    private int[] UpgradeCost = { 110,200,290,380,470,560,650,740,800,1000 };
    private int[,] UpgradeCostStat = new int [,]
    {
        { 150, 250, 350, 450, 550, 650, 750, 850 },
        { 150, 250, 350, 450, 550, 650, 750, 850 },
        { 150, 250, 350, 450, 550, 650, 750, 850 },
        { 150, 250, 350, 450, 550, 650, 750, 850 },
        { 150, 250, 350, 450, 550, 650, 750, 850 },
    };
    public GameObject[] UpgradeButtons;
    public GameObject[] MatButtons;
    public GameObject[] Locks;
    public Text[] LocksText;
    public Text[] UpgradeCostTexts;
    public GameObject NextHelicopterButton;
    public GameObject PreviousHelicopterButton;
    public int selectedanimal;
    public int selectedmaterial;
    public GameObject[] lockSkins;
    int i;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Applies color i to the selected animal, buying it if needed. Color 0, and any color whose
    /// "selectedanimal{a} {i}" key is non-zero, applies at once. Any other color can be bought only
    /// if it is next in order after maxColorBuy{a}. An unowned animal is forced back to color 0,
    /// and nothing is saved to matselect.
    /// </summary>
    public void SetMaterial(int i)
    {
        int result = PlayerPrefs.GetInt("selectedanimal" + selectedanimal + " " + i); //проверка куплен ли цвет      
        // Reads -2 when absent, so no color above 0 passes the order check until buying the animal
        // sets it to 0.
        int maxBuy = PlayerPrefs.GetInt("maxColorBuy" + selectedanimal, -2);

        if (PlayerPrefs.GetInt("helicopterbought_" + selectedanimal) == 1) //проверка куплена ли платформа
        {
            if (result != 0 || i == 0) //проверка цвет купли
            {
                HelicopterPictures[selectedanimal].GetComponent<SkinChanging>().SetMaterial(i);
                selectedmaterial = i;
            }
            else
            {
                    // With maxBuy 1, color 2 can be bought but color 3 cannot.
                    if (maxBuy + 1 >= i) //проверка последний ли купленный цвет
                    {
                        if (Buy(MatCost[selectedanimal])) // попытка купить цвет
                        {
                            PlayerPrefs.SetInt("selectedanimal" + selectedanimal + " " + i, 1);
                            PlayerPrefs.SetInt("maxColorBuy" + selectedanimal, i);
                            money = PlayerPrefs.GetInt("money");
                            PlayerPrefs.SetInt("money", money);
                            HelicopterPictures[selectedanimal].GetComponent<SkinChanging>().SetMaterial(i);
                            UpdateShopWindow();
                            selectedmaterial = i;

                            ////ads
                            if (PlayerPrefs.GetInt("ADS_buyitem") == 1)
                            {
                            GBNHZshow.Instance.Show("buyitem");
                            }
                            else
                            {
                                // The first purchase only sets the flag. Color and animal
                                // purchases share it, and every later one takes the ad branch
                                // above.
                                PlayerPrefs.SetInt("ADS_buyitem", 1);
                            }

                            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", "MaterialByDino _" + selectedanimal, i.ToString());
                        }
                    } 
            }

            // Runs for every owned animal, so a failed or out-of-order purchase saves the previous
            // selectedmaterial again.
            MatSelected[selectedanimal] = selectedmaterial;
            PlayerPrefs.SetInt("matselect " + selectedanimal, selectedmaterial);
        }
        else
        {
            HelicopterPictures[selectedanimal].GetComponent<SkinChanging>().SetMaterial(0);
            selectedmaterial = 0;
        }

        // Stores the requested index even when it was not applied.
        PlayerPrefs.SetInt("material", i);
    }

    public void UpdateShopWindow()
    {
        money = PlayerPrefs.GetInt("money");
        // Overwrites the field, which is why callers save selectedanimal before calling this.
        selectedanimal = PlayerPrefs.GetInt("selectedanimal");

        for (int i =0; i< HelicopterPictures.Length; i ++ ) 
        {
            if (i == selectedanimal)
            {
                HelicopterPictures[i].SetActive(true);
            }
            else
            {
                HelicopterPictures[i].SetActive(false);
            }
        }

        for (int i = 0; i < trases.Length; i++)
        {
            if (PlayerPrefs.GetInt("levelOpened_" + i) == 1)
            {
                trases[i].IsOpen(true);
            }
            else
            {
                trases[i].IsOpen(false);
            }
        }

        // Ownership here means the key exists, while SetMaterial requires the value 1.
        if(PlayerPrefs.HasKey("helicopterbought_" + selectedanimal))
        {
            BuyButton.SetActive(false);
            HelicopterCostText.text = "Owned";
            SetUpgradeButtons(true);
        }
        else
        {
            BuyButton.SetActive(true);
            HelicopterCostText.text = HelicoptersCost[selectedanimal].ToString();
            SetUpgradeButtons(false);
        }

        // Hiding Previous at 0 and Next at the last picture is the only range guard for
        // BTN_ChangeHelicopter.
        if (selectedanimal <= 0)
        {
            PreviousHelicopterButton.SetActive(false);
        }
        else
        {
            PreviousHelicopterButton.SetActive(true);
        }

        if (selectedanimal >= HelicopterPictures.Length - 1)
        {
            NextHelicopterButton.SetActive(false);
        }
        else
        {
            NextHelicopterButton.SetActive(true);
        }

        for (int i = 0; i < Bars.Length; i++)
        {
            int current = PlayerPrefs.GetInt("upgrade_" + selectedanimal + "_" + i);
            int max = PlayerPrefs.GetInt("upgrademax_" + selectedanimal + "_" + i);
            // Bars fill in eighths: current 2 and max 6 give 0.25 filled, and BarsMaxAvailable
            // gets 0.25 for the share beyond the cap.
            Bars[i].fillAmount = current / 8f;
            BarsMaxAvailable[i].fillAmount = 1f - max / 8f;
            if (current < 8 ) 
            {
                UpgradeCostTexts[i].gameObject.SetActive(true);
                UpgradeCostTexts[i].text = UpgradeCost[current].ToString();
            }
            else
            {
                UpgradeCostTexts[i].gameObject.SetActive(false);
            }

            // This check runs last, so the cost text ends up visible exactly when current differs
            // from max.
            if (current == max)
            {
                UpgradeCostTexts[i].gameObject.SetActive(false);
            }
            
            else
            {
                UpgradeCostTexts[i].gameObject.SetActive(true);
            }
        }

        // Color 0 is free and has no lock, so Locks is shifted down by one while LocksText is read
        // at indexes 1 to 3.
        for (int i = 1; i < 4; i++)
        {
            LocksText[i].text = MatCost[selectedanimal].ToString();
            if (PlayerPrefs.GetInt("selectedanimal" + selectedanimal + " " + i) == 1)
            {
                Locks[i - 1].SetActive(false);

            }
            else
            {
                Locks[i - 1].SetActive(true);
            }
        }

        int maxBuy = PlayerPrefs.GetInt("maxColorBuy" + selectedanimal, -2);
        // Skin locks cover colors not yet purchasable: maxBuy 0 locks colors 2 and 3, and the -2
        // default locks all four.
        for (int i = 0; i < 4; i++)
        {
            lockSkins[i].SetActive(i > (maxBuy + 1));
        }
        

        UpdateStars();
    }

    /// <summary>
    /// Resets every slot. For an owned animal it then shows the upgrade button while current is
    /// below max, or the text MAX once current reaches it. Unowned animals get neither.
    /// </summary>
    private void SetUpgradeButtons(bool owned)
    {

        for (int i = 0; i < UpgradeButtons.Length; i++)
        {
            Maxupdates[i].GetComponentInChildren<Text>().text = string.Empty;
            UpgradeButtons[i].SetActive(false);
            Maxupdates[i].GetComponentInChildren<Text>().gameObject.SetActive(false);
            if (owned)
            {
                Maxupdates[i].GetComponentInChildren<Text>().gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("upgrade_" + selectedanimal + "_" + i) <
                    PlayerPrefs.GetInt("upgrademax_" + selectedanimal + "_" + i))
                {
                    UpgradeButtons[i].SetActive(true);
                } else
                {
                    Maxupdates[i].GetComponentInChildren<Text>().text = "MAX";
                }
            }
        }
    }

    /// <summary>
    /// First-run seeding, gated on the money key being absent. Nothing here writes money, so the
    /// seeding repeats on each Start until Buy succeeds or GiveHimSomeMoney saves money.
    /// </summary>
    private void SetStartParams()
    {
        if (!PlayerPrefs.HasKey("money"))
        {


            PlayerPrefs.SetInt("currentmission", 1);
            PlayerPrefs.SetInt("selectedanimal", 0);
            PlayerPrefs.SetInt("helicopterbought_0", 1);
            PlayerPrefs.SetInt("levelOpened_0", 1);

            // Each animal's five stats start at the cap minus 2, e.g. animal 0 at 0 of 2 and
            // animal 3 at 6 of 8.
            PlayerPrefs.SetInt("upgrade_0_0", 0);
            PlayerPrefs.SetInt("upgrade_0_1", 0);
            PlayerPrefs.SetInt("upgrade_0_2", 0);
            PlayerPrefs.SetInt("upgrade_0_3", 0);
            PlayerPrefs.SetInt("upgrade_0_4", 0);
            PlayerPrefs.SetInt("upgrade_1_0", 2);
            PlayerPrefs.SetInt("upgrade_1_1", 2);
            PlayerPrefs.SetInt("upgrade_1_2", 2);
            PlayerPrefs.SetInt("upgrade_1_3", 2);
            PlayerPrefs.SetInt("upgrade_1_4", 2);
            PlayerPrefs.SetInt("upgrade_2_0", 4);
            PlayerPrefs.SetInt("upgrade_2_1", 4);
            PlayerPrefs.SetInt("upgrade_2_2", 4);
            PlayerPrefs.SetInt("upgrade_2_3", 4);
            PlayerPrefs.SetInt("upgrade_2_4", 4);
            PlayerPrefs.SetInt("upgrade_3_0", 6);
            PlayerPrefs.SetInt("upgrade_3_1", 6);
            PlayerPrefs.SetInt("upgrade_3_2", 6);
            PlayerPrefs.SetInt("upgrade_3_3", 6);
            PlayerPrefs.SetInt("upgrade_3_4", 6);
            PlayerPrefs.SetInt("upgrade_4_0", 4);
            PlayerPrefs.SetInt("upgrade_4_1", 4);
            PlayerPrefs.SetInt("upgrade_4_2", 4);
            PlayerPrefs.SetInt("upgrade_4_3", 4);
            PlayerPrefs.SetInt("upgrade_4_4", 4);
            PlayerPrefs.SetInt("upgrade_5_0", 5);
            PlayerPrefs.SetInt("upgrade_5_1", 5);
            PlayerPrefs.SetInt("upgrade_5_2", 5);
            PlayerPrefs.SetInt("upgrade_5_3", 5);
            PlayerPrefs.SetInt("upgrade_5_4", 5);
            PlayerPrefs.SetInt("upgrade_6_0", 6);
            PlayerPrefs.SetInt("upgrade_6_1", 6);
            PlayerPrefs.SetInt("upgrade_6_2", 6);
            PlayerPrefs.SetInt("upgrade_6_3", 6);
            PlayerPrefs.SetInt("upgrade_6_4", 6);


            PlayerPrefs.SetInt("upgrademax_0_0", 2);
            PlayerPrefs.SetInt("upgrademax_0_1", 2);
            PlayerPrefs.SetInt("upgrademax_0_2", 2);
            PlayerPrefs.SetInt("upgrademax_0_3", 2);
            PlayerPrefs.SetInt("upgrademax_0_4", 2);
            PlayerPrefs.SetInt("upgrademax_1_0", 4);
            PlayerPrefs.SetInt("upgrademax_1_1", 4);
            PlayerPrefs.SetInt("upgrademax_1_2", 4);
            PlayerPrefs.SetInt("upgrademax_1_3", 4);
            PlayerPrefs.SetInt("upgrademax_1_4", 4);
            PlayerPrefs.SetInt("upgrademax_2_0", 6);
            PlayerPrefs.SetInt("upgrademax_2_1", 6);
            PlayerPrefs.SetInt("upgrademax_2_2", 6);
            PlayerPrefs.SetInt("upgrademax_2_3", 6);
            PlayerPrefs.SetInt("upgrademax_2_4", 6);
            PlayerPrefs.SetInt("upgrademax_3_0", 8);
            PlayerPrefs.SetInt("upgrademax_3_1", 8);
            PlayerPrefs.SetInt("upgrademax_3_2", 8);
            PlayerPrefs.SetInt("upgrademax_3_3", 8);
            PlayerPrefs.SetInt("upgrademax_3_4", 8);
            PlayerPrefs.SetInt("upgrademax_4_0", 6);
            PlayerPrefs.SetInt("upgrademax_4_1", 6);
            PlayerPrefs.SetInt("upgrademax_4_2", 6);
            PlayerPrefs.SetInt("upgrademax_4_3", 6);
            PlayerPrefs.SetInt("upgrademax_4_4", 6);
            PlayerPrefs.SetInt("upgrademax_5_0", 7);
            PlayerPrefs.SetInt("upgrademax_5_1", 7);
            PlayerPrefs.SetInt("upgrademax_5_2", 7);
            PlayerPrefs.SetInt("upgrademax_5_3", 7);
            PlayerPrefs.SetInt("upgrademax_5_4", 7);
            PlayerPrefs.SetInt("upgrademax_6_0", 8);
            PlayerPrefs.SetInt("upgrademax_6_1", 8);
            PlayerPrefs.SetInt("upgrademax_6_2", 8);
            PlayerPrefs.SetInt("upgrademax_6_3", 8);
            PlayerPrefs.SetInt("upgrademax_6_4", 8);

            // Animal 0 is owned from the start, so color 1 is purchasable at once.
            PlayerPrefs.SetInt("maxColorBuy0", 0);

            // Star keys here count from 0, one per trases entry; existing values are kept.
            for (int i = 0; i<trases.Length; i++)
            {
                if (!PlayerPrefs.HasKey("levelStars" + i))
                {
                    PlayerPrefs.SetInt("levelStars" + i, -1);
                }
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        // Seeding runs before the first redraw so the ownership and upgrade keys exist when it
        // reads them.
        SetStartParams();
        UpdateShopWindow();
    }

    // Update is called once per frame
    void Update()
    {
        // Syncing money from PlayerPrefs each frame means Buy and GiveHimSomeMoney start from the
        // saved balance.
        money = PlayerPrefs.GetInt("money");
        moneyText.text = money.ToString();
        foreach (GameObject mat in MatButtons)
        {
            mat.GetComponent<Image>().color = Color.white;
        }
        // MatButtons needs an entry for every index selectedmaterial can take.
        MatButtons[selectedmaterial].GetComponent<Image>().color = Color.cyan;
    }

    public void GiveHimSomeMoney(int amount)
    {
        // Adds to the cached value, which Update last synced from PlayerPrefs.
        money = money + amount;
        PlayerPrefs.SetInt("money", money);
    }

    public void BTN_ChangeHelicopter(int next)
    {
        // next is added as given, so 1 moves forward and -1 moves back.
        selectedanimal = selectedanimal + next;
        int mat = MatSelected[selectedanimal];
        SetMaterial(mat);
        // Overrides the material value that SetMaterial just stored.
        PlayerPrefs.SetInt("material",0);
        // Saved before UpdateShopWindow, which reloads selectedanimal from PlayerPrefs and would
        // otherwise undo the change.
        PlayerPrefs.SetInt("selectedanimal", selectedanimal);
        UpdateShopWindow();
    }

    public void BTN_BuyUpgrade(int index)
    {
        // The upgrademax cap is not checked here; SetUpgradeButtons hides the button once current
        // reaches max.
        string key = "upgrade_" + selectedanimal + "_" + index;
        int current = PlayerPrefs.GetInt(key);

        // The price depends on the current level: at level 3 it costs 380, and success stores 4.
        if (Buy(UpgradeCost[current]))
        {
            PlayerPrefs.SetInt(key, current + 1);
            PlayerPrefs.SetInt("money", money);
            // Passes the level from before the purchase to LANRIDORFlurry.
            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", "Animal_" + selectedanimal + "_stat_" + index,
                current.ToString());
            GBNHZshow.Instance.Show("upgrade");
        }
        UpdateShopWindow();
    }

    private void UpdateStars()
    {
        for (int i = 0; i < trases.Length; i++)
        {
            // Missing star keys read as -1.
            trases[i].OpenStar(PlayerPrefs.GetInt("levelStars" + i, -1));
        }
    }

    public void btnSelectTrack(int index, int level,bool berierEnable)
    {
        // Any stored value opens the level, because only the key's presence is checked.
        if (PlayerPrefs.HasKey("levelOpened_" + level))
        {
            PlayerPrefs.SetInt("TrackNum", index);
            PlayerPrefs.SetInt("levelCurrent", level);
            PlayerPrefs.SetInt("TrackBarierEnable", berierEnable ? 1 : 0);
            LANRIDORFlurry.Instance.pSetEventStr("Start Level " + level);
            // btnStart resets Time.timeScale and loads the Game scene; the redraw below still runs
            // in this call.
            MenuManager.Instance.btnStart();

        }

        UpdateShopWindow();
    }

    public void ExitShop()
    {
        GBNHZshow.Instance.Show("shop");
    }

    public void BTN_BuyHelicopter()
    {
        // There is no ownership check here; UpdateShopWindow hides the buy button for owned
        // animals.
        if (Buy(HelicoptersCost[selectedanimal]))
        {
            PlayerPrefs.SetInt("helicopterbought_" + selectedanimal, 1);
            // Setting 0 makes color 1 the next color SetMaterial may buy.
            PlayerPrefs.SetInt("maxColorBuy" + selectedanimal, 0); 
            PlayerPrefs.SetInt("money", money);

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "Dino №" + selectedanimal);
            ////ads
            if (PlayerPrefs.GetInt("ADS_buyitem") == 1)
            {
                GBNHZshow.Instance.Show("buyitem");
            }
            else
            {
                PlayerPrefs.SetInt("ADS_buyitem", 1);
            }
        }
        UpdateShopWindow();
    }

    /// <summary>
    /// Compares the price with the cached money: 1000 against 900 saves 100 and returns true. On
    /// failure it shows noMoney and does not hide it again.
    /// </summary>
    public bool Buy(int price)
    {
        if (price <= money)
        {
            money = money - price;
            PlayerPrefs.SetInt("money", money);
            return true;
        }
        noMoney.SetActive(true);
        return false;
    }

    public void SetPause(bool set)
    {
        // timeScale 0 freezes scaled time; MenuManager.btnStart sets it back to 1.
        if (set)
        { Time.timeScale = 0; }
        else
        { Time.timeScale = 1; }
    }
}
