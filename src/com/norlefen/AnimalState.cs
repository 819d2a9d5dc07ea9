namespace com.norlefen
{
    // Jumping while the pet is alive and bouncing, Die once it hit an obstacle.
    public enum AnimalState
    {
        Jumping,
        Die
    }
}
