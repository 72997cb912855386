/*
 * Declares an empty MonoBehaviour that is marked obsolete and has no fields or behaviour.
 */
using UnityEngine;

using System;

namespace CraftyMultiplayerEngine
{
    [Obsolete]
    public class ExampleAuth : MonoBehaviour
    {
    }
}
