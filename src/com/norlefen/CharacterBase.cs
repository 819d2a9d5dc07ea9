using UnityEngine;

namespace com.norlefen
{
    /// <summary>
    /// Handel all the character initial animations and connections
    /// </summary>
    public class CharacterBase : MonoBehaviour
    {
        protected Rigidbody _playerRigidbody;
        protected Animator _animator;
        [SerializeField]
        protected Animation myAnimation;

        /// <summary>
        /// Each component may be missing; the animation helpers check myAnimation for null, the
        /// rigidbody is used without a check.
        /// </summary>
        protected virtual void Awake()
        {
            _animator = GetComponent<Animator>();
            myAnimation = GetComponent<Animation>();
            _playerRigidbody = GetComponent<Rigidbody>();
        }
        /// <summary>
        /// Going Up Animation for the character
        /// </summary>
        protected virtual void m_PlayJumpAnimation()
        {
            if (myAnimation != null)
            {
                // Clip names are looked up by string and must exist on the Animation component.
                myAnimation.CrossFade("GoingUP");
            }
        }
        /// <summary>
        /// Death Animation for the Character
        /// </summary>
        protected virtual void m_PlayDeathAnimation()
        {
            if (myAnimation != null)
            {
                myAnimation.CrossFade("Die");
            }
        }
        /// <summary>
        /// Coming Down Animation for the Character to invoke gravity feel
        /// </summary>
        protected virtual void m_PlayFallAnimation()
        {
            if (myAnimation != null)
            {
                myAnimation.CrossFade("FallingDown");
            }
        }
        /// <summary>
        /// Cross the platforms and landing the platforms with small animations
        /// </summary>
        protected virtual void m_PlayCrossPlatformAnimation()
        {
            if (myAnimation != null)
            {
                // Speed is reset to 1 here because another clip's speed may have been changed.
                myAnimation["CrossPlatform"].speed = 1;
                myAnimation.CrossFade("CrossPlatform");
            }
        }
    }
}
