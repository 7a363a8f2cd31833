/*
 * Makes views from prefabs in Resources/UI and keeps one per type. ShowPopUp loads UI/<name> (the
 * class name when name is empty), instantiates it under the canvas root, caches it by T and shows
 * it; later calls reuse the cached view. Show is the same call, and Hide hides a cached view and
 * ignores one never opened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Opens each view once under the canvas root and keeps it.
/// </summary>
public class UIManager : Util.Singleton<UIManager>
{
    private GameObject mRoot;
    private Dictionary<Type, UIBase> views = new Dictionary<Type, UIBase>();

    public GameObject root
    {
        get
        {
            // The canvas is made on first use at screen size, and DontDestroyOnLoad keeps it
            // across scene loads.
            if (mRoot == null)
            {
                mRoot = new GameObject("Canvas");
                mRoot.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
                Object.DontDestroyOnLoad(mRoot);
            }

            return mRoot;
        }
    }

    public T ShowPopUp<T>(string name = "") where T : UIBase
    {
        // A destroyed view compares equal to null in Unity, so it is made again; name counts only
        // when a view is made, and later calls return the cached view of T whatever name they
        // pass.
        if (!views.TryGetValue(typeof(T), out UIBase view) || view == null)
        {
            GameObject prefab = Resources.Load<GameObject>("UI/" + (name == "" ? typeof(T).Name : name));
            view = Object.Instantiate(prefab, root.transform).GetComponent<T>();
            views[typeof(T)] = view;
        }

        view.Show();
        return (T)view;
    }

    public T Show<T>(string name = "") where T : UIBase
    {
        return ShowPopUp<T>(name);
    }

    public void Hide<T>() where T : UIBase
    {
        if (views.TryGetValue(typeof(T), out UIBase view) && view != null)
        {
            view.Hide();
        }
    }
}
