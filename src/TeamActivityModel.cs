/*
 * Singleton that keeps the latest activity info list from the server. HasData is false for both a
 * null list and an empty one.
 */
using System.Collections.Generic;
using usercmd;

public class TeamActivityModel : SingletonBase<TeamActivityModel>
{
    private List<RetActivityInfos.ActiviInfo> _data;

    public void SetData(List<RetActivityInfos.ActiviInfo> data)
    {
        _data = data;
    }

    public bool HasData
    {
        get { return _data != null && _data.Count > 0; }
    }

    public List<RetActivityInfos.ActiviInfo> Datas
    {
        get { return _data; }
    }
}
