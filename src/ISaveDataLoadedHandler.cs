/// <summary>
/// Save data that finishes itself after a load: SaveDataStore calls Loaded() after every load or
/// restore, before the store's OnLoaded.
/// </summary>
public interface ISaveDataLoadedHandler
{
    void Loaded();
}
