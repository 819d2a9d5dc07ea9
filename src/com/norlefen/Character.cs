/*
 * Runs the player's bounce loop. Collisions queue a jump or end the run (normal bounce,
 * superlanding, checkpoint finish or obstacle death), and FixedUpdate applies the queued velocity
 * inside the physics step. Update watches for the character dropping below the current platform,
 * then breaks that platform and moves on to the next index. Update and OnCollisionEnter share the
 * current and previous platform fields and the pass count: passes counted in Update turn the next
 * non-checkpoint contact into a superlanding once the count is above 2. Physics.gravity is global,
 * so it is lowered after each break-through and put back to the default on contact and on destroy.
 */
using UnityEngine;
using System;

namespace com.norlefen
{
    /// <summary>
    /// Character class which holds jump and hittedHeight apply functionality
    /// </summary>
    public class Character : CharacterBase
    {
        /// <summary>
        /// Animal State to check whether the character is moving up or reached its peak point or falling back or died
        /// </summary>
        public AnimalState myState;
        /// <summary>
        /// In this class it only speeds up the Cat's fall clip; landing audio switches on the
        /// controller's character type instead.
        /// </summary>
        [SerializeField]
        CharacterType myCharacterType;
        /// <summary>
        /// Upward speed of each bounce, and also the cap: FixedUpdate replaces any faster upward
        /// velocity with jumpVelocity, which Awake builds once from this value.
        /// </summary>
        [SerializeField]
        private float _velocity = 15f;
        /// <summary>
        /// One-shot request set by collisions and consumed by the next FixedUpdate, so the velocity
        /// is written during the physics step.
        /// </summary>
        [SerializeField]
        bool _setVelocity;
        /// <summary>
        /// True from a bounce until vertical velocity turns negative, which triggers the fall clip
        /// exactly once per bounce.
        /// </summary>
        [SerializeField]
        bool isGoingUP;
        /// <summary>
        /// Applied after passing through a platform, so the drop is slower than normal: -7.5 is a
        /// quarter of the -30 default.
        /// </summary>
        [SerializeField]
        private float _fallDownGravity = -7.5f;
        /// <summary>
        /// Restored on every accepted collision and in OnDestroy, because the gravity setting
        /// outlives this object.
        /// </summary>
        [SerializeField]
        private float _defaultGravity = -30f;
        private Vector3 jumpVelocity = Vector3.zero;
        /// <summary>
        /// Index of the platform watched for being passed. Update increments it on each pass, and
        /// it is re-synced to the landed platform on a normal or death contact.
        /// </summary>
        [SerializeField]
        private int _currentPlatformIndex;
        /// <summary>
        /// Index of the platform most recently landed on, set through SetCurrentPlatformDetails.
        /// </summary>
        [SerializeField]
        private int _currentHittedPlatformIndex;
        /// <summary>
        /// Platforms passed since the last landing; every landing branch resets it to 0.
        /// </summary>
        [SerializeField]
        private int _platformPassCount;
        /// <summary>
        /// Landed index from the previous contact, used to tell a repeat bounce on the same
        /// platform from a new one.
        /// </summary>
        [SerializeField]
        private int dummyPlatformIndex;
        /// <summary>
        /// Set after a landing sound plays, so later bounces on the same platform play the Jump
        /// sound instead.
        /// </summary>
        [SerializeField]
        private bool isHittedFirstTime;
        Transform myTransform;

        [SerializeField]
        private PlatformPiece _currentHittedPlatformBase;
        [SerializeField]
        private PlatformPiece _currentPlatformBase;
        [SerializeField]
        private PlatformPiece _previousPlatformBase;
        [SerializeField]
        private int score;
        /// <summary>
        /// Makes LevelComplete fire only once per run.
        /// </summary>
        bool isCheckPointReached;
        /// <summary>
        /// Debounce flag, cleared 0.1 s later by ResetCollisionBool.
        /// </summary>
        bool hasRecentlyCollided;
        /// <summary>
        /// Consecutive superlandings; any contact that is not a superlanding zeroes it.
        /// </summary>
        int _superLandingCount;
        private Vector3 targetAngle;

