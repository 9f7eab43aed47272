/// <summary>
/// Key-value store for saved game data.
/// </summary>
public interface IStorage
{
    bool HasKey(string key);
    object GetValue(string key);
    void SetValue(string key, object value);
    bool Load();
    void Save();
}
