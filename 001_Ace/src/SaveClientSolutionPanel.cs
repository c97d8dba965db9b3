using LitJson;
using UnityEngine.UI;

/// <summary>
/// 保存方案的弹窗: 打开时给出方案JSON, 确定后以输入的名称保存到服务器(属于当前选中的客户, 没有时不属于客户)。
/// </summary>
public class SaveClientSolutionPanel : UIBase
{
    public InputField nameInput;
    public Button sureBtn;
    public Button closeBtn;

    public override void Init()
    {
        sureBtn.onClick.AddListener(() =>
        {
            HouseLayoutSolutionDto solution = JsonMapper.ToObject<HouseLayoutSolutionDto>(JsonValue);
            if (!string.IsNullOrEmpty(nameInput.text))
            {
                solution.name = nameInput.text;
            }
            string clientJson = ZFTools.GetCurSelectClientDataJsonStr();
            ClientsResponseData client = string.IsNullOrEmpty(clientJson) ? null : JsonMapper.ToObject<ClientsResponseData>(clientJson);
            PCController.pcController.saveHouseLayoutSolution(solution, client);
            Close();
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        nameInput.text = JsonMapper.ToObject<HouseLayoutSolutionDto>(json).name;
    }
}
