/// <summary>
/// Saved as the value of GetIdentifier() in its parent's JSON (see Extension_Save).
/// </summary>
public interface ISave
{
    string GetIdentifier();
    JSONObject ToSaveData();
    void FromSaveData(JSONObject json);
}
