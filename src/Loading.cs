/*
 * Shows a tutorial slideshow, a looping loading animation and a percentage while the Main scene
 * loads asynchronously. Start launches StartLoad, which starts the load once and yields each frame
 * until it finishes. OnGUI drives the visuals from a time counter and, after the load is done,
 * counts its own calls up to DELAY before it stops updating them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Coloring : Script
public class Loading : MonoBehaviour
{
    public GameObject panel_Tutorial;//Coloring : Tutorial Image Panel
    public GameObject panel_Loading;//Coloring : Loading Animation Panel
    public Text txt_Progress;//Coloring : Loading Percent Text

    public Sprite[] sprs_Tutorial;
    public Sprite[] sprs_Loading;

    private bool isLoadScene = false;

    public AsyncOperation async;

    /// <summary>
    /// Counts OnGUI calls after the load finishes, capped at DELAY (60); the images and text stop
    /// updating once it reaches 60.
    /// </summary>
    public int complete;
    private int percent;

    private int imgTutorialIndex;
    private int imgLoadingIndex;

    private float cnt;
    private int DELAY = 60;

    /// <summary>
    /// Time thresholds in seconds on cnt: each image change pushes its threshold forward by the
    /// repeat interval, so loading frames change at 0.1, 0.25, 0.40 s and so on.
    /// </summary>
    private float startTutorial = 0.1f;
    private float repeatTutorial = 3f;

    private float startLoading = 0.1f;
    private float repeatLoading = 0.15f;

    #region Coloring : ================  Default Script Flow  ================
    void Awake()
    {

    }

    void Start()
    {
        StartCoroutine("StartLoad", "Main");
    }

    void Update()
    {

    }
    #endregion

    #region Coloring : ================  Scene Load  ================
    IEnumerator StartLoad(string scene)
    {
        // The flag keeps a second StartLoad from starting another load.
        if (isLoadScene == false)
        {
            isLoadScene = true;

            async = Application.LoadLevelAsync(scene);

            while (!async.isDone)
            {
                yield return true;
            }
        }
    }
    #endregion

    #region Coloring : ================  Loading Images and Progress  ================
    void OnGUI()
    {
        if (async.isDone)
        {
            complete++;

            if (complete > DELAY)
            {
                complete = DELAY;
            }
        }

        if (complete < DELAY)
        {
            GUI.depth = -10;

            if (isLoadScene)
            {
                // Counts time on the repaint alone, as OnGUI also runs for layout and input events.
                if (Event.current.type == EventType.Repaint)
                {
                    cnt += Time.deltaTime;
                }

                // Shows tutorial sprites 0 and 1, 3 s apart; when the index passes 1 it is reset
                // to 0 on a later call without showing a sprite, so the cycle repeats from the
                // next threshold.
                if (cnt > startTutorial && imgTutorialIndex <= 1)
                {
                    panel_Tutorial.GetComponent<Image>().sprite = sprs_Tutorial[imgTutorialIndex];
                    imgTutorialIndex++;
                    startTutorial += repeatTutorial;
                }
                else if (imgTutorialIndex > 1)
                {
                    imgTutorialIndex = 0;
                }

                if (cnt > startLoading && imgLoadingIndex <= 8)
                {
                    panel_Loading.GetComponent<Image>().sprite = sprs_Loading[imgLoadingIndex];
                    imgLoadingIndex++;
                    startLoading += repeatLoading;
                }
                else if (imgLoadingIndex > 8)
                {
                    imgLoadingIndex = 0;
                }

                // Adds 10 to the load progress: a progress of 0.5 shows 60%.
                percent = (int)(async.progress * 100f) + 10;
                txt_Progress.GetComponent<Text>().text = percent.ToString() + "%";
            }
        }
    }
    #endregion
}
