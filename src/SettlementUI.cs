/*
 * Result screen after an answer. OnOpen sets the text from right and clears isNew, while OnNew
 * marks the new player's first result. On the button, a new player gets the finger hint and
 * NewReward set to 1; the view hides, a new player then sees AcquisitionRedUI with
 * GetVideoReward's amount, and GameManager always moves on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 答题结算. OnNew is the new player's first settlement, which pays the new-player reward.
/// </summary>
public class SettlementUI : UIBase
{
    public Text txtResult;
    public Button btnNext;
    private bool isNew;

    private void Start()
    {
        btnNext.onClick.AddListener(OnNext);
    }

    public void OnOpen(bool right)
    {
        isNew = false;
        txtResult.text = right ? "回答正确" : "回答错误";
    }

    public void OnNew()
    {
        isNew = true;
        txtResult.text = "回答正确";
    }

    private void OnNext()
    {
        if (isNew)
        {
            GameManager.instance.HintFinger();
            GameData.Instance.NewReward = 1;
        }

        UIManager.Instance.Hide<SettlementUI>();
        if (isNew)
        {
            UIManager.Instance.ShowPopUp<AcquisitionRedUI>().OnOpen(GameData.Instance.GetVideoReward(), false);
        }

        GameManager.instance.OnNext();
    }
}
