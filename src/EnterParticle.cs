/*
 * Shows and plays the child particle effects and a sound only while the selected target's enter
 * animation is running, and hides and clears them otherwise. Start hides the renderers and stops
 * the particles, then Update picks a branch of PlayControl every frame.
 */
using UnityEngine;

public class EnterParticle : MonoBehaviour
{
    /// <summary>
    /// Indexed by mainButton.contentId - 1, so ids are one-based and each target needs an Animation
    /// component.
    /// </summary>
    public GameObject[] Targets;
    public MainButton mainButton;

    private ParticleSystem[] particleSystems;
    /// <summary>
    /// Blocks replaying the particles every frame: once set, the play loop skips all systems until
    /// the stop branch clears it.
    /// </summary>
    private bool isPlay = false;

    // Use this for initialization
    void Start () {
        SetRenderControl(false);

        particleSystems = transform.GetComponentsInChildren<ParticleSystem>();

	    foreach(ParticleSystem ps in particleSystems)
	    {
            if (ps != null && !ps.isStopped)
            {
                ps.Stop();
                ps.Clear();
            }
        }

        transform.GetComponent<AudioSource>().loop = false;
        transform.GetComponent<AudioSource>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        if (mainButton.CheckPlayState() && Targets[mainButton.contentId - 1].transform.GetComponent<Animation>().IsPlaying("enter"))
        {
            PlayControl(true);
        } else {
            PlayControl(false);
        }
    }

    private void PlayControl(bool flag)
    {
        if(flag)
        {
            SetRenderControl(true);

            foreach(ParticleSystem ps in particleSystems)
	        {
                // Because of isPlay, systems start only on the first frame after a stop, and the
                // sound starts at most once with the first system.
                if (ps != null && !ps.isPlaying && !isPlay)
                {
                    ps.Play();

                    if(!transform.GetComponent<AudioSource>().isPlaying)
                    {
                        transform.GetComponent<AudioSource>().Play();
                    }
                }
            }

            isPlay = true;
        } else {
            SetRenderControl(false);

            foreach(ParticleSystem ps in particleSystems)
	        {
                // Clearing removes particles already emitted; the sound is stopped only if some
                // system was still running.
                if (ps != null && !ps.isStopped)
                {
                    ps.Stop();
                    ps.Clear();

                    if(transform.GetComponent<AudioSource>().isPlaying)
                    {
                        transform.GetComponent<AudioSource>().Stop();
                    }                
                }
            }

            isPlay = false;
        }
    }
    private void SetRenderControl(bool flag)
    {
        // Gathered on each call, so renderers added under this object later are also switched.
        Renderer[] rendererComponents = transform.GetComponentsInChildren<Renderer>();

        foreach(Renderer renderer in rendererComponents)
        {
            renderer.enabled = flag;
        }
    }
}
