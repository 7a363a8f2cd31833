/*
 * Test driver that parses the first element of the JSON array in Resources IdiomConfig/idiom into
 * an IdimLevel, then one second later passes it to IdiomUI.ShowQuastion.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class IdimTest : MonoBehaviour
{
    public IdiomUI ui;
    // Start is called before the first frame update
    void Start()
    {
        IdimLevel level =
            JsonConvert.DeserializeObject<IdimLevel>(JArray.Parse(Resources.Load<TextAsset>("IdiomConfig/idiom").text)[0]
                .ToString());
        StartCoroutine(Show(level));
    }

    IEnumerator Show(IdimLevel level)
    {
        yield return new WaitForSeconds(1);
        ui.ShowQuastion(level);
    }

    
}
