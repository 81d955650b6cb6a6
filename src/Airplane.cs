/*
 * Plays a model's enter animation and then a repeating wait animation, each paired with its own
 * sound clip, while its content is active. Content counts as active when ChangeMaterial.playState
 * is true and RecognitionButton.contentIndex equals contentID. Update runs a two-state machine and
 * records the start in the shared CheckStartContent flags, and going inactive stops everything.
 */
using UnityEngine;

public class Airplane : MonoBehaviour {

	public ChangeMaterial chMaterial;
	public RecognitionButton recognitionButton;
	public CheckStartContent checkStartContent;
	public Object[] audioClips;
	/// <summary>
	/// One-based: this object owns checkStartContent.bStart[contentID-1], so contentID 3 uses
	/// bStart[2], and 0 would index out of range.
	/// </summary>
	public int contentID;
	
	private readonly string ANI_ENTER = "enter";
	private readonly string ANI_WAIT = "wait";
	
	private int aniIndex;
	/// <summary>
	/// Set once the current state's animation is seen playing.
	/// </summary>
	private bool aniStart;
	
	
	private bool backsound_Play;

	private enum AniIndexPart{
		ANI_INDEX_ENTER,
		ANI_INDEX_WAIT,
	}
	
	void Start () 
	{
		aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
		aniStart = false;
		SetAnimationPlayMode();
		transform.GetComponent<AudioSource>().Stop();
	}
	
	
	private void SetAnimationPlayMode(){
		transform.GetComponent<Animation>()[ANI_ENTER].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation>()[ANI_WAIT].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation>().Stop();
	}
	
	
	void Update () 
	{
		if(chMaterial.playState && recognitionButton.contentIndex == contentID){
			if(!backsound_Play){
				transform.parent.GetComponent<AudioSource>().loop = true;
				transform.parent.GetComponent<AudioSource>().Play();
				backsound_Play = true;
			}
			// This class never sets the shared flag back to false, so enter plays again only if
			// something else clears it.
			if(!checkStartContent.bStart[contentID-1]){
				aniIndex = (int)AniIndexPart.ANI_INDEX_ENTER;
				aniStart = false;
				checkStartContent.bStart[contentID-1] = true;
				transform.GetComponent<Animation>().Play(ANI_ENTER);
				transform.GetComponent<AudioSource>().Stop();
			}
			
			
			switch(aniIndex){
			case (int)AniIndexPart.ANI_INDEX_ENTER:
				if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER)){
					aniStart = true;
				}
				
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER)){
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[(int)AniIndexPart.ANI_INDEX_ENTER];
					transform.GetComponent<AudioSource>().Play();
					
					// With CompleteOthers, wait starts only once enter finishes, fading in over
					// 0.1 seconds; the check below then moves to the wait state.
					transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT,0.1f,QueueMode.CompleteOthers,PlayMode.StopSameLayer);
					
				}
				
				if(aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT)){
					aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
					aniStart = false;
					transform.GetComponent<AudioSource>().Stop();
				}
				break;
			case (int)AniIndexPart.ANI_INDEX_WAIT:
				if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT)){
					aniStart = true;
					
				}
				
				if(checkStartContent.bStart[contentID-1] && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT)){
					transform.GetComponent<Animation>().Stop(ANI_ENTER);
				}
				
				// Once wrap mode leaves both clips idle after a wait pass, so wait is replayed and
				// its sound restarted, which makes wait repeat.
				if(!transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT)){
					transform.GetComponent<AudioSource>().Stop();
					transform.GetComponent<Animation>().Play(ANI_WAIT);
				}
				
				if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT)){
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[(int)AniIndexPart.ANI_INDEX_WAIT];
					transform.GetComponent<AudioSource>().Play();
				}
				break;
			}
		}
		else
		{
			// Rewinds to the wait state and clears backsound_Play so the parent's looping sound
			// restarts on the next activation.
			aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
			aniStart = false;
			transform.GetComponent<Animation>().Stop();
			transform.GetComponent<AudioSource>().Stop();
			
			transform.parent.GetComponent<AudioSource>().Stop();
			backsound_Play = false;
		}
	}
}
