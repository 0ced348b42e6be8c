/*
 * Sets up and runs one race. Awake reads the chosen track, level and barrier setting from
 * PlayerPrefs. Start then shows that track, places the player, and sets up bots on the remaining
 * start points. Update runs the start countdown and then releases the player and every bot. During
 * the race the player reports checkpoints and its finish here; PlayerFinish turns the number of
 * bots already finished into a place, a score and a win or loss on GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralController : MonoBehaviour {
	[Header("Собачки")]
	public GameObject[] dogs;
	[Header("Параметры трассы")]
	[SerializeField]
	public BotController[] bots;
	[SerializeField]
	private Track[] tracks;
	[SerializeField]
	public GameObject dinoFirstWP;
	[SerializeField]
	public GameObject dinoLastWP;
	[SerializeField]
	private Transform[] spawnPoint;
	[SerializeField]
	private GameObject[] food;

	[Header("Параметры загружаемые")]
	[SerializeField]
	private int trackNum;
	public int trackLevel;
	public bool trackEnableBarier;
	[SerializeField]
	private int materialSelect;
	[SerializeField]
	private int selectedAnimal;
	[Header("Статистика ")]
	public int totalCheckPoint;
	private int countCheckPoint;


	/// <summary>
	/// Countdown length in seconds before the race starts; it only ticks while canStartGame is
	/// true.
	/// </summary>
	public float startCount = 3.5f;

	public GameObject CountText;
	public Text Count;
    public GameObject GoText;
    public bool Go;
    public bool Win;
	public bool canStartGame;
	private static GeneralController instance;
	[SerializeField]
	public PlayerController PC;
	public int PlayerCount;
	public int BotCount;
	public GameManager GM;
	public float GeneralTimer;
	public Text GeneralTime;
	public Text Lap;
	public static GeneralController Instance
	{
		get
		{
			if (instance == null) instance = GameObject.FindObjectOfType<GeneralController>();
			return GeneralController.instance;
		}
	}

	/// <summary>
	/// Lap label text, for example "2/5" after two of five checkpoints.
	/// </summary>
	private string TextCheckPoint
	{
		get
		{
			return countCheckPoint.ToString() + "/" + totalCheckPoint;
		}
	}
	int playerRandom;
	private void Awake()
	{
		PC = PlayerController.Instance;
		LoadPlayerPrefs();
	}
	void Start()
	{
		// Order matters here. SelectTrack fills spawnPoint and dinoFirstWP. SetPlayerParam picks
		// playerRandom. InitBot needs all of these.
		SelectTrack(trackNum);
		SetPlayerParam();
		InitBot();
	}
	private void SetPlayerParam()
	{
		playerRandom = Random.Range(0, spawnPoint.Length);
		PC.startPos = spawnPoint[playerRandom].transform;
		PC.ActivateStat();
	}

	private void SelectTrack(int _trackNumber)
	{
		foreach (var item in tracks)
		{
			item.gameObject.SetActive(false);
		}
		// Every track is hidden and only the selected one shown; a trackNum outside the array
		// throws.
		tracks[_trackNumber].gameObject.SetActive(true);
		dinoFirstWP = tracks[_trackNumber].startWPoint;
		dinoLastWP = tracks[_trackNumber].finishWPoint;
		spawnPoint = tracks[_trackNumber].startPosition;

		for (int i = 0; i < tracks[_trackNumber].foodPosition.Length; i++)
		{
			// Each food position on the track gets one instance picked from food, parented under
			// the track's foodParrent.
			var newItem = Instantiate(food.RandomItem(), tracks[_trackNumber].foodPosition[i].transform.position, tracks[_trackNumber].foodPosition[i].transform.rotation);
			newItem.transform.parent = tracks[_trackNumber].foodParrent;

		}
		totalCheckPoint = tracks[_trackNumber].totalCheckPoint;
		Lap.text = TextCheckPoint;
		// Only the first waypoint starts active for the player; PlayerController activates each
		// next one as it passes.
		dinoFirstWP.GetComponent<WP>().ActivateForPlayer(true);
	}
	private void InitBot()
	{
		int k = 0;
		// randLevel ranges from 0 to spawn count minus 2, since the integer upper bound is
		// excluded.
		int randLevel = Random.Range(0, spawnPoint.Length - 1);
		for (int i = 0; i < spawnPoint.Length; i++)
		{
			if (i != playerRandom)
			{
				// bots must hold at least one entry fewer than spawnPoint, since k only advances
				// for non-player spawn points.
				bots[k].startPoint = spawnPoint[i];
				bots[k].trackNumber = i;
				bots[k].Target = dinoFirstWP.GetComponent<WP>().childPosition[i];
				// With 4 spawn points, the player on point 1 and randLevel 2, bots k = 0, 1, 2 get
				// (2, 3, 4) % 3 = 2, 0, 1, each plus trackLevel, so each bot's level offset is
				// different.
				bots[k].Activate((k+ randLevel) % (spawnPoint.Length-1) + trackLevel);
				k++;
			}
		}
	}
	public void PlayerFinish()
	{
		// BotCount is the number of bots already finished. 0 means first place and 3 or more means
		// a loss. Barrier tracks give 50 points less per place.
		switch (BotCount)
		{
			case 0:
                if (trackEnableBarier)
                {
                    GM.ScoresOnCurrentLevel = 200;
                }
                else
                {
                    GM.ScoresOnCurrentLevel = 250;
                }
				GM.Win(3);
				break;
			case 1:
                if (trackEnableBarier)
                {
                    GM.ScoresOnCurrentLevel = 150;
                }
                else
                {
                    GM.ScoresOnCurrentLevel = 200;
                }
				GM.Win(2);
				break;
			case 2:
                if (trackEnableBarier)
                {
                    GM.ScoresOnCurrentLevel = 50;
                }
                else
                {
                    GM.ScoresOnCurrentLevel = 100;
                }
				GM.Win(1);
				break;
			case 3:
				GM.Lose();
				break;
			default:
				GM.Lose();
				break;
		}
		Win = true;
		PlaySoundGame(false);
	}
	void Update()
	{
		// Shown every frame; PlayerController adds to GeneralTimer only while the player runs.
		GeneralTime.text =GeneralTimer.ToString("00.00");
		if (canStartGame)
		{
			if (startCount > 0)
			{
				// The "0" format shows the remaining time as a whole number.
				Count.text = startCount.ToString("0");
				startCount -= Time.deltaTime;

			}
			else
			{
				startCount = 0;
				canStartGame = false;
				// Clearing canStartGame first makes StartGame run exactly once.
				StartGame();
			}
		}
	}
	private void StartGame()
	{
		// This destroys only the Text component, not its GameObject.
		Destroy(Count);
		GoText.SetActive(true);
		PC.StartRun();
		foreach (var item in bots)
		{
			item.Go = true;
		}
	}
	private void LoadPlayerPrefs()
	{
		trackNum = PlayerPrefs.GetInt("TrackNum",0);
		// levelCurrent defaults to 0; TrackBarierEnable defaults to 1, which means barriers are
		// on.
		trackLevel = PlayerPrefs.GetInt("levelCurrent");
		trackEnableBarier = PlayerPrefs.GetInt("TrackBarierEnable", 1)==1;
	}

	public void CheckPoint()
	{
		// Called by the player on each visible active waypoint; the label is refreshed straight
		// away.
		countCheckPoint++;
		Lap.text = TextCheckPoint;
	}
	public GameObject[] Gallop;
	/// <summary>
	/// Turns every Gallop object on or off; PlayerFinish turns them off.
	/// </summary>
	private void PlaySoundGame(bool _play)
	{
		for (int i = 0; i < Gallop.Length; i++)
		{
			Gallop[i].SetActive(_play);
		}
	}
}
