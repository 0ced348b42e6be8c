using UnityEngine;

/// <summary>
/// A track's scene data: its waypoints, one spawn point per runner, food slots and checkpoint count.
/// </summary>
public class Track : MonoBehaviour
{
	public GameObject startWPoint;
	public GameObject finishWPoint;
	public Transform[] startPosition;
	public Transform[] foodPosition;
	public Transform foodParrent;
	public int totalCheckPoint;
}
