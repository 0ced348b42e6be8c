using UnityEngine;

/// <summary>
/// A level's button in the level panel: its stars, and its lock while the level is closed.
/// </summary>
public class LevelButton : MonoBehaviour
{
	public GameObject[] stars;
	public GameObject lockImage;

	/// <summary>
	/// -1 locks the level; 0 or more opens it and shows that many stars.
	/// </summary>
	public void SetStars(int count)
	{
		lockImage.SetActive(count == -1);
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < count);
		}
	}
}
