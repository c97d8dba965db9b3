/*
 * Saving needs a selected client, which is read afresh from ZFTools on every confirm rather than
 * kept in a field. Choosing one through SelectCutomerPanel only refreshes the label via the
 * ShowClient callback, and a second confirm then saves.
 */
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 保存方案的弹窗: 打开时给出方案JSON, 确定后以输入的名称保存到服务器, 属于当前选中的客户; 没有选中客户时先选择
/// (或新建)客户(SelectCutomerPanel), 选中后再确定。
/// </summary>
public class SaveClientSolutionPanel : UIBase
{
    public InputField nameInput;
    public Text clientText;
    public Button clientBtn;
    public Button sureBtn;
    public Button closeBtn;

    public override void Init()
    {
        clientBtn.onClick.AddListener(SelectClient);
        sureBtn.onClick.AddListener(() =>
        {
            ClientsResponseData client = CurrentClient();
            if (client == null)
            {
                // The panel stays open without saving, so the user confirms again after choosing a
                // client.
                SelectClient();
                return;
            }
            HouseLayoutSolutionDto solution = JsonMapper.ToObject<HouseLayoutSolutionDto>(JsonValue);
            // An empty name keeps the name already in the solution JSON.
            if (!string.IsNullOrEmpty(nameInput.text))
            {
                solution.name = nameInput.text;
            }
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
        ShowClient(CurrentClient());
    }

    private static ClientsResponseData CurrentClient()
    {
        string clientJson = ZFTools.GetCurSelectClientDataJsonStr();
        // Null or empty JSON means no client is selected.
        return string.IsNullOrEmpty(clientJson) ? null : JsonMapper.ToObject<ClientsResponseData>(clientJson);
    }

    private void ShowClient(ClientsResponseData client)
    {
        clientText.text = client == null ? "请选择客户" : client.Name;
    }

    private void SelectClient()
    {
        SelectCutomerPanel select = UIBaseManger.GetWindow<SelectCutomerPanel>();
        select.CallBackHandle = ShowClient;
        select.Open(string.Empty);
    }
}
