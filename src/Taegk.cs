/*
 * Runs this content through an enter animation and then a cycling wait animation, each with a
 * voice clip, while the content is playing and selected. Each frame Update tests the shared play
 * state and the selected content index. On activation it starts the parent's looping background
 * sound. If this content's shared start flag is false, it marks the flag and begins enter. When
 * the content is deselected or stopped, all animation and audio halt and the phase returns to
 * wait.
 */
using UnityEngine;
using Vuforia;

public class Taegk : MonoBehaviour
{
    public ChangeMaterial chMaterial;
    public RecognitionButton recognitionButton;
    public CheckStartContent checkStartContent;
    /// <summary>
    /// Element 0 is the enter clip and element 1 the wait clip. Each is cast with as AudioClip, so
    /// a mismatched type gives null, and fewer than two elements throws.
    /// </summary>
    public Object[] audioClips;
    /// <summary>
    /// One-based: content 4 reads bStart[3], and a value of 0 would read index -1 and throw.
    /// </summary>
    public int contentID;

    /// <summary>
    /// Current phase, holding an AniIndexPart value as an int.
    /// </summary>
    private int aniIndex;
    /// <summary>
    /// Becomes true once the current phase's animation is seen playing; the enter phase needs it
    /// before handing off to wait.
    /// </summary>
    private bool aniStart;
    /// <summary>
    /// Stops the parent's background sound from restarting every frame; it is reset on
    /// deactivation.
    /// </summary>
    private bool backsound_Play;

    readonly string ANI_ENTER = "enter";
    readonly string ANI_WAIT = "wait";

    private enum AniIndexPart
    {
        ANI_INDEX_ENTER = 0,
        ANI_INDEX_WAIT = 1,
    };

    // Use this for initialization
    void Start()
    {
        // Starts idle in the wait phase; enter begins only through the shared start flag.
        aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
        aniStart = false;

        SetAnimationPlayMode();

        transform.GetComponent<AudioSource>().Stop();
    }

    private void SetAnimationPlayMode()
    {
        // Once lets each clip stop at its end, so IsPlaying turns false and the wait phase can
        // restart wait.
        transform.GetComponent<Animation>()[ANI_ENTER].wrapMode = WrapMode.Once;
        transform.GetComponent<Animation>()[ANI_WAIT].wrapMode = WrapMode.Once;
        transform.GetComponent<Animation>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        // Proceeds only while the shared play state is on and contentID matches the selected
        // content.
        if (chMaterial.playState == true && recognitionButton.contentIndex == contentID)
        {
            if(backsound_Play == false)
            {
                transform.parent.GetComponent<AudioSource>().loop = true;
                transform.parent.GetComponent<AudioSource>().Play();
                backsound_Play = true;
            }

            // This class never resets the flag, so enter replays only once other code sets it
            // false again.
            if (checkStartContent.bStart[contentID - 1] == false)
            {
                aniIndex = (int)AniIndexPart.ANI_INDEX_ENTER;
                aniStart = false;
                checkStartContent.bStart[contentID - 1] = true;

                transform.GetComponent<Animation>().Play(ANI_ENTER);
                transform.GetComponent<AudioSource>().Stop();

            }

            switch( aniIndex ) 
            {
                case (int)AniIndexPart.ANI_INDEX_ENTER:

                    if (aniStart == false && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == true)
                        aniStart = true;

                    // Runs on the first enter frame and again whenever the enter clip ends while
                    // the animation goes on, replaying the clip. The queued crossfade starts wait
                    // only after enter completes.
                    if (transform.GetComponent<AudioSource>().isPlaying == false && transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == true)
                    {
                        transform.GetComponent<AudioSource>().loop = false;
                        transform.GetComponent<AudioSource>().clip = audioClips[(int)AniIndexPart.ANI_INDEX_ENTER] as AudioClip;
                        transform.GetComponent<AudioSource>().Play();
                        transform.GetComponent<Animation>().CrossFadeQueued(ANI_WAIT, 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
                    }

                    // The queued wait has begun, so the phase moves to wait and the enter clip is
                    // cut.
                    if (aniStart == true && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == true)
                    {
                        aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
                        aniStart = false;

                        transform.GetComponent<AudioSource>().Stop();
                    }

                    break;
                case (int)AniIndexPart.ANI_INDEX_WAIT:

                    if (aniStart == false && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == true)
                        aniStart = true;

                    // Stops an enter animation still running during the wait phase so wait can be
                    // started next.
                    if ( checkStartContent.bStart[contentID - 1] == true &&
                        transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == true &&
                        transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == false)
                    {
                        transform.GetComponent<Animation>().Stop(ANI_ENTER);
                    }
              
                    // Since wait plays once, it stops at each end; starting it again here makes it
                    // loop while the content is active.
                    if (transform.GetComponent<Animation>().IsPlaying(ANI_ENTER) == false &&
                        transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == false)
                    {
                        transform.GetComponent<AudioSource>().Stop();
                        transform.GetComponent<Animation>().Play(ANI_WAIT);
                    }


                    // Replays the wait clip whenever it ends while wait is still playing.
                    if (transform.GetComponent<AudioSource>().isPlaying == false && transform.GetComponent<Animation>().IsPlaying(ANI_WAIT) == true)
                    {
                        transform.GetComponent<AudioSource>().loop = false;
                        transform.GetComponent<AudioSource>().clip = audioClips[(int)AniIndexPart.ANI_INDEX_WAIT] as AudioClip;
                        transform.GetComponent<AudioSource>().Play();
                    }

                    break;

                default:
                    break;
            }
        }
        else
        {
            // Inactive: the phase returns to wait and both audio sources stop. Clearing
            // backsound_Play lets the background restart on the next activation.
            aniIndex = (int)AniIndexPart.ANI_INDEX_WAIT;
            aniStart = false;

            transform.GetComponent<Animation>().Stop();
            transform.GetComponent<AudioSource>().Stop();
            transform.parent.GetComponent<AudioSource>().Stop();
            backsound_Play = false;
		}
    }
}
