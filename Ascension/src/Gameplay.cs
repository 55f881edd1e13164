/*
 * Drives one match from setup to the replay menu. startNewGame or replayGame resets the shared
 * engines held on Game1 (blocks, enemies, players, camera), builds a tower or an arena and starts
 * an intro. update and draw then dispatch each frame on state (0 tower intro, 1 play, 2 arena
 * intro) and, during play, on gameType and that mode's gamePlayState. checkEndGame, which is
 * public, decides when a match is over; its ending path calls endGame and setUpResult, which moves
 * gamePlayState into a results sequence that slides panels in, waits for a button, slides them out
 * and hands over to the replay, change-game or quit menu. Camera tracking and zoom,
 * player-versus-player hits, chest spawns, race rounds, the challenge exit walk and a
 * sliding-sword announcer all run off those per-frame paths and share this class's fields.
 */
#region Using statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
#endregion

namespace Ascension
{
    /// <summary>
    /// All per-match state is kept in fields. startNewGame, replayGame and startMapTest rewrite the
    /// fields each mode reads, so the instance built by the constructor can run one match after
    /// another without being rebuilt.
    /// </summary>
    public class Gameplay
    {
        /// <summary>
        /// Rule set of a match. Ascension and race always build the tower; battle and horde go
        /// through setUpArenaGame and so follow arenaType. update, draw, setUpHUD, setUpResult and
        /// checkEndGame each branch on it.
        /// </summary>
        public enum GameType
        {
            ascension,
            race,
            battle,
            horde
        }
        /// <summary>
        /// Read only when gameType is ascension. Challenge runs the door exit sequence and scores a
        /// player who exits as ASCENDED. Random scores by height, with its own best record and star
        /// thresholds.
        /// </summary>
        public enum AscensionMode
        {
            challenge,
            random
        }
        /// <summary>
        /// Chooses the level builder. Ascension builds the tower with the door intro, while looped,
        /// skyIsland and custom call newArenaGame and use the arena intro. skyIsland, and custom
        /// with a sky-island subtype, also draw the Background and use zoom-tracking cameras in
        /// battle and horde.
        /// </summary>
        public enum ArenaType
        {
            ascension,
            looped,
            skyIsland,
            custom
        }
        /// <summary>
        /// Read only when arenaType is custom, to pick the camera and background behaviour. A
        /// custom looped arena gets no camera call at all in battle or horde.
        /// </summary>
        public enum CustomArenaType
        {
            looped,
            skyIsland
        }
        /// <summary>
        /// Written only by startNewGame and startMapTest. replayGame reuses it, which is how REPLAY
        /// repeats the same mode.
        /// </summary>
        private GameType gameType = GameType.ascension;
        public GameType getGameType { get { return gameType; } }
        /// <summary>
        /// Public and set from outside before a match. setUpHUD, update, draw and setUpResult each
        /// read it at the moment they run.
        /// </summary>
        public AscensionMode ascensionMode = AscensionMode.challenge;
        /// <summary>
        /// startNewGame overwrites it with the caller's value and then forces ascension for the
        /// tower modes. replayGame keeps the last value, except that race forces ascension again.
        /// </summary>
        private ArenaType arenaType = ArenaType.ascension;
        public ArenaType getArenaType { get { return arenaType; } }
        /// <summary>
        /// Public subtype of a custom arena, read by the battle and horde update and draw paths and
        /// by the arena intro's draw.
        /// </summary>
        public CustomArenaType customArenaType = CustomArenaType.looped;

        //game variables
        public const int BLOCKWIDTH = ID.blockWidthHeight;
        /// <summary>
        /// Vertical scroll per frame in world units. The tower camera methods subtract it from the
        /// camera centre Y every frame, so at 1 the view climbs 60 units a second when frames
        /// arrive at 60 per second.
        /// </summary>
        private const float baseAscensionSpeed = 1f;
        /// <summary>
        /// Current scroll step. resetGameParameters puts it back to the base, and nothing else in
        /// this class changes it.
        /// </summary>
        private float ascensionSpeed = baseAscensionSpeed;
        /// <summary>
        /// Start point per player slot, indexed like Game1.players. For towers,
        /// setTowerStartingPositions writes only the X parts, which the intro walk and
        /// skipTowerIntro aim at. readyPlayersToSpawnPoints uses the whole vectors, and the race
        /// respawn check reads slot 0's Y. The field is public, so values may also be written from
        /// outside.
        /// </summary>
        public Vector2[] playerSpawnVect = new Vector2[4];
        /// <summary>
        /// state is the top phase (0 tower intro, 1 play, 2 arena intro). gamePlayState is the
        /// phase inside play: 0 is running and 1 is results for every mode; in challenge ascension
        /// 2 is the exit walk and 3 its results, and in race 2 is the round reset. introState steps
        /// the current intro. currentPlayer is the slot the tower intro is presenting, which a
        /// single-player challenge result also reads. numberPlayers is the count of active slots
        /// taken when startNewGame ran.
        /// </summary>
        private int currentPlayer, numberPlayers, state, gamePlayState, introState;
        /// <summary>
        /// Milliseconds. Each intro loads 1000 into it as the delay before the title fade, and
        /// loads it again later as the pause after READY.
        /// </summary>
        private float timer;
        /// <summary>
        /// Shared tint moved by 5 per channel per step. It fades the title overlay out during
        /// intros, fades each presented player in during the tower intro, and fades the title back
        /// in on results screens. From 255 or from 0, exactly 51 steps of 5 land on 0 or 255, which
        /// the equality tests on color rely on.
        /// </summary>
        private Color color;

        //end of game results:
        string currentScoreForResults, bestScoreForResults;

        //pause
        private PauseMenu pauseMenu;

        //camera subfunctions
        Vector2 cameraGoal;
        /// <summary>
        /// Last frame's spread as passed to a zoom method. It is kept to tell a nearly steady
        /// spread (changed by under 2) from a fast-changing one (changed by over 5).
        /// </summary>
        Vector2 oldDistance;
        /// <summary>
        /// zoomMod is how much the zoom changes this frame. It carries over between frames, so zoom
        /// speeds up and slows down gradually. zoomIncrement, 0.0001, is how much zoomMod itself
        /// may change per frame (five times that when the spread changes fast).
        /// </summary>
        float zoomMod, zoomIncrement = 0.0001f;
        /// <summary>
        /// Direction of the last zoom-out or zoom-in decision. The easing branches keep moving zoom
        /// the same way by the decaying zoomMod: subtracted while zooming out, added otherwise.
        /// </summary>
        bool zoomingOut = false;

        //hud
        Texture2D hudBorder;
        /// <summary>
        /// Top-left corners of the two HUD boxes. loadHUD puts the current box's left edge at 10%
        /// of the viewport width and the best box's right edge at 90%. Y starts at the viewport
        /// height, just below the screen, and is animated so both boxes slide in and out together.
        /// </summary>
        Vector2 currentBorderPos, bestBorderPos;
        /// <summary>
        /// currentString shows the live height (or a time via updateTimeHUD); bestString shows the
        /// stored best for the current ascension mode. Both are re-measured only through
        /// updateCurrentString and updateBestString, which keeps their size and position in step
        /// with the text.
        /// </summary>
        string currentString, bestString;
        /// <summary>
        /// Sizes are measured at hudStringScale. Positions are the top-left corners that centre
        /// each string in its box, and their Y is recomputed whenever the boxes move.
        /// </summary>
        Vector2 currentStringSize, bestStringSize, currentStringPos, bestStringPos;
        /// <summary>
        /// Both HUD strings are measured and drawn at this scale, so the stored sizes already
        /// include it.
        /// </summary>
        float hudStringScale = 0.5f;
        /// <summary>
        /// Velocity passed by ref to the GameSetUp slide helpers for the HUD. It is zeroed when a
        /// slide finishes, so the next slide starts from rest.
        /// </summary>
        float currentVel;
        /// <summary>
        /// Set only for ascension, in setUpHUD. drawHud draws nothing while it is false, and the
        /// HUD slide methods return true at once for the other modes, so intros and results never
        /// wait on a HUD that is not shown.
        /// </summary>
        bool usingHUD = false;
        /// <summary>
        /// Highest height shown so far. Because of it the readout never goes down, and the string
        /// is re-measured only when a new height is reached.
        /// </summary>
        int oldCurrentHeight;
        int oldCurrentTime;

        //quit replay
        private Texture2D quitReplayBorder;
        /// <summary>
        /// The replay panel starts one border height above the top of the screen (Y = -height) and
        /// slides down to Y 0.
        /// </summary>
        private Vector2 quitReplayBorderPos;
        /// <summary>
        /// Three entries, REPLAY, CHANGE GAME and QUIT. updateReplayOptions turns selection index
        /// 0, 1 or 2 into the matching action.
        /// </summary>
        private StandardMenuScreen quitReplayOptions;
        /// <summary>
        /// 0 slides the panel in, 1 lets players choose, 2 slides it out and then acts on the
        /// choice.
        /// </summary>
        private int replayOptionsState;

        //results for endless ascension
        private int resultState;
        /// <summary>
        /// Single-player result panel, with the same slide-in-from-above layout as the replay
        /// panel.
        /// </summary>
        private Texture2D resultBorder;
        private Vector2 resultBorderPos;
        /// <summary>
        /// Slide velocity shared by the single-player result panel and the replay panel, which move
        /// one after the other. resetResult zeroes it before each results sequence.
        /// </summary>
        private float velocity;
        /// <summary>
        /// Two-row label column (SCORE, BEST) anchored at 12.5% of the border width and 76.75% of
        /// its height. resultScoreStrings holds the matching values in a column anchored at 87.5%
        /// of the width.
        /// </summary>
        private StandardMenuScreen resultTitleStrings;
        private StandardMenuScreen resultScoreStrings;
        /// <summary>
        /// Up to three stars. starScore, from 0 to 3, is how many drawStars shows.
        /// </summary>
        private Texture2D star;
        private Vector2[] starPos = new Vector2[3];
        private int starScore;

        //results for competitive game types
        private Texture2D competitiveResultBorder;
        /// <summary>
        /// One result card per player slot, indexed like Game1.players. Card centres sit at 20%,
        /// 40%, 60% and 80% of the viewport width; with a 1280-wide viewport and a 200-wide card,
        /// the left edges are 156, 412, 668 and 924. Cards start one card height above the screen.
        /// </summary>
        private Vector2[] competitiveResultBorderPos = new Vector2[4];
        /// <summary>
        /// Text under each card: a rank for battle and race, a kill count for horde, and a height
        /// or ASCENDED for ascension.
        /// </summary>
        private string[] competitiveResultStrings = new string[4];
        /// <summary>
        /// First set to the measured text size. X is then replaced by the centred left edge, and Y
        /// by a fraction of the card height below the card's top, so the text moves with its card.
        /// </summary>
        private Vector2[] competitiveResultStringPos = new Vector2[4];
        /// <summary>
        /// Separate velocity per card, so each card slides on its own. The results step moves on
        /// only when every active card has arrived.
        /// </summary>
        private float[] competitiveVelocity = new float[4];
        /// <summary>
        /// 1 plus the number of other active players with a strictly higher score, so tied players
        /// share a rank. Rank 1 is drawn in white and the others in gray.
        /// </summary>
        private int[] playerRank = new int[4];
        /// <summary>
        /// Text scales for the horde and ascension cards. Battle and race card text is measured and
        /// drawn unscaled.
        /// </summary>
        private float competitiveHordeScale = 0.625f;
        private float competitiveAscensionScale = 0.625f;

        /// <summary>
        /// Public. When true, updateChestBattleMode returns at once. setUpChest sets it from the
        /// chest settings, and startMapTest always sets it.
        /// </summary>
        public bool lockChest;
        /// <summary>
        /// Milliseconds until the next chest attempt. It stays at or below 0 while no chest spot is
        /// found, so the attempt repeats every frame.
        /// </summary>
        private float chestTimer;

        //race mode
        private int racePointScoredState, indexOfScoringPlayer;

        //multiplayer challenge ascension
        int[] playerExitState = new int[4];
        /// <summary>
        /// playerExitState tracks each slot in challenge ascension: 0 playing, 1 walking to the
        /// door centre, 2 fading out, 3 waiting for the others, 4 door closing. playerColor is the
        /// fade tint; R, G and B are copied from A, so the sprite darkens and turns transparent
        /// together.
        /// </summary>
        Color[] playerColor = new Color[4];

        //announcements
        public bool announcementActive = false;
        /// <summary>
        /// Sword sprite that carries announcements across the screen.
        /// </summary>
        private Texture2D announcerSword;
        /// <summary>
        /// Half the sprite size. The draw uses a zero origin, so swordPos is the top-left corner,
        /// and this offset gives the sword's centre for the middle-of-screen test and for centring
        /// the text.
        /// </summary>
        private Vector2 announcerSwordOrigin;
        /// <summary>
        /// FlipHorizontally for leftward travel, None for rightward travel.
        /// </summary>
        private SpriteEffects swordFlip;
        /// <summary>
        /// Screen-space top-left corner of the sword.
        /// </summary>
        private Vector2 swordPos;
        /// <summary>
        /// Pixels per millisecond, multiplied by each frame's elapsed milliseconds: at 3 with a 16
        /// ms frame, the sword moves 48 pixels. Its sign flips on every announcement, so successive
        /// announcements cross in alternating directions.
        /// </summary>
        private Vector2 swordDirection;
        private string announcementString;
        /// <summary>
        /// Text size measured at full font scale, and the top-left corner that centres the text on
        /// the sword. The position is refreshed every time the sword moves.
        /// </summary>
        private Vector2 announcementStringSize, announcementStringPos;
        /// <summary>
        /// Three gray shades for the announcement text. The darkest is drawn a pixel up, the
        /// lightest a pixel down, and the middle one on top, giving an embossed edge.
        /// </summary>
        Color swordColor1=new Color(25,25,25);
        Color swordColor2=new Color(125,125,125);
        Color swordColor3=new Color(225,225,225);
        /// <summary>
        /// 0 slides to the screen centre, 1 holds there, 2 slides off the far side.
        /// </summary>
        private int announcerState;
        /// <summary>
        /// Milliseconds left of the hold at the centre.
        /// </summary>
        private float announcerTimer;

