/// <summary>
/// A config table that fills itself from its json rows.
/// </summary>
public interface IConfigLib
{
    void Parse(MyJson.JsonNode_Array rows);
}
