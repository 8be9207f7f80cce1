/// <summary>
/// Payload for PLAY_BGM and PLAY_EFFECT; the constructor loops by default, but default(MicData) has
/// loop false.
/// </summary>
public struct MicData
{
    public string path;
    public bool loop;

    public MicData(string filename, bool isLoop = true)
    {
        path = filename;
        loop = isLoop;
    }
}
