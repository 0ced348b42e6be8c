using UnityEngine;

public class SkinChanging : MonoBehaviour {

    public GameObject[] materialplaces;
    public Material[] materials;

	// Use this for initialization
	void Start () {
		
	}
	
    /// <summary>
    /// Only materialplaces[0] changes, and i must be a valid materials index.
    /// </summary>
    public void SetMaterial(int i)
    {
        materialplaces[0].GetComponent<SkinnedMeshRenderer>().material = materials[i];
    }

	// Update is called once per frame
	void Update () {
		
	}
}
