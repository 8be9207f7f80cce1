/// <summary>
/// The chapter table. A chapter's map index is its place in the table counted from 1, as the map
/// prefabs are numbered (levelMap001 is the first chapter's).
/// </summary>
public class libChapterInfo : BaseLib<SingleChapterInfo>
{
    /// <summary>The map index of the chapter; the first chapter's for an id of none (a new save's 0).</summary>
    public int GetMapIndexById(int mapId)
    {
        int index = m_infoList.FindIndex(info => info.m_id == mapId);
        return index < 0 ? 1 : index + 1;
    }

    /// <summary>The chapter holding the level, or null.</summary>
    public SingleChapterInfo GetInfoByLevel(int levelName)
    {
        return m_infoList.Find(info => info.m_levelList.Contains(levelName));
    }
}
