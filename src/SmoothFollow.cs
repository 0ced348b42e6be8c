/*
 * Camera follower that finds the Player-tagged object once in Start. Each frame x and y ease
 * toward it with SmoothDamp, y at double smoothTime, while z snaps to the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

    private GameObject cameraTarget;
    public float smoothTime = 0.1F;
    public float offset = -15f;
    private Vector2 velocity;
    private Transform thisTransform;

    void Start ()
   	{
        cameraTarget = GameObject.FindGameObjectWithTag("Player");
        thisTransform = transform;
	}

   	void Update () {
		// With offset -15 the camera aims at player y + 17 and sits at player z - 15.
		thisTransform.position = new Vector3(
           Mathf.SmoothDamp(thisTransform.position.x, cameraTarget.transform.position.x, ref velocity.x, smoothTime),
           Mathf.SmoothDamp(thisTransform.position.y, cameraTarget.transform.position.y - offset+2 , ref velocity.y, smoothTime*2),
            cameraTarget.transform.position.z + offset
        );
    }
}
