using System.Collections.Generic;//Coloring : Use List
using UnityEngine;

//Coloring : Script
public class RecognitionButton : MonoBehaviour
{
    /// <summary>
    /// Drives manual content selection: a manual toggle, a target list, then a recognition guide
    /// for the chosen content.
    /// </summary>
    public GameObject ContentLists;
    
    //Coloring : GUI
    public GameObject btn_manual;
    public GameObject panel_TargetSelect, panel_Recognition, panel_RecognitionGuide, btn_recognize;
    public GameObject Recognition_LeftTop, Recognition_RightTop, Recognition_LeftBottom, Recognition_RightBottom;

    //Coloring : Picture Resource
    public Sprite[] sprites_ManualButton;
    public Sprite[] sprites_RecoGuide;

    //Coloring : Recognition Onclick On/Off
    public bool manualOnClick;
    public bool recognizeOnClick;

    /// <summary>
    /// contentIndex is 1-based; see the sprite lookup in TargetSelectOnClick.
    /// </summary>
    public int contentIndex;//Coloring : Coloring Content Number

    #region Coloring : ================  Default Script Flow  ================
    void Start()
    {
        this.transform.GetComponent<AudioSource>().loop = false;
        this.transform.GetComponent<AudioSource>().Stop();
    }

    void Update()
    {
        // Checked every frame: with manual off, the recognize button and recognition panel stay
        // hidden.
        if (manualOnClick)
        {
            btn_recognize.SetActive(true);
        }
        else
        {
            // Manual Button is not clicked
            btn_recognize.SetActive(false);
            panel_Recognition.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Toggles manual mode. sprites_ManualButton[0] is the off image and [1] is the on image.
    /// Turning manual off also clears recognizeOnClick.
    /// </summary>
    public void ManualOnClick()//Coloring : Manual Button On
    {
        this.transform.GetComponent<AudioSource>().Play();

        if (manualOnClick)
        {
            manualOnClick = false;
            recognizeOnClick = false;
            btn_manual.GetComponent<UnityEngine.UI.Image>().sprite = sprites_ManualButton[0];//Coloring : Button Image OFF State
            panel_TargetSelect.SetActive(false);//Coloring : Panel Off
            ContentLists.SetActive(false);
        }
        else
        {
            manualOnClick = true;
            btn_manual.GetComponent<UnityEngine.UI.Image>().sprite = sprites_ManualButton[1];//Coloring : Button Image ON State
            panel_TargetSelect.SetActive(true);//Coloring : Panel On
            ContentLists.SetActive(true);
        }
    }

    public void TargetSelectOnClick(int index)//Coloring : Select Content ID
    {
        this.transform.GetComponent<AudioSource>().Play();

        contentIndex = index;
        panel_TargetSelect.SetActive(false);
        panel_Recognition.SetActive(true);

        // Index 1 uses sprites_RecoGuide[0]; index 0 would throw IndexOutOfRangeException.
        panel_RecognitionGuide.GetComponent<UnityEngine.UI.Image>().sprite = sprites_RecoGuide[contentIndex - 1];

        ContentLists.SetActive(false);
    }

    public void RecognizeOnClick()//Coloring : Recognition Button
    {
        this.transform.GetComponent<AudioSource>().Play();

        // Only ever sets true here; ManualOnClick clears it.
        if (recognizeOnClick == false)
        {
            recognizeOnClick = true;
        }
    }
}
