/*
 * Piggy-bank view; Start wires its close button to hide it through UIManager.
 */
using UnityEngine.UI;

/// <summary>
/// 存钱罐
/// </summary>
public class PiggyBankUI : UIBase
{
    public Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(() => { UIManager.Instance.Hide<PiggyBankUI>(); });
    }
}
