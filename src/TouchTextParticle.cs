/*
 * Plays a touch effect while content is in play. A single touch in the middle band of the screen
 * moves this object under the finger, loads narration textures and clips for the current content,
 * and restarts the particle systems and both AudioSources. Assets are loaded from Resources
 * folders named after MainButton.contentName on the first accepted touch and dropped when play
 * ends, so the next content loads its own set. textureIndex steps through the textures one touch
 * at a time and wraps to 0, and isPlay tells MainButton to hide the touch guide.
 */
using System.Collections.Generic;
using UnityEngine;

//Coloring : Script
public class TouchTextParticle : MonoBehaviour
{
    public MainButton mainButton;
    public Help_HomeButton help_HomeButton;

    public GameObject panel_DragPinchGuide;
    public GameObject panel_TargetSelect;

    public ParticleSystem[] particleSystems;//Coloring : Particle Objects = Rain Particle, Spark Particle

    public Material particleMaterial;
    public Object[] particleTextures;//Coloring : Texture List

    public Object[] audioClips;//Coloring : AudioClip List

    /// <summary>
    /// Set by PlayControl; true from the first effect until the play state ends.
    /// </summary>
    public bool isPlay = false;

    private Vector2 TouchPosition;
    private Vector3 Point;
    /// <summary>
    /// Index used by the next PlayControl call; advanced after each touch.
    /// </summary>
    int textureIndex = 0;

    #region Coloring : ================  Default Script Flow  ================
    void Start()
    {
        // Hides all child renderers and stops any particle system already running, so nothing
        // shows until the first touch.
        SetRenderControl(false);

        foreach (ParticleSystem particleSystem in particleSystems)
        {
            if (particleSystem != null && !particleSystem.isStopped)
            {
                particleSystem.Stop();
                particleSystem.Clear();
            }
        }

        this.transform.GetComponent<AudioSource>().loop = false;
        this.transform.GetComponent<AudioSource>().Stop();

        // The parent's AudioSource is played and stopped together with this object's own source.
        this.transform.parent.GetComponent<AudioSource>().loop = false;
        this.transform.parent.GetComponent<AudioSource>().Stop();
    }

    void Update()
    {
        if (mainButton.CheckPlayState() && Input.touchCount == 1)
        {
            // The touch must start this frame and lie inside the CheckTouchReject band, and no
            // drag guide, target select, photo or help panel may be open.
            if (Input.GetTouch(0).phase == TouchPhase.Began && CheckTouchReject(Input.GetTouch(0)) && !panel_DragPinchGuide.activeSelf
                && !panel_TargetSelect.activeSelf && !mainButton.photo_Onclick
                && !help_HomeButton.help_onclick)
            {
                if (Input.touchCount == 1)
                {
                    TouchPosition = Input.GetTouch(0).position;
                }
                // When a mouse button press registers in the same frame, its position replaces the
                // touch position.
                if (Input.GetMouseButtonDown(0))
                {
                    TouchPosition = Input.mousePosition;
                }

                // Converts the screen point to a world point 5 units from the main camera, where
                // the effect is placed.
                Point = Camera.main.ScreenToWorldPoint(new Vector3(TouchPosition.x, TouchPosition.y, 5.0f));
                this.transform.position = Point;

                // Null means the assets are not loaded for the current content; the else branch
                // below clears both arrays when play ends.
                if (particleTextures == null)
                {
                    particleTextures = Resources.LoadAll("images/Narration/" + mainButton.contentName, typeof(Texture2D));
                }
                if (audioClips == null)
                {
                    audioClips = Resources.LoadAll("sound/Narration/" + mainButton.contentName, typeof(AudioClip));
                }

                PlayControl(true);

                // Wraps after the last texture: with 3 textures the index goes 0, 1, 2, 0; with
                // none it stays 0.
                if (textureIndex < particleTextures.Length - 1)
                {
                    textureIndex++;
                }
                else
                {
                    textureIndex = 0;
                }
            }
        }
        else if (!mainButton.CheckPlayState())
        {
            particleTextures = null;
            audioClips = null;

            PlayControl(false);
            textureIndex = 0;
        }
    }
    #endregion

    #region Coloring : ================  If Stage End and Home Button Touch Reject  ================
    bool CheckTouchReject(Touch touchInput)
    {
        bool fRet = false;
        float fWidth = Screen.width;
        float fHeight = Screen.height;
        // Accepts only touches strictly between 10% and 90% of screen height: on a 1000 px screen,
        // y values of 100 and 900 are refused and 101 is accepted.
        float fHeight_Bottom = fHeight * 0.1f;
        float fHeight_Top = fHeight * 0.9f;
        if (touchInput.position.y > fHeight_Bottom)
        {
            if (touchInput.position.y < fHeight_Top)
            {
                fRet = true;
            }
            else
            {
                fRet = false;
            }
        }
        else
        {
            fRet = false;
        }
        return fRet;
    }
    #endregion

    #region Coloring : ================  Particle Play Control  ================
    void PlayControl(bool flag)
    {
        if (flag)
        {
            SetRenderControl(true);

            // An empty folder keeps the current texture or clip; fewer clips than textures take
            // turns by their own count.
            if (particleTextures != null && audioClips != null)
            {
                if (particleTextures.Length > 0)
                {
                    particleMaterial.mainTexture = particleTextures[textureIndex] as Texture2D  ;
                }
                if (audioClips.Length > 0)
                {
                    this.transform.GetComponent<AudioSource>().clip = (AudioClip)audioClips[textureIndex % audioClips.Length];
                }
            }

            foreach (ParticleSystem particleSystem in particleSystems)
            {
                // A stopped system starts with both sources; one already playing is stopped,
                // cleared and restarted with them, so each touch begins a fresh burst and
                // narration with the clip chosen above.
                if (particleSystem != null && !particleSystem.isPlaying)
                {
                    particleSystem.Play();

                    if (!this.transform.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.GetComponent<AudioSource>().Play();
                    }

                    if (!this.transform.parent.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.parent.GetComponent<AudioSource>().Play();
                    }
                }
                else if (particleSystem != null && particleSystem.isPlaying)
                {
                    particleSystem.Stop();
                    particleSystem.Clear();

                    if (this.transform.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.GetComponent<AudioSource>().Stop();
                    }

                    if (this.transform.parent.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.parent.GetComponent<AudioSource>().Stop();
                    }


                    particleSystem.Play();

                    if (!this.transform.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.GetComponent<AudioSource>().Play();
                    }

                    if (!this.transform.parent.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.parent.GetComponent<AudioSource>().Play();
                    }
                }

                
            }
            isPlay = true;
        }
        else
        {
            SetRenderControl(false);
            // Stops only systems not already stopped, and stops the sounds inside that check, so a
            // call with nothing running changes no audio.
            foreach (ParticleSystem particleSystem in particleSystems)
            {
                if (particleSystem != null && !particleSystem.isStopped)
                {
                    particleSystem.Stop();
                    particleSystem.Clear();

                    if (this.transform.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.GetComponent<AudioSource>().Stop();
                    }

                    if (this.transform.parent.GetComponent<AudioSource>().isPlaying)
                    {
                        this.transform.parent.GetComponent<AudioSource>().Stop();
                    }
                }
            }
            isPlay = false;
        }
    }
    #endregion

    #region Coloring : ================  Particle Play Render Control  ================
    void SetRenderControl(bool flag)
    {
        // Covers renderers on this object and its active children.
        Renderer[] renderers = this.transform.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in renderers)
        {
            render.enabled = flag;
        }
    }
    #endregion
}
