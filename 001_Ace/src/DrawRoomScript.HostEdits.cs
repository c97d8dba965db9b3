using DilitechUnityShare;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public partial class DrawRoomScript : MonoBehaviour {

	/// <summary>
	/// Sets the marking type before the reload, so the reload draws the interior-wall line type.
	/// </summary>
	public void MarkWallInter () {
        ShareMethods.shareMethods.AddLogStrMessage("MarkWallInter");
        wallMarkingLineType = WallMarkingLine.InteriorWall;
		ReloadWallMarkingLine();
	}

	/// <summary>
	/// 删除房间接口
	/// </summary>

	public void DeleteRoom (){
        ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom start");
		if (ShareMethods.currentProgramData.ProviderVersion == 2) {
			// Only a provider type other than 1 with an existing Gaia room deletes anything here;
			// with no current Gaia room this branch does nothing and shows no message.
			if (ShareMethods.currentProgramData.ProviderType != 1 && AccurateDrawCreateGObj.current.curGaiaRoom != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 1");
				AccurateDrawCreateGObj.current.deleteGaiaRoom ();

			}
			// With ProviderType 1 measuring is finished, so no Gaia room is removed above and
			// only the toast shows.
			if (ShareMethods.currentProgramData.ProviderType == 1) {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 2");
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("您已完成量尺，无法删除房间", 0);
			}
		} else {
            ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 3");
			// Any provider version other than 2 uses the single-room deletion path instead of the
			// Gaia room.
			DeleteSingleRoom();
		}
        ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom end");
		// Runs after every branch, including those that deleted nothing, so the help text is
		// refreshed regardless of outcome.
		setDrawWallHelpMessage ();
	}



	/// <summary>
	/// 用户输入2D编辑的回调
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void Modification2DHouseParams (string jsonvalue) {

        ShareMethods.shareMethods.AddLogStrMessage("Modification2DHouseParams jsonvalue = " + jsonvalue);

		ChangeType Params = new ChangeType ();

		// The JSON is mapped onto ChangeType; methodType picks the action below and paramsAry
		// carries the values it reads.
		Params = JsonMapper.ToObject<ChangeType> (jsonvalue);

		// There is no default case, so a methodType that matches nothing is logged above and then
		// ignored.
		switch (Params.methodType) {
		//家具点击确定按钮
		case "sure_2DProduct":
			ChangeProduct.Instance.Modification2DProductScale (Params.paramsAry, currentChooseProduct, true, false);
			// Runs after the scaling call, so it works on the product as that call left it.
			drawRoomScript.SetSingleFurnitureSize (string.Empty, currentChooseProduct, IsLengthShow);
			break;

		case "rotation_2DProduct":
			//旋转家具角度
            ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, Params.paramsAry.angle,false,false);
			break;

		//微调家具位置
		case "finetuning_2DProduct":
			ChangeProduct.Instance.FurnitureFineTuning (Params.paramsAry.changeType, currentChooseProduct, false);
			break;

		//微调墙壁位置
		case "finetuning_2DWall":
			OnClickFineTuning (Params.paramsAry.changeType);
			break;

		//家具删除
		case "delete_2DProduct":
			ChangeProduct.Instance.DeleteFurniture (currentChooseProduct, true, false);
			break;

		//家具复制
		case "copy_2DProduct":
			// FurnitureCopyTo is an iterator, so it only runs when started as a coroutine; this
			// case returns before the copy finishes.
			StartCoroutine (ChangeProduct.Instance.FurnitureCopyTo (currentChooseProduct, false));
			break;

		case "mirror_2DProduct":
			ChangeProduct.Instance.FurnitureMirrorImage (Params.paramsAry.MirrorValue, currentChooseProduct, false,true);
			break;

		/////////门窗方框拉动确定修改，门窗复制操作
		case "copy_2DDoorAndWindow":

			break;

		/////////门窗方框拉动确定修改，门窗镜像操作
		case "mirror_2DDoorAndWindow":
			// The door and window cases pass the chosen object's name, so currentChooseProduct
			// must not be null here or reading name throws.
			cChangeDoorWin.mirror_DoorAndWindow (Params.paramsAry.MirrorValue, currentChooseProduct.name, false, false);
			break;

		/////////门窗方框拉动确定修改，门窗移除删除操作
		case "delete_2DDoorAndWindow":
			cChangeDoorWin.delete_DoorAndWindow (currentChooseProduct.name, true);
			break;

		/////////门窗方框拉动确定修改，确定设置门窗大小和中心位置
		case "sure_2DDoorAndWindow":
			cChangeDoorWin.sure_doorAndWindow (Params.paramsAry, currentChooseProduct.name);
			break;

		//将墙壁和点拆分开
		case "separate_WallAndPoint":
			// The wall cases act on currentChooseWall, not on the chosen product.
			SplitWall(currentChooseWall, true);
			break;

		//删除墙体
		case "delete_WallAndPoint":
			ShareMethods.shareMethods.AddLogStrMessage("delete_WallAndPoint!!!!!!");
			DeleteWall (currentChooseWall, true, true);
			break;

		//确定设置墙壁大小和中心位置
		case "sure_WallAndPoint":
			SetWallLocation (currentChooseWall, Params.paramsAry.length);
			break;
		//改变光照亮度
		case "ChangeLightValue":
			// LightValue is cast to float because ChangeNvironmentLight takes a float.
			CHouse3D.cHouse3D.ChangeNvironmentLight ((float)Params.paramsAry.LightValue);
			break;

		//删除房间
		case "delete_Room":
			// Goes through DeleteRoom, so the same provider rules and help-message refresh apply.
			DeleteRoom ();
			break;
		//改变房间的名字
		case "sure_ChangeRoom":
			ModificationRoomName(Params.paramsAry);
			break;
			
		}
	}

	/// <summary>
	/// A true argument begins rotating the current product and false ends it; both act on
	/// currentChooseProduct.
	/// </summary>
	public void isStartOrEndRotateProduct (bool isStart) {
        ShareMethods.shareMethods.AddLogStrMessage("isStartOrEndRotateProduct isStart =" + isStart);
		if (isStart) {
            cHouse2D.BeginRotateProduct(currentChooseProduct);
		} else {
            cHouse2D.EndRotateProduct(currentChooseProduct, true);
		}
	}

}
