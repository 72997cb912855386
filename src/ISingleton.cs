using System;

/// <summary>
/// A service kept by SingletonManager: it is told of each phase of a game state and of resets.
/// </summary>
public interface ISingleton : IDisposable
{
    bool AllowReinitialization { get; }

    void Init();

    void OnDataLoaded();

    void OnLogicLoaded();

    void OnThreadStop();

    void OnReset();
}
