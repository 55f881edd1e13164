/*
 * Hosts the game: the constructor asks for a 1280x720 back buffer and adds gamer services,
 * Initialize loads fonts and sound and starts title music, and LoadContent builds the logo and
 * title screens and starts a worker thread that loads everything else. Update first polls
 * controllers, then either services a pending Guide message box or runs the GameState switch,
 * where the two loading states wait for the worker thread's flag to clear. Draw renders the
 * current state into an off-screen render target and then stretches that target onto
 * ScreenSize.screenBounds. Many fields are public statics, so the settings, players, camera,
 * storage and screens are shared across the other classes.
 */
using System;

using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;

namespace Ascension
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Static so other classes can reach the device; PauseMenu, for example, reads
        /// Game1.graphics.GraphicsDevice.Viewport to centre its menus.
        /// </summary>
        public static GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public static SpriteFont font;
        public static SpriteFont gameCatalogFont;

        RenderTarget2D renderTarget;
        
        // options & settings
        public static Random random = new Random();
        public static int musicVolume = 30;
        public static int fxVolume = 50;
        public static byte screenScale = 100;
        /// <summary>
        /// LoadContent sets every entry to true.
        /// </summary>
        public static bool[] chestContents = new bool[8];
       
        // battle
        public static byte battleMatchPoints = 5;
        public static byte battleMaxHP = 0;
        public static byte battleProjectileType = 0;
        public static byte battleProjectileCount = 5;
        public static byte battleProjectileStrength = 5;
        public static byte battleMeleeStrength = 5;

        // horde
        public static byte hordeRegroupPhase = 0;
        public static byte hordeMaxHP = 5;
        public static byte hordeProjectileType = 0;
        public static byte hordeProjectileCount = 5;
        public static byte hordeProjectileStrength = 1;
        public static byte hordeMeleeStrength = 1;
        public static int challengeSeed = 0;

        // race
        public static byte raceMatchPoints = 5;
       
        public static byte raceObstacleSections = 0;
        public static byte raceHazards = 0; // 0=on, 1=off

        // ascension
        public static byte chestFrequency = 3;
        public static byte projectilesPerChest = 5;

        /// <summary>
        /// LoadContent sets the processor-3 flag to true before it starts the worker, and
        /// loadTextures clears it as its last step; the loadingContent and createGameLoadScreen
        /// states wait on that flag.
        /// </summary>
        public static bool backgroundThreadOccupiedProcessor3 = false;
        public static bool backgroundThreadOccupiedProcessor4 = false;
        public static bool backgroundThreadOccupiedProcessor5 = false;
        public static Thread backgroundThreadProcessor3;
        public static Thread backgroundThreadProcessor4;
        public static Thread backgroundThreadProcessor5;
        
        public enum GameState
        {
            logoScreen,
            loadingContent,
            title,
            gameSetUp,
            createGameLoadScreen,
            levelEditor,
            playingMainGame,
            exit
        }
        /// <summary>
        /// Starts on the logo screen; Update and Draw both switch on this value every frame.
        /// </summary>
        public static GameState gameState = GameState.logoScreen;

        LogoScreen logoScreen;
        public static TitleScreen titleScreen;
        public static GameSetUp gameSetUp;
        public static ArenaEditor levelEditor;
        public static Gameplay gamePlay;

        public static MyFirstLibrary.ControllingPlayers controllingPlayers = new MyFirstLibrary.ControllingPlayers();
        public static BlockEngine blockEngine = new BlockEngine();
        public static Camera camera;
        public static Player[] players = new Player[4];

        public static EnemyEngine enemyEngine;

        public static Storage storage = new Storage();

        /// <summary>
        /// While true, the exit state keeps showing the loading animation instead of calling Exit,
        /// and the save disc stays fully faded in.
        /// </summary>
        public static bool accessingStorage = false;
        public static bool guideCheck = false;

        Texture2D disc;
        Vector2 discVect;
        /// <summary>
        /// Set by displayDisc and cleared by updateDisc once the disc is fully visible and storage
        /// access has finished.
        /// </summary>
        private static bool fadeIn = false;
        /// <summary>
        /// Holds the handle from BeginShowMessageBox in setUpPush; waitingForResult polls it until
        /// it completes.
        /// </summary>
        public static IAsyncResult result;
        /// <summary>
        /// While true, Update skips the whole state machine and only services the message box or
        /// marketplace flow.
        /// </summary>
        public static bool waitingResult = false;
        public static bool showMarketPlace = false;
        /// <summary>
        /// Both loading states subtract elapsed milliseconds from this value and need it at or
        /// below zero before they move on.
        /// </summary>
        private float adTime = 0;
        
        /// <summary>
        /// All four channels start at zero and always change together, so the disc is drawn as
        /// premultiplied white at the current alpha.
        /// </summary>
        Color discColor = new Color(0, 0, 0, 0);
        /// <summary>
        /// Alpha ceiling for the disc; at one step per update it takes 125 updates to fade in,
        /// about two seconds at XNA's default 60 updates per second.
        /// </summary>
        byte maxDiscColor = 125;

        public Game1()
        {
            // Assigned to the static field first, because later code reads Game1.graphics rather
            // than a local copy.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            
            Content.RootDirectory = "Content";

            // Guide and Gamer.SignedInGamers, used below, depend on this component being
            // registered.
            GamerServicesComponent gamerServicesComponent = new GamerServicesComponent(this);
            Components.Add(gamerServicesComponent);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            font = Content.Load<SpriteFont>("SpriteFont1");
            gameCatalogFont = Content.Load<SpriteFont>("SpriteFont2");
           
            GameSoundEffects.loadContent(Content);
            GameMusic.loadGameMusic(Content);
            // Title music starts here, before LoadContent runs, so it is already playing over the
            // logo screen.
            GameMusic.playTitleMusic();

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The render target has the viewport's size, so every screen draws at base resolution
            // and Draw scales the result in a single step.
            renderTarget = new RenderTarget2D(GraphicsDevice, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            ScreenSize.setBaseScreenSize(Game1.graphics.GraphicsDevice.Viewport.Width, Game1.graphics.GraphicsDevice.Viewport.Height);

            spriteBatch = new SpriteBatch(GraphicsDevice);
            logoScreen = new LogoScreen(Content.Load<Texture2D>("prototypeLogo3"), new Vector2(GraphicsDevice.Viewport.Bounds.Center.X, GraphicsDevice.Viewport.Bounds.Center.Y));
            loadDisc(Content);

            titleScreen = new TitleScreen(Content, Game1.gameCatalogFont, Game1.font);
            // Centres the loading animation that both loading states and the exit state draw.
            Game1.titleScreen.extras.catalog.setupLoading(new Vector2(GraphicsDevice.Viewport.Bounds.Center.X, GraphicsDevice.Viewport.Bounds.Center.Y));
            
            // The flag is set before Start so Update can never see it cleared before the worker
            // has run; otherwise loadingContent could switch to the title screen before content
            // exists.
            backgroundThreadProcessor3 = new Thread(loadTextures);
            backgroundThreadOccupiedProcessor3 = true;
            backgroundThreadProcessor3.Start();

            for (int i = 0; i < chestContents.Length; i++)
            {
                chestContents[i] = true;
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Controller state is refreshed first, so any state or message-box handler below sees
            // this frame's button presses.
            controllingPlayers.update();

            if (waitingResult)
            {
                if (showMarketPlace)
                {
                    waitToShowMarketPlace();
                }
                else
                {
                    waitingForResult();
                }
            }
            else
            {
                switch (gameState)
                {
                    case GameState.logoScreen:
                        // logoScreen.update returns true once the logo has finished; loading then
                        // begins showing.
                        if (logoScreen.update(gameTime))
                        {
                            gameState = GameState.loadingContent;
                        }
                        break;
                    case GameState.loadingContent:
                        titleScreen.extras.catalog.updateLoading(gameTime);

                        adTime -= (float)gameTime.ElapsedGameTime.Milliseconds;
                        // Leaves the loading screen only after loadTextures has finished building
                        // the screens, players and camera.
                        if (adTime <= 0 && !backgroundThreadOccupiedProcessor3)
                        {
                            gameState = GameState.title;
                        }
                        break;
                    case GameState.title:
                        titleScreen.update(storage, gameTime);
                        break;
                    case GameState.gameSetUp:
                        gameSetUp.update(gameTime);
                        break;
                    case GameState.createGameLoadScreen:
                        titleScreen.extras.catalog.updateLoading(gameTime);

                        adTime -= (float)gameTime.ElapsedGameTime.Milliseconds;
                        // Same gate as loadingContent, but this state leads into gameplay.
                        if (adTime <= 0 && !backgroundThreadOccupiedProcessor3)
                        {
                            gameState = GameState.playingMainGame;
                        }

                        break;
                    case GameState.levelEditor:
                        levelEditor.update(gameTime);
                        break;
                    case GameState.playingMainGame:
                        gamePlay.update(gameTime);
                        break;
                    case GameState.exit:
                        // Exit is deferred while storage is being accessed; until then the loading
                        // animation keeps running.
                        if (!accessingStorage)
                        {
                            Exit();
                        }
                        else
                        {
                            titleScreen.extras.catalog.updateLoading(gameTime);
                        }
                        break;
                }
            }

            // Runs whatever the state, even while a message box is pending, so the disc can still
            // fade.
            updateDisc();
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Everything below draws into the off-screen target, not the back buffer.
            GraphicsDevice.SetRenderTarget(renderTarget);

            // This clear is the default; the logo and loading states clear again to black.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            switch (gameState)
            {
                case GameState.loadingContent:
                    GraphicsDevice.Clear(Color.Black);
                    titleScreen.extras.catalog.drawLoading(spriteBatch);
                    break;

                case GameState.logoScreen:
                    GraphicsDevice.Clear(Color.Black);
                    logoScreen.draw(spriteBatch);
                   break;

                case GameState.title:
                    titleScreen.draw(spriteBatch);   
                    break;

                case GameState.gameSetUp:
                    gameSetUp.draw(spriteBatch); 
                    break;

                case GameState.createGameLoadScreen:
                    // The title screen stays visible underneath, with a fade and the loading
                    // animation drawn on top of it.
                    titleScreen.draw(spriteBatch);
                    titleScreen.drawFade(spriteBatch);
                    titleScreen.extras.catalog.drawLoading(spriteBatch);
                   break;

                case GameState.levelEditor:
                    levelEditor.draw(spriteBatch);
                    break;

                case GameState.playingMainGame:                    
                    gamePlay.draw(spriteBatch);
                    break;

                case GameState.exit:
                    titleScreen.draw(spriteBatch);
                    if (accessingStorage)
                    {
                        titleScreen.extras.catalog.drawExiting(spriteBatch);
                    }
                    break;
            }

            // Drawn after the state's content so the disc stays on top.
            drawDisc(spriteBatch);

            // Switches back to the back buffer and stretches the finished frame onto
            // ScreenSize.screenBounds, with black around it where the bounds do not fill the
            // screen.
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            spriteBatch.Draw(renderTarget, ScreenSize.screenBounds, Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Runs on the worker thread that LoadContent started. Update's loading states rely on
        /// everything here being finished before the flag at the end is cleared.
        /// </summary>
        protected void loadTextures()
        {
            // Pins this worker to hardware thread 3, so content loading runs off the thread that
            // is running Update and Draw.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 3 });

            Background.loadContent(Content);
            // These constructors receive the shared ContentManager and load their own assets
            // inside it.
            gameSetUp = new GameSetUp(Content);
            gamePlay = new Gameplay(Content);
            levelEditor = new ArenaEditor(Content);

            Block.loadContent(Content);
            Player.loadContent(Content);
            Icon.loadContent(Content);
            Enemies.loadContent(Content);

            

            enemyEngine = new EnemyEngine();

            // Builds four players with indices 0 to 3; PauseMenu and other code then index players
            // by controller slot.
            for (int i = 0; i < players.Length; i++)
            {
                players[i] = new Player(i);
            }

            camera = new Camera(graphics.GraphicsDevice.Viewport);
            // Widens the camera area by 256 pixels in each dimension beyond the viewport.
            camera.cameraArea.Width += 256;
            camera.cameraArea.Height += 256;

            camera.setmaxRotation = 0.01f;


            // Must stay last: clearing the flag is what lets Update leave the loading states.
            backgroundThreadOccupiedProcessor3 = false;
        }
        
        /// <summary>
        /// Starts the save-disc fade; updateDisc holds it at full strength while accessingStorage
        /// is true.
        /// </summary>
        public static void displayDisc()
        {
            fadeIn = true;
        }

        void loadDisc(ContentManager Content)
        {
            disc = Content.Load<Texture2D>("saveIcon2");
            // Places the disc's bottom-right corner at 90% of the viewport; a 64-pixel icon at
            // 1280x720 lands at (1088, 584).
            discVect.X = graphics.GraphicsDevice.Viewport.Width * 0.9f - disc.Width;
            discVect.Y = graphics.GraphicsDevice.Viewport.Height * 0.9f - disc.Height;
        }

        void updateDisc()
        {
            if (fadeIn)
            {
                // Each update moves all four channels by one until alpha reaches maxDiscColor.
                if (this.discColor.A < maxDiscColor)
                {
                    discColor.R += 1;
                    discColor.G += 1;
                    discColor.B += 1;
                    discColor.A += 1;
                }
                else
                {
                    // At full alpha the disc stays visible while storage is still being accessed;
                    // only afterwards does the fade-out begin.
                    if (!Game1.accessingStorage)
                    {
                        fadeIn = false;
                    }
                }
            }
            else
            {
                if (this.discColor.A > 0)
                {
                    discColor.R -= 1;
                    discColor.G -= 1;
                    discColor.B -= 1;
                    discColor.A -= 1;
                }
            }
        }

        void drawDisc(SpriteBatch spriteBatch)
        {
            // Skips the extra Begin/End entirely while the disc is invisible.
            if (this.discColor.A > 0)
            {
                spriteBatch.Begin();

                spriteBatch.Draw(disc, discVect, discColor);

                spriteBatch.End();
            }
        }

        /// <summary>
        /// Opens the purchase prompt unless the Guide is already visible or a prompt is already
        /// pending. If BeginShowMessageBox throws, the exception is swallowed and waitingResult
        /// stays false, so play simply continues.
        /// </summary>
        public static void setUpPush()
        {
            if (!Guide.IsVisible && !Game1.waitingResult)
            {
                try
                {
                    string title = "LOCKED";
                    string message = "In order to save your custom arena you must purchase the full game.";
                    string[] buttons = { "BUY NOW", "CANCEL" };

                    // Button 0, "BUY NOW", is the default; waitingForResult treats index 0 as a
                    // request to buy.
                    Game1.result = Guide.BeginShowMessageBox(title, message, buttons, 0, MessageBoxIcon.Alert, null, null);
                    Game1.waitingResult = true;
                }
                catch (Exception ex4)
                {

                }
            }
        }

        /// <summary>
        /// Polled by Update each frame while waitingResult is set. Choosing "BUY NOW" (index 0)
        /// moves on to the marketplace step; any other button or a null result ends the wait.
        /// </summary>
        void waitingForResult()
        {
            if (result.IsCompleted)
            {
                // This local shadows the static field, which is why the handle is read as
                // Game1.result.
                int? result = Guide.EndShowMessageBox(Game1.result);

                if (result != null && result == 0){
                    // waitingResult stays true, so the next Update calls waitToShowMarketPlace
                    // instead.
                    showMarketPlace = true;
                }
                else
                {           
                    waitingResult = false;        
                }
            }
        }

        /// <summary>
        /// Waits until the message box has closed before opening the marketplace. Both flags are
        /// cleared first, so the state machine resumes even if the calls below throw.
        /// </summary>
        void waitToShowMarketPlace()
        {
            if (!Guide.IsVisible)
            {
                waitingResult = false;
                showMarketPlace = false;

                // Looks up the gamer signed in on the first controlling player's index; null means
                // nobody is signed in there.
                SignedInGamer gamer = Gamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]];
                
                if (gamer != null && gamer.Privileges.AllowPurchaseContent)
                {
                    try
                    {
                        Guide.ShowMarketplace(Game1.controllingPlayers.returnControllingPlayer[0]);
                    }
                    catch (Exception m)
                    {
                        
                    }
                }
                else
                {
                    try
                    {
                        string title = "XBOX LIVE PROFILE REQUIRED";
                        string message = "You need to sign in with an appropriate Xbox Live profile in order to purchase.";
                        string[] buttons = {"OK"};
                    
                        // The handle from this notice is not kept, and waitingResult is already
                        // false, so the game does not wait for the notice to be dismissed.
                        Guide.BeginShowMessageBox(title, message, buttons, 0, MessageBoxIcon.Alert, null, null);
                    }
                    catch (Exception ex3)
                    {
                        
                    }
                }
            }
        }
    }
}
