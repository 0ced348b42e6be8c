/*
 * Cycles a Text through texts, changing every delta seconds of unscaled time so it keeps running
 * while Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingAnim : MonoBehaviour {

	public string[] texts;
	
	public float delta=0.5f;
	float nextTime;
	int i;
	Text txt;
    private void Awake()
	{
		txt=GetComponent<Text>();
		txt.text=texts[i];
		nextTime=Time.unscaledTime+delta;
	}

	// Update is called once per frame
	void Update () {
		if(nextTime< Time.unscaledTime)
		{
			 // Steps to the next string and wraps to index 0 after the last one.
			 i=(++i)%texts.Length;
			txt.text=texts[i];
			nextTime=Time.unscaledTime+delta;
		}
	}
}