        GamePlayController gamePlayConroller;
        protected GUIHandler guiHandler;
        ScoreManager scoreManager;
        protected CapsuleCollider[] _colliders;
        private GameManager gameManager;
        /// <summary>
        /// Fetches the singleton lazily on first use, so it works even before Start has run.
        /// </summary>
        private GameManager GameManager
        {
            get
            {
                if(gameManager == null)
                {
                    gameManager = GameManager.Instance;
                }
                return gameManager;
            }
        }
        /// <summary>
        /// To make the jump efficient we gonna set character back a little that makes the character comes to platform
        /// </summary>
        [SerializeField]
        float yOffset;

        /// <summary>
        /// Local y of the last contact; 0 means no contact yet, and FixedUpdate then skips its
        /// height cap.
        /// </summary>
        [SerializeField]
        float _hittedYPosition;
        [SerializeField]
        float _jumpedHeight;
        protected override void Awake()
        {
            base.Awake();
            // Points the main camera's follow script at this character.
            Camera.main.GetComponent<CameraFollow>().m_Player = this.transform;
            myTransform = transform;
            // Puts the character at the camera's height, keeping its own x and z.
            myTransform.localPosition = new Vector3(myTransform.localPosition.x, Camera.main.transform.position.y, myTransform.localPosition.z);
            _playerRigidbody.useGravity = true;
            _playerRigidbody.isKinematic = false;
            _colliders = GetComponentsInChildren<CapsuleCollider>();
            m_PlayFallAnimation();
            myState = AnimalState.Jumping;
            // Built once here, so later changes to _velocity do not change the bounce speed.
            jumpVelocity = new Vector3(0, _velocity, 0);
        }
        /// <summary>
        /// Subscribing in the swipe event
        /// </summary>
        protected virtual void OnEnable()
        {
            // Both swipe directions arrive on this one event; the bool argument chooses left or
            // right.
            InputManager._swipeLeft += ChangeDirection;
        }
        /// <summary>
        /// Unsubscribing the swipe event
        /// </summary>
        protected virtual void OnDisable()
        {
            InputManager._swipeLeft -= ChangeDirection;
        }
        private void Start()
        {
            gamePlayConroller = GamePlayController.Instance;
            guiHandler = GUIHandler.Instance;
            scoreManager = ScoreManager.Instance;
            // The controller is cached here, so Update and collisions depend on Start having run.
            _currentPlatformBase = gamePlayConroller.GetPlatformWithIndex(_currentPlatformIndex);
        }
        private void OnDestroy()
        {
            // Physics.gravity is global, so the lighter fall gravity must not carry over after
            // this character is gone.
            Physics.gravity = new Vector3(0, _defaultGravity, 0);
        }
        /// <summary>
        /// Event call of Death
        /// </summary>
        protected override void m_PlayDeathAnimation()
        {
            base.m_PlayDeathAnimation();
        }
        /// <summary>
        /// Event call of Jump
        /// </summary>
        protected override void m_PlayJumpAnimation()
        {
            base.m_PlayJumpAnimation();
        }
        /// <summary>
        /// Event call of Fall
        /// </summary>
        protected override void m_PlayFallAnimation()
        {
            //This is becuz the Cat Dosent Have arm which breaks when it lands on a platform
            if (myAnimation != null)
                if (myCharacterType == CharacterType.Cat)
                    myAnimation["FallingDown"].speed = 1.3f;//The custom animation
            //Else it moves like normal
            base.m_PlayFallAnimation();
        }
        /// <summary>
        /// On crossing a platform Animation Slide Effect 
        /// </summary>
        protected override void m_PlayCrossPlatformAnimation()
        {
            base.m_PlayCrossPlatformAnimation();
        }
        private void Update()
        {
            //Meter calculation
            if (myTransform != null && _currentPlatformBase != null && _currentPlatformBase != _previousPlatformBase)
            {
                // The platform counts as passed once its y is above the character's y plus
                // yOffset. Example: platform at 10, yOffset 0.5, character at 9.4 gives 10 > 9.9.
                if (_currentPlatformBase.transform.position.y > myTransform.position.y + yOffset && myState != AnimalState.Die)
                {
                    m_PlayCrossPlatformAnimation();
                    AudioManager.Instance.PlayAudio("PlatformBreak");
                    // Slow the fall until the next contact puts the default back.
                    Physics.gravity = new Vector3(0, _fallDownGravity, 0);
                    _setVelocity = false;
                    // The broken platform's colliders are turned off, so the character falls
                    // through it instead of landing.
                    _currentPlatformBase.DisableColliders(true);
                    _currentPlatformBase.PlayBreakAnimation();
                    // Marking it previous stops the outer check from matching the same platform
                    // again.
                    _previousPlatformBase = _currentPlatformBase;
                    _currentPlatformIndex++;
                    _currentPlatformBase = gamePlayConroller.GetPlatformWithIndex(_currentPlatformIndex);

                    // A pass counts only when the new index differs from the last landed one.
                    // Example: landed on 3, pass it, the index becomes 4, which is not 3, so the
                    // count becomes 1.
                    if (_currentPlatformIndex != _currentHittedPlatformIndex)
                    {
                        _platformPassCount++;
                        if(_platformPassCount >= 5)
                        {
                            AchievementsHandler.instance.UnlockAchievement(eAchievements.Perform_A_Superlanding_By_Passing_Across_Atleast_5_Platforms);
                        }
                    }
                    // Example: index 15 of 30 platforms gives 0.5.
                    float levelProgress = (float)_currentPlatformIndex / gamePlayConroller._totalPlatformsCount;
                    guiHandler.levelProgress = (levelProgress);
                    guiHandler.SetProgressBarValue(levelProgress);

                    //Scored amount for each platforms.
                    score = GameManager.playerData.CurrentPlayerLevel * _platformPassCount;
                    // Score is level times passes, e.g. level 3 with 4 passes gives 12, animated
                    // as a non-bonus amount.
                    scoreManager.AnimateScore(score, false);
                }
            }
        }
        /// <summary>
        /// Actual Physics Handler
        /// </summary>
        void FixedUpdate()
        {
            // Consume the request so the velocity is set only once per bounce.
            if (_setVelocity)
            {
                ///If Player is in the Checkpoint after rewind.
                if (_playerRigidbody.constraints == RigidbodyConstraints.FreezePositionY)
                {
                    // Undoes the Y freeze that a death applies, so the first bounce after a revive
                    // can move upward.
                    _playerRigidbody.constraints = ~RigidbodyConstraints.FreezePositionY;
                }
                _playerRigidbody.velocity = jumpVelocity;
                _setVelocity = false;
            }
            // Once more than 5 units above the last contact, the character is pushed down at 5
            // units/s, limiting bounce height.
            if (_hittedYPosition != 0)
            {
                _jumpedHeight = myTransform.localPosition.y - _hittedYPosition;
                if (_jumpedHeight > 5)
                {
                    _playerRigidbody.velocity = Vector3.up * -5;
                }
            }
            //If a velocity is added in Y axis then reduce it
            if (_playerRigidbody.velocity.y > _velocity)
            {
                // Any upward speed above _velocity, e.g. from a physics push, is replaced by the
                // normal jump speed.
                _playerRigidbody.velocity = Vector3.zero;
                _playerRigidbody.velocity = jumpVelocity;
            }
            //Once Velocity goes down play falling animation
            if (isGoingUP)
            {
                // The fall clip starts on the first step where vertical velocity is negative.
                if (_playerRigidbody.velocity.y < 0)
                {
                    isGoingUP = false;
                    m_PlayFallAnimation();
                }
            }
        }
        /// <summary>
        /// Collsion Handler for All Collison this logic will calls
        /// </summary>
        /// <param name="other">Collided Object</param>
        protected virtual void OnCollisionEnter(Collision other)
        {
            // Velocity and contact height are reset on every contact, including ones the debounce
            // below ignores.
            _playerRigidbody.velocity = Vector3.zero;
            _hittedYPosition = myTransform.localPosition.y;
            ///To set up the Transform and position.
            if (gamePlayConroller._currentTransform == null)
            {
                // The collider's grandparent is treated as the platform root;
                // SetCurrentPlatformDetails reads PlatformPiece from the same transform.
                gamePlayConroller._currentTransform = other.transform.parent.parent.transform;
            }
            if(gamePlayConroller._currentTransform != other.transform.parent.parent.transform)
            {
                gamePlayConroller._currentTransform = other.transform.parent.parent.transform;
            }
            // Contacts within 0.1 s of an accepted one are ignored, so a multi-collider hit is
            // handled once.
            if (hasRecentlyCollided)
                return;
            hasRecentlyCollided = true;
            Invoke("ResetCollisionBool", 0.1f);
            Physics.gravity = new Vector3(0, _defaultGravity, 0);
            if (other.collider.CompareTag("CheckPoint"))
            {
                if (!isCheckPointReached)
                {
                    isCheckPointReached = true;
                    _setVelocity = false;
                    // Kinematic with no gravity holds the character still on the checkpoint.
                    _playerRigidbody.isKinematic = true;
                    _playerRigidbody.useGravity = false;
                    GameManager.Instance.LevelComplete();
                    AudioManager.Instance.PlayAudio("LevelComplete");
                }
            }
            else
            {
                // Landing after more than 2 passes is a superlanding, e.g. 3 passes. It pays a
                // bonus of level times 10 and bounces at once.
                if (_platformPassCount > 2)
                {
                    _superLandingCount++;
                    if(_superLandingCount >= 2)
                    {
                        AchievementsHandler.instance.UnlockAchievement(eAchievements.Perform_2_Consecutive_Superlandings);
                    }
                    AudioManager.Instance.PlayAudio("SuperLanding");
                    scoreManager.AnimateScore((this.GameManager.playerData.CurrentPlayerLevel * 10), true);
                    _platformPassCount = 0;
                    _setVelocity = true;
                    isGoingUP = true;
                    m_PlayJumpAnimation();
                    // The landed platform is converted through MakeSafeLandingObject.
                    other.transform.parent.parent.gameObject.GetComponent<PlatformPiece>().MakeSafeLandingObject();
                    // Moves the watched index past the landed platform instead of syncing to it as
                    // a normal landing does.
                    _previousPlatformBase = _currentPlatformBase;
                    _currentPlatformIndex++;
                    _currentPlatformBase = GamePlayController.Instance.GetPlatformWithIndex(_currentPlatformIndex);
                }
                else
                {
                    _superLandingCount = 0;
                    if (other.collider.CompareTag("Platform"))
                    {
                        m_PlayJumpAnimation();
                        _platformPassCount = 0;
                        _setVelocity = true;
                        isGoingUP = true;
                        // Re-syncs current and landed platform to this one before comparing
                        // indexes for the sound choice.
                        SetCurrentPlatformDetails(other);
                        // A new platform clears the flag, so its first bounce plays the
                        // character's landing sound.
                        if (dummyPlatformIndex != _currentHittedPlatformIndex)
                        {
                            isHittedFirstTime = false;
                        }
                        if (isHittedFirstTime)
                        {
                            AudioManager.Instance.PlaySpecialAudio("Jump");
                        }
                        else
                        {
                            PlayLandingAudio();
                        }
                        dummyPlatformIndex = _currentHittedPlatformIndex;
                    }
                    if (other.collider.CompareTag("Obstacle"))
                    {
                        // Obstacle hits are ignored while any canvas is open.
                        if (!guiHandler.isAnyCanvasEnabled())
                        {
                            if (myState == AnimalState.Die)
                                return;
                            myState = AnimalState.Die;
                            m_PlayDeathAnimation();
                            AudioManager.Instance.PlayAudio("Death");

                            if(GameManager.playerData.DieCount == 20)
                            {
                                AchievementsHandler.instance.UnlockAchievement(eAchievements.Die_A_Total_Of_20_Times);
                            }
                            // Freezing Y and going kinematic holds the body in place until
                            // ResetAfterRevive or the next queued bounce.
                            _playerRigidbody.constraints = RigidbodyConstraints.FreezePositionY;
                            _platformPassCount = 0;
                            _setVelocity = false;
                            _playerRigidbody.isKinematic = true;
                            _playerRigidbody.useGravity = false;
                            SetCurrentPlatformDetails(other);
                            // The revive flow starts 2 s later, after the death clip has had time
                            // to play.
                            Invoke("ObstacleHit", 2);
                        }

                    }
                }
            }
        }
        protected void ObstacleHit()
        {
            guiHandler.ShowLevelCompletedPercentage(true);
            // Shows the completed percentage, then lets GameManager decide whether a revive is
            // offered.
            GameManager.Instance.CheckForRevive();
        }
        /// <summary>
        /// Assigning current platform details
        /// </summary>
        /// <param name="collidedObj">collided object</param>
        private void SetCurrentPlatformDetails(Collision collidedObj)
        {
            ///To assign the current Platform details
            if (collidedObj.transform != null)
            {
                // Same grandparent lookup as in OnCollisionEnter; the landed and watched platform
                // become the same one.
                _currentHittedPlatformBase = collidedObj.transform.parent.parent.transform.GetComponent<PlatformPiece>();
                _currentHittedPlatformIndex = _currentHittedPlatformBase.indexInList;
                _currentPlatformBase = _currentHittedPlatformBase;
                _currentPlatformIndex = _currentHittedPlatformIndex;
            }
        }
        private void PlayLandingAudio()
        {
            //For 1st time Jump and Landing Sounds will be same to avoid confusion.
            switch (gamePlayConroller._characterType)
            {
                // Character types without a case play no sound but still set the flag below.
                case CharacterType.Dog:
                    AudioManager.Instance.PlaySpecialAudio("DogLanding");
                    break;
                case CharacterType.Bird:
                    AudioManager.Instance.PlaySpecialAudio("BirdLanding");
                    break;
                case CharacterType.Cat:
                    AudioManager.Instance.PlaySpecialAudio("CatLanding");
                    break;
            }
            isHittedFirstTime = true;
        }
        /// <summary>
        /// Adding a little Y velocity to pass the current Platform on Revive
        /// </summary>
        public void ResetAfterRevive(float dist)
        {
            // Lifts the Y freeze set at death.
            _playerRigidbody.constraints = ~RigidbodyConstraints.FreezePositionY;
            foreach (CapsuleCollider item in _colliders)
            {
                item.isTrigger = false;
            }

            // Moves the character up by dist, so it starts the revive clear of the platform it
            // died on.
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y+dist, this.transform.position.z);
            _playerRigidbody.isKinematic = false;
            _playerRigidbody.useGravity = true;
            myState = AnimalState.Jumping;
            m_PlayFallAnimation();
        }
        /// <summary>
        /// ToReturn the Current object that collided last time.
        /// </summary>
        public PlatformPiece GetCurrentHittedTransfrom()
        {
            // Returns the platform from the last normal or obstacle contact; superlandings do not
            // update it.
            return _currentHittedPlatformBase;
        }
        /// <summary>
        /// To change the Character Direction
        /// </summary>
        protected void ChangeDirection(bool isLeft)
        {
            if (isLeft)
            {
                // 325 and 35 are a 35-degree yaw to either side of 0; x and z are kept.
                targetAngle = new Vector3(myTransform.localEulerAngles.x, 325, myTransform.localEulerAngles.z);
            }
            else
            {
                targetAngle = new Vector3(myTransform.localEulerAngles.x, 35, myTransform.localEulerAngles.z);
            }
            // Tweens the turn over 0.25 s instead of snapping.
            LeanTween.rotate(myTransform.gameObject, targetAngle, 0.25f);
        }

        /// <summary>
        /// Callback when character dies
        /// </summary>
        protected System.Action<Collision> callback;

        /// <summary>
        /// Called by name through Invoke, so renaming it needs the string in OnCollisionEnter
        /// changed too.
        /// </summary>
        void ResetCollisionBool()
        {
            hasRecentlyCollided = false;
        }
    }
}
