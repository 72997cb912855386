using UnityEngine;

/// <summary>
/// A root kept through scene loads while the state lives, for objects the state makes that must
/// survive its own "Empty" scene swap; it goes with the state.
/// </summary>
public class PermanentUnityObjects : Singleton
{
    public Transform Root { get; private set; }

    public PermanentUnityObjects()
    {
        GameObject root = new GameObject("PermanentUnityObjects");
        Object.DontDestroyOnLoad(root);
        Root = root.transform;
    }

    public override void Dispose()
    {
        if (Root != null)
        {
            Object.Destroy(Root.gameObject);
            Root = null;
        }
    }
}
