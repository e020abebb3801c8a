/*
 * Runs a scenery prop according to its PropType. Init must run first: it finds the player, game
 * and sound controllers and caches the children that the prop's type needs. playAnimation then
 * starts the type-specific behaviour and may play a random audio clip, and stopAnimation reverses
 * it. FixedUpdate turns billboards toward the character group and drives the moving-prop sequence.
 * MovingPropState is shared between playAnimation, stopAnimation and FixedUpdate.
 */
using UnityEngine;

public class PropElement : MonoBehaviour {

	/// <summary>
	/// Base distance in world units at which a moving prop starts, before playAnimation adds a
	/// speed term.
	/// </summary>
	private const float defaultPropTriggerDistance = 35.0f;

	public bool playAudio;
	
	private Transform tCharacterGroup;
	private Animation aCharacter;
	private Animation aMovingGroup;
	private GameObject effect;
	private AudioSource[] audioFiles;

	private PropType propType;
	/// <summary>
	/// 0 means inactive, 1 means armed and waiting for the character group to come within
	/// propTriggerDistance, and 2 means running until the moving group animation ends.
	/// </summary>
	private int MovingPropState;
	private float propTriggerDistance;

	private PlayerController hPlayerController;
	private GameController hGameController;
	private SoundController hSoundController;

	private AdElement hAdElement;


	public void Init() {
		hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();

		// Audio sources are collected only on high-quality devices; elsewhere audioFiles stays
		// null, and the null checks in playAnimation and stopAllAudio then skip all audio.
		if (playAudio && hGameController.getDeviceQualityLevel() >= DeviceQualityLevel.High){
			audioFiles = transform.Find("Audio").GetComponents<AudioSource>();
		}

		propType = GetComponent<PropProperties>().type;
		MovingPropState = 0;
		propTriggerDistance = defaultPropTriggerDistance;

		if (propType == PropType.AdBillboards) {
			hAdElement = GetComponent<AdElement>();
		} else if (propType == PropType.Billboard) {

			tCharacterGroup = GameObject.Find("Player/CharacterGroup").transform;

		} else if (propType == PropType.Animated) {

			aCharacter = transform.Find("Visual").GetComponent<Animation>();

			aCharacter.Stop();
			// Disabling the component stops FixedUpdate, which does nothing for this type.
			this.enabled = false;

		} else if (propType == PropType.Moving) {

			tCharacterGroup = GameObject.Find("Player/CharacterGroup").transform;
			aCharacter = transform.Find("MovingGroup/Visual").GetComponent<Animation>();
			aMovingGroup = transform.Find("MovingGroup").GetComponent<Animation>();

			aCharacter.Stop();
			aMovingGroup.Stop();

			aCharacter.enabled = false;
			aMovingGroup.enabled = false;

		} else if (propType == PropType.Effects) {
			effect = transform.Find("Effect").gameObject;

			effect.SetActive(false);
			this.enabled = false;
		}
	}


	public void playAnimation() {

		if (propType == PropType.Animated) {
			aCharacter.GetComponent<Animation>().enabled = true;
			aCharacter.Play();
		} else if (propType == PropType.Moving) {

			this.enabled = true;

			MovingPropState = 1;

			aCharacter.GetComponent<Animation>().enabled = true;
			aMovingGroup.enabled = true;

			aCharacter.Play("idle");

			// The trigger range grows with the speed ratio; for example, a current speed twice the
			// start speed gives 35 + 2 = 37.
			propTriggerDistance = defaultPropTriggerDistance + hPlayerController.getCurrentForwardSpeed() / hPlayerController.getStartForwardSpeed();
		} else if (propType == PropType.Billboard) {

			// updated in FixedUpdate

		} else if (propType == PropType.Effects) {
			if (
			hGameController.getDeviceQualityLevel() >= DeviceQualityLevel.Default &&
			Random.Range(0,5) == 0) {
				effect.SetActive(true);
			}
		} else if (propType == PropType.AdBillboards) {

			hAdElement.activateAd();

		}

		if (playAudio && 
			hSoundController.isSoundEnabled() && 
			audioFiles!=null && 
			Random.Range(0,50)==1) {
			audioFiles[Random.Range(0, audioFiles.Length)].Play();
		}
	}


	public void stopAnimation() {
		
		if (propType == PropType.Animated){
			if (isAnimationPlaying()){
				aCharacter.Stop();
				aCharacter.GetComponent<Animation>().enabled = false;
			}
		} else if (propType == PropType.Moving) {
			
			MovingPropState = 0;
			
			aCharacter.Stop();
			aMovingGroup.Stop();
			aCharacter.enabled = false;
			aMovingGroup.enabled = false;
			// The component stays disabled, so FixedUpdate does not run, until playAnimation
			// enables it again.
			this.enabled = false;

		} else if (propType == PropType.Effects) {
			if (effect.activeInHierarchy){
				effect.SetActive(false);
			}
		}

		stopAllAudio();
	}


	public bool isAnimationPlaying() {

			if(aCharacter.isPlaying) {
				return true;
			}

		return false;
	}

	private void stopAllAudio() {

		if (audioFiles!=null){
			for (int i=0; i<audioFiles.Length; i++){
				audioFiles[i].Stop();
			}
		}

	}


	private void FixedUpdate() {

		if (propType == PropType.Billboard && tCharacterGroup!=null) {

			// bugfix for prop flip
			float tempX = transform.eulerAngles.x;

			// Aims at a point 2 units behind the character on z rather than at its centre.
			float cameraFollowZOffset = 2f;

			Vector3 targetPosition = new Vector3(tCharacterGroup.transform.position.x,
			                                     tCharacterGroup.transform.position.y,
			                                     tCharacterGroup.transform.position.z - cameraFollowZOffset);

			transform.LookAt(targetPosition, new Vector3(0,1,0));

			// Restores the pitch saved before LookAt, so the billboard turns only about its other
			// axes.
			transform.eulerAngles = new Vector3(tempX,transform.eulerAngles.y,transform.eulerAngles.z);
 
		} else if (propType == PropType.Moving && tCharacterGroup!=null) {
			if (MovingPropState == 1) {
				if (Vector3.Distance(tCharacterGroup.position, transform.position) <= propTriggerDistance) {
					
					aMovingGroup.Play();
					aCharacter.Play();
					
					MovingPropState = 2;
				}
			} else if (MovingPropState == 2) {
				// When the moving group animation has finished, the character returns to idle and
				// state 0 ends the checks, while the component stays enabled.
				if (!aMovingGroup.isPlaying) {
					
					aMovingGroup.Stop();
					aCharacter.Play("idle");
					
					MovingPropState = 0;
				}
			}
		}

	}

}
