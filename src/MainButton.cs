/*
 * Runs the AR play screen: guide panels, the screenshot button and panel, and saving or sharing
 * the captured photo on Android. Update and OnGUI poll CheckPlayState, which scans the
 * ChangeMaterial list for one in play and copies its contentID and contentName into public fields
 * that TouchTextParticle reads. A capture starts in PhotoBtnOnClick, renders photoCamera into an
 * off-screen texture in CapturePhoto and keeps the PNG bytes in photoByte. The save and share
 * buttons write those bytes under PHOTO_PATH and broadcast a media scan, and closing the panel
 * destroys the textures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Coloring : Script
public class MainButton : MonoBehaviour
{
    public GameObject NotiPanel;//Coloring : Notication Panel
    
    /// <summary>
    /// Order matters: the first entry whose playState is true supplies contentId and contentName.
    /// </summary>
    public ChangeMaterial[] chMaterials;//Coloring : Main Materials List
    
    public Help_HomeButton help_HomeButton;
    public RecognitionButton recognitionButton;
    public TouchTextParticle touchTextParticle;

    public GameObject panel_MainGuide;//Coloring : GUI = Main Guide Panel

    public GameObject panel_TargetSelect;//Coloring : GUI = Content Select Panel
    
    public GameObject panel_TouchGuide;//Coloring : GUI = Touch Pop Panel

    public GameObject panel_Photo;//Coloring : GUI = Screen Shot Panel
    public GameObject panel_Toast;//Coloring : Screen Shot Panel - Toast

    public GameObject btn_Photo;//Coloring : Screen Shot Button

    public Image img_Photo;
    
    public AudioClip shutterSound;//Coloring : Shutter Sound

    public AudioClip clickSound;//Coloring : Click Sound

    public bool photo_Show = false;//Coloring : Screen Shot Panel On/Off
    /// <summary>
    /// Read by TouchTextParticle to ignore touches while the photo panel is open.
    /// </summary>
    public bool photo_Onclick = false;//Coloring : Is Screen Shot in Progress?

    public Camera photoCamera;
    
    private RenderTexture renderTex;
    private Texture2D photoTex;
    private byte[] photoByte;
    /// <summary>
    /// Both static paths point at the same folder; the first is used for file writes, the second as
    /// a file URI for Android intents.
    /// </summary>
    private static string PHOTO_PATH;//Unity DB로직 경로
    private static string PHOTO_FILE_PATH;//Android 미디어스캔 URL
    private string photoName;//Saving File.png

    public int contentId;//Saving Content ID For Screen Shot File Naming
    
    public string contentName;//Saving Content Name

    private bool photosave_Onclick;//Coloring : Screen Shot Saving Toast On/Off
    private float saveCnt;
    
    #region Coloring : ================  Default Script Flow  ================
    void Start()
    {    
        //Photo Save Path
        PHOTO_PATH = "/mnt/sdcard/DCIM/ColoringLoon/";
        PHOTO_FILE_PATH = "file:///sdcard/DCIM/ColoringLoon/";

        //Photo Save Check
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(PHOTO_PATH);
        // Creates the photo folder on first run, so the later WriteAllBytes calls have a directory
        // to write into.
        if (di.Exists == false)
        {
            di.Create();
        }

        //Sound
        this.transform.GetComponent<AudioSource>().loop = false;
        this.transform.GetComponent<AudioSource>().Stop();
    }

    void Update()
    {
        if (CheckPlayState())
        {
            panel_MainGuide.SetActive(false);

            // isPlay is set by TouchTextParticle.PlayControl, so the touch guide hides once a
            // touch effect starts.
            if (panel_TargetSelect.activeSelf == false
                && touchTextParticle.isPlay == false)
            {
                panel_TouchGuide.SetActive(true);
            }
            else
            {
                panel_TouchGuide.SetActive(false);
            }
        }
        else
        {
            // Outside play, the main guide hides while manual selection mode is on in
            // RecognitionButton.
            if (!recognitionButton.manualOnClick)
            {
                panel_MainGuide.SetActive(true);
            }
            else
            {
                panel_MainGuide.SetActive(false);
            }

            panel_TouchGuide.SetActive(false);
        }
    }

    public bool CheckPlayState()//Coloring : Is Any Renderer Active On?
    {
        for (int i = 0; i < chMaterials.Length; i++)
        {
            if (chMaterials[i].playState)
            {
                // Each check overwrites the current content's id and name, and TouchTextParticle
                // uses that name to load narration assets.
                contentId = chMaterials[i].contentID;
                contentName = chMaterials[i].contentName;

                return true;
            }
        }

        return false;
    }
    #endregion

    #region Coloring : ================  Button and PopUp UI in GUI  ================
    void OnGUI()
    {
        // While the help page is open, all photo UI is left as it is.
        if (this.help_HomeButton.help_onclick == false)
        {
            //Coloring : Screen Shot Button On/Off
            if (CheckPlayState())
            {
                btn_Photo.SetActive(true);
            }
            else
            {
                btn_Photo.SetActive(false);
            }

            //Coloring : Screen Shot Panel On/Off
            if (photo_Show == true)
            {
                panel_Photo.SetActive(true);

                //Coloring : Toast Show For Screen Shot Save or Share
                if (photosave_Onclick == true)
                {
                    // Shows the saved toast for about 3 s of deltaTime, added on each repaint, then
                    // hides it. saveCnt resets once the flag clears.
                    if (saveCnt <= 3f)
                    {
                        if (Event.current.type == EventType.Repaint)
                        {
                            saveCnt += Time.deltaTime;
                        }
                        panel_Toast.SetActive(true);
                    }
                    else
                    {
                        photosave_Onclick = false;
                        panel_Toast.SetActive(false);
                    }
                }
                else
                {
                    saveCnt = 0f;                
                }
            }
            else
            {
                panel_Photo.SetActive(false);
            }
        
        }
    }
    #endregion

    public void PhotoBtnOnClick()//Coloring : AR Screen - Shot Button On
    {
        this.transform.GetComponent<AudioSource>().clip = shutterSound;
        this.transform.GetComponent<AudioSource>().Play();

        // Hides the preview image and shows the capturing toast until CapturePhoto finishes; the
        // same toast panel later shows the saved message.
        img_Photo.transform.parent.gameObject.SetActive(false);
        panel_Toast.GetComponent<Image>().sprite = Resources.Load("Images/GUI/photocapture", typeof(Sprite)) as Sprite;

        panel_Toast.SetActive(true);

        StartCoroutine(CapturePhoto());
        // photo_Onclick blocks touch effects, and photo_Show makes OnGUI open the photo panel.
        photo_Onclick = true;
        photo_Show = true;
    }

    IEnumerator CapturePhoto()
    {
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForEndOfFrame();

        // Shots taken within the same second get the same name, so saving the second overwrites
        // the first file.
        photoName = "/" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
        
        renderTex = new RenderTexture(Screen.width, Screen.height, 24);
        photoCamera.cullingMask = -33;

        photoCamera.targetTexture = renderTex;
        photoCamera.Render();

        // ReadPixels copies from the active RenderTexture, so renderTex is made active first;
        // afterwards it and the camera's target are cleared so later frames render to the screen
        // again.
        RenderTexture.active = renderTex;
        photoTex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        photoTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);

        RenderTexture.active = null;
        photoCamera.targetTexture = null;
        photoCamera.cullingMask |= 1 << 5;//중요. ReadPixel 중 AR Texture가 변경되는 것을 방지함

        // Apply uploads the read pixels so the sprite below shows them.
        photoTex.Apply();

        Rect rect = new Rect(0, 0, photoTex.width, photoTex.height);
        Sprite.Create(photoTex, rect, new Vector2(0, 0), 1);
        img_Photo.sprite = Sprite.Create(photoTex, rect, new Vector2(0, 0), 0.01f);

        panel_Toast.SetActive(false);

        img_Photo.transform.parent.gameObject.SetActive(true);
        // Save and share use these bytes, so they hold the last capture until a new one replaces
        // them.
        photoByte = photoTex.EncodeToPNG();
    }

    public void PhotoCloseBtnOnClick()//Coloring : Screen Shot Panel ON/OFF
    {
        this.transform.GetComponent<AudioSource>().clip = clickSound;
        this.transform.GetComponent<AudioSource>().Play();

        // Frees the memory of this capture's textures; the next capture allocates new ones.
        Destroy(renderTex);//Coloring : 중요.
        Destroy(photoTex);//Coloring : 중요.

        photo_Onclick = false;
        photo_Show = false;
    }

    public void PhotoSaveBtnOnClick()//Coloring : Save Button On
    {
        this.transform.GetComponent<AudioSource>().clip = clickSound;
        this.transform.GetComponent<AudioSource>().Play();

        System.IO.File.WriteAllBytes(PHOTO_PATH + photoName + ".png", photoByte);

        // The scan broadcast lets the Android gallery list the new file.
        StartCoroutine(MediaScanner());

        panel_Toast.GetComponent<Image>().sprite = Resources.Load("Images/GUI/photosaved", typeof(Sprite)) as Sprite;

        // OnGUI then shows the saved toast and hides it after about 3 s.
        photosave_Onclick = true;
    }

    public void NotiPopUp_Off()
    {
        NotiPanel.SetActive(false);
    }

    public void PhotoShareBtnOnClick()//Coloring :  Share Button On
    {
        this.transform.GetComponent<AudioSource>().clip = clickSound;
        this.transform.GetComponent<AudioSource>().Play();

        // The share intent refers to the file by path, so the bytes are written first.
        System.IO.File.WriteAllBytes(PHOTO_PATH + photoName + ".png", photoByte);
        StartCoroutine(MediaScanner());

        PhotoShare();
    }

    IEnumerator MediaScanner()
    {
        AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass classUri = new AndroidJavaClass("android.net.Uri");
        // Builds an Intent with the scan action and a Uri parsed from the file URI path, then
        // sends it as a broadcast from the current Unity activity.
        AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent", new object[2] { "android.intent.action.MEDIA_SCANNER_SCAN_FILE", classUri.CallStatic<AndroidJavaObject>("parse", PHOTO_FILE_PATH + photoName + ".png") });
        objActivity.Call("sendBroadcast", objIntent);

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForEndOfFrame();
    }

    void PhotoShare()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // ACTION_SEND with EXTRA_STREAM set to the saved file's URI and a type of image/png asks
        // Android for an app to send the PNG to.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", PHOTO_FILE_PATH + photoName + ".png");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
}
