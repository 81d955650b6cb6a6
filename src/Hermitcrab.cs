/*
 * Plays one model's intro and idle loop, each with its narration clip, while it is the selected
 * content and playback is on. Update starts the parent's looping background sound once per active
 * stretch and uses the shared checkStartContent.bStart slot to decide whether "enter" runs. A
 * two-state index moves from "enter" with clip 0 to a repeating "wait" with clip 1. When the
 * content stops being selected, all sounds and animations stop.
 */
using UnityEngine;

public class Hermitcrab : MonoBehaviour {
	public ChangeMaterial chMaterial;
	public RecognitionButton recognitionButton;
	public CheckStartContent checkStartContent;
	public UnityEngine.Object[] audioClips;
	public int contentID;

	/// <summary>
	/// Holds an AniIndexPart value as an int, which the switch in Update reads.
	/// </summary>
	private int aniIndex;
	/// <summary>
	/// Becomes true once the current state's animation is seen playing; ENTER leaves only after
	/// this flag is set and "wait" has taken over.
	/// </summary>
	private bool aniStart;
	/// <summary>
	/// Makes the parent's looping sound start once when the content becomes active; the inactive
	/// branch clears it.
	/// </summary>
	private bool backsound_Play;

	private readonly string ANI_ENTER = "enter";
	private readonly string ANI_WAIT = "wait";

	private enum AniIndexPart {
		ANI_INDEX_ENTER,
		ANI_INDEX_WAIT		
	}

	// Use this for initialization
	void Start () {
		// Starts in WAIT, so the intro is skipped whenever bStart is already true on activation.
		this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
		this.aniStart = false;
		SetAnimationPlayMode ();
		transform.GetComponent<AudioSource> ().Stop ();
	}

	void SetAnimationPlayMode()
	{
		// Both clips play once, so IsPlaying goes false at their end, letting the queued "wait"
		// start and the WAIT branch restart it.
		transform.GetComponent<Animation> () [ANI_ENTER].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation> () [ANI_WAIT].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation> ().Stop ();
	}
	
	// Update is called once per frame
	void Update () {
		if (chMaterial.playState && recognitionButton.contentIndex == contentID) {
			if(!backsound_Play)
			{
				transform.parent.GetComponent<AudioSource>().loop = true;
				transform.parent.GetComponent<AudioSource>().Play ();
				backsound_Play = true;
			}

			// Reads and sets slot contentID-1, so contentID must be from 1 to bStart's length;
			// contentID 2 uses bStart[1].
			if (!checkStartContent.bStart [contentID-1]) {
				this.aniIndex = (int)AniIndexPart.ANI_INDEX_ENTER;
				this.aniStart = false;
				checkStartContent.bStart [contentID-1] = true;
				transform.GetComponent<Animation> ().Play (ANI_ENTER);
				transform.GetComponent<AudioSource> ().Stop ();
			}

			switch (this.aniIndex) {
			case (int)AniIndexPart.ANI_INDEX_ENTER :
				if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER))
				{
					aniStart = true;
				}
				
				// Narration starts only while "enter" plays; the same call queues "wait" with
				// CompleteOthers, so "wait" cross-fades in over 0.1 s once "enter"
				// ends.
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) )
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[0];
					transform.GetComponent<AudioSource>().Play();
					
					transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
				}
				
				// Stopping clip 0 on the switch lets the WAIT branch start clip 1 in the same
				// frame pattern on the next Update.
				if(aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;							
					this.aniStart = false;	
					transform.GetComponent<AudioSource>().Stop ();
				}
				break;
				
			case (int)AniIndexPart.ANI_INDEX_WAIT:
				if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					aniStart = true;
				}
				if(checkStartContent.bStart [contentID-1] && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					transform.GetComponent<Animation>().Stop(ANI_ENTER);
				}

				// When "wait" has ended, the sound is stopped before "wait" restarts. Within the
				// same frame, the check below then sees the source idle and "wait" playing, so
				// clip 1 restarts in step with each pass of the animation.
				if(!transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) &&
				   !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					transform.GetComponent<AudioSource>().Stop ();
					transform.GetComponent<Animation>().Play(ANI_WAIT);
				}
				
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) )
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[1];
					transform.GetComponent<AudioSource>().Play();
				}
				break;
			default :
				break;
			};
		} else {
			// Deactivation resets to WAIT, stops the model's sound and animation, and stops the
			// parent's background sound so it can restart cleanly on the next activation.
			this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
			this.aniStart = false;

			transform.GetComponent<Animation> ().Stop ();
			transform.GetComponent<AudioSource>().Stop ();
			transform.parent.GetComponent<AudioSource>().Stop ();
			backsound_Play = false;
		}
	}
}
