using UnityEngine;

/// <summary>
/// Controller script used for jet ski and food cart objects. Its position is managed by the competition controller, but
/// this controller script ist used to trigger the animation at a certain distance.
/// </summary>
public class MovingObstacleController : MonoBehaviour 
{
	private const float defaultTriggerDistance = 40f; //distance to the player, at which the animation will be played
	
	public GameObject vehicleSmokeEffect; //particle effect for the jet ski smoke
	public bool playAudio; //flag that indicates whether audio will be played by this instance
	
	private Transform tPlayer;
	private Animation obstacleAnimation;
	private Transform tMovingGroup;
	
	//reference to the character animation object, if its there, in high quality settings
	private Animation aCharacter;
	
	//reference to character object, if its there, in high quality settings
	private GameObject goCharacter;
	
	//reference to the sound files that will be played for this object
	private AudioSource[] audioFiles;
	
	/// <summary>
	/// 0 is inactive, 1 waits for the player, 2 waits for the animation, 3 waits for the player to
	/// leave, 4 resets. Init sets 1 and markObstacleInactive sets 0.
	/// </summary>
	private int MovingObstacleState; //indicates the current state of this object
	private float playerDistance; //distance to the player
	
	private Vector3 initialPosition; //inital position of this object, used to reset
	private float triggerDistance; //distance to the player, at which the animation will be played
	
	//references to other components and global objects
	private PlayerController hPlayerController;
	private GameController hGameController;
	private SoundController hSoundController;
	
	void Start () 
	{
		this.hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		this.hGameController = GameObject.Find("Player").GetComponent<GameController>();
		this.hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		
		this.tPlayer = GameObject.Find("Player").transform;
		this.tMovingGroup = this.transform.Find("MovingGroup");
		this.obstacleAnimation = this.tMovingGroup.GetComponent<Animation>();
		
		this.aCharacter = null;
		this.goCharacter = null;
		
		//instantiate audio only for the good device types
		if (playAudio == true && hGameController.getDeviceQualityLevel() >= DeviceQualityLevel.High)
		{
			audioFiles  = this.transform.Find("Audio").GetComponents<AudioSource>();
		}
		
		//instantiate effects only for the good device types
		if (hGameController.getDeviceQualityLevel() >= DeviceQualityLevel.Medium)
		{
			if (vehicleSmokeEffect != null)
			{
				//add a little smoke at the end of the jet ski
				GameObject smoke = GameObject.Instantiate(vehicleSmokeEffect);
				smoke.transform.parent = this.tMovingGroup;
				smoke.transform.localPosition = new Vector3(-2.08f,0.06f,-0.44f); // position for the jetski
				smoke.transform.localEulerAngles = new Vector3(0,90,0);
			}
		}
		
		//character animations only on good devices, belongs to food cart
		if ((hGameController.getDeviceQualityLevel() >= DeviceQualityLevel.Medium) && this.tMovingGroup.Find("CharacterGroup"))
		{
			this.goCharacter = this.tMovingGroup.Find("CharacterGroup").gameObject;
			this.aCharacter = this.goCharacter.transform.Find("Character").GetComponent<Animation>();			
		}
		
		// Captured before any animation moves the group, so each reset returns it to this
		// position.
		this.initialPosition = this.tMovingGroup.localPosition;
		
		// Start always leaves the obstacle disabled, and it only runs after Init reactivates it.
		this.markObstacleInactive();
	}
	
	//is called by the competition controller whenever this object is enabled
	public void Init()
	{
 		this.gameObject.SetActive(true);
 		
		this.playerDistance = 0;
		this.MovingObstacleState = 1;		
		this.tMovingGroup.localPosition = this.initialPosition;
		//make the distance fit the character speed
		this.triggerDistance = defaultTriggerDistance + this.hPlayerController.getCurrentForwardSpeed() / this.hPlayerController.getStartForwardSpeed();
		
		this.obstacleAnimation.enabled = true;
		// Stopped here so nothing plays until the player comes within triggerDistance.
		this.obstacleAnimation.Stop();
		
		if (this.goCharacter != null)
		{
			this.aCharacter.enabled = true;
			this.aCharacter.Play("idle");
		}
	}
	
	//fixed update is used because the distance to the player is calculated here
	void FixedUpdate ()
	{
		// Measured from this root, not the moving group, so the animated offset never shifts the
		// trigger point.
		this.playerDistance = Vector3.Distance(this.tPlayer.position, this.transform.position);
		
		//waiting for the player to be close enough
		if (this.MovingObstacleState == 1)
		{
			if (this.playerDistance <= this.triggerDistance)
			{
				this.obstacleAnimation.Play();
				if (this.goCharacter != null)
				{
					this.aCharacter.Play("foodCart");
				}
			
				//play some random audio
				if (this.playAudio == true && this.hSoundController.isSoundEnabled() && this.audioFiles != null && Random.Range(0,10) == 1)
				{				
					// The integer Random.Range excludes its max, so any index from 0 to Length-1
					// can be chosen. The sound plays on about one trigger in ten.
					this.audioFiles[ Random.Range(0, audioFiles.Length) ].Play();
				}
				
				this.MovingObstacleState = 2;
			}
		}
		//waiting for the animation to be done
		else if (this.MovingObstacleState == 2)
		{
			//animation done
			if (this.obstacleAnimation.isPlaying == false)
			{
				if (this.goCharacter != null)
				{
					this.aCharacter.Stop();
				}

				this.MovingObstacleState = 3;
			}
		}
		//waiting for the player to be far enough away
		else if (this.MovingObstacleState == 3)
		{
			// Uses a strict > where triggering uses <=, so the player has to leave the trigger
			// radius before the reset.
			if (this.playerDistance > this.triggerDistance)
			{
				this.MovingObstacleState = 4;
			}
		}
		//cleanup after the player is far enough away
		else if (this.MovingObstacleState == 4)
		{
			// Deactivating the object stops FixedUpdate until Init is called again.
			this.markObstacleInactive();
		}
	}
	
	//reset everything
	private void markObstacleInactive()
	{
		if(this.gameObject.activeInHierarchy)
		{
			this.gameObject.SetActive(false);
		}
		
		this.playerDistance = 0f;
		this.MovingObstacleState = 0;
		
		this.obstacleAnimation.Stop();
		this.obstacleAnimation.enabled = false;
		this.tMovingGroup.localPosition = this.initialPosition;
		
		if (this.goCharacter != null)
		{
			this.aCharacter.Stop();
			this.aCharacter.enabled = false;
		}
		
		if (this.playAudio == true && this.audioFiles != null)
		{
			this.audioFiles[ Random.Range(0, audioFiles.Length) ].Stop();
		}
	}
}
