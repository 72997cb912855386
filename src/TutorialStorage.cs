/*
 * Keeps a shared static list of registered tutorial objects. The first Register call creates the
 * list and subscribes to singleton phase events, and the list is emptied whenever the ThreadStop
 * phase completes.
 */
using System.Collections.Generic;
using SolleTo.Infrastructure;
using UnityEngine;

public class TutorialStorage
{
    public static List<TutorialGameObject> list;

    private static bool inited_ = false;

    public static TutorialGameObject Register( GameObject gameObject, int ID, int x = 0, int y = 0 )
    {
        // The list is null until Init runs, so this check must come before the Add.
        if ( !inited_ )
            Init();

        var reference = new TutorialGameObject()
        {
            ID = ID,
            x = x,
            y = y,
            gameObject = gameObject
        };

        list.Add( reference );

        return reference;
    }

    private static void Init()
    {
        list = new List<TutorialGameObject>();

        SingletonManager.PhaseCompleted += HandleSingletonPhase;

        // Set once, so the phase handler is subscribed only once.
        inited_ = true;
    }

    private static void HandleSingletonPhase(SingletonManagerCore.SingletonPhase phase)
    {
        if(phase == SingletonManagerCore.SingletonPhase.ThreadStop)
        {
            list.Clear();
        }
    }
}
