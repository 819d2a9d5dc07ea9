namespace com.norlefen
{
    // The pets, in the order of the character selection images: 0 dog, 1 cat, 2 bird.
    public enum CharacterType
    {
        Dog,
        Cat,
        Bird
    }
}
