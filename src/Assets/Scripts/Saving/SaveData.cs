using System;

/// <summary>
/// Game data kept between adventures, loaded and saved by <see cref="SaveDataController"/>.
/// </summary>
public static class SaveData
{
    public static Data data = new Data();

    public static int GamesPlayed
    {
        get { return data.gamesPlayed; }
        set { data.gamesPlayed = value; }
    }

    // the creation indexes are stored in the app settings
    public static int CharacterCreationIndex
    {
        get { return AppSettings.data.characterCreationIndex; }
        set { AppSettings.data.characterCreationIndex = value; }
    }

    public static int ShipCreationIndex
    {
        get { return AppSettings.data.shipCreationIndex; }
        set { AppSettings.data.shipCreationIndex = value; }
    }

    [Serializable]
    public class Data
    {
        public int gamesPlayed;
        public bool hasRated, hasTravelled;
    }
}
