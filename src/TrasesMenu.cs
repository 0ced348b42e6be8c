using UnityEngine;

/// <summary>
/// One track entry in the shop; its button starts the track when its level is open.
/// </summary>
public class TrasesMenu : MonoBehaviour
{
	public int trackIndex;
	public int level;
	public bool barierEnable;
	public GameObject lockImage;
	public GameObject[] stars;

	public void IsOpen(bool open)
	{
		lockImage.SetActive(!open);
	}

	/// <summary>
	/// Shows that many stars; -1 shows none.
	/// </summary>
	public void OpenStar(int count)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < count);
		}
	}

	public void btnSelect()
	{
		ShopManager.Instance.btnSelectTrack(trackIndex, level, barierEnable);
	}
}
