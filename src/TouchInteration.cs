/*
 * While the main content plays, one finger rotates this model and two fingers scale it; when it is
 * not playing, the starting rotation and scale are restored. The first playing frame shows a guide
 * panel, which ConfirmBtnOnClick hides with a sound. Each gesture also sets the static
 * TouchReject.mTouchInterection: true when a touch begins or ends, and false while fingers move.
 */
using UnityEngine;

public class TouchInteration : MonoBehaviour
{
    public MainButton mainButton;
    public GameObject panel_DragPinchGuide;

    /// <summary>
    /// Copied from the local rotation at Start and restored whenever play stops.
    /// </summary>
    private Quaternion mDefaultRotation;
    private Vector3 mDefaultScale;
    private Quaternion mBackRotation;

    /// <summary>
    /// Finger distance from the previous pinch frame; each move compares against it and then
    /// replaces it.
    /// </summary>
    private float mInitTouchDist = 0.0f;

    private float maxScale = 1.5f;
    private float minScale = 0.7f;
    /// <summary>
    /// Scale changes by this fixed step on each moved frame, whatever the distance the fingers
    /// moved. The limits are checked on x before stepping, so the scale can overshoot: for example
    /// 1.49 + 0.03 = 1.52.
    /// </summary>
    private float deltaScale = 0.03f;

    private int mRotationValue = 0;

    /// <summary>
    /// Limits the guide panel to the first playing frame; this class never sets the flag back.
    /// </summary>
    private bool isFirst = true;

    // Use this for initialization
    void Start()
    {
        mDefaultRotation = new Quaternion(transform.localRotation.x, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w);
        mDefaultScale = new Vector3( transform.localScale.x, transform.localScale.y, transform.localScale.z );

        transform.GetComponent<AudioSource>().loop = false;
        transform.GetComponent<AudioSource>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        if (mainButton.CheckPlayState())
        {
            if (isFirst)
            {
                panel_DragPinchGuide.SetActive(true);
                isFirst = false;
            }

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    TouchReject.mTouchInterection = true;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if(mRotationValue != 0)
                    {
                        SetDefaultRotate();
                    }

                    // A horizontal drag turns the model around the world up axis, and a vertical
                    // drag tilts it around its own x axis. The factors 0.7 and 0.8 turn pixels of
                    // movement into degrees.
                    transform.Rotate(new Vector3(0f, -Input.GetTouch(0).deltaPosition.x, 0f) * 0.7f, Space.World);
                    transform.Rotate(new Vector3(Input.GetTouch(0).deltaPosition.y, 0f, 0f) * 0.8f);
                    TouchReject.mTouchInterection = false;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    TouchReject.mTouchInterection = true;
                }
            }
            else if (Input.touchCount > 1)
            {
                // A new finger in either slot resets the reference distance, so the next move is
                // measured from there.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    TouchReject.mTouchInterection = true;
                    mInitTouchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    float newDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                    // An unchanged distance falls into the shrink branch.
                    if(newDist > mInitTouchDist)
                    {
                        if(transform.localScale.x < maxScale)
                        {
                            transform.localScale += new Vector3(deltaScale, deltaScale, deltaScale);
                        }
                    }
                    else
                    {
                        if(transform.localScale.x > minScale)
                        {
                            transform.localScale -= new Vector3(deltaScale, deltaScale, deltaScale);
                        }
                    }
                    TouchReject.mTouchInterection = false;

                    mInitTouchDist = newDist;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
                {
                    TouchReject.mTouchInterection = true;
                    mInitTouchDist = 0.0f;
                }
            }
        }
        else
        {
            // Restores both on every non-playing frame, so any rotation or scaling is lost once
            // play stops.
            SetDefaultRotate();
            SetDefaultScale();
        }
    }

    void SetDefaultRotate()
    {
        transform.localRotation = mDefaultRotation;
    }

    void SetDefaultScale()
    {
        transform.localScale = mDefaultScale;
    }

    /// <summary>
    /// Button handler that plays this object's sound and hides the guide.
    /// </summary>
    public void ConfirmBtnOnClick()
    {
        transform.GetComponent<AudioSource>().Play();
        panel_DragPinchGuide.SetActive(false);
    }
}
