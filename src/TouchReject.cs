/*
 * Holds static touch state shared by all instances: a gesture flag written by other scripts, and a
 * list of screen rectangles checked by TouchRejectCheckFromTouchPosition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TouchReject : MonoBehaviour
{
    public static bool mTouchInterection = true;

    private static System.Collections.ArrayList mNoneTouchArear;

    /// <summary>
    /// The shared list is created only once, so every instance sees the same list.
    /// </summary>
    public TouchReject()
    {
        if(mNoneTouchArear == null)
        {
            mNoneTouchArear = new System.Collections.ArrayList();
        }
    }

	// Use this for initialization
	void Start ()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public System.Collections.ArrayList noneTouchRects
    {
        get { return mNoneTouchArear; }
    }

    public bool touchInterection
    {
        get { return mTouchInterection; }
    }

    /// <summary>
    /// Returns true if the point lies strictly inside any listed rectangle, so a point on an edge
    /// counts as outside. Each element must be a Rect, or the foreach cast throws.
    /// </summary>
    public bool TouchRejectCheckFromTouchPosition(Vector2 vector)
    {
        bool result = false;

        float posX = vector.x;
        float posY = vector.y;

        foreach (Rect rect in mNoneTouchArear)
        {
            float minX = rect.x;
            float maxX = rect.x + rect.width;
            float minY = rect.y;
            float maxY = rect.y + rect.height;

            if(posX > minX && posX < maxX && posY > minY && posY < maxY)
            {
                result = true;
            }
        }

        return result;
    }
}
