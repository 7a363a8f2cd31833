using UnityEngine;
using UnityEngine.UI;

public class ExitUI : UIBase
{
    // Start is called before the first frame update
    public Button btnQuit;
    public Button btnNo;
    void Start()
    {
        btnNo.onClick.AddListener(() =>
        {
            UIManager.Instance.Hide<ExitUI>();
        });

        btnQuit.onClick.AddListener(() =>
        {
            // Application.Quit is ignored in the Unity editor.
            Application.Quit();
        });
    }
}
