/*
 * Plays an enter-then-wait animation with matching voice clips on this object, but only while the
 * watched ChangeMaterial reports playState and RecognitionButton.contentIndex equals contentID.
 * Update runs a two-state machine. The enter clip starts once per showing, gated by a flag shared
 * through CheckStartContent. The wait clip is then replayed each time it ends. A looping
 * background sound on the parent object lasts for the whole showing.
 */
using System;
using UnityEngine;



public class Ant : MonoBehaviour {
	private enum AniIndexPart : int {
		ANI_INDEX_ENTER = 0,
		ANI_INDEX_WAIT
	};
	private readonly string ANI_ENTER = "enter";
	private readonly string ANI_WAIT = "wait";
	
	public ChangeMaterial chMaterial;
    public RecognitionButton recognitionButton;
    public CheckStartContent checkStartContent;
	/// <summary>
	/// Each entry is cast to AudioClip: index 0 plays with the enter clip and index 1 with the wait
	/// clip, so at least two are needed.
	/// </summary>
	public UnityEngine.Object[] audioClips;

	public int contentID;
	private int aniIndex;
	private bool aniStart;

	private bool backsound_Play = false;
	
	
	// Use this for initialization.
	void Start () {
		aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
		aniStart = false;

		SetAnimationPlayMode();

		GetComponent<AudioSource>().Stop();

	}

	void SetAnimationPlayMode()
	{
		GetComponent<Animation>()[ANI_ENTER].wrapMode = WrapMode.Once;
		GetComponent<Animation>()[ANI_WAIT].wrapMode = WrapMode.Once;
		GetComponent<Animation>().Stop();
	}
	
	// Update is called once per frame
	void Update () {
		if (chMaterial.playState && recognitionButton.contentIndex == contentID)
		{
			if (backsound_Play == false)
			{
				transform.parent.GetComponent<AudioSource>().loop = true;
				transform.parent.GetComponent<AudioSource>().Play();
				backsound_Play = true;
			}

			// Start번호 체크 & 스타트 번호와 콘텐츠 번호가 같을때만 애니메이션의 첫 동작을 실행 시켜준다.
			if (checkStartContent.bStart[contentID - 1] == false)
			{
				// contentID is 1-based, so contentID 3 uses bStart[2]. ChangeMaterial clears the
				// flag when the content is hidden, which lets enter play again on the next
				// showing.
				aniIndex = (int)AniIndexPart.ANI_INDEX_ENTER;
				aniStart = false;

				checkStartContent.bStart[contentID - 1] = true;
				GetComponent<Animation>().Play(ANI_ENTER); // 해당 객체가 실행 되면 무조건 첫 동작 실행
				GetComponent<AudioSource>().Stop();
			}


			switch (aniIndex)
			{
			case (int)AniIndexPart.ANI_INDEX_ENTER:					
				if (!aniStart && GetComponent<Animation>().IsPlaying(ANI_ENTER))
					aniStart = true;

				if (!GetComponent<AudioSource>().isPlaying && GetComponent<Animation>().IsPlaying(ANI_ENTER))
				{
					GetComponent<AudioSource>().loop = false;
					GetComponent<AudioSource>().clip = (AudioClip)audioClips[0];
					GetComponent<AudioSource>().Play();
					// Queues wait to follow enter with a 0.1 second blend; while the voice clip
					// plays, this block does not repeat.
					GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
				}

				if (aniStart && GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
					aniStart = false;
					GetComponent<AudioSource>().Stop();
				}

				break;

			case (int)AniIndexPart.ANI_INDEX_WAIT:					
				if (!aniStart && GetComponent<Animation>().IsPlaying(ANI_WAIT))
					aniStart = true;

				if (checkStartContent.bStart[contentID - 1] && GetComponent<Animation>().IsPlaying(ANI_ENTER) && !GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					GetComponent<Animation>().Stop(ANI_ENTER);
				}

				// With WrapMode.Once, nothing playing means wait has just ended, so wait restarts
				// and the check below restarts clip 1 in step.
				if (!GetComponent<Animation>().IsPlaying(ANI_ENTER) && !GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{

					GetComponent<AudioSource>().Stop();
					GetComponent<Animation>().Play(ANI_WAIT);
				}


				if (!GetComponent<AudioSource>().isPlaying && GetComponent<Animation>().IsPlaying(ANI_WAIT))
				{
					GetComponent<AudioSource>().loop = false;
					GetComponent<AudioSource>().clip = (AudioClip)audioClips[1];
					GetComponent<AudioSource>().Play();
				}

				break;
			}
		}
		else
		{
			// Resetting here and clearing backsound_Play lets a later showing restart the
			// background loop.
			aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
			aniStart = false;			
			GetComponent<Animation>().Stop();	
			GetComponent<AudioSource>().Stop();
			transform.parent.GetComponent<AudioSource>().Stop();
			backsound_Play = false;
		}
	}
}
