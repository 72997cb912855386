/// <summary>
/// A service kept across game states: SingletonManager.Reset calls OnReset on it instead of
/// disposing it; only SingletonManager.Dispose ends it.
/// </summary>
public abstract class PermanentSingleton : Singleton
{
}
