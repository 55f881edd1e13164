namespace MyFirstLibrary
{
    /// <summary>
    /// Handed to the title, extras and options menus; the game uses nothing of it beyond creating it.
    /// </summary>
    public class WordStretcher
    {
    }
}
