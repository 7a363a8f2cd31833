using UnityEngine;

/// <summary>
/// Base of every screen and popup that UIManager opens.
/// </summary>
public class UIBase : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        transform.SetSiblingIndex(transform.parent.childCount - 1);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
