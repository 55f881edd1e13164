namespace Ascension.levels
{
    /// <summary>
    /// The top floor: stairs down only.
    /// </summary>
    class Level_13 : Level_Base
    {
        public Level_13(Engine engine) : base(engine)
        {
            down(3, 3);
            build();
        }
    }
}
