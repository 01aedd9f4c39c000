using System;
using UnityEngine;


namespace UnityStandardAssets.Utility
{
    public class SmoothFollw : MonoBehaviour
    {
        Vector3 positionTargetUp;

        // The target we are following
        [SerializeField]
        public Transform target;  
        /// <summary>
        /// Damping times Time.deltaTime is the Lerp fraction, clamped to 1: damping 2 at 60 fps
        /// moves about 3% of the gap per frame, and values above 60 snap at once.
        /// </summary>
        [SerializeField]
        private float rotationDamping;
        [SerializeField]
        private float heightDamping;

        public Vector3 Offset = new Vector3(10f, 0.5f, 10f);

        public float FollowSpeedMult = 0.5f;
        public float TurnSpeedMult = 5f;

        [SerializeField]
        public float distance = 10.0f;
        [SerializeField]
        public float height = 5.0f;

        void Start()
        {
          
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the camera uses the target's position after it
        /// moved this frame.
        /// </summary>
        void LateUpdate()
        {
            if (!target)
                return;

            // Calculate the current rotation angles
            var wantedRotationAngle = target.eulerAngles.y;
            var wantedHeight = target.position.y + height;

            var currentRotationAngle = transform.eulerAngles.y;
            var currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;

            // Only yaw is damped; x and z track the target exactly. Yaw 0 with distance 10 puts
            // the camera at target minus (0, 0, 10).
            transform.position -= currentRotation * Vector3.forward * distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            transform.LookAt(target);
        }
    }
}
