/*
 * Wraps a game object with a tutorial ID, an optional grid position and a readable text form.
 */
using UnityEngine;

public class TutorialGameObject
{
    public TutorialGameObject() {}
    public TutorialGameObject( GameObject gameObject )
    {
        this.gameObject = gameObject;
    }

    public int ID;
    public int x;
    public int y;
    public GameObject gameObject;

    internal bool isBackpackCraft;

    public override string ToString()
    {
        // The position is left out only when both coordinates are 0 or below, so x=3, y=0 still
        // prints "3x0".
        string xy = x <= 0 && y <= 0 ? string.Empty :
                                       string.Format( "{0}x{1}", x, y );

        return string.Format( "TutorialGameObject {0} {1} {2}", ID, gameObject, xy );
    }
}
