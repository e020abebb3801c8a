/*
 * Drags a Transform along its local y or x axis when a press starts on a given collider, then
 * eases it toward a clamped target. A public scroll method must be called every frame, because
 * each reads that frame's press and release events and Time.deltaTime. A missed release frame
 * leaves the drag running. Vertical and horizontal drags keep separate state, so BothScroll moves
 * both axes from one press.
 */
using UnityEngine;

public class ScrollActions {

    private Transform scrollClickArea;
    private Transform ScrollGO;
    private Camera cam;
    /// <summary>
    /// Overshoot allowed past the bounds while dragging; the constructor always replaces this
    /// default with ScrollPading.
    /// </summary>
    private float padVal = 0.2f;

    /// <summary>
    /// Local units per screen pixel: 2 × orthographicSize world units span Screen.height, divided
    /// by the parent's world y scale. Size 5, height 1000, scale 1 gives 0.01, so 100 pixels moves
    /// 1 unit; x uses it too.
    /// </summary>
    private float fector;

    /// <summary>
    /// Stays true until the first press anywhere, and while true ScrollY eases toward its target at
    /// rate 1 instead of 6.
    /// </summary>
    bool FirstAutoScrol = true;

    bool MouseClicked = false;
    float mouseStart = 0;
    float startGroupPos = 0;
    float wantedPos = 0;
    /// <summary>
    /// Target from the previous drag frame, used to measure the change that becomes the release
    /// fling.
    /// </summary>
    float PrivousWantedPos = 0;


    bool MouseClickedX = false;
    float mouseStartX = 0;
    float startGroupPosX = 0;
    float wantedPosX = 0;

    /// <summary>
    /// The scrolled Transform needs a parent, and the factor is fixed here. startingPos only sets
    /// the target, so the object eases toward it on later scroll calls.
    /// </summary>
    public ScrollActions(Transform ClickArea, Transform transformToScroll, Camera Cam, float startingPos,float ScrollPading = 0)
    {
        ScrollGO = transformToScroll;
        scrollClickArea = ClickArea;
        cam = Cam;
        padVal = ScrollPading;
        fector = cam.orthographicSize * 2 / Screen.height / transformToScroll.parent.lossyScale.y;

        wantedPos = startingPos;

    }

    /// <summary>
    /// Moves y at once and matches the target, so idle easing holds the object there.
    /// </summary>
    public void setStartingPos(float startingPos)
    {
        Vector3 Pos = ScrollGO.localPosition;

        wantedPos = startingPos;

        Pos.y = startingPos;

        ScrollGO.localPosition = Pos;
    }

    public void HorizontalScroll(float min, float max)
    {
        ScrollX(min, max);
    }

    public void VerticalScroll(float min, float max)
    {
        ScrollY(min, max);
    }

    public void VerticalAutoScroll(float min, float max)
    {
        ScrollYAuto(min, max);
    }

    public void BothScroll(Rect area)
    {
        ScrollX(area.xMin, area.xMax);
        ScrollY(area.yMin, area.yMax);
    }


    void ScrollY(float min, float max)
    {
        Transform ClickArea = scrollClickArea;
        Transform ObjectToScroll = ScrollGO;

        Vector3 localPos = ObjectToScroll.localPosition;
        float diffScroll = 0;
        float actualMouseY = 0;
        float camPos = 0;

        if (Input.GetMouseButtonDown(0))
        {
            FirstAutoScrol = false;

            if (isClicked(ClickArea))
            {

                MouseClicked = true;
                mouseStart = Input.mousePosition.y;
                startGroupPos = localPos.y;

            }
        }

        if (MouseClicked)
        {
            // Positive when the pointer moves down. From y 0, moving the pointer from 500 to 400
            // pixels gives 100, so the target becomes -1 and the content follows the pointer.
            float diffClicked = mouseStart - Input.mousePosition.y;

            actualMouseY = Input.mousePosition.y;

            wantedPos = startGroupPos - (diffClicked * fector);


            // The bounds may come in either order. While dragging the target may overshoot by
            // padVal: min 0, max 10, pad 0.5 allows -0.5 to 10.5.
            if(min < max)
            {
                wantedPos = Mathf.Clamp(wantedPos, min - padVal, max + padVal);
            }
            else
            {
                 wantedPos = Mathf.Clamp(wantedPos, max - padVal, min + padVal);
            }
            

            // Closes deltaTime × 25 of the gap, about 0.42 at 60 fps; Mathf.Lerp clamps t at 1, so
            // frames over 0.04 s snap.
            localPos.y = Mathf.Lerp(localPos.y, wantedPos, Time.deltaTime * 25);

            camPos = Input.mousePosition.y;
            diffScroll = wantedPos - PrivousWantedPos;

            PrivousWantedPos = wantedPos;

            // On release the target moves by 40 times the last frame's change, so a change of 0.05
            // adds 2 units; the idle clamp then caps it.
            if (Input.GetMouseButtonUp(0))
            {
                wantedPos = wantedPos + (diffScroll * 40);

                MouseClicked = false;
            }
        }
        else
        {
            // Clamps without padding, pulling any overshoot or fling back inside the bounds.
            if (min < max)
            {
                wantedPos = Mathf.Clamp(wantedPos, min, max);
            }
            else
            {
                wantedPos = Mathf.Clamp(wantedPos, max, min);
            }



            if (FirstAutoScrol)
            {
                localPos.y = Mathf.Lerp(localPos.y, wantedPos, Time.deltaTime * 1);
            }
            else
            {
                localPos.y = Mathf.Lerp(localPos.y, wantedPos, Time.deltaTime * 6);
            }



        }



        ObjectToScroll.localPosition = localPos;

    }



