/*
 * Holds actions that add money through ShopManager, wipe all saved prefs and unlock levels; Start
 * destroys its own GameObject at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class NotFinalVersionAddMoney : MonoBehaviour {
    void Start()
    {
        Destroy(gameObject);
    }
    public void AddMoney(int count)
    {
		ShopManager.Instance.GiveHimSomeMoney (count);
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        // Reloads the current scene so every script reads the cleared prefs again.
        SceneManager.LoadScene(Application.loadedLevel);
        
    }

    public void OpenLevel()
    {
        // Sets the opened flag for levels 0 to 9.
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetInt("levelOpened_"+i,1);
        }
    }

    void Update()
    {
    }
}
