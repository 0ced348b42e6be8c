using UnityEngine;

/// <summary>
/// Ends the race: saves the result and coins, opens the next level and shows the win or lose panel.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager instance;

	public static GameManager Instance
	{
		get
		{
			if (instance == null) instance = GameObject.FindObjectOfType<GameManager>();
			return GameManager.instance;
		}
	}

	public bool useAcserometr;
	public int ScoresOnCurrentLevel;
	public int barierCheck;
	public GameObject winPanel;
	public GameObject[] stars;
	public GameObject losePanel;
	public AudioSource[] sounds;

	public void Win(int starsCount)
	{
		int level = PlayerPrefs.GetInt("levelCurrent");
		// Only a better result replaces the stars kept for the level.
		if (starsCount > PlayerPrefs.GetInt("levelStars" + level, -1))
		{
			PlayerPrefs.SetInt("levelStars" + level, starsCount);
		}
		PlayerPrefs.SetInt("levelOpened_" + (level + 1), 1);
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + ScoresOnCurrentLevel);
		winPanel.SetActive(true);
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < starsCount);
		}
	}

	public void Lose()
	{
		losePanel.SetActive(true);
	}

	public void SoundPlay(string soundName)
	{
		foreach (AudioSource sound in sounds)
		{
			if (sound.name == soundName) sound.Play();
		}
	}
}
