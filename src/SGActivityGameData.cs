using System.Collections.Generic;
using Newtonsoft.Json;
using RENNOTIA;
using UnityEngine;

/// <summary>
/// Builds ActivityList from SGServer.GetActivityContents() (actinfo keyed by actid, in actid
/// order) and rebuilds it whenever SGServer.GetActivityInfo fires. Seen flags are kept in
/// PlayerPrefs by Save().
/// </summary>
public class SGActivityGameData : Singleton<SGActivityGameData>
{
    private const string LookKey = "SGActivity.Look.";

    private SGServer server;

    public List<ActivityData> ActivityList { get; private set; }
    public string CurrentActivityID { get; set; }
    /// <summary>The id of the activity drawing being saved or shared, for the logs.</summary>
    public string DrawID { get; set; }

    void Awake()
    {
        ActivityList = new List<ActivityData>();
        CurrentActivityID = string.Empty;
        DrawID = string.Empty;
        server = SGServer.Get;
        server.GetActivityInfo += Rebuild;
        Rebuild();
    }

    void OnDestroy()
    {
        if (server != null)
            server.GetActivityInfo -= Rebuild;
    }

    void Rebuild()
    {
        SGActContent contents = server.GetActivityContents();
        if (contents == null)
            return;

        var infos = JsonConvert.DeserializeObject<Dictionary<string, SGActInfo>>(contents.actinfo);
        ActivityList.Clear();
        foreach (string id in contents.actid)
        {
            SGActInfo info;
            if (infos != null && infos.TryGetValue(id, out info) && info != null)
                ActivityList.Add(new ActivityData(id, info, PlayerPrefs.GetInt(LookKey + id, 0) == 1));
        }
    }

    public void Save()
    {
        foreach (ActivityData activity in ActivityList)
            PlayerPrefs.SetInt(LookKey + activity.ID, activity.LookActivity ? 1 : 0);
        PlayerPrefs.Save();
    }

    public bool IsShowActivityButton()
    {
        return ActivityList.Count > 0;
    }

    public bool IsAutoOpenActivity()
    {
        return ActivityList.Exists(a => !a.LookActivity);
    }
}
