/*
 * Turns this object around a target about the world up axis while the player drags sideways.
 * OnEnable subscribes the Lean Touch handlers and OnDisable removes them. The handlers reset or
 * build up drag state, and Update reads that state each frame. Pressing or lifting a finger clears
 * all of it, so rotation begins only after one drag has built up more than 40 units of horizontal
 * movement.
 */
using Lean.Touch;
using UnityEngine;

public class CameraRotateAroundAndFollowTarget : MonoBehaviour
    {
        public float rotateSpeedH;
        public float rotateSpeedV;
        public GameObject targetObject;                
        private Vector3 delta;

        public float maxRotateDegreeV = 15;
        public float minRotateDegreeV = -5;

        private Vector2 fingerDelta = Vector2.zero;
        private bool isMoving;
        private float moveX;

        private void OnEnable()
        {
            LeanTouch.OnFingerDown += OnFingerDown;
            LeanTouch.OnFingerUp += OnFingerUp; 
            LeanTouch.OnDrag += OnDrag;
        }


        private void OnDisable()
        {
            LeanTouch.OnFingerDown -= OnFingerDown;            
            LeanTouch.OnFingerUp -= OnFingerUp;
            LeanTouch.OnDrag -= OnDrag;
        }

        void Start()
        {
            delta = transform.position - targetObject.transform.position;         
        }

        void OnFingerUp(LeanFinger finger)
        {
            fingerDelta =Vector2.zero;
            isMoving = false;
            moveX = 0;
        }

        void OnFingerDown(LeanFinger finger)
        {         
            fingerDelta = Vector2.zero;
            isMoving = false;
            moveX = 0;
        }

        void OnDrag(Vector2 v2)
        {
            // While Lean Touch reports the GUI in use, the delta is zeroed but isMoving is left
            // alone. Because Update multiplies by fingerDelta, the rotation still stops.
            if(LeanTouch.GuiInUse){
                fingerDelta =Vector2.zero;
                moveX = 0;
            }
            else
            {
                fingerDelta = v2;
                moveX += fingerDelta.x;
                // For example, drags of 15, 15 and 12 give a total of 42 and set isMoving. It
                // stays true until a finger goes down or up.
                if (Mathf.Abs(moveX) > 40)
                {
                    isMoving = true;
                }
            }            
        }

       
        void Update()
        {
            if (isMoving)
            {
                // The speed is in degrees per second, scaled by the frame time. Mathf.Ceil rounds
                // the last drag delta up, so 0.3 gives 1 but -0.7 gives 0. Until the next OnDrag,
                // the last delta keeps being applied every frame.
                transform.RotateAround(targetObject.transform.position, Vector3.up, rotateSpeedH * Time.deltaTime*Mathf.Ceil(fingerDelta.x));
            }                
        }
    }
