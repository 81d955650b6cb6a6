/*
 * Runs a one-off entry animation and then a repeating idle animation, each with a voice clip,
 * while the parent's AudioSource loops a background track. Work happens only while
 * chMaterial.playState holds and recognitionButton.contentIndex matches contentID, and leaving
 * that condition stops every sound and animation. The entry is gated by the shared
 * checkStartContent.bStart slot at contentID - 1. This class sets that slot but never resets it,
 * so later activations begin in idle while it stays true.
 */
using UnityEngine;

public class Dokdo : MonoBehaviour {

	private enum AniIndexPart{
		ANI_INDEX_ENTER = 0,
		ANI_INDEX_WAIT
	}

	public ChangeMaterial chMaterial;
	public RecognitionButton recognitionButton;
	public CheckStartContent checkStartContent;
	public Object[] audioClips;
	/// <summary>
	/// Must be 1 or more, because it picks the bStart slot as contentID - 1.
	/// </summary>
	public int contentID;
	
	private int aniIndex;
	private bool aniStart = false;
	private readonly string ANI_ENTER = "enter";
	private readonly string ANI_WAIT = "wait";
	private bool backsound_Play = false; 

	void Start () {
		aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
		aniStart = false;
		SetAnimationPlayMode();
		transform.GetComponent<AudioSource>().Stop();
	}
	
	void SetAnimationPlayMode()
	{
		// Once wrap mode makes finished clips stop, so IsPlaying turns false and the idle branch
		// can restart them.
		transform.GetComponent<Animation>()[ANI_ENTER].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation>()[ANI_WAIT].wrapMode = WrapMode.Once;
		transform.GetComponent<Animation>().Stop();
	}

	void Update () {
		if(chMaterial.playState && recognitionButton.contentIndex == contentID)
		{
			if(!backsound_Play)
			{
				transform.parent.GetComponent<AudioSource>().loop = true;
				transform.parent.GetComponent<AudioSource>().Play();
				backsound_Play = true;
			}
			
			// The first active frame with an unset slot starts the entry, and setting the slot
			// stops this repeating.
			if(!checkStartContent.bStart[contentID-1])
			{
				aniIndex = (int)AniIndexPart.ANI_INDEX_ENTER;
				aniStart = false;
				checkStartContent.bStart[contentID-1] = true;
				transform.GetComponent<Animation>().Play(ANI_ENTER);
				transform.GetComponent<AudioSource>().Stop();
			}

			switch (aniIndex)
			{
				case (int)AniIndexPart.ANI_INDEX_ENTER:

					if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER))
					{
						aniStart = true;
					}

					// The source was stopped when the entry began, so this starts clip 0 alongside
					// the entry and queues idle behind it.
					if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER))
					{
						transform.GetComponent<AudioSource>().loop = false;
						transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[0];
						transform.GetComponent<AudioSource>().Play();
						// CompleteOthers delays the idle cross-fade until the entry animation
						// completes.
						transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
					}

					if(aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
					{
						aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
						aniStart = false;
						transform.GetComponent<AudioSource>().Stop();
					}

					break;

				case (int)AniIndexPart.ANI_INDEX_WAIT:

					if(!aniStart && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
					{
						aniStart = true;
					}

					// Stops a lingering entry clip so the next check finds nothing playing and
					// starts idle.
					if(checkStartContent.bStart[contentID-1] && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
					{
						transform.GetComponent<Animation>().Stop(ANI_ENTER);
					}

					if(!transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) && !transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
					{
						transform.GetComponent<AudioSource>().Stop();
						transform.GetComponent<Animation>().Play(ANI_WAIT);
					}

					// Replays clip 1 whenever it has ended while idle is still running.
					if(!transform.GetComponent<AudioSource>().isPlaying && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT))
					{
						transform.GetComponent<AudioSource>().loop = false;
						transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[1];
						transform.GetComponent<AudioSource>().Play();
					}
					break;
				default:
					break;
			}
		}else{
			// Resets to idle and silences both sources; backsound_Play = false re-arms the
			// background for the next activation.
			aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
			aniStart = false;
			transform.GetComponent<Animation>().Stop();
			transform.GetComponent<AudioSource>().Stop();
			transform.parent.GetComponent<AudioSource>().Stop();
			backsound_Play = false;
		}
	}
}
