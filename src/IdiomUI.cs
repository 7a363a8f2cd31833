/*
 * Shows an idiom puzzle on a grid of cells. The level's items fill grid cells by index: solution
 * cells show a question mark and can be selected, and a row of word buttons offers the missing
 * characters. ShowQuastion lays out the level and selects the first solution cell. Pressing a word
 * button fills the selected cell. A correct word moves the selection to the next unfilled cell,
 * and once every solution cell matches, all of them switch to the right sprite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class IdiomUI : MonoBehaviour
{
    public Transform idiomArea;
    public Transform wordArea;

    public Sprite defult;
    public Sprite check;
    public Sprite empty;
    public Sprite right;
    public Sprite wrong;
    public Sprite quastion;

    /// <summary>
    /// grids and words are filled in Start from child order, so the child order must match the item
    /// indices and the number of solution words.
    /// </summary>
    List<Transform> grids;
    List<Transform> words;

    List<IdimLevel.ItemData> allDatas;
    List<IdimLevel.ItemData> wordDatas;

    List<IdimLevel.ItemData> answerDatas;

    // Start is called before the first frame update
    void Start()
    {
        grids = new List<Transform>();
        words = new List<Transform>();
        for (int i = 0; i < idiomArea.childCount; i++)
        {
            grids.Add(idiomArea.GetChild(i));
        }
        Debug.Log(grids.Count);
        for (int i = 0; i < wordArea.childCount; i++)
        {
            words.Add(wordArea.GetChild(i));
        }
        answerDatas = new List<IdimLevel.ItemData>();
    }

    public void ShowQuastion(IdimLevel level)
    {
        answerDatas.Clear();
        allDatas = level.itemData;
        // wordDatas holds the solution items in level order, and each word button is bound to its
        // own item's grid index.
        wordDatas= level.itemData.FindAll((x) => { return x.isSloution; });
        SetEmpty();
        for (int i = 0; i < allDatas.Count; i++)
        {
            Transform target = grids[allDatas[i].index];
            if (allDatas[i].isSloution)
            {
                target.GetComponent<Image>().sprite = quastion;
                target.GetComponent<Button>().interactable = true;
                target.GetComponent<Button>().onClick.AddListener(OnCheckButton(allDatas[i].index));
            }
            else
            {
                target.GetComponent<Image>().sprite = defult;
                target.GetComponentInChildren<Text>().text = allDatas[i].word;
            }
        }
        for (int i = 0; i < wordDatas.Count; i++)
        {
            // Word buttons beyond the number of solutions stay hidden by SetEmpty.
            words[i].gameObject.SetActive(true);
            words[i].GetComponentInChildren<Text>().text = wordDatas[i].word;
            words[i].GetComponent<Button>().onClick.AddListener(OnAnswerButton(wordDatas[i].index));
        }
        //第一个方块选项设为选中状态
        SetCheck(wordDatas[0].index);
    }

    private int checkId = -1;
    void SetCheck(int id)
    {
        //取消上一次的选中状态
        if(checkId>=0)
            grids[checkId].GetComponent<Image>().sprite = quastion;
        // checkId holds the grid index of the selected cell and stays -1 until the first
        // selection.
        checkId = id;
        //设置当前方块为选中id
        grids[id].GetComponent<Image>().sprite = check;
        Debug.Log("checkId:"+checkId);
    }

    UnityEngine.Events.UnityAction OnCheckButton(int id)
    {
        return () => {
            SetCheck(id);
        };
    }

    UnityEngine.Events.UnityAction OnAnswerButton(int id)
    {
        return () =>
        {
            Debug.Log(id);
            // A word is correct only when its own grid index equals the selected cell. The cell
            // then shows the word and CheckIdiomFull decides the next selection.
            if (id == checkId)
            {
                grids[checkId].GetComponentInChildren<Text>().text = allDatas.Find(x=> { return x.index == id; }).word;
                grids[checkId].GetComponent<Image>().sprite = quastion;
                CheckIdiomFull(id);
            }
            else
            {
                // A wrong word is still written into the selected cell with the wrong sprite. The
                // selection does not move, so another word can be tried.
                grids[checkId].GetComponentInChildren<Text>().text = allDatas.Find(x => { return x.index == id; }).word;
                grids[checkId].GetComponent<Image>().sprite = wrong;
            }
        };
    }

    private void CheckIdiomFull(int id)
    {
        // A solution cell counts as open while its text differs from its word, so cells holding
        // wrong words stay open.
        List<IdimLevel.ItemData> open = wordDatas.FindAll(x => grids[x.index].GetComponentInChildren<Text>().text != x.word);
        if (open.Count == 0)
        {
            wordDatas.ForEach(x => grids[x.index].GetComponent<Image>().sprite = right);
            return;
        }
        // Moves to the first open cell, in wordDatas order, whose index is above the one just
        // solved, and wraps to the first open cell otherwise. With solutions at 2, 5 and 9,
        // solving 5 selects 9 if it is open; once 9 is filled, it selects 2.
        SetCheck((open.Find(x => x.index > id) ?? open[0]).index);
    }

    /// <summary>
    /// 格子置空
    /// </summary>
    void SetEmpty()
    {
        // Every cell is cleared and disabled before a level is laid out, so leftovers from the
        // last level do not show.
        for (int i = 0; i < grids.Count; i++)
        {
            grids[i].GetComponent<Image>().sprite = empty;
            grids[i].GetComponentInChildren<Text>().text = "";
            grids[i].GetComponent<Button>().interactable = false;
        }
        for (int i = 0; i < words.Count; i++)
        {
            words[i].gameObject.SetActive(false);
        }
    }

    void SetOneGrid(int id, IdimLevel.ItemData data)
    {
        // Writes the item's word into the cell, and solution cells also switch to the default
        // sprite.
        Transform a = grids[id];
        a.GetComponentInChildren<Text>().text = data.word;
        if (data.isSloution)
        {
            a.GetComponent<Image>().sprite = defult;
        }
    }

    void SetOneWord(int id, IdimLevel.ItemData data)
    {
    }
}
