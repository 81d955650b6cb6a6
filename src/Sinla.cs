/*
 * Controls one model's animation and narration for a single content slot. While
 * chMaterial.playState is on and recognitionButton.contentIndex equals contentID, the parent's
 * background loop is started once. The "enter" intro plays with clip 0 if the shared bStart slot
 * is still false. The object then settles into a "wait" animation that replays with clip 1 for as
 * long as the content stays active. Any other frame stops all sound and animation and resets the
 * state.
 */
using UnityEngine;

public class Sinla : MonoBehaviour {
	public ChangeMaterial chMaterial;
	public RecognitionButton recognitionButton;
	public CheckStartContent checkStartContent;
	public UnityEngine.Object[] audioClips;
	public int contentID;

	/// <summary>
	/// Holds the AniIndexPart value as an int, which the switch in Update branches on.
	/// </summary>
	private int aniIndex;
	/// <summary>
	/// Set when the current state's animation is observed playing; it gates the hand-off from ENTER
	/// to WAIT and is cleared on every reset.
	/// </summary>
	private bool aniStart;
	/// <summary>
	/// Prevents the parent's looping sound from being replayed each frame while active; it is
	/// cleared on deactivation.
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
		// The initial WAIT state causes activation to skip the intro whenever bStart is already
		// true.
		this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
		this.aniStart = false;
		SetAnimationPlayMode ();
		transform.GetComponent<AudioSource> ().Stop ();
	}
	
	void SetAnimationPlayMode()
	{
		// Single-pass clips let IsPlaying drop to false at the end, which both the queued
		// cross-fade and the WAIT restart check depend on.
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

			// The slot is contentID-1, so contentID must be between 1 and the length of bStart;
			// for example, contentID 5 uses bStart[4].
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
				
				// Narration starts only while "enter" plays; the queued "wait" uses CompleteOthers,
				// so it cross-fades in over 0.1 s once "enter" ends.
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) )
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[0];
					transform.GetComponent<AudioSource>().Play();
					
					transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
				}
				
				// ENTER ends only after "enter" was seen and "wait" has started; stopping clip 0
				// frees the source for clip 1.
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
				
				// If "wait" has ended, the sound is stopped and "wait" replayed, so the following
				// check restarts clip 1 in the same frame, keeping sound and animation in step.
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
			// Deactivation resets to WAIT and stops the model's animation and sound along with the
			// parent's background sound.
			this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
			this.aniStart = false;
			
			transform.GetComponent<Animation> ().Stop ();
			transform.GetComponent<AudioSource>().Stop ();
			transform.parent.GetComponent<AudioSource>().Stop ();
			backsound_Play = false;
		}
	}
}
