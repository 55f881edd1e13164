/*
 * Holds the game's shared integer constants: tower and arena grid sizes in blocks, the size of one
 * square block, and three separate ID tables for map tiles, actors and pickups. The three tables
 * reuse the same numbers. For example, 0 means empty, a horizontal saw blade or a heart depending
 * on the table, so a value only has meaning together with the layer it came from.
 */
namespace Ascension
{
    public static class ID
    {
        #region Constants

        /// <summary>
        /// The tower grid is 15 by 24 blocks; at 128 units per block that is 1920 by 3072 units.
        /// </summary>
        public const int blocksWideTower = 15;
        public const int blocksHighTower = 24;
        /// <summary>
        /// 24 rows divided by 6 gives exactly the 4 sections; both values must change together to
        /// keep that split whole.
        /// </summary>
        public const int sectionHeight = 6;  // there are 4 sections to a level - ground to level 2 is the first section

        /// <summary>
        /// Blocks are square, so one value serves for both width and height; for example, 3 blocks
        /// span 384 units.
        /// </summary>
        public const int blockWidthHeight = 128;

        public const int cameraBounds = 1000000;

        /// <summary>
        /// The arena is a 51 by 51 square of 2601 cells, 6528 units per side at 128 each.
        /// </summary>
        public const int blocksWideArena = 51;
        public const int blocksHighArena = 51;

        #endregion

        #region Blocks

        #region All Map Blocks

        // All Map Blocks
        public const int empty = 0;             // All Map Blocks

        // Multiplayer Blocks
        public const int backgroundBrick = 1;

        public const int foregroundWall = 2;

        public const int foregroundPlatform = 3;

        public const int pillar = 4;            // 2x2

        public const int roundWindow = 5;

        public const int rectWindow = 6;        // 3x3

        public const int handle = 8;
        public const int chain = 9;

        public const int prisonDoor = 10;      // 5x5

        public const int torch = 11;
        public const int chandelier = 12;      // 3x1

        public const int spikeUp = 13;
        public const int spikeDown = 14;
        public const int spikeLeft = 15;
        public const int spikeRight = 16;

        /// <summary>
        /// The three IDs mark the left end, body and right end of one horizontal platform; the
        /// vertical set below does the same from top to bottom.
        /// </summary>
        public const int horizontalSliderLeft = 17;     // Horizontal sliding platform block numbers
        public const int horizontalSliderMiddle = 18;
        public const int horizontalSliderRight = 19;
        public const int verticalSliderTop = 20;        // Vertical Sliding Platform Block numbers
        public const int verticalSliderMiddle = 21;
        public const int verticalSliderBottom = 22;

        public const int arrowWallLeft = 23;
        public const int arrowWallRight = 24;

        public const int boulderWallLeft = 25;
        public const int boulderWallRight = 26;

        // Arena ONLY - blocks
        public const int woodBox = 50;          // Arena Only
        public const int woodBarrel = 51;       // Arena Only

        public const int smallVase = 52;
        public const int largeVase = 53;

        public const int invisibleWall = 99;

        /// <summary>
        /// Spawn markers use 101 to 104, so subtracting 100 gives the player number; for example,
        /// 103 gives player 3.
        /// </summary>
        public const int player1Spawn = 101;
        public const int player2Spawn = 102;
        public const int player3Spawn = 103;
        public const int player4Spawn = 104;

        #endregion

        #region Actor Blocks

        // Actor Blocks ID numbers
        public const int sawBladeHorizontal = 0;
        public const int sawBladeVertical = 1;

        public const int chest = 2;

        public const int bat = 3;
        public const int eyeBat = 4;

        public const int greenBlobLarge = 5;
        public const int greenBlobSmall = 6;

        public const int pinkBlobLarge = 7;
        public const int pinkBlobSmall = 8;

        public const int axeSkeletonSmall = 11;
        public const int axeSkeletonLarge = 12;
        public const int spearSkeletonSmall = 13;
        public const int spearSkeletonLarge = 14;

        public const int axeOgreSmall = 15;
        public const int axeOgreLarge = 16;
        public const int clubOgreSmall = 17;
        public const int clubOgreLarge = 18;

        public const int enemyThrowingAxeSmall = 19;
        public const int enemyThrowingAxeLarge = 20;

        /// <summary>
        /// Each dispenser has a plain ID plus left and right variants, and its projectile has its
        /// own ID: the enemy arrow is 24 and the boulder is 28.
        /// </summary>
        public const int arrowDispenser = 21;
        public const int arrowDispenserLeft = 22;
        public const int arrowDispenserRight = 23;
        public const int enemyArrow = 24;

        public const int boulderDispenser = 25;
        public const int boulderDispenserLeft = 26;
        public const int boulderDispenserRight = 27;

        public const int boulder = 28;

        public const int arrow = 29;
        public const int bolt = 30;
        #endregion

        #region Pickup Blocks

        // Pickup Block ID Numbers
        public const int heart = 0;
        public const int skull = 1;
        public const int redCross = 2;
        public const int simpleShield = 3;
        public const int star = 5;
        public const int clock = 6;
        public const int meat = 7;
        public const int superShield = 8;
        /// <summary>
        /// These throwing pickups are separate from enemyThrowingAxeSmall and
        /// enemyThrowingAxeLarge, which belong to the actor table.
        /// </summary>
        public const int throwingSword = 9;
        public const int throwingAxe = 10;
        #endregion

        #endregion
    }
}
