/*
 * Adds a Die handler to the inherited collision callback while enabled. On an obstacle hit with no
 * canvas open, it marks the dog dead once, plays the death clip and schedules CallDieAfterStuck
 * one second later.
 */
using UnityEngine;

namespace com.norlefen
{
    /// <summary>
    /// Dog Character inherits charater so we are adding some some extra logic for death
    /// </summary>
    public class Dog : Character
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            // Removed again in OnDisable, so repeated enables do not stack the handler.
            callback += Die;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            callback -= Die;
        }
        protected void Die(Collision other)
        {
            if (other.collider.CompareTag("Obstacle"))
            {
                if (!guiHandler.isAnyCanvasEnabled())
                {
                    if (myState == AnimalState.Die)
                        return;
                    myState = AnimalState.Die;
                    m_PlayDeathAnimation();
                    Invoke("CallDieAfterStuck", 1);
                }
            }
        }
        private void CallDieAfterStuck()
        {

        }
    }
}
