using UnityEngine;

public class ArrowScript : MonoBehaviour {

    public ArrowScript()
    {
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
