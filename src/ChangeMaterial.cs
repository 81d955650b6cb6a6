/*
 * Shows one content item's tagged renderers, colliders and animations, textured with an image
 * captured from the on-screen recognition area. Each frame, IsShowing decides whether this item is
 * selected. The first showing loads a PNG saved earlier, and a manual recognize click runs
 * ManualCaptureImage to capture and save a new one. Once an image is ready, the item is enabled,
 * its animations play and playState is raised for the character scripts. Hiding it, or the
 * recognition panel reappearing, turns it off and clears the shared bStart flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class ChangeMaterial : MonoBehaviour
{
    public Camera mainCam, rdCam;
	public GameObject obj_Content;  // 콘텐츠 오브젝트
    public GameObject panel_Recognition; // 마커인식 판넬


    public CheckStartContent checkStartContent; 
	public MainButton mainButton;
	public Help_HomeButton help_HomeButton;
    public RecognitionButton recognitionButton;

    public int contentID;
    /// <summary>
    /// Latched by IsShowing while a manual click selects this item; with no manual click active,
    /// this alone keeps the item showing.
    /// </summary>
    public bool bShowContent = false;
    /// <summary>
    /// Read by the character scripts; true from the first frame the texture shows until the item is
    /// hidden.
    /// </summary>
    public bool playState = false;

    public string SAVE_FILE_NAME;
    public string contentName;

    private Renderer[] renders;
    private Collider[] colliders;
    private Animation[] animations;

    private byte[] texByte;
    private Texture2D PlayTex;

    int saved = 0;
    int width, height;
    float posX, posY, captureWidth, captureHeight;
    /// <summary>
    /// Nothing in this class clears it, so the saved file is read at most once per component.
    /// </summary>
    bool initFlag = false;
    bool captureFlag = false;
    /// <summary>
    /// True while ManualCaptureImage runs; Update waits for it before using texByte.
    /// </summary>
    bool saving = false;
    bool TexFlag = false;




    void Start()
	{
        // The inspector value is a bare file name, joined here to the persistent data folder.
        SAVE_FILE_NAME = Application.persistentDataPath + "/" + SAVE_FILE_NAME;
        // Later loops touch only components whose tag equals contentName, so several items can
        // share obj_Content.
        renders = obj_Content.GetComponentsInChildren<Renderer>();
		colliders = obj_Content.GetComponentsInChildren<Collider>();
        animations = obj_Content.GetComponentsInChildren<Animation>();
    }

	void Update()
	{
		if (IsShowing())
		{
			if(IsShowing() && !initFlag)
			{
				foreach(Renderer render in renders)
				{
					if(render.tag.Equals(contentName))
						render.enabled = false;
				}

				foreach(Collider collider in colliders)
				{
					if(collider.tag.Equals(contentName))
						collider.enabled = false;
				}

				foreach(Animation animation in animations)
				{
					if(animation.tag.Equals(contentName))
					{
						animation.Stop();
					}
				}

				playState = false;
				// A file left by an earlier capture counts as captured, so the item can show
				// without a new recognize click.
				captureFlag = File.Exists(SAVE_FILE_NAME);

				if (captureFlag)
				{
					texByte = File.ReadAllBytes(SAVE_FILE_NAME);
					saved++;
				}

				initFlag = true;
            }
            else
            { 
				// Needs both buttons clicked and this item selected. The coroutine sets
				// captureFlag before its first yield, so it starts only once.
				if (IsShowing() && !captureFlag && recognitionButton.manualOnClick && recognitionButton.recognizeOnClick && contentID == recognitionButton.contentIndex)
				{
					StartCoroutine(ManualCaptureImage());
				}

				if (IsShowing() && captureFlag && !saving)
				{
					if (!TexFlag)
					{
						// LoadImage replaces the texture's size and pixels with the decoded PNG,
						// so the size passed here does not matter.
						PlayTex = new Texture2D(width, height, TextureFormat.RGB24, true);
                        PlayTex.LoadImage(texByte);
                                             




                        gameObject.transform.GetComponent<Renderer>().material.mainTexture = PlayTex;

                        TexFlag = true;
					}

					foreach (Renderer render in renders)
					{
						if (render.tag.Equals(contentName))
						{
							render.enabled = true;
						}
					}

					foreach (Collider collider in colliders)
					{
						if (collider.tag.Equals(contentName))
						{
							collider.enabled = true;
						}
					}


					// Runs once per showing. Clearing manualOnClick makes IsShowing fall back on
					// bShowContent, which stays true and keeps the item visible.
					if (playState == false)
					{
						foreach (Animation animation in animations)
						{
							if (animation.tag.Equals(contentName))
							{
								animation.Play();
							}
						}

                        if (recognitionButton.recognizeOnClick)
                        {
                            recognitionButton.manualOnClick = false;
                            recognitionButton.recognizeOnClick = false;
                            recognitionButton.btn_manual.GetComponent<Image>().sprite = recognitionButton.sprites_ManualButton[0];
                        }

                        playState = true;
					}

                    
                    if (playState == true)
                    {
                        
                        // Clearing bShowContent while manualOnClick is already false makes
                        // IsShowing return false, so later frames take the hidden branch. Clearing
                        // captureFlag makes the next frame destroy PlayTex, and a new capture is
                        // then needed.
                        if (panel_Recognition.activeSelf == true) // 자동인식 판넬이 켜져있으면
                        {
                            foreach (Renderer render in renders)
                            {
                                if (render.tag.Equals(contentName))
                                {
                                    render.enabled = false;
                                }
                            }

                            foreach (Collider collider in colliders)
                            {
                                if (collider.tag.Equals(contentName))
                                {
                                    collider.enabled = false;
                                }
                            }

                            foreach (Animation animation in animations)
                            {
                                if (animation.tag.Equals(contentName))
                                {
                                    animation.Stop();
                                }
                            }

                            checkStartContent.bStart[contentID - 1] = false;
                            playState = false;
                            captureFlag = false;
                            bShowContent = false;
                            mainButton.photo_Show = false;
                        }
                    }
                    
                }
                else if(TexFlag)
                {
                    // Reached while a capture is saving or no image is ready.
                    Destroy(PlayTex);
                    TexFlag = false;
                }

                // 객체 보여 줄 동안에 back 버튼을 누르거나 Home버튼을 중복 클릭을 했을때 객체를 감춘다
                if (playState == true && !IsShowing())
                {
                    foreach (Renderer render in renders)
                    {
                        if (render.tag.Equals(contentName))
                        {
                            render.enabled = false;
                        }
                    }

                    foreach (Collider collider in colliders)
                    {
                        if (collider.tag.Equals(contentName))
                        {
                            collider.enabled = false;
                        }
                    }

                    foreach (Animation animation in animations)
                    {
                        if (animation.tag.Equals(contentName))
                        {
                            animation.Stop();
                        }
                    }

                    checkStartContent.bStart[contentID - 1] = false;
                    playState = false;
                    captureFlag = false;
                    bShowContent = false;
                    mainButton.photo_Show = false;
                }
            }
        }
        else
        {
			// Runs every frame the item is not showing, keeping the tagged parts off and
			// bStart[contentID - 1] cleared. contentID must be at least 1.
			foreach (Renderer render in renders)
			{
				if (render.tag.Equals(contentName))
				{
					render.enabled = false;
				}
			}

			foreach (Collider collider in colliders)
			{
				if (collider.tag.Equals(contentName))
				{
					collider.enabled = false;
				}
			}

			foreach (Animation animation in animations)
			{
				if (animation.tag.Equals(contentName))
				{
					animation.Stop();
				}
			}

			checkStartContent.bStart[contentID - 1] = false;
			playState = false;
			captureFlag = false;
			bShowContent = false;
		}
	}

	/// <summary>
	/// Has a side effect: with a manual click active, it sets bShowContent to whether contentIndex
	/// equals contentID. Example: contentIndex 2 and contentID 3 give false and clear the latch.
	/// </summary>
	public bool IsShowing()
	{
		if (recognitionButton.manualOnClick)
        {
            if(contentID == recognitionButton.contentIndex)
            {
                bShowContent = true;
                return true;
            }
            else
            {
                bShowContent = false;
                return false;
            }
        }
		else
		{
			if (bShowContent)
				return true;
			else
				return false;
		}
	}

	/// <summary>
	/// 인식 영역의 화면을 캡쳐하여 이미지 파일로 저장함
	/// </summary>
	IEnumerator ManualCaptureImage()
	{
		captureFlag = true;
		saving = true;
        // Waits one second, then until the end of the frame, so that frame's rendering has
        // finished before pixels are read.
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForEndOfFrame();

        recognitionButton.panel_Recognition.SetActive(false);

        RenderTexture renderTex01 = new RenderTexture(Screen.width,Screen.height,24);
        mainCam.targetTexture = renderTex01;
        mainCam.Render();
        // ReadPixels samples the active RenderTexture, which holds the camera's image at screen
        // size.
        RenderTexture.active = renderTex01;



        // Screen y grows upward, so x comes from the left-top corner and y from the left-bottom
        // corner. Example: left-top (100, 500), left-bottom (100, 200) and right-top (400, 500)
        // give a 300 by 300 rect at (100, 200). The casts truncate fractions.
        posX = mainCam.WorldToScreenPoint(recognitionButton.Recognition_LeftTop.transform.position).x;
        posY = mainCam.WorldToScreenPoint(recognitionButton.Recognition_LeftBottom.transform.position).y;
        captureWidth = mainCam.WorldToScreenPoint(recognitionButton.Recognition_RightTop.transform.position).x - mainCam.WorldToScreenPoint(recognitionButton.Recognition_LeftTop.transform.position).x;
        captureHeight = mainCam.WorldToScreenPoint(recognitionButton.Recognition_LeftTop.transform.position).y - mainCam.WorldToScreenPoint(recognitionButton.Recognition_LeftBottom.transform.position).y;

        Texture2D captureTex = new Texture2D((int)captureWidth, (int)captureHeight, TextureFormat.RGB24, true);
        captureTex.ReadPixels(new Rect((int)posX, (int)posY, (int)captureWidth, (int)captureHeight), 0, 0, true);
                
        // Rendering goes back to the screen before the temporary texture is destroyed.
        RenderTexture.active = null;

        mainCam.targetTexture = null;

        Destroy(renderTex01);

        texByte = captureTex.EncodeToPNG();
                
        // A failed write is ignored: texByte still holds the PNG, so the image shows now, but
        // File.Exists finds nothing at a later start.
        try
        {
            File.WriteAllBytes(SAVE_FILE_NAME, texByte);
        }
        catch(System.Exception)
        {
            
        }       

        Destroy(captureTex);
        saved++;
		// Clearing saving lets the next Update build PlayTex from texByte and show the item.
		saving = false;
    }

}
