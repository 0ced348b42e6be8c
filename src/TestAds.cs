/*
 * Test screen that shows loadingPanel while it waits for two load callbacks, appending status
 * lines to charText. OnEnable registers OnAdsLoad with GBNHZinit and OnLoad with LANRIDORCloud,
 * and OnDisable removes both. OnAdsLoad hides the panel on any result. OnLoad handles only the
 * bookId workbook, prints each row of its characters sheet, and hides the panel only once
 * adsLoaded is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{

    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private Text charText;
    [SerializeField]
    private string bookId;

    private bool adsLoaded = false;
    private bool balanceLoaded = false;

    [System.Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }

    void Start()
    {
        // Start replaces the whole text rather than appending to it.
        charText.text = "Загрузка данных..\n";
    }

    void OnEnable()
    {
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
        LANRIDORCloud.AddOnLoadListener(OnLoad);
    }

    void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
        LANRIDORCloud.RemoveOnLoadListener(OnLoad);
    }
    void OnAdsLoad(bool ok)
    {
        charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;
        loadingPanel.SetActive(false);
    }

    void OnLoad(string id, bool succsess)
    {
        // Callbacks for other ids are ignored.
        if (id == bookId)
        {
            CharInfo[] characters = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
            // A null result selects the no-data message; succsess only picks the cloud or file
            // wording.
            if (characters != null)
            {
                charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
                for (int i = 0; i < characters.Length; i++)
                    charText.text += i + " - " + characters[i].name + " (" + characters[i].age + ") <color=red>" + characters[i].health + "</color>\n";
            }
            else
            {
                charText.text += succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
            }
            balanceLoaded = true;
            if (adsLoaded)
                loadingPanel.SetActive(false);
        }
    }

    public void Restart()
    {
        loadingPanel.SetActive(true);
        // Scene 0 is the first scene in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }
}
