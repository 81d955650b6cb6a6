/*
 * Shows the child particle systems only while content plays and the Target's Animation is playing
 * the clip named wait, and hides and clears them otherwise. Update checks this every frame and
 * calls PlayControl, which starts the systems once on entry, guarded by isPlay, and stops and
 * clears them on exit.
 */
using UnityEngine;

//Coloring : Script
public class WaterParticle : MonoBehaviour
{
    public GameObject Target;
    public MainButton mainButton;

    /// <summary>
    /// Cached in Start from this object and its children.
    /// </summary>
    private ParticleSystem[] particleSystems;

    /// <summary>
    /// Keeps Play from being called again each frame while the condition holds; a system that ends
    /// on its own is not restarted until the condition turns false and then true again.
    /// </summary>
    private bool isPlay;

    #region Coloring : ================  Default Script Flow  ================
    void Start()
    {
        // Hides the renderers before the first Update decides whether to show them.
        SetRenderControl(false);

        particleSystems = this.transform.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            if (particleSystem != null && !particleSystem.isStopped)
            {
                particleSystem.Stop();
                particleSystem.Clear();
            }
        }
    }

    void Update()
    {
        if (mainButton.CheckPlayState() && Target.transform.GetComponent<Animation>().IsPlaying("wait"))
        {
            PlayControl(true);
        }
        else
        {
            PlayControl(false);
        }
    }
    #endregion

    #region Coloring : ================  Particle Play Control  ================
    void PlayControl(bool flag)
    {
        if (flag)
        {
            SetRenderControl(true);

            foreach (ParticleSystem particleSystem in particleSystems)
            {
                if (particleSystem != null && !particleSystem.isPlaying && isPlay == false)
                {
                    particleSystem.Play();
                }
            }
            isPlay = true;
        }
        else
        {
            SetRenderControl(false);
            foreach (ParticleSystem particleSystem in particleSystems)
            {
                if (particleSystem != null && !particleSystem.isStopped)
                {
                    particleSystem.Stop();
                    particleSystem.Clear();
                }
            }
            isPlay = false;
        }
    }
    #endregion

    #region Coloring : ================  Particle Play Render Control  ================
    void SetRenderControl(bool flag)
    {
        Renderer[] renderers = this.transform.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in renderers)
        {
            render.enabled = flag;
        }
    }
}
#endregion
