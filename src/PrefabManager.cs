using UnityEngine;

public class PrefabManager : MonoBehaviour {
    /// <summary>
    /// Lazy singleton found in the scene on first access.
    /// </summary>
    private static PrefabManager instance;
    public GameObject barier;
    public GameObject speedUp;
    public GameObject speedDown;
    public static PrefabManager Instance
    {
        get
        {
            if (instance == null) instance = GameObject.FindObjectOfType<PrefabManager>();
            return PrefabManager.instance;
        }
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
