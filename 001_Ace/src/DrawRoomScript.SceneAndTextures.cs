/*
 * Rebuilds a saved house layout from JSON and applies its floor, wall and ceiling finishes and its
 * traced background image, all as Unity coroutines. CreateCurrentScene is the main path: it
 * replaces the shared ShareMethods.currentProgramData, loads the background image through
 * facsimileImageFilePath2, and creates points, then walls, then 3D geometry. It then awaits
 * SetAll2DFloorTexture, creates doors, windows, holes and products, and focuses the camera on the
 * selected room. SetAllWallTexture, SetChoose3DCeilingFloorTexture and SetAllCeilAndFloorTexture
 * apply 3D finishes from the same shared data. Every step skips entries whose DeleteStatus is 1.
 * Texture loads are awaited one at a time so each one finishes before the next starts.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LitJson;
using System;
public partial class DrawRoomScript : MonoBehaviour {

	/// <summary>
	/// Hides the bilichiBar object when it exists, sets the ShareMethods default screen size to 568
	/// by 320, and gives the 3D camera a light grey background.
	/// </summary>
	private void setCPortScene()
	{
		var bilichiBar=GameObject.Find ("bilichiBar");
		if(bilichiBar!=null)
		{
			bilichiBar.SetActive(false);
		}
		ShareMethods.iOSDefScreenWidth=568;
		ShareMethods.iOSDefScreenHeight=320;
		// Unity colours use 0 to 1 channels, so 233/255 gives about 0.914 for each of red, green
		// and blue.
		GlobalObject.camera3D.GetComponent<Camera>().backgroundColor=new Color(233.0f/255,233.0f/255,233.0f/255);

	}


	/// <summary>
	/// Coroutine that rebuilds the whole scene from a serialized HouseLayoutSolutionDto. Its order
	/// matters: data is cleared and replaced first, then the background image, points, walls, 3D
	/// view, floor textures, openings and products are created in turn. The scene is flagged as
	/// loaded only at the end.
	/// </summary>
	public IEnumerator CreateCurrentScene(string jsonvalue)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene begin");

		isLoadHouseFromData=true;

		// The shared lookup collections are cleared before the new data replaces
		// currentProgramData, so nothing from the previous house stays in them.
		CHouse3D.cHouse3D.InitAllClearedDicAndList();

		// Every later step, and every other method in this file, reads this shared object instead
		// of the local JSON string.
		ShareMethods.currentProgramData =JsonMapper.ToObject<HouseLayoutSolutionDto>(jsonvalue);


		// A height below 0.01 counts as unset, so a saved height of 0 becomes 2.8.
		if(ShareMethods.currentProgramData.houseHeight<0.01f)
		{
			ShareMethods.currentProgramData.houseHeight=2.8f;
		}



		// The background image is loaded only when a download URL is present and non-empty. Its
		// load is awaited so the stored scale is applied to an image that already exists.
		if(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl!=null&&ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl.Length>0)
		{
			yield return StartCoroutine(facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl,false,true));	

			float diagramImageScale=(float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;

			facsimileChooseProportion("0",diagramImageScale,false);

			// facsimileState, as left by the load and the proportion step, decides whether the
			// image is shown or hidden.
			if(facsimileState)
			{
				ShowHideFacsimileImage("show");
			}else
			{
				ShowHideFacsimileImage("hide");
			}
		}
		// Waits one frame before the camera and geometry work begins.
		yield return 0;

		ShareMethods.Goto3DSetHouseCenterPoint(null);

		// First aims the camera at every point in the house. Once a room is selected further down,
		// it is aimed again at that room's points with the same distance value.
		cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList,2800f);



		// Point objects are created before the walls are reloaded. Each saved x and y becomes a
		// position on the XY plane with z set to 0.
		foreach(RoomPointDto _dto in ShareMethods.currentProgramData.PointList){
			if(_dto.DeleteStatus==1)
				continue;

			Vector3 createPos=new Vector3((float)_dto.x,(float)_dto.y,0f);
			DrawHouseImage.current.CreatePointGObj(_dto,createPos,true);
		}



		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene ReloadAllWall");
		DrawHouseImage.current.ReloadAllWall(true,true,ShareMethods.currentProgramData.WallList);

		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene get room");
		// With exactly one room, that room is selected. Otherwise a room matches when its point
		// GUIDs, joined with commas (for example "p1,p2,p3"), equal currentClickRoomPoints
		// exactly, in the same order. There is no break, so the last matching room wins. If
		// nothing matches, the GUID keeps its earlier value.
		if(ShareMethods.currentProgramData.RoomList.Count==1)
		{

			ShareMethods.currentClickRoomGUID=ShareMethods.currentProgramData.RoomList[0].gUID;
		}
		else
		{
			if(ShareMethods.currentClickRoomPoints!=null)
			{
				foreach(RoomDto _room in ShareMethods.currentProgramData.RoomList)
				{
					if(_room!= null&& _room.PointGUIDList != null  && _room.PointGUIDList.Count!=0)
					{
						string joinpoint=string.Join(",",_room.PointGUIDList.ToArray());
						if(joinpoint==ShareMethods.currentClickRoomPoints)
						{
							ShareMethods.currentClickRoomGUID=_room.gUID;
						}
					}
				}
			}
		}




		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene Go3D");
		// Go3D runs before the floor textures are applied, and the floor-texture coroutine is
		// awaited before any openings or products are created.
		Go3D(false);


		yield return StartCoroutine(SetAll2DFloorTexture());

		// isSolution stays true while doors, windows, holes and products are created. It is set
		// back to false only after the one-frame yield below.
		CHouse3D_DragObject.isSolution=true;
		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene WallList");
		for(int i=0;i<ShareMethods.currentProgramData.WallList.Count;i++)
		{
			RoomWallDto _wall=ShareMethods.currentProgramData.WallList[i];
			if(_wall.DeleteStatus==1)
				continue;

			if(_wall.WallDoorList!=null&&_wall.WallDoorList.Count>0)
			{

				// Each door, window and hole that is not deleted gets its product looked up by
				// doorProductID. All three kinds use that same field.
				for(int j=0;j<_wall.WallDoorList.Count;j++)
				{
					if(_wall.WallDoorList[j].DeleteStatus==1)
						continue;
					Products pdo=CSencesController.Instance.fnGetProducts(_wall.WallDoorList[j].doorProductID);
					// The argument position tells CreateDoorWinLoadingBoxIn2D the kind: door
					// first, window second, hole third, with the other two slots null.
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_wall.WallDoorList[j],null,null,pdo);
				}
			}
			if(_wall.WallWindowList!=null&&_wall.WallWindowList.Count>0)
			{
				for(int j=0;j<_wall.WallWindowList.Count;j++)
				{
					if(_wall.WallWindowList[j].DeleteStatus==1)
						continue;
					Products pdo=CSencesController.Instance.fnGetProducts(_wall.WallWindowList[j].doorProductID);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null,_wall.WallWindowList[j],null,pdo);
				}
			}
			if(_wall.WallHoleList!=null&&_wall.WallHoleList.Count>0)
			{
				for(int j=0;j<_wall.WallHoleList.Count;j++)
				{
					if(_wall.WallHoleList[j].DeleteStatus==1)
						continue;
					Products pdo=CSencesController.Instance.fnGetProducts(_wall.WallHoleList[j].doorProductID);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null,null,_wall.WallHoleList[j],pdo);
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene setGroupLevel2D");
		setGroupLevel2D(false);

		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene RoomProductDtoList");
		//soloution 产品
		if(ShareMethods.currentProgramData.RoomProductDtoList.Count>0)
		{
			foreach(RoomProductDto _dto in ShareMethods.currentProgramData.RoomProductDtoList)
			{
				if(_dto.DeleteStatus==1)
					continue;

				// A product attached to a floor or ceiling has its wallGUID cleared. For example,
				// a wallGUID containing "Floor" and longer than five characters becomes empty.
				// GUIDs of five characters or fewer are left as they are.
				if (_dto.wallGUID != null && _dto.wallGUID.Length>5) {
					if (_dto.wallGUID.Contains("Floor") || _dto.wallGUID.Contains("Ceil")) {
						
						_dto.wallGUID = string.Empty;

					}
				}
				// Products in categories that isOnlyCreateIn3D accepts get no 2D loading box, but
				// they are still assigned to their room below.
				if(!ShareMethods.shareMethods.isOnlyCreateIn3D(_dto.categoryID)){
					Products pdo=CSencesController.Instance.fnGetProducts(_dto.productID);

					DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(_dto,pdo,false);

				}
				if(_dto.RoomDtoGuid!=null&&_dto.RoomDtoGuid!=string.Empty)
				{
					RoomDto roomDto=ShareMethods.GetRoomDtoDataByGUID(_dto.RoomDtoGuid);
					if(roomDto!=null)
					{
						
						// Links the product to its room only when the saved room GUID resolves to
						// a RoomDto.
						CHouse2D.cHouse2D.SetProductInRoomByGUID(_dto.gUID,roomDto.gUID);
					}
				}
			}




			// beginLoad is set to true whether or not any products exist.
			beginLoad=true;
		}else
		{
			beginLoad=true;
		}

		yield return 0;
		CHouse3D_DragObject.isSolution=false;
		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene ShareMethods.currentClickRoomGUID!=\"\"");
		// With a selected room, its surviving points (missing or deleted ones are skipped)
		// retarget the camera, and its 3D objects are passed to Set3DGObjRendered.
		if(ShareMethods.currentClickRoomGUID!=string.Empty)
		{
			RoomDto clickRoomDto=ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

			List<RoomPointDto> pointDtoList=new List<RoomPointDto>();
			if(clickRoomDto.PointGUIDList!=null&&clickRoomDto.PointGUIDList.Count>0)
			{
				foreach(string _pointGUID in clickRoomDto.PointGUIDList)
				{


					RoomPointDto _pointDto=ShareMethods.GetPointDataByGUID(_pointGUID);
					if(_pointDto==null)
						continue;

					if(_pointDto.DeleteStatus==1)
						continue;
					else
					{
						pointDtoList.Add(_pointDto);
					}
				}
			
				currentRoomChooseNumber=1;

				cHouse3D_Set3DCam.SetCameraTargetPosition(pointDtoList,2800);
			}

			Set3DGObjRendered(clickRoomDto);
		}

		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene showOrHidden2DRoomPoint");

		//是否隐藏户型点 的小球 和 复制按钮
		ShareMethods.showOrHidden2DRoomPoint(false);

		yield return 0;
		currentRoomChooseNumber=1;


		ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene end");
		// loadScene becomes true only after every step above has run.
		loadScene=true;

		if(DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys!=null&&DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys.Count>0)
		{
		}
		else
		{
			// Called with true only when waitingLoadDic has no keys. With loads still pending, the
			// 2D group level stays as set by the earlier call with false.
			setGroupLevel2D(true);
		}

	}



	/// <summary>
	/// Applies the finish of side A and side B of each given wall. A texture id that is neither
	/// empty nor "0" wins. Otherwise the "r_g_b" colour string is used. Custom images placed on
	/// that wall side are then recreated. Each texture load is awaited, so the walls finish
	/// strictly one after another.
	/// </summary>
	public IEnumerator SetAllWallTexture(List<RoomWallDto> setTexWalls)
	{

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllWallTexture start");
		foreach(RoomWallDto _wall in setTexWalls)
		{
			if(_wall==null||_wall.DeleteStatus==1)
				continue;


			GameObject _wallGObj=ShareMethods.getWallObjectByGUID(_wall.gUID);

			// Each wall object holds its two faces as the children WallMesh_A and WallMesh_B. Side
			// B is treated as optional further down.
			GameObject meshA=ShareMethods.GetSubGameObjectBySubName(_wallGObj,"WallMesh_A");
			GameObject meshB=ShareMethods.GetSubGameObjectBySubName(_wallGObj,"WallMesh_B");
			
			if(_wall.WallmeshATextureID!=null&&_wall.WallmeshATextureID.Length>0&&_wall.WallmeshATextureID!="0")
			{
				Products proLocal=CSencesController.Instance.fnGetProducts(_wall.WallmeshATextureID);
				
				DownloadManage.downloadManage.downloadButtonImageUrl(proLocal.ButtonImageUrl,proLocal);

				yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshA,proLocal,_wall,2));

				// The string prefix selects what SetYaoxianUVMeshChange adjusts: "0_" goes with
				// TexOffset, "1_" with TexSize and "2_" with TexAngle. Offset and size are applied
				// only when non-empty, but the angle is always applied.
				if(_wall.WallMeshATex.TexOffset!=null&&_wall.WallMeshATex.TexOffset.Length>0)
				{
					ShareMethods.SetYaoxianUVMeshChange(meshA,"0_"+_wall.WallMeshATex.TexOffset);
				}
				if(_wall.WallMeshATex.TexSize!=null&&_wall.WallMeshATex.TexSize.Length>0)
				{
					ShareMethods.SetYaoxianUVMeshChange(meshA,"1_"+_wall.WallMeshATex.TexSize);
				}
				
				ShareMethods.SetYaoxianUVMeshChange(meshA,"2_"+_wall.WallMeshATex.TexAngle);
			}else
			{
				if(_wall.WallmeshAcolor!=null&&_wall.WallmeshAcolor.Length>0)
				{
					// The colour is stored as three underscore-separated floats used directly as 0
					// to 1 channels. For example, "1_0.5_0" gives orange. Any other number of
					// parts leaves the material unchanged.
					string[] rgbs=_wall.WallmeshAcolor.Split('_');
					if(rgbs.Length==3)
					{
						Color _color=new Color(float.Parse(rgbs[0]),float.Parse(rgbs[1]),float.Parse(rgbs[2]));
						meshA.GetComponent<Renderer>().material.color=_color;
						// On side A a plain colour also removes the main texture. Side B further
						// down sets only the colour.
						meshA.GetComponent<Renderer>().material.mainTexture=null;
						
						
					}
				}
			}
			
			
			
			
			
			
			

			// Custom images are matched to the wall by GUID and to a side when the mesh name
			// contains WallMeshName. Null entries and entries with State 1 are skipped.
			foreach(var parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
			{
				if(parms==null||parms.State==1)
				{
					continue;
				}

					
				if(parms.WallGUID==_wall.gUID&&meshA.name.Contains(parms.WallMeshName))
				{
					yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms,true));
				}
			}


			
			if(meshB!=null)
			{
				if(_wall.WallmeshBTextureID!=null&&_wall.WallmeshBTextureID.Length>0&&_wall.WallmeshBTextureID!="0")
				{
					Products proLocal=CSencesController.Instance.fnGetProducts(_wall.WallmeshBTextureID);

					DownloadManage.downloadManage.downloadButtonImageUrl(proLocal.ButtonImageUrl,proLocal);

					yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshB,proLocal,_wall,2));
					
					if(_wall.WallMeshBTex.TexOffset!=null&&_wall.WallMeshBTex.TexOffset.Length>0)
					{

						ShareMethods.SetYaoxianUVMeshChange(meshB,"0_"+_wall.WallMeshBTex.TexOffset);
					}
					if(_wall.WallMeshBTex.TexSize!=null&&_wall.WallMeshBTex.TexSize.Length>0)
					{
						
						ShareMethods.SetYaoxianUVMeshChange(meshB,"1_"+_wall.WallMeshBTex.TexSize);
					}
					
					ShareMethods.SetYaoxianUVMeshChange(meshB,"2_"+_wall.WallMeshBTex.TexAngle);
				}else
				{
					
					if(_wall.WallmeshBcolor!=null&&_wall.WallmeshBcolor.Length>0)
					{
						string[] rgbs=_wall.WallmeshBcolor.Split('_');
						if(rgbs.Length==3)
						{
							Color _color=new Color(float.Parse(rgbs[0]),float.Parse(rgbs[1]),float.Parse(rgbs[2]));
							meshB.GetComponent<Renderer>().material.color=_color;
						}
					}
				}

				foreach(var parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
				{
					if(parms==null||parms.State==1)
					{
						continue;
					}
					
					if(parms.WallGUID==_wall.gUID&&meshB.name.Contains(parms.WallMeshName))
					{
						yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms,true));
					}
				}
			}
		

	
			

		}


		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllWallTexture end");
	}


	/// <summary>
	/// Sets up the 2D floors and the BoDaXian objects of every room. It first gathers each distinct
	/// non-zero texture product id from floors and BoDaXian entries. One batch lookup then fetches
	/// them all, and a second pass over the rooms uses the resulting dictionary.
	/// </summary>
	public IEnumerator SetAll2DFloorTexture()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture start");
		//create Floor texture
		


		List<string> productIDs=new List<string>();
		foreach(RoomDto _room in ShareMethods.currentProgramData.RoomList)
		{
			if(_room==null||_room.DeleteStatus==1)
				continue;
			// Ids must be numeric strings, because int.Parse throws otherwise. "0" means no
			// texture. The Contains check keeps each id once even when many rooms share it.
			if(!string.IsNullOrEmpty(_room.floorTextureID)&&int.Parse(_room.floorTextureID)!=0)
			{
				if(!productIDs.Contains(_room.floorTextureID))
				{
					productIDs.Add(_room.floorTextureID);
				}
			}

			if(_room.BoDaXianList!=null&&_room.BoDaXianList.Count>0)
			{
				foreach(BoDaXianDto _boda in _room.BoDaXianList)
				{
					if(_boda==null||_boda.DeleteStatus==1)
						continue;

					if(!string.IsNullOrEmpty(_boda.BoDaXianTex.ProductID)&&int.Parse(_boda.BoDaXianTex.ProductID)!=0)
					{
						if(!productIDs.Contains(_boda.BoDaXianTex.ProductID))
						{
							productIDs.Add(_boda.BoDaXianTex.ProductID);
						}
					}
					if(!string.IsNullOrEmpty(_boda.FloorTex.ProductID)&&int.Parse(_boda.FloorTex.ProductID)!=0)
					{
						if(!productIDs.Contains(_boda.FloorTex.ProductID))
						{
							productIDs.Add(_boda.FloorTex.ProductID);
						}
					}
				}
			}
		}

		// A single batch call replaces one lookup per room. Ids without a product are null-checked
		// when read back.
		Dictionary<string,Products> proDic = CSencesController.Instance.fnGetProductsByIDs(productIDs);


		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture 1");
		foreach(RoomDto _room in ShareMethods.currentProgramData.RoomList)
		{
			if(_room==null||_room.DeleteStatus==1)
				continue;

			// When a room has no floor product, it falls back to custom images whose WallGUID
			// contains the room's GUID.
			Products floorProLocal=proDic.GetProductDto(_room.floorTextureID);
			if(floorProLocal!=null)
			{
				DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl,floorProLocal);

				DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(_room,floorProLocal);
			}else
			{
				foreach(var parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
				{
					if(parms==null||parms.State==1)
					{
						continue;
					}
					
					if(parms.WallGUID!=null&&parms.WallGUID.Contains(_room.gUID))
					{

						GameObject floor2D=ShareMethods.GetFloorGObj(_room.gUID);
						if(floor2D!=null)
						{
							
							// The floor gets the default wall material and a mesh resized to the
							// image's Width and Height. The image texture is then downloaded
							// asynchronously and handed to DownLoadCustomTextureCallBack together
							// with the floor object.
							floor2D.GetComponent<Renderer>().material=GlobalObject.defWallMat;

							GameObject _floor=ShareMethods.GetFloorGObj(_room.gUID);
							
							ShareMethods.Refresh2DFloorMesh(_floor,(float)parms.Width,(float)parms.Height);
							
							UserCustomImage userCusIma=CSencesController.Instance.fnGetUserCustomImageLocal(parms.ImageGUID);
														
							DownloadManage.downloadManage.downloadCustomTestureAsset2(userCusIma.DownloadUrl,CHouse3D_DragObject.current.DownLoadCustomTextureCallBack,floor2D);
						}
					}
				}

			}



			if(_room.BoDaXianList!=null&&_room.BoDaXianList.Count>0)
			{
				foreach(BoDaXianDto _boda in _room.BoDaXianList)
				{
					if(_boda==null||_boda.DeleteStatus==1)
						continue;

					Products pdoBodaXian=proDic.GetProductDto(_boda.BoDaXianTex.ProductID);
					if(pdoBodaXian!=null)
					{

						DownloadManage.downloadManage.downloadButtonImageUrl(pdoBodaXian.ButtonImageUrl,pdoBodaXian);

	                   }
							Products pdoFloor=proDic.GetProductDto(_boda.FloorTex.ProductID);
        if(pdoFloor!=null)
        {
            DownloadManage.downloadManage.downloadButtonImageUrl(pdoFloor.ButtonImageUrl,pdoFloor);
                    }
					
					// The BoDaXian object is created even when neither of its products was found.
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(_boda,false);
				}
			}
			// Pausing 0.02 seconds after each room spreads the 2D floor work over several frames.
			yield return new WaitForSeconds(0.02f);
		}




		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture end");
	}


	/// <summary>
	/// Applies ceiling, floor, floor UV, BoDaXian and custom-image finishes to one room. Unlike
	/// SetAllCeilAndFloorTexture, it runs when either the 3D ceiling or the 3D floor exists.
	/// </summary>
	public IEnumerator SetChoose3DCeilingFloorTexture(RoomDto _room)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture start");

		GameObject ceilGObj=null;
		GameObject floorGObj=null;
		ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID,out ceilGObj,out floorGObj);
		if(ceilGObj!=null||floorGObj!=null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 1");
			// Here an id counts as set when it parses to a non-zero int, so "00" counts as no
			// texture. A colour string is used only when no texture id is set.
			if(!string.IsNullOrEmpty(_room.ceilingTextureID)&&int.Parse(_room.ceilingTextureID)!=0)
			{
				Products ceilingProLocal=CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
				
				DownloadManage.downloadManage.downloadButtonImageUrl(ceilingProLocal.ButtonImageUrl,ceilingProLocal);
				
				yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room,null));
			}else if(_room.ceilingTextureColor!=null&&_room.ceilingTextureColor!=string.Empty)
			{
				setCeilingColor(ceilGObj,_room.ceilingTextureColor);
			}

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 2");
			if(!string.IsNullOrEmpty(_room.floorTextureID)&&int.Parse(_room.floorTextureID)!=0)
			{
				Products floorProLocal=CSencesController.Instance.fnGetProducts(_room.floorTextureID);
				
				DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl,floorProLocal);

				
				
				yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room,floorProLocal));
			}

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 3");
			// The floor UV changes apply only when FloorTex.ProductID parses above newDizhuanID.
			// Offset and size also need non-empty strings, and the angle must be greater than 0,
			// so an angle of 0 leaves the mesh as it is.
			if(_room.FloorTex!=null&&_room.FloorTex.ProductID!=null&&_room.FloorTex.ProductID.Length>0)
			{

				if(_room.FloorTex.TexOffset!=null&&_room.FloorTex.TexOffset.Length>0&&int.Parse(_room.FloorTex.ProductID)>ShareMethods.newDizhuanID)
				{
					ShareMethods.SetNewFloorUVMeshChange(floorGObj,"0_"+_room.FloorTex.TexOffset);
				}
				if(_room.FloorTex.TexSize!=null&&_room.FloorTex.TexSize.Length>0&&int.Parse(_room.FloorTex.ProductID)>ShareMethods.newDizhuanID)
				{
					ShareMethods.SetNewFloorUVMeshChange(floorGObj,"1_"+_room.FloorTex.TexSize);
				}
				if(_room.FloorTex.TexAngle>0&&int.Parse(_room.FloorTex.ProductID)>ShareMethods.newDizhuanID)
				{
					ShareMethods.SetNewFloorUVMeshChange(floorGObj,"2_"+_room.FloorTex.TexAngle);
					
				}
			}

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 4");
			if(_room.BoDaXianList!=null&&_room.BoDaXianList.Count>0)
			{
				foreach(BoDaXianDto _bodaxian in _room.BoDaXianList)
				{
					
					if(_bodaxian.DeleteStatus==1)
						continue;
					
					Products pdoBodaXianTex=CSencesController.Instance.fnGetProducts(_bodaxian.BoDaXianTex.ProductID);
					
					DownloadManage.downloadManage.downloadButtonImageUrl(pdoBodaXianTex.ButtonImageUrl,pdoBodaXianTex);
					
					Products pdoFloorTex=CSencesController.Instance.fnGetProducts(_bodaxian.FloorTex.ProductID);
					if(pdoFloorTex!=null)
					{
						
						DownloadManage.downloadManage.downloadButtonImageUrl(pdoFloorTex.ButtonImageUrl,pdoFloorTex);
					}
					
				}
			}

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 5");
			// Custom images whose WallGUID equals the 3D floor object's name are recreated on it.
			// Entries with State 1 are skipped.
			foreach(var parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
			{
				if(parms.State==1)
				{
					continue;
				}
				
				if(floorGObj!=null&&parms.WallGUID==floorGObj.name)
				{
					yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms,true));
				}
			}

						// The room's BoDaXian objects are created after all the finishes, followed
						// by a one-frame yield.
						createCurrentRoomBoDaXian(_room,false);
			yield return 0;
		
		}



		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture end");
	}

	/// <summary>
	/// Applies the same finishes as SetChoose3DCeilingFloorTexture to every room, but only to rooms
	/// that have both a 3D ceiling and a 3D floor.
	/// </summary>
	public IEnumerator SetAllCeilAndFloorTexture()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllCeilAndFloorTexture start");
		foreach(RoomDto _room in ShareMethods.currentProgramData.RoomList)
		{
			GameObject ceilGObj=null;
			GameObject floorGObj=null;
			ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID,out ceilGObj,out floorGObj);
			if(ceilGObj!=null&&floorGObj!=null)
			{
				// This loop compares the id as a string against "0", so an id such as "00" is
				// treated as a texture to load.
				if(!string.IsNullOrEmpty(_room.ceilingTextureID)&&_room.ceilingTextureID!="0")
				{
					Products ceilingProLocal=CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);

					DownloadManage.downloadManage.downloadButtonImageUrl(ceilingProLocal.ButtonImageUrl,ceilingProLocal);



					yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room,ceilingProLocal));

					
				}else if(_room.ceilingTextureColor!=null&&_room.ceilingTextureColor!=string.Empty)
				{
					setCeilingColor(ceilGObj,_room.ceilingTextureColor);
				}
				
				if(!string.IsNullOrEmpty(_room.floorTextureID)&&_room.floorTextureID!="0")
				{
					Products floorProLocal=CSencesController.Instance.fnGetProducts(_room.floorTextureID);

					DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl,floorProLocal);

					
					
					yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room,floorProLocal));
					
				}
				if(_room.FloorTex!=null&&_room.FloorTex.ProductID!=null&&_room.FloorTex.ProductID.Length>0)
				{
					// Offset, size and angle are all gated on FloorTex.ProductID.
					if(_room.FloorTex.TexOffset!=null&&_room.FloorTex.TexOffset.Length>0&&int.Parse(_room.FloorTex.ProductID)>ShareMethods.newDizhuanID)
					{
						ShareMethods.SetNewFloorUVMeshChange(floorGObj,"0_"+_room.FloorTex.TexOffset);
					}
					if(_room.FloorTex.TexSize!=null&&_room.FloorTex.TexSize.Length>0&&int.Parse(_room.FloorTex.ProductID)>ShareMethods.newDizhuanID)
					{
						ShareMethods.SetNewFloorUVMeshChange(floorGObj,"1_"+_room.FloorTex.TexSize);
					}
					if(_room.FloorTex.TexAngle>0&&int.Parse(_room.FloorTex.ProductID)>ShareMethods.newDizhuanID)
					{
						ShareMethods.SetNewFloorUVMeshChange(floorGObj,"2_"+_room.FloorTex.TexAngle);
						
					}
				}
				
				if(_room.BoDaXianList!=null&&_room.BoDaXianList.Count>0)
				{
					foreach(BoDaXianDto _bodaxian in _room.BoDaXianList)
					{
						
						if(_bodaxian.DeleteStatus==1)
							continue;
						
						Products pdoBodaXianTex=CSencesController.Instance.fnGetProducts(_bodaxian.BoDaXianTex.ProductID);
						
						DownloadManage.downloadManage.downloadButtonImageUrl(pdoBodaXianTex.ButtonImageUrl,pdoBodaXianTex);
						
						Products pdoFloorTex=CSencesController.Instance.fnGetProducts(_bodaxian.FloorTex.ProductID);
						if(pdoFloorTex!=null)
						{
							
							DownloadManage.downloadManage.downloadButtonImageUrl(pdoFloorTex.ButtonImageUrl,pdoFloorTex);
						}
						
					}
				}

				foreach(var parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
				{
					if(parms.State==1)
					{
						continue;
					}
					
					// Matching is by exact equality between WallGUID and the floor object's name.
					if(parms.WallGUID==floorGObj.name)
					{
						yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms,true));
					}
				}
				createCurrentRoomBoDaXian(_room,false);
				yield return 0;

				

			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllCeilAndFloorTexture end");
	}
	
	
	/// <summary>
	/// Splits an "r_g_b" string and sets the three floats, read as 0 to 1 channels, as the material
	/// colour. A string with any other number of parts leaves the colour unchanged.
	/// </summary>
	public void setCeilingColor(GameObject cObj, string ceilingColor)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCeilingColor");
		if (ceilingColor.Split('_').Length == 3) {
			float r=float.Parse(ceilingColor.Split('_')[0]);
			float g=float.Parse(ceilingColor.Split('_')[1]);
			float b=float.Parse(ceilingColor.Split('_')[2]);
			cObj.GetComponent<Renderer>().material.color=new Color(r,g,b);
		}
	}

	/// <summary>
	/// Loads the traced background image from path. It optionally shows the scale ruler and its two
	/// drag points, records the path and a GUID in the diagram data, and resets the anchor and
	/// image transforms using the stored angle.
	/// </summary>
	public IEnumerator facsimileImageFilePath2(string path,bool displayBiLiChi,bool isLoadScene)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 start");

		if(displayBiLiChi)
		{

			GlobalObject.bilichiObj.SetActive(true);
			GlobalObject.leftDragPointObj.SetActive(true);
			GlobalObject.rightDragPointObj.SetActive(true);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 1");
		GlobalObject.facsimileTexture.transform.localPosition=new Vector3(0,0,0);

		// If a local file exists at the resolved path, it is copied once to the same path with
		// "/Furnitures/" replaced by "/LinMo/". The copy is skipped when that target already
		// exists. When the path has no "/Furnitures/", the target is the file itself, so nothing
		// is copied.
		string url=ShareMethods.ReturnChoosePath(path,string.Empty);
		FileInfo file=new FileInfo(url.Replace("file://",string.Empty));

		url=url.Replace("/Furnitures/","/LinMo/");
		

		if(file.Exists)
		{

			string newURL=url.Replace("file://",string.Empty);
			FileInfo finfo=new FileInfo (newURL);
			if(!finfo.Exists)
			{

				File.Copy(file.FullName,newURL);
			}
		}
		yield return 0;
		url = path.Replace(":",string.Empty);
		// Backslashes become forward slashes, so "a\b.png" loads as "a/b.png".
		url=path.Replace("\\","/");
		Debug.Log("URL:" + url);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 2");
		// The download is asynchronous. DownLoadMainTextureCallBack receives the texture together
		// with the facsimileTexture object.
		DownloadManage.downloadManage.downloadLinMoTestureAsset(url,DownLoadMainTextureCallBack,GlobalObject.facsimileTexture);
		yield return 0;

		string[] urls=path.Split('/');
		ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename=path;
		ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl=path;

		// The GUID is the file name up to its first dot. For example, "plans/room.v2.png" gives
		// "room".
		ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.gUID=urls[urls.Length-1].Split('.')[0];
		facsimileStart=true;
		GlobalObject.houseAnchor.transform.localPosition=new Vector3(0,0,0);
		// The controller is told the image load has finished only when the call does not come from
		// scene loading.
		if(!isLoadScene)
		{
			CSencesController.Instance.fnLoadFacsimileImageEnd();
		}
		GlobalObject.RotateFacsimile.SetActive(true);
		facsimileState=true;
		
		// The ruler texture's size is used only when the ruler is displayed, to set its UVs.
		float width=((Texture)GlobalObject.bilichiTexture).width;
		float height=((Texture)GlobalObject.bilichiTexture).height;
		if(displayBiLiChi)
		{
			SetBilichiImageUV(GlobalObject.bilichiObj,width,height);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 3");
		// The stored diagram angle rotates both the rotate handle and the image around Z. The
		// house anchor's scale is reset to 1.
		GlobalObject.RotateFacsimile.transform.localEulerAngles=new Vector3(0,0,(float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
		GlobalObject.facsimileTexture.transform.localEulerAngles=new Vector3(0,0,(float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
		GlobalObject.houseAnchor.transform.localScale=new Vector3(1,1,1);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 end");
	}
}
