/*
 * Wealth-god view; Start wires its close button to hide it through UIManager.
 */
using UnityEngine.UI;

/// <summary>
/// 财神
/// </summary>
public class WealthGodUI : UIBase
{
    public Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(() => { UIManager.Instance.Hide<WealthGodUI>(); });
    }
}
