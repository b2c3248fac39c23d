using SimpleJSON;

/// <summary>
/// Data that is written to JSON and read back.
/// </summary>
public interface IData
{
    JSONClass ToJsonClass();
    void ToThis(JSONNode node);
}
