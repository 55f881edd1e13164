using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ascension
{
    /// <summary>
    /// Builds the maps and owns their block grid. foregroundBlocks is indexed [x, y] with row 0 at
    /// the top, and it is a window onto the world: callers find a cell from a position's offset to
    /// foregroundBlocks[0, 0].pos, so column 0 of the tower is always plain wall. The tower is
    /// ID.blocksWideTower by ID.blocksHighTower blocks in sections of ID.sectionHeight rows; in the
    /// endless modes the bottom section is dropped once the camera has left it and a new one is
    /// built on top. Arenas are built from ArenaEditorData grids, the editor's own or the two below.
    /// </summary>
    public class BlockEngine
    {
        public Block[,] foregroundBlocks = new Block[0, 0];
        private Block[,] backgroundBlocks = new Block[0, 0];

        /// <summary>
        /// The tower's start door, then its exit once reached, or an arena's enemy door. An arena
        /// drawn without a door gets this spare one, off the grid, at its top centre.
        /// </summary>
        public Block prisonDoor = new Block();
        private Block spareDoor = new Block();
        /// <summary>
        /// The challenge tower's exit until the camera reaches it; null otherwise.
        /// </summary>
        private Block exitDoor;
        private bool endless;
        private bool hazards, obstacles;
        /// <summary>
        /// Set while updateToCreateRaceRespawn waits for the next section to be built as the race
        /// respawn area.
        /// </summary>
        private bool raceRespawn;
        private Random random = new Random();
        /// <summary>
        /// The rows of climbRows laid since the tower's floor.
        /// </summary>
        private int climbRow;

        public Vector2 chestVect;

        private const int normalSection = 0, startSection = 1, exitSection = 2, respawnSection = 3;

        // The way up, laid over the first five columns of every platform row above the start's
        // floor or a race respawn area's, bottom row first, in turn: x platform, . gap, space as
        // built. A player jumps from the floor in column 2 to land on column 3, walks to 5, jumps
        // to 4, jumps to 3, walks to 1, jumps to 2, and again from there. Each high jump leaves
        // from under a gap, and the row above that gap is free over both its takeoff and its
        // landing, so no head hits a platform. Over a respawn floor the pattern runs on from the
        // rows below, and each of its rows has a gap beside a platform to jump up through. The
        // challenge exit's ledge comes as the ninth row and matches the first: free in columns 1
        // and 2, platform in 3 to 5.
        private static readonly string[] climbRows = { "..xxx", " ..x.", "xxx..", ".x.. " };

        // Arena maps, one character a cell: . empty, # wall, = platform, D enemy door, 1-4 player
        // spawns, T torch, | enemy-only wall. The looped arena leaves gaps in its outer walls to
        // wrap through.
        private const string mapKeys = ".#=D1234T|";
        private static readonly int[] mapCodes = { ID.empty, ID.foregroundWall, ID.foregroundPlatform, ID.prisonDoor, ID.player1Spawn, ID.player2Spawn, ID.player3Spawn, ID.player4Spawn, ID.torch, ID.invisibleWall };
        private static readonly ArenaEditorData loopedArena = makeArena(true,
            "###########.......###########",
            "#...........................#",
            "#..T.....................T..#",
            "#...........................#",
            "#.............D.............#",
            "#...=====..=======..=====...#",
            "#...........................#",
            ".............................",
            ".........1.........2.........",
            "====...=====.....=====...====",
            "#...........................#",
            "#...........................#",
            "#.....3...............4.....#",
            "#...=======.......=======...#",
            "#...........................#",
            "###########.......###########");
        private static readonly ArenaEditorData skyIslandArena = makeArena(false,
            ".............................",
            ".............................",
            ".............................",
            ".............................",
            "..........|...D...|..........",
            "...........=======...........",
            ".............................",
            ".............................",
            "..|..1...|.........|..2...|..",
            "...=====.............=====...",
            ".............................",
            ".............................",
            ".....|...3.........4...|.....",
            "......=================......",
            ".............................",
            ".............................");

        public int getXDimension { get { return foregroundBlocks.GetLength(0); } }
        public int getYDimension { get { return foregroundBlocks.GetLength(1); } }

        private static ArenaEditorData makeArena(bool pacman, params string[] rows)
        {
            ArenaEditorData arena = new ArenaEditorData();
            arena.pacman = pacman;
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    arena.data[y, x] = mapCodes[mapKeys.IndexOf(rows[y][x])];
                }
            }
            return arena;
        }

        private void makeGrid(int width, int height)
        {
            if (getXDimension != width || getYDimension != height)
            {
                foregroundBlocks = new Block[width, height];
                backgroundBlocks = new Block[width, height];
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        foregroundBlocks[x, y] = new Block();
                        backgroundBlocks[x, y] = new Block();
                    }
                }
            }
            exitDoor = null;
            raceRespawn = false;
            endless = false;
        }

        #region Tower
        /// <summary>
        /// Four sections: the start door on the floor at the bottom, two climbing sections, and on
        /// top the exit in challenge ascension (built from Game1.challengeSeed, so a seed always
        /// gives the same tower) or a further climbing section in the endless modes. In a race the
        /// hazard and obstacle settings may leave out the spikes and traps or the saws.
        /// </summary>
        public void newTowerGame()
        {
            makeGrid(ID.blocksWideTower, ID.blocksHighTower);
            bool challenge = Game1.gamePlay.getGameType == Gameplay.GameType.ascension && Game1.gamePlay.ascensionMode == Gameplay.AscensionMode.challenge;
            bool race = Game1.gamePlay.getGameType == Gameplay.GameType.race;
            endless = !challenge;
            random = challenge ? new Random(Game1.challengeSeed) : Game1.random;
            // 0 = on, 1 = off, 2 = random for this race.
            hazards = !race || Game1.raceHazards == 0 || (Game1.raceHazards == 2 && random.Next(0, 2) == 0);
            obstacles = !race || Game1.raceObstacleSections == 0 || (Game1.raceObstacleSections == 2 && random.Next(0, 2) == 0);

            int sections = getYDimension / ID.sectionHeight;
            // From the floor up, so that the platform rows take climbRows in turn.
            climbRow = 0;
            for (int i = sections - 1; i >= 0; i--)
            {
                int kind = i == sections - 1 ? startSection : (i == 0 && challenge ? exitSection : normalSection);
                buildSection(i * ID.sectionHeight, i * ID.sectionHeight * ID.blockWidthHeight, kind);
            }
            updateAllTextures();

            Game1.camera.getZoom = 1;
            // The tower has no top: the bounds reach ID.cameraBounds above its first row.
            Game1.camera.setBounds = new Rectangle(0, -ID.cameraBounds, getXDimension * ID.blockWidthHeight, ID.cameraBounds + getYDimension * ID.blockWidthHeight);
            Game1.camera.update(prisonDoor.centre);
        }

        /// <summary>
        /// Fills the rows from top with one section whose first row lies at world height y.
        /// </summary>
        private void buildSection(int top, float y, int kind)
        {
            int width = getXDimension, height = ID.sectionHeight;
            int[,] map = new int[width, height];
            for (int j = 0; j < height; j++)
            {
                map[0, j] = ID.foregroundWall;
                map[width - 1, j] = ID.foregroundWall;
            }
            switch (kind)
            {
                case startSection:
                    // A floor, the door in the middle of it, and two steps up on the right; the way
                    // up starts on the left.
                    for (int i = 1; i < width - 1; i++)
                    {
                        map[i, height - 1] = ID.foregroundWall;
                    }
                    map[width / 2, height - 2] = ID.prisonDoor;
                    map[width - 3, 3] = map[width - 2, 3] = ID.foregroundPlatform;
                    map[width - 5, 1] = map[width - 4, 1] = ID.foregroundPlatform;
                    break;
                case exitSection:
                    // The exit stands on a ledge that is reached round its ends.
                    for (int i = 3; i < width - 3; i++)
                    {
                        map[i, height - 1] = ID.foregroundPlatform;
                    }
                    map[width / 2, height - 2] = ID.prisonDoor;
                    break;
                case respawnSection:
                    // A whole floor with the spawn points in the columns of the tower start; the way
                    // up runs on above it.
                    for (int i = 1; i < width - 1; i++)
                    {
                        map[i, height - 1] = ID.foregroundPlatform;
                    }
                    map[(int)(width * .25), height - 2] = ID.player1Spawn;
                    map[(int)(width * .4), height - 2] = ID.player2Spawn;
                    map[(int)(width * .6), height - 2] = ID.player3Spawn;
                    map[(int)(width * .75), height - 2] = ID.player4Spawn;
                    break;
                default:
                    // Every second row is runs of platform with gaps to jump through.
                    for (int j = 1; j < height; j += 2)
                    {
                        int i = 1 + random.Next(0, 3);
                        while (i < width - 1)
                        {
                            int run = 2 + random.Next(0, 3);
                            for (int k = i; k < i + run && k < width - 1; k++)
                            {
                                map[k, j] = ID.foregroundPlatform;
                            }
                            i += run + 2 + random.Next(0, 2);
                        }
                    }
                    if (hazards)
                    {
                        // Spikes on a platform off the way up and a trap in the right wall, firing
                        // left.
                        int x = 1 + random.Next(0, width - 2), row = 1 + 2 * random.Next(0, height / 2);
                        if (map[x, row] == ID.foregroundPlatform && x > climbRows[0].Length)
                        {
                            map[x, row - 1] = ID.spikeUp;
                        }
                        map[width - 1, 2 * random.Next(0, height / 2)] = random.Next(0, 2) == 0 ? ID.arrowWallLeft : ID.boulderWallLeft;
                    }
                    if (obstacles && random.Next(0, 2) == 0)
                    {
                        // A saw guide run just above a row of platform.
                        int x = 2 + random.Next(0, width - 7), row = 2 * random.Next(0, height / 2);
                        if (map[x, row] == ID.empty && map[x + 1, row] == ID.empty && map[x + 2, row] == ID.empty && map[x + 3, row] == ID.empty)
                        {
                            map[x, row] = ID.horizontalSliderLeft;
                            map[x + 1, row] = map[x + 2, row] = ID.horizontalSliderMiddle;
                            map[x + 3, row] = ID.horizontalSliderRight;
                        }
                    }
                    break;
            }
            if (kind != exitSection)
            {
                // The platform rows above the floor, bottom first.
                for (int j = kind == normalSection ? height - 1 : height - 3; j > 0; j -= 2)
                {
                    string row = climbRows[climbRow++ % climbRows.Length];
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (row[i] != ' ')
                        {
                            map[1 + i, j] = row[i] == 'x' ? ID.foregroundPlatform : ID.empty;
                        }
                    }
                }
            }
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    Vector2 pos = new Vector2(i * ID.blockWidthHeight, y + j * ID.blockWidthHeight);
                    backgroundBlocks[i, top + j].reallocateBackground(ID.backgroundBrick, pos);
                    foregroundBlocks[i, top + j].reallocateForeground(map[i, j], pos);
                    if (map[i, j] == ID.prisonDoor)
                    {
                        if (kind == exitSection)
                        {
                            exitDoor = foregroundBlocks[i, top + j];
                        }
                        else
                        {
                            prisonDoor = foregroundBlocks[i, top + j];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Challenge: once the camera shows the whole exit door, the door opens, becomes
        /// prisonDoor and the exit is reported. Endless modes: once the camera is above the bottom
        /// section, that section's blocks are moved to the top and rebuilt as a new section.
        /// </summary>
        public void update()
        {
            if (exitDoor != null)
            {
                if (Game1.camera.cameraArea.Top <= exitDoor.rect.Top)
                {
                    prisonDoor = exitDoor;
                    exitDoor = null;
                    prisonDoor.reverseReset();
                    Game1.gamePlay.towerExitReached();
                }
            }
            else if (endless && Game1.camera.cameraArea.Bottom < foregroundBlocks[0, getYDimension - ID.sectionHeight].pos.Y)
            {
                int width = getXDimension, height = getYDimension, s = ID.sectionHeight;
                float top = foregroundBlocks[0, 0].pos.Y - s * ID.blockWidthHeight;
                for (int x = 0; x < width; x++)
                {
                    Block[] fore = new Block[height], back = new Block[height];
                    for (int y = 0; y < height; y++)
                    {
                        fore[(y + s) % height] = foregroundBlocks[x, y];
                        back[(y + s) % height] = backgroundBlocks[x, y];
                    }
                    for (int y = 0; y < height; y++)
                    {
                        foregroundBlocks[x, y] = fore[y];
                        backgroundBlocks[x, y] = back[y];
                    }
                }
                buildSection(0, top, raceRespawn ? respawnSection : normalSection);
                raceRespawn = false;
                // The new rows and the row under them, whose top neighbours changed.
                for (int y = 0; y <= s; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        setTextures(x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for the next section to be the race respawn area and climbs on; true once it is
        /// built, with the spawn points set.
        /// </summary>
        public bool updateToCreateRaceRespawn()
        {
            raceRespawn = true;
            update();
            return !raceRespawn;
        }
        #endregion

        #region Arenas
        /// <summary>
        /// The custom arena is one of the editor's saved arenas, picked at random from those that
        /// customArenaPresent counted.
        /// </summary>
        public void newArenaGame(Gameplay.ArenaType arenaType)
        {
            switch (arenaType)
            {
                case Gameplay.ArenaType.looped:
                    buildArena(loopedArena, true);
                    break;
                case Gameplay.ArenaType.skyIsland:
                    buildArena(skyIslandArena, true);
                    break;
                case Gameplay.ArenaType.custom:
                    buildArena(Game1.levelEditor.getCustomArena(Game1.random.Next(0, Game1.levelEditor.mapCount)), true);
                    break;
            }
        }

        public void createArenaTestGame(ArenaEditorData arena)
        {
            buildArena(arena, true);
        }

        /// <summary>
        /// The editor shows the arena's blocks alone, over the editor's background.
        /// </summary>
        public void setUpLevelEditor(ArenaEditorData arena)
        {
            buildArena(arena, false);
        }

        /// <summary>
        /// Lays the arena out from (0, 0), with brick behind a looped arena and open sky behind a
        /// sky island, and fits the whole of it to the screen.
        /// </summary>
        private void buildArena(ArenaEditorData arena, bool forPlay)
        {
            int width = arena.data.GetLength(1), height = arena.data.GetLength(0);
            makeGrid(width, height);
            spareDoor.reallocateForeground(ID.prisonDoor, new Vector2(width / 2 * ID.blockWidthHeight, 0));
            prisonDoor = spareDoor;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Vector2 pos = new Vector2(x * ID.blockWidthHeight, y * ID.blockWidthHeight);
                    backgroundBlocks[x, y].reallocateBackground(forPlay && arena.pacman ? ID.backgroundBrick : ID.empty, pos);
                    foregroundBlocks[x, y].reallocateForeground(arena.data[y, x], pos);
                    if (arena.data[y, x] == ID.prisonDoor)
                    {
                        prisonDoor = foregroundBlocks[x, y];
                    }
                }
            }
            updateAllTextures();

            Rectangle bounds = new Rectangle(0, 0, width * ID.blockWidthHeight, height * ID.blockWidthHeight);
            Viewport viewport = Game1.graphics.GraphicsDevice.Viewport;
            Game1.camera.getZoom = Math.Min(viewport.Width / (float)bounds.Width, viewport.Height / (float)bounds.Height);
            Game1.camera.setBounds = bounds;
            Game1.camera.update(new Vector2(bounds.Center.X, bounds.Center.Y));
        }

        /// <summary>
        /// Tries one random cell: true, with chestVect at the cell, when it is empty, stands on a
        /// solid block that is not deadly and lies in the camera's view.
        /// </summary>
        public bool chestPosition()
        {
            int x = Game1.random.Next(0, getXDimension), y = Game1.random.Next(0, getYDimension - 1);
            Block cell = foregroundBlocks[x, y], below = foregroundBlocks[x, y + 1];
            if (cell.reference == ID.empty && below.solid && !below.deadly && Game1.camera.cameraArea.Contains(cell.rect))
            {
                chestVect = cell.pos;
                return true;
            }
            return false;
        }
        #endregion

        #region Textures
        private int referenceAt(int x, int y)
        {
            return x >= 0 && y >= 0 && x < getXDimension && y < getYDimension ? foregroundBlocks[x, y].reference : ID.empty;
        }

        private void setTextures(int x, int y)
        {
            Block block = foregroundBlocks[x, y];
            // Platform ends trim rect, so it is set back to the whole cell before they are chosen
            // again.
            if (block.reference == ID.foregroundPlatform)
            {
                block.rect.X = (int)block.pos.X;
                block.rect.Width = ID.blockWidthHeight;
            }
            block.setForegroundTexture(referenceAt(x - 1, y - 1), referenceAt(x, y - 1), referenceAt(x + 1, y - 1), referenceAt(x, y + 1), referenceAt(x - 1, y), referenceAt(x + 1, y));
            backgroundBlocks[x, y].setBackgroundTexture(block.reference, referenceAt(x, y - 1), referenceAt(x - 1, y - 1), referenceAt(x - 1, y), referenceAt(x, y + 1));
        }

        private void updateAllTextures()
        {
            for (int x = 0; x < getXDimension; x++)
            {
                for (int y = 0; y < getYDimension; y++)
                {
                    setTextures(x, y);
                }
            }
        }

        /// <summary>
        /// After the cell at (x, y) changed: it and its eight neighbours choose their frames again.
        /// </summary>
        public void updateTextures(int x, int y)
        {
            for (int i = Math.Max(x - 1, 0); i <= Math.Min(x + 1, getXDimension - 1); i++)
            {
                for (int j = Math.Max(y - 1, 0); j <= Math.Min(y + 1, getYDimension - 1); j++)
                {
                    setTextures(i, j);
                }
            }
        }
        #endregion

        #region Draw
        // Called inside a Begin with the camera transform. Solid blocks make the front layer,
        // drawn over the players; the rest lie behind them.
        public void drawBackground(SpriteBatch sb)
        {
            foreach (Block block in backgroundBlocks)
            {
                block.draw(sb);
            }
        }

        public void drawForegroundRear(SpriteBatch sb)
        {
            foreach (Block block in foregroundBlocks)
            {
                if (!block.solid)
                {
                    block.draw(sb);
                }
            }
        }

        public void drawForegroundFront(SpriteBatch sb)
        {
            foreach (Block block in foregroundBlocks)
            {
                if (block.solid)
                {
                    block.draw(sb);
                }
            }
        }

        /// <summary>
        /// The editor's rear layer also shows the spawn points and enemy-only walls.
        /// </summary>
        public void drawForegroundRearEditor(SpriteBatch sb)
        {
            foreach (Block block in foregroundBlocks)
            {
                if (!block.solid)
                {
                    block.drawEditor(sb);
                }
            }
        }
        #endregion
    }
}
