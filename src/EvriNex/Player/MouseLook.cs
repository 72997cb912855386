using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// Turns a body left and right and its eyes up and down by the mouse; the pitch stays within
    /// the limits.
    /// </summary>
    public class MouseLook
    {
        private const float Sensitivity = 2f;
        private const float MinPitch = -85f;
        private const float MaxPitch = 85f;

        private Transform body_;
        private Transform eyes_;
        private float yaw_;
        private float pitch_;

        public MouseLook(Transform body, Transform eyes)
        {
            Init(body, eyes);
        }

        /// <summary>
        /// Starts from the body's and eyes' present rotation.
        /// </summary>
        public void Init(Transform body, Transform eyes)
        {
            body_ = body;
            eyes_ = eyes;
            yaw_ = body.eulerAngles.y;
            pitch_ = NormalizePitch(eyes.localEulerAngles.x);
        }

        public void Reset(Vector3 rotation)
        {
            yaw_ = rotation.y;
            pitch_ = Mathf.Clamp(NormalizePitch(rotation.x), MinPitch, MaxPitch);
            Apply();
        }

        public void Resubscribe()
        {
            Init(body_, eyes_);
        }

        public void Update()
        {
            yaw_ += Input.GetAxis("Mouse X") * Sensitivity;
            pitch_ = Mathf.Clamp(pitch_ - Input.GetAxis("Mouse Y") * Sensitivity, MinPitch, MaxPitch);
            Apply();
        }

        private void Apply()
        {
            body_.eulerAngles = new Vector3(0f, yaw_, 0f);
            eyes_.localEulerAngles = new Vector3(pitch_, 0f, 0f);
        }

        private static float NormalizePitch(float angle)
        {
            return angle > 180f ? angle - 360f : angle;
        }
    }
}
