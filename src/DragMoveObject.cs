/*
 * Lets the user drag an object with the mouse, optionally kept inside a box given in local
 * coordinates. OnMouseDown stores the object's screen depth and the offset from the cursor's world
 * point to the object. OnMouseDrag moves the object to the cursor's world point plus that offset,
 * and OnMouseUp clears both. The mouse callbacks need a collider on the object, and all
 * conversions use Camera.main. With limit_on, each axis follows the cursor only while inside its
 * range, and OverReset then clamps the local position back.
 */
using UnityEngine;

public class DragMoveObject : MonoBehaviour
{
    //オブジェクトをマウス処理可にする

    public bool limit_on;
    public Vector3 limit_min;
    public Vector3 limit_max;
    /// <summary>
    /// When true, drags are ignored, but a press still records the offset.
    /// </summary>
    public bool pause_flg { get; set; }

    private Vector3 screen_point;
    private Vector3 offset;

    private void OnMouseDown()
    {
        var point = Input.mousePosition;
        screen_point = Camera.main.WorldToScreenPoint(transform.position);
        var currentScreenPoint = new Vector3(point.x , point.y , screen_point.z);
        var currentPosition = Camera.main.ScreenToWorldPoint(currentScreenPoint);
        // Keeping this offset holds the clicked point under the cursor, instead of the object's
        // pivot jumping to it.
        offset = transform.position - currentPosition;
    }

    private void OnMouseUp()
    {
        screen_point = new Vector3(0,0,0);
        offset =  new Vector3(0,0,0);
    }

    private void OnMouseDrag()
    {
        if(pause_flg) {return;}
        var point = Input.mousePosition;
        // Reusing the depth stored at press keeps the object at the same camera depth while the
        // cursor moves in screen space.
        var curScreenPoint = new Vector3(point.x, point.y, screen_point.z);
        var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        
        if (limit_on)
        {
            // Limits are tested on localPosition, but the new value is written to world position.
            // The 0.01 margin lets an axis on or just past a limit keep moving, while one more
            // than 0.01 outside stays put. Example with no parent and limit_max.x 5: at x 5.005
            // the cursor may move it to 7, and OverReset brings it back to 5.
            if (transform.localPosition.x <= limit_max.x + 0.01f)
            {
                if (transform.localPosition.x >= limit_min.x - 0.01f)
                {
                    transform.position = new Vector3(curPosition.x, transform.position.y, transform.position.z);
                }
            }
            if (transform.localPosition.y <= limit_max.y + 0.01f)
            {
                if (transform.localPosition.y >= limit_min.y - 0.01f)
                {
                    transform.position = new Vector3(transform.position.x, curPosition.y, transform.position.z);
                }
            }
            if (transform.localPosition.z <= limit_max.z + 0.01f)
            {
                if (transform.localPosition.z >= limit_min.z - 0.01f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, curPosition.z);
                }
            }
            // Runs after all three axes are set, so any axis the cursor pushed past its limit ends
            // the frame clamped.
            OverReset();
        }else{
            transform.position = curPosition;
        }

        
    }

    /// <summary>
    /// リミット超えた際に値を戻す
    /// </summary>
    private void OverReset()
    {
        // Max is checked before min on each axis, so if a min exceeds its max, the value always
        // ends at the min.
        if (transform.localPosition.x > limit_max.x)
        {
            transform.localPosition = new Vector3(limit_max.x, transform.localPosition.y, transform.localPosition.z);
        }
        if (transform.localPosition.x < limit_min.x)
        {
            transform.localPosition = new Vector3(limit_min.x, transform.localPosition.y, transform.localPosition.z);
        }
        if (transform.localPosition.y > limit_max.y)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, limit_max.y, transform.localPosition.z);
        }
        if (transform.localPosition.y < limit_min.y)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, limit_min.y, transform.localPosition.z);
        }
        if(transform.localPosition.z > limit_max.z)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, limit_max.z);
        }
        if(transform.localPosition.z < limit_min.z)
        {
            transform.localPosition = new Vector3(transform.localPosition.x ,transform.localPosition.y, limit_min.z);
        }
    }
}
