using UnityEngine;

/// <summary>
/// Reads the pointer (Unity turns a touch into the mouse pointer too). A drag that ends past the dead
/// zone sets the flag of its direction, the longer axis winning, for that one frame.
/// </summary>
public class Swipe : MonoBehaviour
{
    public float deadZone = 100f;

    private bool swipeLeft, swipeRight, swipeUp, swipeDown;
    private bool dragging;
    private Vector3 startTouch;

    public bool SwipeLeft { get { return swipeLeft; } }
    public bool SwipeRight { get { return swipeRight; } }
    public bool SwipeUp { get { return swipeUp; } }
    public bool SwipeDown { get { return swipeDown; } }

    void Update()
    {
        swipeLeft = swipeRight = swipeUp = swipeDown = false;

        if (Input.GetMouseButtonDown(0))
        {
            dragging = true;
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0) && dragging)
        {
            dragging = false;
            float x = Input.mousePosition.x - startTouch.x;
            float y = Input.mousePosition.y - startTouch.y;
            if (x * x + y * y < deadZone * deadZone)
            {
                return;
            }
            if (System.Math.Abs(x) > System.Math.Abs(y))
            {
                swipeLeft = x < 0;
                swipeRight = x > 0;
            }
            else
            {
                swipeDown = y < 0;
                swipeUp = y > 0;
            }
        }
    }
}
