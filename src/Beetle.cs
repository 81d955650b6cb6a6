/*
 * Drives a two-stage animation with voice clips on this object while play is on and this object's
 * contentID matches the button's contentIndex. The enter clip plays once, then the wait clip
 * repeats, while the parent's audio loops behind them. Update steps a state machine held in
 * aniIndex and aniStart, and uses the shared checkStartContent.bStart slot so the entrance starts
 * only once. When either condition fails, all animation and audio stop and the stage returns to
 * waiting.
 */
using UnityEngine;

public class Beetle : MonoBehaviour
{
	public ChangeMaterial chMaterial;
	public RecognitionButton recognitionButton;
	public CheckStartContent checkStartContent;
	public Object[] audioClips;
	/// <summary>
	/// Must be from 1 up to bStart's length, because Update reads bStart at contentID-1; a value of
	/// 0 throws.
	/// </summary>
	public int contentID;
	
	private enum AniIndexPart
	{
		ANI_INDEX_ENTER,
		ANI_INDEX_WAIT
	}
	
	private int aniIndex;
	private bool aniStart;
	private bool backsound_Play = false;
	
	private readonly string ANI_ENTER	= "enter";
	private readonly string ANI_WAIT	= "wait";
	
	
	// Use this for initialization
	void Start ()
	{
		this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
		
		this.aniStart = false;
		
		SetAnimationPlayMode();

		transform.GetComponent<AudioSource>().Stop();
	}
	
	void SetAnimationPlayMode()
	{
		transform.GetComponent<Animation>()[ANI_ENTER].wrapMode		= WrapMode.Once;
		// Once lets a clip stop at its end, so the wait branch can see that neither clip is
		// playing and restart wait itself.
		transform.GetComponent<Animation>()[ANI_WAIT].wrapMode		= WrapMode.Once;
		transform.GetComponent<Animation>().Stop();
	}
	
	void Update()
	{
		if(chMaterial.playState == true && recognitionButton.contentIndex == this.contentID)
		{
			if(backsound_Play == false)
			{
				(transform.parent).GetComponent<AudioSource>().loop = true;
				(transform.parent).GetComponent<AudioSource>().Play();
				backsound_Play = true;
			}
			
			// This class only ever sets the flag to true, and the reset branch never clears it, so
			// a later activation resumes in the wait stage unless another component clears it.
			if(checkStartContent.bStart[this.contentID-1] == false)
			{
				this.aniIndex = (int)AniIndexPart.ANI_INDEX_ENTER;
				
				this.aniStart = false;
				
				checkStartContent.bStart[this.contentID-1] = true;

				transform.GetComponent<Animation>().Play(ANI_ENTER);
				transform.GetComponent<AudioSource>().Stop();
			}

			switch (this.aniIndex)
			{
			case (int)AniIndexPart.ANI_INDEX_ENTER:
				if(this.aniStart == false && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == true)
				{
					this.aniStart = true;
				}
				
				if(transform.GetComponent<AudioSource>().isPlaying == false && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == true)
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[0];
					transform.GetComponent<AudioSource>().Play();
					
					transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
				}
				
				// The stage changes only after the queued wait is actually playing; stopping the
				// audio here ends clip 0 so the wait branch starts clip 1.
				if(this.aniStart == true && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == true)
				{
					this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
					
					this.aniStart = false;
					
					transform.GetComponent<AudioSource>().Stop();
				}
				break;
				
			case (int)AniIndexPart.ANI_INDEX_WAIT:
				if(this.aniStart == false && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == true)
				{
					this.aniStart = true;
				}

				if(checkStartContent.bStart[this.contentID-1] == true
				   && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == true 
				   && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == false)
				{
					transform.GetComponent<Animation>().Stop(ANI_ENTER);
				}
				
				if(transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == false && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == false)
				{
					transform.GetComponent<AudioSource>().Stop();
					
					transform.GetComponent<Animation>().Play(ANI_WAIT);
				}
				
				if(transform.GetComponent<AudioSource>().isPlaying == false && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == true)
				{
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[1];
					transform.GetComponent<AudioSource>().Play();
				}
				break;
				
			default:
				break;
			}
		}
		else
		{
			this.aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
			
			this.aniStart = false;
			
			transform.GetComponent<Animation>().Stop();
			transform.GetComponent<AudioSource>().Stop();
			(transform.parent).GetComponent<AudioSource>().Stop();
			// Cleared so the next activation restarts the parent's track.
			backsound_Play = false;
		}
	}
}
