/*
 * Turns a scan result (a JSON list of points and walls in image pixels) into the current house
 * layout and fits the 2D view to it. The scan graph is cleaned in a fixed order, and each pass
 * works on the output of the one before: close points are merged, near-equal coordinates are
 * snapped, walls are split at points lying on them, duplicate walls are dropped, dangling wall
 * ends are extended to nearby points, and straight two-wall chains are fused. The cleaned points
 * are then re-centred with y flipped, stored in ShareMethods.currentProgramData, drawn, saved, and
 * used to pick a zoom through setCur2DDisplayScale. The other methods reset label and scale-bar
 * sizes after a zoom, refresh screenshot data, parse a layout JSON into a coroutine with a
 * fallback on error, compute inner corner points of a room outline, and record GUID mappings.
 */
using UnityEngine;
using System.Collections.Generic;
using BrareNia;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using LitJson;

using Dest.Math;


public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// The scan JSON is changed in place through a fixed chain of passes, and each pass depends on
    /// the one before it. For example, wall splitting only works correctly after merged points have
    /// been removed. If jsonvalue is null, the graph work is skipped, but the scene rebuild, the
    /// save and the zoom fit still run on whatever the program data holds.
    /// </summary>
    public void ReadOpenCVJson(string jsonvalue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson begin");
        // The flag is set before any work starts, and nothing in this method clears it again.
        isBeginFacsimileScanning = true;

        clearOpenCVData();
        // The image size in layout units is the facsimile pixel size multiplied by the layout
        // scale. It is computed even when the JSON is null, because the zoom fit at the end uses
        // it in every case.
        float imgw = facsimileImgWidth * ((float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale);
        float imgh = facsimileImgHeight * ((float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale);

        if (jsonvalue != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue != null");
            ScanningDto scaningDto = JsonMapper.ToObject<ScanningDto>(jsonvalue);

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList");
            // Each live point absorbs every other live point within 20 units. The loop runs from
            // the end of the list, so a later point wins. For example, A(0,0) at index 0 and
            // B(15,0) at index 1 are 15 apart: B is visited first, the walls that used A are moved
            // onto B, and A is marked deleted.
            for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
            {
                ScanningPointDto scanningPointDto1 = scaningDto.PointList[i];
                if (scanningPointDto1.deleteStatus == 1)
                {
                    continue;
                }
                Vector2 vector21 = new Vector2((float)scanningPointDto1.x, (float)scanningPointDto1.y);
                foreach (ScanningPointDto scanningPointDto2 in scaningDto.PointList)
                {
                    // The match is made by gUID, so a point is never merged with itself.
                    if (scanningPointDto2.gUID == scanningPointDto1.gUID)
                    {
                        continue;
                    }
                    if (scanningPointDto2.deleteStatus == 1)
                    {
                        continue;
                    }
                    Vector2 vector22 = new Vector2((float)scanningPointDto2.x, (float)scanningPointDto2.y);
                    if (Mathf.Abs(Vector2.Distance(vector21, vector22)) < 20f)
                    {
                        // Walls are moved onto the surviving point before the absorbed point is
                        // marked, so no wall keeps a GUID that is about to vanish.
                        foreach (ScanningWallDto scanningWallDto in scaningDto.WallList)
                        {
                            if (scanningWallDto.BeginPointGUID == scanningPointDto2.gUID)
                            {
                                scanningWallDto.BeginPointGUID = scanningPointDto1.gUID;
                            }
                            if (scanningWallDto.EndPointGUID == scanningPointDto2.gUID)
                            {
                                scanningWallDto.EndPointGUID = scanningPointDto1.gUID;
                            }
                        }
                        // The point is only marked here, because the inner foreach is still
                        // enumerating PointList and removing from it would make the enumerator
                        // throw.
                        scanningPointDto2.deleteStatus = 1;
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 2");
            // Marked points are removed walking backwards, so each removal does not shift an
            // element that has not been checked yet.
            for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
            {
                ScanningPointDto scanningPointDto1 = scaningDto.PointList[i];
                if (scanningPointDto1.deleteStatus == 1)
                {
                    scaningDto.PointList.Remove(scanningPointDto1);
                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 3");
            // Coordinates that differ by less than 10 are snapped to the outer point's value, so
            // nearly aligned walls become exactly horizontal or vertical. The result depends on
            // list order. For example, if s1.x is 100 and s2.x is 106, then s2.x becomes 100.
            foreach (ScanningPointDto s1 in scaningDto.PointList)
            {
                foreach (ScanningPointDto s2 in scaningDto.PointList)
                {
                    if (s1 == s2)
                    {
                        continue;
                    }
                    if (Mathf.Abs((float)s1.x - (float)s2.x) < 10)
                    {
                        s2.x = s1.x;
                    }
                    if (Mathf.Abs((float)s1.y - (float)s2.y) < 10)
                    {
                        s2.y = s1.y;
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 4");
            // Any wall that passes through a point it does not use is replaced by two walls that
            // meet at that point, so a T-junction shares the point.
            foreach (ScanningPointDto s in scaningDto.PointList)
            {
                for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
                {
                    ScanningWallDto scanningWallDto = scaningDto.WallList[i];
                    if (scanningWallDto.BeginPointGUID == s.gUID || scanningWallDto.EndPointGUID == s.gUID)
                    {
                        continue;
                    }
                    Vector2 c = new Vector2((float)s.x, (float)s.y);
                    ScanningPointDto a = GetScanningPointDtoByGUID(scaningDto, scanningWallDto.BeginPointGUID);
                    ScanningPointDto b = GetScanningPointDtoByGUID(scaningDto, scanningWallDto.EndPointGUID);
                    Vector2 a2 = new Vector2((float)a.x, (float)a.y);
                    Vector2 b2 = new Vector2((float)b.x, (float)b.y);
                    // The point must lie on the segment and be more than 10 from both ends. For
                    // example, on a wall from (0,0) to (100,0), a point at (50,0) splits it into
                    // two walls, but a point at (5,0) does not.
                    if (shareMathD.CheckPointInSegment(a2, b2, c)
                        && (Mathf.Abs(Vector2.Distance(a2, c)) > 10f)
                        && (Mathf.Abs(Vector2.Distance(b2, c)) > 10f)
                        )
                    {
                        ScanningWallDto scanningWallDtotemp1 = new ScanningWallDto();
                        scanningWallDtotemp1.BeginPointGUID = scanningWallDto.BeginPointGUID;
                        scanningWallDtotemp1.EndPointGUID = s.gUID;
                        // The new walls are appended after index i, and i only counts down, so
                        // this pass does not test them again against the same point.
                        scaningDto.WallList.Add(scanningWallDtotemp1);

                        ScanningWallDto scanningWallDtotemp2 = new ScanningWallDto();
                        scanningWallDtotemp2.BeginPointGUID = s.gUID;
                        scanningWallDtotemp2.EndPointGUID = scanningWallDto.EndPointGUID;
                        scaningDto.WallList.Add(scanningWallDtotemp2);

                        // The original wall sits at index i, so removing it during a backward loop
                        // does not disturb the indices still to be visited.
                        scaningDto.WallList.Remove(scanningWallDto);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList");
            // A wall is dropped when another wall has the same two endpoints in either direction.
            // Of a duplicated pair, the one with the higher index is removed first, so the
            // remaining copy no longer has a twin when the loop reaches it, and one copy survives.
            for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
            {
                ScanningWallDto scanningWallDto1 = scaningDto.WallList[i];
                foreach (ScanningWallDto scanningWallDto2 in scaningDto.WallList)
                {
                    if (scanningWallDto1 == scanningWallDto2)
                    {
                        continue;
                    }
                    if (scanningWallDto2.BeginPointGUID == scanningWallDto1.BeginPointGUID && scanningWallDto2.EndPointGUID == scanningWallDto1.EndPointGUID)
                    {
                        scaningDto.WallList.Remove(scanningWallDto1);
                        // The break is required because WallList has just changed while the
                        // foreach was enumerating it; continuing the loop would throw.
                        break;
                    }
                    else if (scanningWallDto2.EndPointGUID == scanningWallDto1.BeginPointGUID && scanningWallDto2.BeginPointGUID == scanningWallDto1.EndPointGUID)
                    {
                        scaningDto.WallList.Remove(scanningWallDto1);
                        break;
                    }
                    else if (scanningWallDto2.BeginPointGUID == scanningWallDto1.EndPointGUID && scanningWallDto2.EndPointGUID == scanningWallDto1.BeginPointGUID)
                    {
                        scaningDto.WallList.Remove(scanningWallDto1);
                        break;
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 1");
            // A wall end used by only one wall is treated as loose. It is linked to the nearest
            // other point that lies on the wall's line beyond that end, but only if the gap is
            // under 150.
            for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
            {
                ScanningWallDto scanningWallDto = scaningDto.WallList[i];

                // Both counts are taken before any wall is added for this wall, so a link created
                // for the begin end does not change the test for the end end.
                int beginScanningPointDtoNum = GetScanningPointUsedWallNum(scaningDto, scanningWallDto.BeginPointGUID);
                int endScanningPointDtoNum = GetScanningPointUsedWallNum(scaningDto, scanningWallDto.EndPointGUID);

                ScanningPointDto curbeginScanningPointDto = GetScanningPointDtoByGUID(scaningDto, scanningWallDto.BeginPointGUID);
                ScanningPointDto curendScanningPointDto = GetScanningPointDtoByGUID(scaningDto, scanningWallDto.EndPointGUID);
                Vector2 curRealbeginScanningPointV2 = new Vector2((float)curbeginScanningPointDto.x, (float)curbeginScanningPointDto.y);
                Vector2 curRealendScanningPointV2 = new Vector2((float)curendScanningPointDto.x, (float)curendScanningPointDto.y);
                if (beginScanningPointDtoNum == 1)
                {

                    bool isfirst = true;
                    float len = 0f;
                    ScanningPointDto far = null;
                    foreach (ScanningPointDto scanningPoint2DDto in scaningDto.PointList)
                    {
                        if (scanningPoint2DDto.gUID == scanningWallDto.BeginPointGUID || scanningPoint2DDto.gUID == scanningWallDto.EndPointGUID)
                        {
                            continue;
                        }
                        Vector2 dian = new Vector2((float)scanningPoint2DDto.x, (float)scanningPoint2DDto.y);
                        if (shareMathD.isPointOnSegmentOrLine(curRealendScanningPointV2, curRealbeginScanningPointV2, dian))
                        {
                            // Only points on the begin side count, that is, points closer to begin
                            // than to end. far keeps the nearest such point found so far.
                            if (Vector2.Distance(curRealendScanningPointV2, dian) > Vector2.Distance(curRealbeginScanningPointV2, dian))
                            {
                                if (isfirst)
                                {
                                    isfirst = false;
                                    far = scanningPoint2DDto;
                                    len = Vector2.Distance(curRealbeginScanningPointV2, dian);
                                }
                                else
                                {
                                    float len1 = Vector2.Distance(curRealbeginScanningPointV2, dian);
                                    if (len1 < len)
                                    {
                                        far = scanningPoint2DDto;
                                        len = Vector2.Distance(curRealbeginScanningPointV2, dian);
                                    }
                                }
                            }

                        }

                    }
                    // For example, on a wall from (0,0) to (100,0) whose begin end is loose, a
                    // point at (-40,0) is 140 from the end and 40 from the begin. It qualifies,
                    // and 40 < 150, so a wall from (-40,0) to (0,0) is added.
                    if (far != null && len < 150)
                    {
                        ScanningWallDto scanningWallDtotemp = new ScanningWallDto();
                        scanningWallDtotemp.BeginPointGUID = far.gUID;
                        scanningWallDtotemp.EndPointGUID = scanningWallDto.BeginPointGUID;
                        scaningDto.WallList.Add(scanningWallDtotemp);
                    }


                }
                // This mirrors the begin-side case for a loose end end. The new wall runs from the
                // wall's end to the nearest point beyond it.
                if (endScanningPointDtoNum == 1)
                {
                    bool isfirst = true;
                    float len = 0f;
                    ScanningPointDto far = null;
                    foreach (ScanningPointDto scanningPoint2DDto in scaningDto.PointList)
                    {
                        if (scanningPoint2DDto.gUID == scanningWallDto.BeginPointGUID || scanningPoint2DDto.gUID == scanningWallDto.EndPointGUID)
                        {
                            continue;
                        }
                        Vector2 dian = new Vector2((float)scanningPoint2DDto.x, (float)scanningPoint2DDto.y);
                        if (shareMathD.isPointOnSegmentOrLine(curRealbeginScanningPointV2, curRealendScanningPointV2, dian))
                        {
                            if (Vector2.Distance(curRealbeginScanningPointV2, dian) > Vector2.Distance(curRealendScanningPointV2, dian))
                            {
                                if (isfirst)
                                {
                                    isfirst = false;
                                    far = scanningPoint2DDto;
                                    len = Vector2.Distance(curRealendScanningPointV2, dian);
                                }
                                else
                                {
                                    float len1 = Vector2.Distance(curRealendScanningPointV2, dian);
                                    if (len1 < len)
                                    {
                                        far = scanningPoint2DDto;
                                        len = Vector2.Distance(curRealendScanningPointV2, dian);
                                    }
                                }
                            }

                        }
                    }
                    if (far != null && len < 150)
                    {
                        ScanningWallDto scanningWallDtotemp = new ScanningWallDto();
                        scanningWallDtotemp.BeginPointGUID = scanningWallDto.EndPointGUID;
                        scanningWallDtotemp.EndPointGUID = far.gUID;
                        scaningDto.WallList.Add(scanningWallDtotemp);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 2");
            // A point joined by exactly two walls that line up with it is dissolved, and its two
            // walls are replaced by a single wall. The loop runs backwards, so removing s1 at
            // index i does not skip any points.
            for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
            {
                ScanningPointDto s1 = scaningDto.PointList[i];
                if (s1 == null)
                {
                    continue;
                }
                int beginScanningPointDtoNum = GetScanningPointUsedWallNum(scaningDto, s1.gUID);

                if (beginScanningPointDtoNum == 2)
                {
                    List<ScanningWallDto> scanningWallDto2s = GetScanningPointUsedWall(scaningDto, s1.gUID);


                    if (scanningWallDto2s != null && scanningWallDto2s.Count >= 2)
                    {
                        // Each wall's far endpoint is whichever of its endpoints is not s1. These
                        // far endpoints are left and right in the line test.
                        ScanningWallDto scanningWallDto1 = scanningWallDto2s[0], scanningWallDto2 = scanningWallDto2s[1];
                        ScanningPointDto scanningPointDto1 = null, scanningPointDto2 = null;
                        if (scanningWallDto1 != null && scanningWallDto2 != null)
                        {
                            if (scanningWallDto1.BeginPointGUID == s1.gUID)
                            {
                                scanningPointDto1 = GetScanningPointDtoByGUID(scaningDto, scanningWallDto1.EndPointGUID);
                            }
                            else
                            {
                                scanningPointDto1 = GetScanningPointDtoByGUID(scaningDto, scanningWallDto1.BeginPointGUID);
                            }
                            if (scanningWallDto2.BeginPointGUID == s1.gUID)
                            {
                                scanningPointDto2 = GetScanningPointDtoByGUID(scaningDto, scanningWallDto2.EndPointGUID);
                            }
                            else
                            {
                                scanningPointDto2 = GetScanningPointDtoByGUID(scaningDto, scanningWallDto2.BeginPointGUID);
                            }
                            if (scanningPointDto1 != null && scanningPointDto2 != null)
                            {
                                Vector2 yeduan = new Vector2((float)s1.x, (float)s1.y);
                                Vector2 left = new Vector2((float)scanningPointDto1.x, (float)scanningPointDto1.y);
                                Vector2 right = new Vector2((float)scanningPointDto2.x, (float)scanningPointDto2.y);
                                // For example, with left (0,0), s1 (50,0) and right (100,0), the
                                // point and both walls are removed, and one wall from (0,0) to
                                // (100,0) takes their place.
                                if (shareMathD.ThreePointInLine(left, yeduan, right))
                                {
                                    scaningDto.PointList.Remove(s1);
                                    scaningDto.WallList.Remove(scanningWallDto1);
                                    scaningDto.WallList.Remove(scanningWallDto2);

                                    ScanningWallDto scanningWallDtotemp = new ScanningWallDto();
                                    scanningWallDtotemp.BeginPointGUID = scanningPointDto1.gUID;
                                    scanningWallDtotemp.EndPointGUID = scanningPointDto2.gUID;
                                    scaningDto.WallList.Add(scanningWallDtotemp);
                                }
                            }
                        }
                    }

                }

            }
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create json");
            // Pixel coordinates become centred, y-up coordinates. For example, with imgw 2000 and
            // imgh 1000, a point at (1500,200) becomes (500,300). If a size is 0, that axis is not
            // shifted.
            foreach (ScanningPointDto s in scaningDto.PointList)
            {
                RoomPointDto point = new RoomPointDto();
                point.gUID = s.gUID;
                if (imgw != 0)
                {
                    point.x = s.x - imgw / 2;
                }
                else
                {
                    point.x = s.x;
                }

                if (imgh != 0)
                {
                    point.y = -(s.y - imgh / 2);
                }
                else
                {
                    point.y = -s.y;
                }
                ShareMethods.currentProgramData.PointList.Add(point);
            }

            foreach (ScanningWallDto s in scaningDto.WallList)
            {
                // Zero-length walls, whose begin and end are the same point (for example after
                // merging), are not stored.
                if (s.BeginPointGUID == s.EndPointGUID)
                {
                    continue;
                }
                RoomWallDto roomWallDto = new RoomWallDto();
                // Each stored wall gets a fresh GUID, because the scan walls carry none.
                roomWallDto.gUID = System.Guid.NewGuid().ToString();

                roomWallDto.BeginPointGUID = s.BeginPointGUID;
                roomWallDto.EndPointGUID = s.EndPointGUID;
                roomWallDto.DeleteStatus = 0;

                roomWallDto.thickness = ShareMethods.lineWidth;
                ShareMethods.currentProgramData.WallList.Add(roomWallDto);
            }

        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue === null");
        }

        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson set go3DBtn");
        // The little-map object is moved to y = 100000, which takes it far out of the visible
        // area.
        if (GlobalObject.littleMapTextureObj != null)
            GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x, 100000, GlobalObject.littleMapTextureObj.transform.localPosition.z);

        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create room");
        // Scene objects are built only when the layout has both points and walls. The points are
        // created before ReloadAllWall is called with the same WallList.
        if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
        {
            foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
            {

                DrawHouseImage.current.CreatePointGObj(point, new Vector3((float)point.x, (float)point.y, 0), true);

            }

            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
        }

        // The layout is written out whether or not any scene objects were built.
        ShareMethods.shareMethods.writeCurHouseLayoutData();

        CUserInterface.fnSetLoading("0");
        // The view zooms out only when the image is larger than 1024 by 768 on both axes. For
        // example, at 2048 by 1536 both ratios are 0.5, so the scale becomes 0.5, or minScaleSize
        // if that is larger. A size of 0 gives an infinite float ratio, so no zoom change is made.
        float numw = 1024f / imgw;

        float numh = 768f / imgh;


        if (numw < 1 && numh < 1)
        {
            float setNum = 1;
            if (numw < numh)
            {
                setNum = numw;
            }
            else
            {
                setNum = numh;
            }
            if (setNum < minScaleSize)
            {
                setNum = minScaleSize;
            }
            curScaleSize = setNum;
            setCur2DDisplayScale(curScaleSize);
        }


        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson end");
    }

    /// <summary>原生端对扫描的回答(按名字发来, 同 ReadOpenCVJson): "1"确定 "2"清除</summary>
    public void closeFacsimileScanningStatus(string state)
    {
        CSencesController.Instance.closeFacsimileScanningStatus(state);
    }

    /// <summary>
    /// Applies a uniform 2D zoom to houseAnchor. It then resets the wall labels to a local scale of
    /// 1.5 and resizes and repositions the scale bar to match the new zoom.
    /// </summary>
    public void setCur2DDisplayScale(float setScale)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  start");
        curScaleSize = setScale;
        GlobalObject.houseAnchor.transform.localScale = new Vector3(setScale, setScale, setScale);
        float deltaScale = 1 / setScale;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject wallItem = GlobalObject.lines.transform.GetChild(i).gameObject;
            // Selection-state helper objects and inactive children are skipped; only real wall
            // items get a label reset.
            if (wallItem.name == "wall_choosestate" || !wallItem.activeSelf)
            {
                continue;
            }
            if (wallItem.name == "ChooesWallState")
            {
                continue;
            }
            UILabel getUILabel = wallItem.transform.Find("Sprite_B").GetComponentInChildren<UILabel>();
            // The sign of the label's y scale is kept, so a label that was mirrored stays mirrored
            // at size 1.5.
            if (getUILabel.transform.localScale.y < 0)
            {
                getUILabel.transform.localScale = new Vector3(1.5f, -1.5f, 1.5f);
            }
            else
            {
                getUILabel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  1");
        List<GaiaRoom> gaiaRoomArray = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
        if (gaiaRoomArray != null && gaiaRoomArray.Count > 0)
        {
            foreach (GaiaRoom gaiaRoom in gaiaRoomArray)
            {
                // This is overwritten for every room, so after the loop it holds the GUID of the
                // last room in the list.
                ShareMethods.currentClickRoomGUID = gaiaRoom.GUID;

                List<GaiaWall> gaiaWalls = gaiaRoom.GetWalls();
                foreach (GaiaWall gaiaWall in gaiaWalls)
                {
                    // Only walls marked isSetted get a label reset, and numScale records the 1.5
                    // that was applied.
                    if (gaiaWall.isSetted)
                    {
                        GameObject curWallGObj = AccurateDrawShareMathods.current.get2DWallGObjByName(gaiaWall.GUID);
                        if (curWallGObj != null)
                        {
                            UILabel uILabel = curWallGObj.GetComponentInChildren<UILabel>();
                            if (uILabel != null)
                            {
                                uILabel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                                drawRoomScript.numScale = 1.5f;
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  2");

        // The bar's width is setScale × exceptNum and its height is 27 × setScale, since
        // deltaScale is 1/setScale. For example, at scale 0.5 with exceptNum 200, the width is 100
        // and the height is 13, because the int cast truncates 13.5.
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width = (int)(setScale * ShareMethods.exceptNum);
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().height = (int)(27f / deltaScale);
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        GameObject  curlabelObj = GlobalObject.bilichiBar.transform.GetChild(0).gameObject;
        // The bar's first child is moved left by (width − 55)/2. For example, a width of 100 gives
        // an x of −22.5.
        curlabelObj.transform.localPosition = new Vector3(-(GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width-55) / 2f, curlabelObj.transform.localPosition.y, curlabelObj.transform.localPosition.z);
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  end");
    }

    /// <summary>
    /// Fetches the current screenshot list for this house and copies URL, type and main-photo data
    /// onto the matching entries already in solutionTextures, matched by gUID. Entries with no
    /// match are left as they are.
    /// </summary>
    private void refreshImageData()
    {
        ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  start");
        List<D3ProductScreenshotRelationshipDto> newD3sd = CSencesController.Instance.fnGetHouseImageByHouseGUID(ShareMethods.currentProgramData.gUID);

        if (newD3sd.Count > 0 && ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            foreach (D3ProductScreenshotRelationshipDto d3spd in ShareMethods.currentProgramData.solutionTextures)
            {
                foreach (D3ProductScreenshotRelationshipDto newD3spd in newD3sd)
                {
                    if (newD3spd.gUID == d3spd.gUID)
                    {
                        d3spd.downLoadUrl = newD3spd.downLoadUrl;
                        d3spd.downLoadAllUrl = newD3spd.downLoadAllUrl;
                        d3spd.SmallImageUrl = newD3spd.SmallImageUrl;
                        d3spd.Type = newD3spd.Type;
                        d3spd.isMainPhoto = newD3spd.isMainPhoto;
                        // Progress is copied only when it is positive, so a fetched 0 never
                        // overwrites progress that is already known.
                        if (newD3spd.CloudRenderProgress > 0)
                        {
                            d3spd.CloudRenderProgress = newD3spd.CloudRenderProgress;
                        }
                        break;
                    }
                }
            }
        }
        // The fetched list is only a source of values, so it is emptied once they have been
        // copied.
        newD3sd.Clear();
        newD3sd = null;

        ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  end");
    }

    /// <summary>
    /// Parses a layout JSON and hands it to the CurrentProgramDataJsonToObject coroutine. If
    /// parsing fails, the user is alerted and the coroutine is still started with an empty layout,
    /// so loading always continues.
    /// </summary>
    public void setHouseJsonToU3D(string jsonvalue,bool isDeleteLog)
    {
        // The text "NaN.0" is replaced with 0 before parsing.
        jsonvalue = jsonvalue.Replace("NaN.0", "0");
        ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  start");
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (GlobalObject.littleMapTextureObj != null)
            {
                GlobalObject.littleMapTextureObj.GetComponent<BoxCollider>().enabled = false;
                GlobalObject.littleMapTextureObj.GetComponent<UITexture>().mainTexture =  null;
            }
        }

        try
        {
            ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  jsonvalue"+ jsonvalue);
            PlayU3DData playU3DData = JsonMapper.ToObject<PlayU3DData>(jsonvalue);
            // The layout is read here too: the coroutine's own read error would not reach this catch.
            if (!string.IsNullOrEmpty(playU3DData.houseLayoutSolutionData)) JsonMapper.ToObject<HouseLayoutSolutionDto>(playU3DData.houseLayoutSolutionData.Replace("Infinity", "0").Replace("NaN", "0"));
            StartCoroutine(CurrentProgramDataJsonToObject(playU3DData, isDeleteLog));
        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson ToObject error : " + ex.Message);
            CSencesController.Instance.fnAlertMessage("ReadJsonError : " + ex.Message);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("样板间读取失败 : "+ex.Message,0);
            // The fallback has an empty houseLayoutSolutionData and an ID of 0, so the coroutine
            // runs with no layout to read.
            PlayU3DData playU3DData = JsonMapper.ToObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}");
            StartCoroutine(CurrentProgramDataJsonToObject(playU3DData,isDeleteLog));
        }

        ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  edn");
    }



    /// <summary>
    /// For a closed outline, each corner is replaced by the point where the two sides next to it
    /// meet after each side has been moved to its inner copy. If there are fewer than 3 points, the
    /// input list itself is returned and polygon is left null.
    /// </summary>
    List<Vector2> GetInteriorWallPointByRoomAndPoint(List<Vector2> tempV2s, out Dest.Math.Polygon2 polygon)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  start");
        List<Vector2> tempV2s2 = new List<Vector2>();
        polygon = null;
        if (tempV2s.Count >= 3)
        {
            ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  1");

            // The polygon is built and its edges are updated before any ContainsSimple test, so
            // the inside checks below use the current vertices.
            polygon = new Dest.Math.Polygon2(tempV2s.ToArray());
            for (int v2i = 0; v2i < tempV2s.Count; v2i++)
            {
                polygon[v2i] = new Vector2(tempV2s[v2i].x, tempV2s[v2i].y);
            }
            polygon.UpdateEdges();
            for (int i = 0; i < tempV2s.Count; i++)
            {
                Vector2 curv2 = tempV2s[i];
                Vector2 upv2 = Vector2.zero, downv2 = Vector2.zero;
                // The neighbours wrap around, so the first corner's previous point is the last one
                // and the last corner's next point is the first one.
                if (i == 0)
                {
                    upv2 = tempV2s[tempV2s.Count - 1];
                    downv2 = tempV2s[i + 1];
                }
                else if (i == tempV2s.Count - 1)
                {
                    upv2 = tempV2s[i - 1];
                    downv2 = tempV2s[0];
                }
                else
                {
                    upv2 = tempV2s[i - 1];
                    downv2 = tempV2s[i + 1];
                }

                // getp is called with 5 on each side next to the corner, and its results are taken
                // as two pairs of points, 0–1 and 2–3. Each pair forms a segment, and the midpoint
                // test picks the segment that lies inside the polygon.
                Vector2[] upp = shareMathD.getp(upv2, curv2, 5);
                Vector2 boundaryV2 = shareMathD.GetCenterPoint(upp[0],upp[1]);
                Vector2 boundaryV22 = shareMathD.GetCenterPoint(upp[2], upp[3]);
                bool containups0= polygon.ContainsSimple(boundaryV2);
                bool containups1 = polygon.ContainsSimple(boundaryV22);

                Vector2[] downps = shareMathD.getp(curv2, downv2, 5);
                Vector2 downboundaryV2 = shareMathD.GetCenterPoint(downps[0], downps[1]);
                Vector2 downboundaryV22 = shareMathD.GetCenterPoint(downps[2], downps[3]);
                bool containdowns0 = polygon.ContainsSimple(downboundaryV2);
                bool containdowns1 = polygon.ContainsSimple(downboundaryV22);

                // The first combination in which both chosen segments have inside midpoints sets
                // the corner. If no combination matches, no point is added for that corner, so the
                // result can be shorter than the input.
                if (containups0 && containdowns0)
                {
                    Vector2 v2 = shareMathD.GetSegmentIntersection(upp[0], upp[1], downps[0], downps[1]);
                    tempV2s2.Add(v2);
                }
                else if (containups0 && containdowns1)
                {
                    Vector2 v2 = shareMathD.GetSegmentIntersection(upp[0], upp[1], downps[2], downps[3]);
                    tempV2s2.Add(v2);
                }
                else if (containups1 && containdowns0)
                {
                    Vector2 v2 = shareMathD.GetSegmentIntersection(upp[2], upp[3], downps[0], downps[1]);
                    tempV2s2.Add(v2);
                }
                else if (containups1 && containdowns1)
                {
                    Vector2 v2 = shareMathD.GetSegmentIntersection(upp[2], upp[3], downps[2], downps[3]);
                    tempV2s2.Add(v2);
                }

            }
            return tempV2s2;
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  2");
        return tempV2s;
    }

    /// <summary>
    /// Appends one mapping from an original GUID to a new GUID to transformationGUIDs. Duplicates
    /// are not checked, so repeated calls add repeated entries.
    /// </summary>
    void addTransformationGUID(string originalGUID,string gaiaGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  start");
        TransformationHouseLayoutData transformationHouseLayoutData = new TransformationHouseLayoutData();
        transformationHouseLayoutData.originalGUID = originalGUID;
        transformationHouseLayoutData.gaiaNewGUID = gaiaGUID;
        transformationGUIDs.Add(transformationHouseLayoutData);
        ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  end");
    }


}
