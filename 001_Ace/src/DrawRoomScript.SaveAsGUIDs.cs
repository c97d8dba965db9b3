/*
 * Prepares a house layout solution for saving or copying. setSaveRoomProductIDs walks each room's
 * furniture, sub-textures, moldings, floor, ceiling, wall sides and openings, and writes the
 * distinct product IDs they reference into that room's comma-separated Products field. While doing
 * so it appends the scene objects of the furniture it finds to
 * ShareMethods.shareMethods.currentGroupObjs. ChangeCurDataGUID gives rooms, points, walls,
 * openings, furniture, groups, around records and screenshots fresh GUIDs and resets their ids to
 * zero, and it can also rename the solution itself. Each rename helper rewrites references while
 * they still hold the old GUID and passes each old/new pair to
 * AccurateDrawCreateGObj.current.ChangeGaiaGUID, and the helpers run in a fixed order.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Windows.Forms;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using BrareNia;
using Mono.Data.Sqlite;
using DilitechUnityShare;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Rebuilds Products for each room of returnProgramData as a list of distinct product IDs in
    /// first-seen order. Furniture GUIDs are resolved through ShareMethods.GetProductDataByGUID,
    /// and sub-textures are read from ShareMethods.currentProgramData, so these lookups use the
    /// loaded data rather than returnProgramData. As a side effect, scene objects are appended to
    /// ShareMethods.shareMethods.currentGroupObjs, and this method does not clear that list first.
    /// </summary>
    public void setSaveRoomProductIDs(HouseLayoutSolutionDto returnProgramData)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setSaveRoomProductIDs");
        //统计保存数据全部引用的样本ID
        foreach (RoomDto rd in returnProgramData.RoomList)
        {
            // Per-room accumulator. Every add below is guarded by Contains, so each ID appears
            // once and keeps the position where it was first found. Contains is a linear scan, so
            // the cost grows with the square of the ID count.
            List<string> strProdIDs = new List<string>();

            //产品
            for (int i = 0; i < rd.RoomProductDtoGUIDList.Count; i++)
            {
                string roomProductGUID = rd.RoomProductDtoGUIDList[i];

                RoomProductDto rpDto = ShareMethods.GetProductDataByGUID(roomProductGUID);

                // Furniture that can't be resolved, or is marked deleted (DeleteStatus 1),
                // contributes nothing: not its own ID, its sub-textures, its moldings or its scene
                // object.
                if (rpDto == null || rpDto.DeleteStatus == 1)
                {
                    continue;
                }

                // The furniture's own product ID is recorded before its sub-textures and moldings,
                // which fixes its place in the output order.
                if (!strProdIDs.Contains(rpDto.productID))
                {
                    strProdIDs.Add(rpDto.productID);
                }

                // Scans the whole sub-texture list for each furniture item and keeps the live
                // entries attached to this item's GUID. Entries in category 22270 count only when
                // GuiZaoNiTuAnImageURL holds a value.
                foreach (RoomProductSubTexture subst in ShareMethods.currentProgramData.roomProSubTexs)
                {
                    if (subst == null || subst.DeleteStatus == 1)
                        continue;

                    if (subst.categoryID == 22270 && string.IsNullOrEmpty(subst.GuiZaoNiTuAnImageURL))
                        continue;

                    if (subst.roomProductGUID == roomProductGUID)
                    {
                        if (!strProdIDs.Contains(subst.productID))
                        {
                            strProdIDs.Add(subst.productID);
                        }
                    }
                }

                // These three extra IDs on the furniture count only when set. Null, empty and "0"
                // are all treated as no product.
                if (rpDto.zhuZiDingXianID != null && rpDto.zhuZiDingXianID != string.Empty && rpDto.zhuZiDingXianID != "0")
                {
                    if (!strProdIDs.Contains(rpDto.zhuZiDingXianID))
                    {
                        strProdIDs.Add(rpDto.zhuZiDingXianID);
                    }
                }

                if (rpDto.zhuZiTiJiaoXianID != null && rpDto.zhuZiTiJiaoXianID != string.Empty && rpDto.zhuZiTiJiaoXianID != "0")
                {
                    if (!strProdIDs.Contains(rpDto.zhuZiTiJiaoXianID))
                    {
                        strProdIDs.Add(rpDto.zhuZiTiJiaoXianID);
                    }
                }

                if (rpDto.liangZhuTexProID != null && rpDto.liangZhuTexProID != string.Empty && rpDto.liangZhuTexProID != "0")
                {
                    if (!strProdIDs.Contains(rpDto.liangZhuTexProID))
                    {
                        strProdIDs.Add(rpDto.liangZhuTexProID);
                    }
                }

                // Molding entries count only when not null and DeleteStatus is 0. The molding
                // texture ID follows the same null/empty/"0" rule, and the wall texture is read
                // only when WallTex exists.
                if (rpDto.zhuZiYaoXianList != null && rpDto.zhuZiYaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yxdto in rpDto.zhuZiYaoXianList)
                    {
                        if (yxdto != null && yxdto.DeleteStatus == 0)
                        {
                            if (yxdto.YaoXianTex.ProductID != null && yxdto.YaoXianTex.ProductID != string.Empty && yxdto.YaoXianTex.ProductID != "0")
                            {
                                if (!strProdIDs.Contains(yxdto.YaoXianTex.ProductID))
                                {
                                    strProdIDs.Add(yxdto.YaoXianTex.ProductID);
                                }
                            }

                            if (yxdto.WallTex != null)
                            {
                                if (yxdto.WallTex.ProductID != null && yxdto.WallTex.ProductID != string.Empty && yxdto.WallTex.ProductID != "0")
                                {
                                    if (!strProdIDs.Contains(yxdto.WallTex.ProductID))
                                    {
                                        strProdIDs.Add(yxdto.WallTex.ProductID);
                                    }
                                }
                            }
                        }
                    }
                }

                // The scene object is looked up only when isOnlyCreateIn3D rejects the category. A
                // missing object is skipped, and no duplicate check against currentGroupObjs is
                // made here.
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(rpDto.categoryID))
                {
                    GameObject go = ShareMethods.GetProductGObj(roomProductGUID);

                    if (go != null)
                    {
                        ShareMethods.shareMethods.currentGroupObjs.Add(go);
                    }
                }
            }

            // After the furniture come the room's own surfaces: skirting entries, floor, ceiling,
            // then each wall side facing this room and its openings. For most of these an ID
            // counts when it is non-null and non-empty; unlike the furniture fields above, "0" is
            // not filtered out.
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 快速复制样板间所需数据 1");

            //地面
            foreach (BoDaXianDto boDaXianDto in rd.BoDaXianList)
            {
                // Null or deleted skirting entries are skipped. Each remaining entry contributes
                // its skirting texture and its floor texture.
                if (boDaXianDto == null || boDaXianDto.DeleteStatus == 1)
                    continue;

                if (!strProdIDs.Contains(boDaXianDto.BoDaXianTex.ProductID))
                {
                    strProdIDs.Add(boDaXianDto.BoDaXianTex.ProductID);
                }

                if (boDaXianDto.FloorTex.ProductID != null && boDaXianDto.FloorTex.ProductID.Length > 0)
                {
                    if (!strProdIDs.Contains(boDaXianDto.FloorTex.ProductID))
                    {
                        strProdIDs.Add(boDaXianDto.FloorTex.ProductID);
                    }
                }
            }

            if (rd.FloorTex.ProductID != null && rd.FloorTex.ProductID.Length > 0)
            {
                if (!strProdIDs.Contains(rd.FloorTex.ProductID))
                {
                    strProdIDs.Add(rd.FloorTex.ProductID);
                }
            }

            if (rd.CeilingTex.ProductID != null && rd.CeilingTex.ProductID.Length > 0)
            {
                if (!strProdIDs.Contains(rd.CeilingTex.ProductID))
                {
                    strProdIDs.Add(rd.CeilingTex.ProductID);
                }
            }

            // A wall GUID that no longer resolves is skipped. Walls can be shared between rooms,
            // so only the side that faces this room is read.
            foreach (string wallGUID in rd.WallGUIDList)//墙
            {
                RoomWallDto rw = ShareMethods.GetWallDataByGUID(wallGUID);

                if (rw == null)
                    continue;

                RoomDto roomA;
                RoomDto roomB;

                // Get2DWallMeshInRoom fills roomA and roomB with the rooms on the wall's A and B
                // sides. A side counts for this room only when that room's gUID is longer than
                // five characters and equals rd.gUID. Example: for a wall between a kitchen and a
                // hall, the A-side texture and moldings go to one room's list and the B-side ones
                // to the other's.
                ShareMethods.Get2DWallMeshInRoom(rw, out roomA, out roomB);

                if (roomA != null && roomA.gUID.Length > 5 && roomA.gUID == rd.gUID)//在这个房间为A墙面
                {
                    if (rw.WallMeshATex.ProductID != null && rw.WallMeshATex.ProductID.Length > 0)
                    {
                        if (!strProdIDs.Contains(rw.WallMeshATex.ProductID))
                        {
                            strProdIDs.Add(rw.WallMeshATex.ProductID);
                        }
                    }

                    if (rw.WallMeshATiJiaoXianID != null && rw.WallMeshATiJiaoXianID.Length > 0)
                    {
                        if (!strProdIDs.Contains(rw.WallMeshATiJiaoXianID))
                        {
                            strProdIDs.Add(rw.WallMeshATiJiaoXianID);
                        }
                    }

                    if (rw.WallMeshADingXianID != null && rw.WallMeshADingXianID.Length > 0)
                    {
                        if (!strProdIDs.Contains(rw.WallMeshADingXianID))
                        {
                            strProdIDs.Add(rw.WallMeshADingXianID);
                        }
                    }

                    foreach (YaoXianDto yaoXian in rw.YaoXianList)
                    {
                        // Moldings on the wall are split by WallMeshName: "a" entries belong to
                        // the A side, and "b" entries to the B side handled below.
                        if (yaoXian.WallMeshName == "a")
                        {
                            if (yaoXian.WallTex.ProductID != null && yaoXian.WallTex.ProductID.Length > 0)
                            {
                                if (!strProdIDs.Contains(yaoXian.WallTex.ProductID))
                                {
                                    strProdIDs.Add(yaoXian.WallTex.ProductID);
                                }
                            }

                            if (yaoXian.YaoXianTex.ProductID != null && yaoXian.YaoXianTex.ProductID.Length > 0)
                            {
                                if (!strProdIDs.Contains(yaoXian.YaoXianTex.ProductID))
                                {
                                    strProdIDs.Add(yaoXian.YaoXianTex.ProductID);
                                }
                            }
                        }
                    }
                }

                // The A and B checks are independent, so if both sides of a wall face this room,
                // both sides' IDs are collected.
                if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == rd.gUID)//在这个房间为B墙面
                {
                    if (rw.WallMeshBTex.ProductID != null && rw.WallMeshBTex.ProductID.Length > 0)
                    {
                        if (!strProdIDs.Contains(rw.WallMeshBTex.ProductID))
                        {
                            strProdIDs.Add(rw.WallMeshBTex.ProductID);
                        }
                    }

                    if (rw.WallMeshBTiJiaoXianID != null && rw.WallMeshBTiJiaoXianID.Length > 0)
                    {
                        if (!strProdIDs.Contains(rw.WallMeshBTiJiaoXianID))
                        {
                            strProdIDs.Add(rw.WallMeshBTiJiaoXianID);
                        }
                    }

                    if (rw.WallMeshBDingXianID != null && rw.WallMeshBDingXianID.Length > 0)
                    {
                        if (!strProdIDs.Contains(rw.WallMeshBDingXianID))
                        {
                            strProdIDs.Add(rw.WallMeshBDingXianID);
                        }
                    }

                    foreach (YaoXianDto yaoXian in rw.YaoXianList)
                    {
                        if (yaoXian.WallMeshName == "b")
                        {
                            if (yaoXian.WallTex.ProductID != null && yaoXian.WallTex.ProductID.Length > 0)
                            {
                                if (!strProdIDs.Contains(yaoXian.WallTex.ProductID))
                                {
                                    strProdIDs.Add(yaoXian.WallTex.ProductID);
                                }
                            }

                            if (yaoXian.YaoXianTex.ProductID != null && yaoXian.YaoXianTex.ProductID.Length > 0)
                            {
                                if (!strProdIDs.Contains(yaoXian.YaoXianTex.ProductID))
                                {
                                    strProdIDs.Add(yaoXian.YaoXianTex.ProductID);
                                }
                            }
                        }
                    }
                }

                // Openings are gathered whichever side faces the room, skipping null, deleted and
                // isGaiaDefault entries. Windows and holes also keep their product in a field
                // named doorProductID.
                if (rw.WallDoorList != null && rw.WallDoorList.Count > 0)//门窗洞
                {
                    foreach (RoomWallDoorDto wallDoor in rw.WallDoorList)
                    {
                        if (wallDoor == null || wallDoor.DeleteStatus == 1 || wallDoor.isGaiaDefault)
                            continue;

                        if (!strProdIDs.Contains(wallDoor.doorProductID))
                        {
                            strProdIDs.Add(wallDoor.doorProductID);
                        }
                    }
                }

                if (rw.WallWindowList != null && rw.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto wallWindow in rw.WallWindowList)
                    {
                        if (wallWindow == null || wallWindow.DeleteStatus == 1 || wallWindow.isGaiaDefault)
                            continue;

                        if (!strProdIDs.Contains(wallWindow.doorProductID))
                        {
                            strProdIDs.Add(wallWindow.doorProductID);
                        }
                    }
                }

                if (rw.WallHoleList != null && rw.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto wallHole in rw.WallHoleList)
                    {
                        if (wallHole == null || wallHole.DeleteStatus == 1 || wallHole.isGaiaDefault)
                            continue;

                        if (!strProdIDs.Contains(wallHole.doorProductID))
                        {
                            strProdIDs.Add(wallHole.doorProductID);
                        }
                    }
                }
            }

            // Joins the collected IDs with commas and no trailing separator. Example:
            // ["101","205","318"] gives "101,205,318", and an empty list leaves Products empty.
            rd.Products = string.Empty;

            for (int t = 0; t < strProdIDs.Count; t++)
            {
                if (t == strProdIDs.Count - 1)
                {
                    rd.Products += strProdIDs[t];
                }
                else
                {
                    rd.Products = rd.Products + strProdIDs[t] + ",";
                }
            }
        }
    }

    /// <summary>
    /// Gives the solution's contents new identities. The order matters: the room step reads
    /// screenshot room links by the solution's current gUID and matches screenshots by their
    /// current gUID. It must therefore run before ChangeCurDataScreenshotGUID and before the house
    /// GUID change at the end. References rewritten by an earlier step already carry new GUIDs when
    /// a later step runs; for example, walls already point at new point GUIDs when walls are
    /// renamed.
    /// </summary>
    public void ChangeCurDataGUID(HouseLayoutSolutionDto changedHouseDto, bool changeHouseGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  statr = " + changeHouseGUID);

        //先修改房间编号
        ChangeCurDataRoomGUID(changedHouseDto);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改点的数据 ");
        ChangeCurDataPointGUID(changedHouseDto);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改墙的数据 ");
        ChangeCurDataWallGUID(changedHouseDto);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改家具的数据 ");
        ChangeCurDataProductGUID(changedHouseDto);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改组合和环绕的数据 ");
        ChangeCurDataGroupAroundGUID(changedHouseDto);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改截图的数据 ");
        ChangeCurDataScreenshotGUID(changedHouseDto);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改数据END ");

        // When changeHouseGUID is false, the solution keeps its own GUID and id; only its contents
        // are re-identified.
        if (changeHouseGUID)
        {
            string solutionGUID = Guid.NewGuid().ToString();

            // changedHouseDto.gUID still holds the old solution GUID here, so this call must come
            // before the assignment below.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(changedHouseDto.gUID, solutionGUID);

            // Records that point back to the solution are re-linked: group products through
            // HouseLayoutGUID, screenshots through houseGUID, and the texture color data through
            // solutionGUID.
            changedHouseDto.id = 0;
            changedHouseDto.gUID = solutionGUID;

            foreach (HouseGroupProduct pro in changedHouseDto.groupProductList)
            {
                pro.HouseLayoutGUID = changedHouseDto.gUID;
            }

            for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--)
            {
                D3ProductScreenshotRelationshipDto d3Pro = changedHouseDto.solutionTextures[i];

                if (d3Pro != null)
                {
                    d3Pro.houseGUID = changedHouseDto.gUID;
                }
            }

            if (changedHouseDto.texturechangecolors != null)
            {
                changedHouseDto.texturechangecolors.solutionGUID = solutionGUID;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  end ");
    }

    /// <summary>
    /// Gives each screenshot with a non-empty gUID a fresh GUID and an id of "0". Null entries and
    /// entries with a null or empty gUID are left as they are. Only the screenshot records
    /// themselves change here.
    /// </summary>
    private void ChangeCurDataScreenshotGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataScreenshotGUID  statr ");

        for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--)
        {
            D3ProductScreenshotRelationshipDto d3Pro = changedHouseDto.solutionTextures[i];

            if (d3Pro != null && d3Pro.gUID != null && d3Pro.gUID.Length > 0)
            {
                string screenshotGUID = Guid.NewGuid().ToString();

                d3Pro.id = "0";

                d3Pro.gUID = screenshotGUID;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataScreenshotGUID  end ");
    }

    /// <summary>
    /// For each furniture record, generates a new GUID, rewrites references to the old one across
    /// the solution, then replaces the record's own gUID and resets its id to "0". The gUID must be
    /// overwritten last, because every match in the loop body compares against the old
    /// rProduct.gUID. With n products the inner scan of the product list runs n times, so the work
    /// grows with n squared.
    /// </summary>
    private void ChangeCurDataProductGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataProductGUID  statr ");

        foreach (RoomProductDto rProduct in changedHouseDto.RoomProductDtoList)
        {
            string newGUID = Guid.NewGuid().ToString();

            // References are matched in different ways. UpProductGUID must equal the old GUID
            // exactly. OnProductsGUID has only the matching substring replaced. BeddingGUID and
            // onZhuZiGUID need only contain the old GUID, and the whole field is then set to the
            // new one.
            foreach (RoomProductDto oneRoomProduct in changedHouseDto.RoomProductDtoList)
            {
                if (oneRoomProduct.UpProductGUID != null && oneRoomProduct.UpProductGUID == rProduct.gUID)
                {
                    oneRoomProduct.UpProductGUID = newGUID;
                }

                if (oneRoomProduct.OnProductsGUID != null && oneRoomProduct.OnProductsGUID.Contains(rProduct.gUID))
                {
                    oneRoomProduct.OnProductsGUID = oneRoomProduct.OnProductsGUID.Replace(rProduct.gUID, newGUID); ;
                }

                if (oneRoomProduct.BeddingGUID != null && oneRoomProduct.BeddingGUID.Contains(rProduct.gUID))
                {
                    oneRoomProduct.BeddingGUID = newGUID;
                }

                if (oneRoomProduct.onZhuZiGUID != null && oneRoomProduct.onZhuZiGUID.Contains(rProduct.gUID))
                {
                    oneRoomProduct.onZhuZiGUID = newGUID;
                }
            }

            foreach (RoomDto oneRoom in changedHouseDto.RoomList)
            {
                // Only the first occurrence in a room's GUID list is replaced, because IndexOf
                // returns the first match.
                if (oneRoom.RoomProductDtoGUIDList.Contains(rProduct.gUID))
                {
                    int indexOfList = oneRoom.RoomProductDtoGUIDList.IndexOf(rProduct.gUID);

                    oneRoom.RoomProductDtoGUIDList[indexOfList] = newGUID;
                }
            }

            // Group membership and around sub-links hold product GUIDs inside strings, so those
            // are substring replacements. MainProductGUID is an exact match.
            foreach (HouseGroupProduct nProduct in changedHouseDto.groupProductList)
            {
                if (nProduct.Products != null && nProduct.Products.Length > 0 && nProduct.Products.Contains(rProduct.gUID))
                {
                    nProduct.Products = nProduct.Products.Replace(rProduct.gUID, newGUID); ;
                }
            }

            foreach (HouseProAround proAround in changedHouseDto.proAroundList)
            {
                if (proAround.SubProGUIDs.Contains(rProduct.gUID))
                {
                    proAround.SubProGUIDs = proAround.SubProGUIDs.Replace(rProduct.gUID, newGUID);
                }
                if (proAround.MainProductGUID == rProduct.gUID)
                {
                    proAround.MainProductGUID = newGUID;
                }
            }

            // The first exact match is removed and the new GUID appended at the end. The break is
            // required, because changing the list inside foreach makes the enumerator throw on its
            // next step.
            foreach (var item in changedHouseDto.addedDefLightProGUID)
            {
                if (item == rProduct.gUID)
                {
                    changedHouseDto.addedDefLightProGUID.Remove(item);
                    changedHouseDto.addedDefLightProGUID.Add(newGUID);

                    break;
                }
            }

            // Called while rProduct.gUID still holds the old value, so ChangeGaiaGUID receives
            // both the old and the new GUID.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(rProduct.gUID, newGUID);


            foreach (RoomProductSubTexture subTexture in changedHouseDto.roomProSubTexs)
            {
                // Sub-textures whose subName contains "_xnt" in any letter case keep their old
                // roomProductGUID. ChangeCurDataRoomGUID applies the same exclusion to room GUIDs.
                if (subTexture == null || subTexture.subName.ToLower().Contains("_xnt") || subTexture.roomProductGUID != rProduct.gUID)
                    continue;

                subTexture.roomProductGUID = newGUID;
            }

            // Color-change image entries whose targetGUID is this product are re-pointed to the
            // new GUID.
            if (changedHouseDto.texturechangecolors != null)
            {
                if (changedHouseDto.texturechangecolors.rooms != null && changedHouseDto.texturechangecolors.rooms.Count > 0)
                {
                    foreach (ReturnTextureChangeColorsRoomData roomData in changedHouseDto.texturechangecolors.rooms)
                    {
                        foreach (ReturnTextureChangeColorsImageData imageData in roomData.images)
                        {
                            if (imageData.targetGUID == rProduct.gUID)
                            {
                                imageData.targetGUID = newGUID;
                            }
                        }
                    }
                }
            }

            rProduct.id = "0";
            rProduct.gUID = newGUID;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataProductGUID  end ");
    }

    /// <summary>
    /// Runs after the product step, so the products scanned here already carry their new GUIDs, and
    /// only their GroupGUID changes. Each group's new GUID replaces the old one in products'
    /// GroupGUID and in other groups' ParentGUID. It also replaces it as a substring in every
    /// group's key, including the group's own.
    /// </summary>
    private void ChangeCurDataGroupAroundGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGroupAroundGUID  start ");

        foreach (HouseGroupProduct oneGroup in changedHouseDto.groupProductList)
        {
            string newGUID = Guid.NewGuid().ToString();

            foreach (RoomProductDto rProduct in changedHouseDto.RoomProductDtoList)
            {
                if (rProduct.GroupGUID == oneGroup.GUID)
                {
                    rProduct.GroupGUID = newGUID;
                }
            }

            foreach (HouseGroupProduct group in changedHouseDto.groupProductList)
            {
                if (group.ParentGUID == oneGroup.GUID)
                {
                    group.ParentGUID = newGUID;
                }

                if (group.key.Contains(oneGroup.GUID))
                {
                    group.key = group.key.Replace(oneGroup.GUID, newGUID);
                }
            }

            // Set last, so the matches above still compare against the old group GUID.
            oneGroup.GUID = newGUID;
        }


        // Around records only get a fresh GUID; nothing in the solution is rewritten here to
        // follow it. Their product links were already updated in ChangeCurDataProductGUID.
        foreach (HouseProAround around in changedHouseDto.proAroundList)
        {
            string newGUID = Guid.NewGuid().ToString();

            around.GUID = newGUID;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGroupAroundGUID  end ");
    }

    /// <summary>
    /// Renames rooms and re-links what names a room: color-change data, product lists, furniture,
    /// sub-textures, points, skirting, groups, screenshots, AI room data, added default lights and
    /// room lights. It runs first in ChangeCurDataGUID, while the solution's gUID and the
    /// screenshots' gUIDs are still the old ones.
    /// </summary>
    private void ChangeCurDataRoomGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  start ");

        // Each screenshot in the solution takes its RoomGUID from the screenshot with the same
        // gUID that CSencesController holds for this house GUID. Screenshots with no match keep
        // their RoomGUID. This happens before any room is renamed, so the copied values are old
        // room GUIDs, which the loop below then rewrites.
        List<D3ProductScreenshotRelationshipDto> currentSolutionTextures = CSencesController.Instance.fnGetHouseImageByHouseGUID(changedHouseDto.gUID);
        for (int i = 0; i < changedHouseDto.solutionTextures.Count; i++)
        {
            D3ProductScreenshotRelationshipDto d3Pro = changedHouseDto.solutionTextures[i];
            for (int j = 0; j < currentSolutionTextures.Count; j++)
            {
                D3ProductScreenshotRelationshipDto curD3Pro = currentSolutionTextures[j];
                if (d3Pro.gUID == curD3Pro.gUID)
                {
                    d3Pro.RoomGUID = curD3Pro.RoomGUID;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  1 ");

        foreach (RoomDto oneroom in changedHouseDto.RoomList)
        {
            if (oneroom == null)
                continue;

            // One new GUID per room, used for every reference to that room below.
            string newGUID = Guid.NewGuid().ToString();

            if (changedHouseDto.texturechangecolors != null && changedHouseDto.texturechangecolors.rooms != null && changedHouseDto.texturechangecolors.rooms.Count > 0)
            {
                foreach (ReturnTextureChangeColorsRoomData textureData in changedHouseDto.texturechangecolors.rooms)
                {
                    if (textureData.roomGUID == oneroom.gUID)
                    {
                        textureData.roomGUID = newGUID;
                    }
                }
            }

            if (changedHouseDto.ProductsList != null && changedHouseDto.ProductsList.Count > 0)
            {
                foreach (ProductDtos product in changedHouseDto.ProductsList)
                {
                    if (product.RoomGUID == oneroom.gUID)
                    {
                        product.RoomGUID = newGUID;
                    }
                }
            }

            // Furniture, sub-texture, point and group links must equal the old room GUID exactly.
            // Sub-textures whose subName contains "_xnt" stay on the old room GUID.
            foreach (RoomProductDto proDto in changedHouseDto.RoomProductDtoList)
            {
                if (proDto.RoomDtoGuid != null && proDto.RoomDtoGuid == oneroom.gUID)
                {
                    proDto.RoomDtoGuid = newGUID;
                }
            }

            foreach (RoomProductSubTexture subTexture in changedHouseDto.roomProSubTexs)
            {
                if (subTexture == null || subTexture.subName.ToLower().Contains("_xnt") || subTexture.roomGUID != oneroom.gUID)
                    continue;

                subTexture.roomGUID = newGUID;
            }

            foreach (RoomPointDto point in changedHouseDto.PointList)
            {
                if (point.RoomDtoGuid != null && point.RoomDtoGuid == oneroom.gUID)
                {
                    point.RoomDtoGuid = newGUID;
                }
            }

            // Skirting entries are stored on the room itself, so all of them are re-linked without
            // checking their current RoomGUID.
            if (oneroom.BoDaXianList != null && oneroom.BoDaXianList.Count > 0)
            {
                for (int i = 0; i < oneroom.BoDaXianList.Count; i++)
                {
                    oneroom.BoDaXianList[i].RoomGUID = newGUID;
                }
            }

            foreach (HouseGroupProduct group in changedHouseDto.groupProductList)
            {
                if (group.RoomDtoGUID != null && group.RoomDtoGUID == oneroom.gUID)
                {
                    group.RoomDtoGUID = newGUID;
                }
            }

            // The screenshot RoomGUID values here include those copied from the scene controller
            // at the start of this method.
            for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--)
            {
                D3ProductScreenshotRelationshipDto d3Pro = changedHouseDto.solutionTextures[i];

                if (d3Pro != null && d3Pro.RoomGUID != null && d3Pro.RoomGUID.Length > 0 && d3Pro.RoomGUID == oneroom.gUID)
                {
                    d3Pro.RoomGUID = newGUID;
                }
            }

            if (changedHouseDto.houseAIRoomData != null)
            {
                for (int a = changedHouseDto.houseAIRoomData.AIRoomS.Count - 1; a >= 0; a--)
                {
                    var temp_aIRoom = changedHouseDto.houseAIRoomData.AIRoomS[a];
                    if (temp_aIRoom.GUID == oneroom.gUID)
                        temp_aIRoom.GUID = newGUID;
                }
            }

            // Entries can embed a room GUID, so matches are rewritten by substring. Iterating
            // backwards lets the loop remove and re-append: the rewritten entry lands at the end,
            // above i, so it is not visited again. Example: in [A,B,C] with B matching at index 1,
            // the list becomes [A,C,B'] and the loop continues at index 0.
            for (int i = changedHouseDto.addedDefLightProGUID.Count - 1; i >= 0; i--)
            {
                string strAddlight = changedHouseDto.addedDefLightProGUID[i];

                if (strAddlight.Contains(oneroom.gUID))
                {
                    string newAddlight = strAddlight.Replace(oneroom.gUID, newGUID);

                    changedHouseDto.addedDefLightProGUID.Remove(strAddlight);

                    changedHouseDto.addedDefLightProGUID.Add(newAddlight);
                }
            }

            foreach (LightDto light in oneroom.addLightList)
            {
                if (!string.IsNullOrEmpty(light.productGUID) && light.productGUID.Contains(oneroom.gUID))
                {
                    // Any light whose productGUID contains the old room GUID becomes the new room
                    // GUID followed by "_RoomDefLight", whatever else the old value held.
                    light.productGUID = newGUID + "_RoomDefLight";
                }
            }

            // The old GUID is passed before oneroom.gUID is overwritten on the next lines.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(oneroom.gUID, newGUID);

            oneroom.id = "0";
            oneroom.gUID = newGUID;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  end ");
    }

    /// <summary>
    /// Renames each point and re-links walls' begin and end points and rooms' point lists. It runs
    /// after the room step and before the wall step, so the walls renamed later already reference
    /// the new point GUIDs.
    /// </summary>
    private void ChangeCurDataPointGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataPointGUID  start ");

        foreach (RoomPointDto point in changedHouseDto.PointList)
        {
            string newGUID = Guid.NewGuid().ToString();

            foreach (RoomWallDto wall in changedHouseDto.WallList)
            {
                if (wall.BeginPointGUID == point.gUID)
                {
                    wall.BeginPointGUID = newGUID;
                }

                if (wall.EndPointGUID == point.gUID)
                {
                    wall.EndPointGUID = newGUID;
                }
            }

            foreach (RoomDto room in changedHouseDto.RoomList)
            {
                if (room.PointGUIDList.Contains(point.gUID))
                {
                    // Every occurrence is replaced, unlike the furniture step, which replaces only
                    // the first occurrence in a room's list.
                    for (int i = 0; i < room.PointGUIDList.Count; i++)
                    {
                        if (room.PointGUIDList[i] == point.gUID)
                        {
                            room.PointGUIDList[i] = newGUID;
                        }
                    }
                }
            }

            AccurateDrawCreateGObj.current.ChangeGaiaGUID(point.gUID, newGUID);

            point.id = "0";
            point.gUID = newGUID;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataPointGUID  end ");
    }
    /// <summary>
    /// Renames walls and the doors, windows and holes they carry. It re-links furniture, openings,
    /// moldings, rooms' wall lists and custom images to the new wall GUID.
    /// </summary>
    private void ChangeCurDataWallGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataWallGUID  statr ");

        //门窗洞的旧GUID和新GUID
        Dictionary<string, string> OldGuidNewGuid = new Dictionary<string, string>();

        // OldGuidNewGuid persists across all walls. Openings that share an old GUID, on one wall
        // or on different walls, all receive the same new GUID and the same ChangeGaiaGUID pair.
        foreach (RoomWallDto wall in changedHouseDto.WallList)
        {
            string newGUID = Guid.NewGuid().ToString();

            foreach (RoomProductDto proDto in changedHouseDto.RoomProductDtoList)
            {
                if (proDto.wallGUID != null && proDto.wallGUID == wall.gUID)
                {
                    proDto.wallGUID = newGUID;
                }
            }

            foreach (RoomWallDoorDto wallDoor in wall.WallDoorList)
            {
                if (wallDoor == null)
                    continue;

                // Every non-null opening gets id "0", whether or not its GUID was seen before.
                wallDoor.id = "0";

                if (!OldGuidNewGuid.ContainsKey(wallDoor.gUID))
                {
                    string newServiceGUID = Guid.NewGuid().ToString();
                    OldGuidNewGuid.Add(wallDoor.gUID, newServiceGUID);

                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallDoor.gUID, newServiceGUID);

                    wallDoor.gUID = newServiceGUID;
                }
                else
                {
                    // Seen before: the mapped GUID is reused rather than generating another.
                    string newServiceGUID = OldGuidNewGuid[wallDoor.gUID];

                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallDoor.gUID, newServiceGUID);

                    wallDoor.gUID = newServiceGUID;
                }

                // An opening links to a front wall and a back wall. Only the field equal to this
                // wall's old GUID is moved, with wallGUID checked first.
                if (wallDoor.wallGUID == wall.gUID)
                {
                    wallDoor.wallGUID = newGUID;
                }
                else if (wallDoor.backWallGUID == wall.gUID)
                {
                    wallDoor.backWallGUID = newGUID;
                }
            }

            foreach (RoomWallWindowDto wallWindow in wall.WallWindowList)
            {
                if (wallWindow == null)
                    continue;

                wallWindow.id = "0";

                // The first time a window GUID is seen, lights tied to it are also re-linked while
                // wallWindow.gUID still holds the old value. A repeat sighting skips this.
                if (!OldGuidNewGuid.ContainsKey(wallWindow.gUID))
                {
                    string newServiceGUID = Guid.NewGuid().ToString();
                    OldGuidNewGuid.Add(wallWindow.gUID, newServiceGUID);

                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallWindow.gUID, newServiceGUID);

                    //灯引用了窗的GUID时 修改灯的绑定GUID
                    for (int i = changedHouseDto.addedDefLightProGUID.Count - 1; i >= 0; i--)
                    {
                        string strAddlight = changedHouseDto.addedDefLightProGUID[i];

                        if (strAddlight.Contains(wallWindow.gUID))
                        {
                            string newAddlight = strAddlight.Replace(wallWindow.gUID, newServiceGUID);

                            changedHouseDto.addedDefLightProGUID.Remove(strAddlight);

                            changedHouseDto.addedDefLightProGUID.Add(newAddlight);
                        }
                    }

                    // Room lights are searched only in non-deleted rooms whose wall list contains
                    // this wall. That list still holds the old wall GUID here, because rooms' wall
                    // lists are rewritten later in this same iteration. A light matches only when
                    // its productGUID equals the window GUID exactly.
                    foreach (RoomDto r in changedHouseDto.RoomList)
                    {
                        if (r == null || r.DeleteStatus == 1)
                        {
                            continue;
                        }

                        if (r.WallGUIDList != null && r.WallGUIDList.Contains(wall.gUID))
                        {
                            foreach (LightDto l in r.addLightList)
                            {
                                if (!string.IsNullOrEmpty(l.productGUID) && l.productGUID == wallWindow.gUID)
                                {
                                    l.productGUID = newServiceGUID;
                                }
                            }
                        }
                    }

                    wallWindow.gUID = newServiceGUID;
                }
                else
                {
                    string newServiceGUID = OldGuidNewGuid[wallWindow.gUID];

                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallWindow.gUID, newServiceGUID);

                    wallWindow.gUID = newServiceGUID;
                }

                if (wallWindow.wallGUID == wall.gUID)
                {
                    wallWindow.wallGUID = newGUID;
                }
                else if (wallWindow.backWallGUID == wall.gUID)
                {
                    wallWindow.backWallGUID = newGUID;
                }
            }

            foreach (RoomWallHoleDto wallHole in wall.WallHoleList)
            {
                if (wallHole == null)
                    continue;

                wallHole.id = "0";

                if (!OldGuidNewGuid.ContainsKey(wallHole.gUID))
                {
                    string newServiceGUID = Guid.NewGuid().ToString();
                    OldGuidNewGuid.Add(wallHole.gUID, newServiceGUID);

                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallHole.gUID, newServiceGUID);

                    wallHole.gUID = newServiceGUID;
                }
                else
                {
                    string newServiceGUID = OldGuidNewGuid[wallHole.gUID];

                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallHole.gUID, newServiceGUID);

                    wallHole.gUID = newServiceGUID;
                }

                if (wallHole.wallGUID == wall.gUID)
                {
                    wallHole.wallGUID = newGUID;
                }
                else if (wallHole.backWallGUID == wall.gUID)
                {
                    wallHole.backWallGUID = newGUID;
                }
            }

            // Moldings belong to this wall, so each non-null entry is re-linked without checking
            // its current WallGUID.
            if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
            {
                for (int i = 0; i < wall.YaoXianList.Count; i++)
                {
                    if (wall.YaoXianList[i] == null)
                        continue;

                    wall.YaoXianList[i].WallGUID = newGUID;
                }
            }

            // Null entries in a room's wall list are skipped, and every occurrence of the old wall
            // GUID is replaced.
            foreach (RoomDto oneRoom in changedHouseDto.RoomList)
            {
                if (oneRoom.WallGUIDList.Contains(wall.gUID))
                {
                    for (int i = 0; i < oneRoom.WallGUIDList.Count; i++)
                    {
                        if (oneRoom.WallGUIDList[i] == null)
                            continue;

                        if (oneRoom.WallGUIDList[i] == wall.gUID)
                        {
                            oneRoom.WallGUIDList[i] = newGUID;
                        }
                    }
                }
            }

            // A custom image is re-linked when its WallGUID contains the old wall GUID; the whole
            // field is then set to the new one.
            foreach (HouseUsedCustomImage imgData in changedHouseDto.HouseUsedCustomImage)
            {
                if (imgData == null)
                    continue;

                if (imgData.WallGUID != null && imgData.WallGUID.Contains(wall.gUID))
                {
                    imgData.WallGUID = newGUID;
                }
            }

            // Called while wall.gUID is still old. The wall's own gUID and id change only after
            // all references above are rewritten.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(wall.gUID, newGUID);

            wall.id = "0";
            wall.gUID = newGUID;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataWallGUID  end ");
    }

    /// <summary>
    /// No validation is done; null or empty values are stored unchanged.
    /// </summary>
    public void SetHouseOwnerRequestID(string ownerRequestID)
    {
        HouseOwnerRequestID = ownerRequestID;
    }

}
