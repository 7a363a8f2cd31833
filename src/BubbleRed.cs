/*
 * Drifts a bubble button around the inside of a target rectangle, or bobs it in place, and turns a
 * click into a popup whose result can trigger a registered callback. Start turns the area size
 * into four edge offsets and then begins one of two animations. Next chains itself through each
 * tween's completion, so the bubble keeps moving from edge to edge until it is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class BubbleRed : MonoBehaviour
{
    public RectTransform areaTarget;

    public float speed;

    [Header("是否移动")]
    public bool isMoveing = false;

    private System.Random random = new System.Random();

    /// <summary>
    /// Holds, in order, the left, right, bottom and top edge offsets from the area's centre,
    /// already shrunk by the bubble's own size.
    /// </summary>
    private List<float> points = new List<float>();
    private int lastPointIndx;

    private DG.Tweening.Tween tween;

    RectTransform obj;


    // Start is called before the first frame update
    void Start()
    {
        obj = transform.GetComponent<RectTransform>();
        Vector2 size = areaTarget.sizeDelta;
        // Subtracting the bubble size keeps the whole bubble inside the area: a 500x300 area with
        // a 100x100 bubble gives the offsets -200, 200, -100 and 100.
        size = size - obj.sizeDelta;
        points.Add(-size.x / 2);
        points.Add(size.x / 2);
        points.Add(-size.y / 2);
        points.Add(size.y / 2);
        // The first target is drawn against this random index, so the first move already avoids
        // one edge.
        lastPointIndx = random.Next(points.Count);
        if (isMoveing)
        {
            Next();
        }
        else
        {
            Wave();
        }
    }

    System.Action action;

    public void SetAction(System.Action ac)
    {
        action = ac;
    }

    private void Wave()
    {
        Vector3[] waypoints = new Vector3[2];
        waypoints[0] = obj.localPosition + new Vector3(0, 30, 0);
        waypoints[1] = obj.localPosition;
        // The duration grows with speed, so speed 100 gives a 1.5 s cycle up 30 units and back.
        // This tween repeats forever and is not kept in tween.
        obj.DOLocalPath(waypoints, 1.5f * speed / 100).SetLoops(-1).SetEase(Ease.Linear);
    }


    private void Next()
    {
        int index = random.Next(points.Count);
        // Redraws until the edge differs from the previous one, so two consecutive moves never end
        // on the same edge.
        while (index == lastPointIndx)
        {
            index = random.Next(points.Count);
        }
        lastPointIndx = index;
        Vector3 target = GetPos(index);
        // Duration is distance divided by speed, so the bubble moves at a constant rate whatever
        // the path length.
        float j = Vector3.Distance(obj.localPosition, target) / speed;
        tween = obj.DOLocalMove(target, j, false).SetEase(Ease.Linear).OnComplete(() =>
        {
            Next();
        });
    }

    private Vector3 GetPos(int index)
    {
        Vector3 value;
        float tx, ty;
        // Indices 0 and 1 fix x on the left or right edge and draw a random integer y. Indices 2
        // and 3 fix y and draw a random x. Random.Next excludes its upper bound.
        if (index <= 1)
        {
            tx = points[index];
            ty = random.Next((int)points[2], (int)points[3]);
        }
        else
        {
            ty = points[index];
            tx = random.Next((int)points[0], (int)points[1]);
        }
        value = new Vector3(tx, ty);
        return areaTarget.localPosition + value;
    }

    public void OnClick()
    {
        // The bubble is hidden right away. The stored action runs only when the popup later
        // reports true.
        UIManager.Instance.ShowPopUp<PaoPaoOpenUI>("").OnShow((b)=>
        {
            if (b)
            {
                action?.Invoke();
            }
        }, "bubble_hb_video");
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (tween != null)
        {
            if (tween.IsPlaying()==true)
            {
                tween.Kill();
            }
        }
        tween = null;
    }

}
