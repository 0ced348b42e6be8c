/*
 * Drives one rival runner. GeneralController calls Activate before the race, after it sets
 * startPoint, trackNumber and Target. Activate spawns a random animal model, reads speed and
 * acceleration for the bot's level from Ability, and parks the bot at its start point. Once Go
 * turns true, Update starts the NavMeshAgent and feeds it the current speed with jitter. Trigger
 * hits then do the rest: they route the bot from waypoint to waypoint in its own lane, stop it at
 * the finish, apply speed pads, and start jump, stumble and crouch animations.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class BotController : MonoBehaviour
{
	public Transform Target;
	public Transform startPoint;
	public NavMeshAgent NMA;
	public Animator AnimHorse;
	public GameObject[] Skins;
	public float MaxBotSpeed;
	public float CurrentBotSpeed;
	private bool botFinish;
	public bool First,Second,Third;
	public bool Go;
	public int Current;
	public bool isFail;
	[SerializeField]
	private int botLevel;
	private Coroutine speedCoroutine;
	private Rigidbody rb;
	[Header("Закрытые переметры бота ")]
	[SerializeField]
	private bool runStart;
	[SerializeField]
	private bool jumpingNow, crouchNow, dieNow;
	[SerializeField]
	private int cycleEnd;
	public Vector3 dist;
	public GeneralController GC;
	public int trackNumber;
	/// <summary>
	/// Hashes and flags here that nothing in this class sets or reads are kept as they stand.
	/// </summary>
	private int jumpHash = Animator.StringToHash("Jump");
	private int runStateHash = Animator.StringToHash("Base Layer.Run");
	private int jumpStateHash = Animator.StringToHash("Base Layer.Jump");
	private void Awake() {
		
	}


	/// <summary>
	/// localLevel selects Ability stat 0 as MaxBotSpeed and stat 1 as agent acceleration.
	/// </summary>
	public void Activate(int localLevel)
	{
		botLevel = localLevel;
		Current = Random.Range(0, GeneralController.Instance.dogs.Length);
		rb = GetComponent<Rigidbody>();
		GameObject ins = Instantiate(GeneralController.Instance.dogs[Current], transform.position, GeneralController.Instance.dogs[Current].transform.rotation);
		ins.transform.parent = transform;
		AnimHorse = ins.GetComponent<Animator>();
		// The integer Random.Range excludes its upper bound, so the material index is 0 to 3.
		GetComponentInChildren<SkinChanging>().SetMaterial(Random.Range(0, 4));
		if (AnimHorse == null)
		{
			// This is the fallback when the spawned root has no Animator of its own and it sits on
			// a child.
			AnimHorse = ins.GetComponentsInChildren<Animator>().First(p => p != null);
		}
		Ability abil = Ability.Instance;
		MaxBotSpeed = abil.CheckParam(0, localLevel);
		NMA.acceleration = abil.CheckParam(1, localLevel);
		NMA.angularSpeed = 100;
		// The agent stays off so the transform can be placed at the start point; RunStart turns it
		// on.
		NMA.enabled = false;
		transform.position = startPoint.position;
		transform.rotation = startPoint.rotation;
		rb.constraints = RigidbodyConstraints.FreezeRotation;
		// This assignment replaces the previous one, so only position stays frozen until RunStart
		// clears all constraints.
		rb.constraints = RigidbodyConstraints.FreezePosition;
		CurrentBotSpeed = MaxBotSpeed;
	}
	private void OnTriggerExit(Collider other)
	{
	}
	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("FirstBot"))
		{
			// botFinish makes a bot count once at the finish waypoint. BotCount is what
			// GeneralController.PlayerFinish reads to rank the player.
			if (other.gameObject == GC.dinoLastWP && !botFinish)
			{
				botFinish = true;
				GC.BotCount++;
				cycleEnd++;
				NMA.Stop();
				AnimHorse.SetBool("Run", false);
				Go = false;
			}
			else
			{

				// Any other waypoint sends the bot to the next waypoint's child point for its own
				// lane index, which keeps bots on separate lines.
				Target = other.GetComponent<WP>().NextWp.GetComponent<WP>().childPosition[trackNumber];
				NMA.SetDestination(Target.position);

			}
		}
		// Only one pad effect runs at a time; a pad touched while another is running is ignored
		// and stays visible.
		if (other.CompareTag("SpeedDown") && speedCoroutine == null)
		{
			speedCoroutine = StartCoroutine(Fade(-5, other.gameObject));
		}
		if (other.CompareTag("SpeedUp") && speedCoroutine == null)
		{
			speedCoroutine = StartCoroutine(Fade(5, other.gameObject));
		}
		if (other.CompareTag("DownBarrier"))
		{
				Jump();
		}

		if (other.CompareTag("UpBarrier"))
		{
			if (!crouchNow)
			{
				crouchNow = true;
				AnimHorse.SetTrigger("crouch");		
				AnimHorse.SetBool("crouching", true);			
			}
		}
	}
	public void Jump()
	{
		AnimHorse.SetTrigger("jump");
		// Values 0 and 1 out of 0 to 9 give a 20% chance that a jump turns into a stumble; isFail
		// prevents overlapping stumbles.
		if (Random.Range(0, 10) < 2)
		{
			if (!isFail)
			{
				isFail = true;
				StartCoroutine(Fail());
			}

		}
	}
	private IEnumerator Fail()
	{
		// Trace from speed 10: it drops to 5 after 0.3 s, is held for 0.5 s, goes to 0 for 2 s,
		// then becomes 0 + 5 + 5 = 10.
		yield return new WaitForSeconds(0.3f);
		AnimHorse.SetTrigger("die");
		AnimHorse.SetBool("penalty", true);
		CurrentBotSpeed -= 5;
		yield return new WaitForSeconds(0.5f);
		// Speed stays at zero for 2 s, then gets back the saved value plus the 5 taken away
		// earlier; a speed pad's change in between is kept, so the pad's own undo still fits.
		var savedSpeed = CurrentBotSpeed;
		CurrentBotSpeed = 0;
		yield return new WaitForSeconds(2);
		CurrentBotSpeed += savedSpeed + 5;
		isFail = false;
		AnimHorse.SetBool("penalty", false);
	}
	private IEnumerator Fade(int i, GameObject go)
	{
		
		// Hiding the pad's parent makes the pad act once; the speed change is undone after 1.5 s.
		go.transform.parent.gameObject.SetActive(false);
		CurrentBotSpeed += i;
		yield return new WaitForSeconds(1.5f);
		CurrentBotSpeed -= i;
		speedCoroutine = null;
	}

	public void RunStart()
	{
		// Runs once, on the first Update frame with Go set, so the agent moves only after the
		// countdown.
		NMA.enabled = true;
		NMA.SetDestination(Target.position);
		rb.constraints = RigidbodyConstraints.None;
	}
	void Update()
	{
		// The current destination is cached in dist so JumpCoroutine can resume toward it.
		dist = NMA.destination;
		if (jumpingNow)
		{
			// While jumpingNow is set, the jump trigger is fired again whenever the Animator is
			// back in its Run state.
			if (AnimHorse.GetCurrentAnimatorStateInfo(0).nameHash == runStateHash)
			{
				AnimHorse.SetTrigger("jump");
			}
		}	
		if (Go)
		{
			if (!runStart)
			{
				runStart = true;
				RunStart();
			}	
			// Small random jitter of ±0.5 each frame keeps bots at the same level from running in
			// lockstep; a bot stopped by its stumble stays stopped.
			NMA.speed = CurrentBotSpeed > 0 ? Random.Range(CurrentBotSpeed - 0.5f, CurrentBotSpeed + 0.5f) : 0;
			AnimHorse.SetBool("Run", true);
			// Animation speed is the share of the requested speed that the agent actually reaches,
			// and 0 while it is asked to stand.
			AnimHorse.SetFloat("speed", NMA.speed > 0 ? (NMA.velocity.magnitude/NMA.speed) : 0);
		}
	}
	IEnumerator JumpCoroutine()
	{
		// Re-enables the agent after 4 s and heads to the destination cached in dist.
		yield return new WaitForSeconds(4f);
		NMA.enabled = true;
		NMA.SetDestination(dist);
	}

}
