/*
 * Serializable root of game progress; Loaded creates a missing UserData and initializes its lists.
 */
using System;

[Serializable]
public sealed class GameSaveData : SaveData, ISaveDataLoadedHandler
{
    public UserDataModel UserData;
    public bool IsReviewed;
    public void Loaded()
    {
        UserData = UserData ?? new UserDataModel();
        UserData.Initialize();
    }
}
