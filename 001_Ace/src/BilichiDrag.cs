/*
 * Lets the player drag NGUI widgets across the screen: either a left or right handle, which moves
 * only horizontally, or the piece between them, which moves freely and carries both handles along.
 * UICamera calls OnPress(true) first, which saves the hit point and builds the drag plane that
 * every later OnDrag call needs. OnDrag moves the widget, keeps it fully on screen, re-centres and
 * resizes the shared bilichiObj, and moves the magnifier beside the pointer. OnPress(false) clears
 * the shared drag state and, for handles, reports the last recorded point to CSencesController.
 */
using UnityEngine;

public class BilichiDrag : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// Built on each press so that later OnDrag rays are intersected with it; it is default until
    /// the first press.
    /// </summary>
    Plane referencePlane;
    bool isPressed = false;
    /// <summary>
    /// Scale the drag events by this amount. Useful if you want the item to move faster or slower than it normally would.
    /// </summary>

    public Vector3 scale = Vector3.one;
    /// <summary>
    /// World-space point where the pointer last met referencePlane; each OnDrag measures its
    /// movement from here.
    /// </summary>
    Vector3 mLastPos = Vector3.zero;
    /// <summary>
    /// Last handle position in the units used by ShareMethods.iOSDefScreenWidth/Height, with y
    /// counted from the top of the screen; it keeps its old value if a press ends without a drag.
    /// </summary>
    Vector2 n_pos;
    void OnPress(bool pressed)
    {
        isPressed = pressed;
        if (pressed)
        {
            // Remember the hit position
            mLastPos = UICamera.lastHit.point;

            // Create the plane to drag along
            Transform trans = UICamera.currentCamera.transform;
            // Plane through the hit point with the camera's back vector as its normal, so it faces
            // the UI camera and drag motion stays in the screen plane.
            referencePlane = new Plane(trans.rotation * Vector3.back, mLastPos);

            // Overwrites any target set in the Inspector, so the object that was pressed is always
            // the one that moves.
            target = this.transform;

            //落点1或落点2时位置初始化
            if (name.Contains("LeftDragPoint"))
            {
                // Handles are shown at 50x50 while held and shrunk back to 0x0 when released.
                GetComponent<UISprite>().GetComponent<UIWidget>().width = 50;
                GetComponent<UISprite>().GetComponent<UIWidget>().height = 50;
                DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
                DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = transform.parent;
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 40, -200);
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1, 1, 1);

                // Puts the magnifyCamera's viewport around the magnifier's screen point: 124
                // scaled units wide, starting 63 units left of it and 20 below, with units scaled
                // by screen size and houseAnchor's x scale. For example, a screen-to-default ratio
                // of 2 with anchor scale 1 gives a 248-pixel width starting 126 pixels left.
                Vector3 magnifierScreenPoint = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.magnifierObj.transform.position);
                float cameraAnchorScale = GlobalObject.houseAnchor.transform.localScale.x;
                float cameraRectX = magnifierScreenPoint.x - 63 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectY = magnifierScreenPoint.y - 20 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectWidth = 124 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectHeight = 124 * Screen.height / ShareMethods.iOSDefScreenHeight * cameraAnchorScale;
                DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(cameraRectX, cameraRectY, cameraRectWidth, cameraRectHeight);
            }
            else if (name.Contains("RightDragPoint"))
            {
                GetComponent<UISprite>().GetComponent<UIWidget>().width = 50;
                GetComponent<UISprite>().GetComponent<UIWidget>().height = 50;
                DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
                DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = transform.parent;
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 40, -200);
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1, 1, 1);

                Vector3 magnifierScreenPoint = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.magnifierObj.transform.position);
                float cameraAnchorScale = GlobalObject.houseAnchor.transform.localScale.x;
                float cameraRectX = magnifierScreenPoint.x - 63 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectY = magnifierScreenPoint.y - 20 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectWidth = 124 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectHeight = 124 * Screen.height / ShareMethods.iOSDefScreenHeight * cameraAnchorScale;
                DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(cameraRectX, cameraRectY, cameraRectWidth, cameraRectHeight);
            }
            // DrawRoomScript reads this flag; it stays true until release.
            DrawRoomScript.drawRoomScript.isLinmoDrag = true;
        }
        else
        {
            // Moves the reference line away to a fixed local position that is far from the origin.
            GlobalObject.Linmo_ReferenceLine.transform.localPosition = new Vector3(10000, 10000, -10);
            DrawRoomScript.drawRoomScript.isLinmoDrag = false;
            DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
            // Release is the only path that checks for a UISprite; the press code assumes that
            // handles have one.
            if (GetComponent<UISprite>() != null)
            {
                GetComponent<UISprite>().GetComponent<UIWidget>().width = 0;
                GetComponent<UISprite>().GetComponent<UIWidget>().height = 0;
            }
            if (name.Contains("LeftDragPoint") || name.Contains("RightDragPoint"))
            {
                // Sends n_pos as "x_y", for example "300_568", built from the last OnDrag.
                CSencesController.Instance.fnDrawFacsimileComplete(n_pos.x + "_" + n_pos.y);
            }
        }
    }

    /// <summary>
    /// Moves target by the pointer's movement on referencePlane since the previous call, and relies
    /// on OnPress(true) having run first.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
        float dist = 0f;
        // If the ray misses the plane, nothing moves this frame.
        if (referencePlane.Raycast(ray, out dist))
        {
            Vector3 currentPos = ray.GetPoint(dist);
            Vector3 offset = currentPos - mLastPos;
            mLastPos = currentPos;
            // Applies scale per axis in target's local space: the world offset is turned into
            // local axes, scaled, and turned back.
            if (offset.x != 0f || offset.y != 0f)
            {
                offset = target.InverseTransformDirection(offset);
                offset.Scale(scale);
                offset = target.TransformDirection(offset);
            }
            Vector3 vT = target.position;
            vT += offset;
            Camera cameraTemp = UICamera.currentCamera;
            // The widget's bounds are turned into a screen-pixel width and height so that the
            // centre can be clamped to at least half of each from every edge. A 100-pixel-wide
            // widget on a 1024-pixel screen gives x in [50, 974].
            Bounds b1 = NGUIMath.CalculateAbsoluteWidgetBounds(target);
            Vector3 pt3 = new Vector3(target.position.x - b1.size.x / 2, target.position.y - b1.size.y / 2, 0.0f);
            Vector3 cal3 = cameraTemp.WorldToScreenPoint(pt3);
            Vector3 pt4 = new Vector3(target.position.x + b1.size.x / 2, target.position.y + b1.size.y / 2, 0.0f);
            Vector3 pt5 = cameraTemp.WorldToScreenPoint(pt4);
            float width = pt5.x - cal3.x;
            float height = pt5.y - cal3.y;
            Vector3 pt6 = new Vector3(width / 2, height / 2, 0.0f);
            Vector3 pt7 = new Vector3(Screen.width - width / 2, Screen.height - height / 2, 0.0f);
            Vector3 v1 = cameraTemp.WorldToScreenPoint(vT);
            v1.x = Mathf.Clamp(v1.x, pt6.x, pt7.x);
            v1.y = Mathf.Clamp(v1.y, pt6.y, pt7.y);
            Vector3 vT2 = cameraTemp.ScreenToWorldPoint(v1);
            // Local position taken before moving, so that the body branch can measure its own
            // shift.
            Vector3 lastPoint = transform.localPosition;
            if (name.Contains("LeftDragPoint"))
            {
                // Handles keep their y and z; only the clamped x is used.
                target.position = new Vector3(vT2.x, target.position.y, target.position.z);

                // bilichiObj sits at the midpoint of the two handles and is stretched to the
                // distance between them, so its image width follows the handle spacing.
                GlobalObject.bilichiObj.transform.localPosition = (transform.localPosition + GlobalObject.rightDragPointObj.transform.localPosition) / 2;

                float bilichiWidth = Vector3.Distance(transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition);
                DrawRoomScript.drawRoomScript.SetBilichiImageUV(GlobalObject.bilichiObj, bilichiWidth, GlobalObject.bilichiTexture.height);

                //坐标点记录
                float n_posX = v1.x / (Screen.width / ShareMethods.iOSDefScreenWidth);
                // Converts clamped screen pixels to default-screen units and flips y to count from
                // the top. With a ratio of 2 and a 1536-pixel height, v1.y = 400 gives 768 − 200 =
                // 568.
                float n_posY = Screen.height / (Screen.height / ShareMethods.iOSDefScreenHeight) - v1.y / (Screen.height / ShareMethods.iOSDefScreenHeight);
                n_pos = new Vector2(n_posX, n_posY);

                GlobalObject.Linmo_ReferenceLine.transform.position = target.position;
            }
            else if (name.Contains("RightDragPoint"))
            {
                target.position = new Vector3(vT2.x, target.position.y, target.position.z);

                GlobalObject.bilichiObj.transform.localPosition = (transform.localPosition + GlobalObject.leftDragPointObj.transform.localPosition) / 2;

                float bilichiWidth = Vector3.Distance(transform.localPosition, GlobalObject.leftDragPointObj.transform.localPosition);
                DrawRoomScript.drawRoomScript.SetBilichiImageUV(GlobalObject.bilichiObj, bilichiWidth, GlobalObject.bilichiTexture.height);

                //坐标点记录
                float n_posX = v1.x / (Screen.width / ShareMethods.iOSDefScreenWidth);
                float n_posY = Screen.height / (Screen.height / ShareMethods.iOSDefScreenHeight) - v1.y / (Screen.height / ShareMethods.iOSDefScreenHeight);
                n_pos = new Vector2(n_posX, n_posY);

                GlobalObject.Linmo_ReferenceLine.transform.position = target.position;
            }
            else
            {
                target.position = vT2;
                // Subtracting (old − new) adds this object's movement to both handles, so they
                // move with it. This is measured on this object's own transform, which equals
                // target after OnPress.
                Vector3 offsetPos = lastPoint - transform.localPosition;
                GlobalObject.leftDragPointObj.transform.localPosition = GlobalObject.leftDragPointObj.transform.localPosition - offsetPos;
                GlobalObject.rightDragPointObj.transform.localPosition = GlobalObject.rightDragPointObj.transform.localPosition - offsetPos;
            }
            //等比放大镜
            if (name.Contains("LeftDragPoint") || name.Contains("RightDragPoint"))
            {
                //等比放大镜位置设定
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 40, -200);
                // Near the right or left edge (within 100 pixels of the pointer), the magnifier
                // moves 80 units inward and its "Camera" child moves 50 units the opposite way.
                // Otherwise the child is centred.
                if (Input.mousePosition.x + 100 > Screen.width)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x - 80, transform.localPosition.y + 40, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("Camera").transform.localPosition = new Vector3(50, -40, 0);
                }
                else if (Input.mousePosition.x - 100 < 0)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x + 80, transform.localPosition.y + 40, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("Camera").transform.localPosition = new Vector3(-50, -40, 0);
                }
                else
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 40, -200);
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("Camera").transform.localPosition = new Vector3(0, -40, 0);
                }
                // Near the top edge, the magnifier is placed 40 units below the handle instead of
                // above it, and it keeps the x chosen above.
                if (Input.mousePosition.y + 100 > Screen.height)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition.x, transform.localPosition.y - 40, -200);
                }

                //等比放大镜图像位置设定
                Vector3 magnifierScreenPoint = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.magnifierObj.transform.position);
                // Same viewport calculation as on press, repeated after each move so the view
                // follows the magnifier.
                float cameraAnchorScale = GlobalObject.houseAnchor.transform.localScale.x;
                float cameraRectX = magnifierScreenPoint.x - 63 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectY = magnifierScreenPoint.y - 20 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectWidth = 124 * Screen.width / ShareMethods.iOSDefScreenWidth * cameraAnchorScale;
                float cameraRectHeight = 124 * Screen.height / ShareMethods.iOSDefScreenHeight * cameraAnchorScale;
                DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(cameraRectX, cameraRectY, cameraRectWidth, cameraRectHeight);
            }
        }
    }
}
