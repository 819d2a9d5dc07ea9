namespace com.norlefen
{
    using UnityEngine;
    /// <summary>
    /// Sets the Bird asset and initializes the components
    /// </summary>
    public class Bird : Character
    {

        /// <summary>
        /// This function is called when the object becomes enabled and active.
        /// Attaches the action for die when collides
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            this.callback += this.Die;// Attached action for Die()
        }

        /// <summary>
        /// This function is called when the behaviour becomes disabled or inactive.
        /// Removes the action 
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            this.callback -= this.Die;// Detached action for Die()
        }

        /// <summary>
        /// Plays the Die animation on collision with the obstacle
        /// when no canvas is enabled and schedules CallDieAfterStuck
        /// </summary>
        /// <param name="other">Collision parameter.</param>
        protected void Die(Collision other)
        {
            // Only obstacles kill the pet, and never while any canvas is open.
            if (other.collider.CompareTag("Obstacle") && !guiHandler.isAnyCanvasEnabled())
            {
                // A guard so that repeated collisions do not replay the death.
                if (this.myState == AnimalState.Die)
                {
                    return;
                }
                this.myState = AnimalState.Die;
                this.m_PlayFallAnimation();
                // CallDieAfterStuck runs one second later and has an empty body.
                this.Invoke("CallDieAfterStuck", 1.0f);

            }
        }
        private void CallDieAfterStuck()
        {
        }
    }
}
