/*
 * Lucky-share view; Start wires its close button to hide it through UIManager.
 */
using UnityEngine.UI;

/// <summary>
/// 拼手气
/// </summary>
public class SpellLuckUI : UIBase
{
    public Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(() => { UIManager.Instance.Hide<SpellLuckUI>(); });
    }
}
