using UnityEngine;

/// <summary>
/// Points PersistanceManager at the player's data folder of the running build.
/// </summary>
public static class RuntimePersistanceManager
{
    public static void Init()
    {
        PersistanceManager.directory = Application.persistentDataPath;
    }
}
