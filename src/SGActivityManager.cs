/// <summary>
/// Answers from SGActivityGameData's list: the painting-event picture is the first colouring
/// (EActivity.Easy) activity, the scene poster the first activity of any kind.
/// </summary>
public class SGActivityManager : Singleton<SGActivityManager>
{
    public bool IsOpenActivityPicture()
    {
        return GetPictureData() != null;
    }

    public ActivityData GetPictureData()
    {
        return Singleton<SGActivityGameData>.Instance.ActivityList.Find(a => a.Kind == EActivity.Easy);
    }

    public bool IsOpenScenePoster()
    {
        return GetScenePosterData() != null;
    }

    public ActivityData GetScenePosterData()
    {
        var list = Singleton<SGActivityGameData>.Instance.ActivityList;
        return list.Count > 0 ? list[0] : null;
    }
}
