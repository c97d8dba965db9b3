/*
 * Drives one drag-and-drop furnishing through static state between calls from the native side.
 * DragUpdate keeps the last pointer position; DragEnd finds the room under it, rejects rooms with
 * no door or no window, and either starts at once or stores the pending pair and asks whether to
 * continue. IsContinue acts on the answer. Start runs Furnish on DrawRoomScript, which waits one
 * frame so Cancel can still stop it, then optionally hides the room's furniture, picks a builder
 * by the template's room type and runs it. After that it renames and restyles the room and reports
 * the unused product IDs and completion.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 智能摆放(CUserInterface 的智能房间命令): 拖动中记下指针的屏幕位置(fnAIRoomDragUpDate "x_y"); 智能房间的产品存入本地数据库后
/// (fnAIRoomDragEnd) 找放下处的房间: 不在房间里(fnReturnIsApplyNoopsuchePut "2")、房间里没有门或没有窗("0")时不摆;
/// 房间里已有家具时先问是否继续(fnReturniOSAiRoomHaveDataIsContinue, 答 fnAiRoomIsContinue "1" 清空家具后摆, "0" 不动).
/// 摆放在下一帧开始(这之前 fnCancelAiRoom 取消): 按智能房间的类型, 客厅(101)、客餐厅(110)用 AIRoomLivingroom, 餐厅(102)用
/// AIRoomRestaurant, 会议室(704)用 AIRoomMeeting; 房间随之改为智能房间的功能与风格. 没有用上的产品(fnReturnUnuserdProducts)
/// 与摆放结束(fnReturnAiRoomComplete)告诉原生端.
/// </summary>
public static class AIRoomFurnishing
{
    /// <summary>
    /// Last screen position from DragUpdate; DragEnd uses it as is, zero before any update.
    /// </summary>
    static Vector2 dropPosition;
    /// <summary>
    /// Held only between DragEnd and IsContinue; Start, Cancel and a refusal clear it.
    /// </summary>
    static MyDBAIRoomData pendingAIRoom;
    static RoomDto pendingRoom;
    /// <summary>
    /// Non-null only during the one-frame wait at the start of Furnish.
    /// </summary>
    static Coroutine furnishing;

    public static void DragUpdate(string value)
    {
        // Expects "x_y" screen coordinates.
        string[] xy = value.Split('_');
        dropPosition = new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
    }

    public static void DragEnd(string guid)
    {
        MyDBAIRoomData aiRoom = CSencesController.Instance.fnGetAIRoomData(guid);
        RoomDto room = RoomAt(dropPosition);
        if (aiRoom == null || room == null)
        {
            // A missing template or no room under the pointer both answer "2".
            CSencesController.Instance.fnReturnIsApplyNoopsuchePut("2");
            return;
        }
        // Both a door and a window are required, since the builders place by the door and window
        // walls.
        if (!HasOpening(room, true) || !HasOpening(room, false))
        {
            CSencesController.Instance.fnReturnIsApplyNoopsuchePut("0");
            return;
        }
        pendingAIRoom = aiRoom;
        pendingRoom = room;
        // A room that already has furniture is not touched until the native side answers through
        // IsContinue.
        if (RoomProducts(room).Count > 0)
        {
            RoomDto aiRoomDto = AIRoomDto(aiRoom, Solution(aiRoom));
            // "2" when the room type differs, "3" when only the style differs, otherwise "1".
            CSencesController.Instance.fnReturniOSAiRoomHaveDataIsContinue(aiRoomDto.romeTypeCode != room.romeTypeCode ? "2" : aiRoomDto.roomStyleID != room.roomStyleID ? "3" : "1");
            return;
        }
        // An empty room starts straight away, with nothing to clear.
        Start(false);
    }

    public static void IsContinue(string state)
    {
        // Only "1" with a pending pair goes ahead; any other answer drops the pending pair.
        if (state == "1" && pendingRoom != null)
        {
            Start(true);
        }
        else
        {
            pendingAIRoom = null;
            pendingRoom = null;
        }
    }

    public static void Cancel()
    {
        if (furnishing != null)
        {
            // Stops Furnish before its first frame, so nothing is changed.
            DrawRoomScript.drawRoomScript.StopCoroutine(furnishing);
            furnishing = null;
        }
        pendingAIRoom = null;
        pendingRoom = null;
    }

    static void Start(bool clear)
    {
        // Clearing pending here means a late IsContinue or a second answer does nothing.
        furnishing = DrawRoomScript.drawRoomScript.StartCoroutine(Furnish(pendingAIRoom, pendingRoom, clear));
        pendingAIRoom = null;
        pendingRoom = null;
    }

    static IEnumerator Furnish(MyDBAIRoomData aiRoom, RoomDto room, bool clear)
    {
        // One frame passes before any change, which leaves room for Cancel.
        yield return null;
        // After this point Cancel can no longer stop the furnishing.
        furnishing = null;
        if (clear)
        {
            // RoomProducts returns a new list, so marking and removing while looping is allowed;
            // the objects are hidden, not destroyed.
            foreach (RoomProductDto product in RoomProducts(room))
            {
                product.DeleteStatus = 1;
                room.RoomProductDtoGUIDList.Remove(product.gUID);
                foreach (GameObject obj in new[] { ShareMethods.GetProductGObj(product.gUID), ShareMethods.GetProduct3DGObj(product.gUID) })
                {
                    if (obj != null)
                    {
                        obj.SetActive(false);
                    }
                }
            }
        }
        // The template plan is parsed from its stored JSON on each call.
        HouseLayoutSolutionDto aiHouse = Solution(aiRoom);
        RoomDto aiRoomDto = AIRoomDto(aiRoom, aiHouse);
        List<string> productIDs = new List<string>(aiRoom.ProductIDs.Split(','));
        // Empty entries, such as those from a trailing comma, are dropped.
        productIDs.RemoveAll(string.IsNullOrEmpty);
        List<Products> products = new List<Products>(CSencesController.Instance.fnGetProductsByIDs(productIDs).Values);
        // Filled by the builder with the IDs it uses; the IDs left out are reported as unused.
        List<string> createdIDs = new List<string>();
        AIRoomBuilderBase builder = null;
        // Any other type code leaves builder null: nothing is placed, the room is kept as it was,
        // and every ID is reported unused.
        switch (aiRoomDto.romeTypeCode)
        {
            case "101":
            case "110":
                builder = new AIRoomLivingroom(aiHouse, aiRoom.RoomGUID, room, products, createdIDs);
                break;
            case "102":
                builder = new AIRoomRestaurant(aiHouse, aiRoom.RoomGUID, room, products, createdIDs);
                break;
            case "704":
                builder = new AIRoomMeeting(aiHouse, aiRoom.RoomGUID, room, products, createdIDs);
                break;
        }
        if (builder != null)
        {
            builder.Builder();
            string name;
            // The room's display name comes from the template's type code.
            ShareMethods.shareMethods.Returnroomproperties(int.Parse(aiRoomDto.romeTypeCode), out name);
            room.name = name;
            room.romeTypeCode = aiRoomDto.romeTypeCode;
            room.roomStyleID = aiRoomDto.roomStyleID;
            room.AIRoomID = aiRoom.GUID;
            GameObject floor = ShareMethods.GetFloorGObj(room.gUID);
            if (floor != null)
            {
                // The floor's name label shows the new name straight away.
                floor.transform.Find("NameLabel").GetComponent<UILabel>().text = name;
            }
            // Marks the plan as changed for the undo record.
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
        }
        List<string> unused = productIDs.FindAll(id => !createdIDs.Contains(id));
        CSencesController.Instance.fnReturnUnuserdProducts(JsonMapper.ToJson(new returnUnuserdProducts { RoomGUID = room.gUID, ProductIDs = unused }));
        CSencesController.Instance.fnReturnAiRoomComplete();
    }

    static HouseLayoutSolutionDto Solution(MyDBAIRoomData aiRoom)
    {
        return JsonMapper.ToObject<HouseLayoutSolutionDto>(aiRoom.HouseLayoutSolutionJson);
    }

    static RoomDto AIRoomDto(MyDBAIRoomData aiRoom, HouseLayoutSolutionDto aiHouse)
    {
        // An unknown room gives an empty RoomDto, whose type code matches no builder.
        return aiHouse.RoomList.Find(r => r != null && r.gUID == aiRoom.RoomGUID) ?? new RoomDto();
    }

    /// <summary>屏幕上 screen 处的房间(当前视图的相机看到的地面), 没有时为 null</summary>
    static RoomDto RoomAt(Vector2 screen)
    {
        Camera camera = ShareMethods.is3D ? GlobalObject.camera3D : GlobalObject.camera2D;
        // The first hit whose collider name, before the first '_', is a live room GUID wins;
        // floors are named "GUID_myFloor".
        foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(screen), Mathf.Infinity))
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(hit.collider.name.Split('_')[0]);
            if (room != null && room.DeleteStatus != 1)
            {
                return room;
            }
        }
        return null;
    }

    /// <summary>房间的墙上有门(door)或有窗</summary>
    static bool HasOpening(RoomDto room, bool door)
    {
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
            // door chooses whether door lists or window lists are searched; deleted walls and
            // openings are ignored.
            if (wall != null && wall.DeleteStatus != 1 && (door ? wall.WallDoorList.Exists(d => d != null && d.DeleteStatus != 1)
                : wall.WallWindowList.Exists(w => w != null && w.DeleteStatus != 1)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>房间里的家具(门、窗、垭口在墙上, 不在其中)</summary>
    static List<RoomProductDto> RoomProducts(RoomDto room)
    {
        // Matched by the product's RoomDtoGuid among products that are not deleted in the current
        // design.
        return ShareMethods.currentProgramData.RoomProductDtoList.FindAll(p => p != null && p.DeleteStatus != 1 && p.RoomDtoGuid == room.gUID);
    }
}
