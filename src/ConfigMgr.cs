/*
 * Init builds ConfigData, which loads one JSON table per class in the EasyExcelGenerated
 * namespace, then copies ecpm and ltv from the GlobalConfig row with id 1 and starts GameClock
 * with that row's serverUrl. Init has to run first, since the other members read mConfigData.
 * UpdateUserValueTT asks serverUrl + "uservalue" for fresh values and overwrites ecpm and ltv only
 * when the request succeeds; otherwise the table's values stay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EasyExcelGenerated;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tool.Utils.Time.GameClock2;
using UnityEngine;

/// <summary>
/// Loads the tables in Resources/Config and keeps the user's ad value (ecpm, ltv).
/// </summary>
public class ConfigMgr : Util.Singleton<ConfigMgr>
{
    public ConfigData mConfigData;
    public float ecpm;
    public float ltv;

    public void Init()
    {
        mConfigData = new ConfigData();
        GlobalConfig global = mConfigData.Get<GlobalConfig>(1);
        ecpm = global.ecpm;
        ltv = global.ltv;
        GameClock.Init(global.serverUrl);
    }

    public List<T> GetCongigLsit<T>()
    {
        // ToList returns a new list holding the same row objects, so adding or removing items
        // leaves the table alone but editing a row changes it.
        return mConfigData.GetList<T>().ToList();
    }

    /// <summary>
    /// 向服务器请求用户价值
    /// </summary>
    public void UpdateUserValueTT()
    {
        MUniRxWWWRequest.AutoInit();
        MUniRxWWWRequest.Instance.GetWWW(mConfigData.Get<GlobalConfig>(1).serverUrl + "uservalue", (text, ok) =>
        {
            if (ok)
            {
                JObject value = JObject.Parse(text);
                ecpm = (float)value["ecpm"];
                ltv = (float)value["ltv"];
            }
        });
    }
}

public class ConfigData
{
    private Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

    public ConfigData()
    {
        foreach (Type type in typeof(ConfigData).Assembly.GetTypes().Where(t => t.Namespace == "EasyExcelGenerated"))
        {
            Type listType = typeof(List<>).MakeGenericType(type);
            // Each table comes from Resources/Config/<class name>, e.g. AnswerConfig from
            // Config/AnswerConfig; a type outside the namespace has no entry and GetList throws
            // KeyNotFoundException.
            tables[type] = (IList)JsonConvert.DeserializeObject(Resources.Load<TextAsset>("Config/" + type.Name).text, listType);
        }
    }

    public List<T> GetList<T>()
    {
        return (List<T>)tables[typeof(T)];
    }

    public T Get<T>(int id)
    {
        // Rows are matched by reading a public field named id through reflection; Find gives the
        // first match, or null when no row has that id.
        return GetList<T>().Find(x => (int)typeof(T).GetField("id").GetValue(x) == id);
    }
}
