/*
 * Keeps the camera at a fixed offset from a target by moving it by each change in the target's
 * clamped position. Init must run first: it places the camera at target plus offset and records
 * the target.
 */
using UnityEngine;


    public class CameraFollow : MonoBehaviour
    {
        private Camera mainCamera;

        private Vector3 initPosition;

        public GameObject goTarget;

        private float leftBorder = 20.5f;

        private float rightBorder = -21.8f;

        private float bottomBorder = 21f;

        private float maxHeight = 10f;

        private float secondRightBorder = -11f;

        private Vector3 offsetPosition = new Vector3(0, 13.42f, 12);


        public void Init()
        {
            Init(goTarget.transform.position);
        }

        public void Init(Vector3 targetPosition)
        {
            mainCamera = gameObject.GetComponent<Camera>();
            gameObject.transform.localPosition = targetPosition + offsetPosition;
            initPosition = targetPosition;
        }
        

        public void UpdateCameraPosition(Vector3 targetPosition)
        {
            // x stays within -21.8 to 20.5 and z at most 21; above height 10, x is also held at or
            // above -11.
            if (targetPosition.x < rightBorder)
            {
                targetPosition.x = rightBorder;
            }

            if (targetPosition.x > leftBorder)
            {
                targetPosition.x = leftBorder;
            }

            if (targetPosition.z > bottomBorder)
            {
                targetPosition.z = bottomBorder;
            }

            if (targetPosition.y > maxHeight && targetPosition.x < secondRightBorder)
            {
                targetPosition.x = secondRightBorder;
            }

            // Example: previous target x 0 and new x -30, which clamps to -21.8, so the camera
            // moves -21.8 in x.
            mainCamera.transform.localPosition += (targetPosition - initPosition);
            initPosition = targetPosition;
        }
        

    }
