/*
 * Places and rebuilds wall-mounted GuiZaoNi products, maps room type codes to names, finds
 * neighbouring walls of a room, and gathers texture and price-option data for the currently
 * clicked room. setGuiZaoNiLocalPositionByWallGUID turns stored "x_z" coordinate strings into
 * local positions. createGuiZaoNiShangPinMesh zeroes a product's transform, reads four corners of
 * its FurnitureDefault mesh, and builds a Furniture01 mesh that leaves gaps for the wall's doors,
 * windows and holes. CreateDoorWinEndChangeGuiZaoNi reruns that build for matching products on a
 * wall. GetChangeTextures fills the changeColor price fields from CSencesController and feeds
 * getproductPriceID and SetBatchChangeTexturesBtnStatus. Everything reads the shared
 * currentProgramData, currentClickRoomGUID, is3D and exceptNum state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using UnityEngine.UI;
using System.Diagnostics;
using LitJson;
using Dest.Math;
using Debug = UnityEngine.Debug;
using System.Net.NetworkInformation;
using Mono.Data.Sqlite;

public partial class ShareMethods : MonoBehaviour {

	// 设置硅藻泥产品位置
	// wallGUID 硅藻泥背景板相对的墙上所在
	// roomPro 硅藻泥情况
	public void setGuiZaoNiLocalPositionByWallGUID(string wallGUID,RoomProductDto roomPro){
		// Works in two modes. A non-null roomPro moves only that product and wallGUID is ignored.
		// Otherwise every live product of category 22270 or 22260 whose wallGUID matches is moved.
		// coordinate is split on '_' into x and z, and float.Parse throws if either part is
		// missing or not numeric. Each value is divided by exceptNum. For example, "250_-40" with
		// marginFloor 90 gives (250, 90, -40) / exceptNum.
		shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID");
		if(roomPro!=null){
			shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID roomPro != null ");
			GameObject itemFURNITURE = GetProduct3DGObj(roomPro.gUID);
			if(itemFURNITURE!=null){
				// 需要改变产品的位置
				float x = float.Parse(roomPro.coordinate.Split('_')[0]);
				float z = float.Parse(roomPro.coordinate.Split('_')[1]);
				//需要改变产品的坐标位置
				Vector3 position = new Vector3(x/exceptNum, (float)roomPro.marginFloor/exceptNum, z/exceptNum);
				itemFURNITURE.transform.localPosition = position;
				// Translate works in the product's own space. The push direction is child 0's
				// local rotation applied to forward, with a depth of GuiZaoNiLayer/500, so layer 5
				// moves the product 0.01 units off its stored spot.
				itemFURNITURE.transform.Translate(itemFURNITURE.transform.GetChild(0).localRotation * Vector3.forward * (roomPro.GuiZaoNiLayer/500f));
			}
		}else if(wallGUID!=null){
			shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID wallGUID != null ");
			RoomWallDto wallDto = GetWallDataByGUID(wallGUID);
			// 通过墙ID 获取墙3d obj
			GameObject wall_3dObj = GetWall3DGObj(wallDto);
			RoomDto beginRoomDto = null;
			RoomDto endRoomDto = null;
			Get2DWallMeshInRoom(wallDto,out beginRoomDto,out endRoomDto);
			// Builds an outline from the wall's begin and end points. Indices 2 and 3 of the
			// result are then swapped so the four points run around the quad in one winding order
			// before Polygon2 is built and its edges updated for the containment test below.
			Vector2[] wallLocal2DPoints = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(
				wallDto.MyBPV2(), wallDto.MyEPV2(), 5);
			//调整一下 顺时针还是逆时针
			Vector2 x0 = wallLocal2DPoints[2];
			Vector2 x1 = wallLocal2DPoints[3];
			wallLocal2DPoints[2] = x1;
			wallLocal2DPoints[3] = x0;
			Dest.Math.Polygon2 poly = new Dest.Math.Polygon2(wallLocal2DPoints);
			poly.UpdateEdges();
			// 通过墙ID 获取墙上面的装饰物
			foreach(RoomProductDto itemPro in currentProgramData.RoomProductDtoList){
				// Null entries and soft-deleted ones (DeleteStatus 1) are skipped here and in
				// every later loop over program data.
				if(itemPro==null || itemPro.DeleteStatus==1){
					continue;;
				}
				if(itemPro.categoryID==22270 || itemPro.categoryID==22260){
					if(itemPro.wallGUID == wallGUID){
						GameObject itemFURNITURE = GetProduct3DGObj(itemPro.gUID);
						if(itemFURNITURE!=null){
							// 需要改变产品的位置
							float x = float.Parse(itemPro.coordinate.Split('_')[0]);
							float z = float.Parse(itemPro.coordinate.Split('_')[1]);
							//需要改变产品的坐标位置
							Vector3 position = new Vector3(x/exceptNum, (float)itemPro.marginFloor/exceptNum, z/exceptNum);
							itemFURNITURE.transform.localPosition = position;
							// This branch pushes along the object's own forward by
							// GuiZaoNiLayer/1000, so layer 5 moves it 0.005 units.
							itemFURNITURE.transform.Translate(Vector3.forward * (itemPro.GuiZaoNiLayer/1000f));
							// Local x and z are scaled by 100 to match the polygon's units. When
							// the point falls inside the wall outline, the product is pushed a
							// further layer/230; for layer 5 that is about 0.0217 units.
							bool ContainsSimpleBool = poly.ContainsSimple(new Vector2((itemFURNITURE.transform.localPosition.x*100), (itemFURNITURE.transform.localPosition.z*100)));

							if(ContainsSimpleBool) {
								itemFURNITURE.transform.Translate(Vector3.forward * (itemPro.GuiZaoNiLayer/230f));
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
    /// 造一个硅藻泥背景板mesh出来
    /// </summary>
    /// <param name="wallDto"></param>
    public void createGuiZaoNiShangPinMesh(RoomWallDto wallDto,RoomProductDto guiZaoNiShangPin,GameObject _3dObj, bool isCreateDoorWinEnd)
    {
        // Does nothing unless wallDto, the product and its 3D object are all non-null. The
        // product's transform is set to zero position and rotation while vertices are read, so the
        // converted corners do not carry its placement. The recorded pose is put back near the
        // end.
        shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh start");

        //开始创建mesh了
        if (wallDto != null && guiZaoNiShangPin != null && _3dObj!=null)
        {
	        // Only category 22260 goes on. Any other category returns here, before the transform
	        // is touched and without writing the end log line.
	        if(guiZaoNiShangPin.categoryID!=22260){
		        return;
	        }

            //建议先把该挂在的东西暂时设为0度 0 坐标！
            Vector3 recordEulerAngles = new Vector3(_3dObj.transform.localRotation.eulerAngles.x, _3dObj.transform.localRotation.eulerAngles.y, _3dObj.transform.localRotation.eulerAngles.z);
            Vector3 recordPosition = new Vector3(_3dObj.transform.localPosition.x, _3dObj.transform.localPosition.y, _3dObj.transform.localPosition.z);
            _3dObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            _3dObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f)); 

            //拿到产品的size
            bool isPuMan = checkGuiZaoNiShangPinPuMan(wallDto, guiZaoNiShangPin);
            // realSize is read as width_depth_height. Index 0 and index 2 are divided by 1000, so
            // "1200_20_2400" gives a 1.2 by 2.4 panel. The result feeds both the child scales and
            // the later texture tiling.
            string[] furnitureRealSize = guiZaoNiShangPin.realSize.Split('_');//真实大小
            string[] originalSize = guiZaoNiShangPin.originalSize.Split('_');//原始大小
            float widthGuiShangPin = float.Parse(furnitureRealSize[0]) / 1000f;	   //宽	    
            float heightGuiShangPin = float.Parse(furnitureRealSize[2]) / 1000f;  //高
            
            // Both children are scaled on x and z while y stays 1. This makes the default plane
            // span width by height before its corners are read.
            GameObject igwall = GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture_XNT");
            igwall.transform.localScale = new Vector3(widthGuiShangPin, 1f, heightGuiShangPin);

            GameObject defaultFurniture = GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "FurnitureDefault");
            defaultFurniture.transform.localScale = new Vector3(widthGuiShangPin, 1f, heightGuiShangPin);
            
            //存储顶点坐标点
            Mesh mesh = defaultFurniture.GetComponent<MeshFilter>().mesh;

            // 把皮肤模型归位到默认的0 0 0 位置上面
            List<Vector3> lastGuiZaoNiiVec3List = new List<Vector3>();
            // Each of the first four vertices goes from FurnitureDefault local space to world
            // space and then into furniturePanel local space. Vertex 2 is inserted at index 1, so
            // the list becomes v0, v2, v1, v3.
            for (int i = 0; i < 4; i++)
            {
	            Vector3 basePointPos = mesh.vertices[i];
	            CloudRenderPointDto cloudRenderPoint = new CloudRenderPointDto();
	            Vector3 _screenPoint = defaultFurniture.transform.TransformPoint(basePointPos);
	            Vector3 _screenPoint2 = GlobalObject.furniturePanel.transform.InverseTransformPoint(_screenPoint);
	            if(i == 2){
		            lastGuiZaoNiiVec3List.Insert(1,_screenPoint2);
	            }else{
		            lastGuiZaoNiiVec3List.Add(_screenPoint2);
	            }
            }

            //修改硅藻泥产品
            List<Vector3> vertex_list_local = new List<Vector3>();
            // Reversing gives v3, v1, v2, v0. From here on, indices 0 and 1 are the top corners
            // and 3 and 2 the bottom corners. Positions along the wall are measured from 0 toward
            // 1 on the top edge and from 3 toward 2 on the bottom edge.
            for(int i=lastGuiZaoNiiVec3List.Count-1;i>=0;i--)
            {
				vertex_list_local.Add(lastGuiZaoNiiVec3List[i]);
            }
            lastGuiZaoNiiVec3List = null;

            shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh 1");

            //设计硅藻泥背景墙皮肤
            GameObject wall1 = GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture01");

            MeshFilter mesh_filter = null;
            if (wall1 == null)
            {
                wall1 = new GameObject();
                wall1.tag = "Furniture";
                wall1.layer = 23;
                wall1.name = "Furniture01";
                mesh_filter = wall1.AddComponent<MeshFilter>();
                wall1.AddComponent<MeshRenderer>();
                wall1.GetComponent<Renderer>().material = defaultFurniture.GetComponent<Renderer>().material;
            }
            else
            {
                mesh_filter = wall1.GetComponent<MeshFilter>();
            }

            // It is parked under furniturePanel with an identity transform so the
            // furniturePanel-space vertices land where the corners were read. The parent
            // assignment further down keeps that world placement when it moves the object under
            // the product.
            wall1.transform.parent = GlobalObject.furniturePanel.transform;
            wall1.transform.localPosition = new Vector3(0f, 0f, 0f);
            wall1.transform.localScale = new Vector3(1f,1f,1f);
            wall1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

            //mesh 绘制
            bool isWallHasDoorsOrWidonwsOrHoles = false;
            if(!isWallHasDoorsOrWidonwsOrHoles && wallDto.WallDoorList != null && wallDto.WallDoorList.Count>0){
	            shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh WallDoorList");
                foreach (RoomWallDoorDto wallDoorTempforeach in wallDto.WallDoorList)
                {
	                if (wallDoorTempforeach == null || wallDoorTempforeach.DeleteStatus == 1)
	                {
		                continue;
	                }
	                isWallHasDoorsOrWidonwsOrHoles = true;
	                break;
                }
            }

            if (!isWallHasDoorsOrWidonwsOrHoles && wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0) {
	            shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh WallWindowList");
                foreach (RoomWallWindowDto wallDoorTempforeach in wallDto.WallWindowList)
                {
	                if (wallDoorTempforeach == null || wallDoorTempforeach.DeleteStatus == 1) {
		                continue;
	                }
	                isWallHasDoorsOrWidonwsOrHoles = true;
	                break;
                }
            }

            if (!isWallHasDoorsOrWidonwsOrHoles&&wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0) {
	            shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh WallHoleList");
                foreach (RoomWallHoleDto holeTempforeach in wallDto.WallHoleList)
                {
	                if (holeTempforeach == null || holeTempforeach.DeleteStatus == 1)
	                {
		                continue;
	                }
	                isWallHasDoorsOrWidonwsOrHoles = true;
					
	                break;
                }
            }
            
            shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh 2");

            // Openings are cut out only when the wall has a live opening and
            // checkGuiZaoNiShangPinPuMan reported true. Every other case takes the single-quad
            // path further down.
            if(isWallHasDoorsOrWidonwsOrHoles && isPuMan)
            {
                float homeheight = (float) currentProgramData.houseHeight;
                List<MyDoorWinInWall> myDoorWinInWallList = null;
                RoomDto beginRoomDto = null;
                RoomDto endRoomDto = null;
                GameObject wall_3dObj = GetWall3DGObj(wallDto);
                GameObject ForwardMinusColliderWall_3dObj = null;
				Get2DWallMeshInRoom(wallDto,out beginRoomDto,out endRoomDto);
				// The side of the wall the panel's room sits on chooses the opening list
				// orientation and the matching wall face mesh (A or B). If neither room matches,
				// both stay null, and the plain four-corner quad is used instead of the loop below.
				if(beginRoomDto!=null && beginRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid) {
                    CHouse3D.cHouse3D.GetDoorWinListByWall(wallDto,out myDoorWinInWallList,true);
	                ForwardMinusColliderWall_3dObj = GetSubGameObjectBySubName(wall_3dObj, "WallMesh_A");
                }else if(endRoomDto!=null && endRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid) {
                    CHouse3D.cHouse3D.GetDoorWinListByWall(wallDto,out myDoorWinInWallList,false);
	                ForwardMinusColliderWall_3dObj = GetSubGameObjectBySubName(wall_3dObj, "WallMesh_B");
                }

                // startVertexIndex is the top-edge vertex where the next wall strip begins; it
                // starts at corner 0. lastDownLeftVertexIndex is the matching bottom-edge vertex;
                // it starts at corner 3. Each opening fills the strip up to its left side and then
                // moves both indices to its right side. If the list comes back empty rather than
                // null, no triangles are added at all.
                int startVertexIndex = 0;
                List<int> mytriangles = new List<int>();
                int lastDownLeftVertexIndex = 3;//最后是0开头
                if (myDoorWinInWallList == null)
                {
                    mytriangles.AddRange(new int[]{ 0, 1, 2, 0, 2, 3 });
                }

                shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh 2444");

                for (int i = 0; myDoorWinInWallList != null && i < myDoorWinInWallList.Count; i++)
                {
	                MyDoorWinInWall myDoorWinInWall = myDoorWinInWallList[i];
	                //门1或窗1的起始坐标点，生成矩形
                    float doorwinWidth = 0f;
                    float doorwinHeight = 0f;
                    float doorwinMarginFloor = 0f;
	                
	                // Size comes from the first non-null of door, window or hole. Width is index 0
	                // and height index 2 of realSize, divided by furnitureScale and exceptNum. If
	                // all three are null, width, height and floor margin stay 0.
	                if(myDoorWinInWall._myDoor!=null) {
	                    string[] doorWinSize = myDoorWinInWall._myDoor.realSize.Split('_');//真实大小
	                    doorwinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[0]) /furnitureScale /exceptNum;
	                    doorwinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[2]) /furnitureScale  /exceptNum;
	                    doorwinMarginFloor = (float) myDoorWinInWall._myDoor.marginFloor/exceptNum;
	                }else if(myDoorWinInWall._myWin!=null) {
	                    string[] doorWinSize = myDoorWinInWall._myWin.realSize.Split('_');//真实大小
	                    doorwinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[0]) /furnitureScale  /exceptNum;
	                    doorwinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[2]) /furnitureScale  /exceptNum;
	                    doorwinMarginFloor = (float) myDoorWinInWall._myWin.marginFloor/exceptNum;
	                }else if(myDoorWinInWall._myHole!=null) {
	                    string[] doorWinSize = myDoorWinInWall._myHole.realSize.Split('_');//真实大小
	                    doorwinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[0]) /furnitureScale /exceptNum;
	                    doorwinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[2]) /furnitureScale /exceptNum;
	                    doorwinMarginFloor = (float) myDoorWinInWall._myHole.marginFloor/exceptNum;
	                }

                    //计算门窗的地面偏移距离
                    float guZaoniInWindowPosX = 0f;
                    float guZaoniInWindowPosY = 0f;
                    float guZaoniInWindowPosZ = 0f;
                    RoomPointDto wallBeginRoomPointDto = null;  
                    RoomPointDto wallEndRoomPointDto = null;  
                    // Vertex 0 of the chosen wall face mesh is projected onto the wall line. When
                    // the projection reports not ok, the offset is twice the distance from the
                    // foot point to the wall's begin point (room on the begin side) or end point
                    // (room on the end side). Otherwise the offset stays 0.
                    GetWallBeginAndEndPoint(wallDto,out wallBeginRoomPointDto,out wallEndRoomPointDto);
                    Vector2 wallBeaginOrEndPoint1 = new Vector2((float)wallBeginRoomPointDto.x/exceptNum,(float)wallBeginRoomPointDto.y/exceptNum);
                    Vector2 wallBeaginOrEndPoint2 = new Vector2((float)wallEndRoomPointDto.x/exceptNum,(float)wallEndRoomPointDto.y/exceptNum);
                    bool isOk = false;
                    MeshFilter filter2 = ForwardMinusColliderWall_3dObj.GetComponent<MeshFilter>();
                    Vector2 hitPoint3 = new Vector2(filter2.mesh.vertices[0].x, filter2.mesh.vertices[0].z);
                    Vector2 vertificalIntersectionPoint2D = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(wallBeaginOrEndPoint1, wallBeaginOrEndPoint2, hitPoint3, out isOk);
                    if(!isOk){
		                if(beginRoomDto!=null && beginRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid) {
                            guZaoniInWindowPosZ = (Vector2.Distance(vertificalIntersectionPoint2D,wallBeaginOrEndPoint1) * 2f);
		                }else if(endRoomDto!=null && endRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid) {
                            guZaoniInWindowPosZ = (Vector2.Distance(vertificalIntersectionPoint2D,wallBeaginOrEndPoint2) * 2f);
			            }
                    }

                    // The opening spans marginLeft ± width/2 along the panel, shifted by that
                    // offset. For instance, with marginLeft/exceptNum = 1.5, width 0.9 and offset
                    // 0, it runs from 1.05 to 1.95 along both edges.
                    float posStartX = (float) myDoorWinInWall.marginLeft/exceptNum - doorwinWidth/2f + guZaoniInWindowPosZ;
                    float posEndX = (float) myDoorWinInWall.marginLeft/exceptNum + doorwinWidth/2f + guZaoniInWindowPosZ;
                    
                    // The opening's left side is taken on the top edge and the bottom edge. The
                    // two triangles that follow fill the solid strip from the previous right side,
                    // or the panel's start corners, to this left side.
                    Vector3 pointUpLeft = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[0],vertex_list_local[1], posStartX);
                    Vector3 pointDownLeft = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[3],vertex_list_local[2], posStartX);
                    vertex_list_local.Add(pointUpLeft);//获取到这个坐标
                    vertex_list_local.Add(pointDownLeft);//获取到这个坐标
                    
                    mytriangles.Add(startVertexIndex);
                    mytriangles.Add(vertex_list_local.Count - 2);
                    mytriangles.Add(vertex_list_local.Count - 1);
                    mytriangles.Add(startVertexIndex);
                    mytriangles.Add(vertex_list_local.Count - 1);
                    mytriangles.Add(lastDownLeftVertexIndex);
                    int upLeftGuiZaoNi = vertex_list_local.Count - 2;
                    int downLeftGuiZaoNi = vertex_list_local.Count - 1;
                    // A lintel is built only when more than 0.01 remains between house height and
                    // the opening top. For example, house height 2.8 and a 2.1 opening at floor
                    // level leave 0.7. line4Y is then top y minus 0.7. Three vertices are added at
                    // posEnd on top, posEnd at line4Y, and posStart at line4Y. With upLeftGuiZaoNi
                    // they form the rectangle above the opening.
                    if (homeheight - (doorwinHeight+doorwinMarginFloor) > 0.01){//如果有大于1cm的话
                        //就有这个下右角的坐标点
                        float line4Y = vertex_list_local[0].y - (homeheight - (doorwinHeight+doorwinMarginFloor));//绝对值
                        //先计算三个坐标点
                        Vector3 pointdownRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[0],vertex_list_local[1], posEndX);
                        Vector3 pointdownLeft =  DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[3],vertex_list_local[2], posEndX);
                        pointdownLeft.y = line4Y;
                        
                        Vector3 pointdownLeft2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[0],vertex_list_local[1], posStartX);
                        pointdownLeft2.y = line4Y;
                        vertex_list_local.Add(pointdownRight);//获取到这个坐标
                        vertex_list_local.Add(pointdownLeft);//获取到这个坐标
                        vertex_list_local.Add(pointdownLeft2);//获取到这个坐标
                        
                        mytriangles.Add(upLeftGuiZaoNi);//当前窗口的左上角坐标点
                        mytriangles.Add(vertex_list_local.Count - 3);
                        mytriangles.Add(vertex_list_local.Count - 2);
                        mytriangles.Add(upLeftGuiZaoNi);
                        mytriangles.Add(vertex_list_local.Count - 2);
                        mytriangles.Add(vertex_list_local.Count - 1);

                        // The next strip starts from the top-edge point at posEnd, which is three
                        // entries back after the three appends.
                        startVertexIndex = vertex_list_local.Count - 3;
                    }else{
	                    // With no lintel, only the top-edge point at posEnd is added, and the next
	                    // strip starts there.
	                    Vector3 pointdownRight3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[0],vertex_list_local[1], posEndX);
                        vertex_list_local.Add(pointdownRight3);
                        startVertexIndex = vertex_list_local.Count - 1;
                    }

                    //挡板上部分的小点
                    if(doorwinMarginFloor>0.01){//如果导窗距离地面大于1cm的话 那么就创建以下的顶点坐标点了
	                    float topY = vertex_list_local[2].y + doorwinMarginFloor;
	                    //先计算三个坐标点
	                    Vector3 pointTopRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[3],vertex_list_local[2], posEndX);
	                    pointTopRight.y = topY;
	                    Vector3 pointTopLeft =  DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[3],vertex_list_local[2], posStartX);
	                    pointTopLeft.y = topY;
	                    
	                    Vector3 pointTopRight23 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[3],vertex_list_local[2], posEndX);

	                    vertex_list_local.Add(pointTopLeft);//获取到这个坐标
	                    vertex_list_local.Add(pointTopRight);//获取到这个坐标
	                    vertex_list_local.Add(pointTopRight23);//获取到这个坐标
	                    
	                    
	                    mytriangles.Add(vertex_list_local.Count - 3);
	                    mytriangles.Add(vertex_list_local.Count - 2);
	                    mytriangles.Add(vertex_list_local.Count - 1);
	                    mytriangles.Add(vertex_list_local.Count-3);
	                    mytriangles.Add(vertex_list_local.Count-1);
	                    mytriangles.Add(downLeftGuiZaoNi);

	                    // The bottom-edge point at posEnd becomes the lower corner for the next
	                    // strip.
	                    lastDownLeftVertexIndex = vertex_list_local.Count-1;
                    }else{
	                    //else 如果没有挡板就基于地面的坐标点XZ去掉Y来设置三个点
	                    Vector3 pointRight3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertex_list_local[3],vertex_list_local[2], posEndX);
	                    // With no sill, the plain bottom-edge point at posEnd is the next lower
	                    // corner.
	                    vertex_list_local.Add(pointRight3);
	                    
	                    lastDownLeftVertexIndex = vertex_list_local.Count-1;
	                    
                    }
                    
                    // After the last opening, the strip from its right side to end corners 1 and 2
                    // is filled. The strips only join up if the openings arrive ordered along the
                    // wall from the start side.
                    if(i+1==myDoorWinInWallList.Count){
	                    //是最后一个了 就要把最后一个窗口右边到地面的墙体补上
	                    //第三个坐标点 lastDownLeftVertexIndex
	                    mytriangles.Add(startVertexIndex);
	                    mytriangles.Add(1);
	                    mytriangles.Add(2);
	                    mytriangles.Add(startVertexIndex);
	                    mytriangles.Add(2);
	                    mytriangles.Add(lastDownLeftVertexIndex);
                    }
                }
                
                shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh 3555");

                //整体合在一个mesh里面
                Vector3[] topVertices4 = new Vector3[vertex_list_local.Count];
                Vector2[] topuvHelper2 = new Vector2[vertex_list_local.Count];
                int[] topTriangles2 = new int[mytriangles.Count];
                for (int i = 0; i < topVertices4.Length; i++)
                {
	                topVertices4[i].x = vertex_list_local[i].x;
	                topVertices4[i].y = vertex_list_local[i].y;
	                topVertices4[i].z = vertex_list_local[i].z;
	                topuvHelper2[i] = new Vector2(vertex_list_local[i].x, vertex_list_local[i].y);
                }
                for (int i = 0; i < mytriangles.Count; i++) topTriangles2[i] = mytriangles[i];

                mesh_filter.mesh = DrawMesh(topVertices4, topuvHelper2, topTriangles2);

                //设置皮肤比例
                if (isWallHasDoorsOrWidonwsOrHoles)
                {
	                wall1.GetComponent<Renderer>().material.mainTextureScale = new Vector2(puManGuiZaoNiScale, puManGuiZaoNiScale);
	                wall1.GetComponent<Renderer>().material.SetTextureScale("_BumpMap",new Vector2(puManGuiZaoNiScale, puManGuiZaoNiScale));
                }
                else
                {
	                wall1.GetComponent<Renderer>().material.mainTextureScale = new Vector2(widthGuiShangPin, heightGuiShangPin);
	                wall1.GetComponent<Renderer>().material.SetTextureScale("_BumpMap",new Vector2(widthGuiShangPin, heightGuiShangPin));
                }
            }else{
	            // This path has exactly the four corners. They get fixed 0..1 UVs: bottom-start
	            // (0,0), bottom-end (1,0), top-end (1,1), top-start (0,1).
	            shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh 4666");

	            //正正好好不用挖的话。。。需要重设mesh就一个平面搞定就行
	            Vector3[] topVertices5 = new Vector3[vertex_list_local.Count];
	            Vector2[] topuvHelper = new Vector2[vertex_list_local.Count];
	            Vector2[] topuvHelper3 = new Vector2[vertex_list_local.Count];
	            int[] topTriangles3 = new int[]{ 0, 1, 2, 0, 2, 3 };
	            for (int i = 0; i < topVertices5.Length; i++)
	            {
		            topVertices5[i].x = vertex_list_local[i].x;
		            topVertices5[i].y = vertex_list_local[i].y;
		            topVertices5[i].z = vertex_list_local[i].z;
		            topuvHelper3[i] = new Vector2(vertex_list_local[i].x, vertex_list_local[i].z);
	            }
	            
	            topuvHelper[3] = new Vector2(0, 0);//第一个坐标点
	            topuvHelper[2] = new Vector2(1, 0);//第二个坐标点
	            topuvHelper[1] = new Vector2(1, 1);//第三个坐标点
	            topuvHelper[0] = new Vector2(0, 1);
	            
	             mesh_filter.mesh = DrawMesh(topVertices5, topuvHelper, topTriangles3);
	             //设置皮肤
	             wall1.GetComponent<Renderer>().material.mainTextureScale = new Vector2(widthGuiShangPin, heightGuiShangPin);
	             wall1.GetComponent<Renderer>().material.SetTextureScale("_BumpMap",new Vector2(widthGuiShangPin, heightGuiShangPin));

            }

            // The built mesh is moved under child 0, child 0's scale is reset, and the default
            // plane is hidden. The recorded pose is restored last, so the new mesh follows the
            // product back to its place.
            wall1.transform.parent = _3dObj.transform.GetChild(0);
            //先全部放到父亲节点下面
            _3dObj.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
            MeshRenderer mr = defaultFurniture.GetComponent<MeshRenderer>();
            mr.enabled = false;
            _3dObj.transform.localPosition = recordPosition;
            _3dObj.transform.localRotation = Quaternion.Euler(recordEulerAngles);


            //是否是开窗户了后 最后一次创建 硅藻泥背景板产品3d外形图。。让大图片纹理变成1000 ~ 进行等比例放大
            if (isCreateDoorWinEnd)
            {
                // When called as the final rebuild, every live sub-texture of this product whose
                // subName lacks "_xnt" gets originalSize "1000_1000_0". Other products' entries
                // are left alone.
                foreach (RoomProductSubTexture subTextureTempforeach in currentProgramData.roomProSubTexs)
                {
	                if (subTextureTempforeach == null || subTextureTempforeach.DeleteStatus == 1 || subTextureTempforeach.subName.ToLower().Contains("_xnt"))
	                {
		                continue;
	                }

	                if (guiZaoNiShangPin.gUID == subTextureTempforeach.roomProductGUID)
	                {
		                subTextureTempforeach.originalSize = "1000_1000_0";
	                } 
                }
            }

        }

        shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiShangPinMesh end");
    }
	
	//当导窗户关闭后，硅藻泥背景板创建的时候会跟正常的地板圆度那么创建。所以需要索引墙面所有关联门窗产品，达到硅藻泥产品匹配改变到正确位置
	public void CreateDoorWinEndChangeGuiZaoNi(RoomWallDto wallDto) {
		// A null wall returns before anything is logged.
		if (wallDto == null) {
			return;
		}
		
		shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinEndChangeGuiZaoNi");

		// Each live product on this wall whose 3D object carries a FurnitureInfo3D sorted as
		// defaultGuiZaoNiChanPin is handled. In 3D it is rebuilt with isCreateDoorWinEnd true;
		// outside 3D its GameObject is destroyed. Only its 3D object is removed; the product
		// record stays in RoomProductDtoList.
		foreach (RoomProductDto itemPro in currentProgramData.RoomProductDtoList) {
			if (itemPro == null || itemPro.DeleteStatus == 1) {
				continue;
			}
			// 找到墙面有关系的窗户 和门的硅藻泥产品
			if (itemPro.wallGUID == wallDto.gUID) {
				GameObject itemFURNITURE = GetProduct3DGObj(itemPro.gUID);
				if (itemFURNITURE != null) {
					FurnitureInfo3D furnitureInfo3D =
						itemFURNITURE.GetComponentInChildren<FurnitureInfo3D>();
					if (furnitureInfo3D != null && furnitureInfo3D.myProSort == ProduceSortList.defaultGuiZaoNiChanPin) {
						if (is3D) {
							//重新创建硅藻泥背景板mesh
							createGuiZaoNiShangPinMesh(wallDto, itemPro, itemFURNITURE,true);
						}else {
							Destroy(itemFURNITURE);
						}
					}
				}
			}
		}
	}
	
		//根据类型返回房间属性名字
	public void Returnroomproperties(int roomType,out string name) {
		// name is set to the fallback first. Any code not listed below keeps that value, and 9999
		// maps to the same text.
		shareMethods.AddDiagnosisLogStrMessage("Returnroomproperties");

		name = "其它";
		//正常居住环境：
		if (roomType == 100) {
			name = "主卧";
		}
		else if (roomType == 101) {
			name = "客厅";
		}
		else if (roomType == 102) {
			name = "餐厅";
		}
		else if (roomType == 103) {
			name = "厨房";
		}
		else if (roomType == 104) {
			name = "书房";
		}
		else if (roomType == 105) {
			name = "储藏室";
		}
		else if (roomType == 106) {
			name = "次卧";
		}
		else if (roomType == 110) {
			name = "客餐厅";
		}
		else if (roomType == 115) {
			name = "儿童房";
		}
		else if (roomType == 120) {
			name = "卫浴";
		}
		else if (roomType == 200) {
			name = "主卫";
		}
		else if (roomType == 210) {
			name = "次卫";
		}
		else if (roomType == 220) {
			name = "过道";
		}
		else if (roomType == 230) {
			name = "休闲阳台";
		}
		else if (roomType == 240) {
			name = "生活阳台";
		}
		else if (roomType == 250) {
			name = "厨房＋餐厅";
		}
		//办公环境：
		else if (roomType == 700) {
			name = "老板间";
		}
		else if (roomType == 701) {
			name = "前台";
		}
		else if (roomType == 702) {
			name = "办公区";
		}
		else if (roomType == 703) {
			name = "职员室";
		}
		else if (roomType == 704) {
			name = "会议室";
		}
		else if (roomType == 705) {
			name = "接待室";
		}
		else if (roomType == 706) {
			name = "休息间";
		}
		//校园环境：
		else if (roomType == 800) {
			name = "实验室";
		}
		else if (roomType == 810) {
			name = "教室";
		}
		else if (roomType == 820) {
			name = "礼堂";
		}
		else if (roomType == 830) {
			name = "图书馆";
		}
		else if (roomType == 840) {
			name = "审判庭";
		}
		else if (roomType == 850) {
			name = "多媒体室";
		}
		//户型：
		else if (roomType == 140) {
			name = "一居";
		}
		else if (roomType == 150) {
			name = "二居";
		}
		else if (roomType == 160) {
			name = "三居";
		}
		//四居、五居、六居等
		else if (roomType == 170) {
			name = "四居";
		}
		else if (roomType == 180) {
			name = "五居";
		}
		else if (roomType == 190) {
			name = "六居";
		}
		//使用环境 民用覆盖住宅
		else if (roomType == 7777) {
			name = "民用";
		}
		//使用环境 办公
		else if (roomType == 8888) {
			name = "办公";
		}
		//使用环境 其它
		else if (roomType == 9999) {
			name = "其它";
		}
	}
	//获取当前墙之前的墙
	public RoomWallDto GetLastWall(RoomDto curRoom,RoomWallDto curWall){
		// Finds the room's wall that shares curWall's begin point. It returns the first wall from
		// GetPointAllRelationWalls that is not curWall and is listed in curRoom.WallGUIDList, or
		// null when none qualifies.
		RoomWallDto wallDto = null;
		RoomPointDto pointDtoB = GetPointDataByGUID(curWall.BeginPointGUID);
		List<RoomWallDto> list = GetPointAllRelationWalls (pointDtoB);
		if (list != null && list.Count > 0)
		{
			foreach (RoomWallDto wall in list)
			{
				if(wall.gUID!=curWall.gUID && curRoom.WallGUIDList.Contains(wall.gUID)){
					wallDto = wall;
					return wallDto;
				}
			}
		}
		return wallDto;
			
	}
	//获取当前墙接下去的墙
	public RoomWallDto GetNextWall(RoomDto curRoom,RoomWallDto curWall){
		// Mirrors GetLastWall using the end point. If several room walls meet there, the first in
		// the relation list wins.
		RoomWallDto wallDto = null;
		RoomPointDto pointDtoB = GetPointDataByGUID(curWall.EndPointGUID);
		List<RoomWallDto> list = GetPointAllRelationWalls (pointDtoB);
		if (list != null && list.Count > 0)
		{
			foreach (RoomWallDto wall in list)
			{
				if(wall.gUID!=curWall.gUID && curRoom.WallGUIDList.Contains(wall.gUID)){
					wallDto = wall;
					return wallDto;
				}
			}
		}
		return wallDto;
			
	}

	/// <summary>
	/// Groups sub-textures by room. A sub-texture counts only if it is live, its subName lacks
	/// "_xnt", its ChangeColorGUID is longer than 4 characters, and its GuiZaoNiTuAnImageURL is
	/// non-empty. Rooms appear in the order first met.
	/// </summary>
	public ReturnTextureChangeColorsData GetCurTextureChangeColorsData(){
		ReturnTextureChangeColorsData model = new ReturnTextureChangeColorsData();
		model.solutionGUID = currentProgramData.gUID;
		model.rooms = new List<ReturnTextureChangeColorsRoomData>();
		
		foreach(RoomProductSubTexture subTextureDto in currentProgramData.roomProSubTexs){
			if (subTextureDto == null || subTextureDto.DeleteStatus == 1) {
				continue;
			}
			if(subTextureDto.subName.ToLower().Contains("_xnt")){
				continue;
			}
		
			if(subTextureDto.ChangeColorGUID!=null && subTextureDto.ChangeColorGUID.Length >4 && !string.IsNullOrEmpty(subTextureDto.GuiZaoNiTuAnImageURL)){
				
				string curRoomGUID = subTextureDto.roomGUID;
				// A missing roomGUID falls back to the first live room in RoomList, and stays null
				// if there is none.
				if (curRoomGUID == null) {
					foreach(RoomDto room in currentProgramData.RoomList){
						if (room == null || room.DeleteStatus == 1) {
							continue;
						}
						curRoomGUID = room.gUID;
						break;
					}
				}
				
				bool hasNewRoom = true;
				// A linear search reuses an existing room entry. For example, two textures in room
				// A and one in room B give rooms [A with 2 images, B with 1]. int.Parse on
				// MakeupID throws for non-numeric text.
				foreach(ReturnTextureChangeColorsRoomData oldModel in model.rooms){
					if(oldModel.roomGUID == curRoomGUID){
						hasNewRoom = false;
						ReturnTextureChangeColorsImageData newImage = new ReturnTextureChangeColorsImageData();
						newImage.guid = subTextureDto.gUID;
						newImage.textureID = int.Parse(subTextureDto.MakeupID);
						newImage.targetGUID = subTextureDto.roomProductGUID;
						newImage.imageurl = subTextureDto.GuiZaoNiTuAnImageURL;
						newImage.imageguid = subTextureDto.ChangeColorGUID;
						
						oldModel.images.Add(newImage);
						break;
					}
				}
				
				if(hasNewRoom){
					ReturnTextureChangeColorsRoomData newRoomData = new ReturnTextureChangeColorsRoomData();
					newRoomData.roomGUID = curRoomGUID;
					if(newRoomData.images==null){
						newRoomData.images = new List<ReturnTextureChangeColorsImageData>();
					}
					
					ReturnTextureChangeColorsImageData newImage = new ReturnTextureChangeColorsImageData();
					newImage.guid = subTextureDto.gUID;
					newImage.textureID = int.Parse(subTextureDto.MakeupID);
					newImage.targetGUID = subTextureDto.roomProductGUID;
					newImage.imageurl = subTextureDto.GuiZaoNiTuAnImageURL;
					newImage.imageguid = subTextureDto.ChangeColorGUID;
					
					newRoomData.images.Add(newImage);
					
					model.rooms.Add(newRoomData);
					
				}
			}
		}
		
		return model;
	}
	
	/// <summary>
	/// Serializes the result of GetChangeTextures with LitJson and hands the string to
	/// CSencesController. As a side effect it refreshes the changeColor price fields.
	/// </summary>
	public void getproductPriceID() {
		ProductTitleData productTitleData = new ProductTitleData();
		productTitleData.textures = GetChangeTextures();
		
		string updateSolutionStr = JsonMapper.ToJson(productTitleData);
		CSencesController.Instance.fnReturnBatchChangeReturnTextures(updateSolutionStr);
	}
	
	/// <summary>
	/// Outside 3D the button is hidden without any query. In 3D it is shown only when at least one
	/// texture title is shared by more than one placed product in the clicked room.
	/// </summary>
	public void SetBatchChangeTexturesBtnStatus() {
		shareMethods.AddDiagnosisLogStrMessage("SetBatchChangeTexturesBtnStatus ");

		if (is3D)
		{
			List<Textures> changeTexturesList = GetChangeTextures();
			shareMethods.AddDiagnosisLogStrMessage("SetBatchChangeTexturesBtnStatus ShareMethods.currentClickRoomGUID = " + currentClickRoomGUID);
			if (changeTexturesList.Count > 0)
			{
				CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus("display");
			}
			else{
				CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus("hide");
			}
		}else{
			CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus("hide");
		}
	}

	private List<Textures> GetChangeTextures()
	{
		// Collects the distinct productIDs of live products in currentClickRoomGUID. They are
		// joined with commas, so an empty room sends an empty string. Both query results are
		// stored in shared fields that other code may read.
		List<Textures> textureList = new List<Textures>();
		List<string> productIDList = new List<string>();
       foreach (RoomProductDto RoomProSingle in currentProgramData.RoomProductDtoList)
       {
	       if (RoomProSingle == null || RoomProSingle.DeleteStatus == 1)
	       {
		       continue;
	       }
	       if (RoomProSingle.RoomDtoGuid != currentClickRoomGUID)
	       {
		       continue;
	       }
			if (!productIDList.Contains(RoomProSingle.productID))
			{
				productIDList.Add(RoomProSingle.productID);
			}
       }

		string productIDStr = string.Join(",", productIDList.ToArray());
		changeColorPriceOptionDetailsList = CSencesController.Instance.fnGetD3ProductPriceOptionDetailByProductIDs(productIDStr);
		changeColorPriceList = CSencesController.Instance.fnGetProductPriceAndDetails(productIDStr);

		List<string> checkTextureKeyList = new List<string>();
		// Option rows are grouped by Title. titleCount counts every row with that title, while
		// productIDs keeps each product ID once, converted to text so it compares with
		// RoomProductDto.productID.
		foreach (ProductPriceOptionDetails priceOption in changeColorPriceOptionDetailsList)
		{
			if (!checkTextureKeyList.Contains(priceOption.Title))
			{
				Textures textureSingle = new Textures();
				textureSingle.title = priceOption.Title;
				textureSingle.productIDs = new List<string>();
				textureSingle.productIDs.Add(priceOption.productID + "");
				textureSingle.titleCount = 1;
				textureSingle.productCount = 0;
				
				textureList.Add(textureSingle);
				checkTextureKeyList.Add(priceOption.Title);
				continue;
			}

			foreach (Textures textureSingle in textureList)
			{
				if (textureSingle.title == priceOption.Title)
				{
					textureSingle.titleCount++;
					if(!textureSingle.productIDs.Contains(priceOption.productID + "")){
						textureSingle.productIDs.Add(priceOption.productID + "");
					}
				}
			}
		}

		// For each placed product in the room, every title listing its productID gains one.
		// Several placed copies of one product therefore count several times.
		foreach (RoomProductDto RoomProSingle in currentProgramData.RoomProductDtoList)
		{
		 	if (RoomProSingle == null || RoomProSingle.DeleteStatus == 1)
		 	{
				continue;
		    }
		    if (RoomProSingle.RoomDtoGuid != currentClickRoomGUID)
		    {
				continue;
		    }
			foreach (Textures textureSingle in textureList)
			{
				if (textureSingle.productIDs.Contains(RoomProSingle.productID))
				{
					textureSingle.productCount++;
				}
			}
		}

		// Titles with productCount of 1 or less are dropped, iterating backwards so removal does
		// not skip entries. For example, a title listing products 7 and 9 with one 7 and two 9s
		// placed scores 3 and is kept.
		for (int i = textureList.Count - 1; i >= 0; i--)
		{
			Textures textureSingle = textureList[i];
			if (textureSingle.productCount <= 1)
			{
				textureList.Remove(textureSingle);
			}
		}

		return textureList;
	}
}
