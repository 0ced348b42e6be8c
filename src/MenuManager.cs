/*
 * Main-menu controller that seeds and reads progress in PlayerPrefs, switches popups and starts
 * the Game scene. Awake runs PlayerPrefsLoad, which fills the linked ShopManager's MatSelected
 * before Start reads it in ShowStartAnimal. Start leaves popupLevels visible until the GBNHZinit
 * load callback AdsLoaded swaps it for the main menu. Start also opens the shop once when the
 * OpenShopAfterLoad flag is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class MenuManager : MonoBehaviour {

	private static MenuManager instance;
	/// <summary>
	/// Found in the scene on first access; ShopManager.btnSelectTrack reaches btnStart through it.
	/// </summary>
	public static MenuManager Instance {
		get {
			if(instance == null)
			{
				instance = FindObjectOfType<MenuManager>();
			}
			return instance;
		}
	}

    [Header ("GUI")]
	public GameObject popupMainMenu;
    public GameObject popupLevels;
	public GameObject popupOptions;
	public GameObject textLoading;
    public GameObject textLoadingLevel;
	public GameObject popupShop;

	[Header ("Button Audio On/Off")]
	public Image imageSoundButton;
	public Sprite soundEnabled;
	public Sprite soundDisabled;

	[Header ("Buttons Select Level")]
	public GameObject panelLevels;
    public GameObject levelButton;
    public LevelButton[] levelButtons;

    [Header ("Main Camera")]
	public Camera cameraMain;
	public AudioListener cameraAudioListener;

    [Header ("Game Parameters")]
    public int LevelMax = 8;

    [Header("Sounds")]
	public AudioSource soundEffects;
	public AudioSource music;

    private float ftimer = 0f;

    public ShopManager shop;

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    public void btnQuit()
    {
        Application.Quit();
    }

    void Awake ()
    {
        PlayerPrefsLoad();
    }

    void Start ()
	{       
        ShowStartAnimal();
        shop.UpdateShopWindow();

        popupLevels.SetActive(true);

        GBNHZinit.AddOnLoadListener(AdsLoaded);

        if(PlayerPrefs.GetInt("OpenShopAfterLoad",0) == 1 )
        {
            PlayerPrefs.SetInt("OpenShopAfterLoad", 0);
            OpenShop();
        }
    }

    void OpenShop()
    {
        popupShop.SetActive(true);
        popupMainMenu.SetActive(false);
    }    
    
    void ShowStartAnimal()
    {
        int indexAnimal = PlayerPrefs.GetInt("selectedanimal");
        int selectMaterial = shop.MatSelected[indexAnimal];

        shop.UpdateShopWindow();
        shop.SetMaterial(selectMaterial);
    }

    void Update()
    {
        // Unscaled time keeps counting while SetPause holds Time.timeScale at 0.
        ftimer += Time.unscaledDeltaTime;
    }

    void AdsLoaded(bool ch)
    {
        popupMainMenu.SetActive(true);
        popupLevels.SetActive(false);

        // One-shot flag: the entermap ad shows once, then the flag is reset to 0.
        if( PlayerPrefs.GetInt("ADS_entermap") == 1)
        {
            GBNHZshow.Instance.Show("entermap");
            PlayerPrefs.SetInt("ADS_entermap", 0);
        }

    }

    private void OnDestroy()
    {
        // Unregisters the callback added in Start so it is not invoked for a destroyed menu.
        GBNHZinit.RemoveOnLoadListener(AdsLoaded);
    }

    public void btnStart()
	{
		// Undoes a possible SetPause(true) freeze so the loaded scene runs.
		Time.timeScale = 1;
		Application.LoadLevel ("Game");
		popupLevels.SetActive (true);
	}

    public void ReklamaShop()
    {
    }

	public void btnLevel (int n)
	{
        Debug.Log("<color=yellow><b>Уровень " + n + " загружен</b></color>");
        
		Time.timeScale = 1;
        PlayerPrefs.SetInt ("levelCurrent", n);

        textLoadingLevel.SetActive(true);

        Application.LoadLevel ("Game");
	}

	public void PlayerPrefsLoad ()
	{
        // levelMax is overwritten from the Inspector value on every launch, unlike the keys below,
        // which are only seeded when absent.
        PlayerPrefs.SetInt ("levelMax", LevelMax);
		if (!PlayerPrefs.HasKey ("sound"))
		{
			PlayerPrefs.SetInt ("sound", 1);
		}
		if (!PlayerPrefs.HasKey ("scores"))
		{
			PlayerPrefs.SetInt ("scores", 0);
		}
		if (!PlayerPrefs.HasKey ("levelCurrent"))
		{
			PlayerPrefs.SetInt ("levelCurrent",0);
		}

		if (!PlayerPrefs.HasKey ("levelStars1"))
		{
			PlayerPrefs.SetInt ("levelStars1",0);
		}

		// Missing keys start at -1. A level with stars above 0 turns the next level's -1 into 0:
		// levelStars1 = 2 and levelStars2 = -1 give levelStars2 = 0. That new 0 is not above 0, so
		// one pass never chains further. The levelMax check stops key LevelMax+1 from being
		// written.
		for (int i = 1; i <= LevelMax; i++)
		{
			if (!PlayerPrefs.HasKey ("levelStars" + i))
			{
				PlayerPrefs.SetInt ("levelStars" + i,-1);
			}
			else
			{
				if (PlayerPrefs.GetInt("levelStars" + i)>0 && i != PlayerPrefs.GetInt("levelMax"))
				{
					if (PlayerPrefs.GetInt("levelStars" + (i + 1)) == -1)
						PlayerPrefs.SetInt ("levelStars" + (i + 1), 0);
				}
			}
		}

        for (int i = 0; i < shop.MatSelected.Length; i++)
        {
            // Missing matselect keys read as 0, the first material.
            shop.MatSelected[i] = PlayerPrefs.GetInt("matselect " + i);
        }
    }

	public void LoadLevelButtons ()
	{
		for (int i = 0; i < LevelMax; i++) {
			// Button i shows levelStars(i+1) because these star keys count from 1; levelButtons
			// needs at least LevelMax entries.
			levelButtons [i].SetStars (PlayerPrefs.GetInt ("levelStars" + (i+1)));
		}
     }

	public void btnSoundOnOff ()
	{
		bool toSet = true;
		// A pause value of 0 turns the listener on and stores 1; any other value turns it off and
		// stores 0.
		if ( PlayerPrefs.GetInt("pause") == 0 )
		{
			PlayerPrefs.SetInt ("pause", 1);
			toSet = true;
			imageSoundButton.sprite = soundEnabled;
		}
		else
		{
			PlayerPrefs.SetInt ("pause",0);
			toSet = false;
			imageSoundButton.sprite = soundDisabled;
		}
		// The listener is found by the object name Main Camera, not through cameraAudioListener.
		GameObject.Find ("Main Camera").GetComponent<AudioListener>().enabled = toSet;
	}
}
