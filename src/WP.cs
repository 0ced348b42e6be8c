using UnityEngine;

/// <summary>
/// A waypoint. Bots run to their lane slot of the next waypoint; only the waypoint active for the
/// player counts when the player reaches it.
/// </summary>
public class WP : MonoBehaviour
{
	public GameObject NextWp;
	public Transform[] childPosition;
	public bool visibleforPlayer;
	public bool IsActive;

	public void ActivateForPlayer(bool active)
	{
		IsActive = active;
	}
}
