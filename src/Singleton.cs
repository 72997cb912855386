/// <summary>
/// A service that lives for one game state: SingletonManager.Reset disposes and drops it.
/// Each phase method runs once per state, in the order the services were added.
/// </summary>
public abstract class Singleton : ISingleton
{
    /// <summary>
    /// A service kept across states gets its phase methods again after each reset when this is true;
    /// otherwise only in the state it was added in.
    /// </summary>
    public virtual bool AllowReinitialization
    {
        get { return false; }
    }

    public virtual void Init()
    {
    }

    public virtual void OnDataLoaded()
    {
    }

    public virtual void OnLogicLoaded()
    {
    }

    public virtual void OnThreadStop()
    {
    }

    public virtual void OnReset()
    {
    }

    public virtual void Dispose()
    {
    }
}
