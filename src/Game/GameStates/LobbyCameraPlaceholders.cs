/*
 * Unity component holding the lobby camera's two target transforms and the blend duration for
 * each.
 */
using UnityEngine;

namespace Game.GameStates
{
    public class LobbyCameraPlaceholders : MonoBehaviour
    {
        public Transform cameraToPlayerVierw;
        public float timeCameraToPlayerVierw;
        public Transform cameraToGotchaVierw;
        public float timeCameraToGotchaVierw;
    }
}
