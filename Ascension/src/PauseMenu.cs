/*
 * Runs the in-game pause overlay, with three screens chosen by state: the top menu (0), the
 * controller map (1) and help (2). Each screen slides down from above the viewport with
 * GameSetUp.updateYDown until it rests at y = 0, takes input from active players, and then slides
 * back up with updateYUp before control passes to the next screen. The title is drawn behind the
 * overlay with a grey tint that fades in while the menu is open and fades out on resume. Textures,
 * positions, menus and the slide velocity are static, so every instance shares them.
 * checkOpenPauseMenu sets pause; draw does nothing while it is false, but update has no such
 * check.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using MyFirstLibrary;

namespace Ascension
{
    public class PauseMenu
    {
        /// <summary>
        /// Text scale passed to the StandardMenuScreen built in loadTopMenu.
        /// </summary>
        private static float topMenuScale = 1.0f;
        private static float helpMenuScale = 1.0f;
        
        /// <summary>
        /// True from the moment checkOpenPauseMenu fires until the resume slide and fade-out both
        /// finish, or until the quit slide finishes.
        /// </summary>
        public bool pause = false;
        
        /// <summary>
        /// R, G and B always copy A, so the title behind the menu is tinted as premultiplied white
        /// at the current alpha.
        /// </summary>
        Color color;
        /// <summary>
        /// A single slide velocity shared by every slide in sequence; only checkOpenPauseMenu sets
        /// it back to zero.
        /// </summary>
        static float velocity;

        /// <summary>
        /// 0 = top menu, 1 = controller map, 2 = help; chooses which update and draw routine runs.
        /// </summary>
        int state = 0;


        // top menu
        static Texture2D topMenuBorder;
        static Vector2 topMenuPosition;
        static StandardMenuScreen topMenu;
        /// <summary>
        /// 0 sliding in, 1 taking input, 2 resuming, 3 leaving for controls, 4 leaving for help, 5
        /// quitting.
        /// </summary>
        int topMenuState = 0;

        // control map
        static Texture2D controllerMap;
        static Vector2 controllerMapPos;
        /// <summary>
        /// 0 sliding in, 1 waiting for a button, 2 sliding out.
        /// </summary>
        int controllerMapState = 0;

        // help menu
        static Texture2D helpMenuBorder;
        static Texture2D helpTex;
            static Texture2D helpTex1;
            static Texture2D helpTex2;
            static Texture2D helpTex3;
            static Texture2D helpTex4;
        static Vector2 helpMenuPos;
        static Vector2 helpTexPos;
        static StandardMenuScreen helpMenu;
        /// <summary>
        /// 0 menu slides in, 1 choosing, 2 backing out to the top menu, 3 menu slides out, 4 page
        /// slides in, 5 reading, 6 page slides out.
        /// </summary>
        int helpMenuState = 0;

       
    
        // ************************************
        // ************ CONSTRUCTOR ***********
        // ************************************
        public PauseMenu(ContentManager Content)
        {
            // All three loaders read Game1.graphics and Game1.font, so both must be set before a
            // PauseMenu is built.
            PauseMenu.loadTopMenu(Content);
            PauseMenu.loadControlMap(Content);
            PauseMenu.loadHelpMenu(Content);
        }


        // ************************************
        // ************** FUNCTIONS ***********
        // ************************************
        public void checkOpenPauseMenu()
        {
            // This local shadows the field; the field is set further down through this.pause.
            bool pause = false;
            if (Guide.IsVisible) // back button opens guide and leaves game running with full brightness and considered as "active"
            {
                pause = true;
            }
            else // so that opening the guide doesn't cause the game to become paused when you are able to get back to it pause the game again
            {
                // check for start button press from disabled players
                for (int i = 0; i < Game1.players.Length; i++)
                {
                    // Only active players count. An active player whose controller is disconnected
                    // pauses the game just as a Start press does.
                    if (Game1.players[i].active)
                    {
                        if (!Game1.controllingPlayers.current[i].IsConnected || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                        {
                            pause = true;
                            break;
                        }
                    }
                }
            }

            if (pause) // pause the game
            {
                // Starts from transparent black with zero velocity, so the title fades in from
                // nothing and the menu starts its slide from rest.
                this.pause = true;
                velocity = 0;
                
                color.A = 0;
                color.R = color.A;
                color.G = color.A;
                color.B = color.A;
                
                openTopMenu();
                
            }
        }

        public void update(GameTime gameTime)
        {
            switch (state)
            {
                case 0:
                    updateTopMenu(gameTime);
                    break;
                case 1:
                    updateControllerMap(gameTime);
                    break;
                case 2:
                    updateHelpMenu(gameTime);
                    break;
            }
        }

        public void draw(SpriteBatch sb)
        {
            if (pause)
            {
                // The title is drawn before this method's own Begin, with the fading tint in
                // color.
                Game1.titleScreen.drawTitle(sb, color);

                sb.Begin();

                switch (state)
                {
                    case 0:
                        drawTopMenu(sb);
                        break;
                    case 1:
                        drawControllerMap(sb);
                        break;
                    case 2:
                        drawHelpMenu(sb);
                        break;
                }

                sb.End();
            }
        }

      
        // top menu
        public static void loadTopMenu(ContentManager Content)
        {
            PauseMenu.topMenuBorder = Content.Load<Texture2D>("Menus/pauseBorder");
            PauseMenu.topMenuPosition.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - PauseMenu.topMenuBorder.Bounds.Width * 0.5f;
            // Starts exactly one border height above the top edge, just out of view.
            PauseMenu.topMenuPosition.Y = -PauseMenu.topMenuBorder.Height;

            string[] options = { "RESUME", "CONTROLS", "HELP", "QUIT" };
            // The position given here is zero; updateTopMenuStrings moves the strings along with
            // the border on every frame it slides.
            PauseMenu.topMenu = new MyFirstLibrary.StandardMenuScreen(options, Game1.font, PauseMenu.topMenuScale, Vector2.Zero, 1);
        }

        /// <summary>
        /// Used both when pausing and when returning from the controller map or help; the menu
        /// slides back in from above with its selection reset.
        /// </summary>
        void openTopMenu()
        {
            topMenuState = 0;
            PauseMenu.topMenuPosition.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - PauseMenu.topMenuBorder.Bounds.Width * 0.5f;
            PauseMenu.topMenuPosition.Y = -PauseMenu.topMenuBorder.Height;
            topMenu.reset();
            updateTopMenuStrings();

            state = 0;
        }

        void updateTopMenu(GameTime gameTime)
        {
            // change opacity of tile screen
            if (topMenuState == 2) // unpause
            {
                // Alpha moves in steps of 5, and 255 is a multiple of 5, so alpha lands exactly on
                // 0 or 255 and the byte never wraps; case 2 relies on reaching exactly 0.
                if (color.A > 0)
                {
                    color.A -= 5;
                    color.R = color.A;
                    color.G = color.A;
                    color.B = color.A;
                }
            }
            else
            {
                if (color.A < 255)
                {
                    color.A += 5;
                    color.R = color.A;
                    color.G = color.A;
                    color.B = color.A;
                }
            }

            switch (topMenuState)
            {
                case 0:
                    if (GameSetUp.updateYDown(gameTime, ref topMenuPosition, ref velocity, 0))
                    {
                        topMenuState = 1;
                    }
                    updateTopMenuStrings();
                    break;
                case 1:
                    // Every active player drives the same menu. If two players confirm in the same
                    // frame, the later index's choice is the one that sticks.
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            // When update returns true it plays the move sound, and confirm and
                            // back are not checked for that player this frame.
                            if (topMenu.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else
                            {
                                if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                                {
                                    GameSoundEffects.select.Play();

                                    // Maps the option order to exit states: RESUME → 2, CONTROLS →
                                    // 3, HELP → 4, QUIT → 5.
                                    switch (topMenu.getSelection)
                                    {
                                        case 0:
                                            topMenuState = 2;
                                            break;
                                        case 1:
                                            topMenuState = 3;
                                            break;
                                        case 2:
                                            topMenuState = 4;
                                            break;
                                        case 3:
                                            topMenuState = 5;
                                            break;
                                    }
                                }
                                else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                                {
                                    GameSoundEffects.select.Play();
                                    // B behaves the same as choosing RESUME.
                                    topMenuState = 2;
                                }
                            }
                        }
                    }
                    break;

                case 2:
                    // Pausing ends only when the border is fully off screen and the tint has faded
                    // to zero; whichever takes longer decides.
                    if (GameSetUp.updateYUp(gameTime, ref topMenuPosition, ref velocity, -PauseMenu.topMenuBorder.Height) && color.A == 0)
                    {
                        pause = false;
                    }
                    updateTopMenuStrings();
                    break;
                case 3:
                    if (GameSetUp.updateYUp(gameTime, ref topMenuPosition, ref velocity, -PauseMenu.topMenuBorder.Height))
                    {
                        openControllerMap();
                    }
                    updateTopMenuStrings();
                    break;
                case 4:
                    if (GameSetUp.updateYUp(gameTime, ref topMenuPosition, ref velocity, -PauseMenu.topMenuBorder.Height))
                    {
                        openHelpMenu();
                    }
                    updateTopMenuStrings();
                    break;
                case 5:
                    if (GameSetUp.updateYUp(gameTime, ref topMenuPosition, ref velocity, -PauseMenu.topMenuBorder.Height))
                    {
                        // Quitting leaves the pause menu and returns the title screen to its main
                        // border with title music; gameState is not changed here.
                        pause = false;
                        Game1.titleScreen.enterMainBorder();

                        GameMusic.playTitleMusic();
                    }
                    updateTopMenuStrings();
                    break;
            }
        }

        void updateTopMenuStrings()
        {
            // Centres the strings horizontally on the border and places them 61.25% of the way
            // down it; a 400-pixel border at Y = 0 puts them at y = 245.
            topMenu.updateAllStringPositions(new Vector2(topMenuPosition.X + topMenuBorder.Width / 2, topMenuPosition.Y + topMenuBorder.Height * 0.6125f));
        }

        void drawTopMenu(SpriteBatch sb)
        {
            sb.Draw(topMenuBorder, topMenuPosition, Color.White);
            topMenu.draw(sb, Color.Black, Color.White);
        }

        // control map
        static void loadControlMap(ContentManager Content)
        {
            PauseMenu.controllerMap = Content.Load<Texture2D>("Menus/controlMap");
            PauseMenu.controllerMapPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - PauseMenu.controllerMap.Bounds.Width * 0.5f;
            // Starts one map height above the top edge.
            PauseMenu.controllerMapPos.Y = -PauseMenu.controllerMap.Height;
        }

        void openControllerMap()
        {
            this.controllerMapState = 0;
            PauseMenu.controllerMapPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - PauseMenu.controllerMap.Bounds.Width * 0.5f;
            PauseMenu.controllerMapPos.Y = -PauseMenu.controllerMap.Height;

            this.state = 1;
        }

        void updateControllerMap(GameTime gameTime)
        {
            switch (controllerMapState)
            {
                case 0:
                    if (GameSetUp.updateYDown(gameTime, ref PauseMenu.controllerMapPos, ref velocity, 0))
                    {
                        controllerMapState = 1;
                    }
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            // Any of A, B or Start from any active player closes the map.
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.B) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                            {
                                controllerMapState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    if (GameSetUp.updateYUp(gameTime, ref PauseMenu.controllerMapPos, ref velocity, -PauseMenu.controllerMap.Height))
                    {
                        // Slides the top menu back in, with its selection reset.
                        openTopMenu();
                    }
                    break;
            }
        }

        void drawControllerMap(SpriteBatch sb)
        {
            sb.Draw(controllerMap, controllerMapPos, Color.White);
        }

        // help menu
        public static void loadHelpMenu(ContentManager Content)
        {
            PauseMenu.helpMenuBorder = Content.Load<Texture2D>("Menus/multiplayerGameTypeBorder");
            PauseMenu.helpMenuPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - PauseMenu.helpMenuBorder.Bounds.Width * 0.5f;
            PauseMenu.helpMenuPos.Y = -PauseMenu.helpMenuBorder.Height;

            // The option order matches helpTex1 to helpTex4, which updateHelpMenu picks by
            // selection index.
            string[] options = { "ASCENSION", "RACE", "BATTLE", "HORDE" };
            PauseMenu.helpMenu = new MyFirstLibrary.StandardMenuScreen(options, Game1.font, PauseMenu.helpMenuScale, Vector2.Zero, 1);

            PauseMenu.helpTex1 = Content.Load<Texture2D>("Menus/ascensionHelp");
            PauseMenu.helpTex2 = Content.Load<Texture2D>("Menus/raceHelp");
            PauseMenu.helpTex3 = Content.Load<Texture2D>("Menus/battleHelp");
            PauseMenu.helpTex4 = Content.Load<Texture2D>("Menus/hordeHelp");

            // Until a page is chosen, the help texture is the Ascension page.
            PauseMenu.helpTex = PauseMenu.helpTex1; // default
        }

        void openHelpMenu()
        {
            helpMenuState = 0;
            PauseMenu.helpMenuPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - PauseMenu.helpMenuBorder.Bounds.Width * 0.5f;
            PauseMenu.helpMenuPos.Y = -PauseMenu.helpMenuBorder.Height;
            helpMenu.reset();
            updateHelpMenuStrings();

            state = 2;
        }

        void updateHelpMenu(GameTime gameTime)
        {
            switch (helpMenuState)
            {
                case 0:
                    if (GameSetUp.updateYDown(gameTime, ref helpMenuPos, ref velocity, 0))
                    {
                        helpMenuState = 1;
                    }
                    updateHelpMenuStrings();
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (helpMenu.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else
                            {
                                if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                                {
                                    GameSoundEffects.select.Play();
                                    // A or Start slides the menu away and then opens the selected
                                    // page; B slides it away and returns to the top menu.
                                    helpMenuState = 3;
                                }
                                else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                                {
                                    GameSoundEffects.select.Play();
                                    helpMenuState = 2;
                                }
                            }
                        }
                    }
                    break;

                case 2:
                    if (GameSetUp.updateYUp(gameTime, ref helpMenuPos, ref velocity, -PauseMenu.helpMenuBorder.Height))
                    {
                        openTopMenu();
                    }
                    updateHelpMenuStrings();
                    break;
                case 3:
                    if (GameSetUp.updateYUp(gameTime, ref helpMenuPos, ref velocity, -PauseMenu.helpMenuBorder.Height))
                    {
                        switch (helpMenu.getSelection)
                        {
                            case 0:
                                PauseMenu.helpTex = helpTex1;
                                // Must run after helpTex is assigned, because it uses the new
                                // page's size.
                                resetHelpTexPos();
                                helpMenuState = 4;
                                break;
                            case 1:
                                PauseMenu.helpTex = helpTex2;
                                resetHelpTexPos();
                                helpMenuState = 4;
                                break;
                            case 2:
                                PauseMenu.helpTex = helpTex3;
                                resetHelpTexPos();
                                helpMenuState = 4;
                                break;
                            case 3:
                                PauseMenu.helpTex = helpTex4;
                                resetHelpTexPos();
                                helpMenuState = 4;
                                break;
                            case 4:
                                openTopMenu();
                                break;
                        }
                    }
                    updateHelpMenuStrings();
                    break;
                case 4:
                    // The page slides down to rest at y = 0, as the menus do.
                    if (GameSetUp.updateYDown(gameTime, ref helpTexPos, ref velocity, 0))
                    {
                        helpMenuState = 5;
                    }
                    updateHelpMenuStrings();
                    break;
                case 5:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.B) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                            {
                                GameSoundEffects.select.Play();
                                helpMenuState = 6;
                            }
                        }
                    }
                    break;
                case 6:
                    // The slide-out target uses the current page's own height, so pages of any
                    // size leave the screen completely.
                    if (GameSetUp.updateYUp(gameTime, ref helpTexPos, ref velocity, -PauseMenu.helpTex.Height))
                    {
                        // Returns to state 0 without calling helpMenu.reset, so the menu slides
                        // back in with the last page still selected.
                        helpMenuState = 0;
                    }
                    updateHelpMenuStrings();
                    break;
            }
        }

        void resetHelpTexPos()
        {
            // Centres the page horizontally and starts it just above the top edge.
            PauseMenu.helpTexPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - PauseMenu.helpTex.Width * 0.5f;
            PauseMenu.helpTexPos.Y = -PauseMenu.helpTex.Height;
        }

        void updateHelpMenuStrings()
        {
            helpMenu.updateAllStringPositions(new Vector2(helpMenuPos.X + helpMenuBorder.Width / 2, helpMenuPos.Y + helpMenuBorder.Height * 0.6125f));
        }

        void drawHelpMenu(SpriteBatch sb)
        {
            // States 0 to 3 show the menu border and options; from state 4 on only the page is
            // drawn.
            if (helpMenuState <= 3)
            {
                sb.Draw(helpMenuBorder, helpMenuPos, Color.White);
                helpMenu.draw(sb, Color.Black, Color.White);
            }
            else
            {
                sb.Draw(helpTex, helpTexPos, Color.White);
            }
        }
    }
}
