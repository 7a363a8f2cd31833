/*
 * Asks the player's age. OK stores it in GameData.UserAge only when the text parses as a whole
 * number; in every case it then sets NewResearch to 1, calls UpdateAnswerConfig, hides the view
 * and lets GameManager move on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用户调研: the age sorts the questions.
/// </summary>
public class UserResearchUI : UIBase
{
    public InputField ageInput;
    public Button btnOk;

    private void Start()
    {
        btnOk.onClick.AddListener(OnOk);
    }

    private void OnOk()
    {
        if (int.TryParse(ageInput.text, out int age))
        {
            GameData.Instance.UserAge = age;
        }

        GameData.Instance.NewResearch = 1;
        GameData.Instance.UpdateAnswerConfig();
        UIManager.Instance.Hide<UserResearchUI>();
        GameManager.instance.OnNext();
    }
}
