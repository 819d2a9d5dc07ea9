/*
 * Turns horizontal touch drags into a spinning Y angle with momentum and broadcasts it every frame
 * through the static _rotate event, which Platform components subscribe to. Update skips input
 * while a canvas is open or the player has died. UpdateInput then changes currentAngle and
 * currentAngleSpeed, and Update decays the speed and sends the resulting angle. Touch movement
 * also raises _swipeLeft with the drag direction. One instance is kept across scenes, and Reset
 * returns the broadcast angle to zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.norlefen
{
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Last instance found or created by Main; Awake compares against it to drop duplicates.
        /// </summary>
        private static InputManager _instance;
        [SerializeField]
        private float _sensitivity;
        [SerializeField]
        private Vector2 _mouseReference;
        [SerializeField]
        private Vector2 _mouseOffset;
        [SerializeField]
        private Vector2 currentMousePosition;
        [SerializeField]
        private Vector3 _rotation;
        [SerializeField]
        private bool _isRotating;
         
        [SerializeField]
        private float mfInputAxis;

        public float currentAngle;
        
        //swipe
        [SerializeField]
        private float minSwipeDistX;
        public List<float> speedHistory;

        [SerializeField]
        private Vector2 startPosition;
        [SerializeField]
        private Vector3 moveVector;
        [SerializeField]
        private float moveX;
        [SerializeField]
        private float moveXPercent;
        [SerializeField]
        private float speed;
        [SerializeField]
        private float speedX;

        private bool isLeftSwipe;

        [SerializeField]
        private float _ScrollSpeed = -250f;

        /// <summary>
        /// Momentum in degrees per second. It is set when a touch is released and decayed every
        /// frame in Update.
        /// </summary>
        [SerializeField]
        private float currentAngleSpeed = 10f;

        [SerializeField]
        private float maxRotateSpeed = 100f;
        [SerializeField]
        private float rotateSpeed = 100f;

        /// <summary>
        /// The events are static, so subscribers get angles from whichever instance is running.
        /// Reset, Update and the mouse helpers all raise _rotate.
        /// </summary>
        public static event OnRotate _rotate;
        public delegate void OnRotate(Vector3 angleY);

        public static event OnSwipeLeft _swipeLeft;
        public delegate void OnSwipeLeft(bool isLeft);

        #region Properties
        /// <summary>
        /// Searches the scene on every read and creates a new InputManager GameObject only when
        /// none exists.
        /// </summary>
        public static InputManager Main
        {
            get
            {
                _instance = FindObjectOfType<InputManager>();

                if (_instance == null)
                {
                    _instance = new GameObject("InputManager")
                        .AddComponent<InputManager>();
                }

                return _instance;
            }
        }
        #endregion

        private void Awake()
        {
            // A second manager, e.g. from a reloaded scene, removes itself, so one angle is
            // broadcast each frame.
            if (_instance != null && _instance != this)
            {
                // Destroy(this) removes only this component and leaves the duplicate's GameObject
                // in place.
                Destroy(this);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        private void Start()
        {
            speedHistory = new List<float>();

            _sensitivity = 0.25f;
            _rotation = Vector3.zero;
        }

        private void Updates()
        {
            if (GUIHandler.Instance.isAnyCanvasEnabled())
            {
                return;
            }

            if (Input.touchCount > 0)
            {
                Touch touchGui = Input.GetTouch(0);
                
                //A touch that just began does not rotate yet.
                if (touchGui.phase == TouchPhase.Began)
                {
                    return;
                }
            }

            CodeMouseAxisType();

        }//End of Update

        private void CodeMouseAxisType()
        {
            if (Input.GetMouseButton(0))
            {
                mfInputAxis = Input.GetAxis("Mouse X");
                _rotation = new Vector3(0f, mfInputAxis * _ScrollSpeed * Time.deltaTime, 0f);
            }
            else if (mfInputAxis != 0f)
            {
                // With the button up, the axis eases toward zero. At sensitivity 0.25 and 60
                // frames per second it keeps about 99.6 percent each frame, so the turn fades
                // slowly.
                mfInputAxis = Mathf.Lerp(mfInputAxis, 0f, Time.deltaTime * _sensitivity);
                _rotation = new Vector3(0f, mfInputAxis * _ScrollSpeed * Time.deltaTime, 0f);
            }

            if (_rotate != null)
            {
                _rotate(_rotation);
            }

        }

        private void CodeMousePostionType()
        {
            if (_isRotating)
            {
                currentMousePosition = Input.mousePosition;
                _mouseOffset = (currentMousePosition - _mouseReference);
                // Rotation is the frame's horizontal mouse travel, scaled and negated: 40 pixels
                // right gives -10 at sensitivity 0.25. The reference then moves so the next frame
                // measures a fresh delta.
                _rotation.y = -(_mouseOffset.x) * _sensitivity;

                if (_rotate != null)
                {
                    _rotate(_rotation);
                }

                currentMousePosition = Input.mousePosition;
                _mouseReference = currentMousePosition;
            }


            if (Input.GetMouseButtonDown(0))
            {
                currentMousePosition = Input.mousePosition;

                _mouseReference = currentMousePosition;

                _isRotating = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                _isRotating = false;
            }

        }

        #region MyMethod
        /// <summary>
        /// Zeroes the angle and broadcasts it at once, so subscribed platforms snap back without
        /// waiting for the next Update.
        /// </summary>
        public void Reset()
        {
            _rotation = Vector3.zero;
            currentAngle = 0f;

            if (_rotate != null)
            {
                _rotate(_rotation);
            }
        }
        #endregion

        private void Update()
        {
            if (!GUIHandler.Instance.isAnyCanvasEnabled())
            {
                // Needs GamePlayController's _player to exist. Input stops once the player's state
                // is Die, but the lines below still run, so momentum and broadcasting go on.
                if (GamePlayController.Instance._player.myState != AnimalState.Die)
                {
                    CheckSwipeLeftorRight();
                    UpdateInput();
                }
            }

            // Momentum decays by 5 * deltaTime each frame. At 0.02 s per frame the speed keeps 90
            // percent, so 100 becomes 90, then 81.
            currentAngleSpeed = Mathf.Lerp(currentAngleSpeed, 0f, 5f * Time.deltaTime);

            currentAngle += currentAngleSpeed * Time.deltaTime;

            _rotation = new Vector3(0f, currentAngle, 0);

            if (_rotate != null)
            {
                _rotate(_rotation);
            }

        }//end of update method

        private void UpdateInput()
        {
            if (Input.touchCount > 0)
            {
                // Speed comes from the finger's horizontal travel since startPosition, clamped to
                // maxRotateSpeed pixels, taken as a share of screen width, times rotateSpeed, with
                // the sign flipped. For example, 60 pixels right on a 1080-wide screen gives
                // 60/1080 × 300 ≈ 16.7, so speed ≈ -16.7.
                moveVector = new Vector3(Input.GetTouch(0).position.x, 0f, 0f) - new Vector3(startPosition.x, 0f, 0f);
                moveX = Mathf.Clamp(moveVector.magnitude, 0f, maxRotateSpeed);
                float screenWidth = Screen.width;
                moveXPercent = moveX / screenWidth;
                speed = -Mathf.Sign(Input.GetTouch(0).position.x - startPosition.x) * moveXPercent * rotateSpeed;
                // On touch-down the computed speed is not applied; history and momentum are
                // cleared and a new start point is taken.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    speedHistory.Clear();

                    currentAngleSpeed = 0f;
                    startPosition = Input.GetTouch(0).position;
                    maxRotateSpeed = 300f;
                    rotateSpeed = 300f;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    maxRotateSpeed = 300f;
                    rotateSpeed = 300f;
                    currentAngleSpeed = 0f;

                    // Only the last four moves are kept, and moves smaller than minSwipeDistX
                    // count as zero, so a slow drag ends without a flick.
                    if (moveXPercent > minSwipeDistX)
                    {
                        speedHistory.Add(speed);
                    }
                    else
                    {
                        speedHistory.Add(0f);
                    }

                    if (speedHistory.Count > 4)
                    {
                        speedHistory.RemoveAt(0);
                    }

                    // Dragging turns the angle directly, and startPosition moves so each frame
                    // measures only its own travel.
                    currentAngle += speed;

                    startPosition = Input.GetTouch(0).position;

                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended && speedHistory.Exists(s => s != 0f))
                {
                    // On release with any non-zero history, momentum is three times the sum.
                    // History -16.7, -10, 0, -5 sums to -31.7, so currentAngleSpeed becomes about
                    // -95 degrees per second, which Update then decays.
                    maxRotateSpeed = 50f;
                    rotateSpeed = 50f;

                    speedX = 0f;

                    for (int i = 0; i < speedHistory.Count; i++)
                    {
                        speedX += speedHistory[i];
                    }

                    currentAngleSpeed = 3 * speedX;

                    startPosition = Input.GetTouch(0).position;
                }
            }
        }

        private void CheckSwipeLeftorRight()
        {
            if (Input.touchCount > 0)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Swipe();
                }
            }
        }

        private void Swipe ()
        {
            // Direction is read from the Mouse X axis: a negative value counts as a left swipe,
            // and a zero value raises no event.
            mfInputAxis = Input.GetAxis("Mouse X");
            //if axis moved
                if(mfInputAxis  != 0f)
                {
                    //if so, it is swiping left
                    //else it is swiping right
                    isLeftSwipe = mfInputAxis < 0f;

                    if(_swipeLeft != null)
                    {
                        _swipeLeft(isLeftSwipe);
                    }
                    else
                    {
                        Debug.LogError("_swipeLeftNull");
                    }
                }
        }
    }
}
