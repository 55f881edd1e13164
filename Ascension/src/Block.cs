/*
 * Turns numeric level-grid codes into tiles that can be drawn and collided with, for both the game
 * and its level editor. All textures and three shared animations are loaded once into static
 * fields by loadContent, which must run before any block is set up. A level builder calls
 * reallocateBackground or reallocateForeground with a code and a cell position. These set the
 * texture, collision rectangle, solidity and label, and some codes also register player spawn
 * points or enemies on the game's shared objects. The builder then calls setBackgroundTexture or
 * setForegroundTexture with neighbour codes to pick the sprite frame that fits the surrounding
 * tiles. At run time masterUpdate advances the shared torch and chandelier animations, update
 * drives the prison door, the draw methods render, and checkPlayerCollision decides whether a
 * spike contact counts as a hit.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


//This class describes the blocks used in the CALSARIX. a block is a rectangle with a set image and set properties. these properties include
//a 'solid' boolean which determines whether or not the block allows movement through it, a reference integer which holds the id of the block
//a deadly boolean which determines whether the block is fatal to players, and a rect which is the collision rectangle to check if players
//have interacted with the block.
//there are two block types - background blocks and foreground blocks. the backgroud blocks are purely cosmetic, and the foreground blocks optionally
//have geometry and interactivity.
namespace Ascension
{
    /// <summary>
    /// Holds one grid cell's state. The reallocate methods write position, rectangle and per-code
    /// properties into it, and the texture-selection methods then move the source frame to suit the
    /// neighbours.
    /// </summary>
    public class Block
    {
        //static variables so that image data is not stored in each block used in the game.
        private static Animation prisonDoor,
                                 torch,
                                 chandelier;

        /// <summary>
        /// The background sheet holds 14 frames in one row. bbFrameWidth and bbFrameHeight are set
        /// from it in loadContent, and every background source rectangle is offset along X by a
        /// multiple of bbFrameWidth.
        /// </summary>
        private static Texture2D backgroundBlocks;
        private static int bbFrameWidth,
                            bbFrameHeight;
        /// <summary>
        /// Wall sheet of 14 frames in one row, indexed by setForegroundWallTex.
        /// </summary>
        private static Texture2D foregroundWall;
        private static int fwFrameWidth,
                            fwFrameHeight;
        /// <summary>
        /// Platform sheet of 16 columns by 2 rows. Row 0 holds most frames, and row 1 is used only
        /// for pieces with no connected neighbour on either side.
        /// </summary>
        private static Texture2D foregroundPlatform;
        private static int fpFrameWidth,
                            fpFrameHeight;
        /// <summary>
        /// Pillar sheet of 4 frames in one row, chosen by setPillarTex from the tiles above and
        /// below.
        /// </summary>
        private static Texture2D pillar;
        private static int pillarFrameWidth,
                            pillarFrameHeight;
        /// <summary>
        /// Window sheet split into two halves: the left half for code 5 and the right half for code
        /// 6, both set in setForegroundTexture.
        /// </summary>
        private static Texture2D windows;
        /// <summary>
        /// Decoration sheet of 7 equal frames: frames 0–3 for codes 50–53, frame 4 for the metal
        /// ring, and frames 5 and 6 for the chain.
        /// </summary>
        private static Texture2D decorations;
        private static int decorationsFrameWidth;
        /// <summary>
        /// Each spike texture is drawn whole, and its size becomes the block's collision rectangle.
        /// </summary>
        private static Texture2D spikeUp,
                          spikeDown,
                          spikeLeft,
                          spikeRight;
        /// <summary>
        /// Saw-guide pieces, each drawn whole. Codes 17–19 use the horizontal pieces and codes
        /// 20–22 the vertical ones.
        /// </summary>
        private static Texture2D horizontalSliderLeft,
                          horizontalSliderMiddle,
                          horizontalSliderRight,
                          verticalSliderTop,
                          verticalSliderMiddle,
                          verticalSliderBottom;
        /// <summary>
        /// The arrow and boulder trap sheets each hold a left frame and a right frame side by side.
        /// spawnIcons holds four frames, one per player spawn code.
        /// </summary>
        private static Texture2D arrowWall,
                          boulderWall,
                          spawnIcons;
        /// <summary>
        /// Set in loadContent as a quarter of the spawn icon sheet's width.
        /// </summary>
        private static int spawnIconFrameWidth;
        /// <summary>
        /// Only the editor draw paths and the tinted draw show this texture, because the gameplay
        /// draw skips code 99.
        /// </summary>
        private static Texture2D invisibleWall;
        /// <summary>
        /// Total pixels removed from a spike's collision box to form deadlyRect, half on each side.
        /// A 100-wide spike therefore has a deadly zone 60 wide that starts 20 px in.
        /// </summary>
        private static int deadlyGraceSpace = 40;
        /// <summary>
        /// Side length of a grid cell in pixels. The constructor and reallocateForeground reset
        /// rect to this size.
        /// </summary>
        public const int blockDimension = ID.blockWidthHeight;

        /// <summary>
        /// Readable label for the current code, set by reallocateForeground. reallocateBackground
        /// leaves it unchanged.
        /// </summary>
        public string description = "";

        //instance variables
        private Texture2D tex;
        /// <summary>
        /// Region of tex that is drawn. The reallocate methods set a default frame, and the
        /// set...Texture methods move it to the frame that fits the neighbours.
        /// </summary>
        private Rectangle source;

        /// <summary>
        /// For several codes this is shrunk to the sprite's size, or for platforms trimmed by 15 px
        /// on exposed sides.
        /// </summary>
        public Rectangle rect; //the area which defines the block and also controls positioning of it in the world
        /// <summary>
        /// Only spike codes set this, as rect inset by deadlyGraceSpace/2 on every side.
        /// </summary>
        public Rectangle deadlyRect; //the collision box type for the deadly parameter of spikes
        /// <summary>
        /// Top-left draw position. For most decorative and hazard codes it is shifted away from the
        /// cell corner to centre or align the sprite.
        /// </summary>
        public Vector2 pos;
        /// <summary>
        /// Cell position plus 64 on each axis. reallocateForeground uses it as the anchor for spawn
        /// points and registered enemies.
        /// </summary>
        public Vector2 centre;
        /// <summary>
        /// Block code from the level data. Every switch below branches on it.
        /// </summary>
        public int reference;
        /// <summary>
        /// Whether players are blocked by this tile.
        /// </summary>
        public bool solid;
        /// <summary>
        /// Set true for spike codes and false for walls, platforms, pillars and trap walls. Other
        /// codes leave whatever value the block already had.
        /// </summary>
        public bool deadly;
        /// <summary>
        /// Whether enemies are blocked. It equals solid for every code except the invisible wall
        /// (99), which blocks enemies but not players.
        /// </summary>
        public bool enemySolid;

        //constructor - used to instantiate the base properties of the block
        public Block()
        {
            // Starts as a full cell at the origin; the reallocate methods move it later.
            rect = new Rectangle(0, 0, blockDimension, blockDimension);
        }

        //this function is used to load all content required for the blocks. it is called by the main function from the game class at the start.
        public static void loadContent(ContentManager Content)
        {
            // The three animations are static, so every prison door, torch or chandelier in the
            // level shares one frame state and draws in step.
            prisonDoor = new Animation(Content.Load<Texture2D>("Blocks/prisonDoor"), 5, 48);
            torch = new Animation(Content.Load<Texture2D>("Blocks/torch"), 4, 80);
            chandelier = new Animation(Content.Load<Texture2D>("Blocks/chandelier"), 4, 80);

            backgroundBlocks = Content.Load<Texture2D>("Blocks/backgroundBlocks");
            // Frame sizes come from dividing the sheet dimensions by the column and row counts.
            // Integer division drops any remainder pixels when a sheet's width is not a multiple
            // of the count.
            bbFrameWidth = backgroundBlocks.Width / 14;
            bbFrameHeight = backgroundBlocks.Height/1;

            foregroundWall = Content.Load<Texture2D>("Blocks/foregroundWall");
            fwFrameWidth = foregroundWall.Width / 14;
            fwFrameHeight = foregroundWall.Height/1;

            foregroundPlatform = Content.Load<Texture2D>("Blocks/foregroundPlatform");
            // Two rows here; a 1024×128 sheet, for example, gives frames of 64×64.
            fpFrameWidth = foregroundPlatform.Width / 16;
            fpFrameHeight = foregroundPlatform.Height / 2;

            pillar = Content.Load<Texture2D>("Blocks/pillar");
            pillarFrameWidth = pillar.Width / 4;
            pillarFrameHeight = pillar.Height / 1;

            windows = Content.Load<Texture2D>("Blocks/windows");

            decorations = Content.Load<Texture2D>("Blocks/decoration");
            // Only the width is stored, because decoration frames span the full sheet height.
            decorationsFrameWidth = decorations.Width/7;

            spikeUp = Content.Load<Texture2D>("Blocks/spikeUp");
            spikeDown = Content.Load<Texture2D>("Blocks/spikeDown");
            spikeLeft = Content.Load<Texture2D>("Blocks/spikeLeft");
            spikeRight = Content.Load<Texture2D>("Blocks/spikeRight");

            horizontalSliderLeft = Content.Load<Texture2D>("Blocks/horizontalSliderLeft");
            horizontalSliderMiddle = Content.Load<Texture2D>("Blocks/horizontalSliderMiddle");
            horizontalSliderRight = Content.Load<Texture2D>("Blocks/horizontalSliderRight");

            verticalSliderTop = Content.Load<Texture2D>("Blocks/verticalSliderTop");
            verticalSliderMiddle = Content.Load<Texture2D>("Blocks/verticalSliderMiddle");
            verticalSliderBottom = Content.Load<Texture2D>("Blocks/verticalSliderBottom");

            arrowWall = Content.Load<Texture2D>("Blocks/arrowWall");
            boulderWall = Content.Load<Texture2D>("Blocks/boulderWall");
            spawnIcons = Content.Load<Texture2D>("Blocks/spawnIcons");
            // Four icons, one for each player spawn code 101–104.
            spawnIconFrameWidth = spawnIcons.Width / 4;

            invisibleWall = Content.Load<Texture2D>("Blocks/invisibleWall");
        }

        /// <summary>
        /// Sets up a background cell by storing the code and position and moving rect to that
        /// position. Code 1 also gets a texture and a random default frame. Code 0 and any other
        /// code keep the tex and source the block already had.
        /// </summary>
        public void reallocateBackground(int reference, Vector2 Pos)
        {
            this.reference = reference;
            this.pos = Pos;
            
            rect.X = (int)Pos.X;
            rect.Y = (int)Pos.Y;

            switch (reference)
            {
                case 0:
                    //blank block
                    break;

                case 1:
                    //backgroundBlocks
                    this.tex = backgroundBlocks;
                    // Random.Next(0, 2) returns 0 or 1, so one of the first two frames is chosen.
                    // setBackgroundTexture may later replace source.X based on the neighbours.
                    this.source = new Rectangle(Game1.random.Next(0, 2) * bbFrameWidth, 0, bbFrameWidth, bbFrameHeight);
                    break;
            }
        }

        /// <summary>
        /// Sets up a foreground cell for the given code. It resets rect to a full cell at Pos and
        /// computes centre, then applies the code's solidity, texture, default frame and label.
        /// Some codes also get a shifted draw position, a sprite-sized rect, spawn points or a
        /// registered enemy. Codes 5, 6, 8 and 9 get no source frame here, so setForegroundTexture
        /// must run afterwards for them to draw the right region.
        /// </summary>
        public void reallocateForeground(int reference, Vector2 Pos)
        {
            this.reference = reference;
            this.pos = Pos;

            // centre is taken from the unshifted Pos, so the per-code shifts to pos further down
            // do not move it.
            centre.X = Pos.X + 64;
            centre.Y = Pos.Y + 64;

            rect.X = (int)Pos.X;
            rect.Y = (int)Pos.Y;
            // Resetting width and height undoes trimming from setForegroundPlatformTex, or a
            // sprite-sized rect left by a previous code.
            rect.Width = blockDimension;
            rect.Height = blockDimension;

            switch (reference)
            {
                case 0:
                    //blank block
                    this.solid = false;
                    // Every non-solid code copies solid into enemySolid except 99, which sets it
                    // separately.
                    this.enemySolid = this.solid;
                    description = "EMPTY";
                    break;

                case 101:
                    //player 1 start
                    this.solid = false;
                    this.enemySolid = this.solid;
                    tex = spawnIcons;
                    this.source = new Rectangle(0, 0, spawnIconFrameWidth, tex.Height);
                    description = "PLAYER 1 SPAWN POINT";
                    // Player 1's spawn is written into the shared game-play array at the bottom
                    // centre of the cell. If several cells carry this code, the last one processed
                    // wins.
                    Game1.gamePlay.playerSpawnVect[0].X = centre.X;
                    // rect.Bottom equals Pos.Y plus blockDimension at this point, so players spawn
                    // standing on the cell's floor line.
                    Game1.gamePlay.playerSpawnVect[0].Y = rect.Bottom;
                    break;

                case 102:
                    //player 2 start
                    this.solid = false;
                    this.enemySolid = this.solid;
                    tex = spawnIcons;
                    // Codes 101–104 take spawn icon frames 0–3 in order, each one icon wide and
                    // the full sheet tall.
                    this.source = new Rectangle(spawnIconFrameWidth, 0, spawnIconFrameWidth, tex.Height);
                    description = "PLAYER 2 SPAWN POINT";
                    Game1.gamePlay.playerSpawnVect[1].X = centre.X;
                    Game1.gamePlay.playerSpawnVect[1].Y = rect.Bottom;
                    break;

                case 103:
                    //player 3 start
                    this.solid = false;
                    this.enemySolid = this.solid;
                    tex = spawnIcons;
                    this.source = new Rectangle(spawnIconFrameWidth * 2, 0, spawnIconFrameWidth, tex.Height);
                    description = "PLAYER 3 SPAWN POINT";
                    Game1.gamePlay.playerSpawnVect[2].X = centre.X;
                    Game1.gamePlay.playerSpawnVect[2].Y = rect.Bottom;
                    break;

                case 104:
                    //player 4 start
                    this.solid = false;
                    this.enemySolid = this.solid;
                    tex = spawnIcons;
                    this.source = new Rectangle(spawnIconFrameWidth*3, 0, spawnIconFrameWidth, tex.Height);
                    description = "PLAYER 4 SPAWN POINT";
                    Game1.gamePlay.playerSpawnVect[3].X = centre.X;
                    Game1.gamePlay.playerSpawnVect[3].Y = rect.Bottom;
                    break;

                case 2:
                    //foregroundWall
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = false;
                    this.tex = foregroundWall;
                    // Default frame 0. setForegroundWallTex replaces it once the neighbours are
                    // known.
                    this.source = new Rectangle(0, 0, fwFrameWidth, fwFrameHeight);
                    description = "SOLID STONE WALL";
                    break;

                case 3:
                    //foregroundPlatform
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = false;
                    this.tex = foregroundPlatform;
                    // Default frame from row 0, column 0. setForegroundPlatformTex later chooses
                    // the real frame and may trim rect.
                    this.source = new Rectangle(0, 0, fpFrameWidth, fpFrameHeight);
                    description = "SOLID STONE PLATFORM";
                    break;

                case 4:
                    //pillar
                    this.solid = false;
                    this.enemySolid = this.solid;
                    this.deadly = false;
                    this.tex = pillar;
                    // Default pillar frame, replaced by setPillarTex.
                    this.source = new Rectangle(0, 0, pillarFrameWidth, pillarFrameHeight);
                    description = "DECORATIVE STONE PILLARS";
                    break;

                case 10:
                    //prisonDoor
                    this.solid = false;
                    this.enemySolid = this.solid;

                    // Resets the shared door animation, which affects every prison door block and
                    // not only this one.
                    prisonDoor.reset();

                    // Centres the door frame horizontally on the cell's midpoint and aligns its
                    // bottom with the cell's bottom edge. A 40-wide frame in a cell at X 0, for
                    // example, gets pos.X = 44.
                    pos.X = pos.X + (64 - prisonDoor.frameWidth / 2);
                    pos.Y = pos.Y + (blockDimension - prisonDoor.frameHeight);

                    // From here the collision rect matches the door sprite rather than the cell.
                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = prisonDoor.frameWidth;
                    this.rect.Height = prisonDoor.frameHeight;

                    description = "ENEMY SPAWN POINT";
                    break;

                case 11:
                    //torch
                    this.solid = false;
                    this.enemySolid = this.solid;

                    // The torch is centred on both axes around the point 64 px in from the cell
                    // corner.
                    pos.X = pos.X + (64 - torch.frameWidth / 2);
                    pos.Y = pos.Y + (64 - torch.frameHeight / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = torch.frameWidth;
                    this.rect.Height = torch.frameHeight;
                    description = "DECORATIVE TORCH";
                    break;

                case 12:
                    //chandelier
                    this.solid = false;
                    this.enemySolid = this.solid;

                    // The chandelier is centred horizontally only, so it hangs from the top edge
                    // of the cell.
                    pos.X = pos.X + (64 - chandelier.frameWidth / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = chandelier.frameWidth;
                    this.rect.Height = chandelier.frameHeight;
                    description = "DECORATIVE CHANDELIER";
                    break;

                case 13:
                    //spikeUp
                    this.solid = true;
                    this.enemySolid = this.solid;
                    // Spikes are solid for players and enemies as well as deadly.
                    this.deadly = true;
                    
                    this.tex = spikeUp;
                    // The source covers the whole spike texture, so the sprite size drives both
                    // positioning and rect.
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    // Centred horizontally and resting on the cell bottom. A 100×60 spike, for
                    // example, is shifted 14 px right.
                    pos.X = pos.X + (64 - source.Width/2);
                    pos.Y = pos.Y + (blockDimension - source.Height);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;

                    // deadlyRect is the sprite rect inset 20 px on each side, so a 100×60 spike
                    // gets a 60×20 deadly zone. Sprite sides of 40 px or less give a zero or
                    // negative deadly size.
                    this.deadlyRect.X = rect.X + deadlyGraceSpace/2;
                    this.deadlyRect.Y = rect.Y + deadlyGraceSpace/2;
                    this.deadlyRect.Width = rect.Width - deadlyGraceSpace;
                    this.deadlyRect.Height = rect.Height - deadlyGraceSpace;
                    description = "DEADLY SPIKES - UP";
                    break;

                case 14:
                    //spikeDown
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = true;

                    this.tex = spikeDown;
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    // Downward spikes keep pos.Y, so they hang from the top edge of the cell,
                    // centred horizontally.
                    pos.X = pos.X + (64 - source.Width/2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;

                    this.deadlyRect.X = rect.X + deadlyGraceSpace / 2;
                    this.deadlyRect.Y = rect.Y + deadlyGraceSpace / 2;
                    this.deadlyRect.Width = rect.Width - deadlyGraceSpace;
                    this.deadlyRect.Height = rect.Height - deadlyGraceSpace;
                    description = "DEADLY SPIKES - DOWN";
                    break;

                case 16:
                    //spikeRight
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = true;

                    this.tex = spikeRight;
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    // Shifted 30 px left of the cell's left edge so the sprite overhangs the
                    // neighbouring cell, and centred vertically.
                    pos.X = pos.X - 30;
                    pos.Y = pos.Y + (64 - source.Height / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;

                    this.deadlyRect.X = rect.X + deadlyGraceSpace / 2;
                    this.deadlyRect.Y = rect.Y + deadlyGraceSpace / 2;
                    this.deadlyRect.Width = rect.Width - deadlyGraceSpace;
                    this.deadlyRect.Height = rect.Height - deadlyGraceSpace;
                    description = "DEADLY SPIKES - RIGHT";
                    break;

                case 15:
                    //spikeLeft
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = true;

                    this.tex = spikeLeft;
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    // Aligns the sprite's right edge with the cell's right edge and then pushes it
                    // 30 px further right. This mirrors the 30 px overhang used for code 16.
                    pos.X = pos.X + (blockDimension - source.Width + 30);
                    pos.Y = pos.Y + (64 - source.Height / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;

                    this.deadlyRect.X = rect.X + deadlyGraceSpace / 2;
                    this.deadlyRect.Y = rect.Y + deadlyGraceSpace / 2;
                    this.deadlyRect.Width = rect.Width - deadlyGraceSpace;
                    this.deadlyRect.Height = rect.Height - deadlyGraceSpace;
                    description = "DEADLY SPIKES - LEFT";
                    break;

                case 17:
                    //sliderLeft
                    this.solid = false;
                    this.enemySolid = this.solid;

                    this.tex = horizontalSliderLeft;
                    // The guide pieces also draw their whole texture and size rect from it.
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    pos.X = pos.X + (blockDimension - source.Width);
                    pos.Y = pos.Y + (83.2F - source.Height / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;
                    description = "LEFT HORIZONTAL SAW GUIDE";
                    break;

                case 18:
                    //sliderMiddle
                    this.solid = false;
                    this.enemySolid = this.solid;

                    this.tex = horizontalSliderMiddle;
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    pos.X = pos.X + (64 - source.Width / 2);
                    pos.Y = pos.Y + (83.2F - source.Height / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;
                    description = "MIDDLE HORIZONTAL SAW GUIDE";
                    break;

                case 19:
                    //sliderRight
                    this.solid = false;
                    this.enemySolid = this.solid;

                    this.tex = horizontalSliderRight;
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    // The right guide keeps pos.X, so it starts at the cell's left edge.
                    pos.Y = pos.Y + (83.2F - source.Height / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;

                    // Registers a new horizontal saw at the cell's centre X and the guide's
                    // vertical midpoint. Calling this again for the same cell adds another saw.
                    Game1.enemyEngine.add(ID.sawBladeHorizontal, new Vector2(centre.X, pos.Y + source.Height / 2));
                    description = "RIGHT HORIZONTAL SAW GUIDE";
                    break;

                case 20:
                    //sliderTop
                    this.solid = false;
                    this.enemySolid = this.solid;

                    this.tex = verticalSliderTop;
                    // Top vertical guide, centred horizontally and sitting on the cell's bottom
                    // edge.
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    pos.X = pos.X + (64 - source.Width / 2);
                    pos.Y = pos.Y + (blockDimension - source.Height);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;
                    description = "TOP VERTICAL SAW GUIDE";
                    break;

                case 21:
                    //sliderMiddle
                    this.solid = false;
                    this.enemySolid = this.solid;

                    this.tex = verticalSliderMiddle;
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    pos.X = pos.X + (64 - source.Width / 2);
                    pos.Y = pos.Y + (64 - source.Height / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;
                    description = "MIDDLE VERTICAL SAW GUIDE";
                    break;

                case 22:
                    //sliderBottom
                    this.solid = false;
                    this.enemySolid = this.solid;

                    this.tex = verticalSliderBottom;
                    this.source = new Rectangle(0, 0, tex.Width, tex.Height);

                    // The bottom vertical guide hangs from the cell top, centred horizontally.
                    pos.X = pos.X + (64 - source.Width / 2);

                    this.rect.X = (int)pos.X;
                    this.rect.Y = (int)pos.Y;
                    this.rect.Width = source.Width;
                    this.rect.Height = source.Height;

                    // Registers a vertical saw at the cell centre on each call.
                    Game1.enemyEngine.add(ID.sawBladeVertical, centre);
                    description = "BOTTOM VERTICAL SAW GUIDE";
                    break;

                case 5:
                    //windows
                    this.solid = false;
                    this.enemySolid = this.solid;
                    // No source is set here. setForegroundTexture picks the left half of the
                    // window sheet for 5 and the right half for 6.
                    this.tex = windows;
                    description = "DECORATIVE ROUND WINDOW";
                    break;

                case 6:
                    //windows
                    this.solid = false;
                    this.enemySolid = this.solid;
                    this.tex = windows;
                    description = "DECORATIVE SQUARE WINDOW";
                    break;

                case 50:
                    //decorations - woodBox
                    this.solid = false;
                    this.enemySolid = this.solid;
                    this.tex = decorations;
                    // Codes 50–53 take decoration frames 0–3 directly and have no
                    // neighbour-dependent variant.
                    source = new Rectangle(0, 0, decorationsFrameWidth, decorations.Height);
                    description = "DECORATIVE WOOD BOX";
                    break;

                case 51:
                    //decorations - woodBarrel
                    this.solid = false;
                    this.enemySolid = this.solid;
                    this.tex = decorations;
                    // Frame offset is decorationsFrameWidth times the frame index, here 1.
                    source = new Rectangle(decorationsFrameWidth * 1, 0, decorationsFrameWidth, decorations.Height);
                    description = "DECORATIVE WOOD BARREL";
                    break;

                case 52:
                    //decorations - vase small
                    this.solid = false;
                    this.enemySolid = this.solid;
                    this.tex = decorations;
                    source = new Rectangle(decorationsFrameWidth * 2, 0, decorationsFrameWidth, decorations.Height);
                    description = "DECORATIVE SMALL VASE";
                    break;

                case 53:
                    //decorations - vase large
                    this.solid = false;
                    this.enemySolid = this.solid;
                    this.tex = decorations;
                    source = new Rectangle(decorationsFrameWidth * 3, 0, decorationsFrameWidth, decorations.Height);
                    description = "DECORATIVE LARGE VASE";
                    break;

                case 8:
                    //decorations - metalRing
                    this.solid = false;
                    this.enemySolid = this.solid;
                    // The ring and chain frames are chosen later by setForegroundTexture.
                    this.tex = decorations;
                    description = "DECORATIVE METAL RING";
                    break;

                case 9:
                    //decorations - chain
                    this.solid = false;
                    this.enemySolid = this.solid;
                    this.tex = decorations;
                    description = "DECORATIVE METAL CHAIN";
                    break;

                case 99:
                    //invisible wall
                    this.solid = false;
                    // Enemy-only barrier: players pass through while enemies treat it as solid.
                    this.enemySolid = true;
                    tex = invisibleWall;
                    // Drawn as the whole texture, but only on the editor and tinted draw paths.
                    this.source = new Rectangle(0, 0, invisibleWall.Width, invisibleWall.Height);
                    description = "ENEMY INVISIBLE WALL";
                    break;

                case 23:
                    //arrow wall left
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = false;
                    this.tex = arrowWall;
                    // Left half of the arrow sheet; code 24 uses the right half.
                    this.source = new Rectangle(0, 0, arrowWall.Width / 2, arrowWall.Height);
                    
                    // Centres the half-width frame on the cell's midpoint X. pos.Y and rect stay
                    // as the full cell, so collision covers the whole cell while the sprite is
                    // narrower.
                    pos.X = centre.X - source.Width/2;
                    
                    // Adds an arrow dispenser at the cell centre each time this code is set up.
                    Game1.enemyEngine.add(ID.arrowDispenserLeft, centre);
                    description = "ARROW TRAP - LEFT";
                    break;

                case 24:
                    //arrow wall right
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = false;
                    this.tex = arrowWall;
                    // Right half of the arrow sheet, starting halfway across its width.
                    this.source = new Rectangle(arrowWall.Width / 2, 0, arrowWall.Width / 2, arrowWall.Height);

                    pos.X = centre.X - source.Width / 2;
                    
                    Game1.enemyEngine.add(ID.arrowDispenserRight, centre);
                    description = "ARROW TRAP - RIGHT";
                    break;

                case 25:
                    //boulder wall left
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = false;
                    this.tex = boulderWall;
                    // Boulder traps follow the same half-sheet layout as the arrow traps.
                    this.source = new Rectangle(0, 0, boulderWall.Width / 2, boulderWall.Height);

                    pos.X = centre.X - source.Width / 2;

                    // Adds a boulder dispenser at the cell centre each time this code is set up.
                    Game1.enemyEngine.add(ID.boulderDispenserLeft, centre);
                    description = "BOULDER TRAP - LEFT";
                    break;

                case 26:
                    //boulder wall right
                    this.solid = true;
                    this.enemySolid = this.solid;
                    this.deadly = false;
                    this.tex = boulderWall;
                    // Right half of the boulder sheet.
                    this.source = new Rectangle(boulderWall.Width / 2, 0, boulderWall.Width / 2, boulderWall.Height);

                    pos.X = centre.X - source.Width / 2;

                    Game1.enemyEngine.add(ID.boulderDispenserRight, centre);
                    description = "BOULDER TRAP - RIGHT";
                    break;

                // Codes with an empty case, like any code not listed, keep only the position,
                // centre and full-cell rect set above. Texture, source, flags and label are left
                // as they were.
                case 1:
                    break;

                case 7:
                    break;

                case 27:
                    break;

                case 28:
                    break;

                case 29:
                    break;

                case 30:
                    break;

                case 31:
                    break;

                case 32:
                    break;

                case 33:
                    break;

                case 34:
                    break;

                case 35:
                    break;

                case 36:
                    break;

                case 37:
                    break;

                case 38:
                    break;

                case 39:
                    break;

                case 40:
                    break;

                case 41:
                    break;

                case 42:
                    break;

                case 43:
                    break;

                case 44:
                    break;

                case 45:
                    break;

                case 46:
                    break;

                case 47:
                    break;

                case 48:
                    break;

                case 49:
                    break;

                case 100:
                    break;
            }
        }

        //sets the background wall's graphics based on the surrounding blocks
        public void setBackgroundTexture(int thisRef, int top, int topLeft, int left, int bottom)
        {
            //BLOCK ID'S:  1 - wall background
            switch (reference)
            {
                // The switch tests the stored reference, so only blocks set up with code 1 get
                // neighbour-aware frames. The thisRef argument is forwarded and only inspected
                // inside setBackgroundWallTex.
                case 1:
                    setBackgroundWallTex(thisRef, top, topLeft, left, bottom);
                    break;
            }
        }
        //the function which specifically sets the background wall graphics based on the surrounding blocks.
        private void setBackgroundWallTex(int thisRef, int topRef, int topLeftRef, int leftRef, int bottomRef)
        {
            //if this block leads onto a greater area
            if (thisRef == 3)
            {
                //if the block above is also a gate then
                if (topRef == 3 || topRef == 2)
                {
                    // When thisRef is 3 the frame is 12 if the code above is 2 or 3, and 11
                    // otherwise. This path uses no randomness.
                    source.X = bbFrameWidth * 12;
                }
                else
                {
                    source.X = bbFrameWidth * 11;
                }
            }
            else
            {
                //if the block is in an open area (no adjacent solid blocks) then randomise the background texture
                bool top = topRef == 2 || topRef == 3;
                // Neighbours count as solid when their code is 2 or 3. For the left neighbour,
                // codes 24 and 26 count as well, while 3 does not.
                bool topLeft = topLeftRef == 2 || topLeftRef == 3;
                bool left = leftRef == 2 || leftRef == 24 || leftRef == 26;
                bool bottom = bottomRef == 2 || bottomRef == 3;

                // With a solid tile above, a solid left neighbour gives frame 6 whatever lies
                // top-left. A solid top-left alone gives 4 or 5, and neither gives 2 when the tile
                // above is code 2 or 3 when it is code 3.
                if (top == true)
                {
                    if (topLeft == true)
                    {
                        if (left == true)
                        {
                            source.X = bbFrameWidth * 6;
                        }
                        else
                        {
                            // Random.Next(4, 6) excludes 6, so this yields frame 4 or 5.
                            source.X = bbFrameWidth * Game1.random.Next(4, 6);
                        }
                    }
                    else
                    {
                        if (left == true)
                        {
                            source.X = bbFrameWidth * 6;
                        }
                        else
                        {
                            if (topRef == 2)
                            {
                                source.X = bbFrameWidth * 2;
                            }
                            else
                            {
                                source.X = bbFrameWidth * 3;
                            }
                        }
                    }
                }
                else
                {
                    // With nothing solid above, solid top-left and left give frame 7 or 8,
                    // top-left alone gives 0 or 1, and left alone gives 9 or 10.
                    if (topLeft == true)
                    {
                        if (left == true)
                        {
                            source.X = bbFrameWidth * Game1.random.Next(7, 9);
                        }
                        else
                        {
                            source.X = bbFrameWidth * Game1.random.Next(0, 2);
                        }
                    }
                    else
                    {
                        if (left == true)
                        {
                            source.X = bbFrameWidth * Game1.random.Next(9, 11);
                        }
                        else if (bottom == true)
                        {
                            // A solid floor below, with nothing solid above or to the left, shows
                            // frame 13 about one time in twenty and frame 0 or 1 otherwise.
                            if (Game1.random.Next(0, 20) == 0)
                            {
                                source.X = bbFrameWidth * 13;
                            }
                            else
                            {
                                source.X = bbFrameWidth * Game1.random.Next(0, 2);
                            }
                        }
                        else
                        {
                            // A fully open cell gets one of the two plain frames.
                            source.X = bbFrameWidth * Game1.random.Next(0, 2);
                        }
                    }
                }
            }
        }

        //sets the foreground block's graphics based on the surrounding blocks
        public void setForegroundTexture(int topLeft, int top, int topRight, int bottom, int left, int right)
        {
            //BLOCK ID'S:  2 - stone background
            //             3 - stone floor
            //             4 - stone pillars
            //             5 - windows
            //             6 - windows
            
            switch (reference)
            {
                // Walls, platforms and pillars pick their frames from the orthogonal neighbours
                // only.
                case 2:
                    setForegroundWallTex(top, bottom, left, right);
                    break;

                case 3:
                    setForegroundPlatformTex(top, bottom, left, right);
                    break;

                case 4:
                    setPillarTex(top, bottom);
                    break;

                case 5:
                    source.X = 0;
                    source.Y = 0;
                    // Left half of the window sheet. Code 6 starts at the same offset to take the
                    // right half.
                    source.Width = (int)(windows.Width * 0.5f);
                    source.Height = windows.Height;
                    break;

                case 6:
                    source.X = (int)(windows.Width * 0.5f);
                    source.Y = 0;
                    source.Width = (int)(windows.Width * 0.5f);
                    source.Height = windows.Height;
                    break;

                case 8:
                    // The metal ring uses decoration frame 4 whatever its neighbours are.
                    source.X = decorationsFrameWidth * 4;
                    source.Y = 0;
                    source.Width = decorationsFrameWidth;
                    source.Height = decorations.Height;
                    break;

                case 9:
                    // A chain whose lower neighbour is also a chain uses frame 5; otherwise it
                    // uses frame 6.
                    source.X = decorationsFrameWidth * (bottom == reference ? 5 : 6);
                    source.Y = 0;
                    source.Width = decorationsFrameWidth;
                    source.Height = decorations.Height;
                    break;
            }
        }
        //the function which specifically sets the foreground wall graphics based on the surrounding blocks.
        private void setForegroundWallTex(int top, int bottom, int left, int right)
        {
            // Resets source to frame 0 before choosing, so an earlier frame choice never carries
            // over.
            source = new Rectangle(0, 0, fwFrameWidth, fwFrameHeight);

            // A platform on either side outranks every other neighbour: on the left it gives frame
            // 5, otherwise on the right it gives frame 6.
            if (left == ID.foregroundPlatform)
            {
                source.X = fwFrameWidth * 5;
            }
            else if (right == ID.foregroundPlatform)
            {
                source.X = fwFrameWidth * 6;
            }
            else
            {
                // Only neighbours with this block's own code count. With a match above, left and
                // right give 8 or 9, left only gives 10, right only gives 7, and neither gives 1.
                // Without one, left and right give 3, left only gives 4, right only gives 2, and
                // neither gives 0. The tile below selects between branches that assign the same
                // frames, so it does not change the result.
                if (top == reference)
                {
                    if (bottom == reference)
                    {
                        if (left == reference)
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * Game1.random.Next(8, 10);
                            }
                            else
                            {
                                source.X = fwFrameWidth * 10;
                            }
                        }
                        else
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * 7;
                            }
                            else
                            {
                                source.X = fwFrameWidth * 1;
                            }
                        }
                    }
                    else
                    {
                        if (left == reference)
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * Game1.random.Next(8, 10);
                            }
                            else
                            {
                                source.X = fwFrameWidth * 10;
                            }
                        }
                        else
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * 7;
                            }
                            else
                            {
                                source.X = fwFrameWidth * 1;
                            }
                        }
                    }
                }
                else
                {
                    if (bottom == reference)
                    {
                        if (left == reference)
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * 3;
                            }
                            else
                            {
                                source.X = fwFrameWidth * 4;
                            }
                        }
                        else
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * 2;
                            }
                            else
                            {
                                source.X = fwFrameWidth * 0;
                            }
                        }
                    }
                    else
                    {
                        if (left == reference)
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * 3;
                            }
                            else
                            {
                                source.X = fwFrameWidth * 4;
                            }
                        }
                        else
                        {
                            if (right == reference)
                            {
                                source.X = fwFrameWidth * 2;
                            }
                            else
                            {
                                source.X = fwFrameWidth * 0;
                            }
                        }
                    }
                }
            }
        }
        //the function which specifically sets the foreground platform graphics based on the surrounding blocks.
        private void setForegroundPlatformTex(int topRef, int bottomRef, int leftRef, int rightRef)
        {
            // A neighbour connects when it is another tile of this code or a foreground wall. A
            // platform with a wall on its left and nothing on its right, for example, counts as
            // connected on the left only.
            bool top = topRef == reference || topRef == ID.foregroundWall;
            bool bottom = bottomRef == reference || bottomRef == ID.foregroundWall;
            bool left = leftRef == reference || leftRef == ID.foregroundWall;
            bool right = rightRef == reference || rightRef == ID.foregroundWall;

            // Source starts at row 0, frame 0. Only the isolated-column cases move to row 1.
            source = new Rectangle(0, 0, fpFrameWidth, fpFrameHeight);

            //upper layer
            if (top)
            {
                // When the tile above connects and so does the one below, frames 9–10 are the
                // middle, 11 the right end and 8 the left end. Column 2 of the second row is used
                // when neither side connects.
                if (bottom)
                {
                    if (left)
                    {
                        if (right)
                        {
                            //middle - middle
                            source.X = fpFrameWidth * Game1.random.Next(9, 11);
                        }
                        else
                        {
                            //right - middle
                            source.X = fpFrameWidth * 11;
                            // With the right side exposed, rect loses 15 px on the right so the
                            // collision edge matches the narrower end sprite. This relies on
                            // reallocateForeground having just reset rect to a full cell, because
                            // each call subtracts again.
                            rect.Width -= 15;
                        }
                    }
                    else
                    {
                        if (right)
                        {
                            //left - middle
                            source.X = fpFrameWidth * 8;
                            // With the left side exposed, the left edge moves in 15 px and the
                            // width shrinks by the same amount, so the right edge stays fixed.
                            rect.X += 15;
                            rect.Width -= 15;
                        }
                        else
                        {
                            //left and right - middle
                            source.X = fpFrameWidth * 2;
                            source.Y = fpFrameHeight;
                            // With both sides exposed, 15 px comes off each side; a rect 128 wide
                            // at X 0 becomes X 15, width 98.
                            rect.X += 15;
                            rect.Width -= 30;
                        }
                    }
                }
                else
                {
                    // When the tile above connects but the one below does not, frames 13–14 are
                    // the middle, 15 the right end and 12 the left end. Second-row column 3 is
                    // used when isolated.
                    if (left)
                    {
                        if (right)
                        {
                            //middle - bottom
                            source.X = fpFrameWidth * Game1.random.Next(13, 15);
                        }
                        else
                        {
                            //right - bottom
                            source.X = fpFrameWidth * 15;
                            rect.Width -= 15;
                        }
                    }
                    else
                    {
                        if (right)
                        {
                            //left - bottom
                            source.X = fpFrameWidth * 12;
                            rect.X += 15;
                            rect.Width -= 15;
                        }
                        else
                        {
                            //left and right - bottom
                            source.X = fpFrameWidth * 3;
                            source.Y = fpFrameHeight;
                            rect.X += 15;
                            rect.Width -= 30;
                        }
                    }
                }
            }
                //lower layer
            else
            {
                // When nothing connects above but the tile below does, frames 5–6 are the middle,
                // 7 the right end and 4 the left end. Second-row column 1 is used when isolated.
                if (bottom)
                {
                    if (left)
                    {
                        if (right)
                        {
                            //middle - middle
                            source.X = fpFrameWidth * Game1.random.Next(5, 7);
                        }
                        else
                        {
                            //right - middle
                            source.X = fpFrameWidth * 7;
                            rect.Width -= 15;
                        }
                    }
                    else
                    {
                        if (right)
                        {
                            //left - middle
                            source.X = fpFrameWidth * 4;
                            rect.X += 15;
                            rect.Width -= 15;
                        }
                        else
                        {
                            //left and right - middle
                            source.X = fpFrameWidth;
                            source.Y = fpFrameHeight;
                            rect.X += 15;
                            rect.Width -= 30;
                        }
                    }
                }
                else
                {
                    // When nothing connects above or below, frames 1–2 are the middle, 3 the right
                    // end and 0 the left end. Second-row column 0 is used when isolated.
                    if (left)
                    {
                        if (right)
                        {
                            //middle - bottom
                            source.X = fpFrameWidth * Game1.random.Next(1, 3);
                        }
                        else
                        {
                            //right - bottom
                            source.X = fpFrameWidth * 3;
                            rect.Width -= 15;
                        }
                    }
                    else
                    {
                        if (right)
                        {
                            //left - bottom
                            source.X = fpFrameWidth * 0;
                            rect.X += 15;
                            rect.Width -= 15;
                        }
                        else
                        {
                            //left and right - bottom
                            source.X = fpFrameWidth * 0;
                            source.Y = fpFrameHeight;
                            rect.X += 15;
                            rect.Width -= 30;
                        }
                    }
                }
            }
        }
        //the function which specifically sets the pillar graphics based on the surrounding blocks.
        private void setPillarTex(int top, int bottom)
        {
            // Chooses the pillar frame from vertical neighbours with the same code: above and
            // below give 2, above only gives 3, below only gives 1, and alone gives 0.
            source = new Rectangle(0, 0, pillarFrameWidth, pillarFrameHeight);

            if (top == reference)
            {
                if (bottom == reference)
                {
                    source.X = pillarFrameWidth * 2;
                }
                else
                {
                    source.X = pillarFrameWidth * 3;
                }
            }
            else
            {
                if (bottom == reference)
                {
                    source.X = pillarFrameWidth;
                }
                else
                {
                    source.X = pillarFrameWidth * 0;
                }
            }
        }

        //the master update function to update animated blocks
        public static void masterUpdate(GameTime gameTime)
        {
            // The animations are static, so one call advances every torch and chandelier together.
            // The prison door is not advanced here and moves only through update.
            torch.update(gameTime);
            chandelier.update(gameTime);
        }
        //values: 
        //action: 0 = opens the gate
        //        1 = closes the gate
        public bool update(GameTime gameTime, int action)
        {
            // Only prison doors respond. Every other code returns false without doing anything.
            switch (reference)
            {
                case ID.prisonDoor:
                    // Returns true once the door has reached its open or closed end frame.
                    return updatePrisonDoor(gameTime, action);
            }
            // Non-door blocks always report false.
            return false;
        }
        //the update function for the prison door
        private bool updatePrisonDoor(GameTime gameTime, int action)
        {
            // Action 0 opens and action 1 closes; any other value does nothing and returns false.
            switch(action)
            {
                case 0:
                    //open the door
                    GameSoundEffects.gateOpen.Play();
                    // Advances the shared door animation one step forward, after the open sound is
                    // played for this call.
                    prisonDoor.updateOnce(gameTime);
                    // Reaching the last frame reports the door as fully open; for an animation of
                    // N frames that is frame N−1.
                    if (prisonDoor.currentFrameX == prisonDoor.frameCountX - 1)
                    {
                        return true;
                    }
                    // Still opening; the caller is expected to call again.
                    return false;

                case 1:
                    //close the door
                    prisonDoor.updateReverseOnce(gameTime);
                    // The closed sound plays only when reverse stepping lands on frame 0, and only
                    // then does the call report completion.
                    if (prisonDoor.currentFrameX == 0)
                    {
                        GameSoundEffects.gateClosed.Play();
                        return true;
                    }
                    return false;

                // Unknown actions leave the animation untouched.
                default:
                    return false;
            }
        }

        //resets the door's animations state
        public void reset()
        {
            // Acts on the shared animation, so every prison door block is reset.
            prisonDoor.reset();
        }
        //reverse resets the door's animations state
        public void reverseReset()
        {
            // Affects the shared animation in the same way as reset.
            prisonDoor.reverseReset();
        }

        
        //draw functions
        public void draw(SpriteBatch sb)
        {
            // Gameplay drawing skips code 0, the invisible wall (99) and every higher code,
            // including the spawn icons (101–104).
            if (reference > 0 && reference < 99)
            {
                if (reference == ID.prisonDoor)
                {
                    // Animated codes draw the shared animation's current frame at pos; tex and
                    // source are not used for them.
                    prisonDoor.draw(sb, pos);
                }
                else if (reference == ID.torch)
                {
                    torch.draw(sb, pos);
                }
                else if (reference == ID.chandelier)
                {
                    chandelier.draw(sb, pos);
                }
                else if (reference == ID.arrowWallLeft || reference == ID.arrowWallRight)
                {
                    // Arrow trap walls draw their half-sheet frame at pos, which
                    // reallocateForeground centred on the cell.
                    sb.Draw(tex, pos, source, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(tex, pos, source, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
            }
        }
        //draw function for the CALSARIX editor environment
        public void drawEditor(SpriteBatch sb)
        {
            // Unlike draw, the editor path draws every positive code, so invisible walls and spawn
            // icons become visible.
            if (reference > 0)
            {
                if (reference == ID.prisonDoor)
                {
                    prisonDoor.draw(sb, pos);
                }
                else if (reference == ID.torch)
                {
                    torch.draw(sb, pos);
                }
                else if (reference == ID.chandelier)
                {
                    chandelier.draw(sb, pos);
                }
                else if (reference == ID.arrowWallLeft || reference == ID.arrowWallRight)
                {
                    sb.Draw(tex, pos, source, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(tex, pos, source, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
            }
        }
        /// <summary>
        /// Draws the block's sprite centred on the given screen point at the given scale, ignoring
        /// its world position. Vector2 is a struct, so changing centre here does not change the
        /// caller's vector.
        /// </summary>
        public void drawEditorHUD(SpriteBatch sb, Vector2 centre, float scale)
        {
            if (reference > 0)
            {
                if (reference == ID.prisonDoor)
                {
                    // Subtracting the animation's origin times scale places that origin on the
                    // centre point.
                    centre.X -= prisonDoor.getOrigin.X * scale;
                    centre.Y -= prisonDoor.getOrigin.Y * scale;

                    prisonDoor.draw(sb, centre, SpriteEffects.None, Color.White, scale);
                }
                else if (reference == ID.torch)
                {
                    centre.X -= torch.getOrigin.X * scale;
                    centre.Y -= torch.getOrigin.Y * scale;

                    torch.draw(sb, centre, SpriteEffects.None, Color.White, scale);
                }
                else if (reference == ID.chandelier)
                {
                    centre.X -= chandelier.getOrigin.X * scale;
                    centre.Y -= chandelier.getOrigin.Y * scale;

                    chandelier.draw(sb, centre, SpriteEffects.None, Color.White, scale);
                }
                else if (reference == ID.arrowWallLeft || reference == ID.arrowWallRight)
                {
                    // For textured blocks the top-left corner moves back by half the scaled frame;
                    // a 64×32 frame at scale 0.5 shifts by (16, 8).
                    centre.X -= source.Width * 0.5f * scale;
                    centre.Y -= source.Height * 0.5f * scale;

                    sb.Draw(tex, centre, source, Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                }
                else
                {
                    centre.X -= source.Width * 0.5f * scale;
                    centre.Y -= source.Height * 0.5f * scale;

                    sb.Draw(tex, centre, source, Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                }
            }
        }

        /// <summary>
        /// Draws like the world draw but tinted with color, and for every positive code, including
        /// 99 and the spawn icons.
        /// </summary>
        public void draw(SpriteBatch sb, Color color)
        {
            if (reference > 0)
            {
                if (reference == ID.prisonDoor)
                {
                    prisonDoor.draw(sb, pos, SpriteEffects.None, color);
                }
                else if (reference == ID.torch)
                {
                    torch.draw(sb, pos, SpriteEffects.None, color);
                }
                else if (reference == ID.chandelier)
                {
                    chandelier.draw(sb, pos, SpriteEffects.None, color);
                }
                else if (reference == ID.arrowWallLeft || reference == ID.arrowWallRight)
                {
                    sb.Draw(tex, pos, source, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(tex, pos, source, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
            }
        }

        //the function which determines what each block does when it detects a player colliding with it.
        public bool checkPlayerCollision(Player player, Vector2 collsionDepth)
        {
            // Only the four spike codes can report a hit. Each one checks that the player moves
            // into the spike's points and that the overlap is shallower along the axis the points
            // face.
            switch(reference)
            {
                // Upward spikes need a negative Y overlap while the player moves down, which is
                // positive Y velocity in screen coordinates.
                case ID.spikeUp:
                    //spikes upwards
                    if (collsionDepth.Y < 0 && player.getVelocity.Y > 0)
                    {
                        // A hit needs the vertical overlap to be the smaller one, meaning contact
                        // from above. A depth of (−30, −5) gives 5 < 30 and counts; (−4, −20) does
                        // not.
                        return Math.Abs(collsionDepth.Y) < Math.Abs(collsionDepth.X);
                    }
                    return false;

                // Downward spikes mirror this, with a positive Y overlap while the player moves
                // up.
                case ID.spikeDown:
                    //spikes downwards
                    if (collsionDepth.Y > 0 && player.getVelocity.Y < 0)
                    {
                        return Math.Abs(collsionDepth.Y) < Math.Abs(collsionDepth.X);
                    }
                    return false;

                case ID.spikeLeft:
                    //spikes left
                    if (collsionDepth.X < 0 && player.getVelocity.X > 0)
                    {
                        // An unflipped player who is defending is not hurt by left-pointing spikes
                        // while moving into them with positive X velocity.
                        if (player.flip == SpriteEffects.None && player.isDefending)
                        {
                            return false;
                        }
                        else
                        {
                            // Otherwise a hit needs the horizontal overlap to be the smaller one,
                            // meaning contact from the side.
                            return Math.Abs(collsionDepth.X) < Math.Abs(collsionDepth.Y);
                        }
                    }
                    return false;

                case ID.spikeRight:
                    //spikes right
                    if (collsionDepth.X > 0 && player.getVelocity.X < 0)
                    {
                        // For right-pointing spikes the defending exemption applies to a
                        // horizontally flipped player moving left.
                        if (player.flip == SpriteEffects.FlipHorizontally && player.isDefending)
                        {
                            return false;
                        }
                        else
                        {
                            return Math.Abs(collsionDepth.X) < Math.Abs(collsionDepth.Y);
                        }
                    }
                    return false;

                default:
                    // Non-spike codes never count as a hit.
                    return false;
            }
        }
    }
}