        /// <summary>
        /// Loads every texture and lays out the panels from the viewport size at construction.
        /// Game1.graphics and Game1.font must already be set, because the load methods read both.
        /// The reset and setup methods recompute several of these positions later.
        /// </summary>
        public Gameplay(ContentManager Content)
        {
            loadHUD(Content);
            loadReplayOptions(Content);
            loadPerformanceResult(Content);
            loadCompetitiveResult(Content);
            loadAnnouncer(Content);
            pauseMenu = new PauseMenu(Content);
        }
        /// <summary>
        /// Shared by every start path. It restores the scroll speed, resets the enemy engine,
        /// clears the challenge exit states and drops any announcement still on screen, then calls
        /// Player.setMeleeStrength. It does not touch state, gamePlayState or the camera; the
        /// callers set those.
        /// </summary>
        private void resetGameParameters()
        {
            ascensionSpeed = baseAscensionSpeed;
            Game1.enemyEngine.reset();
            resetAscensionChallengeMode();
            deactivateAnnouncer();
            Player.setMeleeStrength();
        }
        /// <summary>
        /// REPLAY path from the replay menu. It reuses gameType, arenaType and numberPlayers from
        /// the last match, since countNumberPlayers is not called here.
        /// </summary>
        private void replayGame()
        {
            GameMusic.playGamePlayTrack();
            Game1.gameState = Game1.GameState.playingMainGame;
            // The reset comes before the level is built, so enemies and any announcement left from
            // the finished match are gone before the intro starts.
            resetGameParameters();
            // Back to running play. This also leaves the results sequence that called this method,
            // which stops updateReplayOptions from running again.
            gamePlayState = 0;
            // Chests and HUD are prepared before the mode switch, because the intros slide in the
            // HUD that setUpHUD configured.
            setUpChest();
            setUpHUD();
            switch (gameType)
            {
                case (GameType.ascension):
                    //set up ascension
                    Game1.blockEngine.newTowerGame();
                    // Intro delay in milliseconds before the title starts fading.
                    timer = 1000;
                    readyPlayersToDoor();
                    setTowerStartingPositions();
                    startTowerIntro();
                    break;
                case (GameType.race):
                    // Race always plays in the tower, even if arenaType was set to an arena.
                    arenaType = ArenaType.ascension;
                    Game1.blockEngine.newTowerGame();
                    timer = 1000;
                    readyPlayersToDoor();
                    setTowerStartingPositions();
                    startTowerIntro();
                    break;
                // Battle and horde keep the arena type of the last match.
                case (GameType.battle):
                    setUpArenaGame();
                    break;

                case (GameType.horde):
                    setUpArenaGame();
                    break;
            }
        }
        /// <summary>
        /// Starts a fresh match from a menu choice. The mode is stored and active players are
        /// counted first, because the camera and result code divide by numberPlayers or compare it
        /// with 1. arenaType is assigned after the reset and then overridden for ascension and
        /// race, so for those modes the ArenaType passed in has no effect.
        /// </summary>
        public void startNewGame(GameType GameType, ArenaType ArenaType)
        {
            GameMusic.playGamePlayTrack();
            gameType = GameType;
            countNumberPlayers();
            Game1.gameState = Game1.GameState.playingMainGame;
            resetGameParameters();
            arenaType = ArenaType;
            gamePlayState = 0;
            setUpChest();
            setUpHUD();
            switch (gameType)
            {
                case (GameType.ascension):
                    //set up ascension
                    arenaType = ArenaType.ascension;
                    Game1.blockEngine.newTowerGame();
                    timer = 1000;
                    readyPlayersToDoor();
                    setTowerStartingPositions();
                    startTowerIntro();
                    break;
                case (GameType.race):
                    arenaType = ArenaType.ascension;
                    Game1.blockEngine.newTowerGame();
                    timer = 1000;
                    readyPlayersToDoor();
                    setTowerStartingPositions();
                    startTowerIntro();
                    break;
                case (GameType.battle):
                    setUpArenaGame();
                    break;

                case (GameType.horde):
                    setUpArenaGame();
                    break;
            }
        }
        /// <summary>
        /// Decides whether chests can spawn this match. They are locked when Game1.chestFrequency
        /// is 0 or no entry in Game1.chestContents is enabled. Otherwise chestTimer is set to 0, so
        /// the first spawn attempt happens on the first frame of play.
        /// </summary>
        private void setUpChest()
        {
            bool anyChestContent=false;
            // One enabled entry is enough, so the scan stops at the first.
            for (int i = 0; i < Game1.chestContents.Length; i++)
            {
                if (Game1.chestContents[i])
                {
                    anyChestContent = true;
                    break;
                }
            }
            if (Game1.chestFrequency == 0||!anyChestContent)
            {
                lockChest = true;
            }
            else
            {
                lockChest = false;
                chestTimer = 0;
            }
        }
        /// <summary>
        /// Counts slots whose player is active. Dead players still count, so the tower camera
        /// averages include them.
        /// </summary>
        private void countNumberPlayers()
        {
            numberPlayers = 0;
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active) numberPlayers++;
            }
        }
        /// <summary>
        /// Level setup for battle and horde. The ascension case repeats the tower setup so these
        /// modes can run in the tower with the door intro. The other three types build an arena
        /// through newArenaGame and start the arena intro.
        /// </summary>
        private void setUpArenaGame()
        {
            switch (arenaType)
            {
                case ArenaType.ascension:
                    //set up ascension
                    Game1.blockEngine.newTowerGame();
                    timer = 1000;
                    readyPlayersToDoor();
                    setTowerStartingPositions();
                    startTowerIntro();
                    break;
                case ArenaType.looped:
                    Game1.blockEngine.newArenaGame(arenaType);
                    timer = 1000;
                    readyPlayersToSpawnPoints();
                    startPacManArenaIntro();
                    break;
                case ArenaType.skyIsland:
                    Game1.blockEngine.newArenaGame(arenaType);
                    timer = 1000;
                    readyPlayersToSpawnPoints();
                    startPacManArenaIntro();
                    break;
                case ArenaType.custom:
                    Game1.blockEngine.newArenaGame(arenaType);
                    timer = 1000;
                    readyPlayersToSpawnPoints();
                    startPacManArenaIntro();
                    break;
            }
        }
        /// <summary>
        /// Every active player starts at the door's bottom centre. The tower intro later walks each
        /// one to its playerSpawnVect X.
        /// </summary>
        private void readyPlayersToDoor()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    // Called with the same point for each player, so all start stacked together.
                    Game1.players[i].newGame(new Vector2(Game1.blockEngine.prisonDoor.rect.Center.X, Game1.blockEngine.prisonDoor.rect.Bottom));
                    Game1.players[i].resetIcons();
                }
            }
        }
        /// <summary>
        /// Puts each active player at its slot's playerSpawnVect; newGame, respawn and resetIcons
        /// run in that order for each.
        /// </summary>
        private void readyPlayersToSpawnPoints()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    Game1.players[i].newGame(playerSpawnVect[i]);
                    Game1.players[i].respawn();
                    Game1.players[i].resetIcons();
                }
            }
        }
        /// <summary>
        /// Spreads the four tower spawn X values across the block grid, using the X of the row 0
        /// blocks at 25%, 40%, 60% and 75% of getXDimension, truncated. With a 20-column grid the
        /// columns are 5, 8, 12 and 15. It reads foregroundBlocks, so it runs after newTowerGame
        /// has built the tower, and it writes only X.
        /// </summary>
        private void setTowerStartingPositions()
        {
            playerSpawnVect[0].X =
                Game1.blockEngine.foregroundBlocks[(int)(Game1.blockEngine.getXDimension * .25), 0].rect.X;
            playerSpawnVect[1].X =
                Game1.blockEngine.foregroundBlocks[(int)(Game1.blockEngine.getXDimension * .4), 0].rect.X;
            playerSpawnVect[2].X =
                Game1.blockEngine.foregroundBlocks[(int)(Game1.blockEngine.getXDimension * .6), 0].rect.X;
            playerSpawnVect[3].X =
                Game1.blockEngine.foregroundBlocks[(int)(Game1.blockEngine.getXDimension * .75), 0].rect.X;
        }
        /// <summary>
        /// Per-frame entry for a match. While the pause menu is open nothing else updates, so the
        /// intro timers, announcer and blocks all freeze.
        /// </summary>
        public void update(GameTime gameTime)
        {
            if (pauseMenu.pause)
            {
                pauseMenu.update(gameTime);
            }
            else
            {
                // The announcer advances in every unpaused phase, which lets READY finish while
                // the intro waits on announcementActive.
                updateAnnouncer(gameTime);
                // Only the plain sky-island type animates the Background here.
                if (arenaType == ArenaType.skyIsland) Background.update(gameTime);
                // Block animation runs in every unpaused phase, intros included.
                Block.masterUpdate(gameTime);
                // States 0 and 2 are the intros. State 1 hands the frame to the mode's own
                // handler, which manages its gamePlayState.
                switch (state)
                {
                    case (0):
                        updateTowerIntro(gameTime);
                        break;
                    case (1):
                        switch (gameType)
                        {
                            case (GameType.ascension):
                                switch (ascensionMode)
                                {
                                    case (AscensionMode.challenge):
                                        updateAscensionChallengeMode(gameTime);
                                        break;
                                    case (AscensionMode.random):
                                        updateAscensionRandomMode(gameTime);
                                        break;
                                }
                                break;
                            case (GameType.race):
                                updateRaceMode(gameTime);
                                break;
                            case (GameType.battle):
                                updateBattleMode(gameTime);
                                break;
                            case (GameType.horde):
                                updateHordeMode(gameTime);
                                break;
                        }
                        break;
                    case (2):
                        updatePacManArenaIntro(gameTime);
                        break;
                }
            }
        }
        /// <summary>
        /// Mirrors the dispatch in update. The intros draw the announcer here, while the play-phase
        /// draw methods call drawAnnouncer themselves. The pause menu is drawn last, over every
        /// phase.
        /// </summary>
        public void draw(SpriteBatch sb)
        {
            switch (state)
            {
                case (0):
                    drawTowerIntro(sb);
                    drawAnnouncer(sb);
                    break;
                case (1):
                    switch (gameType)
                    {
                        case (GameType.ascension):
                            switch (ascensionMode)
                            {
                                case (AscensionMode.challenge):
                                    drawAscensionModeChallenge(sb);
                                    break;
                                case (AscensionMode.random):
                                    drawAscensionMode(sb);
                                    break;
                            }
                            break;
                        case (GameType.race):
                            drawRaceMode(sb);
                            break;
                        case (GameType.battle):
                            drawBattleMode(sb);
                            break;
                        case (GameType.horde):
                            drawHordeMode(sb);
                            break;
                    }
                    break;
                case (2):
                    drawPacManArenaIntro(sb);
                    drawAnnouncer(sb);
                    break;
            }
            pauseMenu.draw(sb);
        }
        /// <summary>
        /// Decides whether the match is over. On the call that ends it, every active player's
        /// endGame runs, the results are set up and true is returned; every other call returns
        /// false. Race rounds are also resolved here.
        /// </summary>
        public bool checkEndGame()
        {
            switch (gameType)
            {
                case (GameType.ascension):
                    // Ascension continues while any active player is alive, and ends once none is.
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active && !Game1.players[i].isDead)
                        {
                            return false;
                        }
                    }
                    endGame();
                    setUpResult();
                    return true;
                case (GameType.race):
                    // Race: count the survivors and remember the last one found. With one
                    // survivor, for example slot 2 after slots 0 and 1 fell, that player gets a
                    // race point.
                    int noLivingPlayers=0,indexOfLastPlayer=-1;
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active && !Game1.players[i].isDead)
                        {
                            noLivingPlayers++;
                            indexOfLastPlayer = i;
                        }
                    }
                    // When addRacePoint returns true, the survivor has won the match. Otherwise
                    // the round-reset sequence starts with that player. When everyone died in the
                    // same frame, -1 goes to setUpRacePointScored, which skips the scoring
                    // animation. Two or more survivors leave the race running.
                    if (noLivingPlayers == 1)
                    {
                        if (Game1.players[indexOfLastPlayer].addRacePoint())
                        {
                            endGame();
                            setUpResult();
                            return true;
                        }
                        else setUpRacePointScored(indexOfLastPlayer);
                    }
                    else if (noLivingPlayers < 1)
                        setUpRacePointScored(indexOfLastPlayer);

                    return false;
                // Battle ends as soon as any active player reports hasWonBattle. Players dying
                // does not by itself end it.
                case (GameType.battle):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active && Game1.players[i].hasWonBattle())
                        {
                            endGame();
                            setUpResult();
                            return true;
                        }
                    }
                    return false;

                // Horde ends when no active player is alive, as in ascension.
                case (GameType.horde):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active && !Game1.players[i].isDead)
                        {
                            return false;
                        }
                    }
                    endGame();
                    setUpResult();
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// Tells each active player its game is over, then switches to the game-over music.
        /// </summary>
        private void endGame()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if(Game1.players[i].active) Game1.players[i].endGame();
            }
            GameMusic.playGameOver();
        }


        /// <summary>
        /// Tower camera for ascension and race. The vertical goal climbs by ascensionSpeed from the
        /// current centre each frame, and the horizontal goal is the average X of all active
        /// players. If any active player is above that goal (smaller Y), the camera chases the
        /// highest player instead, through movingUpdate with ascensionSpeed. Example: centre Y 500
        /// and speed 1 give a goal of 499; players at Y 520 and 300 give a minimum of 300, so the
        /// camera heads for Y 300.
        /// </summary>
        private void cameraTrackMultiPlayerTower()
        {
            cameraGoal.Y = 
                Game1.camera.centre.Y-ascensionSpeed;
            // Starts at the camera centre, so players below the centre never lower the value.
            float playersMinimumY=Game1.camera.centre.Y;
            cameraGoal.X = 0;
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    cameraGoal.X += Game1.players[i].getBoundRect.Center.X;
                    if (Game1.players[i].getPosition.Y < playersMinimumY)
                        playersMinimumY = Game1.players[i].getPosition.Y;
                }
                
            }
            // numberPlayers counts every active player, dead ones included, which matches the sum
            // above.
            cameraGoal.X /= numberPlayers;
       
            if (playersMinimumY < cameraGoal.Y)
            {
                //then we're ascending through enemies:
                Game1.camera.movingUpdate(
                    new Vector2(
                        cameraGoal.X,
                        playersMinimumY),
                        ascensionSpeed
                    );
            }
            else
            {
                // No player is ahead of the scroll, so X eases toward the players and Y follows
                // the scripted climb.
                Game1.camera.movingUpdateXnormalUpdateY(cameraGoal);
            }
        }
        /// <summary>
        /// Same as cameraTrackMultiPlayerTower but without chasing a player who climbs ahead: Y is
        /// always the scripted climb and X the average of the active players. Horde in the tower
        /// uses this.
        /// </summary>
        private void cameraTrackMultiPlayerTowerX()
        {
            cameraGoal.Y =
                Game1.camera.centre.Y - ascensionSpeed;
            cameraGoal.X = 0;
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    cameraGoal.X += Game1.players[i].getBoundRect.Center.X;
                }

            }
            cameraGoal.X /= numberPlayers;
            Game1.camera.movingUpdateXnormalUpdateY(cameraGoal);
        }
        /// <summary>
        /// Y-only scripted climb for battle in the tower. cameraGoal.X is not recomputed, so X
        /// keeps whatever value the field last held.
        /// </summary>
        private void cameraMovementAscensionControlledY()
        {
            cameraGoal.Y =
                Game1.camera.centre.Y - ascensionSpeed;
            Game1.camera.movingUpdateXnormalUpdateY(cameraGoal);
        }
        /// <summary>
        /// Arena camera that heads for the average centre of the living active players. A 5-unit
        /// dead zone keeps the camera still instead of chasing a goal it has nearly reached. With
        /// nobody alive, it stays where it is.
        /// </summary>
        public void cameraTrackMultiPlayerArena()
        {
            cameraGoal.Y = 0;
            cameraGoal.X = 0;
            int i = 0;
            for (int j = 0; j < Game1.players.Length; j++)
            {
                if (Game1.players[j].active && !Game1.players[j].isDead)
                {
                    cameraGoal.X += Game1.players[j].getBoundRect.Center.X;
                    cameraGoal.Y += Game1.players[j].getBoundRect.Center.Y;
                    i++;
                }
            }
            if (i > 0)
            {
                cameraGoal.X /= i;
                cameraGoal.Y /= i;
                // More than 5 units from the goal: move toward it. Otherwise update in place at
                // the current centre.
                if ((Game1.camera.centre-cameraGoal).Length()>5)
                        {
                            Game1.camera.movingUpdate(cameraGoal);
                        }
                        else
                {
                    Game1.camera.update(Game1.camera.centre);
                }
            }
            else
            {
                // Nobody to follow, so the camera is asked to move to where it already is.
                Game1.camera.movingUpdate(Game1.camera.centre);
            }

        }
        /// <summary>
        /// Horde sky-island camera that balances players against enemies marked isTarget. Living
        /// active players and target enemies are summed separately, and the goal becomes (average
        /// enemy position + 2 × average player position) / 3. Players therefore weigh twice as much
        /// as the enemies taken as a group.
        /// </summary>
        private void cameraTrackMultiAllArena()
        {
            cameraGoal.Y = 0;
            cameraGoal.X = 0;
            int noPlayers = 0;
            for (int j = 0; j < Game1.players.Length; j++)
            {
                if (Game1.players[j].active && !Game1.players[j].isDead)
                {
                    cameraGoal.X += Game1.players[j].getBoundRect.Center.X;
                    cameraGoal.Y += Game1.players[j].getBoundRect.Center.Y;
                    noPlayers++;
                }
            }
            // Keeps the players' sum before the enemies are added, so it can be taken out again
            // below.
            Vector2 playerGoal=cameraGoal;
            int noEnemies = 0;
            for (int j = 0; j < Game1.enemyEngine.enemies.Length; j++)
            {
                if (Game1.enemyEngine.enemies[j].active && Game1.enemyEngine.enemies[j].isTarget)
                {
                    noEnemies++;
                    cameraGoal.X += Game1.enemyEngine.enemies[j].getBoundingRect.Center.X;
                    cameraGoal.Y += Game1.enemyEngine.enemies[j].getBoundingRect.Center.Y;
                }
            }
            if (noPlayers > 0)
            {
                if (noEnemies > 0)
                {
                    // Worked case: one player at X 300 and one enemy at X 900. cameraGoal holds
                    // 1200; subtracting playerGoal leaves 900, adding 300 × 2 gives 1500, and
                    // dividing by 3 gives 500, one third of the way from the player to the enemy.
                    cameraGoal -= playerGoal;
                    cameraGoal += (playerGoal / noPlayers) * (noEnemies * 2);
                    cameraGoal.X /= (noEnemies + noEnemies*2);
                    cameraGoal.Y /= (noEnemies + noEnemies*2);
                }
                else
                {
                    // No target enemies: the plain average of the living players.
                    cameraGoal.X /= noPlayers;
                    cameraGoal.Y /= noPlayers;
                }
            }
            else if(noEnemies>0)
            {
                // No living players: the average of the target enemies.
                cameraGoal.X /= noEnemies;
                cameraGoal.Y /= noEnemies;
            }
            else
            {
                // Neither players nor targets: the centre of the camera bounds.
                cameraGoal.X = Game1.camera.setBounds.Center.X;
                cameraGoal.Y = Game1.camera.setBounds.Center.Y;
            }
            Game1.camera.movingUpdate(cameraGoal);
        }

        /// <summary>
        /// Measures how spread out the active players are, dead ones included. It takes the largest
        /// X gap and the largest Y gap over all pairs, which may come from different pairs: players
        /// at X 100, 400 and 900 give an X spread of 800. The result feeds changeCameraZoom; with
        /// one active player the spread stays 0.
        /// </summary>
        public void changeZoomBattleSkyIsland()
        {
            Vector2 distance = Vector2.Zero;

            for (int i = 0; i < Game1.players.Length - 1; i++)
            {
                if (Game1.players[i].active)
                {
                    for (int j = i + 1; j < Game1.players.Length; j++)
                    {
                        if (Game1.players[j].active)
                        {
                            Vector2 tempDistance = Vector2.Zero;
                            tempDistance.X =
                                Math.Abs(Game1.players[i].getPosition.X - Game1.players[j].getPosition.X);
                            if (tempDistance.X > distance.X) distance.X = tempDistance.X;
                            tempDistance.Y =
                            Math.Abs(Game1.players[i].getPosition.Y - Game1.players[j].getPosition.Y);
                            if (tempDistance.Y > distance.Y) distance.Y = tempDistance.Y;
                        }
                    }
                }
            }
            changeCameraZoom(distance);
        }
        /// <summary>
        /// Eases the camera zoom with a two-level ramp. zoomMod is the per-frame zoom change and
        /// moves by zoomIncrement toward a cap, so zoom speeds up and slows down instead of
        /// jumping. A spread over half the camera area on either axis zooms out, a spread under a
        /// third on both axes zooms in, and in between only the leftover zoomMod decays.
        /// </summary>
        private void changeCameraZoom(Vector2 distance)
        {
            float maxZoomIncrement;
            // Horizontal spread wider than half the camera width: zoom out. The fast ramp runs
            // while zoom is above 0.5, and below that the zoom only coasts down to 0.35.
            if (distance.X > Game1.camera.cameraArea.Width * .5f)
            {
                zoomingOut = true;
                if (Game1.camera.getZoom > 0.5f)
                {
                    // The cap is 1% of the current zoom, 0.008 at zoom 0.8. When the spread has
                    // barely changed since last frame (under 2 units), the cap drops to 0.001, so
                    // zoomMod creeps up by 0.0001 a frame and then wobbles around 0.001. A spread
                    // changing by more than 5 moves zoomMod five increments a frame.
                    maxZoomIncrement = Game1.camera.getZoom / 100;
                    if (Math.Abs(distance.X - oldDistance.X) < 2 && maxZoomIncrement > .001f)
                    {
                        maxZoomIncrement = .001f;
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;
                    }
                    else if (Math.Abs(distance.X - oldDistance.X) > 5)
                    {
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement * 5 : -(zoomIncrement * 5);
                    }
                    else zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;

                    // Zoom out by the ramped amount: at zoom 0.8 with zoomMod 0.001 the result is
                    // 0.799.
                    Game1.camera.getZoom -= zoomMod;
                }
                else if (zoomMod != 0 && Game1.camera.getZoom > 0.35f)
                {
                    // At or below 0.5, zoomMod shrinks by one increment toward 0 and snaps to 0
                    // once it is within one increment. Zoom keeps moving in the last direction by
                    // what remains, so the zoom-out glides to a stop.
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
                else if (Game1.camera.getZoom > 0.35f)
                {
                    // zoomMod is already 0 but zoom is still above 0.35: keep zooming out by a
                    // single increment each frame.
                    Game1.camera.getZoom -= zoomingOut ? zoomIncrement : -zoomIncrement;
                }
            }
            else if (distance.Y > Game1.camera.cameraArea.Height * .5f)
            {
                // Same rules on the vertical spread, reached only when the horizontal spread is
                // within half the width.
                zoomingOut = true;
                if (Game1.camera.getZoom > 0.5f)
                {
                    maxZoomIncrement = Game1.camera.getZoom / 100;
                    if (Math.Abs(distance.Y - oldDistance.Y) < 2 && maxZoomIncrement > .001f)
                    {
                        maxZoomIncrement = .001f;
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;
                    }
                    else if (Math.Abs(distance.Y - oldDistance.Y) > 5)
                    {
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement * 5 : -(zoomIncrement * 5);
                    }
                    else zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;

                    Game1.camera.getZoom -= zoomMod;
                }
                else if (zoomMod != 0 && Game1.camera.getZoom > 0.35f)
                {
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
                else if (Game1.camera.getZoom > 0.35f)
                {
                    Game1.camera.getZoom -= zoomingOut ? zoomIncrement : -zoomIncrement;
                }
            }
            else if (distance.X < Game1.camera.cameraArea.Width * .33f
                && distance.Y < Game1.camera.cameraArea.Height * .33f)
            {
                // Both spreads under a third of the view: zoom in. zoomingOut is cleared first, so
                // the easing branches below move zoom upward.
                zoomingOut = false;
                // Below 0.75, zoomMod ramps toward 1% of the zoom and is added. From 0.75 up to 1,
                // any leftover zoomMod decays; once it is 0, zoom rises by one increment per frame
                // until it reaches 1.
                if (Game1.camera.getZoom < 0.75f)
                {
                    maxZoomIncrement = Game1.camera.getZoom / 100;
                    zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;
                    Game1.camera.getZoom += zoomMod;
                }
                else if (zoomMod != 0 && Game1.camera.getZoom < 1)
                {
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
                else if (Game1.camera.getZoom < 1)
                {
                    Game1.camera.getZoom -= zoomingOut ? zoomIncrement : -zoomIncrement;
                }
            }
            else
            {
                // Between the two bands, only the leftover zoomMod decays, and only while zoom
                // lies strictly between 0.35 and 1.
                if (zoomMod != 0 && Game1.camera.getZoom > 0.35f && Game1.camera.getZoom < 1)
                {
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
            }
            // Saved after the decision, so the next call measures the change against this frame's
            // spread.
            oldDistance = distance;
        }
        /// <summary>
        /// Horde sky-island variant of changeCameraZoom with a wider view. The fast zoom-out ramp
        /// stops at 0.45 instead of 0.5. Zooming in ramps below 0.5 and then eases only up to 0.6
        /// instead of 1, and the middle band decays zoomMod only between 0.35 and 0.5. It shares
        /// zoomMod, zoomingOut and oldDistance with the other variant.
        /// </summary>
        private void changeCameraZoomHorde(Vector2 distance)
        {
            float maxZoomIncrement;
            if (distance.X > Game1.camera.cameraArea.Width * .5f)
            {
                zoomingOut = true;
                if (Game1.camera.getZoom > 0.45f)
                {
                    maxZoomIncrement = Game1.camera.getZoom / 100;
                    if (Math.Abs(distance.X - oldDistance.X) < 2 && maxZoomIncrement > .001f)
                    {
                        maxZoomIncrement = .001f;
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;
                    }
                    else if (Math.Abs(distance.X - oldDistance.X) > 5)
                    {
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement * 5 : -(zoomIncrement * 5);
                    }
                    else zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;

                    Game1.camera.getZoom -= zoomMod;
                }
                else if (zoomMod != 0 && Game1.camera.getZoom > 0.35f)
                {
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
                else if (Game1.camera.getZoom > 0.35f)
                {
                    Game1.camera.getZoom -= zoomingOut ? zoomIncrement : -zoomIncrement;
                }
            }
            else if (distance.Y > Game1.camera.cameraArea.Height * .5f)
            {
                zoomingOut = true;
                if (Game1.camera.getZoom > 0.45f)
                {
                    maxZoomIncrement = Game1.camera.getZoom / 100;
                    if (Math.Abs(distance.Y - oldDistance.Y) < 2 && maxZoomIncrement > .001f)
                    {
                        maxZoomIncrement = .001f;
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;
                    }
                    else if (Math.Abs(distance.Y - oldDistance.Y) > 5)
                    {
                        zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement * 5 : -(zoomIncrement * 5);
                    }
                    else zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;

                    Game1.camera.getZoom -= zoomMod;
                }
                else if (zoomMod != 0 && Game1.camera.getZoom > 0.35f)
                {
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
                else if (Game1.camera.getZoom > 0.35f)
                {
                    Game1.camera.getZoom -= zoomingOut ? zoomIncrement : -zoomIncrement;
                }
            }
            else if (distance.X < Game1.camera.cameraArea.Width * .33f
                && distance.Y < Game1.camera.cameraArea.Height * .33f)
            {
                zoomingOut = false;
                // The zoom-in target is far lower than in battle, so the horde view stays wider.
                if (Game1.camera.getZoom < 0.5f)
                {
                    maxZoomIncrement = Game1.camera.getZoom / 100;
                    zoomMod += zoomMod < maxZoomIncrement ? zoomIncrement : -zoomIncrement;
                    Game1.camera.getZoom += zoomMod;
                }
                else if (zoomMod != 0 && Game1.camera.getZoom < 0.6f)
                {
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
                else if (Game1.camera.getZoom < 0.6f)
                {
                    Game1.camera.getZoom -= zoomingOut ? zoomIncrement : -zoomIncrement;
                }
            }
            else
            {
                if (zoomMod != 0 && Game1.camera.getZoom > 0.35f && Game1.camera.getZoom < 0.5f)
                {
                    zoomMod += zoomMod < 0 ? zoomIncrement : -zoomIncrement;
                    if (Math.Abs(zoomMod) <= zoomIncrement) zoomMod = 0f;
                    Game1.camera.getZoom -= zoomingOut ? zoomMod : -zoomMod;
                }
            }
            oldDistance = distance;
        }
        /// <summary>
        /// Simpler zoom rule with no carried speed. Past two thirds of the width, it zooms out
        /// faster the further the spread overshoots. Past two thirds of the height, it zooms out by
        /// 1/500 of the zoom. Under a third on both axes, it zooms in by 1% while below 0.5.
        /// </summary>
        private void oldChangeCameraZoom(Vector2 distance)
        {
            if (distance.X > Game1.camera.cameraArea.Width * .66f)
            {
                if (Game1.camera.getZoom > .3f)
                {
                    // An overshoot of 5 units gives mod 1, then 6 - 1 = 5 and a step of zoom/500.
                    // An overshoot of 25 or more clamps to 5, giving 1 and a step of zoom/100.
                    float mod = Math.Abs(distance.X - Game1.camera.cameraArea.Width * .66f) / 5;
                    mod = MathHelper.Clamp(mod, 1, 5);
                    mod = 6 - mod;
                    Game1.camera.getZoom -= Game1.camera.getZoom / (100 * mod);
                }
            }
            else if (distance.Y > Game1.camera.cameraArea.Height * .66f)
            {
                Game1.camera.getZoom -= Game1.camera.getZoom / 500;
            }
            else if (distance.X < Game1.camera.cameraArea.Width * .33f
                && distance.Y < Game1.camera.cameraArea.Height * .33f)
            {
                if (Game1.camera.getZoom < .5f)
                {
                    Game1.camera.getZoom += Game1.camera.getZoom / 100;
                }
            }
        }

        /// <summary>
        /// Spread for the horde zoom: the largest X and Y gaps among living active players, widened
        /// by the gap from each target enemy's centre to each living player. A distant target
        /// therefore pulls the view out. The result goes to changeCameraZoomHorde.
        /// </summary>
        private void changeZoomHordeSkyIsland()
        {
            Vector2 distance = Vector2.Zero;

            for (int i = 0; i < Game1.players.Length - 1; i++)
            {
                if (Game1.players[i].active && !Game1.players[i].isDead)
                {
                    for (int j = i + 1; j < Game1.players.Length; j++)
                    {
                        if (Game1.players[j].active && !Game1.players[j].isDead)
                        {
                            Vector2 tempDistance = Vector2.Zero;
                            tempDistance.X =
                                Math.Abs(Game1.players[i].getPosition.X - Game1.players[j].getPosition.X);
                            if (tempDistance.X > distance.X) distance.X = tempDistance.X;
                            tempDistance.Y =
                            Math.Abs(Game1.players[i].getPosition.Y - Game1.players[j].getPosition.Y);
                            if (tempDistance.Y > distance.Y) distance.Y = tempDistance.Y;
                        }
                    }
                }
            }
            // Enemy gaps are measured only against living players, so with no one alive the spread
            // stays at 0.
            for (int i = 0; i < Game1.enemyEngine.enemies.Length; i++)
            {
                if (Game1.enemyEngine.enemies[i].active && Game1.enemyEngine.enemies[i].isTarget)
                {
                    for (int j = 0; j < Game1.players.Length; j++)
                    {
                        if (Game1.players[j].active && !Game1.players[j].isDead)
                        {
                            Vector2 tempDistance = Vector2.Zero;
                            tempDistance.X =
                                Math.Abs(Game1.enemyEngine.enemies[i].getBoundingRect.Center.X - Game1.players[j].getPosition.X);
                            if (tempDistance.X > distance.X) distance.X = tempDistance.X;
                            tempDistance.Y =
                            Math.Abs(Game1.enemyEngine.enemies[i].getBoundingRect.Center.Y - Game1.players[j].getPosition.Y);
                            if (tempDistance.Y > distance.Y) distance.Y = tempDistance.Y;
                        }
                    }
                }
            }
            changeCameraZoomHorde(distance);
        }
        /// <summary>
        /// Loads the HUD box and places both boxes just below the screen, with the current box's
        /// left edge at 10% of the width and the best box's right edge at 90%.
        /// </summary>
        private void loadHUD(ContentManager Content)
        {
            hudBorder = Content.Load<Texture2D>("Menus/hudBox");
            currentBorderPos.X = Game1.graphics.GraphicsDevice.Viewport.Width * .1f;
            currentBorderPos.Y = Game1.graphics.GraphicsDevice.Viewport.Height;
            bestBorderPos.X = Game1.graphics.GraphicsDevice.Viewport.Width * .9f-hudBorder.Width;
            bestBorderPos.Y = Game1.graphics.GraphicsDevice.Viewport.Height;
        }
        /// <summary>
        /// Prepares the HUD for a new match and parks both boxes below the screen again. Only
        /// ascension shows it: the height readout starts at 0, and the best comes from the record
        /// of the current ascension mode, shown in whole metres.
        /// </summary>
        private void setUpHUD()
        {
            currentBorderPos.Y = Game1.graphics.GraphicsDevice.Viewport.Height;
            bestBorderPos.Y = Game1.graphics.GraphicsDevice.Viewport.Height;
            switch (gameType)
            {
                case (GameType.ascension):
                    usingHUD = true;
                    currentString = "HEIGHT: 0 metres";
                    oldCurrentHeight = 0;
                    updateCurrentString();
                    switch (ascensionMode)
                    {
                        case (AscensionMode.challenge):
                            // Stored heights are in hundredths of a metre, so a best of 12345
                            // shows as "BEST: 123m".
                            bestString ="BEST: "+ (Player.bestHeightChallenge / 100) + "m";
                            break;
                        case (AscensionMode.random):
                            bestString = "BEST: " + (Player.bestHeightRandom / 100) + "m";
                            break;
                    }
                    updateBestString();
                    break;
                case (GameType.race):
                    usingHUD = false;
                    break;
                case (GameType.battle):
                    usingHUD = false;
                    break;

                case (GameType.horde):
                    usingHUD = false;
                    break;
            }
        }
        /// <summary>
        /// Rebuilds the height readout only when Player.currentHeightAll passes the highest value
        /// shown. The readout never goes down, and the string is measured only on a new height;
        /// 45678 shows as "HEIGHT: 456m".
        /// </summary>
        private void updateHeightHUD()
        {
            if (oldCurrentHeight < Player.currentHeightAll)
            {
                oldCurrentHeight = Player.currentHeightAll;
                currentString =
                    "HEIGHT: " +(oldCurrentHeight/100)+ "m";
                updateCurrentString();
            }
        }
        /// <summary>
        /// Formats Player.currentTime, in milliseconds, as minutes:seconds; 754000 gives "TIME:
        /// 12:34".
        /// </summary>
        private void updateTimeHUD()
        {
            currentString = 
                "TIME: "+
                (Player.currentTime / 1000) / 60+
                ":"+
                (Player.currentTime / 1000) %60;
            updateCurrentString();

        }
        /// <summary>
        /// Measures currentString at the HUD scale and centres it in the current box. With the box
        /// at X 128 and 200 wide, and text 80 wide, the text starts at 128 + 100 - 40 = 188.
        /// </summary>
        private void updateCurrentString()
        {
            currentStringSize =
                Game1.font.MeasureString(currentString)*hudStringScale;
            currentStringPos.X = currentBorderPos.X+hudBorder.Width*.5f-currentStringSize.X*.5f;
            currentStringPos.Y=currentBorderPos.Y + hudBorder.Height * .5f - currentStringSize.Y * .5f;
        }
        /// <summary>
        /// Same centring for the best box.
        /// </summary>
        private void updateBestString()
        {
            bestStringSize =
                Game1.font.MeasureString(bestString) * hudStringScale;
            bestStringPos.X = bestBorderPos.X + hudBorder.Width * .5f - bestStringSize.X * .5f;
            bestStringPos.Y = bestBorderPos.Y + hudBorder.Height * .5f - bestStringSize.Y * .5f;
        }
        /// <summary>
        /// Re-centres only the Y of both strings after the boxes move; sizes and X are unchanged.
        /// </summary>
        private void updateCurrentBestStringPos()
        {
            currentStringPos.Y = currentBorderPos.Y + hudBorder.Height * .5f - currentStringSize.Y * .5f;
            bestStringPos.Y = bestBorderPos.Y + hudBorder.Height * .5f - bestStringSize.Y * .5f;
        }
        /// <summary>
        /// Slides the HUD in for ascension and reports whether it has arrived; other modes have no
        /// HUD and report true at once. The best box copies the current box's Y every frame, so
        /// both move as one.
        /// </summary>
        private bool transitionInHUD(GameTime gameTime)
        {
            switch (gameType)
            {
                case (GameType.ascension):
                    // The target Y puts the box's bottom edge at 90% of the viewport height: with
                    // a 720-high viewport and a 60-high box, that is Y 588.
                    if (GameSetUp.updateYUp(
                        gameTime,
                        ref currentBorderPos,
                        ref currentVel,
                        (int)(Game1.graphics.GraphicsDevice.Viewport.Height * .9f - hudBorder.Height)))
                    {
                        currentVel = 0;
                        bestBorderPos.Y = currentBorderPos.Y;
                        updateCurrentBestStringPos();
                        return true;
                    }
                    else
                    {
                        bestBorderPos.Y = currentBorderPos.Y;
                        updateCurrentBestStringPos();
                        return false;
                    }
                case (GameType.race):
                    return true;
                case (GameType.battle):
                    return true;

                case (GameType.horde):
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// Reverse of transitionInHUD. It slides the boxes down to the viewport height, just off
        /// the bottom, and reports true once there. Non-ascension modes report true at once, so
        /// their results skip the HUD step.
        /// </summary>
        private bool hudTransitionOut(GameTime gameTime)
        {
            switch (gameType)
            {
                case (GameType.ascension):
                    if (GameSetUp.updateYDown(
                        gameTime,
                        ref currentBorderPos,
                        ref currentVel,
                        Game1.graphics.GraphicsDevice.Viewport.Height,
                        0.1f))
                    {
                        currentVel = 0;
                        bestBorderPos.Y = currentBorderPos.Y;
                        updateCurrentBestStringPos();
                        return true;
                    }
                    else
                    {
                        bestBorderPos.Y = currentBorderPos.Y;
                        updateCurrentBestStringPos();
                        return false;
                    }
                case (GameType.race):
                    return true;
                case (GameType.battle):
                    return true;

                case (GameType.horde):
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// Draws both boxes and their black strings at the HUD scale in screen space, with its own
        /// Begin and End, outside the camera transform.
        /// </summary>
        private void drawHud(SpriteBatch sb)
        {
            if (usingHUD)
            {
                sb.Begin();
                sb.Draw(hudBorder, currentBorderPos, Color.White);
                sb.DrawString(
                    Game1.font,
                    currentString,
                    currentStringPos,
                    Color.Black,
                    0f,
                    Vector2.Zero,
                    hudStringScale,
                    SpriteEffects.None,
                    0f
                    );
                sb.Draw(hudBorder, bestBorderPos, Color.White);
                sb.DrawString(
                     Game1.font,
                     bestString,
                     bestStringPos,
                     Color.Black,
                    0f,
                     Vector2.Zero,
                     hudStringScale,
                     SpriteEffects.None,
                    0f
                     );
                
                sb.End();
            }
        }
        /// <summary>
        /// Loads the replay panel and parks it just above the top of the screen. It builds the
        /// three-option menu anchored at the panel's horizontal centre and 65% of its height;
        /// updateReplayOptions re-anchors it at 67.5% once the panel moves.
        /// </summary>
        private void loadReplayOptions(ContentManager Content)
        {
            quitReplayBorder = Content.Load<Texture2D>("Menus/replayOptionsBorder");
            quitReplayBorderPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - quitReplayBorder.Width * .5f;
            quitReplayBorderPos.Y = -quitReplayBorder.Height;
            quitReplayOptions = new StandardMenuScreen(
                new string[] { "REPLAY", "CHANGE GAME", "QUIT" }, 
                Game1.font, 
                1f, 
                new Vector2(
                    quitReplayBorderPos.X+quitReplayBorder.Width*.5f,
                    quitReplayBorderPos.Y+quitReplayBorder.Height*.65f
                    ),1
                );
            
        }
        /// <summary>
        /// Parks the replay panel above the screen again and resets the choice state and the menu.
        /// resetResult calls this, so each results sequence gets a fresh menu.
        /// </summary>
        private void resetReplayOptions()
        {
            replayOptionsState = 0;
            quitReplayBorderPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - quitReplayBorder.Width * .5f;
            quitReplayBorderPos.Y = -quitReplayBorder.Height;
            quitReplayOptions.reset();
        }
        /// <summary>
        /// Replay panel flow, run as the last results step by every results handler: slide down,
        /// let the players choose, slide back up, then act on the choice.
        /// </summary>
        private void updateReplayOptions(GameTime gameTime)
        {
            switch(replayOptionsState)
            {
                case (0):
                    // Slides to Y 0 using the shared velocity field. The menu strings follow the
                    // panel every frame.
                    if (GameSetUp.updateYDown(gameTime, ref quitReplayBorderPos, ref velocity, 0))
                    {
                        replayOptionsState++;
                    }
                    quitReplayOptions.updateAllStringPositions(new Vector2(
                        quitReplayBorderPos.X+ quitReplayBorder.Width*.5f,
                        quitReplayBorderPos.Y+quitReplayBorder.Height*.675f
                        ));
                    break;
                case (1):
                    // Every active player can move the cursor and confirm. If several confirm in
                    // the same frame, the menu still moves on to the slide-out only once.
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            // The select sound plays whenever the menu's update reports true for
                            // this player's input.
                            if (quitReplayOptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.A)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                                {
                                    GameSoundEffects.select.Play();
                                replayOptionsState = 2;
                                }
                        }
                    }
                    break;
                case (2):
                    
                    // Acts only once the panel is back above the screen: 0 replays the same mode,
                    // 1 returns to game selection, 2 goes back to the title with its music.
                    if (GameSetUp.updateYUp(gameTime, ref quitReplayBorderPos, ref velocity, -quitReplayBorder.Height))
                    {
                        switch(quitReplayOptions.getSelection)
                        {
                            case (0):
                                replayGame();
                                break;
                            case (1):
                                Game1.gameSetUp.returnToGameSelect();
                                break;
                            case (2):
                                GameMusic.playTitleMusic();
                                Game1.titleScreen.enterMainBorder();
                                break;
                        }

                    }
                    quitReplayOptions.updateAllStringPositions(new Vector2(
                         quitReplayBorderPos.X + quitReplayBorder.Width * .5f,
                         quitReplayBorderPos.Y + quitReplayBorder.Height * .675f
                         ));
                    break;
            }
        }
        /// <summary>
        /// Draws the panel and menu in screen space, with their own Begin and End.
        /// </summary>
        private void drawReplayOptions(SpriteBatch sb)
        {
            sb.Begin();

            sb.Draw(quitReplayBorder, quitReplayBorderPos, Color.White);
            quitReplayOptions.draw(sb, Color.Black, Color.White);

            sb.End();
        }
        /// <summary>
        /// Loads the single-player result panel and the star, parks the panel above the screen, and
        /// builds the label and value columns with placeholder values that setUpResult replaces.
        /// </summary>
        private void loadPerformanceResult(ContentManager Content)
        {
            resultBorder = Content.Load<Texture2D>("Menus/resultBorderWithTitle");
            resultBorderPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - resultBorder.Width * .5f;
            resultBorderPos.Y = -resultBorder.Height;
            resultTitleStrings = new StandardMenuScreen(
                new String[] { "SCORE:","BEST:"},
                Game1.font,
                .75f,
                1.3f,
                new Vector2(
                    resultBorderPos.X + resultBorder.Width * .125f,
                    resultBorderPos.Y + resultBorder.Height * .7675f
                    ),
                    0
                );
            resultScoreStrings = new StandardMenuScreen(
                new String[] { "0.0", "0.0" },
                Game1.font,
                .75f,
                1.3f,
                new Vector2(
                    resultBorderPos.X + resultBorder.Width * .875f,
                    resultBorderPos.Y + resultBorder.Height * .7675f
                    ),
                    2
                );
            // Initial star spots at a quarter, a half and three quarters of the panel width.
            // updateStarPositions replaces them with its own fractions on every frame the panel is
            // shown.
            star = Content.Load<Texture2D>("Menus/star");
            starPos[0].X = resultBorderPos.X + resultBorder.Width * .25f - star.Width * .5f;
            starPos[1].X = resultBorderPos.X + resultBorder.Width * .5f - star.Width * .5f;
            starPos[2].X = resultBorderPos.X + resultBorder.Width * .75f - star.Width * .5f;
            for (int i = 0; i < starPos.Length; i++)
            {
                starPos[i].Y = resultBorderPos.Y + resultBorder.Height * .75f;
            }
        }

        /// <summary>
        /// Clears the title tint to transparent black so the results can fade it back in. It resets
        /// the star count, result step, panel position and velocity, and resets the replay panel
        /// too.
        /// </summary>
        private void resetResult()
        {
            color.A = 0;
            color.R = 0;
            color.G = 0;
            color.B = 0;
            starScore = 3;
            resultState = 0;
            resultBorderPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - resultBorder.Width * .5f;
            resultBorderPos.Y = -resultBorder.Height;
            velocity = 0f;
            resetReplayOptions();
        }
        /// <summary>
        /// Builds the results for whichever mode just ended. gamePlayState is incremented rather
        /// than set, so it goes from 0 to 1 after normal play and from 2 to 3 after the challenge
        /// exit walk; both values run the same results handler.
        /// </summary>
        private void setUpResult()
        {
            resetResult();
            gamePlayState++;
            switch(gameType)
            {

                case (GameType.ascension):
                    // Runs before the best string is built, and in multiplayer as well.
                    checkForNewHeightRecord();
                    if (numberPlayers> 1)
                    {
                        setUpMultiplayerAscensionResult();
                    }
                    else
                    {
                        switch (ascensionMode)
                        {
                            case (AscensionMode.challenge):
                                // With one active player, startTowerIntro leaves currentPlayer on
                                // that slot. An exit state of 4 means the player left through the
                                // door, which scores ASCENDED and three stars; falling short
                                // scores the height and no stars.
                                if (playerExitState[currentPlayer] == 4)
                                {
                                    currentScoreForResults = "ASCENDED";
                                    starScore = 3;
                                }
                                else
                                {
                                    // Heights are stored in hundredths of a metre, so 12345 shows
                                    // as "123.45m".
                                    currentScoreForResults =
                                    Player.currentHeightAll / 100 + "." + Player.currentHeightAll % 100 + "m";
                                    starScore = 0;
                                }
                                bestScoreForResults = Player.bestHeightChallenge / 100+"."+ Player.bestHeightChallenge % 100 + "m";
                                break;
                            case (AscensionMode.random):
                                currentScoreForResults =
                                Player.currentHeightAll / 100 + "." + Player.currentHeightAll % 100 + "m";
                                bestScoreForResults = Player.bestHeightRandom / 100 + "." + Player.bestHeightRandom % 100 + "m";
                                // Random-mode stars by whole metres: 1000 or more gives 3, 500
                                // gives 2, 100 gives 1. For example, 54321 is 543 m, so two stars.
                                if (Player.currentHeightAll / 100 >= 1000)
                                {
                                    starScore = 3;
                                }
                                else if (Player.currentHeightAll / 100 >= 500)
                                {
                                    starScore = 2;
                                }
                                else if (Player.currentHeightAll / 100 >= 100)
                                {
                                    starScore = 1;
                                }
                                else
                                {
                                    starScore = 0;
                                }
                                break;
                        }
                        // Replaces row 0 (current score) and row 1 (best score) of the value
                        // column, anchored at the same point as at load.
                        resultScoreStrings.changeString(currentScoreForResults,0,
                        new Vector2(
                            resultBorderPos.X + resultBorder.Width * .875f,
                            resultBorderPos.Y + resultBorder.Height * .7675f
                            )
                        );
                        resultScoreStrings.changeString(bestScoreForResults,1,
                        new Vector2(
                            resultBorderPos.X + resultBorder.Width * .875f,
                            resultBorderPos.Y + resultBorder.Height * .7675f
                            )
                        );
                    }
                    break;
                case (GameType.race):
                    // Race results reuse the battle cards, ranked by getCurrentScore.
                    setUpBattleResult();
                    break;
                case (GameType.battle):
                    setUpBattleResult();
                    break;

                case (GameType.horde):
                    // With several horde players, each gets a kill card. A solo player gets the
                    // kill total shown against the stored best.
                    if (numberPlayers > 1)
                    {
                        setUpMultiplayerHordeResult();
                    }
                    else
                    {
                        // The record check runs before bestHorde is read for display.
                        checkForNewHordeRecord();
                       currentScoreForResults = 
                           Player.currentKills + " KILLS";
                        bestScoreForResults =
                           Player.bestHorde + " KILLS";
                       resultScoreStrings.changeString(currentScoreForResults, 0,
                       new Vector2(
                           resultBorderPos.X + resultBorder.Width * .875f,
                           resultBorderPos.Y + resultBorder.Height * .7675f
                           )
                       );
                       resultScoreStrings.changeString(bestScoreForResults, 1,
                       new Vector2(
                           resultBorderPos.X + resultBorder.Width * .875f,
                           resultBorderPos.Y + resultBorder.Height * .7675f
                           )
                       );
                       // Horde stars: 100 kills or more gives 3, 50 gives 2, 25 gives 1. For
                       // example, 60 kills earns two.
                       if (Player.currentKills >= 100)
                       {
                           starScore = 3;
                       }
                       else if (Player.currentKills >= 50)
                       {
                           starScore = 2;
                       }
                       else if (Player.currentKills >= 25)
                       {
                           starScore = 1;
                       }
                       else
                       {
                           starScore = 0;
                       }
                    }
                    break;
            }
        }
        /// <summary>
        /// When Player.checkNewBestHeight reports a new record, it shows the disc icon, sets
        /// Game1.accessingStorage and starts a separate thread running
        /// Game1.storage.DoSaveHighScores, so play does not wait on storage. A save starts only
        /// while accessingStorage is false.
        /// </summary>
        private void checkForNewHeightRecord()
        {
            if (Player.checkNewBestHeight())
            {
                if (!Game1.accessingStorage)
                {
                    Game1.displayDisc();
                    Game1.accessingStorage = true;
                    System.Threading.Thread SaveThread = new System.Threading.Thread(
                    new System.Threading.ThreadStart(Game1.storage.DoSaveHighScores));
                    SaveThread.Start();
                }
            }
        }
        /// <summary>
        /// Same save flow for a new horde kill record, reported by Player.checkNewBestHorde.
        /// </summary>
        private void checkForNewHordeRecord()
        {
            if (Player.checkNewBestHorde())
            {
                if (!Game1.accessingStorage)
                {
                    Game1.displayDisc();
                    Game1.accessingStorage = true;
                    System.Threading.Thread SaveThread = new System.Threading.Thread(
                    new System.Threading.ThreadStart(Game1.storage.DoSaveHighScores));
                    SaveThread.Start();
                }
            }
        }

        /// <summary>
        /// Single-player results: hide the HUD, drop the panel in, wait for A, Start or B from any
        /// active player, lift the panel out, then run the replay panel. The title behind it fades
        /// in over 51 frames.
        /// </summary>
        private void updatePerformanceResult(GameTime gameTime)
        {
            // Stops at 255, because 51 steps of 5 from 0 land exactly there, which keeps the byte
            // channels from wrapping.
            if(color.A<255)
            {
                color.A+=5;
                color.R +=5;
                color.G +=5;
                color.B +=5;
            }
            switch (resultState)
            {
                case(0):
                    if (hudTransitionOut(gameTime))
                    {
                        resultState++;
                    }
                    break;
                case (1):
                    // Panel text and stars are re-anchored to the panel on each frame while it
                    // moves.
                    if(GameSetUp.updateYDown(gameTime,ref resultBorderPos,ref velocity, 0))
                    {
                        resultState++;
                    }
                    resultTitleStrings.
                        updateAllStringPositions(new Vector2(
                            resultBorderPos.X + resultBorder.Width * .125f,
                            resultBorderPos.Y + resultBorder.Height * .7675f
                            ));
                    resultScoreStrings.
                        updateAllStringPositions(new Vector2(
                            resultBorderPos.X + resultBorder.Width * .875f,
                            resultBorderPos.Y + resultBorder.Height * .7675f
                            ));
                    updateStarPositions();
                    break;
                case(2):
                    for(int i=0;i<Game1.players.Length;i++)
                    { 
                        if (Game1.players[i].active)
                        {
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.A)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.Start)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                resultState++;
                            }
                        }
                    }
                    updateStarPositions();
                    break;
                case (3):
                    // The panel leaves upward until it is one panel height above the screen, then
                    // the replay panel takes over.
                    if (GameSetUp.updateYUp(gameTime, ref resultBorderPos, ref velocity, -resultBorder.Height))
                    {
                        resultState++;
                    }
                    resultTitleStrings.
                        updateAllStringPositions(new Vector2(
                            resultBorderPos.X + resultBorder.Width * .125f,
                            resultBorderPos.Y + resultBorder.Height * .7675f
                            ));
                    resultScoreStrings.
                        updateAllStringPositions(new Vector2(
                            resultBorderPos.X + resultBorder.Width * .875f,
                            resultBorderPos.Y + resultBorder.Height * .7675f
                            ));
                    updateStarPositions();
                    break;
                case (4):
                    updateReplayOptions(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Star positions at 31.25%, 49.5% and 68% of the panel width and 55% of its height,
        /// recomputed from the panel's current position.
        /// </summary>
        private void updateStarPositions()
        {
            starPos[0].X = resultBorderPos.X + resultBorder.Width * .3125f - star.Width * .5f;
            starPos[1].X = resultBorderPos.X + resultBorder.Width * .495f - star.Width * .5f;
            starPos[2].X = resultBorderPos.X + resultBorder.Width * .68f - star.Width * .5f;
            for (int i = 0; i < starPos.Length; i++)
            {
                starPos[i].Y = resultBorderPos.Y + resultBorder.Height * .55f;
            }
        }
        /// <summary>
        /// Draws the title first with the fading tint, then this step's content in screen space.
        /// Step 0 still shows the HUD because it is sliding out; steps 1 to 3 draw the same panel.
        /// </summary>
        private void drawPerformanceResult(SpriteBatch sb)
        {
            Game1.titleScreen.drawTitle(sb,color);
            switch (resultState)
            {
                case(0):
                    drawHud(sb);
                    break;
                case (1):
                    sb.Begin();
                    sb.Draw(resultBorder, resultBorderPos, Color.White);
                    resultTitleStrings.draw(sb, Color.Black,Color.Black);
                    resultScoreStrings.draw(sb, Color.Black,Color.Black);
                    drawStars(sb);
                    sb.End();
                    break;
                case (2):
                    sb.Begin();
                    sb.Draw(resultBorder, resultBorderPos, Color.White);
                    resultTitleStrings.draw(sb, Color.Black,Color.Black);
                    resultScoreStrings.draw(sb, Color.Black,Color.Black);
                    drawStars(sb);
                    sb.End();
                    break;
                case (3):
                    sb.Begin();
                    sb.Draw(resultBorder, resultBorderPos, Color.White);
                    resultTitleStrings.draw(sb, Color.Black,Color.Black);
                    resultScoreStrings.draw(sb, Color.Black,Color.Black);
                    drawStars(sb);
                    sb.End();
                    break;
                case (4):
                    drawReplayOptions(sb);
                    break;
            }
        }
        /// <summary>
        /// Draws the first starScore stars, so a score of 0 draws none.
        /// </summary>
        private void drawStars(SpriteBatch sb)
        {
            for(int i=0;i<starScore;i++)
            { 
                sb.Draw(star,starPos[i],Color.White);
            }
        }

        //competitive results
        private void loadCompetitiveResult(ContentManager Content)
        {
            // Loads the card texture and parks every card above the screen at its column.
            competitiveResultBorder= Content.Load<Texture2D>("Menus/resultCompetitiveBorder");
            for(int i=0;i<competitiveResultBorderPos.Length;i++)
            {
                competitiveResultBorderPos[i] = Vector2.Zero;
                competitiveResultBorderPos[i].X=
                    Game1.graphics.GraphicsDevice.Viewport.Width*.2f +
                    Game1.graphics.GraphicsDevice.Viewport.Width * .2f*i
                    - competitiveResultBorder.Width*.5f;
                competitiveResultBorderPos[i].Y = -competitiveResultBorder.Height;
            }
        }
        /// <summary>
        /// Battle and race results. It parks the cards above their columns with zero velocity,
        /// ranks players by getCurrentScore and writes 1st to 4th under each active card. The text
        /// is centred using its unscaled width, matching the unscaled draw.
        /// </summary>
        private void setUpBattleResult()
        {
            for (int i = 0; i < competitiveResultBorderPos.Length; i++)
            {
                competitiveResultBorderPos[i].X =
                    Game1.graphics.GraphicsDevice.Viewport.Width * .2f +
                    Game1.graphics.GraphicsDevice.Viewport.Width * .2f * i
                    - competitiveResultBorder.Width * .5f;
                competitiveResultBorderPos[i].Y = -competitiveResultBorder.Height;
                competitiveVelocity[i] = 0;
            }
            rankPlayersBattle();
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    // Any rank other than 1 to 3 prints 4th.
                    competitiveResultStrings[i] = playerRank[i] == 1 ? "1st" : playerRank[i] == 2 ? "2nd" : playerRank[i] == 3 ? "3rd" : "4th"; 
                    competitiveResultStringPos[i] =
                        Game1.font.MeasureString(competitiveResultStrings[i]);
                    competitiveResultStringPos[i].X = competitiveResultBorderPos[i].X +
                        competitiveResultBorder.Width * .5f - competitiveResultStringPos[i].X * .5f;
                }

            }
            updateCompetitiveStringPosY();
        }
        /// <summary>
        /// Rank is 1 plus the number of other active players with a strictly higher
        /// getCurrentScore, so ties share the better rank: scores 5, 5 and 3 rank 1, 1 and 3.
        /// Inactive slots keep their old rank and are not drawn.
        /// </summary>
        private void rankPlayersBattle()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if(Game1.players[i].active)
                {
                    playerRank[i] = 1;
                    for(int j=0;j<Game1.players.Length;j++)
                    {
                        if(j!=i && Game1.players[j].active)
                        {
                            if(Game1.players[j].getCurrentScore>Game1.players[i].getCurrentScore)
                            {
                                playerRank[i]++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Text Y sits at 89% of the card height below the card's top, so the text follows the
        /// card.
        /// </summary>
        private void updateCompetitiveStringPosY()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    competitiveResultStringPos[i].Y = competitiveResultBorderPos[i].Y +
                        competitiveResultBorder.Height * .89f;
                }

            }
        }
        /// <summary>
        /// Competitive results flow, with the same steps as the single-player one: hide the HUD,
        /// drop every active card, wait for a button, lift the cards, run the replay panel. Each
        /// card slides on its own velocity, and a step moves on only when all of them report
        /// arrival.
        /// </summary>
        private void updateCompetitiveResult(GameTime gameTime)
        {
            if (color.A < 255)
            {
                color.A += 5;
                color.R += 5;
                color.G += 5;
                color.B += 5;
            }
            switch (resultState)
            {
                case (0):
                    if(hudTransitionOut(gameTime))
                    {
                        resultState++;
                    }
                    break;
                case (1):
                    // done stays true only if every active card reached Y 0 this frame.
                    bool done=true;
                    for(int i=0;i<Game1.players.Length;i++)
                    {
                        if(Game1.players[i].active)
                        {
                            if(!GameSetUp.updateYDown(gameTime,ref competitiveResultBorderPos[i],
                                ref competitiveVelocity[i], 0))
                            {
                                done = false;
                            }
                        }
                    }
                    // Text Y follows the cards every frame, including cards still moving.
                    updateCompetitiveStringPosY();
                    if (done) resultState++;
                    break;
                case (2):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.A)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.Start)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                resultState++;
                            }
                        }
                    }
                    break;
                case (3):
                    bool done2 = true;
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (!GameSetUp.updateYUp(gameTime, ref competitiveResultBorderPos[i],
                                ref competitiveVelocity[i], -competitiveResultBorder.Height))
                            {
                                done2 = false;
                            }
                        }
                    }
                    updateCompetitiveStringPosY();
                    if (done2) resultState++;
                    break;
                case (4):
                    updateReplayOptions(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Draws the title and then, for each active player, its card, its idle sprite at 65% of
        /// the card height and its result text. The sprite is tinted white for rank 1 and gray
        /// otherwise.
        /// </summary>
        private void drawCompetitiveResult(SpriteBatch sb)
        {
            Game1.titleScreen.drawTitle(sb, color);
            switch (resultState)
            {
                case (0):
                    drawHud(sb);
                    break;
                case (1):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);
                            Game1.players[i].drawIdle(sb,new Vector2(
                                competitiveResultBorderPos[i].X+competitiveResultBorder.Width*.5f,
                                competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                                playerRank[i]==1?Color.White:Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i], 
                                competitiveResultStringPos[i],
                                Color.Black
                                );
                        }

                    }
                    sb.End();
                    break;
                case (2):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);

                            Game1.players[i].drawIdle(sb,new Vector2(
                                competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                                competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                                playerRank[i] == 1 ? Color.White : Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i],
                                competitiveResultStringPos[i],
                                Color.Black
                                );
                        }

                    }
                    sb.End();
                    break;
                case (3):
                     sb.Begin();
                     for (int i = 0; i < Game1.players.Length; i++)
                     {
                         if (Game1.players[i].active)
                         {
                             sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);
                             Game1.players[i].drawIdle(sb,new Vector2(
                               competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                               competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                               playerRank[i] == 1 ? Color.White : Color.Gray);
                             sb.DrawString(
                                 Game1.font,
                                 competitiveResultStrings[i],
                                 competitiveResultStringPos[i],
                                 Color.Black
                                 );
                         }

                     }
                     sb.End();
                    break;
                case (4):
                    drawReplayOptions(sb);
                    break;
            }
        }

        //competitive horde results
        private void setUpMultiplayerHordeResult()
        {
            // Horde results for several players. Cards are set up as in battle and ranked by
            // hordeKills, with the text "Kills: n" measured at the horde scale so it centres
            // correctly when drawn at that scale.
            for (int i = 0; i < competitiveResultBorderPos.Length; i++)
            {
                competitiveResultBorderPos[i].X =
                    Game1.graphics.GraphicsDevice.Viewport.Width * .2f +
                    Game1.graphics.GraphicsDevice.Viewport.Width * .2f * i
                    - competitiveResultBorder.Width * .5f;
                competitiveResultBorderPos[i].Y = -competitiveResultBorder.Height;
                competitiveVelocity[i] = 0;
            }
            rankPlayersHorde();
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    competitiveResultStrings[i] = "Kills: " + Game1.players[i].hordeKills;
                    competitiveResultStringPos[i] =
                        Game1.font.MeasureString(competitiveResultStrings[i])*competitiveHordeScale;
                    competitiveResultStringPos[i].X = competitiveResultBorderPos[i].X +
                        competitiveResultBorder.Width * .5f - competitiveResultStringPos[i].X * .5f;
                }

            }
            updateCompetitiveHordeStringPosY();
        }
        /// <summary>
        /// Same ranking rule as rankPlayersBattle, applied to hordeKills.
        /// </summary>
        private void rankPlayersHorde()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    playerRank[i] = 1;
                    for (int j = 0; j < Game1.players.Length; j++)
                    {
                        if (j != i && Game1.players[j].active)
                        {
                            if (Game1.players[j].hordeKills > Game1.players[i].hordeKills)
                            {
                                playerRank[i]++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Horde and ascension text sits slightly lower, at 91% of the card height.
        /// </summary>
        private void updateCompetitiveHordeStringPosY()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    competitiveResultStringPos[i].Y = competitiveResultBorderPos[i].Y +
                        competitiveResultBorder.Height * .91f;
                }

            }
        }
        /// <summary>
        /// Same flow as updateCompetitiveResult, with the horde text placement.
        /// </summary>
        private void updateCompetitiveHordeResult(GameTime gameTime)
        {
            if (color.A < 255)
            {
                color.A += 5;
                color.R += 5;
                color.G += 5;
                color.B += 5;
            }
            switch (resultState)
            {
                case (0):
                    if (hudTransitionOut(gameTime))
                    {
                        resultState++;
                    }
                    break;
                case (1):
                    bool done = true;
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (!GameSetUp.updateYDown(gameTime, ref competitiveResultBorderPos[i],
                                ref competitiveVelocity[i], 0))
                            {
                                done = false;
                            }
                        }
                    }
                    updateCompetitiveHordeStringPosY();
                    if (done) resultState++;
                    break;
                case (2):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.A)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.Start)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                resultState++;
                            }
                        }
                    }
                    break;
                case (3):
                    bool done2 = true;
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (!GameSetUp.updateYUp(gameTime, ref competitiveResultBorderPos[i],
                                ref competitiveVelocity[i], -competitiveResultBorder.Height))
                            {
                                done2 = false;
                            }
                        }
                    }
                    updateCompetitiveHordeStringPosY();
                    if (done2) resultState++;
                    break;
                case (4):
                    updateReplayOptions(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Same as drawCompetitiveResult, with the text drawn at the horde scale.
        /// </summary>
        private void drawCompetitiveResultHorde(SpriteBatch sb)
        {
            Game1.titleScreen.drawTitle(sb, color);
            switch (resultState)
            {
                case (0):
                    drawHud(sb);
                    break;
                case (1):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);
                            Game1.players[i].drawIdle(sb, new Vector2(
                                competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                                competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                                playerRank[i] == 1 ? Color.White : Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i],
                                competitiveResultStringPos[i],
                                Color.Black,
                                0f,
                                Vector2.Zero,
                                competitiveHordeScale,
                                SpriteEffects.None,
                                0f
                                );
                        }

                    }
                    sb.End();
                    break;
                case (2):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);

                            Game1.players[i].drawIdle(sb, new Vector2(
                                competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                                competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                                playerRank[i] == 1 ? Color.White : Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i],
                                competitiveResultStringPos[i],
                                Color.Black,
                                0f,
                                Vector2.Zero,
                                competitiveHordeScale,
                                SpriteEffects.None,
                                0f
                                );
                        }

                    }
                    sb.End();
                    break;
                case (3):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);
                            Game1.players[i].drawIdle(sb, new Vector2(
                              competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                              competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                              playerRank[i] == 1 ? Color.White : Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i],
                                competitiveResultStringPos[i],
                                Color.Black,
                                0f,
                                Vector2.Zero,
                                competitiveHordeScale,
                                SpriteEffects.None,
                                0f
                                );
                        }

                    }
                    sb.End();
                    break;
                case (4):
                    drawReplayOptions(sb);
                    break;
            }
        }

        //competitive ascension results:
        private void setUpMultiplayerAscensionResult()
        {
            // Ascension results for several players. Cards are set up as in battle and ranked by
            // each player's currentHeightIndividual, with heights stored in hundredths of a metre
            // and shown as metres at the ascension scale.
            for (int i = 0; i < competitiveResultBorderPos.Length; i++)
            {
                competitiveResultBorderPos[i].X =
                    Game1.graphics.GraphicsDevice.Viewport.Width * .2f +
                    Game1.graphics.GraphicsDevice.Viewport.Width * .2f * i
                    - competitiveResultBorder.Width * .5f;
                competitiveResultBorderPos[i].Y = -competitiveResultBorder.Height;
                competitiveVelocity[i] = 0;
            }
            // Ranks by height first. In challenge mode, a player who left through the door (exit
            // state 4) is then forced to rank 1 and shows ASCENDED, so several players can share
            // the white winner tint.
            rankPlayersAscension();
            switch(ascensionMode)
            {
                case (AscensionMode.challenge):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active && playerExitState[i] == 4)
                        {
                            playerRank[i] = 1;
                            competitiveResultStrings[i] = "ASCENDED";
                            competitiveResultStringPos[i] =
                                Game1.font.MeasureString(competitiveResultStrings[i]) * competitiveAscensionScale;
                            competitiveResultStringPos[i].X = competitiveResultBorderPos[i].X +
                                competitiveResultBorder.Width * .5f - competitiveResultStringPos[i].X * .5f;
                        }
                        else
                        {
                            // 12345 shows as "123.45m", measured at the ascension scale for
                            // centring.
                            competitiveResultStrings[i] = Game1.players[i].currentHeightIndividual / 100 + "." +
                                                    Game1.players[i].currentHeightIndividual % 100 + "m";
                            competitiveResultStringPos[i] =
                                Game1.font.MeasureString(competitiveResultStrings[i]) * competitiveAscensionScale;
                            competitiveResultStringPos[i].X = competitiveResultBorderPos[i].X +
                                competitiveResultBorder.Width * .5f - competitiveResultStringPos[i].X * .5f;
                        }
                    }
                    break;
                case (AscensionMode.random):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            competitiveResultStrings[i] = Game1.players[i].currentHeightIndividual / 100 + "." +
                                                    Game1.players[i].currentHeightIndividual % 100 + "m";
                            competitiveResultStringPos[i] =
                                Game1.font.MeasureString(competitiveResultStrings[i])*competitiveAscensionScale;
                            competitiveResultStringPos[i].X = competitiveResultBorderPos[i].X +
                                competitiveResultBorder.Width * .5f - competitiveResultStringPos[i].X * .5f;
                        }
                    }
                    break;
            }
            updateCompetitiveAscensionStringPosY();
        }
        /// <summary>
        /// Same ranking rule as rankPlayersBattle, applied to currentHeightIndividual.
        /// </summary>
        private void rankPlayersAscension()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    playerRank[i] = 1;
                    for (int j = 0; j < Game1.players.Length; j++)
                    {
                        if (j != i && Game1.players[j].active)
                        {
                            if (Game1.players[j].currentHeightIndividual > Game1.players[i].currentHeightIndividual)
                            {
                                playerRank[i]++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same 91% placement as the horde cards.
        /// </summary>
        private void updateCompetitiveAscensionStringPosY()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    competitiveResultStringPos[i].Y = competitiveResultBorderPos[i].Y +
                        competitiveResultBorder.Height * .91f;
                }

            }
        }
        /// <summary>
        /// Same flow as updateCompetitiveResult, with the ascension text placement.
        /// </summary>
        private void updateCompetitiveAscensionResult(GameTime gameTime)
        {
            if (color.A < 255)
            {
                color.A += 5;
                color.R += 5;
                color.G += 5;
                color.B += 5;
            }
            switch (resultState)
            {
                case (0):
                    if (hudTransitionOut(gameTime))
                    {
                        resultState++;
                    }
                    break;
                case (1):
                    bool done = true;
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (!GameSetUp.updateYDown(gameTime, ref competitiveResultBorderPos[i],
                                ref competitiveVelocity[i], 0))
                            {
                                done = false;
                            }
                        }
                    }
                    updateCompetitiveAscensionStringPosY();
                    if (done) resultState++;
                    break;
                case (2):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.A)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.Start)
                                || Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                resultState++;
                            }
                        }
                    }
                    break;
                case (3):
                    bool done2 = true;
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (!GameSetUp.updateYUp(gameTime, ref competitiveResultBorderPos[i],
                                ref competitiveVelocity[i], -competitiveResultBorder.Height))
                            {
                                done2 = false;
                            }
                        }
                    }
                    updateCompetitiveAscensionStringPosY();
                    if (done2) resultState++;
                    break;
                case (4):
                    updateReplayOptions(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Same as drawCompetitiveResult, with the text drawn at the ascension scale.
        /// </summary>
        private void drawCompetitiveResultAscension(SpriteBatch sb)
        {
            Game1.titleScreen.drawTitle(sb, color);
            switch (resultState)
            {
                case (0):
                    drawHud(sb);
                    break;
                case (1):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);
                            Game1.players[i].drawIdle(sb, new Vector2(
                                competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                                competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                                playerRank[i] == 1 ? Color.White : Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i],
                                competitiveResultStringPos[i],
                                Color.Black,
                                0f,
                                Vector2.Zero,
                                competitiveAscensionScale,
                                SpriteEffects.None,
                                0f
                                );
                        }

                    }
                    sb.End();
                    break;
                case (2):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);

                            Game1.players[i].drawIdle(sb, new Vector2(
                                competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                                competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                                playerRank[i] == 1 ? Color.White : Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i],
                                competitiveResultStringPos[i],
                                Color.Black,
                                0f,
                                Vector2.Zero,
                                competitiveAscensionScale,
                                SpriteEffects.None,
                                0f
                                );
                        }

                    }
                    sb.End();
                    break;
                case (3):
                    sb.Begin();
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            sb.Draw(competitiveResultBorder, competitiveResultBorderPos[i], Color.White);
                            Game1.players[i].drawIdle(sb, new Vector2(
                              competitiveResultBorderPos[i].X + competitiveResultBorder.Width * .5f,
                              competitiveResultBorderPos[i].Y + competitiveResultBorder.Height * .65f),
                              playerRank[i] == 1 ? Color.White : Color.Gray);
                            sb.DrawString(
                                Game1.font,
                                competitiveResultStrings[i],
                                competitiveResultStringPos[i],
                                Color.Black,
                                0f,
                                Vector2.Zero,
                                competitiveAscensionScale,
                                SpriteEffects.None,
                                0f
                                );
                        }

                    }
                    sb.End();
                    break;
                case (4):
                    drawReplayOptions(sb);
                    break;
            }
        }
        /// <summary>
        /// Resolves melee between players in battle mode. A hit is checked for every attacking
        /// active player i and every other active, living player j whose bounding box i's
        /// attackRect overlaps. right is true when i stands left of j, and the facing test passes
        /// when i is left and j is FlipHorizontally, or i is right and j is unflipped. The same
        /// pair is visited again with roles swapped later in the loop.
        /// </summary>
        private void checkPlayerCollisions()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && Game1.players[i].isAttacking)
                {
                    for (int j = 0; j < Game1.players.Length; j++)
                    {
                        if (j != i)
                        {
                            if (Game1.players[j].active && !Game1.players[j].isDead
                                && Game1.players[i].attackRect.Intersects(Game1.players[j].getBoundRect))
                            {
                                bool right = Game1.players[i].getBoundRect.Center.X <
                                    Game1.players[j].getBoundRect.Center.X;
                                // Blocking from the front: a parrying j makes i parried by j,
                                // otherwise j only takes defendedKnockBack from i. A block that
                                // fails the facing test counts as a full hit on j.
                                if (Game1.players[j].isDefending)
                                {
                                    if ((right && Game1.players[j].flip == SpriteEffects.FlipHorizontally) ||
                                    !right && Game1.players[j].flip == SpriteEffects.None)
                                    {
                                        if (Game1.players[j].isParrying)
                                        {
                                            Game1.players[i].parried(j);
                                        }

                                        else
                                        {
                                            Game1.players[j].defendedKnockBack(i);
                                        }

                                    }
                                    else
                                    {
                                        Game1.players[j].damage(i);
                                        Game1.players[i].landedHitRecoil();
                                    }
                                }
                                else if (Game1.players[j].isAttacking)
                                {
                                    // When both players are attacking, the type contest applies
                                    // only if j passes the same facing test used for blocks.
                                    if ((right && Game1.players[j].flip == SpriteEffects.FlipHorizontally) ||
                              !right && Game1.players[j].flip == SpriteEffects.None)
                                    {
                                        // Attack types form a cycle: 0 beats 1, 1 beats 2, 2 beats
                                        // 0. When i's type beats j's, j is damaged at once. When
                                        // j's type beats i's, i is damaged only if j's own
                                        // attackRect also reaches i's bounding box. Equal types
                                        // clash through attackTimer.
                                        switch (Game1.players[i].attackType)
                                        {
                                            case (0):
                                                switch (Game1.players[j].attackType)
                                                {
                                                    case (0):
                                                        // Equal types: the player with the larger
                                                        // attackTimer is parried by the other. For example,
                                                        // i at 200 and j at 150 gives i.parried(j); equal
                                                        // timers parry both players.
                                                        if (Game1.players[j].attackTimer < Game1.players[i].attackTimer)
                                                        {
                                                            Game1.players[i].parried(j);
                                                        }
                                                        else if (Game1.players[i].attackTimer < Game1.players[j].attackTimer)
                                                        {
                                                            Game1.players[j].parried(i);
                                                        }
                                                        else
                                                        {
                                                            Game1.players[j].parried(i);
                                                            Game1.players[i].parried(j);
                                                        }
                                                        break;
                                                    case (1):
                                                        // i's type 0 beats j's type 1, so j takes the hit at
                                                        // once with no check on j's reach.
                                                        Game1.players[j].damage(i);
                                                        Game1.players[i].landedHitRecoil();
                                                        break;
                                                    case (2):
                                                        // i's type 0 loses to j's type 2, but only if j's
                                                        // swing also reaches i; then i is damaged by j and j
                                                        // recoils.
                                                        if (Game1.players[j].attackRect.Intersects(Game1.players[i].getBoundRect))
                                                        {
                                                            Game1.players[i].damage(j);
                                                            Game1.players[j].landedHitRecoil();
                                                        }
                                                        break;
                                                }
                                                break;
                                            case (1):
                                                switch (Game1.players[j].attackType)
                                                {
                                                    case (0):
                                                        if (Game1.players[j].attackRect.Intersects(Game1.players[i].getBoundRect))
                                                        {
                                                            Game1.players[i].damage(j);
                                                            Game1.players[j].landedHitRecoil();
                                                        }
                                                        break;
                                                    case (1):
                                                        if (Game1.players[j].attackTimer < Game1.players[i].attackTimer)
                                                        {
                                                            Game1.players[i].parried(j);
                                                        }
                                                        else if (Game1.players[i].attackTimer < Game1.players[j].attackTimer)
                                                        {
                                                            Game1.players[j].parried(i);
                                                        }
                                                        else
                                                        {
                                                            Game1.players[j].parried(i);
                                                            Game1.players[i].parried(j);
                                                        }
                                                        break;
                                                    case (2):
                                                        Game1.players[j].damage(i);
                                                        Game1.players[i].landedHitRecoil();
                                                        break;
                                                }
                                                break;
                                            case (2):
                                                switch (Game1.players[j].attackType)
                                                {
                                                    case (0):
                                                        Game1.players[j].damage(i);
                                                        Game1.players[i].landedHitRecoil();
                                                        break;
                                                    case (1):
                                                        if (Game1.players[j].attackRect.Intersects(Game1.players[i].getBoundRect))
                                                        {
                                                            Game1.players[i].damage(j);
                                                            Game1.players[j].landedHitRecoil();
                                                        }
                                                        break;
                                                    case (2):
                                                        if (Game1.players[j].attackTimer < Game1.players[i].attackTimer)
                                                        {
                                                            Game1.players[i].parried(j);
                                                        }
                                                        else if (Game1.players[i].attackTimer < Game1.players[j].attackTimer)
                                                        {
                                                            Game1.players[j].parried(i);
                                                        }
                                                        else
                                                        {
                                                            Game1.players[j].parried(i);
                                                            Game1.players[i].parried(j);
                                                        }
                                                        break;
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // j is attacking but turned away, so i's hit lands as if j
                                        // were idle.
                                        Game1.players[j].damage(i);
                                        Game1.players[i].landedHitRecoil();
                                    }
                                }
                                else
                                {

                                    // j neither defends nor attacks: a plain hit.
                                    Game1.players[j].damage(i);
                                    Game1.players[i].landedHitRecoil();
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same decision tree as checkPlayerCollisions, for race mode. Every landed hit calls
        /// hitPlayer with the hitter's centre instead of damage with the hitter's index; parries
        /// and defended knockbacks are unchanged.
        /// </summary>
        private void checkPlayerCollisionsRace()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && Game1.players[i].isAttacking)
                {
                    for (int j = 0; j < Game1.players.Length; j++)
                    {
                        if (j != i)
                        {
                            if (Game1.players[j].active && !Game1.players[j].isDead
                                && Game1.players[i].attackRect.Intersects(Game1.players[j].getBoundRect))
                            {
                                bool right = Game1.players[i].getBoundRect.Center.X <
                                    Game1.players[j].getBoundRect.Center.X;
                                if (Game1.players[j].isDefending)
                                {
                                    if ((right && Game1.players[j].flip == SpriteEffects.FlipHorizontally) ||
                                    !right && Game1.players[j].flip == SpriteEffects.None)
                                    {
                                        if (Game1.players[j].isParrying)
                                        {
                                            Game1.players[i].parried(j);
                                        }

                                        else
                                        {
                                            Game1.players[j].defendedKnockBack(i);
                                        }

                                    }
                                    else
                                    {
                                        // A hit from behind while defending: hitPlayer receives
                                        // i's centre rather than i's index.
                                        Game1.players[j].hitPlayer(Game1.players[i].centre);
                                        Game1.players[i].landedHitRecoil();
                                    }
                                }
                                else if (Game1.players[j].isAttacking)
                                {
                                    if ((right && Game1.players[j].flip == SpriteEffects.FlipHorizontally) ||
                              !right && Game1.players[j].flip == SpriteEffects.None)
                                    {
                                        // Same 0 > 1 > 2 > 0 cycle as in battle mode; counter-hits
                                        // still need j's attackRect to overlap i.
                                        switch (Game1.players[i].attackType)
                                        {
                                            case (0):
                                                switch (Game1.players[j].attackType)
                                                {
                                                    case (0):
                                                        if (Game1.players[j].attackTimer < Game1.players[i].attackTimer)
                                                        {
                                                            Game1.players[i].parried(j);
                                                        }
                                                        else if (Game1.players[i].attackTimer < Game1.players[j].attackTimer)
                                                        {
                                                            Game1.players[j].parried(i);
                                                        }
                                                        else
                                                        {
                                                            Game1.players[j].parried(i);
                                                            Game1.players[i].parried(j);
                                                        }
                                                        break;
                                                    case (1):
                                                        Game1.players[j].hitPlayer(Game1.players[i].centre);
                                                        Game1.players[i].landedHitRecoil();
                                                        break;
                                                    case (2):
                                                        if (Game1.players[j].attackRect.Intersects(Game1.players[i].getBoundRect))
                                                        {
                                                            Game1.players[i].hitPlayer(Game1.players[j].centre);
                                                            Game1.players[j].landedHitRecoil();
                                                        }
                                                        break;
                                                }
                                                break;
                                            case (1):
                                                switch (Game1.players[j].attackType)
                                                {
                                                    case (0):
                                                        if (Game1.players[j].attackRect.Intersects(Game1.players[i].getBoundRect))
                                                        {
                                                            Game1.players[i].hitPlayer(Game1.players[j].centre);
                                                            Game1.players[j].landedHitRecoil();
                                                        }
                                                        break;
                                                    case (1):
                                                        if (Game1.players[j].attackTimer < Game1.players[i].attackTimer)
                                                        {
                                                            Game1.players[i].parried(j);
                                                        }
                                                        else if (Game1.players[i].attackTimer < Game1.players[j].attackTimer)
                                                        {
                                                            Game1.players[j].parried(i);
                                                        }
                                                        else
                                                        {
                                                            Game1.players[j].parried(i);
                                                            Game1.players[i].parried(j);
                                                        }
                                                        break;
                                                    case (2):
                                                        Game1.players[j].hitPlayer(Game1.players[i].centre);
                                                        Game1.players[i].landedHitRecoil();
                                                        break;
                                                }
                                                break;
                                            case (2):
                                                switch (Game1.players[j].attackType)
                                                {
                                                    case (0):
                                                        Game1.players[j].hitPlayer(Game1.players[i].centre);
                                                        Game1.players[i].landedHitRecoil();
                                                        break;
                                                    case (1):
                                                        if (Game1.players[j].attackRect.Intersects(Game1.players[i].getBoundRect))
                                                        {
                                                            Game1.players[i].hitPlayer(Game1.players[j].centre);
                                                            Game1.players[j].landedHitRecoil();
                                                        }
                                                        break;
                                                    case (2):
                                                        if (Game1.players[j].attackTimer < Game1.players[i].attackTimer)
                                                        {
                                                            Game1.players[i].parried(j);
                                                        }
                                                        else if (Game1.players[i].attackTimer < Game1.players[j].attackTimer)
                                                        {
                                                            Game1.players[j].parried(i);
                                                        }
                                                        else
                                                        {
                                                            Game1.players[j].parried(i);
                                                            Game1.players[i].parried(j);
                                                        }
                                                        break;
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        Game1.players[j].hitPlayer(Game1.players[i].centre);
                                        Game1.players[i].landedHitRecoil();

                                    }

                                }
                                else
                                {
                                    Game1.players[j].hitPlayer(Game1.players[i].centre);
                                    Game1.players[i].landedHitRecoil();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts update and draw into the tower intro (state 0) at its first step and picks the
        /// lowest active slot as the first player to present. color starts as opaque white: this is
        /// the title overlay that step 0 fades out.
        /// </summary>
        private void startTowerIntro()
        {
            state = 0;
            introState = 0;
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    currentPlayer = i;
                    break;
                }
            }
            color = Color.White;
        }
        /// <summary>
        /// Returns the next active slot after the given one, or -1 when there is none.
        /// </summary>
        private int nextActivePlayer(int from)
        {
            // Scans upward only, so slots at or below from are never returned. The tower intro
            // relies on this to present each active player once, in slot order.
            for (int i = from + 1; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active) return i;
            }
            return -1;
        }
        /// <summary>
        /// Jumps the tower intro to the HUD step. It resets the door, moves each active player
        /// horizontally to its spawn X at its current height, and clears the tint, so no half-faded
        /// player is left. Step 5 then slides the HUD in and the final wait follows.
        /// </summary>
        private void skipTowerIntro()
        {
            Game1.blockEngine.prisonDoor.reset();
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if(Game1.players[i].active)
                Game1.players[i].getPosition =
                    new Vector2(
                        playerSpawnVect[i].X,
                        Game1.players[i].getPosition.Y
                        );
            }
            if (color.A >0)
            {
                color.A = 0;
                color.R = 0;
                color.G = 0;
                color.B = 0;
            }
            introState = 5;
        }
        /// <summary>
        /// Tower intro, one step per introState. Step 0 fades the title and step 1 opens the door;
        /// then, for each active player in slot order, step 2 fades the player in and step 3 walks
        /// it to its spawn X. Step 4 closes the door, step 5 slides the HUD in and announces READY,
        /// and step 6 waits before play starts.
        /// </summary>
        private void updateTowerIntro(GameTime gameTime)
        {
            // Pause can open during the intro; update then stops calling this method until the
            // menu closes.
            pauseMenu.checkOpenPauseMenu();
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    // X skips only before step 5, so the HUD slide, READY and the final wait
                    // always play. Several players pressing X in one frame just repeat the same
                    // skip.
                    if (Game1.controllingPlayers.buttonPressed(i, Buttons.X) && introState < 5)
                    {
                        skipTowerIntro();
                    }
                }
            }
            switch(introState)
            {
                case(0):
                    // Step 0: first the 1000 ms set by the start method must elapse; then every 16
                    // ms the overlay loses 5 from each channel. 255 / 5 = 51 steps, about 0.8 s,
                    // reaching exactly 0.
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        timer += 16;
                        color.A -= 5;
                        color.R -= 5;
                        color.G -= 5;
                        color.B -= 5;
                        if (color.A == 0)
                        {
                            introState++;

                        }
                    }
                    break;
                case(1):
                    // Step 1: the door opens (prisonDoor.update with 0) while the first player
                    // stands idle under AI with no movement.
                    Game1.players[currentPlayer].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                    if (Game1.blockEngine.prisonDoor.update(gameTime, 0))
                    {
                        timer = 1000;
                        introState++;
                    }
                    break;
                case (2):
                    // Players up to currentPlayer are updated by index. Inactive slots below it
                    // are skipped.
                    for (int i = 0; i <= currentPlayer; i++)
                    {
                        // The presented player is driven by directControlUpdate with 1 and a zero
                        // vector, while players presented earlier idle under AI.
                        if (i == currentPlayer) Game1.players[i].directControlUpdate(gameTime, 1, Vector2.Zero);
                        else if (Game1.players[i].active) Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                    }

                    // The presented player fades in from transparent. 51 frames of +5 bring color
                    // back to White, and only exact equality ends the step.
                    color.A += 5;
                    color.R += 5;
                    color.G += 5;
                    color.B += 5;
                    if(color== Color.White)
                    {
                        introState++;
                    }
                    break;
                case(3):
                    for (int i = 0; i <= currentPlayer; i++)
                    {
                        if (i == currentPlayer)
                        {
                            // Step 3: walk the presented player toward its spawn X at half speed,
                            // leftward if it is right of the target and rightward otherwise.
                            Game1.players[i].aiUpdate(gameTime,
                                new Vector2(
                                    Game1.players[i].getPosition.X >
                                            playerSpawnVect[i].X ? -0.5f : 0.5f,
                                    0),
                                    false, false, false);
                            // Being within 5 units of the target counts as arrival. The next
                            // active slot then restarts step 2 with a transparent tint; when no
                            // slot is left, the door closes.
                            if (Math.Abs(Game1.players[i].getPosition.X - playerSpawnVect[i].X) <= 5)
                            {
                                if (nextActivePlayer(currentPlayer) >= 0)
                                {
                                    currentPlayer = nextActivePlayer(currentPlayer);
                                    color.A = 0;
                                    color.R = 0;
                                    color.G = 0;
                                    color.B = 0;
                                    introState = 2;
                                }
                                else
                                {
                                    // The last player gets one idle update so it stops walking
                                    // before the door step.
                                    Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                                    introState++;
                                }
                            }
                        }
                        else if (Game1.players[i].active) Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                    }
                    break;
                case (4):
                    // Step 4: everyone idles while the door closes (prisonDoor.update with 1), and
                    // timer is reloaded to 1000 ms for the final wait.
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                        }
                    }
                    if (Game1.blockEngine.prisonDoor.update(gameTime,1))
                    {
                        timer = 1000;
                        introState++;
                    }
                    break;
                case(5):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                        }
                    }
                    // Step 5: the HUD slides up, and READY is announced once it is in place.
                    if(transitionInHUD(gameTime))
                    {
                        introState++;
                        setUpAnnouncement("READY");
                    }
                    break;
                case(6):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                            Game1.players[i].updateIcons(gameTime);
                        }
                    }
                    // Step 6: play starts only when the 1000 ms has run out and READY has left the
                    // screen. The camera is centred on the door first.
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if(timer<=0 && !announcementActive)
                    {
                        Game1.camera.update(new Vector2(Game1.blockEngine.prisonDoor.rect.Center.X, Game1.blockEngine.prisonDoor.rect.Center.Y));
                        state = 1;
                    }
                    break;
            }
        }
        /// <summary>
        /// World pass under the camera transform, then screen-space overlays: the fading title in
        /// step 0 and the HUD from step 5 on.
        /// </summary>
        private void drawTowerIntro(SpriteBatch sb)
        {
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );
            switch (introState)
            {
                case(0):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case(1):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case(2):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    // Step 2 draws the presented player with the fade tint before the players
                    // already placed, all between the rear and front foreground layers.
                    Game1.players[currentPlayer].draw(sb,color);
                    for(int i=0;i<currentPlayer;i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].draw(sb);
                        }
                    }
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case(3):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    for (int i = 0; i <= currentPlayer; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].draw(sb);
                        }
                    }
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case(4):
                     Game1.blockEngine.drawBackground(sb);
                     Game1.blockEngine.drawForegroundRear(sb);
                     for (int i = 0; i < Game1.players.Length; i++)
                     {
                         if (Game1.players[i].active)
                         {
                             Game1.players[i].draw(sb);
                         }
                     }
                     Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case(5):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].draw(sb);
                        }
                    }
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case(6):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].draw(sb);
                        }
                    }
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
            }
            sb.End();
            if (introState == 0) Game1.titleScreen.drawTitle(sb,color);
            else if (introState > 4) drawHud(sb);
        }

        /// <summary>
        /// Arena intro at state 2. It uses the same title fade as the tower, but has no door or
        /// walk-in.
        /// </summary>
        private void startPacManArenaIntro()
        {
            state = 2;
            introState = 0;
            color = Color.White;
        }
        /// <summary>
        /// Arena intro steps: 0 fades the title, 1 waits while the players idle, 2 slides in the
        /// HUD (immediate outside ascension) and announces READY, and 3 waits 1000 ms and starts
        /// play.
        /// </summary>
        private void updatePacManArenaIntro(GameTime gameTime)
        {
            pauseMenu.checkOpenPauseMenu();
            switch (introState)
            {
                case (0):
                    // Step 0 holds the camera on the centre of the arena bounds while the title
                    // fades, with the same 1000 ms delay and 16 ms cadence as the tower intro.
                    Game1.camera.update(new Vector2(
                        Game1.camera.setBounds.Center.X,
                         Game1.camera.setBounds.Center.Y
                        ));
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        timer += 16;
                        color.A -= 5;
                        color.R -= 5;
                        color.G -= 5;
                        color.B -= 5;
                        if (color.A == 0)
                        {
                            introState++;

                        }
                    }
                    break;
                case (1):
                    // Step 1: players idle and their icons animate. color climbs back to White
                    // over 51 frames, which here only sets the length of the step, since the draw
                    // for this step does not use color.
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                            Game1.players[i].updateIcons(gameTime);
                        }
                    }
                    color.A += 5;
                    color.R += 5;
                    color.G += 5;
                    color.B += 5;
                    if (color == Color.White)
                    {
                        timer = 1000;
                        introState++;
                    }
                    break;
                case (2):
                    // Step 2 waits for transitionInHUD, which returns true at once for battle and
                    // horde, so READY follows immediately.
                    if(transitionInHUD(gameTime))
                    {
                        introState++;
                        setUpAnnouncement("READY");
                    }
                    break;
                case (3):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].aiUpdate(gameTime, Vector2.Zero, false, false, false);
                            Game1.players[i].updateIcons(gameTime);
                        }
                    }
                    // Step 3: play starts after the 1000 ms set at the end of step 1, without
                    // waiting for the announcement, which keeps sliding during play.
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        Game1.camera.update(new Vector2(
                        Game1.camera.setBounds.Center.X,
                         Game1.camera.setBounds.Center.Y
                        ));
                        state = 1;
                    }
                    break;

            }
        }
        /// <summary>
        /// Sky-island arenas, custom ones included, draw the Background first, outside the camera
        /// transform. Step 0 shows the world alone under the fading title; later steps add the
        /// players, and from step 2 the HUD.
        /// </summary>
        private void drawPacManArenaIntro(SpriteBatch sb)
        {
            if (arenaType == ArenaType.skyIsland || (arenaType == ArenaType.custom&&customArenaType==CustomArenaType.skyIsland))
            {
                Background.draw(sb);
            }
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );
            switch (introState)
            {
                case (0):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case (1):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].draw(sb);
                        }
                    }
                    Game1.blockEngine.drawForegroundFront(sb);
                    break;
                case (2):
                    Game1.blockEngine.drawBackground(sb);
                    Game1.blockEngine.drawForegroundRear(sb);
                     for (int i = 0; i < Game1.players.Length; i++)
                     {
                         if (Game1.players[i].active)
                         {
                             Game1.players[i].draw(sb);
                         }
                     }
                     Game1.blockEngine.drawForegroundFront(sb);
                     break;
                case (3):
                     Game1.blockEngine.drawBackground(sb);
                     Game1.blockEngine.drawForegroundRear(sb);
                     for (int i = 0; i < Game1.players.Length; i++)
                     {
                         if (Game1.players[i].active)
                         {
                             Game1.players[i].draw(sb);
                         }
                     }
                     Game1.blockEngine.drawForegroundFront(sb);
                    break;
            }
            sb.End();
            if (introState == 0) Game1.titleScreen.drawTitle(sb, color);
            else if (introState >= 2) drawHud(sb);
        }

        /// <summary>
        /// Random ascension. While running, the tower camera, blocks, enemies and every active
        /// player update each frame, and the height readout follows; the end is detected by
        /// checkEndGame. Once results are set up, several players get cards and a single player
        /// gets the panel.
        /// </summary>
        private void updateAscensionRandomMode(GameTime gameTime)
        {
            switch (gamePlayState)
            { 
                case (0):
                    pauseMenu.checkOpenPauseMenu();
                    cameraTrackMultiPlayerTower();
                    Game1.blockEngine.update();
                    Game1.enemyEngine.update(gameTime);
                    for(int i=0;i<Game1.players.Length;i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].update(gameTime);
                        }
                    }
                    updateHeightHUD();
                    break;
                case (1):
                    if (numberPlayers > 1)
                    {
                        updateCompetitiveAscensionResult(gameTime);
                    }
                    else
                    {
                        updatePerformanceResult(gameTime);
                    }
                    break;
            }
        }
        /// <summary>
        /// Puts every slot back at exit state 0; called from resetGameParameters.
        /// </summary>
        private void resetAscensionChallengeMode()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                playerExitState[i] = 0;
            }
        }
        /// <summary>
        /// Challenge exit walk, run after towerExitReached. Each active player moves through its
        /// own exit states: it plays normally until touching the door, walks under AI at half speed
        /// to within 5 units of the door centre, fades out over 51 frames, then waits. When every
        /// living active player is waiting, all of them move to 4 together; dead players are not
        /// waited for.
        /// </summary>
        private void updatePlayerExit(GameTime gameTime)
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    switch (playerExitState[i])
                    {
                        case (0):
                            Game1.players[i].update(gameTime);
                            // Only touching the door rectangle starts the walk.
                            if (Game1.players[i].getBoundRect.Intersects(Game1.blockEngine.prisonDoor.rect))
                            {
                                playerExitState[i] = 1;
                            }
                            break;
                        case (1):
                            Game1.players[i].aiUpdate(gameTime,
                                new Vector2(
                                    Game1.players[i].getBoundRect.Center.X >
                                        Game1.blockEngine.prisonDoor.centre.X ? -0.5f :0.5f,
                                    0),
                                    false, false, false);
                            if (Math.Abs(Game1.players[i].getBoundRect.Center.X - Game1.blockEngine.prisonDoor.centre.X) <= 5)
                            {
                                // The fade starts from opaque white.
                                playerColor[i].A = 255;
                                playerColor[i].R = playerColor[i].A;
                                playerColor[i].G = playerColor[i].A;
                                playerColor[i].B = playerColor[i].A;
                                playerExitState[i]=2;
                            }
                                break;
                        case (2):
                             Game1.players[i].directControlUpdate(gameTime, 1, Vector2.Zero);
                             
                             // 255 minus 5 per frame reaches exactly 0 after 51 frames.
                             playerColor[i].A -= 5;
                             playerColor[i].R = playerColor[i].A;
                             playerColor[i].G = playerColor[i].A;
                             playerColor[i].B = playerColor[i].A;
                             if (playerColor[i].A==0)
                             {
                                 playerExitState[i] = 3;
                             }
                            break;
                        case (3):
                            bool done=true;
                             for (int j = 0; j < Game1.players.Length; j++)
                             {
                                 if (Game1.players[j].active 
                                     && !Game1.players[j].isDead)
                                 {
                                     if(playerExitState[j]!=3)
                                     {
                                         done = false;
                                     }
                             }
                             }
                             // Every living active player is waiting, so all are released into the
                             // door step together.
                             if(done)
                             {
                                 for (int j = 0; j < Game1.players.Length; j++)
                                 {
                                     if (Game1.players[j].active 
                                         && !Game1.players[j].isDead)
                                     {
                                         {
                                             playerExitState[j] = 4;
                                         }
                                 }
                             }
                             }
                            break;
                        case (4):
                             // Door step: the first player found at state 4 advances the door
                             // closing, and the return ends the loop, so the door updates only
                             // once per frame however many players are at 4. When it finishes, the
                             // match ends and results start, moving gamePlayState from 2 to 3.
                             if (Game1.blockEngine.prisonDoor.update(gameTime, 1))
                             {
                                 endGame();
                                 setUpResult();
                             }
                            return;
                    }
                }
            }
        }
        /// <summary>
        /// Draws each active player for its exit state: plain while playing or walking, tinted
        /// while fading, and not at all once it has faded (states 3 and 4).
        /// </summary>
        private void drawPlayerExit(SpriteBatch sb)
        {
            for (int i=0;i<Game1.players.Length;i++)
            {
                if (Game1.players[i].active)
                {
                    switch(playerExitState[i])
                    {
                        case(0):
                            Game1.players[i].draw(sb);
                            break;
                        case(1):
                            Game1.players[i].draw(sb);
                            break;
                        case(2):
                            Game1.players[i].draw(sb,playerColor[i]);
                            break;
                        case(3):
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Challenge ascension. Step 0 is normal play, and step 1 is its results when everyone
        /// dies. towerExitReached switches to step 2, the exit walk, which ends with results in
        /// step 3.
        /// </summary>
        private void updateAscensionChallengeMode(GameTime gameTime)
        {
            switch (gamePlayState)
            {
                case (0):
                    pauseMenu.checkOpenPauseMenu();
                    cameraTrackMultiPlayerTower();
                    Game1.blockEngine.update();
                    Game1.enemyEngine.update(gameTime);
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].update(gameTime);
                        }
                    }
                    updateHeightHUD();
                    break;
                case (1):
                    if (numberPlayers > 1)
                    {
                        updateCompetitiveAscensionResult(gameTime);
                    }
                    else
                    {
                        updatePerformanceResult(gameTime);
                    }
                    break;
                case (2):
                    pauseMenu.checkOpenPauseMenu();
                    // During the exit walk the camera keeps climbing only while the door centre is
                    // above the centre of the camera area, so the view settles with the door
                    // around mid-screen.
                    if (Game1.blockEngine.prisonDoor.centre.Y<Game1.camera.cameraArea.Center.Y)
                    {
                        cameraTrackMultiPlayerTower();
                    }
                    Game1.blockEngine.update();
                    Game1.enemyEngine.update(gameTime);
                    updatePlayerExit(gameTime);
                    updateHeightHUD();
                    break;
                case (3):
                    if (numberPlayers > 1)
                    {
                        updateCompetitiveAscensionResult(gameTime);
                    }
                    else
                    {
                        updatePerformanceResult(gameTime);
                    }
                    break;
            }
        }
        /// <summary>
        /// Public switch into gamePlayState 2, which in challenge ascension is the exit walk.
        /// </summary>
        public void towerExitReached()
        {
            gamePlayState =2;
        }
        /// <summary>
        /// Random ascension draw: the world under the camera (background, rear foreground, enemies,
        /// players, front foreground), then the announcer, then the HUD during play or the results
        /// once they are set up.
        /// </summary>
        private void drawAscensionMode(SpriteBatch sb)
        {
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );
            Game1.blockEngine.drawBackground(sb);
            Game1.blockEngine.drawForegroundRear(sb);
            Game1.enemyEngine.draw(sb);
            
                for (int i = 0; i < Game1.players.Length; i++)
                {
                    if (Game1.players[i].active )
                    {
                        Game1.players[i].draw(sb);
                    }
                }
            Game1.blockEngine.drawForegroundFront(sb);
            sb.End();
            drawAnnouncer(sb);
            switch(gamePlayState)
            {
                case(0):
                    drawHud(sb);
                    break;
                case(1):
                    if(numberPlayers>1)
                    {
                        drawCompetitiveResultAscension(sb);
                    }
                    else
                    {
                        drawPerformanceResult(sb);
                    }
                    break;
                case(2):
                    drawHud(sb);
                        break;
                case(3):
                    if (numberPlayers > 1)
                    {
                        drawCompetitiveResultAscension(sb);
                    }
                    else
                    {
                        drawPerformanceResult(sb);
                    }
                    break;
            }
        }
        /// <summary>
        /// Same layering as drawAscensionMode, but players are drawn through drawPlayerExit so they
        /// fade and vanish during the exit walk. Steps 0 and 2 show the HUD; steps 1 and 3 show the
        /// results.
        /// </summary>
        private void drawAscensionModeChallenge(SpriteBatch sb)
        {
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );
            Game1.blockEngine.drawBackground(sb);
            Game1.blockEngine.drawForegroundRear(sb);
            Game1.enemyEngine.draw(sb);
            drawPlayerExit(sb);
            Game1.blockEngine.drawForegroundFront(sb);
            sb.End();
            drawAnnouncer(sb);
            switch (gamePlayState)
            {
                case (0):
                    drawHud(sb);
                    break;
                case (1):
                    if (numberPlayers > 1)
                    {
                        drawCompetitiveResultAscension(sb);
                    }
                    else
                    {
                        drawPerformanceResult(sb);
                    }
                    break;
                case (2):
                    drawHud(sb);
                    break;
                case (3):
                    if (numberPlayers > 1)
                    {
                        drawCompetitiveResultAscension(sb);
                    }
                    else
                    {
                        drawPerformanceResult(sb);
                    }
                    break;
            }
        }

        /// <summary>
        /// Spawns chests on a timer unless they are locked. A chest is added at chestVect only when
        /// the timer has run out and blockEngine.chestPosition reports a spot. With no spot, the
        /// timer stays expired and the attempt repeats next frame.
        /// </summary>
        private void updateChestBattleMode(GameTime gameTime)
        {
            if (lockChest) return;
            chestTimer -= gameTime.ElapsedGameTime.Milliseconds;
            if (chestTimer <= 0)
            {
                if (Game1.blockEngine.chestPosition())
                {
                    Game1.enemyEngine.addChest(Game1.blockEngine.chestVect);
                    // The timer reloads from Game1.chestFrequency: 1 gives 120000 ms (two
                    // minutes), 2 gives 60000, 3 gives 0 so a chest is tried every frame, and any
                    // other value gives a random delay from 0 to 119999 ms.
                    chestTimer = Game1.chestFrequency==1?120000:Game1.chestFrequency==2?60000:Game1.chestFrequency==3?0:Game1.random.Next(0,120000);
                }
            }
        }
        /// <summary>
        /// Battle. While running, each arena type picks its camera; then enemies and active players
        /// update, players hit each other through checkPlayerCollisions, and chests spawn. The end
        /// is detected by checkEndGame, after which the competitive results run.
        /// </summary>
        private void updateBattleMode(GameTime gameTime)
        {
            switch (gamePlayState)
            {
                case (0):
                    pauseMenu.checkOpenPauseMenu();
                    switch (arenaType)
                    {
                        case (ArenaType.ascension):
                            // Battle in the tower uses the scripted climb with no player tracking.
                            cameraMovementAscensionControlledY();
                            Game1.blockEngine.update();
                            Game1.enemyEngine.update(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            checkPlayerCollisions();
                            updateChestBattleMode(gameTime);
                            break;
                        case (ArenaType.looped):
                            // Looped arenas get no camera call.
                            Game1.enemyEngine.update(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            checkPlayerCollisions();
                            updateChestBattleMode(gameTime);
                            break;
                        case (ArenaType.skyIsland):
                            // Zoom is worked out before the camera is moved.
                            changeZoomBattleSkyIsland();
                            cameraTrackMultiPlayerArena();
                            Game1.enemyEngine.update(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            checkPlayerCollisions();
                            updateChestBattleMode(gameTime);
                            break;
                        case(ArenaType.custom):
                            switch(customArenaType)
                            {
                                // Custom looped arena: no camera call, as for the looped type.
                                case (CustomArenaType.looped):
                                    break;
                                case (CustomArenaType.skyIsland):
                                    changeZoomBattleSkyIsland();
                                    cameraTrackMultiPlayerArena();

                                break;
                            }

                            Game1.enemyEngine.update(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            checkPlayerCollisions();
                            updateChestBattleMode(gameTime);
                            break;
                    }
                    break;
                case (1):
                    updateCompetitiveResult(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Draws the sky background for sky-island arenas first, outside the camera transform. Then
        /// come the world, the announcer, and the competitive results once they are set up; battle
        /// draws no HUD.
        /// </summary>
        private void drawBattleMode(SpriteBatch sb)
        {
            if (arenaType==ArenaType.skyIsland || (arenaType == ArenaType.custom && customArenaType == CustomArenaType.skyIsland))
            {
                Background.draw(sb);
            }
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );

            Game1.blockEngine.drawBackground(sb);
            Game1.blockEngine.drawForegroundRear(sb);
            Game1.enemyEngine.draw(sb);
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    Game1.players[i].draw(sb);
                }
            }
            Game1.blockEngine.drawForegroundFront(sb);
            sb.End();
            drawAnnouncer(sb);

            switch (gamePlayState)
            {
                case (0):
                    break;
                case (1):
                    drawCompetitiveResult(sb);
                    break;
            }
        }

        /// <summary>
        /// Horde works like battle, except that enemies update through the horde updates, players
        /// do not hit each other, and solo results use the single-player panel.
        /// </summary>
        private void updateHordeMode(GameTime gameTime)
        {
            switch (gamePlayState)
            {
                case (0):
                    pauseMenu.checkOpenPauseMenu();
                    switch (arenaType)
                    {
                        case (ArenaType.ascension):
                            // Tower horde keeps X on the players and Y on the scripted climb.
                            cameraTrackMultiPlayerTowerX();
                            Game1.blockEngine.update();
                            Game1.enemyEngine.updateHordeAscension(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            updateChestBattleMode(gameTime);
                            break;
                        case (ArenaType.looped):
                            Game1.enemyEngine.updateHordePacMan(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            updateChestBattleMode(gameTime);
                            break;
                        case (ArenaType.skyIsland):
                            changeZoomHordeSkyIsland();
                            // The plain sky island frames players and target enemies together,
                            // while the custom sky-island case below frames players only.
                            cameraTrackMultiAllArena();
                            Game1.enemyEngine.updateHordePacMan(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            updateChestBattleMode(gameTime);
                            break;
                        case (ArenaType.custom):
                            switch (customArenaType)
                            {
                                case (CustomArenaType.looped):
                                    break;
                                case (CustomArenaType.skyIsland):
                                    changeZoomHordeSkyIsland();
                                    cameraTrackMultiPlayerArena();

                                    break;

                            }
                            Game1.enemyEngine.updateHordePacMan(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            updateChestBattleMode(gameTime);
                            break;
                    }
                    break;
                case (1):
                    if (numberPlayers > 1)
                    {
                        updateCompetitiveHordeResult(gameTime);
                    }
                    else
                    {
                        updatePerformanceResult(gameTime);
                    }
                    break;
            }
        }
        /// <summary>
        /// Same drawing as battle mode, with horde results: cards for several players, the panel
        /// for one.
        /// </summary>
        private void drawHordeMode(SpriteBatch sb)
        {
            if (arenaType == ArenaType.skyIsland || (arenaType == ArenaType.custom && customArenaType == CustomArenaType.skyIsland))
            {
                Background.draw(sb);
            }
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );

            Game1.blockEngine.drawBackground(sb);
            Game1.blockEngine.drawForegroundRear(sb);
            Game1.enemyEngine.draw(sb);
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    Game1.players[i].draw(sb);
                }
            }
            Game1.blockEngine.drawForegroundFront(sb);
            sb.End();
            drawAnnouncer(sb);

            switch (gamePlayState)
            {
                case (0):
                    break;
                case (1):
                    if (numberPlayers > 1)
                    {
                        drawCompetitiveResultHorde(sb);
                    }
                    else
                    {
                        drawPerformanceResult(sb);
                    }
                    break;
            }
        }
        /// <summary>
        /// Race in the tower: play as in ascension, plus player hits through
        /// checkPlayerCollisionsRace. checkEndGame either moves gamePlayState to 2 for a round
        /// reset or ends the match with the competitive results.
        /// </summary>
        private void updateRaceMode(GameTime gameTime)
        {
            switch (gamePlayState)
            {
                case (0):
                    pauseMenu.checkOpenPauseMenu();
                    cameraTrackMultiPlayerTower();
                    Game1.blockEngine.update();
                    Game1.enemyEngine.update(gameTime);
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].update(gameTime);
                        }
                    }
                    checkPlayerCollisionsRace();
                    updateHeightHUD();
                    break;
                case (1):
                    updateCompetitiveResult(gameTime);
                    break;
                case (2):
                    updateRacePointScored(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Tower world plus announcer, with competitive results once they are set up. During the
        /// round reset (step 2), only the world and announcer are drawn.
        /// </summary>
        private void drawRaceMode(SpriteBatch sb)
        {
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );
            Game1.blockEngine.drawBackground(sb);
            Game1.blockEngine.drawForegroundRear(sb);
            Game1.enemyEngine.draw(sb);

            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active )
                {
                    Game1.players[i].draw(sb);
                }
            }
            Game1.blockEngine.drawForegroundFront(sb);
            sb.End();
            drawAnnouncer(sb);
            switch (gamePlayState)
            {
                case (0):
                    break;
                case (1):
                    drawCompetitiveResult(sb);
                    break;
            }
        }
        /// <summary>
        /// Starts the round reset. With a scoring player, that player is spawned out and watched
        /// first; with -1 (everyone died together), it goes straight to rebuilding the respawn
        /// area.
        /// </summary>
        private void setUpRacePointScored(int scoringPlayerIndex)
        {
            gamePlayState = 2;
            if (scoringPlayerIndex >= 0)
            {
                indexOfScoringPlayer = scoringPlayerIndex;
                Game1.players[indexOfScoringPlayer].spawnPlayerOut();
                racePointScoredState = 0;
            }
            else
            {
                racePointScoredState = 1;
            }
        }
        /// <summary>
        /// Round reset in three steps. Step 0 lets the scoring player play out until its
        /// animationState reaches 18. Step 1 scrolls the camera up while
        /// blockEngine.updateToCreateRaceRespawn builds the restart area. Step 2 keeps scrolling
        /// until the camera reaches slot 0's spawn height, then respawns everyone and resumes play.
        /// </summary>
        private void updateRacePointScored(GameTime gameTime)
        {
            switch (racePointScoredState)
            {
                   
                case (0):
                    pauseMenu.checkOpenPauseMenu();
                    cameraTrackMultiPlayerTower();
                    
                    Game1.blockEngine.update();
                    Game1.enemyEngine.update(gameTime);
                    Game1.players[indexOfScoringPlayer].update(gameTime);
                    if (Game1.players[indexOfScoringPlayer].animationState == 18)
                    {
                        racePointScoredState++;
                    }
                    break;
                case (1):
                    pauseMenu.checkOpenPauseMenu();
                    // The goal is always 1000 above the current centre, so the camera keeps
                    // drifting up at whatever pace movingUpdate allows.
                    Game1.camera.movingUpdate(new Vector2(Game1.camera.centre.X, Game1.camera.centre.Y - 1000));
                    Game1.enemyEngine.update(gameTime);
                    if (Game1.blockEngine.updateToCreateRaceRespawn())
                    {
                        racePointScoredState++;
                    }
                    break;
                case (2):
                    pauseMenu.checkOpenPauseMenu();
                    Game1.camera.movingUpdate(new Vector2(Game1.camera.centre.X, Game1.camera.centre.Y - 1000));
                    Game1.blockEngine.update();
                    Game1.enemyEngine.update(gameTime);
                    
                    // Finished once the camera centre is one player height above slot 0's spawn Y.
                    // Every active player then respawns with respawnRace, and play resumes at step
                    // 0.
                    if(Game1.camera.centre.Y <= playerSpawnVect[0].Y - Game1.players[0].getBoundRect.Height)
                    {
                        for(int i=0;i<Game1.players.Length;i++)
                        {
                            if(Game1.players[i].active) Game1.players[i].respawnRace();
                        }
                        gamePlayState = 0;
                    }
                    break;
            }
            
        }
        /// <summary>
        /// Starts a test run of an editor map under horde rules, directly in play: no intro, chests
        /// locked, and the arena type taken from customMap.pacman (true gives looped, otherwise
        /// skyIsland). state is not changed here; updateMapTest and drawMapTest are the update and
        /// draw for this run.
        /// </summary>
        public void startMapTest(ArenaEditorData customMap)
        {
            resetGameParameters();
            gameType = GameType.horde;
            arenaType = customMap.pacman == true ? ArenaType.looped : ArenaType.skyIsland;
            gamePlayState = 0;
            lockChest = true;
            Game1.blockEngine.createArenaTestGame(customMap);
            timer = 1000;
            readyPlayersToSpawnPoints();
        }
        /// <summary>
        /// Test-run update with no end check and no results. Looped maps update only enemies and
        /// players; sky-island maps also animate the background, adjust zoom and track living
        /// players. gamePlayState 1 respawns every active player and returns to 0.
        /// </summary>
        public void updateMapTest(GameTime gameTime)
        {
            switch (gamePlayState)
            {
                case(0):
                    switch(arenaType)
                    {
                        case(ArenaType.looped):
                            Game1.enemyEngine.update(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            break;
                        case(ArenaType.skyIsland):
                            Background.update(gameTime);
                            changeZoomHordeSkyIsland();
                            cameraTrackMultiPlayerArena();
                            Game1.enemyEngine.update(gameTime);
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    Game1.players[i].update(gameTime);
                                    Game1.players[i].updateIcons(gameTime);
                                }
                            }
                            break;
                    }
                    break;
                case(1):
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            Game1.players[i].respawn();
                            Game1.players[i].resetIcons();
                        }
                    }
                    gamePlayState = 0;
                    break;
            }
        }
        /// <summary>
        /// Same world drawing as the arena modes, without the announcer or HUD.
        /// </summary>
        public void drawMapTest(SpriteBatch sb)
        {
            if (arenaType == ArenaType.skyIsland)
            {
                Background.draw(sb);
            }
            sb.Begin(
               SpriteSortMode.Deferred,
               BlendState.AlphaBlend,
               null,
               null,
               null,
               null,
               Game1.camera.getTransform
               );
            
            Game1.blockEngine.drawBackground(sb);
            Game1.blockEngine.drawForegroundRear(sb);
            Game1.enemyEngine.draw(sb);
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active ) Game1.players[i].draw(sb);
            }
            Game1.blockEngine.drawForegroundFront(sb);
            sb.End();
        }

        /// <summary>
        /// Loads the sword and its centre offset. The first setUpAnnouncement negates the starting
        /// (3, 0), so the first sword enters from the right, moving left.
        /// </summary>
        private void loadAnnouncer(ContentManager Content)
        {
            announcerSword = Content.Load<Texture2D>("announcementSword");
            announcerSwordOrigin = new Vector2(announcerSword.Width / 2, announcerSword.Height / 2);
            swordDirection = new Vector2(3f, 0.0f);
        }
        /// <summary>
        /// Hides any announcement at once, leaving the sword's position and direction as they are.
        /// </summary>
        private void deactivateAnnouncer()
        {
            announcementActive = false;
        }
        /// <summary>
        /// Starts an announcement unless one is already showing, in which case the message is
        /// dropped. The direction flips each time: a rightward sword starts just off the left edge,
        /// a leftward one starts at the right edge, flipped. The sword is centred vertically, the
        /// text is measured and centred on it, and the sword sound plays at pitch 0.25.
        /// </summary>
        public void setUpAnnouncement(string message)
        {
            if (!announcementActive)
            {
                announcementActive = true;
                announcerState = 0;
                swordDirection = -swordDirection;
                if (swordDirection.X > 0)
                {
                    swordPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.X - announcerSword.Width;
                    swordFlip = SpriteEffects.None;
                }
                else
                {
                    swordPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Right;
                    swordFlip = SpriteEffects.FlipHorizontally;
                }
                swordPos.Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - announcerSwordOrigin.Y;
                announcementString = message;
                announcementStringSize = Game1.font.MeasureString(announcementString);
                updateAnnouncerString();
                GameSoundEffects.announcementSword.Pitch = .25f;
                GameSoundEffects.announcementSword.Play();
            }
        }
        /// <summary>
        /// Alternative sweep with no stop at the centre. The sword moves continuously and eases its
        /// speed: in a middle band (10% to 60% of the width going right, 40% to 90% going left) the
        /// speed drops by 0.1 per frame toward 0.125, and outside it the speed rises by 0.1 toward
        /// 2.5. The announcement ends once the sword is fully off screen.
        /// </summary>
        private void updateAnnouncer2(GameTime gameTime)
        {
            if (announcementActive)
            {
                swordPos += swordDirection * gameTime.ElapsedGameTime.Milliseconds;
                updateAnnouncerString();
                if (swordDirection.X > 0)
                {
                    if (swordPos.X > Game1.graphics.GraphicsDevice.Viewport.Bounds.Right)
                    {
                        announcementActive = false;
                    }
                    else if (swordPos.X + announcerSwordOrigin.X > Game1.graphics.GraphicsDevice.Viewport.Bounds.Width * .1f &&
                        swordPos.X + announcerSwordOrigin.X < Game1.graphics.GraphicsDevice.Viewport.Bounds.Width * .6f)
                    {
                        if (swordDirection.X > .125f)
                            swordDirection.X -= .1f;
                    }
                    else
                    {
                        if (swordDirection.X < 2.5f)
                            swordDirection.X += .1f;
                    }

                }
                else
                {
                    if (swordPos.X + announcerSword.Width < Game1.graphics.GraphicsDevice.Viewport.Bounds.X)
                    {
                        announcementActive = false;
                    }

                    else if (swordPos.X + announcerSwordOrigin.X > Game1.graphics.GraphicsDevice.Viewport.Bounds.Width * .4f &&
                        swordPos.X + announcerSwordOrigin.X < Game1.graphics.GraphicsDevice.Viewport.Bounds.Width * .9f)
                    {
                        if (swordDirection.X < -.125f)
                            swordDirection.X += .1f;
                    }
                    else
                    {
                        if (swordDirection.X > -2.5f)
                            swordDirection.X -= .1f;
                    }
                }
            }
        }
        /// <summary>
        /// Announcement sequence. The sword slides until its centre crosses the middle of the
        /// screen and snaps to the exact centre, holds for 1000 ms, and replays the sound at pitch
        /// 1. It then slides on in the same direction until it is fully off the far side and
        /// announcementActive clears.
        /// </summary>
        private void updateAnnouncer(GameTime gameTime)
        {
            if (announcementActive)
            {
                switch (announcerState)
                {
                    case (0):
                        // At 3 pixels per millisecond and a 16 ms frame the sword moves 48 pixels,
                        // so it can overshoot the middle; the snap below puts it back.
                        swordPos += swordDirection * gameTime.ElapsedGameTime.Milliseconds;
                        updateAnnouncerString();
                        if (swordDirection.X > 0)
                        {
                            if (swordPos.X + announcerSwordOrigin.X > Game1.graphics.GraphicsDevice.Viewport.Bounds.Width * .5f)
                            {
                                swordPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - announcerSwordOrigin.X;
                                announcerState++;
                                announcerTimer = 1000;
                            }
                        }
                        else
                        {
                            if (swordPos.X + announcerSwordOrigin.X < Game1.graphics.GraphicsDevice.Viewport.Bounds.Width * .5f)
                            {
                                swordPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - announcerSwordOrigin.X;
                                announcerState++;
                                announcerTimer = 1000;
                            }
                        }
                        break;
                    case (1):
                        announcerTimer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (announcerTimer <= 0)
                        {
                            announcerState++;
                            GameSoundEffects.announcementSword.Pitch = 1f;
                            GameSoundEffects.announcementSword.Play();
                        }
                        break;
                    case (2):
                        // The sword exits the same way it came in; the direction does not change.
                        swordPos += swordDirection * gameTime.ElapsedGameTime.Milliseconds;
                        updateAnnouncerString();
                        if (swordDirection.X > 0)
                        {
                            if (swordPos.X > Game1.graphics.GraphicsDevice.Viewport.Bounds.Right)
                            {
                                announcementActive = false;
                            }
                        }
                        else
                        {
                            if (swordPos.X + announcerSword.Width < Game1.graphics.GraphicsDevice.Viewport.Bounds.X)
                            {
                                announcementActive = false;
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Centres the text on the sword's centre; called every time the sword moves.
        /// </summary>
        private void updateAnnouncerString()
        {
            announcementStringPos.X = swordPos.X + announcerSwordOrigin.X - announcementStringSize.X * .5f;
            announcementStringPos.Y = swordPos.Y + announcerSwordOrigin.Y - announcementStringSize.Y * .5f;
        }
        /// <summary>
        /// Draws the sword and its text in screen space with its own Begin and End. The text is
        /// drawn three times: dark one pixel up, light one pixel down, and mid gray on top.
        /// </summary>
        private void drawAnnouncer(SpriteBatch sb)
        {
            if (announcementActive)
            {
                sb.Begin();
                sb.Draw(
                    announcerSword,
                    swordPos,
                    null,
                    Color.White,
                    0f,
                    Vector2.Zero,
                    1f,
                    swordFlip,
                    0f
                    );
                sb.DrawString(
                    Game1.font,
                    announcementString,
                    new Vector2(announcementStringPos.X, announcementStringPos.Y - 1),
                    swordColor1
                    );
                sb.DrawString(
                     Game1.font,
                     announcementString,
                    new Vector2(announcementStringPos.X, announcementStringPos.Y + 1),
                    swordColor3
                     );
                sb.DrawString(
                    Game1.font,
                    announcementString,
                    announcementStringPos,
                    swordColor2
                    );
                sb.End();
            }
        }
    }
}
