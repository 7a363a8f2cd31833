/*
 * Lucky-draw view; Start wires its close button to hide it through UIManager.
 */
using UnityEngine.UI;

/// <summary>
/// 幸运抽奖
/// </summary>
public class LuckyUI : UIBase
{
    public Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(() => { UIManager.Instance.Hide<LuckyUI>(); });
    }
}
