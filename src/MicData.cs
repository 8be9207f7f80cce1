public struct MicData
{
    public string path;
    public bool loop;

    public MicData(string filename, bool b = true)
    {
        path = filename;
        loop = b;
    }
}
