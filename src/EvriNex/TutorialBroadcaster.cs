/*
 * Collects tutorial-related game objects in one static, shared list. Callers report either a grid
 * position or a test id, and each report appends a new holder without checking for duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvriNex
{
    public class TutorialObjectHolder
    {
        public TutorialObjectType type;

        public GameObject gameObject;

        public int testId;

        public int x;

        public int y;
    }

    public class TutorialBroadcaster
    {
        public static List<TutorialObjectHolder> objects = new List<TutorialObjectHolder>();

        /// <summary>
        /// Leaves testId at 0; only the type, object and coordinates are set.
        /// </summary>
        internal static void Report(TutorialObjectType type, GameObject gameObject, int x, int y)
        {
            objects.Add(new TutorialObjectHolder()
            {
                gameObject = gameObject,
                type = type,
                x = x,
                y = y
            });
        }

        /// <summary>
        /// Leaves x and y at 0.
        /// </summary>
        internal static void Report(TutorialObjectType type, GameObject gameObject, int testId)
        {
            objects.Add(new TutorialObjectHolder()
            {
                gameObject = gameObject,
                type = type,
                testId = testId
            });
        }
    }
}