    /// <summary>
    /// Drags like ScrollY. When idle, the target creeps up 0.3 units per second after each clamp,
    /// so it settles at the larger bound; FirstAutoScrol doesn't slow it.
    /// </summary>
    void ScrollYAuto(float min, float max)
    {
        Transform ClickArea = scrollClickArea;
        Transform ObjectToScroll = ScrollGO;

        Vector3 localPos = ObjectToScroll.localPosition;
        float diffScroll = 0;
        float actualMouseY = 0;
        float camPos = 0;

        if (Input.GetMouseButtonDown(0))
        {
            FirstAutoScrol = false;

            if (isClicked(ClickArea))
            {

                MouseClicked = true;
                mouseStart = Input.mousePosition.y;
                startGroupPos = localPos.y;

            }
        }

        if (MouseClicked)
        {
            float diffClicked = mouseStart - Input.mousePosition.y;

            actualMouseY = Input.mousePosition.y;

            wantedPos = startGroupPos - (diffClicked * fector);


            if (min < max)
            {
                wantedPos = Mathf.Clamp(wantedPos, min - padVal, max + padVal);
            }
            else
            {
                wantedPos = Mathf.Clamp(wantedPos, max - padVal, min + padVal);
            }

            localPos.y = Mathf.Lerp(localPos.y, wantedPos, Time.deltaTime * 25);

            camPos = Input.mousePosition.y;
            diffScroll = wantedPos - PrivousWantedPos;

            PrivousWantedPos = wantedPos;

            if (Input.GetMouseButtonUp(0))
            {
                wantedPos = wantedPos + (diffScroll * 40);

                MouseClicked = false;
            }
        }
        else
        {
            if (min < max)
            {
                wantedPos = Mathf.Clamp(wantedPos, min, max);
            }
            else
            {
                wantedPos = Mathf.Clamp(wantedPos, max, min);
            }

            wantedPos += Time.deltaTime * .3f;



            localPos.y = Mathf.Lerp(localPos.y, wantedPos, Time.deltaTime * 6);






        }



        ObjectToScroll.localPosition = localPos;

    }


    /// <summary>
    /// Horizontal drag with its own state, no fling on release, and easing at rate 25 both while
    /// dragging and when idle.
    /// </summary>
    void ScrollX(float min, float max)
    {
        Transform ClickArea = scrollClickArea;
        Transform ObjectToScroll = ScrollGO;

        Vector3 localPos = ObjectToScroll.localPosition;
        if (Input.GetMouseButtonDown(0))
        {

            if (isClicked(ClickArea))
            {
                MouseClickedX = true;
                mouseStartX = Input.mousePosition.x;
                startGroupPosX = localPos.x;
            }
        }

        if (MouseClickedX)
        {
            float diffClicked = mouseStartX - Input.mousePosition.x;

            wantedPosX = startGroupPosX - (diffClicked * fector);

            if (min < max)
            {
                wantedPosX = Mathf.Clamp(wantedPosX, min - padVal, max + padVal);
            }
            else
            {
                wantedPosX = Mathf.Clamp(wantedPosX, max - padVal, min + padVal);
            }


            localPos.x = Mathf.Lerp(localPos.x, wantedPosX, Time.deltaTime * 25);
            if (Input.GetMouseButtonUp(0))
            {
                MouseClickedX = false;
            }
        }
        else
        {
            if (min < max)
            {
                wantedPosX = Mathf.Clamp(wantedPosX, min, max);
            }
            else
            {
                wantedPosX = Mathf.Clamp(wantedPosX, max, min);
            }

            localPos.x = Mathf.Lerp(localPos.x, wantedPosX, Time.deltaTime * 25);

        }



        ObjectToScroll.localPosition = localPos;

    }
    /// <summary>
    /// Casts a ray up to 100 units from the camera through the pointer. The result is true only if
    /// the nearest hit's transform is the click area; that transform is the attached Rigidbody's if
    /// there is one.
    /// </summary>
    private bool isClicked(Transform clickArea)
    {

        RaycastHit hit;
        if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 100))
        {
            if (hit.transform.GetInstanceID() == clickArea.GetInstanceID())
            {
                return true;
            }

            return false;
        }
        return false;
    }

}
