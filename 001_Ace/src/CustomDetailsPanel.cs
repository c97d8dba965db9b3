/*
 * Shows one client's details and the solutions saved for that client. The client arrives through
 * the home panel's SetCusotmerDataDetailHandel event. Filling the texts triggers an asynchronous
 * fetch of the client's solutions, which fills a reused list of rows. Clicking a row fetches that
 * solution's details and hands off to ViewSolutionsDetailsPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 客户详情, opened from a row of the customer list: the home panel hands the row's client over through
/// SetCusotmerDataDetailHandel. Below the client's details, a row (SolutionButtonNode, copied from the hidden
/// solutionPrefab) for each solution saved for the client; a row opens the solution's details. Its close button
/// goes back to the list.
/// </summary>
public class CustomDetailsPanel : UIView
{
    public Button closeBtn;
    public Text nameText;
    public Text categoryText;
    public Text contactText;
    public Text phoneText;
    public Text weiXinText;
    public Text houseNameText;
    public Text addressText;
    public Text areaText;
    public Text typeText;
    public Text createdText;
    public SolutionButtonNode solutionPrefab;
    public Transform solutionParent;

    /// <summary>
    /// The solutions currently shown; a row's click reads from this list at click time.
    /// </summary>
    private List<ClientSolutionData> solutions = new List<ClientSolutionData>();
    /// <summary>
    /// Rows are created on demand and kept, then reused for later clients.
    /// </summary>
    private List<SolutionButtonNode> rows = new List<SolutionButtonNode>();

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
        });
        // Searches from the parent with inactive objects included, so the home panel is found even
        // while hidden.
        transform.parent.GetComponentInChildren<PersonHomePanel>(true).SetCusotmerDataDetailHandel += ShowClient;
    }

    private void ShowClient(ClientsResponseData data)
    {
        nameText.text = data.Name;
        categoryText.text = data.Category;
        contactText.text = data.ContactName;
        phoneText.text = data.PhoneNumber;
        weiXinText.text = data.WeiXin;
        houseNameText.text = data.HouseName;
        addressText.text = data.HouseAddress;
        areaText.text = data.HouseAreaSquareMeter + "㎡";
        typeText.text = data.HouseType;
        createdText.text = data.CreatedOn;
        // Only the client's GUID is sent; the solution rows are filled when the reply arrives.
        PCController.pcController.personGetClientSolutions(data.GUID, ShowSolutions);
    }

    private void ShowSolutions(bool state, ClientSolutionsResponseData data)
    {
        // A failed request shows its message and falls back to an empty list, which hides every
        // row.
        solutions = data.IsOperationSuccess ? data.Result : new List<ClientSolutionData>();
        if (!data.IsOperationSuccess)
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
        }
        // New rows are made only beyond the current row count. For example, with 3 rows, 5
        // solutions add rows 3 and 4, while 1 solution adds none and hides rows 1 and 2.
        for (int i = rows.Count; i < solutions.Count; i++)
        {
            SolutionButtonNode row = Instantiate(solutionPrefab, solutionParent);
            row.name = i.ToString();
            row.index = i;
            row.CallBack = OpenSolution;
            rows.Add(row);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(i < solutions.Count);
            if (i < solutions.Count)
            {
                rows[i].nameText.text = solutions[i].Name;
                rows[i].timerText.text = solutions[i].SavedOn;
            }
        }
    }

    /// <summary>
    /// 查看方案详情
    /// </summary>
    private void OpenSolution(int index)
    {
        // Looks up by the row index in the current list; the solution's server ID is what gets
        // requested.
        int id = solutions[index].ID;
        PCController.pcController.personGetHouseLayoutSolutionDetail(id, (state, data) =>
        {
            if (!data.IsOperationSuccess)
            {
                PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
                return;
            }
            // On success the details panel gets the result and the ID before opening, and this
            // panel closes afterwards.
            ViewSolutionsDetailsPanel panel = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
            panel.Initialize(data.Result, id);
            panel.Open();
            Close();
        });
    }
}
