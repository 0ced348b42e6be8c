/*
 * Runs the player's animal during a race. GeneralController sets startPos and calls ActivateStat,
 * which loads the upgrade levels for the saved animal from PlayerPrefs, turns them into stats
 * through Ability, spawns the model and places it. It then calls StartRun when the countdown ends.
 * From then on, Update moves the transform straight along its forward axis and turns it by
 * steering input. Speed is scaled by sprint, which spends energy, and by jumping. Trigger hits
 * handle waypoints, the finish, speed pads, food and barriers; a barrier hit without the matching
 * jump or crouch zeroes maxSpeed for a 2 s penalty.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    private static PlayerController instance;
    private NavMeshAgent Agent;
    public Animator anim;
    [SerializeField]
    private ParticleEmitter particleWind;
    private Rigidbody rb;
    [Header("Параметры камеры ")]
    [SerializeField]
    public Camera cam;
    [Header("Стрелка")]
    [SerializeField]
    public Transform arrow;
    public GameObject smokeMouth;
    public Transform[] mouth;
    [Header("Параметры игрока")]
    public float maxSpeed, acceleration, mobility, afterburner, magicMax, magicCurrent;
    public float speed;
    public int selectSkin, selectMat;
    [SerializeField]
    private bool fly;
    [SerializeField]
    private bool crouch;
    [SerializeField]
    private bool sprint;
    [Header("Звуки игрока")]
    public AudioClip dieClip;
    public AudioClip waterClip;
    public AudioClip jumpClip;
    public AudioClip crouchClip;
    public AudioClip sprintClip;
    public GameObject wrangDir;
    private AudioSource playerAudioSource;
    /// <summary>
    /// Energy spent per second of sprinting.
    /// </summary>
    private float magicDecrease = 20;
    [SerializeField]
    private float sprintMytiplie = 1;
    private float flyMultiple = 1;
    public bool Go;
    public GeneralController GC;
    public GameObject[] Animals;
    public GameManager GM;
    private int jumpStateHash = Animator.StringToHash("Base Layer.Jump");
    float Dx;
    float Dy;
    public Image ButtonHit;
    public GameObject HitG;
    /// <summary>
    /// Lowered each running frame and reset to 1 by btnSpeedUp.
    /// </summary>
    public float Hit = 1;
    public Transform startPos;
    int animalSelected;
	public Ability abil;
	private Coroutine speedCoroutine;
	public static PlayerController Instance
	{
		get
		{
			if (instance == null) instance = GameObject.FindObjectOfType<PlayerController>();
			return PlayerController.instance;
		}
	}
    void Awake()
    {
        // The agent lives on a parent object and stays off until StartRun.
        Agent = GetComponentInParent<NavMeshAgent>();
		Agent.enabled = false;
		rb = GetComponent<Rigidbody>();
		abil = Ability.Instance;
        playerAudioSource = GetComponent<AudioSource>();
    }
	
    void SetArrowPosition(Transform pos, Transform look)
    {
        arrow.position = pos.position;
        arrow.LookAt(look);
    }
	public void ActivateStat()
	{
		
		animalSelected = PlayerPrefs.GetInt("selectedanimal");
        // Upgrade levels are stored under "upgrade_<animal>_<stat>" and default to 1. Stat numbers
        // map as 0 max speed, 1 acceleration, 2 afterburner, 3 energy and 4 turning.
        maxSpeed = abil.CheckParam(0, PlayerPrefs.GetInt("upgrade_" + animalSelected + "_" + 0, 1));
        acceleration = abil.CheckParam(1, PlayerPrefs.GetInt("upgrade_" + animalSelected + "_" + 1, 1));
        mobility = abil.CheckParam(4, PlayerPrefs.GetInt("upgrade_" + animalSelected + "_" + 4, 1));
        afterburner = abil.CheckParam(2, PlayerPrefs.GetInt("upgrade_" + animalSelected + "_" + 2, 1));
        magicMax = abil.CheckParam(3, PlayerPrefs.GetInt("upgrade_" + animalSelected + "_" + 3, 1));

		// selectSkin defaults to 1 while animalSelected above defaults to 0.
		selectSkin = PlayerPrefs.GetInt("selectedanimal", 1);
        selectMat = PlayerPrefs.GetInt("matselect " + animalSelected);
        ButtonHit.fillAmount = 0;
		// The model is spawned as a child of this transform at the current position.
		GameObject ins = Instantiate(GeneralController.Instance.dogs[animalSelected],transform.position,GeneralController.Instance.dogs[animalSelected].transform.rotation,transform);
		anim = ins.GetComponent<Animator>();
		if(anim==null)
		{
			anim = gameObject.GetComponentsInChildren<Animator>().First(p => p != null);
		}
		GetComponentInChildren<SkinChanging>().SetMaterial(selectMat);
		transform.position = startPos.position;
		transform.rotation = startPos.rotation;
        // Rotation stays frozen until StartRun clears all constraints.
        rb.constraints =RigidbodyConstraints.FreezeRotation;
        magicCurrent = magicMax;
   }
	public void StartRun()
	{
		rb.constraints = RigidbodyConstraints.None;
		Agent.enabled = true;
		Go = true;
	} 
	void Start()
	{

	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			btnSpeedUp();
		}
		// The accelerometer's x is doubled and clamped to ±1 as steering. Dx is always 1 on both
		// paths, so forward motion never depends on input.
		if (GameManager.Instance.useAcserometr)
		{
			Dy = Mathf.Clamp(Input.acceleration.x * 2, -1, 1);
			Dx = 1;
		}
		else
		{
			Dy = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
			Dx = 1;
		}
		if (Go)
		{
			GC.GeneralTimer += Time.deltaTime;
			// afterburner is a percent bonus: 50 gives a multiplier of 1.5.
			sprintMytiplie = sprint ? afterburner/100+1 : 1;

			if (sprint)
			{

				cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 80, Time.deltaTime);
				magicCurrent -= magicDecrease*Time.deltaTime;
				// The button fill shows energy spent: magicMax 100 with 75 left gives 0.25.
				ButtonHit.fillAmount = 1- magicCurrent/magicMax;
				particleWind.emit=true;
			}
			else
			{
				particleWind.emit=false;
				cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 60, Time.deltaTime);
			}
			// Sprinting stops once energy runs out and starts again only through btnSprint.
			if (magicCurrent <= 0)
			{
				sprint = false;
				magicCurrent = 0;
			}
			// Speed grows linearly until it reaches 105% of maxSpeed, then eases toward maxSpeed.
			// When maxSpeed is 0 after a penalty, speed eases down toward 0 instead.
			if (Mathf.Abs(speed) < maxSpeed * 1.05f)
			{
				speed += acceleration * Time.deltaTime;
			}
			else
			{
				speed = Mathf.Lerp(speed, maxSpeed, 2 * Time.deltaTime);
			}
			flyMultiple = fly ? 1.2f : 1;
	
			// Speed 10 with sprint 1.5 and a jump's 1.2 moves 18 units per second.
			transform.position += transform.forward * speed * sprintMytiplie * flyMultiple* Dx * Time.deltaTime;
			// At full steering input the animal turns by mobility degrees per second.
			transform.Rotate(Vector3.up * Dy * mobility * Time.deltaTime);
			anim.SetBool("Run", true);
			anim.SetFloat("speed", maxSpeed > 0 ? speed/maxSpeed : 0);
			Hit -= Time.deltaTime;
		}
	}
	public void btnJump()
	{
		Debug.Log("Up");
		// fly lasts 1 s through JumpCoroutine. It ignores repeat presses, adds 20% speed and
		// clears low barriers.
		if (!fly)
		{
			anim.SetTrigger ("jump");
			fly = true;
			PlayAudioPlayer (jumpClip);
			StartCoroutine (JumpCoroutine ());
		}
	}

	public void btnCouch(bool _crouch)
	{
		crouch = _crouch;
		if(_crouch)
		{
			anim.SetTrigger("crouch");
			PlayAudioPlayer (crouchClip);
		}
		anim.SetBool("crouching",_crouch);			
	}

	public void btnSpeedUp()
	{
		// Adds 1 to the current speed only; the acceleration logic in Update may later pull it
		// back toward maxSpeed.
		speed++;
		GM.SoundPlay("Hit");
		Hit = 1f;
	}
	public void btnSprint(bool _sprint)
	{
		sprint = _sprint;
		if(sprint)
		{
			PlayAudioPlayer (sprintClip);
		}
	}
		
	private void PlayAudioPlayer(AudioClip clip)
	{
		playerAudioSource.clip = clip;
		playerAudioSource.Play ();
	}
	/// <summary>
	/// Unlike the bot version, a pad here shifts maxSpeed rather than the current speed.
	/// </summary>
	private IEnumerator Fade(int i, GameObject go)
	{
		go.transform.parent.gameObject.SetActive(false);
		maxSpeed += i;
		yield return new WaitForSeconds(1.5f);
		maxSpeed -= i;
		speedCoroutine = null;
	}
	public void OnTriggerEnter(Collider other)
    {
        // Only active waypoints count. Each one activates the next and then deactivates itself, so
        // it is handled once.
        if (other.CompareTag("FirstBot") && other.GetComponent<WP>().IsActive)
        {

            if (other.GetComponent<WP>().visibleforPlayer)
            {
                GC.CheckPoint();
            }

            // PlayerFinish ranks the player by how many bots have already finished.
            if (other.gameObject == GC.dinoLastWP)
            {
                GC.PlayerCount++;
               GC.PlayerFinish();
            }
            

			other.GetComponent<WP>().NextWp.GetComponent<WP>().ActivateForPlayer(true);
			other.GetComponent<WP>().visibleforPlayer = false;
            other.GetComponent<WP>().ActivateForPlayer(false);
		}
		// Only one pad effect runs at a time; the pad is hidden when its effect starts.
		if (other.CompareTag ("SpeedDown") && speedCoroutine == null) {
			speedCoroutine = StartCoroutine (Fade (-5, other.gameObject));
		}
		if (other.CompareTag ("SpeedUp") && speedCoroutine == null) {
			speedCoroutine = StartCoroutine (Fade (5, other.gameObject));
		}

        if (other.CompareTag("Water"))
        {
            PlayAudioPlayer(waterClip);
        }
        if (other.CompareTag("DownBarrier"))
        {
          
            // Clearing a low barrier while in the air counts toward GameManager's barierCheck.
            if (fly)
            {
                GM.barierCheck++;
                print("no penalty  jump");
            }
            else
            {
                print("PENALTY   JUMP");
                Die();
            }
        }
        // Food gives 20 energy, is destroyed, and shows the mouth effect for 2 s.
        if (other.CompareTag("Food"))
       {
            AddEnergy();
            Destroy(other.gameObject);
            smokeMouth.gameObject.SetActive(true);
            StartCoroutine (FoodCoroutine ());
		}
		if (other.CompareTag ("UpBarrier")) {
			// Only crouching avoids the penalty at a high barrier.
			if (crouch) {
				print ("no penalty  UP");
			} else {
				print ("PENALTY   UP");
				Die ();
			}
		}
    }
    /// <summary>
    /// Shows wrangDir for 3 s.
    /// </summary>
    IEnumerator WrangDir()
    {
        wrangDir.SetActive(true);
        yield return new WaitForSeconds(3f);
        wrangDir.SetActive(false);
    }
    IEnumerator FoodCoroutine()
    {
        yield return new WaitForSeconds(2f);
        smokeMouth.gameObject.SetActive(false);
    }
    IEnumerator JumpCoroutine()
    {
        yield return new WaitForSeconds(1f);
        fly = false;
    }
    IEnumerator PenaltyCoroutine()
    {
        // Real time is used, so the penalty lasts 2 s even if Time.timeScale changes.
        yield return new WaitForSecondsRealtime(2f);
        anim.SetBool("penalty", false);
        // Restores maxSpeed from the saved upgrade level after the 2 s penalty, and in doing so
        // drops any speed pad bonus still running, so that pad takes nothing back later.
        if (speedCoroutine != null) StopCoroutine(speedCoroutine);
        speedCoroutine = null;
        maxSpeed = abil.CheckParam(0, PlayerPrefs.GetInt("upgrade_" + animalSelected + "_" + 0, 1));
    }
    void Die()
    {
        // With maxSpeed at 0, Update eases speed down until PenaltyCoroutine restores it.
        anim.SetTrigger("die");
        anim.SetBool("penalty", true);
        PlayAudioPlayer(dieClip);
        StartCoroutine(PenaltyCoroutine());
        // Zeroing maxSpeed drops a running pad bonus as well, so that pad takes nothing back.
        if (speedCoroutine != null) StopCoroutine(speedCoroutine);
        speedCoroutine = null;
        maxSpeed = 0;
    }
    void AddEnergy()
    {
        magicCurrent += 20;
        ButtonHit.fillAmount = 1 - magicCurrent / magicMax;
    }
}
