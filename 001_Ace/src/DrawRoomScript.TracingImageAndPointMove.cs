/*
 * Handles the tracing image shown behind the floor plan and the snapping used while room points
 * are dragged. facsimileChooseProportion turns the distance between two drag handles and a typed
 * real length into a scale. It rebuilds the image quad through SetFacsimileImageUV, stores the
 * scale and angle in houseLayoutSolutionDiagramDto, and reports the result to CSencesController.
 * DownLoadMainTextureCallBack reapplies that stored scale when a texture arrives.
 * ShowHideFacsimileImage switches the image, the floor transparency and the wall and point colours
 * through SetWallOrPointColor. MovePoint reads the rightAnglePoints list last filled by
 * WallWithJudgementRightAngle and shares isOverlapPoint, overlapPoint and the guide lines with the
 * cursor-snapping code.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using DilitechUnityShare;

public partial class DrawRoomScript : MonoBehaviour {

    /// <summary>
    /// choose 图纸比例 about 1cm
    /// </summary>
    public void facsimileChooseProportion(string scale, float proportionNum, bool createEntranceDoor) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion start");

        // The rotate object is hidden as soon as a scale is chosen. It is rotated again further
        // down, but it is not reactivated here.
        GlobalObject.RotateFacsimile.SetActive(false);

        facsimileStart = false;
        //得到户型结构图的真实比例
        
        float realSzie = shareMathD.StringToFloat(scale) / 10;
        // realSzie is the typed scale divided by 10, so "3000" becomes 300. The handle positions
        // are read in their own local space.
        Vector2 p1 = new Vector2(GlobalObject.leftDragPointObj.transform.localPosition.x, GlobalObject.leftDragPointObj.transform.localPosition.y);
        Vector2 p2 = new Vector2(GlobalObject.rightDragPointObj.transform.localPosition.x, GlobalObject.rightDragPointObj.transform.localPosition.y);
        // If both handles sit on the same spot this distance is 0, and the float division below
        // yields Infinity (or NaN when realSzie is also 0), unless proportionNum overrides it.
        float distanceP1ToP2 = Vector2.Distance(p1, p2);

        // The result is design units per unit of handle distance. It is later multiplied by the
        // texture's pixel width and height, so the handle distance is treated as image pixels.
        // Example: realSzie 300 over a handle distance of 150 gives 2.
        float designDisChangesA = realSzie / distanceP1ToP2;//设计比例图片的每厘米所对应的设计比例尺寸
        // Any nonzero proportionNum replaces the measured ratio completely, so the handles are
        // then ignored.
        if (proportionNum != 0) {
            designDisChangesA = proportionNum;
        }

        // Without a Renderer the image counts as hidden and nothing else changes. The handles and
        // the scale object stay visible, and facsimileStart is already false.
        if (GlobalObject.facsimileTexture.GetComponent<Renderer>() == null) {
            facsimileState = false;
            return;
        }
        if (GlobalObject.facsimileTexture.GetComponent<Renderer>() == null) {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion 1");
        // The raw pixel size is kept in facsimileImgWidth and facsimileImgHeight, separate from
        // the scaled quad size computed next.
        facsimileImgWidth = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
        facsimileImgHeight = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;

        // Example: a 1000×800 texture at scale 2 gives a 2000×1600 quad centred on the object's
        // origin.
        float width = designDisChangesA * GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
        float height = designDisChangesA * GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;


        SetFacsimileImageUV(GlobalObject.facsimileTexture, width, height);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion 2");

        // Hiding the scale object and both handles ends the handle-placing step. The undo and redo
        // history is then cleared.
        GlobalObject.bilichiObj.SetActive(false);
        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.rightDragPointObj.SetActive(false);

        //清除临摹数据
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

        // Storing the scale lets DownLoadMainTextureCallBack size later loads of the same image
        // identically.
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = designDisChangesA;
        // The stored angle is applied as a Z rotation to both the rotate object and the image, so
        // the two stay aligned.
        GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);

        // The JSON carries the download URL and the scaled quad size, not the pixel size.
        string ret = JsonMapper.ToJson(new FacsimileRealScaleEndReturnData {
            url = ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl,
            width = width,
            height = height
        });

        CSencesController.Instance.fnFacsimileRealScaleEnd(ret);

        if (createEntranceDoor) {
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion end");
    }

    //主贴图（墙的临摹图），加载完成回调
    public void DownLoadMainTextureCallBack(Texture2D texture, GameObject obj, Products prodto, string downloadURL) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack start");

        // When either the texture or the object is null, only the two log lines run.
        if (texture != null && obj != null) {
            // A scale below 0.0001, including zero or a negative value, is written back as 1. This
            // shows the image at its pixel size and persists that value.
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale < 0.0001f) {
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = 1;
            }
            // Example: a 1200×900 texture with stored scale 0.5 gives a 600×450 quad.
            float width = texture.width * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            float height = texture.height * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            facsimileImgWidth = texture.width;
            facsimileImgHeight = texture.height;
            SetFacsimileImageUV(obj, width, height);
            // The texture is assigned only after SetFacsimileImageUV. That call adds a
            // MeshRenderer when one is missing, so this GetComponent finds a Renderer.
            obj.GetComponent<Renderer>().material.mainTexture = texture;
            // Showing the image also makes the floors half-transparent and recolours the walls and
            // points.
            ShowHideFacsimileImage("show");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack end");
    }

    /// <summary>
    /// Builds a centred width×height quad textured with GlobalObject.bilichiTexture. U runs from 0
    /// to width / texture width, so under repeat wrapping the texture tiles horizontally. Example:
    /// width 500 with a 100-pixel texture gives U up to 5. V runs once from 0 to 1.
    /// </summary>
    public void SetBilichiImageUV(GameObject obj, float width, float height) {
        Vector3[] _Vertices = new Vector3[4];
        Vector2[] _Uv = new Vector2[4];
        int[] _Triangles = new int[6];

        // The vertices go top-left, top-right, bottom-right, bottom-left. The triangles 0,1,2 and
        // 2,3,0 wind clockwise as seen from negative z.
        _Vertices[0] = new Vector3(-width / 2, height / 2, 0);
        _Vertices[1] = new Vector3(width / 2, height / 2, 0);
        _Vertices[2] = new Vector3(width / 2, -height / 2, 0);
        _Vertices[3] = new Vector3(-width / 2, -height / 2, 0);

        MeshFilter fltr = null;
        if (obj.GetComponent<MeshFilter>() == null) {
            fltr = obj.AddComponent<MeshFilter>();
        } else {
            fltr = obj.GetComponent<MeshFilter>();
        }

        if (obj.GetComponent<MeshRenderer>() == null) {
            obj.AddComponent<MeshRenderer>();
        }

        _Triangles = new int[] { 0, 1, 2, 2, 3, 0 };

        // The shader and texture must be set before the UV lines below, which read
        // mainTexture.width to size the U range.
        obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");

        obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
        obj.GetComponent<Renderer>().material.mainTexture = GlobalObject.bilichiTexture;

        _Uv[3] = new Vector2(0, 0);
        _Uv[2] = new Vector2(width / obj.GetComponent<Renderer>().material.mainTexture.width, 0);
        _Uv[1] = new Vector2(width / obj.GetComponent<Renderer>().material.mainTexture.width, 1);
        _Uv[0] = new Vector2(0, 1);
        fltr.mesh = ShareMethods.DrawMesh(_Vertices, _Uv, _Triangles);

        // The collider always goes on GlobalObject.bilichiObj, whatever object was passed in. Its
        // size takes the quad's width and height with zero depth.
        if (GlobalObject.bilichiObj.GetComponent<BoxCollider>() == null) {
            BoxCollider bc = GlobalObject.bilichiObj.AddComponent<BoxCollider>();
            bc.size = new Vector3(width, height);
        } else {
            BoxCollider bc = GlobalObject.bilichiObj.GetComponent<BoxCollider>();
            bc.size = new Vector3(width, height);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack end");
    }

    /// <summary>
    /// Builds a centred width×height quad whose UVs cover the texture exactly once. The texture
    /// itself is not assigned here; callers set it afterwards.
    /// </summary>
    public void SetFacsimileImageUV(GameObject obj, float width, float height) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFacsimileImageUV start");
        Vector3[] _Vertices = new Vector3[4];
        Vector2[] _Uv = new Vector2[4];
        int[] _Triangles = new int[6];

        _Vertices[0] = new Vector3(-width / 2, height / 2, 0);
        _Vertices[1] = new Vector3(width / 2, height / 2, 0);
        _Vertices[2] = new Vector3(width / 2, -height / 2, 0);
        _Vertices[3] = new Vector3(-width / 2, -height / 2, 0);

        // Bottom-left vertex 3 gets (0,0) and top-left vertex 0 gets (0,1), so the image appears
        // upright and unmirrored.
        _Uv[3] = new Vector2(0, 0);
        _Uv[2] = new Vector2(1, 0);
        _Uv[1] = new Vector2(1, 1);
        _Uv[0] = new Vector2(0, 1);

        MeshFilter fltr = null;
        if (obj.GetComponent<MeshFilter>() == null) {
            fltr = obj.AddComponent<MeshFilter>();
        } else {
            fltr = obj.GetComponent<MeshFilter>();
        }

        if (obj.GetComponent<MeshRenderer>() == null) {
            obj.AddComponent<MeshRenderer>();
        }

        _Triangles = new int[] { 0, 1, 2, 2, 3, 0 };
        fltr.mesh = ShareMethods.DrawMesh(_Vertices, _Uv, _Triangles);

        obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
        // Resetting mainTextureScale to 1,1 keeps the 0..1 UVs mapping to exactly one copy of the
        // image.
        obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFacsimileImageUV end");
    }

    public void ChangeNameAndAddress(string name_address) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeNameAndAddress ");
        // Splits on '_': the first part becomes the name and the second the address, and any
        // further parts are ignored. Input without '_' has no second element, so indexing [1]
        // throws IndexOutOfRangeException.
        string[] nameAddress = name_address.Split('_');

        ShareMethods.currentProgramData.name = nameAddress[0];
        ShareMethods.currentProgramData.HouseLayoutSolutionAddress = nameAddress[1];
    }

    /// <summary>
    /// state operate_facsimile_state
    /// </summary>
    public void ShowHideFacsimileImage(string state) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideFacsimileImage start ");
        // The method returns before touching anything if the image has no mesh yet, that is,
        // before SetFacsimileImageUV has run on it. Floors and walls then keep their current look.
        if (GlobalObject.facsimileTexture.GetComponent<MeshFilter>() == null) {
            return;
        }
        if (GlobalObject.facsimileTexture.GetComponent<MeshRenderer>() == null) {
            return;
        }
        // A state other than "show" or "hide" leaves facsimileState unchanged. The floor shaders
        // are still reapplied from the current state, and SetWallOrPointColor still runs.
        if (state == "show") {
            facsimileState = true;
            GlobalObject.facsimileTexture.SetActive(true);
        } else if (state == "hide") {
            facsimileState = false;
            GlobalObject.facsimileTexture.SetActive(false);
        }

        //如果是临摹状态下显示
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++) {
            // While showing, each floor child switches to Transparent/Diffuse with 50% alpha so
            // the image behind shows through. While hidden, only the shader is put back to Diffuse
            // and the colour is left as it was.
            GameObject obj = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (!facsimileState) {
                obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            } else {
                obj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                obj.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
            }
        }

        SetWallOrPointColor(state);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideFacsimileImage end ");
    }

    /// <param name="state">show hide</param>
    public void SetWallOrPointColor(string state) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallOrPointColor start ");
        // Walls with DeleteStatus 1 are skipped, as are walls without a scene object.
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList) {
            if (item.DeleteStatus == 1) {
                continue;
            }
            GameObject wallObj = ShareMethods.GetWallGObj(item);
            if (wallObj != null) {
                if (state == "show") {
                    // With ProviderVersion 2 a wall is drawn as a UITexture widget; otherwise the
                    // wall object's Renderer material is recoloured.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                        wallObj.GetComponent<UITexture>().color = facsimileWallColor;
                    } else {
                        wallObj.GetComponent<Renderer>().material.color = facsimileWallColor;
                    }

                } else if (state == "hide") {
                    if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                        wallObj.GetComponent<UITexture>().color = defaultWallColor;
                    } else {
                        wallObj.GetComponent<Renderer>().material.color = defaultWallColor;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallOrPointColor 1 ");
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
            if (item.DeleteStatus == 1) {
                continue;
            }
            List<RoomWallDto> beginWallList;
            List<RoomWallDto> endWallList;
            ShareMethods.GetWallsByPoint(item, out beginWallList, out endWallList);

            GameObject pointObj = ShareMethods.GetPointGObj(item);
            if (pointObj != null) {
                // A point joined to exactly one wall is red while showing and white on "hide". A
                // point with zero or several walls is always reset to white.
                if (beginWallList.Count + endWallList.Count == 1) {
                    if (state == "show") {
                        pointObj.GetComponent<UISprite>().color = new Color(1, 0, 0);
                    } else if (state == "hide") {
                        pointObj.GetComponent<UISprite>().color = new Color(1, 1, 1);
                    }
                } else {
                    pointObj.GetComponent<UISprite>().color = new Color(1, 1, 1);
                }

            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallOrPointColor end ");
    }

    void CheckPointOverlapAndHorizontalAndVertical() {
        // The cursor is first made fully transparent and the guide lines are parked. Only a snap
        // below sets its alpha back to 0.2.
        RemoveFollowMouseGObjAndLine();
        // The first live point within overlapDifference wins: the cursor jumps onto it and the
        // loop stops. A miss does not clear isOverlapPoint or overlapPoint.
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
            if (item == null || item.DeleteStatus == 1) {
                continue;
            }
            bool isOverlap = false;
            CheckPointIsOverlap(new Vector2((float)item.x, (float)item.y), new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y), out isOverlap);
            if (isOverlap) {
                isOverlapPoint = true;
                overlapPoint = item;
                followMouseGObj.transform.localPosition = new Vector3((float)item.x, (float)item.y, followMouseGObj.transform.localPosition.z);
                followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
                break;
            }
        }
        // Wall snapping uses the cursor position after any point snap. The first wall that
        // GetPointIsAdsorbsSegment accepts moves the cursor to the returned position, even when
        // its scene object is missing and isAdsorbsWall is reset to false.
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList) {
            if (item == null || item.DeleteStatus == 1) {
                continue;
            }
            RoomPointDto beginPointDto = null;
            RoomPointDto endPointDto = null;
            ShareMethods.GetWallBeginAndEndPoint(item, out beginPointDto, out endPointDto);
            if (beginPointDto != null && endPointDto != null) {
                Vector2 lineBeginPos = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                Vector2 lineEndPos = new Vector2((float)endPointDto.x, (float)endPointDto.y);
                Vector2 beginPos = new Vector2(0, 0);
                bool isAdsorbsSegment = false;
                shareMathD.GetPointIsAdsorbsSegment(lineBeginPos, lineEndPos, new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y), overlapDifference, out beginPos, out isAdsorbsSegment);
                if (isAdsorbsSegment) {
                    isAdsorbsWall = true;
                    adsorbsWallObj = ShareMethods.GetWallGObj(item);
                    if (adsorbsWallObj == null) {
                        isAdsorbsWall = false;
                    }
                    followMouseGObj.transform.localPosition = new Vector3(beginPos.x, beginPos.y, followMouseGObj.transform.localPosition.z);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
                    break;
                }
            }
        }

        // Horizontal and vertical alignment is only tested while ShareMethods.isDragWallandPoint
        // is set.
        if (ShareMethods.isDragWallandPoint) {
            // Points are checked in list order, and each one either places or parks each guide
            // line. A later point can therefore undo the line shown for an earlier one, while the
            // cursor keeps each snapped coordinate.
            foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
                if (item == null || item.DeleteStatus == 1) {
                    continue;
                }
                bool isSameHorizontalLine = false;
                bool isSameVerticalLine = false;
                shareMathD.CheckPointHorizontalAndVertical(new Vector2((float)item.x, (float)item.y), new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y), out isSameHorizontalLine, out isSameVerticalLine);

                if (isSameHorizontalLine) {
                    followMouseGObj.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, (float)item.y, followMouseGObj.transform.localPosition.z);
                    horizontalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -9);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
                } else {
                    horizontalLine.transform.localPosition = new Vector3(10000, 10000, -9);
                }

                if (isSameVerticalLine) {
                    followMouseGObj.transform.localPosition = new Vector3((float)item.x, followMouseGObj.transform.localPosition.y, followMouseGObj.transform.localPosition.z);
                    verticalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -15);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
                } else {
                    verticalLine.transform.localPosition = new Vector3(10000, 10000, -10);
                }
            }
        }
    }

    /// <summary>
    /// 拖点时，是否拖到一个已有点上,和吸附墙的逻辑里面用到
    /// </summary>
    void CheckPointIsOverlap(Vector2 p1, Vector2 p2, out bool isOverlap) {
        // The test is strict: a distance exactly equal to overlapDifference is not an overlap.
        isOverlap = false;
        float distance = shareMathD.DistanceLine(p1, p2);
        if (distance < overlapDifference) {
            isOverlap = true;
        }
    }

    public void RemoveFollowMouseGObjAndLine() {
        followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        // The guide lines are moved to 10000 on every axis instead of being deactivated. The
        // snapping code shows them again simply by setting their position.
        horizontalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
        verticalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
    }

    /// <summary>
    /// 拖点的时候判断是否弄成直角
    /// </summary>
    public void WallWithJudgementRightAngle(GameObject curMovePointGObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle start ");
        // The list is cleared first, so a null object or one whose name matches no live point's
        // gUID leaves rightAnglePoints empty.
        rightAnglePoints.Clear();
        if (curMovePointGObj == null) {
            return;
        }
        RoomPointDto curMovePointDto = null;
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
            if (item.DeleteStatus == 1) {
                continue;
            }
            if (item.gUID == curMovePointGObj.name) {
                curMovePointDto = item;
                break;
            }
        }
        if (curMovePointDto == null) {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle 1 ");

        List<RoomWallDto> beginWallList;
        List<RoomWallDto> endWallList;
        ShareMethods.GetWallsByPoint(curMovePointDto, out beginWallList, out endWallList);
        // Consecutive walls in this order are paired, and the last wall is paired with the first.
        // With exactly one wall there is no angle, and nothing is recorded.
        List<RoomWallDto> disorderWallsList = ShareMethods.GetOrderlyArrange(curMovePointDto, beginWallList, endWallList);
        if (disorderWallsList.Count != 1) {
            for (int i = 0; i < disorderWallsList.Count; i++) {
                RoomWallDto wall1 = disorderWallsList[i];
                RoomWallDto wall2 = null;
                if (i + 1 == disorderWallsList.Count)//按墙的顺序最后一面墙和第一面墙夹角
                {
                    wall2 = disorderWallsList[0];
                } else {
                    wall2 = disorderWallsList[i + 1];
                }
                RoomPointDto wall1OtherPoint = null;
                RoomPointDto wall2OtherPoint = null;
                RoomPointDto curPoint = curMovePointDto;
                //得到两面墙各自除去curPoint的另外的一个点
                RoomPointDto beginP1 = ShareMethods.GetPointDataByGUID(wall1.BeginPointGUID);
                RoomPointDto endP1 = ShareMethods.GetPointDataByGUID(wall1.EndPointGUID);
                // These are reference comparisons. The far end is picked correctly only when
                // GetPointDataByGUID returns the same object held in PointList; otherwise the
                // begin point is taken.
                if (curMovePointDto == beginP1) {
                    wall1OtherPoint = endP1;
                } else {
                    wall1OtherPoint = beginP1;
                }

                RoomPointDto beginP2 = ShareMethods.GetPointDataByGUID(wall2.BeginPointGUID);
                RoomPointDto endP2 = ShareMethods.GetPointDataByGUID(wall2.EndPointGUID);
                if (curMovePointDto == beginP2) {
                    wall2OtherPoint = endP2;
                } else {
                    wall2OtherPoint = beginP2;
                }

                //夹角
                float angle = shareMathD.GetThreePointAngel(new Vector2((float)curPoint.x, (float)curPoint.y), new Vector2((float)wall1OtherPoint.x, (float)wall1OtherPoint.y), new Vector2((float)wall2OtherPoint.x, (float)wall2OtherPoint.y));
                // Only angles strictly inside 89..91 count. Both far endpoints are then recorded
                // once each, which matters with two walls, where the same pair is tested twice.
                if (89 < angle && angle < 91) {
                    if (!rightAnglePoints.Contains(wall1OtherPoint)) {
                        rightAnglePoints.Add(wall1OtherPoint);
                    }
                    if (!rightAnglePoints.Contains(wall2OtherPoint)) {
                        rightAnglePoints.Add(wall2OtherPoint);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle end ");
    }

    public void MovePoint(GameObject curMovePointGObj, bool isUndoOrReDo, bool isDragCall) {
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint begin");
        RoomPointDto curMovePointDto = null;
        // The dragged point is found by matching its object name to a live gUID. curMovePointGObj
        // itself is used without a null check.
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
            if (item.DeleteStatus == 1) {
                continue;
            }
            if (item.gUID == curMovePointGObj.name) {
                curMovePointDto = item;
                break;
            }
        }

        if (curMovePointDto == null) {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("MovePoint PointList");
        // Every other live point is tested as a merge target. The dragged object's current
        // position is compared with each point using overlapDifference.
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
            if (item == null || item.DeleteStatus == 1 || item.gUID == curMovePointGObj.name) {
                continue;
            }
            //在绘制过程中判断点是否和其他已有的点重合
            bool isOverlap = false;
            CheckPointIsOverlap(new Vector2((float)item.x, (float)item.y), new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isOverlap);

            List<RoomWallDto> wallsList = new List<RoomWallDto>();
            List<RoomWallDto> endWallsList = new List<RoomWallDto>();
            if (curMovePointDto != null) {
                ShareMethods.GetWallsByPoint(curMovePointDto, out wallsList, out endWallsList);
                // A point joined to more than one wall never merges into another point. Only a
                // free end with zero or one wall can merge.
                if (wallsList.Count + endWallsList.Count > 1) {
                    isOverlap = false;
                } else {
                    List<RoomWallDto> item1WallsList = null;
                    List<RoomWallDto> item1EndWallsList = null;
                    ShareMethods.GetWallsByPoint(item, out item1WallsList, out item1EndWallsList);
                    //判断两个点是否和别的线平行，若是平行，不可重合到一起，只能沿线滑动
                    List<RoomPointDto> roomPointList = new List<RoomPointDto>();
                    // roomPointList holds the points GetDragPointObtainOtherPoint returns for the
                    // dragged point. These are what the alignment tests below measure against.
                    ShareMethods.GetDragPointObtainOtherPoint(curMovePointDto, out roomPointList);
                    foreach (RoomWallDto beginWall in item1WallsList) {
                        if (beginWall == null || beginWall.DeleteStatus == 1) {
                            continue;
                        }
                        RoomPointDto beginBeginPoint = null;
                        RoomPointDto beginEndPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(beginWall, out beginBeginPoint, out beginEndPoint);
                        if (beginBeginPoint != null && beginEndPoint != null) {
                            foreach (RoomPointDto otherPoint in roomPointList) {
                                if (otherPoint == null || otherPoint.DeleteStatus == 1) {
                                    continue;
                                }
                                // For each wall starting at the candidate point, this measures the
                                // angle at its begin point between the wall and each linked point.
                                // Below twolineAngle, the linked point is treated as lying along
                                // that wall and the merge is cancelled.
                                float shareAngel = shareMathD.Angle(new Vector2((float)beginBeginPoint.x, (float)beginBeginPoint.y), new Vector2((float)otherPoint.x, (float)otherPoint.y), new Vector2((float)beginEndPoint.x, (float)beginEndPoint.y));
                                // A NaN angle, for example from a zero-length vector, is treated
                                // as 0. It therefore also blocks the merge.
                                if (float.IsNaN(shareAngel)) {
                                    shareAngel = 0;
                                }
                                if (shareAngel < shareMathD.twolineAngle) {
                                    isOverlap = false;
                                    break;
                                }
                            }
                            if (!isOverlap) {
                                break;
                            }
                        }
                    }

                    foreach (RoomWallDto endWall in item1EndWallsList) {
                        if (endWall == null || endWall.DeleteStatus == 1) {
                            continue;
                        }
                        RoomPointDto endBeginPoint = null;
                        RoomPointDto endEndPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(endWall, out endBeginPoint, out endEndPoint);
                        if (endBeginPoint != null && endEndPoint != null) {
                            foreach (RoomPointDto otherPoint in roomPointList) {
                                if (otherPoint.DeleteStatus == 1) {
                                    continue;
                                }
                                // This mirrors the begin-wall test for walls ending at the
                                // candidate point, with the angle measured at the wall's end point
                                // instead.
                                float shareAngel = shareMathD.Angle(new Vector2((float)endEndPoint.x, (float)endEndPoint.y), new Vector2((float)otherPoint.x, (float)otherPoint.y), new Vector2((float)endBeginPoint.x, (float)endBeginPoint.y));
                                if (float.IsNaN(shareAngel)) {
                                    shareAngel = 0;
                                }
                                if (shareAngel < shareMathD.twolineAngle) {
                                    isOverlap = false;
                                    break;
                                }
                            }
                            if (!isOverlap) {
                                break;
                            }
                        }
                    }
                }
            }

            // The first accepted target snaps the object onto it and stops the search. Otherwise
            // the flag is cleared on every iteration, so it stays false when nothing is accepted.
            if (isOverlap) {
                isOverlapPoint = true;
                overlapPoint = item;
                curMovePointGObj.transform.localPosition = new Vector3((float)item.x, (float)item.y, curMovePointGObj.transform.localPosition.z);
                break;
            } else {
                isOverlapPoint = false;
            }
        }


        ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo");
        // Undo and redo keep the object where it was placed. Only live drags go through
        // mouse-based snapping.
        if (!isUndoOrReDo) {
            Vector3 mousePoint = new Vector3();
            // The mouse ray is cast against physics colliders and converted into the points' local
            // space. If nothing is hit, mousePoint stays at the origin and alignment is tested
            // against (0,0).
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                mousePoint = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }

            bool isSameHorizontal = false;
            Vector3 horizontalPosition = Vector3.zero;
            bool isSameVertical = false;
            Vector3 verticalPosition = Vector3.zero;
            Vector3 point = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, curMovePointGObj.transform.localPosition.z);
            Vector3 oldPoint = point;
            //计算是否足够近，吸附到其他点上面去
            foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
                // During a drag-end call, the right-angle neighbours are left out here because
                // they are moved along with the point further down.
                if (item.DeleteStatus == 1 || item.gUID == curMovePointGObj.name || (isDragCall && rightAnglePoints.Contains(item))) {
                    continue;
                }

                //水平垂直
                bool isSameHorizontalLine = false;
                bool isSameVerticalLine = false;
                // Alignment is judged from the mouse position, but the snapped coordinate is
                // applied to the object's current position. The guide lines are placed at the
                // object's pre-snap position with z -15.
                shareMathD.CheckPointHorizontalAndVertical(new Vector2((float)item.x, (float)item.y), new Vector2(mousePoint.x, mousePoint.y), out isSameHorizontalLine, out isSameVerticalLine);

                if (isSameHorizontalLine) {
                    isSameHorizontal = true;
                    point = new Vector3(point.x, (float)item.y, point.z);
                    horizontalPosition = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15);
                }

                if (isSameVerticalLine) {
                    isSameVertical = true;
                    point = new Vector3((float)item.x, point.y, point.z);
                    verticalPosition = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15);
                }
            }

            var fixedpoint = new Vector2(point.x, point.y);

            List<RoomPointDto> dragPointRelevanceList = null;//修改将关联点
            ShareMethods.GetDragPointObtainOtherPoint(curMovePointDto, out dragPointRelevanceList);
            foreach (RoomPointDto dragPointRelevanceItem in dragPointRelevanceList) {
                // If the snapped candidate comes within 25 units of any linked point, the whole
                // snap is dropped and the old position is kept.
                if (Vector2.Distance(new Vector2((float)dragPointRelevanceItem.x, (float)dragPointRelevanceItem.y), fixedpoint) < 25) {
                    point = oldPoint;
                }
            }

            foreach (RoomWallDto wallItem in ShareMethods.currentProgramData.WallList) {
                if (wallItem.DeleteStatus == 1) {
                    continue;
                }
                if (curMovePointDto.gUID == wallItem.BeginPointGUID || curMovePointDto.gUID == wallItem.EndPointGUID) {
                    continue;
                }
                RoomPointDto beginPoint = null;
                RoomPointDto endPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(wallItem, out beginPoint, out endPoint);
                if (beginPoint != null && endPoint != null) {
                    Vector2 beginV2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                    Vector2 endV2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                    //两点距离与现拖动点距离之和与两点距离差值小于阈值
                    if (Mathf.Abs(Vector2.Distance(beginV2, endV2) - Vector2.Distance(beginV2, fixedpoint) - Vector2.Distance(endV2, fixedpoint)) < 3) {
                        point = oldPoint;
                    }
                }
            }
            // The z value is forced to -15 whatever depth the object had.
            curMovePointGObj.transform.localPosition = new Vector3(point.x, point.y, -15);

            if (isSameHorizontal) {
                horizontalLine.transform.localPosition = horizontalPosition;
            } else {
                horizontalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
            }

            if (isSameVertical) {
                verticalLine.transform.localPosition = verticalPosition;
            } else {
                verticalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
            }
        }

        List<RoomWallDto> changeWallList = new List<RoomWallDto>();

        // Each neighbour whose x lies within 1 of the dragged point's stored x takes the new x,
        // and likewise for y. This must run before the stored coordinates are overwritten below.
        // Example: dragging (100,0) to (120,5) moves a neighbour at (100,200) to (120,200).
        if (0 < rightAnglePoints.Count && isDragCall)//结束拖动的时候为true,拖动中途一直是false
            {
            foreach (RoomPointDto item in rightAnglePoints) {
                if (Mathf.Abs((float)item.x - (float)curMovePointDto.x) < 1) {
                    item.x = curMovePointGObj.transform.localPosition.x;
                }

                if (Mathf.Abs((float)item.y - (float)curMovePointDto.y) < 1) {
                    item.y = curMovePointGObj.transform.localPosition.y;
                }

                GameObject pointObj = ShareMethods.GetPointGObj(item);
                if (pointObj != null) {
                    pointObj.transform.localPosition = new Vector3((float)item.x, (float)item.y, -15);
                }

                // The walls of every moved neighbour are collected so they are refreshed as well.
                List<RoomWallDto> beginWallList;
                List<RoomWallDto> endWallList;
                ShareMethods.GetWallsByPoint(item, out beginWallList, out endWallList);
                changeWallList.AddRange(beginWallList);
                changeWallList.AddRange(endWallList);
            }
        }

        // The dragged point's stored coordinates are only updated here, after all snapping and
        // neighbour moves.
        curMovePointDto.x = curMovePointGObj.transform.localPosition.x;
        curMovePointDto.y = curMovePointGObj.transform.localPosition.y;

        List<RoomWallDto> beginWallList1;
        List<RoomWallDto> endWallList1;
        ShareMethods.GetWallsByPoint(curMovePointDto, out beginWallList1, out endWallList1);
        changeWallList.AddRange(beginWallList1);
        changeWallList.AddRange(endWallList1);
        // A wall between the dragged point and a moved neighbour appears twice in changeWallList.
        // It is therefore refreshed twice.
        foreach (RoomWallDto item in changeWallList) {
            ShareMethods.RefreshDoorAndWinLocationTo2D(item);
        }

        // The collected walls are passed to ReloadAllWall so their drawn shapes follow the new
        // point positions.
        DrawHouseImage.current.ReloadAllWall(false, false, changeWallList);
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint end");
    }
}
