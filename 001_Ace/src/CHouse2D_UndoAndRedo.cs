/*
 * Keeps a bounded, linear history of 2D plan edits and replays it backward or forward. Editing
 * code calls InsertUndoAndRedo or InsertFreeDrawUndoAndRedo with snapshots. Each insert drops any
 * undone tail, appends the new record, removes the oldest record once the count passes
 * maxUndoAndRedoNum, and moves the cursor curUndoAndRedoNum to the end. UndoOrRedoOperation moves
 * the cursor one step and dispatches on the record type. Most handlers flip DeleteStatus flags on
 * the live program data and show or hide the matching 2D and 3D objects; several swap recorded and
 * live values, so one record serves both directions. When ProviderVersion and ProviderType are
 * both 2, steps go instead to AccurateDrawCreateGObj coroutines, guarded by isBeginUndoOrRedo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DilitechShare;
using BrareNia;
using BrareNia.Attachment;
using System.Runtime.InteropServices;
using LitJson;

/// <summary>
/// The history is _my2DUndoAndRedoList plus the cursor curUndoAndRedoNum. Records below the cursor
/// are applied and can be undone; records at or above it were undone and can be redone. Every
/// method here keeps 0 &lt;= curUndoAndRedoNum &lt;= list count. Each insert removes the oldest
/// record when the count then exceeds maxUndoAndRedoNum, which defaults to 20.
/// </summary>
public class CHouse2D_UndoAndRedo : MonoBehaviour
{
    /// <summary>
    /// Static access point to this component. It is null until Awake runs, and if several instances
    /// wake, it holds the last one.
    /// </summary>
    public static CHouse2D_UndoAndRedo cHouse2D_UndoAndRedo = null;
    /// <summary>
    /// 当前撤销重做编号(最大为 this._my2DUndoAndRedoList.Count)
    /// </summary>
    public int curUndoAndRedoNum;
    /// <summary>
    /// 二维数据作出的操作缓存的最大步数
    /// </summary>
    public int maxUndoAndRedoNum = 20;
    //缓存数组
    public List<My2DUndoAndRedoData> _my2DUndoAndRedoList = new List<My2DUndoAndRedoData>();
    /// <summary>
    /// The ChangeDoorWin component taken in Awake from the scene object named Initial. This class
    /// uses it to delete doors and windows (UndoAddDoorOrWin, RedoDeleteDoorOrWin) and to mirror
    /// them (UndoOrRedoSMirrorDoorWin).
    /// </summary>
    ChangeDoorWin cChangeDoorWin;
    /// <summary>
    /// Set by both insert methods when any step is recorded. This class never clears it.
    /// Each time it is set true, PCController keeps the changed design in its temporary file.
    /// </summary>
    public static bool isRecordHave2D { get { return recordHave2D; } set { recordHave2D = value; if (value && PCController.pcController != null) PCController.pcController.KeepTemporary(); } }
    /// <summary>
    /// Backing field of isRecordHave2D. Assigning this field directly skips the
    /// PCController.KeepTemporary call that the property setter makes.
    /// </summary>
    static bool recordHave2D = false;
    /// <summary>
    /// While this flag is true, UndoOrRedoOperation ignores every request in both modes. It is
    /// raised before the accurate-draw coroutines start and before each free-draw handler runs.
    /// Within this class only UndoOrRedoFreeDrawAddFirstPoint lowers it again, so after the other
    /// free-draw steps and the coroutine path, no further step is taken while it stays true.
    /// </summary>
    [HideInInspector]
    public bool isBeginUndoOrRedo;

    // Use this for initialization
    void Awake()
    {
        // The static reference is set before the lookup below, so it exists even if that lookup
        // throws.
        cHouse2D_UndoAndRedo = this;
        // GameObject.Find returns only active objects, so an active object named Initial that
        // carries ChangeDoorWin must exist when this runs; otherwise GetComponent is called on
        // null and Awake throws.
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
    }

    /// <summary>
    /// Shows or hides the 3D wall for a 2D wall GUID. It scans CHouse3D.all3DWallParent in order,
    /// acts on the first object whose name contains the GUID as a substring, and stops there. If no
    /// name matches, nothing changes. The rectangle-room, delete-wall and move-point handlers use
    /// it to keep the 3D view in step with a wall's DeleteStatus.
    /// </summary>
    void Set3DWallActive(string guid, bool isActve)
    {
        foreach (GameObject objWall in CHouse3D.all3DWallParent)
        {
            if (objWall.name.Contains(guid))
            {
                objWall.SetActive(isActve);
                break;
            }
        }
    }
    /// <summary>
    /// 清空所有撤销重做记录
    /// </summary>
    public void ClearUndoAndRedo()
    {
        // Each record goes through DeleteProGObj before the list is emptied. Products that these
        // records still hold as deleted (DeleteStatus 1) have their 2D and 3D objects turned off
        // and their FurnitureInfo3D entries removed.
        foreach (My2DUndoAndRedoData _data in this._my2DUndoAndRedoList)
        {
            DeleteProGObj(_data);
        }
        this._my2DUndoAndRedoList.Clear();
        // With the list empty the cursor becomes 0. This method does not call setUndoRedoStatus,
        // so the buttons keep their last state until something else calls it.
        this.curUndoAndRedoNum = this._my2DUndoAndRedoList.Count;
    }
    /// <summary>
    /// 删除撤销重做记录里的 GameObject
    /// </summary>
    /// <param name="_data"></param>
    private void DeleteProGObj(My2DUndoAndRedoData _data)
    {
        // Final cleanup for a record that leaves the history. Only DeleteRoom, DeleteFurniture and
        // AddFurniture records are handled. For each live product named by the record whose
        // DeleteStatus is 1, the matching FurnitureInfo3D leaves CHouse3D.FurnitureInfoList and
        // both objects are deactivated. A product that is live again (DeleteStatus 0) is left
        // alone, so dropping a record does not hide furniture that is in use. Every other record
        // type only reaches the button check at the end.
        if (_data.type == UndoOrRedoType.DeleteRoom)
        {
            // A DeleteRoom record may carry no products; then only the button check at the end
            // runs.
            if (_data.delProducts != null && _data.delProducts.Count > 0)
            {
                // The GUIDs are gathered first, so each live product is tested against the whole
                // record in one pass. For example, delProducts holding p1 and p2 matches only
                // those two entries of RoomProductDtoList.
                List<string> proGUIDs = new List<string>();
                foreach (RoomProductDto proData in _data.delProducts)
                {
                    proGUIDs.Add(proData.gUID);
                }
                foreach (RoomProductDto proData in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (proGUIDs.Contains(proData.gUID))
                    {
                        if (proData.DeleteStatus == 1)
                        {
                            foreach (FurnitureInfo3D info3D in CHouse3D.FurnitureInfoList)
                            {
                                if (info3D == null)
                                {
                                    continue;
                                }
                                if (info3D.myProGUID == proData.gUID)
                                {
                                    // Removing from the list being enumerated works only because
                                    // the loop breaks straight after; the next MoveNext on a
                                    // changed List<T> would throw InvalidOperationException. Only
                                    // the first entry with the GUID is removed.
                                    CHouse3D.FurnitureInfoList.Remove(info3D);
                                    break;
                                }
                            }
                            // The objects are only deactivated, not destroyed. Either lookup may
                            // return null when the product never got that object.
                            GameObject obj3D = ShareMethods.GetProduct3DGObj(proData.gUID);
                            if (obj3D != null)
                            {
                                obj3D.SetActive(false);
                            }
                            GameObject obj2D = ShareMethods.GetProductGObj(proData.gUID);
                            if (obj2D != null)
                            {
                                obj2D.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.DeleteFurniture)
        {
            // Same cleanup as the DeleteRoom branch, keyed by the single productDto GUID.
            // productDto must be set on these records, because its GUID is read without a null
            // test.
            foreach (RoomProductDto proData in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_data.productDto.gUID == proData.gUID)
                {
                    if (proData.DeleteStatus == 1)
                    {
                        foreach (FurnitureInfo3D info3D in CHouse3D.FurnitureInfoList)
                        {
                            if (info3D == null)
                            {
                                continue;
                            }
                            if (info3D.myProGUID == proData.gUID)
                            {
                                CHouse3D.FurnitureInfoList.Remove(info3D);
                                break;
                            }
                        }
                        GameObject obj3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (obj3D != null)
                        {
                            obj3D.SetActive(false);
                        }
                        GameObject obj2D = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (obj2D != null)
                        {
                            obj2D.SetActive(false);
                        }
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.AddFurniture)
        {
            // An AddFurniture record matches here only if UndoAddFurniture flagged the product
            // deleted before the record was dropped. A product whose add is still applied has
            // DeleteStatus 0 and is skipped.
            foreach (RoomProductDto proData in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_data.productDto.gUID == proData.gUID)
                {
                    if (proData.DeleteStatus == 1)
                    {
                        foreach (FurnitureInfo3D info3D in CHouse3D.FurnitureInfoList)
                        {
                            if (info3D == null)
                            {
                                continue;
                            }
                            if (info3D.myProGUID == proData.gUID)
                            {
                                CHouse3D.FurnitureInfoList.Remove(info3D);
                                break;
                            }
                        }
                        GameObject obj3D = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (obj3D != null)
                        {
                            obj3D.SetActive(false);
                        }
                        GameObject obj2D = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (obj2D != null)
                        {
                            obj2D.SetActive(false);
                        }
                    }
                }
            }
        }
        // Runs for every record, whatever its type.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// 添加缓存
    /// </summary>
    /// <param name="type">操作类型</param>
    public void InsertFreeDrawUndoAndRedo(UndoOrRedoType type, Vector3 firstPoint, Vector3 secondPoint, RoomWallDto wallDto)
    {
        // Records one free-draw step and keeps only the type, two points and an optional wall. The
        // order matches InsertUndoAndRedo: log, write the layout, mark that a 2D record exists,
        // drop the undone tail, append, trim to maxUndoAndRedoNum, move the cursor to the end and
        // update the buttons.
        ShareMethods.shareMethods.AddLogStrMessage("InsertFreeDrawUndoAndRedo type = " + type);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        // The assignment goes through the property setter, which calls PCController.KeepTemporary
        // when a PCController exists. This happens on every insert, not just the first.
        isRecordHave2D = true;
        // A new step after some undos discards the undone records. Example: 5 records with the
        // cursor at 3 removes index 4 and then index 3, each passed to DeleteProGObj first,
        // leaving 3 records. Walking down from the end means RemoveAt never shifts an index still
        // to be visited.
        if (this.curUndoAndRedoNum < this._my2DUndoAndRedoList.Count)
        {
            for (int m = this._my2DUndoAndRedoList.Count - 1; m >= this.curUndoAndRedoNum; m--)
            {
                DeleteProGObj(this._my2DUndoAndRedoList[m]);
                this._my2DUndoAndRedoList.RemoveAt(m);
            }
        }
        My2DUndoAndRedoData insertData = new My2DUndoAndRedoData();
        insertData.type = type;
        // Of the two points, only firstPoint is read in this class, by the first-point and
        // second-point free-draw handlers, which rebuild the first marker from it.
        insertData.firstPoint = new Vector3(firstPoint.x, firstPoint.y, firstPoint.z);
        insertData.secondPoint = new Vector3(secondPoint.x, secondPoint.y, secondPoint.z);
        // wallDto is optional; when given, the record holds the result of Clone instead of the
        // live wall.
        if (wallDto != null)
        {
            insertData.wallDto = wallDto.Clone();
        }
        this._my2DUndoAndRedoList.Add(insertData);
        // Trimming happens after the append. With maxUndoAndRedoNum at 20, the 21st record pushes
        // out index 0, which goes through DeleteProGObj first, and the cursor then ends at 20.
        // Only one record is removed per insert.
        if (this._my2DUndoAndRedoList.Count > this.maxUndoAndRedoNum)
        {
            DeleteProGObj(this._my2DUndoAndRedoList[0]);
            this._my2DUndoAndRedoList.RemoveAt(0);
        }
        // After an insert the cursor always equals the list count, so nothing is redoable until
        // the next undo.
        this.curUndoAndRedoNum = this._my2DUndoAndRedoList.Count;

        // Sends the new canUndo and canRedo flags to the UI.
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type + "   end");
    }
    /// <summary>
    /// Records one 2D edit. Every parameter except type may be null. Each non-null DTO is stored as
    /// its Clone, currentPointDto and currentWallDto are stored as given, and the GameObject lists
    /// are stored as references. Which fields a record needs depends on its type, because each
    /// handler reads its own subset; for example, MovePoint reads pointDto, addWalls, delWalls,
    /// addPoints and delPointGObjs.
    /// </summary>
    public void InsertUndoAndRedo(UndoOrRedoType type, RoomPointDto lastPointDto, RoomWallDto wallDto, RoomDto roomDto, RoomProductDto productDto, RoomWallDoorDto doorDto, RoomWallWindowDto winDto, RoomWallHoleDto holeDto, List<RoomPointDto> addPoints, List<RoomPointDto> delPoints, List<RoomWallDto> addWalls, List<RoomWallDto> delWalls, List<RoomProductDto> delProducts, RoomPointDto currentPointDto, RoomWallDto currentWallDto, List<RoomProductDto> onCurrentProducts, List<RoomDto> currentRooms, List<GameObject> delPointGObjs, List<GameObject> delWallGObjs, RoomProductDto beddingProDto, HouseGroupProduct cGroupPro, HouseProAround cAroundPro, List<HouseGroupProduct> cGroupList)
    {
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        //如果 curUndoAndRedoNum 小于 this._my2DUndoAndRedoList.Count   说明 curUndoAndRedoNum 后面的步骤执行完成后 撤销无法点了   那么可以在redo结果之后将这些无效缓存删除
        if (this.curUndoAndRedoNum < this._my2DUndoAndRedoList.Count)
        {
            // Same tail removal as InsertFreeDrawUndoAndRedo: from the last index down to the
            // cursor, each record passed to DeleteProGObj before it is removed.
            for (int m = this._my2DUndoAndRedoList.Count - 1; m >= this.curUndoAndRedoNum; m--)
            {
                DeleteProGObj(this._my2DUndoAndRedoList[m]);
                this._my2DUndoAndRedoList.RemoveAt(m);
            }
        }
        My2DUndoAndRedoData insertData = new My2DUndoAndRedoData();
        insertData.type = type;
        if (lastPointDto != null)
        {
            // lastPointDto becomes the record's pointDto, which the MoveWall, MovePoint,
            // DeletePoint and SplitWall handlers read. MoveWall and MovePoint also overwrite it
            // with the live position each time they run.
            insertData.pointDto = lastPointDto.Clone();
        }
        
        if (currentPointDto != null)
        {
            // currentPointDto and currentWallDto are assigned without Clone, so the record holds
            // the live objects. UndoDeletePoint's change to currentWallDto therefore edits the
            // live wall, and later edits to these objects show in the record.
            insertData.currentPointDto = currentPointDto;
        }
        if (currentWallDto != null)
        {
            insertData.currentWallDto = currentWallDto;
        }
        if (wallDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo wallDto = " + wallDto.gUID);
            insertData.wallDto = wallDto.Clone();
        }
        if (roomDto != null)
        {
            insertData.roomDto = roomDto.Clone();
        }
        if (productDto != null)
        {
            insertData.productDto = productDto.Clone();
        }
        if (doorDto != null)
        {
            insertData.doorDto = doorDto.Clone();
        }
        if (winDto != null)
        {
            insertData.winDto = winDto.Clone();
        }
        if (holeDto != null)
        {
            insertData.holeDto = holeDto.Clone();
        }
        if (beddingProDto != null)
        {
            insertData.beddingDto = beddingProDto.Clone();
        }
        if (addPoints != null)
        {
            if (addPoints.Count > 0)
            {
                // The list is created only when there is at least one item (the wall and room lists below
                // are kept even when empty: the move handlers count and walk them).
                if (insertData.addPoints == null)
                {
                    insertData.addPoints = new List<RoomPointDto>();
                }
                foreach (RoomPointDto pointDto in addPoints)
                {
                    RoomPointDto point = pointDto.Clone();
                    insertData.addPoints.Add(point);
                }
            }
        }
        if (delPoints != null)
        {
            if (delPoints.Count > 0)
            {
                if (insertData.delPoints == null)
                {
                    insertData.delPoints = new List<RoomPointDto>();
                }
                foreach (RoomPointDto pointDto in delPoints)
                {
                    RoomPointDto point = pointDto.Clone();
                    insertData.delPoints.Add(point);
                }
            }
        }
        // Point GameObjects are stored as references. UndoOrRedoMovePoint reactivates them when
        // the recorded point has no object of its own.
        if (delPointGObjs != null)
        {
            if (delPointGObjs.Count > 0)
            {
                if (insertData.delPointGObjs == null)
                {
                    insertData.delPointGObjs = new List<GameObject>();
                }
                insertData.delPointGObjs.AddRange(delPointGObjs);
            }
        }
        if (delWallGObjs != null)
        {
            if (delWallGObjs.Count > 0)
            {
                if (insertData.delWallGObjs == null)
                {
                    insertData.delWallGObjs = new List<GameObject>();
                }
                insertData.delWallGObjs.AddRange(delWallGObjs);
            }
        }
        if (addWalls != null)
        {
            {
                if (insertData.addWalls == null)
                {
                    insertData.addWalls = new List<RoomWallDto>();
                }
                foreach (RoomWallDto wall in addWalls)
                {
                    RoomWallDto _wall = wall.Clone();
                    insertData.addWalls.Add(_wall);
                }
            }
        }
        if (delWalls != null)
        {
            {
                if (insertData.delWalls == null)
                {
                    insertData.delWalls = new List<RoomWallDto>();
                }
                foreach (RoomWallDto wall in delWalls)
                {
                    RoomWallDto _wall = wall.Clone();
                    insertData.delWalls.Add(_wall);
                }
            }
        }
        if (delProducts != null)
        {
            if (delProducts.Count > 0)
            {
                if (insertData.delProducts == null)
                {
                    insertData.delProducts = new List<RoomProductDto>();
                }
                foreach (RoomProductDto _product in delProducts)
                {
                    RoomProductDto product = _product.Clone();
                    insertData.delProducts.Add(product);
                }
            }
        }
        if (onCurrentProducts != null)
        {
            if (onCurrentProducts.Count > 0)
            {
                if (insertData.onCurrentProducts == null)
                {
                    insertData.onCurrentProducts = new List<RoomProductDto>();
                }
                foreach (RoomProductDto _product in onCurrentProducts)
                {
                    RoomProductDto product = _product.Clone();
                    insertData.onCurrentProducts.Add(product);
                }
            }
        }
        if (currentRooms != null)
        {
            {
                if (insertData.currentRooms == null)
                {
                    insertData.currentRooms = new List<RoomDto>();
                }
                foreach (RoomDto _product in currentRooms)
                {
                    RoomDto product = _product.Clone();
                    insertData.currentRooms.Add(product);
                }
            }
        }
        // Snapshots for the group handlers. houseGroupProList is read by the DeleteRoom handlers
        // (groups to restore or hide) and by UndoOrRedoSplitGroup (subgroups to re-attach).
        if (cGroupPro != null)
        {
            insertData.houseGroupPro = cGroupPro.Clone();
        }
        if (cAroundPro != null)
        {
            insertData.houseProAround = cAroundPro.Clone();
        }
        // The group list is created only when it has items, so the handlers test it for null.
        if (cGroupList != null && cGroupList.Count > 0)
        {
            if (insertData.houseGroupProList == null)
            {
                insertData.houseGroupProList = new List<HouseGroupProduct>();
            }
            foreach (HouseGroupProduct pro in cGroupList)
            {
                HouseGroupProduct _pro = pro.Clone();
                insertData.houseGroupProList.Add(_pro);
            }
        }
        // Same append, trim and cursor move as the free-draw insert.
        this._my2DUndoAndRedoList.Add(insertData);
        if (this._my2DUndoAndRedoList.Count > this.maxUndoAndRedoNum)
        {
            DeleteProGObj(this._my2DUndoAndRedoList[0]);
            this._my2DUndoAndRedoList.RemoveAt(0);
        }
        this.curUndoAndRedoNum = this._my2DUndoAndRedoList.Count;

        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type + "   end");
    }

    /// <summary>
    /// Derives the button flags from the cursor alone: canUndo when curUndoAndRedoNum &gt; 0,
    /// canRedo when it is below the list count. Example: 4 records with the cursor at 4 gives
    /// canUndo true and canRedo false. After one undo the cursor is 3 and both are true. After
    /// ClearUndoAndRedo both are false.
    /// </summary>
    public void setUndoRedoStatus()
    {
        UndoRedoDisplayStatusData statusData = new UndoRedoDisplayStatusData();
        if (this.curUndoAndRedoNum > 0)
        {
            statusData.canUndo = true;
        }
        else
        {
            statusData.canUndo = false;
        }
        if (this.curUndoAndRedoNum < this._my2DUndoAndRedoList.Count)
        {
            statusData.canRedo = true;
        }
        else
        {
            statusData.canRedo = false;
        }
        // LitJson's JsonMapper.ToJson turns the flags into JSON text, which goes to
        // CSencesController.fnUndoOrRedoDisplayStatus.
        string jsonData = JsonMapper.ToJson(statusData);
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(jsonData);
    }
    /// <summary>
    /// 撤销重做操作
    /// </summary>
    /// <param name="status"></param>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        // Two modes. When the program data has ProviderVersion 2 and ProviderType 2, the step goes
        // to AccurateDrawCreateGObj's undo or redo coroutine with false, and this class's list,
        // cursor and button status are not touched here. Otherwise the history kept in this class
        // is used.
        if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2)
        {
            if (!this.isBeginUndoOrRedo)
            {
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    // The flag is raised before the coroutine starts, so a second click while it
                    // runs is turned away by the check above.
                    this.isBeginUndoOrRedo = true;
                    StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
                }
                else if (status == UndoOrRedoStatus.RedoStatus)
                {
                    this.isBeginUndoOrRedo = true;
                    StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
                }
            }
        }
        else
        {
            if (!this.isBeginUndoOrRedo)
            {
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    // Undo applies the record just below the cursor, then moves the cursor down.
                    // With the cursor at 3, index 2 is undone and the cursor becomes 2. Nothing
                    // happens at 0.
                    if (this.curUndoAndRedoNum > 0)
                    {
                        My2DUndoAndRedoData undoData = this._my2DUndoAndRedoList[this.curUndoAndRedoNum - 1];
                        this.Undo(undoData);
                        this.curUndoAndRedoNum--;
                        // Wall marking lines are rebuilt after each step taken on this path.
                        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                    }
                }
                else if (status == UndoOrRedoStatus.RedoStatus)
                {
                    // Redo applies the record at the cursor, then moves it up. With the cursor at
                    // 2, index 2 is redone and the cursor becomes 3. Undo and redo of one step
                    // therefore read the same record, which lets the swapping handlers store the
                    // state they replace back into it.
                    if (this.curUndoAndRedoNum < this._my2DUndoAndRedoList.Count)
                    {
                        My2DUndoAndRedoData redoData = this._my2DUndoAndRedoList[this.curUndoAndRedoNum];
                        this.Redo(redoData);
                        this.curUndoAndRedoNum++;
                        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                    }
                }
            }
            // Runs even when the flag blocked the step or the cursor was at an end, so after any
            // request on this path the buttons match the cursor.
            setUndoRedoStatus();
        }
    }

    /// <summary>
    /// 撤销
    /// </summary>
    /// <param name="_data"></param>
    private void Undo(My2DUndoAndRedoData _data)
    {
        // Dispatches on the record type. Most types pass UndoStatus to a handler shared with Redo.
        // AddFloor, ChangeThickness, MoveWall, MovePoint, MirrorDoorOrWin and ChangeDoorOrWin call
        // handlers that take no status. ModifyAround and any type without a branch have no effect.
        if (_data.type == UndoOrRedoType.BiHeRoom)
        {
            UndoOrRedoBiHeRoom(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DrawRoomPoint)
        {
            UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DrawRectRoom)
        {
            UndoOrRedoDrawRectRoom(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteRoom)
        {
            UndoOrRedoDeleteRoom(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.AddFloor)
        {
            // AddFloor passes only the room snapshot. UndoOrRedoAddFloor writes its texture id
            // onto the live room in both directions.
            UndoOrRedoAddFloor(_data.roomDto);
        }
        else if (_data.type == UndoOrRedoType.AddFurniture)
        {
            UndoOrRedoAddFurniture(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.AddDoorOrWin)
        {
            UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ReplaceDoorWin)
        {
            UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveDoorOrWin)
        {
            UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveFurniture)
        {
            // Undo of a move handles the moved product first, then each product recorded as
            // resting on it, then the bedding, each through UndoOrRedoChangeFurniture.
            UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
            if (_data.onCurrentProducts != null)
            {
                if (_data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
            }
            if (_data.beddingDto != null)
            {
               UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
            }
        }
        else if (_data.type == UndoOrRedoType.RotationFurniture)
        {
            // Rotation undo uses a different order from move: main product, then bedding, then the
            // products on it.
            UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
            if (_data.beddingDto != null)
            {
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
            }
            if (_data.onCurrentProducts != null)
            {
                if (_data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.MirrorFurniture)
        {
            // Mirror records use the same handler, which always reapplies the recorded FlipStatus.
            UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteFurniture)
        {
            UndoOrRedoDeleteFurniture(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ChangeThickness)
        {
            UndoOrRedoWallThickness(_data);
        }
        else if (_data.type == UndoOrRedoType.SplitWall)
        {
            UndoOrRedoSplitWall(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteWall)
        {
            UndoOrRedoDeleteWall(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveWall)
        {
            UndoOrRedoMoveWall(_data);
        }
        else if (_data.type == UndoOrRedoType.MovePoint)
        {
            UndoOrRedoMovePoint(_data);
        }
        else if (_data.type == UndoOrRedoType.MirrorDoorOrWin)
        {
            UndoOrRedoSMirrorDoorWin(_data);
        }
        else if (_data.type == UndoOrRedoType.DeleteDoorOrWin)
        {
            UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ChangeDoorOrWin)
        {
            UndoOrRedoChangeSizeWinAndDoorHole(_data);
        }
        else if (_data.type == UndoOrRedoType.DeletePoint)
        {
            UndoOrRedoDeletePoint(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.AddGroup)
        {
            UndoOrRedoAddGroup(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveGroup)
        {
            UndoOrRedoMoveGroup(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MirrorGroup)
        {
            UndoOrRedoMirrorGroup(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteGroup)
        {
            UndoOrRedoDeleteGroup(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.CopyGroup)
        {
            UndoOrRedoCopyGroup(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.RotationGroup)
        {
            UndoOrRedoRotateGroup(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.SplitGroup)
        {
            UndoOrRedoSplitGroup(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.CreateAround)
        {
            UndoOrRedoCreateAround(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ModifyAround)
        {

        }
        else if (_data.type == UndoOrRedoType.ModifyAroundAngle)
        {
            UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ChangeSuCai)
        {
            UndoOrRedoChangeProductSize(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawAddFirstPoint)
        {
            // Free-draw undos raise isBeginUndoOrRedo before their handler. Only the first-point
            // handler lowers it again; the others start AccurateDrawCreateGObj coroutines.
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawAddSecondPoint)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawAddPoint)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawBiHe)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.UndoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawChangeWallLength)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.UndoStatus, _data);
        }
    }

    /// <summary>
    /// 重做
    /// </summary>
    /// <param name="_data"></param>
    private void Redo(My2DUndoAndRedoData _data)
    {
        // Same dispatch as Undo with RedoStatus and the same status-less handlers. Only the
        // MoveFurniture branch differs in the statuses it passes.
        if (_data.type == UndoOrRedoType.BiHeRoom)
        {
            UndoOrRedoBiHeRoom(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DrawRoomPoint)
        {
            UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DrawRectRoom)
        {
            UndoOrRedoDrawRectRoom(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteRoom)
        {
            UndoOrRedoDeleteRoom(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.AddFloor)
        {
            UndoOrRedoAddFloor(_data.roomDto);
        }
        else if (_data.type == UndoOrRedoType.AddFurniture)
        {
            UndoOrRedoAddFurniture(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.AddDoorOrWin)
        {
            UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ReplaceDoorWin)
        {
            UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveDoorOrWin)
        {
            UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveFurniture)
        {
            // When products rest on the moved one, the main product goes through
            // UndoOrRedoChangeFurniture with UndoStatus and the products on it with RedoStatus;
            // without them the main product gets RedoStatus. In that handler the status picks the
            // last-bedding branch and, for rotations only, the rotation method. For a move it
            // therefore only changes which way the bedding link is set.
            if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
            {
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.onCurrentProducts[i], _data.type, _data);
                }
            }
            else
            {
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
            }
            if (_data.beddingDto != null)
            {
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.beddingDto, _data.type, _data);
            }
        }
        else if (_data.type == UndoOrRedoType.RotationFurniture)
        {
            UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
            if (_data.beddingDto != null)
            {
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.beddingDto, _data.type, _data);
            }
            if (_data.onCurrentProducts != null)
            {
                if (_data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.MirrorFurniture)
        {
            UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteFurniture)
        {
            UndoOrRedoDeleteFurniture(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ChangeThickness)
        {
            UndoOrRedoWallThickness(_data);
        }
        else if (_data.type == UndoOrRedoType.SplitWall)
        {
            UndoOrRedoSplitWall(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteWall)
        {
            UndoOrRedoDeleteWall(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveWall)
        {
            UndoOrRedoMoveWall(_data);
        }
        else if (_data.type == UndoOrRedoType.MovePoint)
        {
            UndoOrRedoMovePoint(_data);
        }
        else if (_data.type == UndoOrRedoType.MirrorDoorOrWin)
        {
            UndoOrRedoSMirrorDoorWin(_data);
        }
        else if (_data.type == UndoOrRedoType.DeleteDoorOrWin)
        {
            UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ChangeDoorOrWin)
        {
            UndoOrRedoChangeSizeWinAndDoorHole(_data);
        }
        else if (_data.type == UndoOrRedoType.DeletePoint)
        {
            UndoOrRedoDeletePoint(UndoOrRedoStatus.RedoStatus, _data);
        }

        else if (_data.type == UndoOrRedoType.AddGroup)
        {
            UndoOrRedoAddGroup(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MoveGroup)
        {
            UndoOrRedoMoveGroup(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.MirrorGroup)
        {
            UndoOrRedoMirrorGroup(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.DeleteGroup)
        {
            UndoOrRedoDeleteGroup(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.CopyGroup)
        {
            UndoOrRedoCopyGroup(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.RotationGroup)
        {
            UndoOrRedoRotateGroup(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.SplitGroup)
        {
            UndoOrRedoSplitGroup(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.CreateAround)
        {
            UndoOrRedoCreateAround(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ModifyAround)
        {

        }
        else if (_data.type == UndoOrRedoType.ModifyAroundAngle)
        {
            UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.ChangeSuCai)
        {
            UndoOrRedoChangeProductSize(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawAddFirstPoint)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawAddSecondPoint)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawAddPoint)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawBiHe)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.RedoStatus, _data);
        }
        else if (_data.type == UndoOrRedoType.FreeDrawChangeWallLength)
        {
            this.isBeginUndoOrRedo = true;
            UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.RedoStatus, _data);
        }
    }

    /// <summary>
    /// 必合房间 撤销重做
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoBiHeRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // A BiHeRoom record uses currentPointDto for the closing point and addWalls for the walls
        // the closing made. Either may be null, and the helpers then skip it.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoBiHeRoom(_data.currentPointDto, _data.addWalls);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoBiHeRoom(_data.currentPointDto, _data.addWalls);
        }
    }
    /// <summary>
    /// Undoes a room closing. The room selection is dropped, and each added wall goes through
    /// DrawRoomScript.DeleteWall with (false, true), the same call RedoDeleteWall makes. The
    /// closing point is then flagged deleted and its object hidden. The point must still be in the
    /// program data, because the lookup result is used without a null test.
    /// </summary>
    private void UndoBiHeRoom(RoomPointDto pointDto, List<RoomWallDto> wallDtos)
    {
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        if (wallDtos != null)
        {
            foreach (RoomWallDto _wall in wallDtos)
            {
                DrawRoomScript.drawRoomScript.DeleteWall(ShareMethods.GetWallGObj(_wall), false, true);
            }
        }
        if (pointDto != null)
        {
            RoomPointDto _point = ShareMethods.GetPointDataByGUID(pointDto.gUID);
            _point.DeleteStatus = 1;
            GameObject pointObj = ShareMethods.GetPointGObj(_point);
            if (pointObj != null)
            {
                pointObj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Redoes the closing. Each recorded wall comes back through UndoDeleteWall, which also
    /// restores its end points, its 3D wall and the items attached to it. The closing point is then
    /// marked live and shown.
    /// </summary>
    private void RedoBiHeRoom(RoomPointDto pointDto, List<RoomWallDto> wallDtos)
    {
        if (wallDtos != null)
        {
            foreach (RoomWallDto _wall in wallDtos)
            {
                UndoDeleteWall(_wall);
            }
        }
        if (pointDto != null)
        {
            RoomPointDto _point = ShareMethods.GetPointDataByGUID(pointDto.gUID);
            _point.DeleteStatus = 0;
            GameObject pointObj = ShareMethods.GetPointGObj(_point);
            if (pointObj != null)
            {
                pointObj.SetActive(true);
            }
        }
        
    }

    /// <summary>
    /// 自由绘制 第一个顶点
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Undo of the first free-draw point keeps drawing mode on, clears haveFirstPoint and
        // destroys the marker object. Redo recreates the marker at the recorded firstPoint through
        // createFiretOrSecondPoint with (true, false).
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            FreeDrawRoom.current.haveFirstPoint = false;
            Destroy(FreeDrawRoom.current.firstPointGObj);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true, false);
        }
        // The only place in this class that lowers the flag raised by Undo or Redo for free-draw
        // records. This step finishes synchronously, so the next request is accepted.
        isBeginUndoOrRedo = false;
    }

    /// <summary>
    /// 自由绘制 第二个顶点
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Undo clears haveSecondPoint, starts the accurate-draw undo coroutine with true and
        // rebuilds the first-point marker from the record. Redo sets haveSecondPoint and starts
        // the redo coroutine with true. isBeginUndoOrRedo stays raised here.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            FreeDrawRoom.current.haveSecondPoint = false;
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true, false);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            FreeDrawRoom.current.haveSecondPoint = true;
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }

    /// <summary>
    /// 自由绘制 一个个顶点
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Both directions hand over to the accurate-draw coroutines with true; the record's own
        // fields are not read.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }

    /// <summary>
    /// 自由绘制 闭合矩形
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Undo passes true to the undo coroutine, while redo passes false to the redo coroutine.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }

    /// <summary>
    /// 自由绘制 改变墙长度
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Wall-length changes pass false in both directions.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }

    /// <summary>
    /// 绘制房间 点一点 撤销重做
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoDrawRoomPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Undo always runs. Redo runs only when the record has a wall, so redoing a record for a
        // point that made no wall changes nothing.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawRoomPoint(_data.currentPointDto, _data.wallDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            if (_data.wallDto != null)
            {
                RedoDrawRoomPoint(_data.currentPointDto, _data.wallDto);
            }
        }
    }
    /// <summary>
    /// Undoes one placed point; undoDrawPoint is called with the point first. If the point made a
    /// wall, that wall is deleted through DeleteWall(false, true). Otherwise the point itself is
    /// flagged deleted and hidden, and undoDrawPoint is called again with null. On that second path
    /// pointDto must be non-null, since its GUID is read.
    /// </summary>
    private void UndoDrawRoomPoint(RoomPointDto pointDto, RoomWallDto wallDto)
    {
        DrawRoomScript.drawRoomScript.undoDrawPoint(pointDto);
        if (wallDto != null)
        {
            DrawRoomScript.drawRoomScript.DeleteWall(ShareMethods.GetWallGObj(wallDto), false, true);
        }
        else
        {
            RoomPointDto _point = ShareMethods.GetPointDataByGUID(pointDto.gUID);
            _point.DeleteStatus = 1;
            GameObject _pointObj = ShareMethods.GetPointGObj(_point);
            if (_pointObj != null)
            {
                _pointObj.SetActive(false);
            }
            DrawRoomScript.drawRoomScript.undoDrawPoint(null);
        }
    }
    /// <summary>
    /// Redo calls undoDrawPoint with the recorded point and restores the wall through
    /// UndoDeleteWall, which also sets the wall's end points live.
    /// </summary>
    private void RedoDrawRoomPoint(RoomPointDto pointDto, RoomWallDto wallDto)
    {
        DrawRoomScript.drawRoomScript.undoDrawPoint(pointDto);
        if (wallDto != null)
        {
            UndoDeleteWall(wallDto);
        }
    }

    /// <summary>
    /// 绘制房间 矩形 撤销重做 1
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoDrawRectRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // Rectangle-room records hold four lists: points and walls the draw added, and points and
        // walls it removed. Undo hides the added items and brings back the removed ones; redo does
        // the opposite.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawRectRoom(_data.addPoints, _data.delPoints, _data.addWalls, _data.delWalls);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawRectRoom(_data.addPoints, _data.delPoints, _data.addWalls, _data.delWalls);
        }
    }

    /// <summary>
    /// 撤销
    /// </summary>
    /// <param name="addPoints"></param>
    /// <param name="delPoints"></param>
    /// <param name="addWalls"></param>
    /// <param name="delWalls"></param>
    private void UndoDrawRectRoom(List<RoomPointDto> addPoints, List<RoomPointDto> delPoints, List<RoomWallDto> addWalls, List<RoomWallDto> delWalls)
    {
        // Added points: their objects are hidden first, then every program point with a listed
        // GUID is flagged deleted. Points already deleted are left as they are.
        if (addPoints != null && addPoints.Count > 0)
        {
            List<string> pointGUIDList = new List<string>();
            foreach (RoomPointDto pointDto in addPoints)
            {
                pointGUIDList.Add(pointDto.gUID);
                if (ShareMethods.GetPointGObj(pointDto) != null)
                {
                    GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
                    if (pointObj != null)
                    {
                        pointObj.SetActive(false);
                    }
                }
            }
            foreach (RoomPointDto pointDto1 in ShareMethods.currentProgramData.PointList)
            {
                if (pointDto1.DeleteStatus != 1)
                {
                    if (pointGUIDList.Contains(pointDto1.gUID))
                    {
                        pointDto1.DeleteStatus = 1;
                    }
                }
            }
        }
        // Removed points come back: objects shown and DeleteStatus set to 0 on every program point
        // with a listed GUID, deleted or not.
        if (delPoints != null && delPoints.Count > 0)
        {
            List<string> pointGUIDList = new List<string>();
            foreach (RoomPointDto pointDto in delPoints)
            {
                pointGUIDList.Add(pointDto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
                if (pointObj != null)
                {
                    pointObj.SetActive(true);
                }
            }
            foreach (RoomPointDto pointDto1 in ShareMethods.currentProgramData.PointList)
            {
                if (pointGUIDList.Contains(pointDto1.gUID))
                {
                    pointDto1.DeleteStatus = 0;
                }
            }
        }
        // Added walls are hidden in 2D, flagged deleted, and their 3D walls turned off through
        // Set3DWallActive.
        if (addWalls != null && addWalls.Count > 0)
        {
            List<string> wallGUIDList = new List<string>();
            foreach (RoomWallDto wallDto in addWalls)
            {
                wallGUIDList.Add(wallDto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(false);
                }
            }
            foreach (RoomWallDto wallDto1 in ShareMethods.currentProgramData.WallList)
            {
                if (wallDto1.DeleteStatus != 1)
                {
                    if (wallGUIDList.Contains(wallDto1.gUID))
                    {
                        wallDto1.DeleteStatus = 1;
                        Set3DWallActive(wallDto1.gUID, false);
                    }
                }
            }
        }
        // Removed walls come back in 2D, in 3D and in the data.
        if (delWalls != null && delWalls.Count > 0)
        {
            List<string> wallGUIDList = new List<string>();
            foreach (RoomWallDto wallDto in delWalls)
            {
                wallGUIDList.Add(wallDto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
            }
            foreach (RoomWallDto wallDto1 in ShareMethods.currentProgramData.WallList)
            {
                if (wallGUIDList.Contains(wallDto1.gUID))
                {
                    wallDto1.DeleteStatus = 0;
                    Set3DWallActive(wallDto1.gUID, true);
                }
            }
        }
        // After the flags change, CycleAllLine runs over the whole WallList and then the marking
        // lines are rebuilt, so the drawing follows the new DeleteStatus values.
        DrawHouseImage.current.CycleAllLine(ShareMethods.currentProgramData.WallList, true, true);
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }

    /// <summary>
    /// 重做
    /// </summary>
    /// <param name="addPoints"></param>
    /// <param name="delPoints"></param>
    /// <param name="addWalls"></param>
    /// <param name="delWalls"></param>
    private void RedoDrawRectRoom(List<RoomPointDto> addPoints, List<RoomPointDto> delPoints, List<RoomWallDto> addWalls, List<RoomWallDto> delWalls)
    {
        // Exact reverse of UndoDrawRectRoom for each list, ending with the same redraw.
        if (addPoints != null && addPoints.Count > 0)
        {
            List<string> pointGUIDList = new List<string>();
            foreach (RoomPointDto pointDto in addPoints)
            {
                pointGUIDList.Add(pointDto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
                if (pointObj != null)
                {
                    pointObj.SetActive(true);
                }
            }
            foreach (RoomPointDto pointDto1 in ShareMethods.currentProgramData.PointList)
            {
                if (pointGUIDList.Contains(pointDto1.gUID))
                {
                    pointDto1.DeleteStatus = 0;
                }
            }
        }
        if (delPoints != null && delPoints.Count > 0)
        {
            List<string> pointGUIDList = new List<string>();
            foreach (RoomPointDto pointDto in delPoints)
            {
                pointGUIDList.Add(pointDto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
                if (pointObj != null)
                {
                    pointObj.SetActive(false);
                }
            }
            foreach (RoomPointDto pointDto1 in ShareMethods.currentProgramData.PointList)
            {
                if (pointDto1.DeleteStatus != 1)
                {
                    if (pointGUIDList.Contains(pointDto1.gUID))
                    {
                        pointDto1.DeleteStatus = 1;
                    }
                }
            }
        }
        if (addWalls != null && addWalls.Count > 0)
        {
            List<string> wallGUIDList = new List<string>();
            foreach (RoomWallDto wallDto in addWalls)
            {
                wallGUIDList.Add(wallDto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
            }
            foreach (RoomWallDto wallDto1 in ShareMethods.currentProgramData.WallList)
            {
                if (wallGUIDList.Contains(wallDto1.gUID))
                {
                    wallDto1.DeleteStatus = 0;
                    Set3DWallActive(wallDto1.gUID, true);
                }
            }
        }
        if (delWalls != null && delWalls.Count > 0)
        {
            List<string> wallGUIDList = new List<string>();
            foreach (RoomWallDto wallDto in delWalls)
            {
                wallGUIDList.Add(wallDto.gUID);
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(false);
                }
            }
            foreach (RoomWallDto wallDto1 in ShareMethods.currentProgramData.WallList)
            {
                if (wallDto1.DeleteStatus != 1)
                {
                    if (wallGUIDList.Contains(wallDto1.gUID))
                    {
                        wallDto1.DeleteStatus = 1;
                        Set3DWallActive(wallDto1.gUID, false);
                    }
                }
            }
        }
        DrawHouseImage.current.CycleAllLine(ShareMethods.currentProgramData.WallList, true, true);
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }

    /// <summary>
    /// 删除房间 撤销重做
    /// </summary>
    /// <param name="status"></param>
    /// <param name="_data"></param>
    private void UndoOrRedoDeleteRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        // DeleteRoom records hold delPoints, delWalls, delProducts, the group list, and the room
        // snapshot with its BoDaXian lines.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteRoom(_data, _data.delPoints, _data.delWalls, _data.delProducts);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteRoom(_data, _data.delPoints, _data.delWalls, _data.delProducts);
        }
    }

    /// <summary>
    /// 撤销
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="delPoints"></param>
    /// <param name="delWalls"></param>
    /// <param name="delPros"></param>
    private void UndoDeleteRoom(My2DUndoAndRedoData _data, List<RoomPointDto> delPoints, List<RoomWallDto> delWalls, List<RoomProductDto> delPros)
    {
        //撤销显示被删除家具
        if (delPros != null && delPros.Count > 0)
        {
            // Only products with no wallGUID are restored here. Products tied to a wall come back
            // through UndoDeleteWall below, which restores every product whose wallGUID contains
            // the wall's GUID.
            List<string> delProductGUIDList = new List<string>();
            foreach (RoomProductDto pro in delPros)
            {
                delProductGUIDList.Add(pro.gUID);
            }
            foreach (RoomProductDto _productDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_productDto == null)
                {
                    continue;
                }
                if (delProductGUIDList.Contains(_productDto.gUID))
                {
                    if ((_productDto.wallGUID == null || _productDto.wallGUID.Length == 0))
                    {
                        _productDto.DeleteStatus = 0;
                        GameObject obj3d = ShareMethods.GetProduct3DGObj(_productDto.gUID);
                        if (obj3d != null)
                        {
                            obj3d.SetActive(true);
                        }
                        GameObject obj2d = ShareMethods.GetProductGObj(_productDto.gUID);
                        if (obj2d != null)
                        {
                            obj2d.SetActive(true);
                        }
                    }
                }
            }
        }
        // Groups deleted with the room get DeleteStatus 0, and so do their sub products from
        // GetGroupSubProduct. Only the group node objects are shown here; the sub products only
        // have their flags changed.
        if (_data.houseGroupProList != null)
        {
            if (_data.houseGroupProList.Count > 0)
            {
                List<string> delGroupProGUIDList = new List<string>();
                foreach (HouseGroupProduct pro in _data.houseGroupProList)
                {
                    delGroupProGUIDList.Add(pro.GUID);
                }
                foreach (HouseGroupProduct _pro in ShareMethods.currentProgramData.groupProductList)
                {
                    if (delGroupProGUIDList.Contains(_pro.GUID))
                    {
                        _pro.DeleteStatus = 0;
                        List<string> subIDs = ShareMethods.shareMethods.GetGroupSubProduct(_pro);
                        if (subIDs != null && subIDs.Count > 0)
                        {
                            for (int i = 0; i < subIDs.Count; i++)
                            {
                                RoomProductDto _subPro = ShareMethods.GetProductDataByGUID(subIDs[i]);
                                if (_subPro != null)
                                {
                                    _subPro.DeleteStatus = 0;
                                }
                            }
                        }
                        GameObject obj2d = ShareMethods.shareMethods.getGroupNodeObjIn2D(_pro.GUID);
                        GameObject obj3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(_pro.GUID);
                        if (obj2d != null)
                        {
                            obj2d.SetActive(true);
                        }
                        if (obj3d != null)
                        {
                            obj3d.SetActive(true);
                        }
                    }
                }
            }
        }
        // delWalls is walked without a null test, so a DeleteRoom record needs that list;
        // InsertUndoAndRedo creates it whenever the caller passes one. delPoints is not read here,
        // because UndoDeleteWall brings back each wall's two end points.
        foreach (RoomWallDto _wall in delWalls)
        {
            UndoDeleteWall(_wall);
        }
        //撤销显示被删除波打线
        if (_data.roomDto != null)
        {
            // Each BoDaXian line of the recorded room is shown again and reassigned. The centre of
            // its points is scaled by ShareMethods.exceptNum and tested with
            // TriangleInPolygonOuterOther against each live room's walls; the first room for which
            // the test is false takes the line. The snapshot's BoDaXianList must be non-null,
            // since its Count is read.
            if (_data.roomDto.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto _BoDaXianDto in _data.roomDto.BoDaXianList)
                {
                    List<GameObject> objGroup = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(_BoDaXianDto, true);
                    for (int i = 0; i < objGroup.Count; i++)
                    {
                        if (objGroup[i] == null)
                        {
                            continue;
                        }
                        objGroup[i].SetActive(true);
                    }
                    List<Vector2> points = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(_BoDaXianDto.BoDaXianPoints, true);
                    if (points != null && points.Count > 0)
                    {
                        Vector2 centerPoint = ShareMethods.shareMethods.getCenterByPoints(points);
                        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
                        {
                            if (roomDto.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (!ShareMethods.TriangleInPolygonOuterOther(roomDto.WallGUIDList, new Vector2(centerPoint.x * ShareMethods.exceptNum, centerPoint.y * ShareMethods.exceptNum)))
                            {
                                _BoDaXianDto.RoomGUID = roomDto.gUID;
                                _BoDaXianDto.DeleteStatus = 0;
                                roomDto.BoDaXianList.Add(_BoDaXianDto);
                                // The record's room snapshot becomes a clone of the room that took
                                // the line, so a later redo hides the lines listed on that room.
                                _data.roomDto = roomDto.Clone();
                                break;
                            }
                        }
                    }
                    
                }
            }
        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// 重做
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="delPoints"></param>
    /// <param name="delWalls"></param>
    /// <param name="delPros"></param>
    private void RedoDeleteRoom(My2DUndoAndRedoData _data, List<RoomPointDto> delPoints, List<RoomWallDto> delWalls, List<RoomProductDto> delPros)
    {
        // Reapplies the room deletion. Points are hidden and flagged, walls flagged and redrawn,
        // products flagged and removed through ChangeProduct.DeleteFurniture, groups and their sub
        // products flagged with their nodes hidden, and the room's BoDaXian lines flagged and
        // hidden. The log lines mark each stage.
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom begin");
        if (delPoints != null && delPoints.Count > 0)
        {
            List<string> delPointGUIDList = new List<string>();
            foreach (RoomPointDto pointDto in delPoints)
            {
                delPointGUIDList.Add(pointDto.gUID);
                GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
                if (pointObj != null)
                {
                    pointObj.SetActive(false);
                }
            }
            foreach (RoomPointDto _point in ShareMethods.currentProgramData.PointList)
            {
                if (_point.DeleteStatus != 1)
                {
                    if (delPointGUIDList.Contains(_point.gUID))
                    {
                        _point.DeleteStatus = 1;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom delWalls");
        if (delWalls != null && delWalls.Count > 0)
        {
            List<string> delWallGUIDList = new List<string>();
            foreach (RoomWallDto wallDto in delWalls)
            {
                delWallGUIDList.Add(wallDto.gUID);
            }
            // Walls are only flagged here. ReloadAllWall below then redraws the listed walls from
            // their new flags.
            foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
            {
                if (_wall.DeleteStatus != 1)
                {
                    if (delWallGUIDList.Contains(_wall.gUID))
                    {
                        _wall.DeleteStatus = 1;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom ReloadAllWall");
        DrawHouseImage.current.ReloadAllWall(true, true, delWalls);
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom delPros");
        if (delPros != null && delPros.Count > 0)
        {
            List<string> delProductGUIDList = new List<string>();
            foreach (RoomProductDto pro in delPros)
            {
                delProductGUIDList.Add(pro.gUID);
            }
            // Unlike the undo, every listed product is removed, whether or not it has a wallGUID.
            // The 2D object goes to DeleteFurniture with (false, false).
            foreach (RoomProductDto _productDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (delProductGUIDList.Contains(_productDto.gUID))
                {
                    _productDto.DeleteStatus = 1;
                    GameObject obj2d = ShareMethods.GetProductGObj(_productDto.gUID);
                    if (obj2d != null)
                    {
                        ChangeProduct.Instance.DeleteFurniture(obj2d, false, false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom houseGroupProList");
        if (_data.houseGroupProList != null)
        {
            if (_data.houseGroupProList.Count > 0)
            {
                List<string> delGroupProGUIDList = new List<string>();
                foreach (HouseGroupProduct pro in _data.houseGroupProList)
                {
                    delGroupProGUIDList.Add(pro.GUID);
                }
                foreach (HouseGroupProduct pro in ShareMethods.currentProgramData.groupProductList)
                {
                    if (delGroupProGUIDList.Contains(pro.GUID))
                    {
                        pro.DeleteStatus = 1;
                        List<string> subIDs = ShareMethods.shareMethods.GetGroupSubProduct(pro);
                        if (subIDs != null && subIDs.Count > 0)
                        {
                            for (int i = 0; i < subIDs.Count; i++)
                            {
                                RoomProductDto _subPro = ShareMethods.GetProductDataByGUID(subIDs[i]);
                                if (_subPro != null)
                                {
                                    _subPro.DeleteStatus = 1;
                                }
                            }
                        }
                        GameObject obj2d = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
                        GameObject obj3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID);
                        if (obj2d != null)
                        {
                            obj2d.SetActive(false);
                        }
                        if (obj3d != null)
                        {
                            obj3d.SetActive(false);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom roomDto");
        if (_data.roomDto != null)
        {
            // The line objects are fetched with false here and with true in the undo.
            // getBoDaXianGroupObjs must return a list, because its Count is read without a null
            // test.
            if (_data.roomDto.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto _BoDaXianDto in _data.roomDto.BoDaXianList)
                {
                    _BoDaXianDto.DeleteStatus = 1;
                    List<GameObject> objGroup = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(_BoDaXianDto, false);
                    for (int i = 0; i < objGroup.Count; i++)
                    {
                        if (objGroup[i] == null)
                        {
                            continue;
                        }
                        objGroup[i].SetActive(false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteRoom end");
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }
    /// <summary>
    /// Used for both undo and redo of a floor change. The live room takes the recorded texture id
    /// and its floor is textured again. If no product exists for the recorded texture id, the floor
    /// is reset to the default material and the live texture id is cleared.
    /// </summary>
    private void UndoOrRedoAddFloor(RoomDto room)
    {
        Products _products = null;
        // A null or empty texture id leaves _products null, which leads to the default-material
        // branch below.
        if (room.floorTextureID != null && room.floorTextureID.Length > 0)
        {
            _products = CSencesController.Instance.fnGetProducts(room.floorTextureID);
        }
        RoomDto _room = null;
        foreach (RoomDto _roomDto in ShareMethods.currentProgramData.RoomList)
        {
            // A deleted room is skipped; if the recorded room is gone, there is nothing to texture.
            if (_roomDto.DeleteStatus == 1)
            {
                continue;
            }
            if (_roomDto.gUID == room.gUID)
            {
                _roomDto.floorTextureID = room.floorTextureID;
                _room = _roomDto;
                break;
            }
        }
        if (_room == null)
        {
            return;
        }
        // Example: a record holding texture id T for room R sets R's floorTextureID to T. If
        // fnGetProducts(T) returned a product, all 2D floors are retextured; otherwise R's floor
        // gets GlobalObject.defWallMat and its id is cleared. The floor object is used without a
        // null test.
        GameObject floorGobj = ShareMethods.GetFloorGObj(room.gUID);
        if (_products == null)
        {
            floorGobj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            _room.floorTextureID = null;
        }
        else
        {
            // The coroutine is started on DrawRoomScript, so it belongs to that component and
            // stops with it, not with this one.
            DrawRoomScript.drawRoomScript.StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
        }
    }

    /// <summary>
    /// Routes an AddFurniture record. productDto must be set. lastBeddingDto, when set, names an
    /// item whose objects UndoAddFurniture shows and RedoAddFurniture hides.
    /// </summary>
    private void UndoOrRedoAddFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddFurniture(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddFurniture(_data);
        }
    }

    /// <summary>
    /// Undoes an add by flagging every program product with the recorded GUID as deleted. For
    /// category id 3175 with a BeddingGUID longer than 5 characters, the product that BeddingGUID
    /// names loses its link back. If the record has lastBeddingDto, that product is linked to it
    /// instead and its objects are shown. Last, the 2D object goes through
    /// ChangeProduct.DeleteFurniture(false, false), and the GUID is destroyed in the 2D, 3D and
    /// waiting loading dictionaries.
    /// </summary>
    private void UndoAddFurniture(My2DUndoAndRedoData data)
    {
        RoomProductDto product = data.productDto;
        foreach (RoomProductDto _product in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (product.gUID == _product.gUID)
            {
                _product.DeleteStatus = 1;
                if (product.categoryID == 3175)
                {
                    if (product.BeddingGUID != null && product.BeddingGUID.Length > 5)
                    {
                        RoomProductDto bed = ShareMethods.GetProductDataByGUID(product.BeddingGUID);
                        if (bed != null)
                        {
                            bed.BeddingGUID = null;
                        }
                        if (data.lastBeddingDto != null)
                        {
                            bed.BeddingGUID = data.lastBeddingDto.gUID;
                            GameObject obj2d = ShareMethods.GetProductGObj(data.lastBeddingDto.gUID);
                            obj2d.SetActive(true);
                            GameObject obj3d = ShareMethods.GetProduct3DGObj(data.lastBeddingDto.gUID);
                            if (obj3d != null)
                            {
                                obj3d.SetActive(true);
                            }
                        }
                    }
                }
                // The loading-dictionary entries are cleared only when the 2D object exists.
                GameObject obj = ShareMethods.GetProductGObj(_product.gUID);
                if (obj != null)
                {
                    ChangeProduct.Instance.DeleteFurniture(obj, false, false);
                    DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(product.gUID);
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(product.gUID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Destroy(product.gUID);
                }
            }
        }
    }

    /// <summary>
    /// Redo marks the product live and shows both its objects. For category id 3175, the linked
    /// product gets a BeddingGUID pointing back at this one, and a recorded lastBeddingDto has its
    /// objects hidden again, reversing UndoAddFurniture. The 2D object of lastBeddingDto is used
    /// without a null test.
    /// </summary>
    private void RedoAddFurniture(My2DUndoAndRedoData data)
    {
        RoomProductDto product = data.productDto;
        foreach (RoomProductDto _product in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (product.gUID == _product.gUID)
            {
                _product.DeleteStatus = 0;
                GameObject obj3d = ShareMethods.GetProduct3DGObj(_product.gUID);
                if (obj3d != null)
                {
                    obj3d.SetActive(true);
                }
                GameObject obj2d = ShareMethods.GetProductGObj(_product.gUID);
                if (obj2d != null)
                {
                    obj2d.SetActive(true);
                }
                if (product.categoryID == 3175)
                {
                    if (product.BeddingGUID != null && product.BeddingGUID.Length > 5)
                    {
                        RoomProductDto bed = ShareMethods.GetProductDataByGUID(product.BeddingGUID);
                        if (bed != null)
                        {
                            bed.BeddingGUID = product.gUID;
                        }
                        if (data.lastBeddingDto != null)
                        {
                            GameObject obj2d1 = ShareMethods.GetProductGObj(data.lastBeddingDto.gUID);
                            obj2d1.SetActive(false);
                            GameObject obj3d1 = ShareMethods.GetProduct3DGObj(data.lastBeddingDto.gUID);
                            if (obj3d1 != null)
                            {
                                obj3d1.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undo and redo run the same steps. Each run swaps the recorded door, window or hole identity
    /// with the live one, so alternating calls flip between the two products.
    /// </summary>
    private void UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoReplaceDoorOrWin(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoReplaceDoorOrWin(_data);
        }
    }
    /// <summary>
    /// Works on the first of doorDto, winDto and holeDto that is set. The host wall comes from
    /// wallGUID, or from backWallGUID when wallGUID is null. The live element on that wall takes
    /// name, doorProductID, isGaiaDefault and originalSize from the record. Its state before the
    /// change is cloned into tempDto and stored as the record at the end, ready for the next call.
    /// </summary>
    private void UndoReplaceDoorOrWin(My2DUndoAndRedoData _data)
    {
        if (_data.doorDto != null)
        {
            RoomWallDto wallDto = null;
            if (_data.doorDto.wallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            }
            else if (_data.doorDto.backWallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.doorDto.backWallGUID);
            }
            if (wallDto != null)
            {
                RoomWallDoorDto tempDto = null;
                RoomWallDoorDto _doorDto = null;
                foreach (RoomWallDoorDto door in wallDto.WallDoorList)
                {
                    if (door.gUID == _data.doorDto.gUID)
                    {
                        tempDto = door.Clone();
                        _doorDto = door;
                        break;
                    }
                }
                // The recorded GUID must be in the wall's WallDoorList, because the match is used
                // here without a null test.
                _doorDto.name = _data.doorDto.name;
                _doorDto.doorProductID = _data.doorDto.doorProductID;
                _doorDto.isGaiaDefault = _data.doorDto.isGaiaDefault;
                _doorDto.originalSize = _data.doorDto.originalSize;
                // The old objects are both named GUID + "_3D". If the element was a default one
                // before (tempDto.isGaiaDefault), its 2D object is found by GUID under
                // accurateDraw2DParent; otherwise it is found by that name through
                // GetWinAndDoor2DGObj. The 3D object is found with GameObject.Find, which only
                // returns active objects. Destroy takes effect at the end of the frame.
                string _2dName = _data.doorDto.gUID + "_3D";
                if (tempDto.isGaiaDefault)
                {
                    GameObject _2d = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.doorDto.gUID);
                    Destroy(_2d);
                }
                else
                {
                    GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_2dName);
                    Destroy(temp2d);
                }
                GameObject temp3d = GameObject.Find(_2dName);
                Destroy(temp3d);

                // New visuals follow the new flag. A default element gets its double-face
                // attachment drawn on its GaiaWall when an attachment exists for the GUID. A
                // product element gets a 2D loading box for the Products that fnGetProducts
                // returns.
                if (_doorDto.isGaiaDefault)
                {
                    DoubleFaceAttachment dfAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_doorDto.gUID);
                    if (dfAttachment != null)
                    {
                        GaiaWall gaiaWall1 = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallDto.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(dfAttachment, gaiaWall1);
                    }
                }
                else
                {
                    Products product = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_doorDto, null, null, product);
                }
                // Storing the prior live state makes the next call, redo after undo or undo after
                // redo, swap back.
                _data.doorDto = tempDto;
            }
        }
        else if (_data.winDto != null)
        {
            // Window branch: the same steps against WallWindowList, with the window passed as the
            // second argument of CreateDoorWinLoadingBoxIn2D.
            RoomWallDto wallDto = null;
            if (_data.winDto.wallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            }
            else if (_data.winDto.backWallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.winDto.backWallGUID);
            }
            if (wallDto != null)
            {
                RoomWallWindowDto tempDto = null;
                RoomWallWindowDto _winDto = null;
                foreach (RoomWallWindowDto door in wallDto.WallWindowList)
                {
                    if (door.gUID == _data.winDto.gUID)
                    {
                        tempDto = door.Clone();
                        _winDto = door;
                        break;
                    }
                }
                _winDto.name = _data.winDto.name;
                _winDto.doorProductID = _data.winDto.doorProductID;
                _winDto.isGaiaDefault = _data.winDto.isGaiaDefault;
                _winDto.originalSize = _data.winDto.originalSize;
                string _2dName = _data.winDto.gUID + "_3D";
                if (tempDto.isGaiaDefault)
                {
                    GameObject _2d = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.winDto.gUID);
                    Destroy(_2d);
                }
                else
                {
                    GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_2dName);
                    Destroy(temp2d);
                }
                GameObject temp3d = GameObject.Find(_2dName);
                Destroy(temp3d);

                if (_winDto.isGaiaDefault)
                {
                    DoubleFaceAttachment dfAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_winDto.gUID);
                    if (dfAttachment != null)
                    {
                        GaiaWall gaiaWall1 = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallDto.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(dfAttachment, gaiaWall1);
                    }
                }
                else
                {
                    Products product = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _winDto, null, product);
                }
                _data.winDto = tempDto;
            }
        }
        else if (_data.holeDto != null)
        {
            // Hole branch: the old 2D object is always looked up by GUID + "_3D" through
            // GetWinAndDoor2DGObj, whatever the previous default flag. The hole goes in as the
            // third argument.
            RoomWallDto wallDto = null;
            if (_data.holeDto.wallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            }
            else if (_data.holeDto.backWallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.holeDto.backWallGUID);
            }
            if (wallDto != null)
            {
                RoomWallHoleDto tempDto = null;
                RoomWallHoleDto _holeDto = null;
                foreach (RoomWallHoleDto door in wallDto.WallHoleList)
                {
                    if (door.gUID == _data.holeDto.gUID)
                    {
                        tempDto = door.Clone();
                        _holeDto = door;
                        break;
                    }
                }
                _holeDto.name = _data.holeDto.name;
                _holeDto.doorProductID = _data.holeDto.doorProductID;
                _holeDto.isGaiaDefault = _data.holeDto.isGaiaDefault;
                _holeDto.originalSize = _data.holeDto.originalSize;
                string _2dName = _data.holeDto.gUID + "_3D";
                GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_2dName);
                Destroy(temp2d);
                GameObject temp3d = GameObject.Find(_2dName);
                Destroy(temp3d);

                if (_holeDto.isGaiaDefault)
                {
                    DoubleFaceAttachment dfAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_holeDto.gUID);
                    if (dfAttachment != null)
                    {
                        GaiaWall gaiaWall1 = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallDto.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(dfAttachment, gaiaWall1);
                    }
                }
                else
                {
                    Products product = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _holeDto, product);
                }
                _data.holeDto = tempDto;
            }
        }
    }
    /// <summary>
    /// Same code as UndoReplaceDoorOrWin. After an undo the record holds the replaced state, so
    /// running this puts the replacement back.
    /// </summary>
    private void RedoReplaceDoorOrWin(My2DUndoAndRedoData _data)
    {
        if (_data.doorDto != null)
        {
            RoomWallDto wallDto = null;
            if (_data.doorDto.wallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            }
            else if (_data.doorDto.backWallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.doorDto.backWallGUID);
            }
            if (wallDto != null)
            {
                RoomWallDoorDto tempDto = null;
                RoomWallDoorDto _doorDto = null;
                foreach (RoomWallDoorDto door in wallDto.WallDoorList)
                {
                    if (door.gUID == _data.doorDto.gUID)
                    {
                        tempDto = door.Clone();
                        _doorDto = door;
                        break;
                    }
                }
                _doorDto.name = _data.doorDto.name;
                _doorDto.doorProductID = _data.doorDto.doorProductID;
                _doorDto.isGaiaDefault = _data.doorDto.isGaiaDefault;
                _doorDto.originalSize = _data.doorDto.originalSize;
                string _2dName = _data.doorDto.gUID + "_3D";
                if (tempDto.isGaiaDefault)
                {
                    GameObject _2d = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.doorDto.gUID);
                    Destroy(_2d);
                }
                else
                {
                    GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_2dName);
                    Destroy(temp2d);
                }
                GameObject temp3d = GameObject.Find(_2dName);
                Destroy(temp3d);

                if (_doorDto.isGaiaDefault)
                {
                    DoubleFaceAttachment dfAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_doorDto.gUID);
                    if (dfAttachment != null)
                    {
                        GaiaWall gaiaWall1 = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallDto.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(dfAttachment, gaiaWall1);
                    }
                }
                else
                {
                    Products product = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_doorDto, null, null, product);
                }
                _data.doorDto = tempDto;
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallDto wallDto = null;
            if (_data.winDto.wallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            }
            else if (_data.winDto.backWallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.winDto.backWallGUID);
            }
            if (wallDto != null)
            {
                RoomWallWindowDto tempDto = null;
                RoomWallWindowDto _winDto = null;
                foreach (RoomWallWindowDto door in wallDto.WallWindowList)
                {
                    if (door.gUID == _data.winDto.gUID)
                    {
                        tempDto = door.Clone();
                        _winDto = door;
                        break;
                    }
                }
                _winDto.name = _data.winDto.name;
                _winDto.doorProductID = _data.winDto.doorProductID;
                _winDto.isGaiaDefault = _data.winDto.isGaiaDefault;
                _winDto.originalSize = _data.winDto.originalSize;
                string _2dName = _data.winDto.gUID + "_3D";
                if (tempDto.isGaiaDefault)
                {
                    GameObject _2d = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _data.winDto.gUID);
                    Destroy(_2d);
                }
                else
                {
                    GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_2dName);
                    Destroy(temp2d);
                }
                GameObject temp3d = GameObject.Find(_2dName);
                Destroy(temp3d);

                if (_winDto.isGaiaDefault)
                {
                    DoubleFaceAttachment dfAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_winDto.gUID);
                    if (dfAttachment != null)
                    {
                        GaiaWall gaiaWall1 = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallDto.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(dfAttachment, gaiaWall1);
                    }
                }
                else
                {
                    Products product = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _winDto, null, product);
                }
                _data.winDto = tempDto;
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallDto wallDto = null;
            if (_data.holeDto.wallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            }
            else if (_data.holeDto.backWallGUID != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(_data.holeDto.backWallGUID);
            }
            if (wallDto != null)
            {
                RoomWallHoleDto tempDto = null;
                RoomWallHoleDto _holeDto = null;
                foreach (RoomWallHoleDto hole in wallDto.WallHoleList)
                {
                    if (hole.gUID == _data.holeDto.gUID)
                    {
                        tempDto = hole.Clone();
                        _holeDto = hole;
                        break;
                    }
                }
                _holeDto.name = _data.holeDto.name;
                _holeDto.doorProductID = _data.holeDto.doorProductID;
                _holeDto.isGaiaDefault = _data.holeDto.isGaiaDefault;
                _holeDto.originalSize = _data.holeDto.originalSize;
                string _2dName = _data.holeDto.gUID + "_3D";
                GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_2dName);
                Destroy(temp2d);
                GameObject temp3d = GameObject.Find(_2dName);
                Destroy(temp3d);

                if (_holeDto.isGaiaDefault)
                {
                    DoubleFaceAttachment dfAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_holeDto.gUID);
                    if (dfAttachment != null)
                    {
                        GaiaWall gaiaWall1 = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallDto.gUID);
                        AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(dfAttachment, gaiaWall1);
                    }
                }
                else
                {
                    Products product = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _holeDto, product);
                }
                _data.holeDto = tempDto;
            }
        }
    }

    /// <summary>
    /// AddDoorOrWin records carry one of doorDto, winDto or holeDto, checked in that order.
    /// </summary>
    private void UndoOrRedoAddDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoAddDoorOrWin(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoAddDoorOrWin(_data);
        }
    }

    /// <summary>
    /// Removes the added element by its bare GUID through ChangeDoorWin.delete_DoorAndWindow with
    /// false. It then drops any pending load for that GUID from waitingLoadDic, testing ContainsKey
    /// first.
    /// </summary>
    private void UndoAddDoorOrWin(My2DUndoAndRedoData _data)
    {
        string name = string.Empty;
        if (_data.doorDto != null)
        {
            name = _data.doorDto.gUID;
        }
        else if (_data.winDto != null)
        {
            name = _data.winDto.gUID;
        }
        else if (_data.holeDto != null)
        {
            name = _data.holeDto.gUID;
        }
        this.cChangeDoorWin.delete_DoorAndWindow(name, false);
        if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(name))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Remove(name);
        }
    }

    /// <summary>
    /// Brings the element back. It is looked up by GUID across the walls, flagged live, its 2D
    /// object (by GUID) and 3D object (by GUID + "_3D") are shown, and the host wall's opening mesh
    /// is rebuilt. The 2D object must exist, because it is activated without a null test. Nothing
    /// happens if the element is on no wall.
    /// </summary>
    private void RedoAddDoorOrWin(My2DUndoAndRedoData _data)
    {
        RoomWallDto _wallDto = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto _door = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wallDto, out _door);
            if (_door != null)
            {
                _door.DeleteStatus = 0;
                ShareMethods.GetWinAndDoor2DGObj(_data.doorDto.gUID).SetActive(true);
                GameObject obj = ShareMethods.GetWinAndDoor2DGObj(_data.doorDto.gUID + "_3D");
                if (obj != null)
                {
                    obj.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
            }
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto _window = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wallDto, out _window);
            if (_window != null)
            {
                _window.DeleteStatus = 0;
                ShareMethods.GetWinAndDoor2DGObj(_data.winDto.gUID).SetActive(true);
                GameObject obj = ShareMethods.GetWinAndDoor2DGObj(_data.winDto.gUID + "_3D");
                if (obj != null)
                {
                    obj.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto _Hole = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _wallDto, out _Hole);
            if (_Hole != null)
            {
                _Hole.DeleteStatus = 0;
                ShareMethods.GetWinAndDoor2DGObj(_data.holeDto.gUID).SetActive(true);
                GameObject obj = ShareMethods.GetWinAndDoor2DGObj(_data.holeDto.gUID + "_3D");
                if (obj != null)
                {
                    obj.SetActive(true);
                }
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
            }
        }
    }

    /// <summary>
    /// Swaps a door, window or hole between its recorded place and its live place, which may be on
    /// another wall. The record's wallGUID, distanceFromStart and marginFloor go to the live
    /// element, and the live values go back into the record, so each call reverses the last.
    /// Example: recorded wall A at 1200 and live wall B at 800 give live A at 1200 and a record of
    /// B at 800.
    /// </summary>
    private void UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        RoomWallDto _currentWall = null;
        RoomWallDto _newWall = null;
        GameObject win3d = null;
        GameObject win2d = null;
        RoomWallDoorDto inputDoor = null;
        RoomWallWindowDto inputWindow = null;
        RoomWallHoleDto inputHole = null;

        if (_data.doorDto != null)
        {
            RoomWallDoorDto curDoorDto = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _currentWall, out curDoorDto);
            // Returns without any change if the element is on no wall.
            if (curDoorDto == null)
            {
                return;
            }
            inputDoor = curDoorDto;

            double realdistanceFromStart = _data.doorDto.distanceFromStart;
            double realMarginFloor = _data.doorDto.marginFloor;

            // _newWall is the recorded wall and _currentWall the one holding the element now. The
            // record's wallGUID must name an existing wall.
            _newWall = ShareMethods.GetWallDataByGUID(_data.doorDto.wallGUID);
            _data.doorDto.distanceFromStart = curDoorDto.distanceFromStart;
            _data.doorDto.marginFloor = curDoorDto.marginFloor;
            _data.doorDto.wallGUID = _currentWall.gUID; 

            curDoorDto.distanceFromStart = realdistanceFromStart;
            curDoorDto.marginFloor = realMarginFloor;
            curDoorDto.wallGUID = _newWall.gUID;

            // The position along the new wall from its start is computed after the swap, so it
            // uses the restored distance.
            Vector2 doorLocation = ShareMethods.GetDisStartPointLocation(_newWall.gUID, curDoorDto.distanceFromStart);
            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(_newWall, out startPoint, out endPoint);
            if (startPoint == null || endPoint == null)
            {
                return;
            }
            Vector2 startLocation = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 endLocation = new Vector2((float)endPoint.x, (float)endPoint.y);
            // The wall's angle from start to end sets the 2D rotation below, plus 180 degrees.
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startLocation, endLocation);

            // When the element moves between walls, it leaves the old wall's WallDoorList and
            // joins the new one. Both steps are guarded by Contains, so the element never appears
            // twice in a list.
            if (_currentWall.gUID != _newWall.gUID)
            {
                if (_currentWall.WallDoorList.Contains(curDoorDto))
                {
                    _currentWall.WallDoorList.Remove(curDoorDto);
                }
                if (!_newWall.WallDoorList.Contains(curDoorDto))
                {
                    _newWall.WallDoorList.Add(curDoorDto);
                }
            }

            // The 2D object is parented to the new wall's object and placed in that wall's local
            // space: x and y from the location along the wall, z from marginFloor.
            GameObject oldWallObj = ShareMethods.GetWallGObj(_newWall);
            win2d = ShareMethods.GetWinAndDoor2DGObj(curDoorDto.gUID);
            if (win2d != null)
            {
                if (oldWallObj != null)
                {
                    win2d.transform.parent = oldWallObj.transform;
                }
                win2d.transform.localPosition = new Vector3(doorLocation.x, doorLocation.y, (float)curDoorDto.marginFloor);
                win2d.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, wallAngle + 180f));
            }

            // In 3D, the plan x and y become x and z under the 3D wall, and marginFloor becomes y,
            // all divided by ShareMethods.exceptNum. The 3D wall object is used without a null
            // test.
            win3d = ShareMethods.GetWinAndDoor3DGObj(curDoorDto.gUID);
            if (win3d != null)
            {
                GameObject _3DWallObj = ShareMethods.GetWall3DGObj(_newWall);
                win3d.transform.parent = _3DWallObj.transform;
                win3d.transform.localPosition = new Vector3(doorLocation.x / ShareMethods.exceptNum, ((float)curDoorDto.marginFloor / ShareMethods.exceptNum), doorLocation.y / ShareMethods.exceptNum);
            }
        }
        else if (_data.winDto != null)
        {
            // Window branch: the same swap and placement against WallWindowList.
            RoomWallWindowDto curWinDto = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _currentWall, out curWinDto);
            if (curWinDto == null)
            {
                return;
            }

            double realdistanceFromStart = _data.winDto.distanceFromStart;
            double realMarginFloor = _data.winDto.marginFloor;

            _newWall = ShareMethods.GetWallDataByGUID(_data.winDto.wallGUID);
            inputWindow = curWinDto;
            _data.winDto.distanceFromStart = curWinDto.distanceFromStart;
            _data.winDto.marginFloor = curWinDto.marginFloor;
            _data.winDto.wallGUID = _currentWall.gUID;

            curWinDto.distanceFromStart = realdistanceFromStart;
            curWinDto.marginFloor = realMarginFloor;
            curWinDto.wallGUID = _newWall.gUID;

            Vector2 doorLocation = ShareMethods.GetDisStartPointLocation(_newWall.gUID, curWinDto.distanceFromStart);
            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(_newWall, out startPoint, out endPoint);
            if (startPoint == null || endPoint == null)
            {
                return;
            }
            Vector2 startLocation = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 endLocation = new Vector2((float)endPoint.x, (float)endPoint.y);
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startLocation, endLocation);

            if (_currentWall.gUID != _newWall.gUID)
            {
                if (_currentWall.WallWindowList.Contains(curWinDto))
                {
                    _currentWall.WallWindowList.Remove(curWinDto);
                }
                if (!_newWall.WallWindowList.Contains(curWinDto))
                {
                    _newWall.WallWindowList.Add(curWinDto);
                }
            }

            GameObject oldWallObj = ShareMethods.GetWallGObj(_newWall);
            win2d = ShareMethods.GetWinAndDoor2DGObj(curWinDto.gUID);
            if (win2d != null)
            {
                if (oldWallObj != null)
                {
                    win2d.transform.parent = oldWallObj.transform;
                }
                win2d.transform.localPosition = new Vector3(doorLocation.x, doorLocation.y, (float)curWinDto.marginFloor);
                win2d.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, wallAngle + 180f));
            }

            win3d = ShareMethods.GetWinAndDoor3DGObj(curWinDto.gUID);
            if (win3d != null)
            {
                GameObject _3DWallObj = ShareMethods.GetWall3DGObj(_newWall);
                win3d.transform.parent = _3DWallObj.transform;
                win3d.transform.localPosition = new Vector3(doorLocation.x / ShareMethods.exceptNum, ((float)curWinDto.marginFloor / ShareMethods.exceptNum), doorLocation.y / ShareMethods.exceptNum);
            }
        }
        else if (_data.holeDto != null)
        {
            // Hole branch: the same swap and placement against WallHoleList.
            RoomWallHoleDto curHoleDto = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _currentWall, out curHoleDto);

            if (curHoleDto == null)
            {
                return;
            }

            double realdistanceFromStart = _data.holeDto.distanceFromStart;
            double realMarginFloor = _data.holeDto.marginFloor;

            _newWall = ShareMethods.GetWallDataByGUID(_data.holeDto.wallGUID);
            inputHole = curHoleDto;
            _data.holeDto.distanceFromStart = curHoleDto.distanceFromStart;
            _data.holeDto.marginFloor = curHoleDto.marginFloor;
            _data.holeDto.wallGUID = _currentWall.gUID;

            curHoleDto.distanceFromStart = realdistanceFromStart;
            curHoleDto.marginFloor = realMarginFloor;
            curHoleDto.wallGUID = _newWall.gUID;

            Vector2 doorLocation = ShareMethods.GetDisStartPointLocation(_newWall.gUID, curHoleDto.distanceFromStart);

            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(_newWall, out startPoint, out endPoint);
            if (startPoint == null || endPoint == null)
            {
                return;
            }
            Vector2 startLocation = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 endLocation = new Vector2((float)endPoint.x, (float)endPoint.y);
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startLocation, endLocation);

            if (_currentWall.gUID != _newWall.gUID)
            {
                if (_currentWall.WallHoleList.Contains(curHoleDto))
                {
                    _currentWall.WallHoleList.Remove(curHoleDto);
                }
                if (!_newWall.WallHoleList.Contains(curHoleDto))
                {
                    _newWall.WallHoleList.Add(curHoleDto);
                }
            }

            GameObject oldWallObj = ShareMethods.GetWallGObj(_newWall);
            win2d = ShareMethods.GetWinAndDoor2DGObj(curHoleDto.gUID);
            if (win2d != null)
            {
                if (oldWallObj != null)
                {
                    win2d.transform.parent = oldWallObj.transform;
                }
                win2d.transform.localPosition = new Vector3(doorLocation.x, doorLocation.y, (float)curHoleDto.marginFloor);
                win2d.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, wallAngle + 180f));
            }

            win3d = ShareMethods.GetWinAndDoor3DGObj(curHoleDto.gUID);
            if (win3d != null)
            {
                GameObject _3DWallObj = ShareMethods.GetWall3DGObj(_newWall);
                win3d.transform.parent = _3DWallObj.transform;
                win3d.transform.localPosition = new Vector3(doorLocation.x / ShareMethods.exceptNum, ((float)curHoleDto.marginFloor / ShareMethods.exceptNum), doorLocation.y / ShareMethods.exceptNum);
            }
        }

        // The wall the element came from, and the target wall if different, have their opening meshes rebuilt.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_currentWall);
        if (_newWall != null && _currentWall != null && _newWall.gUID != _currentWall.gUID)
        {
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_newWall);
        }
    }

    /// <summary>
    /// Moves, turns or mirrors one product back to the recorded state and stores the live state in
    /// the record. productDto is the record's copy: its coordinate ("x_y"), FlipStatus and angle
    /// are read first, then overwritten with the live product's values, so the next call goes the
    /// other way. Returns at once if the product has no 2D object.
    /// </summary>
    private void UndoOrRedoChangeFurniture(UndoOrRedoStatus status, RoomProductDto productDto, UndoOrRedoType dataType, My2DUndoAndRedoData _data)
    {
        GameObject productGObj = ShareMethods.GetProductGObj(productDto.gUID);
        if (productGObj == null)
        {
            return;
        }
        // float.Parse below uses the current culture, as does the string concatenation that writes
        // coordinates in this class. The coordinate needs at least two parts.
        string[] str_curProductCoord = productDto.coordinate.Split(new char[] { '_' });
        string FlipStatus = productDto.FlipStatus;
        double angle = productDto.angle;
        double curAngle = 0;
        // Bedding link. On undo, a recorded lastBeddingDto is shown and marked live, and the
        // product named by the record's productDto.BeddingGUID is linked to it. On redo it is
        // hidden and flagged, and that product is linked to the record's own product. The target
        // of BeddingGUID must exist, since it is used without a null test.
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (_data.lastBeddingDto != null)
            {
                GameObject obj = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                if (obj != null)
                {
                    obj.SetActive(true);
                }
                GameObject obj3d = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                if (obj3d != null)
                {
                    obj3d.SetActive(true);
                }
                RoomProductDto beddingPro = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                if (beddingPro != null)
                {
                    beddingPro.DeleteStatus = 0;
                    RoomProductDto bedProPro = ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID);
                    bedProPro.BeddingGUID = beddingPro.gUID;
                }
            }
        }
        else
        {
            if (_data.lastBeddingDto != null)
            {
                GameObject obj = ShareMethods.GetProductGObj(_data.lastBeddingDto.gUID);
                if (obj != null)
                {
                    obj.SetActive(false);
                }
                GameObject obj3d = ShareMethods.GetProduct3DGObj(_data.lastBeddingDto.gUID);
                if (obj3d != null)
                {
                    obj3d.SetActive(false);
                }
                RoomProductDto beddingPro = ShareMethods.GetProductDataByGUID(_data.lastBeddingDto.gUID);
                if (beddingPro != null)
                {
                    beddingPro.DeleteStatus = 1;
                    RoomProductDto bedProPro = ShareMethods.GetProductDataByGUID(_data.productDto.BeddingGUID);
                    bedProPro.BeddingGUID = _data.productDto.gUID;
                }
            }
        }
        // Finds the live, non-deleted product and copies its coordinate, flip and angle into the
        // record. curAngle keeps the live angle for the rotation below; it stays 0 if no product
        // matches.
        foreach (RoomProductDto _productDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_productDto.DeleteStatus == 1)
            {
                continue;
            }
            if (_productDto.gUID == productDto.gUID)
            {
                curAngle = _productDto.angle;
                productDto.coordinate = _productDto.coordinate;
                productDto.FlipStatus = _productDto.FlipStatus;
                productDto.angle = _productDto.angle;
                break;
            }
        }
        // The 2D object takes the recorded position with z fixed at -6, then MoveProductEnd(false)
        // settles it. While distance measuring is on, MoveProductEnd runs twice.
        productGObj.transform.localPosition = new Vector3(float.Parse(str_curProductCoord[0]), float.Parse(str_curProductCoord[1]), -6f);
        if (ShareMethods.shareMethods.isMeasuringDistance)
        {
            CHouse2D.cHouse2D.MoveProductEnd(productGObj, false);
        }
        CHouse2D.cHouse2D.MoveProductEnd(productGObj, false);
        FurnitureInfo3D info = productGObj.GetComponent<FurnitureInfo3D>();
        if (info == null)
        {
            return;
        }
        // The product data is found again through the FurnitureInfo3D on the 2D object. Its
        // coordinate is rewritten from the final 2D position, which MoveProductEnd may have
        // changed.
        RoomProductDto pro = ShareMethods.GetProductDataByGUID(info.myProGUID);
        if (pro == null)
        {
            return;
        }
        pro.coordinate = productGObj.transform.localPosition.x + "_" + productGObj.transform.localPosition.y;
        GameObject proObj3d = ShareMethods.GetProduct3DGObj(info.myProGUID);
        if (proObj3d != null)
        {
            // 3D position: the 2D x and y divided by exceptNum become x and z, and marginFloor
            // divided by exceptNum becomes y. The room id changes only when the 3D object exists
            // and GetLoactionInRoomInside returns a room.
            proObj3d.transform.localPosition = new Vector3(productGObj.transform.localPosition.x / ShareMethods.exceptNum, (float)productDto.marginFloor / ShareMethods.exceptNum, productGObj.transform.localPosition.y / ShareMethods.exceptNum);
            string RoomGroupId = ShareMethods.GetLoactionInRoomInside(new Vector2(productGObj.transform.localPosition.x, productGObj.transform.localPosition.y));
            if (RoomGroupId != null)
            {
                pro.RoomDtoGuid = RoomGroupId;
            }
        }

        // Example for a rotation: live angle 90, recorded 30. Undo turns back by 90 − 30 = 60 to
        // reach 30 and stores 90 in the record. Redo then applies 90 through fnRotateProduct.
        if (dataType == UndoOrRedoType.RotationFurniture)
        {
            if (status == UndoOrRedoStatus.UndoStatus)
            {
                // Undo turns back by the rotation made (the live angle read in the loop less the
                // recorded one). Redo applies the recorded absolute angle through ChangeProduct.
                UndoRotateProduct(productGObj, curAngle - angle);
            }
            else
            {
                ChangeProduct.Instance.fnRotateProduct(productGObj, angle, false, false);
            }
        }
        // The recorded FlipStatus is applied for every record type using this method, not only
        // mirror records, so a move or turn keeps or restores the recorded flip.
        ChangeProduct.Instance.FurnitureMirrorImage(FlipStatus, productGObj, false, false);
    }
    //撤销操作 此方法只是设置 X.Y角度信息
    private void UndoRotateProduct(GameObject proObj, double angle)
    {
        // Turns by a difference, not to an absolute angle. Returns if the object, its
        // FurnitureInfo3D or its product data is missing.
        if (proObj == null)
        {
            return;
        }
        FurnitureInfo3D info = proObj.GetComponent<FurnitureInfo3D>();
        if (info == null)
        {
            return;
        }
        RoomProductDto pro = ShareMethods.GetProductDataByGUID(info.myProGUID);
        if (pro == null)
        {
            return;
        }
        // The new local z is the current world z less the angle: world z 90 with angle 60 gives
        // 30, and pro.angle reads back 30. localEulerAngles returns values from 0 to 360, so a
        // result of -30 is stored as 330.
        proObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, proObj.transform.rotation.eulerAngles.z - (float)angle));
        pro.angle = proObj.transform.localEulerAngles.z;

        GameObject proObj3d = ShareMethods.GetProduct3DGObj(pro.gUID);
        if (proObj3d != null)
        {
            // The first 3D child is turned by +angle about y, the opposite sign to the 2D z
            // change.
            proObj3d.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, proObj3d.transform.GetChild(0).rotation.eulerAngles.y + (float)angle, 0));
        }
    }

    /// <summary>
    /// DeleteFurniture records hold the deleted product in productDto.
    /// </summary>
    private void UndoOrRedoDeleteFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteFurniture(_data.productDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteFurniture(_data.productDto);
        }
    }

    /// <summary>
    /// Restores a deleted product. It sets the flag to 0 and shows the 3D and 2D objects. For
    /// category id 3175, the product named by BeddingGUID is linked back to it. Last, its productID
    /// goes to addProToUsed. Null list entries and a null record are skipped.
    /// </summary>
    private void UndoDeleteFurniture(RoomProductDto _proData)
    {
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proDto != null && _proData != null)
            {
                if (_proData.gUID == proDto.gUID)
                {
                    proDto.DeleteStatus = 0;
                    GameObject proObj3D = ShareMethods.GetProduct3DGObj(proDto.gUID);
                    if (proObj3D != null)
                    {
                        proObj3D.SetActive(true);
                    }
                    GameObject proObj = ShareMethods.GetProductGObj(proDto.gUID);
                    if (proObj != null)
                    {
                        proObj.SetActive(true);
                    }
                    if (_proData.categoryID == 3175)
                    {
                        if (_proData.BeddingGUID != null && _proData.BeddingGUID.Length > 5)
                        {
                            RoomProductDto pr = ShareMethods.GetProductDataByGUID(_proData.BeddingGUID);
                            if (pr != null)
                            {
                                pr.BeddingGUID = _proData.gUID;
                            }
                        }
                    }
                    ShareMethods.shareMethods.addProToUsed(_proData.productID);
                }
            }
        }
    }

    /// <summary>
    /// Deletes again: sets the flag to 1 and passes the 2D object to
    /// ChangeProduct.DeleteFurniture(false, false).
    /// </summary>
    private void RedoDeleteFurniture(RoomProductDto _proData)
    {
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proData.gUID == proDto.gUID)
            {
                proDto.DeleteStatus = 1;
                GameObject proObj = ShareMethods.GetProductGObj(proDto.gUID);
                if (proObj != null)
                {
                    ChangeProduct.Instance.DeleteFurniture(proObj, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Swaps a wall between its recorded and live positions, together with the walls, points and
    /// rooms the move changed. The recorded start is pointDto: the move vector is recorded start
    /// minus live start, and pointDto then takes the live start, so the next call moves back.
    /// Example: recorded x 1000 and live x 1300 give disX −300 and a record of 1300. The door and
    /// window 3D refresh begins here and ends after the move.
    /// </summary>
    private void UndoOrRedoMoveWall(My2DUndoAndRedoData _data)
    {
        List<GameObject> listDo = ShareMethods.BeginRefreshDoorAndWinTo3D(_data.wallDto.gUID);
        GameObject moveWallObj = ShareMethods.GetWallGObj(_data.wallDto);
        RoomPointDto wallStartPoint = null;
        RoomPointDto wallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(_data.wallDto, out wallStartPoint, out wallEndPoint);
        float disX = (float)(_data.pointDto.x - wallStartPoint.x);
        float disY = (float)(_data.pointDto.y - wallStartPoint.y);
        _data.pointDto.x = wallStartPoint.x;
        _data.pointDto.y = wallStartPoint.y;
        // Every wall in the program is set live if its GUID is in addWalls and deleted otherwise,
        // and its 2D object is shown or hidden to match. So addWalls must list every wall that
        // should exist after the step.
        foreach (RoomWallDto _wallDto in ShareMethods.currentProgramData.WallList)
        {
            bool isExist = false;
            RoomWallDto recordedWall = null;
            foreach (RoomWallDto wallDto in _data.addWalls)
            {
                if (_wallDto.gUID == wallDto.gUID)
                {
                    isExist = true;
                    recordedWall = wallDto;
                    break;
                }
            }
            if (isExist)
            {
                _wallDto.DeleteStatus = 0;
                // The move may have joined the wall's ends onto other corners (MoveWallEnd): the
                // recorded ends come back with it.
                _wallDto.BeginPointGUID = recordedWall.BeginPointGUID;
                _wallDto.EndPointGUID = recordedWall.EndPointGUID;
            }
            else
            {
                _wallDto.DeleteStatus = 1;
            }
            // Walls the move merged away or made are shown or hidden with their flags.
            GameObject wallObj = ShareMethods.GetWallGObj(_wallDto);
            if (wallObj != null)
            {
                wallObj.SetActive(isExist);
            }
        }
        // Points follow the same rule with addPoints. InsertUndoAndRedo creates addPoints only
        // when the caller passes items, so a MoveWall record needs at least one; otherwise this
        // loop reads null.
        foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
        {
            bool isExist = false;
            foreach (RoomPointDto _pointDto in _data.addPoints)
            {
                if (pointDto.gUID == _pointDto.gUID)
                {
                    isExist = true;
                    break;
                }
            }
            if (isExist)
            {
                pointDto.DeleteStatus = 0;
            }
            else
            {
                pointDto.DeleteStatus = 1;
            }
            GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
            if (pointObj != null)
            {
                pointObj.SetActive(isExist);
            }
        }
        // Rooms in currentRooms whose GUIDs are missing from RoomList are appended as the recorded
        // objects. Rooms already present are not replaced.
        List<RoomDto> currRoomList = new List<RoomDto>();
        foreach (RoomDto room in _data.currentRooms)
        {
            bool isExist = false;
            foreach (RoomDto tp in ShareMethods.currentProgramData.RoomList)
            {
                if (tp.gUID == room.gUID)
                {
                    isExist = true;
                    break;
                }
            }
            if (!isExist)
            {
                currRoomList.Add(room);
            }
        }
        ShareMethods.currentProgramData.RoomList.AddRange(currRoomList);
        // The wall object is moved by the vector, then MoveWallEnd finishes it as it does after a
        // drag.
        this.MoveWall_Undo(moveWallObj, new Vector3(disX, disY, 0), _data.currentRooms);
        DrawRoomScript.drawRoomScript.MoveWallEnd(moveWallObj);
        // As at the end of the drag: a redo that lays the wall over another wall merges them again.
        DrawRoomScript.drawRoomScript.DeleteOverlapWall(moveWallObj);
        ShareMethods.EndRefreshDoorAndWinTo3D(_data.wallDto.gUID, listDo);
    }
    #region 移动墙线撤销
    /// <summary>
    /// Moves both ends of a wall by moveDistance, unless a moved end would land within MIN_DIS (20)
    /// of a neighbouring point. For the start, walls in GetWallsByPoint's first list are measured
    /// against their EndPointGUID point, and walls in the second list against their BeginPointGUID
    /// point. The end point is checked the same way only while the move is still allowed. Example:
    /// a start moved to (1000, 500) with such a point at (1010, 500) is 10 away, so neither end
    /// moves.
    /// </summary>
    public void MoveWall_Undo(GameObject curMoverWallGObj, Vector3 moveDistance, List<RoomDto> cRooms)
    {
        ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo begin");
        // Any line following the mouse is cleared first, even when the wall object is null.
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        if (curMoverWallGObj == null)
        {
            return;
        }
        RoomWallDto _wall = null;
        _wall = ShareMethods.GetWallDataByGUID_UndoAndRedo(curMoverWallGObj.name);
        List<RoomWallDto> allWallList = new List<RoomWallDto>();
        if (_wall != null)
        {
            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(_wall, out startPoint, out endPoint);
            bool isMove = true;
            float MIN_DIS = 20;
            if (startPoint != null)
            {
                float moveStartX = (float)startPoint.x + moveDistance.x;
                float moveStartY = (float)startPoint.y + moveDistance.y;
                List<RoomWallDto> startEndWalls = null;
                List<RoomWallDto> startStartWalls = null;
                ShareMethods.GetWallsByPoint(startPoint, out startEndWalls, out startStartWalls);
                // allWallList gathers the walls at each end that is checked, for the redraw. When
                // the start check fails, the end point's walls are not added.
                allWallList.AddRange(startEndWalls);
                allWallList.AddRange(startStartWalls);
                foreach (RoomWallDto wall in startEndWalls)
                {
                    RoomPointDto wallBeginPoint = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
                    float dis1 = Vector2.Distance(new Vector2(moveStartX, moveStartY), new Vector2((float)wallBeginPoint.x, (float)wallBeginPoint.y));
                    if (Mathf.Abs(dis1) <= MIN_DIS)
                    {
                        isMove = false;
                        break;
                    }
                }
                if (isMove)
                {
                    foreach (RoomWallDto wall in startStartWalls)
                    {
                        RoomPointDto wallEndPoint = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
                        float dis1 = Vector2.Distance(new Vector2(moveStartX, moveStartY), new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y));
                        if (Mathf.Abs(dis1) <= MIN_DIS)
                        {
                            isMove = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without a start or end point the wall does not move, but the refresh and redraw
                // below still run.
                isMove = false;
            }

            if (endPoint != null)
            {
                if (isMove)
                {
                    float moveEndX = (float)endPoint.x + moveDistance.x;
                    float moveEndY = (float)endPoint.y + moveDistance.y;
                    List<RoomWallDto> endEndWalls = null;
                    List<RoomWallDto> endStartWalls = null;
                    ShareMethods.GetWallsByPoint(endPoint, out endEndWalls, out endStartWalls);
                    allWallList.AddRange(endEndWalls);
                    allWallList.AddRange(endStartWalls);
                    foreach (RoomWallDto wall in endEndWalls)
                    {
                        RoomPointDto wallBeginPoint = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
                        float dis1 = Vector2.Distance(new Vector2(moveEndX, moveEndY), new Vector2((float)wallBeginPoint.x, (float)wallBeginPoint.y));
                        if (Mathf.Abs(dis1) <= MIN_DIS)
                        {
                            isMove = false;
                            break;
                        }
                    }
                    if (isMove)
                    {
                        foreach (RoomWallDto wall in endStartWalls)
                        {
                            RoomPointDto wallEndPoint = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
                            float dis1 = Vector2.Distance(new Vector2(moveEndX, moveEndY), new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y));
                            if (Mathf.Abs(dis1) <= MIN_DIS)
                            {
                                isMove = false;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                isMove = false;
            }
            if (isMove)
            {
                if (startPoint != null && endPoint != null)
                {
                    GameObject startPointGObj = ShareMethods.GetPointGObj(startPoint);
                    startPoint.x = startPoint.x + moveDistance.x;
                    startPoint.y = startPoint.y + moveDistance.y;
                    if (startPointGObj != null)
                    {
                        // Point markers sit at z -15 in the plan.
                        startPointGObj.transform.localPosition = new Vector3((float)startPoint.x, (float)startPoint.y, -15);
                    }

                    GameObject endPointGObj = ShareMethods.GetPointGObj(endPoint);
                    endPoint.x = endPoint.x + moveDistance.x;
                    endPoint.y = endPoint.y + moveDistance.y;
                    if (endPointGObj != null)
                    {
                        endPointGObj.transform.localPosition = new Vector3((float)endPoint.x, (float)endPoint.y, -15);
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo RefreshDoorAndWinLocationTo2D");
            // Door and window positions on the wall are refreshed in 2D, then the collected walls
            // are redrawn, whether or not the ends moved.
            ShareMethods.RefreshDoorAndWinLocationTo2D(_wall);
            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo ReloadAllWall");
            DrawHouseImage.current.ReloadAllWall(true, true, allWallList);
            ShareMethods.shareMethods.AddLogStrMessage("MoveWall_Undo end");
        }
    }
    void CheckWallOverlap_UndoAndRedo(GameObject curMoverWallGObj, List<RoomDto> currentRooms)
    {
        RoomWallDto statWall = ShareMethods.GetWallDataByGUID_UndoAndRedo(curMoverWallGObj.name);
        RoomPointDto startPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(statWall, out startPoint, out endPoint);
        List<string> walls = new List<string>();
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room.WallGUIDList.Contains(curMoverWallGObj.name))
            {
                foreach (string wall in room.WallGUIDList)
                {
                    if (!walls.Contains(wall))
                    {
                        walls.Add(wall);
                    }
                }
            }
        }
        List<string> roomGUIDs = new List<string>();
        for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
        {
            if (startPoint != null && ShareMethods.currentProgramData.RoomList[i].DeleteStatus == 0 && ShareMethods.currentProgramData.RoomList[i].PointGUIDList.Contains(startPoint.gUID))
            {
                roomGUIDs.Add(ShareMethods.currentProgramData.RoomList[i].gUID);
            }
        }
        List<string> currRoomGUIDs = new List<string>();
        for (int i = 0; i < currentRooms.Count; i++)
        {
            currRoomGUIDs.Add(currentRooms[i].gUID);
        }
        string hasRoomGUID = string.Empty;
        if (currRoomGUIDs != null && currRoomGUIDs.Count > 0 && roomGUIDs != null && roomGUIDs.Count > 0)
        {
            foreach (string str in roomGUIDs)
            {
                if (!currRoomGUIDs.Contains(str))
                {
                    hasRoomGUID = str;
                }
            }
        }
        if (hasRoomGUID != string.Empty)
        {
            RoomDto _moveRoom = ShareMethods.GetRoomDtoDataByGUID(hasRoomGUID);
            if (_moveRoom.PointGUIDList.Contains(startPoint.gUID))
            {
                _moveRoom.PointGUIDList.Remove(startPoint.gUID);
            }
            if (_moveRoom.PointGUIDList.Contains(endPoint.gUID))
            {
                _moveRoom.PointGUIDList.Remove(endPoint.gUID);
            }
        }
    }
    #endregion
    /// <summary>
    /// Swaps a corner point between its recorded and live positions and repairs walls the move
    /// split or merged. The walls touching the point come from both GetWallsByPoint lists, and a
    /// door and window 3D refresh begins for each, keyed by wall GUID. Dictionary.Add throws if one
    /// GUID appears twice. addWalls are the walls to begin at the point again, and delWalls the
    /// walls to end there.
    /// </summary>
    private void UndoOrRedoMovePoint(My2DUndoAndRedoData _data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint begin");
        Dictionary<string, List<GameObject>> allDoorAndWinList = new Dictionary<string, List<GameObject>>();
        List<RoomWallDto> allWallList = new List<RoomWallDto>();
        List<RoomWallDto> _startEndWalls = null;
        List<RoomWallDto> _stEndWalls = null;
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint allWallList");
        ShareMethods.GetWallsByPoint(_data.pointDto, out _startEndWalls, out _stEndWalls);
        if(_startEndWalls != null && _startEndWalls.Count > 0)
        {
            allWallList.AddRange(_startEndWalls);
        }
        if (_stEndWalls != null && _stEndWalls.Count > 0)
        {
            allWallList.AddRange(_stEndWalls);
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint allWallList end");
        foreach (RoomWallDto wallDto in allWallList)
        {
            if (wallDto == null)
            {
                continue;
            }
            allDoorAndWinList.Add(wallDto.gUID, ShareMethods.BeginRefreshDoorAndWinTo3D(wallDto.gUID));
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint allWallList end");
        GameObject _pointObj = null;
        RoomPointDto _point = null;
        if (_data.pointDto != null)
        {
            _pointObj = ShareMethods.GetPointGObj(_data.pointDto);
            _point = ShareMethods.GetPointDataByGUID(_data.pointDto.gUID);
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint _point_point");
        //判断是否删除一个点--会影响3水平墙一垂直墙
        if (_data.addWalls == null)
        {
            // Null lists become empty lists so the counts below work; the record keeps the empty
            // lists.
            _data.addWalls = new List<RoomWallDto>();
        }
        if (_data.delWalls == null)
        {
            _data.delWalls = new List<RoomWallDto>();
        }
        // When the number of walls at the point differs from the number recorded, the extra walls
        // are treated as pieces of a split. Example: 3 walls at the point and 1 recorded. The
        // recorded one is normalWall, the other wall that begins at the point is leftWall, and the
        // one that ends there is rightWall.
        if (allWallList.Count != _data.addWalls.Count + _data.delWalls.Count)
        {
            RoomWallDto leftWall = null;
            RoomWallDto rightWall = null;
            RoomWallDto normalWall = null;
            foreach (RoomWallDto wall in allWallList)
            {
                bool contain = false;
                foreach (RoomWallDto _wall in _data.addWalls)
                {
                    if (wall.gUID == _wall.gUID)
                    {
                        contain = true;
                    }
                }
                foreach (RoomWallDto _wall in _data.delWalls)
                {
                    if (wall.gUID == _wall.gUID)
                    {
                        contain = true;
                    }
                }
                if (contain)
                {
                    normalWall = wall;
                }
            }
            if (normalWall != null)
            {
                if (_point != null)
                {
                    foreach (RoomWallDto wall in allWallList)
                    {
                        if (wall == null)
                        {
                            continue;
                        }
                        if (wall.gUID != normalWall.gUID)
                        {
                            if (wall.BeginPointGUID == _point.gUID)
                            {
                                leftWall = wall;
                            }
                            if (wall.EndPointGUID == _point.gUID)
                            {
                                rightWall = wall;
                            }
                        }
                    }
                }
            }
            // When both pieces are found, a deleted wall joining leftWall's end point and
            // rightWall's begin point, in either direction, is restored with its 3D wall. Both
            // pieces are then flagged deleted.
            if (leftWall != null && rightWall != null)
            {
                foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
                {
                    if (wallDto.DeleteStatus == 1)
                    {
                        if (wallDto.BeginPointGUID == leftWall.EndPointGUID && wallDto.EndPointGUID == rightWall.BeginPointGUID || wallDto.EndPointGUID == leftWall.EndPointGUID && wallDto.BeginPointGUID == rightWall.BeginPointGUID)
                        {
                            wallDto.DeleteStatus = 0;
                            Set3DWallActive(wallDto.gUID, true);
                            break;
                        }
                    }
                }
                RoomWallDto _leftWall = ShareMethods.GetWallDataByGUID(leftWall.gUID);
                RoomWallDto _rightWall = ShareMethods.GetWallDataByGUID(rightWall.gUID);
                if (_leftWall != null)
                {
                    _leftWall.DeleteStatus = 1;
                }
                if (_rightWall != null)
                {
                    _rightWall.DeleteStatus = 1;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint addWalls");
        // Recorded walls are attached to the point again: addWalls begin there and delWalls end
        // there.
        foreach (RoomWallDto addWall in _data.addWalls)
        {
            RoomWallDto _addWall = ShareMethods.GetWallDataByGUID(addWall.gUID);
            if (_addWall != null && _point != null)
            {
                _addWall.BeginPointGUID = _point.gUID;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint delWalls");
        foreach (RoomWallDto delWall in _data.delWalls)
        {
            RoomWallDto _delWall = ShareMethods.GetWallDataByGUID(delWall.gUID);
            if (_delWall != null && _point != null)
            {
                _delWall.EndPointGUID = _point.gUID;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint pointGObj");
        // If the point has no object, the recorded point objects are reactivated, and the last one
        // in the list stands in as the point object. delPointGObjs must then be set, because it is
        // walked without a null test.
        if (_pointObj == null)
        {
            foreach (GameObject pointobj in _data.delPointGObjs)
            {
                _pointObj = pointobj;
                if (_pointObj != null)
                {
                    pointobj.SetActive(true);
                }
            }
        }
        else
        {
            _pointObj.SetActive(true);
        }
        if (_point != null)
        {
            _point.DeleteStatus = 0;
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint pointDto");
        // Other recorded points swap x and y with their live copies.
        if (_data.addPoints != null)
        {
            if (_data.addPoints.Count > 0)
            {
                foreach (RoomPointDto pointDto in _data.addPoints)
                {
                    if (pointDto == null)
                    {
                        continue;
                    }
                    RoomPointDto _pointDto = ShareMethods.GetPointDataByGUID(pointDto.gUID);
                    if (_pointDto != null)
                    {
                        double x = _pointDto.x;
                        double y = _pointDto.y;
                        _pointDto.x = pointDto.x;
                        _pointDto.y = pointDto.y;
                        pointDto.x = x;
                        pointDto.y = y;
                    }
                }
            }
        }
        // The point object moves to the recorded position and the record takes the live position.
        // Then the walls are redrawn, MovePoint and MovePointEnd run on the point object, and each
        // wall's door and window refresh ends. All of this happens only when both the point object
        // and its data are found.
        if (_data.pointDto != null)
        {
            if (_pointObj != null)
            {
                if (_point != null)
                {
                    _pointObj.transform.localPosition = new Vector3((float)_data.pointDto.x, (float)_data.pointDto.y, _pointObj.transform.localPosition.z);
                    _data.pointDto.x = _point.x;
                    _data.pointDto.y = _point.y;
                    ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint ReloadAllWall");
                    DrawHouseImage.current.ReloadAllWall(true, true, allWallList);
                    DrawRoomScript.drawRoomScript.MovePoint(_pointObj, true, false);
                    DrawRoomScript.drawRoomScript.MovePointEnd(_pointObj);
                    foreach (RoomWallDto _wall in allWallList)
                    {
                        if (_wall == null)
                        {
                            continue;
                        }
                        if (allDoorAndWinList.ContainsKey(_wall.gUID))
                        {
                            ShareMethods.EndRefreshDoorAndWinTo3D(_wall.gUID, allDoorAndWinList[_wall.gUID]);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoMovePoint end");
    }

    /// <summary>
    /// Swaps a wall's thickness with the recorded one. The recorded value times 10 goes to
    /// ChangeWallThickness, so a recorded 24 passes 240. The record takes the live thickness before
    /// that call.
    /// </summary>
    private void UndoOrRedoWallThickness(My2DUndoAndRedoData _data)
    {
        float _thickness = (float)_data.wallDto.thickness * 10;
        // ChangeWallThickness changes the chosen wall: the recorded wall is chosen for it and the
        // choice given back afterwards.
        GameObject chosenWall = DrawRoomScript.drawRoomScript.currentChooseWall;
        foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
        {
            if (_wall.DeleteStatus != 1)
            {
                if (_wall.gUID == _data.wallDto.gUID)
                {
                    _data.wallDto.thickness = _wall.thickness;
                    DrawRoomScript.drawRoomScript.currentChooseWall = ShareMethods.GetWallGObj(_wall);
                    break;
                }
            }
        }
        // false is passed as the second argument. The previous choice is put back straight after,
        // so the user's selection is unchanged.
        DrawRoomScript.drawRoomScript.ChangeWallThickness(_thickness, false);
        DrawRoomScript.drawRoomScript.currentChooseWall = chosenWall;
    }

    /// <summary>
    /// DeleteWall records hold the wall in wallDto.
    /// </summary>
    private void UndoOrRedoDeleteWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteWall(_data.wallDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteWall(_data.wallDto);
        }
    }
    /// <summary>
    /// Brings back a deleted wall and the items on it. The wall and its two end points are flagged
    /// live and shown, and the 3D wall is turned on. All lines are redrawn, and wall-linked
    /// products are restored in the data and in 3D. The objects from GetWallTiJiaoXianAndDingXian
    /// for "a" and "b" are shown, and each YaoXian entry is restored with its WallTex object.
    /// Everything after the wall lookup needs both end points.
    /// </summary>
    private void UndoDeleteWall(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeleteWall begin");
        RoomWallDto _curWall = null;
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto.gUID == _wall.gUID)
            {
                wallDto.DeleteStatus = 0;
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
                _curWall = wallDto;
                break;
            }
        }
        RoomPointDto _stStartPoint = null;
        RoomPointDto _stEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint_UndoAndRedo(_curWall, out _stStartPoint, out _stEndPoint);
        if (_stStartPoint != null && _stEndPoint != null)
        {
            GameObject startPointObj = ShareMethods.GetPointGObj(_stStartPoint);
            if (startPointObj != null)
            {
                startPointObj.SetActive(true);
            }
            _stStartPoint.DeleteStatus = 0;
            GameObject endPointObj = ShareMethods.GetPointGObj(_stEndPoint);
            if (endPointObj != null)
            {
                endPointObj.SetActive(true);
            }
            _stEndPoint.DeleteStatus = 0;
            Set3DWallActive(_curWall.gUID, true);

            DrawHouseImage.current.CycleAllLine(ShareMethods.currentProgramData.WallList, true, true);
            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

            foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // wallGUID.Contains is a substring test, not equality. Only the 3D object is shown
                // here.
                if (proDto != null && proDto.wallGUID != null && proDto.wallGUID.Contains(_curWall.gUID))
                {
                    proDto.DeleteStatus = 0;
                    if (ShareMethods.GetProduct3DGObj(proDto.gUID) != null)
                    {
                        GameObject obj3d = ShareMethods.GetProduct3DGObj(proDto.gUID);
                        if (obj3d != null)
                        {
                            obj3d.SetActive(true);
                        }
                    }
                }
            }

            GameObject tiJiaoObj = null;
            GameObject dingObj = null;
            ShareMethods.GetWallTiJiaoXianAndDingXian(_curWall.gUID, "a", out tiJiaoObj, out dingObj);
            if (tiJiaoObj != null)
            {
                tiJiaoObj.SetActive(true);
            }
            if (dingObj != null)
            {
                dingObj.SetActive(true);
            }
            ShareMethods.GetWallTiJiaoXianAndDingXian(_curWall.gUID, "b", out tiJiaoObj, out dingObj);
            if (tiJiaoObj != null)
            {
                tiJiaoObj.SetActive(true);
            }
            if (dingObj != null)
            {
                dingObj.SetActive(true);
            }

            if (_curWall.YaoXianList != null && _curWall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto dto in _curWall.YaoXianList)
                {
                    dto.DeleteStatus = 0;
                    GameObject objYaoXian = ShareMethods.GetProduct3DGObj(dto.GUID);
                    GameObject objYaoXianTex = ShareMethods.GetProduct3DGObj(dto.WallTex.GUID);
                    if (objYaoXian != null)
                    {
                        objYaoXian.SetActive(true);
                    }
                    if (objYaoXianTex != null)
                    {
                        objYaoXianTex.SetActive(true);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("UndoDeleteWall end");
    }
    /// <summary>
    /// Deletes the wall again through DrawRoomScript.DeleteWall(false, true).
    /// </summary>
    private void RedoDeleteWall(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoDeleteWall !!!!!");
        DrawRoomScript.drawRoomScript.DeleteWall(ShareMethods.GetWallGObj(_wall), false, true);
    }

    /// <summary>
    /// DeletePoint records hold the removed point in pointDto, the removed wall in wallDto, and, as
    /// a live reference, the wall to re-attach in currentWallDto.
    /// </summary>
    private void UndoOrRedoDeletePoint(UndoOrRedoStatus status,My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeletePoint(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeletePoint(_data);
        }
    }

    /// <summary>
    /// Restores the point and the recorded wall, then re-attaches currentWallDto. The ends of the
    /// recorded wallDto are read. If currentWallDto begins at that wall's end point, it now begins
    /// at the restored point; otherwise it now ends there. Since currentWallDto is the live wall,
    /// this edits program data directly. Only the restored wall is redrawn.
    /// </summary>
    private void UndoDeletePoint(My2DUndoAndRedoData _data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeletePoint begin");
        RoomPointDto _point = null;
        foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
        {
            if (pointDto.gUID == _data.pointDto.gUID)
            {
                pointDto.DeleteStatus = 0;
                GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
                if (pointObj != null)
                {
                    pointObj.SetActive(true);
                }
                _point = pointDto;
                break;
            }
        }
        List<RoomWallDto> tempList = new List<RoomWallDto>();
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto.gUID == _data.wallDto.gUID)
            {
                wallDto.DeleteStatus = 0;
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
                tempList.Add(wallDto);
                break;
            }
        }
        RoomPointDto _startPoint = null;
        RoomPointDto _endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_data.wallDto, out _startPoint, out _endPoint);
        if (_startPoint != null && _endPoint != null)
        {
            if (_data.currentWallDto.BeginPointGUID == _endPoint.gUID)
            {
                _data.currentWallDto.BeginPointGUID = _point.gUID;
            }
            else
            {
                _data.currentWallDto.EndPointGUID = _point.gUID;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeletePoint ReloadAllWall");
        DrawHouseImage.current.ReloadAllWall(true, true, tempList);
        ShareMethods.shareMethods.AddLogStrMessage("UndoDeletePoint end");
    }
    /// <summary>
    /// Deletes the point again through DeleteSinglePoint with false.
    /// </summary>
    private void RedoDeletePoint(My2DUndoAndRedoData _data)
    {
        DrawRoomScript.drawRoomScript.DeleteSinglePoint(ShareMethods.GetPointGObj(_data.pointDto),false);
    }


    /// <summary>
    /// SplitWall records hold the original wall in wallDto and the split point in pointDto.
    /// </summary>
    private void UndoOrRedoSplitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoSplitWall(_data.wallDto, _data.pointDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoSplitWall(_data.wallDto, _data.pointDto,_data);
        }
    }

    /// <summary>
    /// Undoes a split. Any pending draw point is cleared, and every wall at the split point is
    /// deleted through DeleteWall(false, false). The point is flagged deleted and hidden, and the
    /// original wall is restored through UndoDeleteWall. The pieces and the original wall are
    /// redrawn with ReloadAllWall(false, true).
    /// </summary>
    private void UndoSplitWall(RoomWallDto _wall, RoomPointDto _point)
    {
        List<RoomWallDto> splitWalls = new List<RoomWallDto>();
        DrawRoomScript.drawRoomScript.undoDrawPoint(null);
        ShareMethods.shareMethods.AddLogStrMessage("UndoSplitWall start!!!!!");
        List<RoomWallDto> startEndWallList = null;
        List<RoomWallDto> startStartWallList = null;
        ShareMethods.GetWallsByPoint(_point, out startEndWallList, out startStartWallList);
        foreach (RoomWallDto wallDto in startEndWallList)
        {
            GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
            DrawRoomScript.drawRoomScript.DeleteWall(wallObj, false, false);
            splitWalls.Add(wallDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("UndoSplitWall !!!!!");
        foreach (RoomWallDto wallDto in startStartWallList)
        {
            GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
            DrawRoomScript.drawRoomScript.DeleteWall(wallObj, false, false);
            splitWalls.Add(wallDto);
        }
        if (_point != null)
        {
            foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
            {
                if (pointDto.gUID == _point.gUID)
                {
                    pointDto.DeleteStatus = 1;
                }
            }
            GameObject pointObj = ShareMethods.GetPointGObj(_point);
            if (pointObj != null)
            {
                pointObj.SetActive(false);
            }
        }
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto.gUID == _wall.gUID)
            {
                splitWalls.Add(wallDto);
                break;
            }
        }
        UndoDeleteWall(_wall);
        DrawHouseImage.current.ReloadAllWall(false, true, splitWalls);
        ShareMethods.shareMethods.AddLogStrMessage("UndoSplitWall end!!!!!");
    }
    /// <summary>
    /// Redoes a split. The point is restored, the original wall is flagged deleted and hidden in 2D
    /// and 3D, and deleted walls at the point come back when their other end is live. Example: a
    /// deleted wall from the point to a live corner is restored, while one whose other end is
    /// deleted stays deleted.
    /// </summary>
    private void RedoSplitWall(RoomWallDto _wall, RoomPointDto _point, My2DUndoAndRedoData _data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall begin");
        List<RoomWallDto> splitWalls = new List<RoomWallDto>();
        splitWalls.Add(_wall);
        foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
        {
            if (pointDto.gUID == _point.gUID)
            {
                pointDto.DeleteStatus = 0;
            }
        }
        GameObject pointObj = ShareMethods.GetPointGObj(_point);
        if (pointObj != null)
        {
            pointObj.SetActive(true);
        }

        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall WallList");
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto.gUID == _wall.gUID)
            {
                wallDto.DeleteStatus = 1;
                GameObject wallObj2 = ShareMethods.GetWallGObj(wallDto);
                if (wallObj2 != null)
                {
                    wallObj2.SetActive(false);
                }
                foreach (GameObject objWall in CHouse3D.all3DWallParent)
                {
                    if (objWall.name.Contains(wallDto.gUID))
                    {
                        objWall.SetActive(false);
                        break;
                    }
                }
                break;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall _delWall");
        List<RoomWallDto> _beginWallList = new List<RoomWallDto>();
        List<RoomWallDto> _endWallList = new List<RoomWallDto>();
        // Walls that begin at the point go into one list and walls that end there into the other;
        // the begin test is checked first.
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto.DeleteStatus == 1)
            {
                if (wallDto.BeginPointGUID == _point.gUID)
                {
                    _beginWallList.Add(wallDto);
                }
                else if (wallDto.EndPointGUID == _point.gUID)
                {
                    _endWallList.Add(wallDto);
                }
            }
        }
        splitWalls.AddRange(_beginWallList);
        splitWalls.AddRange(_endWallList);
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall _beginWallList");
        foreach (RoomWallDto wallDto in _beginWallList)
        {
            RoomPointDto _pointDto = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);
            if (_pointDto.DeleteStatus == 0)
            {
                wallDto.DeleteStatus = 0;
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
                foreach (GameObject objWall in CHouse3D.all3DWallParent)
                {
                    if (objWall.name.Contains(wallDto.gUID))
                    {
                        objWall.SetActive(true);
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall _endWallList");
        foreach (RoomWallDto wallDto in _endWallList)
        {
            RoomPointDto _pointDto = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
            if (_pointDto.DeleteStatus == 0)
            {
                wallDto.DeleteStatus = 0;
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    wallObj.SetActive(true);
                }
                foreach (GameObject objWall in CHouse3D.all3DWallParent)
                {
                    if (objWall.name.Contains(wallDto.gUID))
                    {
                        objWall.SetActive(true);
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall ReloadAllWall");
        DrawHouseImage.current.ReloadAllWall(true, true, splitWalls);
        ShareMethods.shareMethods.AddLogStrMessage("RedoSplitWall end");
    }

    /// <summary>
    /// Applies the recorded FlipStatus to a door or window through
    /// ChangeDoorWin.mirror_DoorAndWindow with (true, true). Holes are not handled here.
    /// </summary>
    private void UndoOrRedoSMirrorDoorWin(My2DUndoAndRedoData _data)
    {
        RoomWallDto wallDto = null;
        RoomWallDoorDto doorDto = null;
        RoomWallWindowDto winDto = null;
        string status = string.Empty;
        if (_data.doorDto != null)
        {
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out wallDto, out doorDto);
            if (doorDto != null)
            {
                status = doorDto.FlipStatus;
                // Both branches apply the recorded flip and then store the previous live flip.
                this.cChangeDoorWin.mirror_DoorAndWindow(_data.doorDto.FlipStatus, _data.doorDto.gUID, true, true);
                _data.doorDto.FlipStatus = status;
            }
        }
        else if (_data.winDto != null)
        {
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out wallDto, out winDto);
            if (winDto != null)
            {
                status = winDto.FlipStatus;
                this.cChangeDoorWin.mirror_DoorAndWindow(_data.winDto.FlipStatus, _data.winDto.gUID, true, true);
                _data.winDto.FlipStatus = status;
            }
        }
    }

    /// <summary>
    /// DeleteDoorOrWin records hold one of doorDto, winDto or holeDto.
    /// </summary>
    private void UndoOrRedoDeleteDoorWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDeleteDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDeleteDoorOrWin(_data.doorDto, _data.winDto, _data.holeDto);
        }
    }
    /// <summary>
    /// Restores a deleted opening. The element is flagged live; it must still be on a wall, because
    /// the lookup result is used without a null test. Its 2D and 3D objects are shown, its product
    /// id goes to addProToUsed, and the host wall's opening mesh is rebuilt. Doors and windows find
    /// the 3D object as GUID + "_3D" through GetWinAndDoor2DGObj; holes use GetWinAndDoor3DGObj
    /// with the bare GUID.
    /// </summary>
    private void UndoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        RoomWallDto wallDto = null;
        if (_doorDto != null)
        {
            RoomWallDoorDto roomWallDoor = null;
            ShareMethods.GetDoorInWall(_doorDto.gUID, out wallDto, out roomWallDoor);
            roomWallDoor.DeleteStatus = 0;
            GameObject obj2d = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID);
            if (obj2d != null)
            {
                obj2d.SetActive(true);
            }
            GameObject obj = ShareMethods.GetWinAndDoor2DGObj(_doorDto.gUID + "_3D");
            if (obj != null)
            {
                obj.SetActive(true);
            }
            ShareMethods.shareMethods.addProToUsed(roomWallDoor.doorProductID);
        }
        else if (_winDto != null)
        {
            RoomWallWindowDto roomWallWin = null;
            ShareMethods.GetWindowInWall(_winDto.gUID, out wallDto, out roomWallWin);
            roomWallWin.DeleteStatus = 0;
            GameObject obj2d = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID);
            if (obj2d != null)
            {
                obj2d.SetActive(true);
            }
            GameObject obj = ShareMethods.GetWinAndDoor2DGObj(_winDto.gUID + "_3D");
            if (obj != null)
            {
                obj.SetActive(true);
            }
            ShareMethods.shareMethods.addProToUsed(_winDto.doorProductID);
        }
        else if (_holeDto != null)
        {
            RoomWallHoleDto roomWallHole = null;
            ShareMethods.GetHoleInWall(_holeDto.gUID, out wallDto, out roomWallHole);
            roomWallHole.DeleteStatus = 0;
            GameObject obj2d = ShareMethods.GetWinAndDoor2DGObj(_holeDto.gUID);
            if (obj2d != null)
            {
                obj2d.SetActive(true);
            }
            GameObject obj = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID);
            if (obj != null)
            {
                obj.SetActive(true);
            }
            ShareMethods.shareMethods.addProToUsed(_holeDto.doorProductID);
        }
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
    }
    /// <summary>
    /// Deletes again by looking up GUID + "_3D" with GetWinAndDoor3DGObj and passing that object's
    /// name to delete_DoorAndWindow. If the object is not found, nothing is deleted.
    /// </summary>
    private void RedoDeleteDoorOrWin(RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto)
    {
        GameObject obj = null;
        if (_doorDto != null)
        {
            obj = ShareMethods.GetWinAndDoor3DGObj(_doorDto.gUID + "_3D");
        }
        else if (_winDto != null)
        {
            obj = ShareMethods.GetWinAndDoor3DGObj(_winDto.gUID + "_3D");
        }
        else if (_holeDto != null)
        {
            obj = ShareMethods.GetWinAndDoor3DGObj(_holeDto.gUID + "_3D");
        }
        if (obj != null)
        {
            this.cChangeDoorWin.delete_DoorAndWindow(obj.name, false);
        }
    }
    /// <summary>
    /// Swaps realSize ("x_y_z") and marginFloor between the record and the live element, then
    /// rescales the 3D object found as GUID + "_3D" and redraws the 2D top image. The x scale is
    /// real x over original x, and the y scale is real z over original z. Each is multiplied by -1
    /// when the real x or y value is negative, and the z scale is kept. Example: original
    /// 900_120_2100 and real 800_120_2000 give about 0.889 and 0.952.
    /// </summary>
    private void UndoOrRedoChangeSizeWinAndDoorHole(My2DUndoAndRedoData _data)
    {
        RoomWallDto _wallDto = null;
        GameObject win3d = null;
        GameObject win2d = null;
        RoomWallDoorDto inputDoor = null;
        RoomWallWindowDto inputWindow = null;
        RoomWallHoleDto inputHole = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto _door = null;
            ShareMethods.GetDoorInWall(_data.doorDto.gUID, out _wallDto, out _door);
            if (_door != null)
            {
                string realSize = _data.doorDto.realSize;
                double marginFloor = _data.doorDto.marginFloor;
                _data.doorDto.realSize = _door.realSize;
                _data.doorDto.marginFloor = _door.marginFloor;
                _door.realSize = realSize;
                _door.marginFloor = marginFloor;
                inputDoor = _door;
                win3d = ShareMethods.GetProduct3DGObj(_door.gUID + "_3D");
                if (win3d != null)
                {
                    string[] origS = _door.originalSize.Split(new char[] { '_' });
                    Vector3 orgSize = new Vector3(float.Parse(origS[0]), float.Parse(origS[1]), float.Parse(origS[2]));
                    string[] _realS = _door.realSize.Split(new char[] { '_' });
                    Vector3 realSize1 = new Vector3(float.Parse(_realS[0]), float.Parse(_realS[1]), float.Parse(_realS[2]));
                    int orientX = (realSize1.x < 0) ? -1 : 1;
                    int orientY = (realSize1.y < 0) ? -1 : 1;
                    if (win3d != null)
                    {
                        Vector3 scaleVec = win3d.transform.localScale;
                        win3d.transform.localScale = new Vector3(realSize1[0] / orgSize[0] * orientX, realSize1[2] / orgSize[2] * orientY, scaleVec.z);
                        // The 3D height above the floor is marginFloor divided by exceptNum.
                        win3d.transform.localPosition = new Vector3(win3d.transform.localPosition.x, (float)_door.marginFloor / ShareMethods.exceptNum, win3d.transform.localPosition.z);
                    }
                    GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_door.gUID);
                    win2d = temp2d;
                    Products product = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
                    if (temp2d != null)
                    {
                        // The 2D image gets the product's CategoryID, or 0 when there is no
                        // product, plus the real x and y truncated to int. This and the 3D change
                        // happen only when the 3D object exists.
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(temp2d, product == null ? 0 : product.CategoryID, (int)float.Parse(_realS[0]), (int)float.Parse(_realS[1]));
                    }
                }
            }
        }
        else if (_data.winDto != null)
        {
            // Window branch: the same swap, but the window lookup result is used without a null
            // test.
            RoomWallWindowDto _Win = null;
            ShareMethods.GetWindowInWall(_data.winDto.gUID, out _wallDto, out _Win);
            string realSize = _data.winDto.realSize;
            double marginFloor = _data.winDto.marginFloor;
            _data.winDto.realSize = _Win.realSize;
            _data.winDto.marginFloor = _Win.marginFloor;
            _Win.realSize = realSize;
            _Win.marginFloor = marginFloor;
            inputWindow = _Win;
            win3d = ShareMethods.GetProduct3DGObj(_Win.gUID + "_3D");
            if (win3d != null)
            {
                string[] origS = _Win.originalSize.Split(new char[] { '_' });
                Vector3 orgSize = new Vector3(float.Parse(origS[0]), float.Parse(origS[1]), float.Parse(origS[2]));
                string[] _realS = _Win.realSize.Split(new char[] { '_' });
                Vector3 realSize1 = new Vector3(float.Parse(_realS[0]), float.Parse(_realS[1]), float.Parse(_realS[2]));
                int orientX = (realSize1.x < 0) ? -1 : 1;
                int orientY = (realSize1.y < 0) ? -1 : 1;
                if (win3d != null)
                {
                    Vector3 scaleVec = win3d.transform.localScale;
                    win3d.transform.localScale = new Vector3(realSize1[0] / orgSize[0] * orientX, realSize1[2] / orgSize[2] * orientY, scaleVec.z);
                    win3d.transform.localPosition = new Vector3(win3d.transform.localPosition.x, (float)_Win.marginFloor / ShareMethods.exceptNum, win3d.transform.localPosition.z);
                }
                GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_Win.gUID);
                win2d = temp2d;
                Products product = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
                if (temp2d != null)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(temp2d, product == null ? 0 : product.CategoryID, (int)float.Parse(_realS[0]), (int)float.Parse(_realS[1]));
                }
            }
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto _Hole = null;
            ShareMethods.GetHoleInWall(_data.holeDto.gUID, out _wallDto, out _Hole);
            string realSize = _data.holeDto.realSize;
            double marginFloor = _data.holeDto.marginFloor;
            _data.holeDto.realSize = _Hole.realSize;
            _data.holeDto.marginFloor = _Hole.marginFloor;
            _Hole.realSize = realSize;
            _Hole.marginFloor = marginFloor;
            inputHole = _Hole;
            win3d = ShareMethods.GetProduct3DGObj(_Hole.gUID + "_3D");
            if (win3d != null)
            {
                string[] origS = _Hole.originalSize.Split(new char[] { '_' });
                Vector3 orgSize = new Vector3(float.Parse(origS[0]), float.Parse(origS[1]), float.Parse(origS[2]));
                string[] _realS = _Hole.realSize.Split(new char[] { '_' });
                Vector3 realSize1 = new Vector3(float.Parse(_realS[0]), float.Parse(_realS[1]), float.Parse(_realS[2]));
                int orientX = (realSize1.x < 0) ? -1 : 1;
                int orientY = (realSize1.y < 0) ? -1 : 1;
                if (win3d != null)
                {
                    Vector3 scaleVec = win3d.transform.localScale;
                    win3d.transform.localScale = new Vector3(realSize1[0] / orgSize[0] * orientX, realSize1[2] / orgSize[2] * orientY, scaleVec.z);
                    win3d.transform.localPosition = new Vector3(win3d.transform.localPosition.x, (float)_Hole.marginFloor / ShareMethods.exceptNum, win3d.transform.localPosition.z);
                }
                GameObject temp2d = ShareMethods.GetWinAndDoor2DGObj(_Hole.gUID);
                win2d = temp2d;
                Products product = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
                if (temp2d != null)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(temp2d, product == null ? 0 : product.CategoryID, (int)float.Parse(_realS[0]), (int)float.Parse(_realS[1]));
                }
            }
        }
        // The wall is the host of whichever element was handled.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
    }


    /// <summary>
    /// Undo of making a group resets the current group highlight to white, hides the delete button
    /// and calls deleteGroup. Each child of the group's 2D node then returns to houseAnchor with
    /// its coordinate recomputed there, and its 3D object moves under furniturePanel. Redo marks
    /// the group live, shows its node, and attaches the recorded subgroups and products to it
    /// again.
    /// </summary>
    public void UndoOrRedoAddGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            }
            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }
            HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
            ShareMethods.shareMethods.deleteGroup(pro);
            if (pro != null)
            {
                GameObject obj = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
                if (obj != null)
                {
                    // Children are walked from the last index down, because each reparent removes
                    // the child from this node and shifts the indices after it.
                    for (int i = obj.transform.childCount - 1; i >= 0; i--)
                    {
                        GameObject chil = obj.transform.GetChild(i).gameObject;
                        if (chil != null)
                        {
                            chil.transform.parent = GlobalObject.houseAnchor.transform;
                            RoomProductDto product = ShareMethods.GetProductDataByGUID(chil.name);
                            if (product != null)
                            {
                                // Coordinates are written as x_y_0 in the new parent's local
                                // space.
                                product.coordinate = chil.transform.localPosition.x + "_" + chil.transform.localPosition.y + "_0";
                                if (ShareMethods.GetProduct3DGObj(product.gUID) != null)
                                {
                                    GameObject proObj3D = ShareMethods.GetProduct3DGObj(product.gUID);
                                    if (proObj3D != null)
                                    {
                                        proObj3D.transform.parent = GlobalObject.furniturePanel.transform;
                                    }
                                }
                            }
                            else
                            {
                                if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(chil.name) != null)
                                {
                                    HouseGroupProduct _product = ShareMethods.shareMethods.GetHouseGroupProductByGUID(chil.name);
                                    _product.coordinate = chil.transform.localPosition.x + "_" + chil.transform.localPosition.y + "_0";
                                    if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_product.GUID) != null)
                                    {
                                        GameObject proObj3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(_product.GUID);
                                        if (proObj3D != null)
                                        {
                                            proObj3D.transform.parent = GlobalObject.furniturePanel.transform;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Subgroups are read from the record before the live group is looked up. Each one has
            // its keys and level rebuilt under this group through ChangeGroupAllSubKeyAndLevel
            // before its node is reparented.
            List<HouseGroupProduct> subGroups = ShareMethods.shareMethods.GetGroupSubGroups(_data.houseGroupPro);
            HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
            if (pro != null)
            {
                pro.DeleteStatus = 0;
                GameObject obj = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
                if (obj != null)
                {
                    if (!obj.activeSelf)
                    {
                        obj.SetActive(true);
                    }
                    if (subGroups != null && subGroups.Count > 0)
                    {
                        foreach (HouseGroupProduct subGroup in subGroups)
                        {
                            ShareMethods.shareMethods.ChangeGroupAllSubKeyAndLevel(subGroup, pro.GUID);
                            GameObject subGroupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(subGroup.GUID);
                            if (subGroupObj != null)
                            {
                                subGroupObj.transform.parent = obj.transform;
                                subGroup.coordinate = subGroupObj.transform.localPosition.x + "_" + subGroupObj.transform.localPosition.y + "_0";
                            }
                        }
                    }
                    if (_data.houseGroupPro.Products != null && _data.houseGroupPro.Products != string.Empty)
                    {
                        // Products is a comma-separated GUID list. Each product found gets this
                        // group node as parent and a coordinate local to it. The list is written
                        // back unchanged, including GUIDs that have no object.
                        string[] productIds = _data.houseGroupPro.Products.Split(new char[] { ',' });
                        for (int i = 0; i < productIds.Length; i++)
                        {
                            GameObject proObj = ShareMethods.GetProductGObj(productIds[i]);
                            if (proObj != null)
                            {
                                proObj.transform.parent = obj.transform;
                                RoomProductDto _pro = ShareMethods.GetProductDataByGUID(productIds[i]);
                                if (_pro != null)
                                {
                                    _pro.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y + "_0";
                                }
                            }
                        }
                        pro.Products = string.Join(",", productIds);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps a group's position. The 2D node takes the recorded coordinate at z -6, the record
    /// takes the live coordinate, and the live one is rewritten from the node as x_y_0. The 3D node
    /// goes to x/exceptNum, 0, y/exceptNum. The status is not read, and any group highlight is
    /// cleared first.
    /// </summary>
    public void UndoOrRedoMoveGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
        {
            DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
            DrawLineTo2D.current.currentDrawLine2DProductObj = null;
        }
        if (_data.houseGroupPro != null)
        {
            string[] curProductCoord = _data.houseGroupPro.coordinate.Split(new char[] { '_' });
            GameObject productGObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
            if (productGObj != null)
            {
                productGObj.transform.localPosition = new Vector3(float.Parse(curProductCoord[0]), float.Parse(curProductCoord[1]), -6f);
                HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
                _data.houseGroupPro.coordinate = pro.coordinate;
                pro.coordinate = productGObj.transform.localPosition.x + "_" + productGObj.transform.localPosition.y + "_0";
                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_data.houseGroupPro.GUID) != null)
                {
                    GameObject proObj3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(_data.houseGroupPro.GUID);
                    proObj3d.transform.localPosition = new Vector3(float.Parse(curProductCoord[0])/ ShareMethods.exceptNum, 0, float.Parse(curProductCoord[1]) / ShareMethods.exceptNum);
                }
            }
        }
    }

    /// <summary>
    /// Applies the recorded FlipStatus to the group node through MirrorOverturn, then swaps the
    /// flips between the record and the live group.
    /// </summary>
    public void UndoOrRedoMirrorGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
        string Flip = _data.houseGroupPro.FlipStatus;
        ChangeProduct.Instance.MirrorOverturn(Flip, groupObj, ShareMethods.is3D, true);
        HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        _data.houseGroupPro.FlipStatus = pro.FlipStatus;
        pro.FlipStatus = Flip;
    }

    /// <summary>
    /// Undo shows the group node, its 3D node and every sub product from GetGroupAllSubProduct, and
    /// passes each productID to addProToUsed. Redo hides them and flags them deleted.
    /// setCurrentXNTNull runs only when a 3D node exists. Returns early if the group or its 2D node
    /// is missing.
    /// </summary>
    public void UndoOrRedoDeleteGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        if (pro == null)
        {
            return;
        }
        GameObject obj = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
        if (obj == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            pro.DeleteStatus = 0;
            obj.SetActive(true);
            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID) != null)
            {
                GameObject proObj3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID);
                if (proObj3D != null)
                {
                    proObj3D.SetActive(true);
                }
                DrawWallSizeInfo.current.setCurrentXNTNull();
            }
            List<string> subProIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(pro);
            for (int i = 0; i < subProIDs.Count; i++)
            {
                RoomProductDto subPro = ShareMethods.GetProductDataByGUID(subProIDs[i]);
                if (subPro == null)
                {
                    continue;
                }
                GameObject obj2d = ShareMethods.GetProductGObj(subProIDs[i]);
                GameObject obj3d = ShareMethods.GetProduct3DGObj(subProIDs[i]);
                subPro.DeleteStatus = 0;
                if (obj2d != null)
                {
                    obj2d.SetActive(true);
                }
                if (obj3d != null)
                {
                    obj3d.SetActive(true);
                }
                ShareMethods.shareMethods.addProToUsed(subPro.productID);
            }
        }
        else
        {
            pro.DeleteStatus = 1;
            obj.SetActive(false);
            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID) != null)
            {
                GameObject proObj3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID);
                DrawWallSizeInfo.current.setCurrentXNTNull();
                if (proObj3D != null)
                {
                    proObj3D.SetActive(false);
                }
            }
            List<string> subProIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(pro);
            for (int i = 0; i < subProIDs.Count; i++)
            {
                RoomProductDto subPro = ShareMethods.GetProductDataByGUID(subProIDs[i]);
                if (subPro == null)
                {
                    continue;
                }
                GameObject obj2d = ShareMethods.GetProductGObj(subProIDs[i]);
                GameObject obj3d = ShareMethods.GetProduct3DGObj(subProIDs[i]);
                subPro.DeleteStatus = 1;
                if (obj2d != null)
                {
                    obj2d.SetActive(false);
                }
                if (obj3d != null)
                {
                    obj3d.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Undo of a copy hides the copied group's 2D node and flags the group and its sub products
    /// deleted; redo brings them back. No 3D group node is toggled here. The group and its node
    /// must exist, since both are used without a null test.
    /// </summary>
    public void UndoOrRedoCopyGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            pro.DeleteStatus = 1;
            groupObj.SetActive(false);
            List<string> subProIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(pro);
            for (int i = 0; i < subProIDs.Count; i++)
            {
                RoomProductDto subPro = ShareMethods.GetProductDataByGUID(subProIDs[i]);
                if (subPro == null)
                {
                    continue;
                }
                GameObject obj2d = ShareMethods.GetProductGObj(subProIDs[i]);
                GameObject obj3d = ShareMethods.GetProduct3DGObj(subProIDs[i]);
                subPro.DeleteStatus = 1;
                if (obj2d != null)
                {
                    obj2d.SetActive(false);
                }
                if (obj3d != null)
                {
                    obj3d.SetActive(false);
                }
            }
        }
        else
        {
            pro.DeleteStatus = 0;
            groupObj.SetActive(true);
            List<string> subProIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(pro);
            for (int i = 0; i < subProIDs.Count; i++)
            {
                RoomProductDto subPro = ShareMethods.GetProductDataByGUID(subProIDs[i]);
                if (subPro == null)
                {
                    continue;
                }
                GameObject obj2d = ShareMethods.GetProductGObj(subProIDs[i]);
                GameObject obj3d = ShareMethods.GetProduct3DGObj(subProIDs[i]);
                subPro.DeleteStatus = 0;
                if (obj2d != null)
                {
                    obj2d.SetActive(true);
                }
                if (obj3d != null)
                {
                    obj3d.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Swaps the group angle. The 2D node takes the recorded angel, the record takes the live one,
    /// and the live value is read back from the node. The 3D node gets the negated angle about y.
    /// Example: a recorded 45 gives 2D z 45 and 3D y -45, and a recorded -30 reads back as 330.
    /// </summary>
    public void UndoOrRedoRotateGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        GameObject obj2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
        GameObject obj3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID);
        obj2D.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)_data.houseGroupPro.angel));
        _data.houseGroupPro.angel = pro.angel;
        pro.angel = obj2D.transform.localEulerAngles.z;
        if (obj3D != null)
        {
            obj3D.transform.localEulerAngles = new Vector3(0, -(float)pro.angel, 0);
        }
    }

    /// <summary>
    /// Undo of a split shows the group node and flags it live. Each sub product goes back under the
    /// 2D and 3D group nodes with a local coordinate. Each recorded subgroup in houseGroupProList
    /// gets this group as ParentGUID, "_" plus the group GUID in front of its key, and Level raised
    /// by one; for example, key "_B" under group A becomes "_A_B". Redo deletes the group and moves
    /// its children out, as AddGroup's undo does.
    /// </summary>
    public void UndoOrRedoSplitGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.houseGroupPro == null)
        {
            return;
        }
        HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        if (pro == null)
        {
            return;
        }
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(_data.houseGroupPro.GUID);
            if (groupObj != null)
            {
                groupObj.SetActive(true);
                GameObject group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_data.houseGroupPro.GUID);
                pro.DeleteStatus = 0;
                List<string> proIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(pro);
                if (proIDs != null && proIDs.Count > 0)
                {
                    for (int i = 0; i < proIDs.Count; i++)
                    {
                        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(proIDs[i]);
                        if (proDto == null)
                        {
                            continue;
                        }
                        GameObject proObj = ShareMethods.GetProductGObj(proIDs[i]);
                        GameObject proObj3d = ShareMethods.GetProduct3DGObj(proIDs[i]);
                        if (proObj != null && proDto != null)
                        {
                            proObj.transform.parent = groupObj.transform;
                            proDto.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y + "_0";
                        }
                        if (proObj3d != null && group3DObj != null)
                        {
                            proObj3d.transform.parent = group3DObj.transform;
                        }
                    }
                }
                List<HouseGroupProduct> subGroups = _data.houseGroupProList;
                if (subGroups != null && subGroups.Count > 0)
                {
                    for (int i = 0; i < subGroups.Count; i++)
                    {
                        GameObject subGroupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(subGroups[i].GUID);
                        GameObject subGroupObj3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(subGroups[i].GUID);
                        HouseGroupProduct _pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(subGroups[i].GUID);
                        if (_pro != null)
                        {
                            _pro.ParentGUID = _data.houseGroupPro.GUID;
                            _pro.key = "_" + _data.houseGroupPro.GUID + _pro.key;
                            _pro.Level++;
                            if (subGroupObj != null)
                            {
                                subGroupObj.transform.parent = groupObj.transform;
                                _pro.coordinate = subGroupObj.transform.localPosition.x + "_" + subGroupObj.transform.localPosition.y + "_0";

                            }
                        }
                        if (subGroupObj3d != null && group3DObj != null)
                        {
                            subGroupObj3d.transform.parent = group3DObj.transform;
                        }
                    }
                }

            }
        }
        else
        {
            ShareMethods.shareMethods.deleteGroup(pro);
            GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
            if (groupObj != null)
            {
                for (int i = groupObj.transform.childCount - 1; i >= 0; i--)
                {
                    GameObject chil = groupObj.transform.GetChild(i).gameObject;
                    // Counts down again, because reparenting shrinks childCount.
                    chil.transform.parent = GlobalObject.houseAnchor.transform;
                    RoomProductDto product = ShareMethods.GetProductDataByGUID(chil.name);
                    if (product != null)
                    {
                        product.coordinate = chil.transform.localPosition.x + "_" + chil.transform.localPosition.y + "_0";
                        if (ShareMethods.GetProduct3DGObj(product.gUID) != null)
                        {
                            GameObject proObj3D = ShareMethods.GetProduct3DGObj(product.gUID);
                            if (proObj3D != null)
                            {
                                proObj3D.transform.parent = GlobalObject.furniturePanel.transform;
                            }
                        }
                    }
                    else
                    {
                        if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(chil.name) != null)
                        {
                            HouseGroupProduct _product = ShareMethods.shareMethods.GetHouseGroupProductByGUID(chil.name);
                            if (_product != null)
                            {
                                _product.coordinate = chil.transform.localPosition.x + "_" + chil.transform.localPosition.y + "_0";

                                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_product.GUID) != null)
                                {
                                    GameObject proObj3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(_product.GUID);
                                    if (proObj3D != null)
                                    {
                                        proObj3D.transform.parent = GlobalObject.furniturePanel.transform;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undo moves the around record's main product to the group node's parent, recomputes its
    /// coordinate and puts its 3D object under furniturePanel. It hides the group nodes, flags and
    /// hides every other sub product, and flags the group and the around record deleted. Redo shows
    /// everything, including the main product, and then puts the main product back under the group.
    /// </summary>
    public void UndoOrRedoCreateAround(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        HouseGroupProduct pro = ShareMethods.shareMethods.GetHouseGroupProductByGUID(_data.houseGroupPro.GUID);
        HouseProAround around = ShareMethods.shareMethods.getHouseAroundByGUID(_data.houseProAround.GUID);
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
            GameObject mainProObj = ShareMethods.GetProductGObj(around.MainProductGUID);
            mainProObj.transform.parent = groupObj.transform.parent;
            RoomProductDto mainProDto = ShareMethods.GetProductDataByGUID(around.MainProductGUID);
            mainProDto.coordinate = mainProObj.transform.localPosition.x + "_" + mainProObj.transform.localPosition.y + "_0";
            if (ShareMethods.GetProduct3DGObj(around.MainProductGUID) != null)
            {
                GameObject mainProObj3D = ShareMethods.GetProduct3DGObj(around.MainProductGUID);
                mainProObj3D.transform.parent = GlobalObject.furniturePanel.transform;
            }
            groupObj.SetActive(false);
            GameObject group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID);
            if (group3DObj != null)
            {
                group3DObj.SetActive(false);
            }
            List<string> subProIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(pro);
            for (int i = 0; i < subProIDs.Count; i++)
            {
                // The main product stays live; only the other sub products are hidden.
                if (around.MainProductGUID != subProIDs[i])
                {
                    RoomProductDto subPro = ShareMethods.GetProductDataByGUID(subProIDs[i]);
                    if (subPro == null)
                    {
                        continue;
                    }
                    GameObject obj2d = ShareMethods.GetProductGObj(subProIDs[i]);
                    GameObject obj3d = ShareMethods.GetProduct3DGObj(subProIDs[i]);
                    subPro.DeleteStatus = 1;
                    if (obj2d != null)
                    {
                        obj2d.SetActive(false);
                    }
                    if (obj3d != null)
                    {
                        obj3d.SetActive(false);
                    }
                }
            }
            pro.DeleteStatus = 1;
            around.DeleteStatus = 1;
        }
        else
        {
            pro.DeleteStatus = 0;
            around.DeleteStatus = 0;
            GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(pro.GUID);
            groupObj.SetActive(true);

            GameObject group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(pro.GUID);
            if (group3DObj != null)
            {
                group3DObj.SetActive(true);
            }
            List<string> subProIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(pro);
            for (int i = 0; i < subProIDs.Count; i++)
            {
                RoomProductDto subPro = ShareMethods.GetProductDataByGUID(subProIDs[i]);
                if (subPro == null)
                {
                    continue;
                }
                GameObject obj2d = ShareMethods.GetProductGObj(subProIDs[i]);
                GameObject obj3d = ShareMethods.GetProduct3DGObj(subProIDs[i]);
                subPro.DeleteStatus = 0;
                if (obj2d != null)
                {
                    obj2d.SetActive(true);
                }
                if (obj3d != null)
                {
                    obj3d.SetActive(true);
                }
            }

            GameObject mainProObj = ShareMethods.GetProductGObj(around.MainProductGUID);
            mainProObj.transform.parent = groupObj.transform;
            RoomProductDto mainProDto = ShareMethods.GetProductDataByGUID(around.MainProductGUID);
            mainProDto.coordinate = mainProObj.transform.localPosition.x + "_" + mainProObj.transform.localPosition.y + "_0";
            if (ShareMethods.GetProduct3DGObj(around.MainProductGUID) != null && group3DObj != null)
            {
                GameObject mainProObj3D = ShareMethods.GetProduct3DGObj(around.MainProductGUID);
                mainProObj3D.transform.parent = group3DObj.transform;
            }
        }
    }

    /// <summary>
    /// Swaps the position and angle of each product in onCurrentProducts. The objects take the
    /// recorded values, the record takes the live data, and the live data is rewritten from the 2D
    /// object as x_y_0 with its z angle. The 3D object gets the same angle about y, not negated, at
    /// x/exceptNum, 0, y/exceptNum. The status is not read.
    /// </summary>
    public void UndoOrRedoModifyAroundAngle(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        for (int i = 0; i < _data.onCurrentProducts.Count; i++)
        {
            RoomProductDto subPro = ShareMethods.GetProductDataByGUID(_data.onCurrentProducts[i].gUID);
            if (subPro == null)
            {
                continue;
            }
            GameObject obj2d = ShareMethods.GetProductGObj(subPro.gUID);
            GameObject obj3d = ShareMethods.GetProduct3DGObj(subPro.gUID);
            string[] curProductCoord = _data.onCurrentProducts[i].coordinate.Split(new char[] { '_' });
            obj2d.transform.localPosition = new Vector3(float.Parse(curProductCoord[0]), float.Parse(curProductCoord[1]), obj2d.transform.localPosition.z);
            obj2d.transform.localEulerAngles = new Vector3(0, 0, (float)_data.onCurrentProducts[i].angle);
            if (obj3d != null)
            {
                obj3d.transform.localPosition = new Vector3(float.Parse(curProductCoord[0]) / ShareMethods.exceptNum, 0, float.Parse(curProductCoord[1]) / ShareMethods.exceptNum);
                obj3d.transform.localEulerAngles = new Vector3(0, (float)_data.onCurrentProducts[i].angle, 0);
            }
            _data.onCurrentProducts[i].coordinate = subPro.coordinate;
            _data.onCurrentProducts[i].angle = subPro.angle;
            subPro.coordinate = obj2d.transform.localPosition.x + "_" + obj2d.transform.localPosition.y + "_0";
            subPro.angle = obj2d.transform.localEulerAngles.z;
        }
    }

    /// <summary>
    /// Swaps realSize and marginFloor with the live product and rescales the 2D object through
    /// Modification2DProductScale using the recorded values. A realSize with three parts, such as
    /// "2000_900_750", sets length, width and height; any other number of parts leaves all three at
    /// 1. double.Parse uses the current culture.
    /// </summary>
    public void UndoOrRedoChangeProductSize(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.productDto == null)
        {
            return;
        }
        GameObject productObj = ShareMethods.GetProductGObj(_data.productDto.gUID);
        string[] str_realSize = _data.productDto.realSize.Split(new char[] { '_' });
        double marginFloor = _data.productDto.marginFloor;
        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(_data.productDto.gUID);
        // The record takes the live values before the scale call, so the next call reverses this
        // one.
        _data.productDto.realSize = proDto.realSize;
        _data.productDto.marginFloor = proDto.marginFloor;


        Params par = new Params();
        par.margin = marginFloor;
        par.length = 1;
        par.width = 1;
        par.height = 1;
        if (str_realSize.Length == 3)
        {
            par.length = double.Parse(str_realSize[0]);
            par.width = double.Parse(str_realSize[1]);
            par.height = double.Parse(str_realSize[2]);
        }
        ChangeProduct.Instance.Modification2DProductScale(par, productObj, false, false);
    }
}
