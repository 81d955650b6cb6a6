/*
 * Plays one model's intro, narration and idle loop while it is the selected content and playback
 * is on, and silences everything otherwise. Each frame, Update checks chMaterial.playState and
 * recognitionButton.contentIndex. On entry it starts the parent's looping background sound once,
 * and the shared checkStartContent.bStart slot decides whether the "enter" intro runs. A
 * three-state index then follows the Animation component: "enter" with clip 0, then an alternation
 * between "wait" with clip 1 and "wait01" with clip 2. Start must run first so that all three
 * clips are set to play only once.
 */
using UnityEngine;

public class Fireengine : MonoBehaviour {
	public ChangeMaterial chMaterial;
	public RecognitionButton recognitionButton;
	public CheckStartContent checkStartContent;
	public UnityEngine.Object[] audioClips;
	public int contentID;

	/// <summary>
	/// Holds an AniIndexPart value as an int; the switch in Update branches on it, and transitions
	/// are made only by assigning it there.
	/// </summary>
	private int aniIndex;
	/// <summary>
	/// Becomes true once the current state's animation has been seen playing, and is reset on every
	/// transition. A state may advance only after this flag is set and the next animation has taken
	/// over.
	/// </summary>
	private bool aniStart;
	/// <summary>
	/// Makes the parent's background sound start once per active stretch instead of every frame;
	/// the inactive branch clears it so the next activation starts the sound again.
	/// </summary>
	private bool backsound_Play;

	private readonly string ANI_ENTER = "enter";
	private readonly string ANI_WAIT = "wait";
	private readonly string ANI_WAIT01 = "wait01";
	
	private enum AniIndexPart {
		ANI_INDEX_ENTER,
		ANI_INDEX_WAIT,
		ANI_INDEX_WAIT01
	}
	
	// Use this for initialization
	void Start () {
		// Begins in the wait state, so if bStart is already true when the content becomes active,
		// the intro is skipped and the idle alternation starts directly.
		this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
		this.aniStart = false;
		SetAnimationPlayMode ();
		transform.GetComponent<AudioSource> ().Stop ();
	}
	
	void SetAnimationPlayMode()
	{
		// Each clip plays once and then stops, so IsPlaying turns false and the CompleteOthers
		// queues in Update can start the next clip; the alternation depends on this.
		transform.GetComponent<Animation> () [ANI_ENTER].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation> () [ANI_WAIT].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation> () [ANI_WAIT01].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation> ().Stop ();
	}

	// Update is called once per frame
	void Update () {
		// Both conditions must hold on every frame; any other frame falls to the else branch,
		// which resets the state and stops all three sounds.
		if (chMaterial.playState && recognitionButton.contentIndex == contentID) {
			if(!backsound_Play)
			{
				transform.parent.GetComponent<AudioSource>().loop = true;
				transform.parent.GetComponent<AudioSource>().Play ();
				backsound_Play = true;
			}

			// The slot index is contentID-1, so contentID must lie between 1 and the length of
			// bStart; for example, contentID 3 uses bStart[2]. Setting the slot true means the
			// intro plays only while the slot is false on entry.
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
				
				// Narration starts only while "enter" plays; CompleteOthers holds "wait" until
				// "enter" finishes, then fades into it over 0.1 s.
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) )
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[0];
					transform.GetComponent<AudioSource>().Play();
					
					transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
				}
				
				// Leaving ENTER needs aniStart (enter was seen) and "wait" already playing. Clip 0
				// is stopped so the WAIT branch finds the source idle and starts clip 1.
				if(aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;							
					this.aniStart = false;	
					transform.GetComponent<AudioSource>().Stop ();
				}
				break;
				
			case (int)AniIndexPart.ANI_INDEX_WAIT:
				if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT01))
				{
					aniStart = false;
				}
				
				if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT01))
				{
					aniStart = true;
				}
				// An "enter" still playing without "wait" in the wait state is stopped, so the
				// restart check below can begin the idle loop.
				if(checkStartContent.bStart [contentID-1] && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					transform.GetComponent<Animation>().Stop(ANI_ENTER);
				}
				
				// When nothing is playing, for example after reactivation with bStart already
				// true, "wait" is started so the loop does not stall.
				if(!transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT01))
				{
					transform.GetComponent<Animation>().Play(ANI_WAIT);
				}
				
				// Each time the sound ends while "wait" plays, it restarts clip 1 and queues
				// "wait01" to follow "wait", giving the alternation.
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) )
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[1];
					transform.GetComponent<AudioSource>().Play();
					
					transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT01, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
				}
				
				// Stopping clip 1 here lets the WAIT01 branch start clip 2 on the next frame
				// instead of waiting for clip 1 to end.
				if(aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT01) )                                               
				{
					this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT01;							
					this.aniStart = false;						
					transform.GetComponent<AudioSource>().Stop ();
				}
				break;
				
			case (int)AniIndexPart.ANI_INDEX_WAIT01:
				if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT01))
				{
					aniStart = false;
				}
				
				if(!aniStart && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT01))
				{
					aniStart = true;
				}
				
				// Plays clip 2 and queues "wait" to follow "wait01"; audioClips[2] must exist.
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT01) )
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[2];
					transform.GetComponent<AudioSource>().Play();
					
					transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
				}
				
				// Once "wait" has taken over from "wait01", control returns to WAIT, which queues
				// "wait01" again; the two states keep alternating while the content stays active.
				if(aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;							
					this.aniStart = false;
					transform.GetComponent<AudioSource>().Stop ();
				}
				break;
			default :
				break;
			};
		} else {
			// On deactivation the state returns to WAIT rather than ENTER, so the intro replays on
			// reactivation only when the bStart slot is false again.
			this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
			this.aniStart = false;
			
			transform.GetComponent<Animation> ().Stop ();
			transform.GetComponent<AudioSource>().Stop ();
			transform.parent.GetComponent<AudioSource>().Stop ();
			backsound_Play = false;
		}
	}
}
