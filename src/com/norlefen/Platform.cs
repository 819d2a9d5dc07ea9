using UnityEngine;

namespace com.norlefen
{
    /// <summary>
    /// This class contains the platform behaviours.
    /// </summary>
    public class Platform : PlatformBase
    {
        #region Monobehaviour Methods
        /// <summary>
        /// Subscribes only while enabled, so pooled, inactive platforms do not rotate.
        /// </summary>
        private void OnEnable()
        {
            InputManager._rotate += OnRotate;
        }

        private void OnDisable()
        {
            InputManager._rotate -= OnRotate;
        }

        protected override void OnRotate(Vector3 angle)
        {
            base.OnRotate(angle);
        }
        #endregion
    } // End of Platform class.
}
