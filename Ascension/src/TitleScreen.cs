/*
 * Runs the title screen as a state machine: update advances one State per frame, and draw renders
 * the border and menu for that same State over a full-screen background. Borders slide vertically
 * through GameSetUp.updateYDown and updateYUp, which all share one velocity field, and each menu's
 * text is moved every frame to follow its border. From the splash bar the player goes through
 * storage selection and three background load threads, then to the main menu. The main menu's
 * choice is stored in destination and acted on by exitMainBorder once the border is off screen.
 * The options screen writes volume and screen-scale changes back into Game1 and resizes the bars
 * that show them.
 */
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using MyFirstLibrary;

namespace Ascension
{
    public class TitleScreen
    {
        /// <summary>
        /// The states fall into groups. Enter and exit states animate a border in or out. The
        /// title, extra and options states hand input to a menu object. The states from
        /// storageSelect to loadLevelData chain the storage loads before the splash bar leaves.
        /// </summary>
        protected enum State
        {
            /// <summary>
            /// Initial state: the splash text bar rises from below the viewport.
            /// </summary>
            enterSplash,
            exitSplash,
            enterMainMenu,
            title,
            exitMainMenu,
            /// <summary>
            /// Polls until storage is chosen; the three load states then each start one thread, in
            /// the order listed.
            /// </summary>
            storageSelect,
            loadOptions,
            loadHighScores,
            loadLevelData,
            enterExtra,
            extra,
            exitExtra,
            enterOptions,
            options,
            exitOptions
        }

        //text
        StandardTitle title;
        public StandardExtraMenu extras;
        public StandardOptions options;
        SpriteFont menuFont;

        //textures
        protected Texture2D background;
        /// <summary>
        /// Stretched over the whole viewport by drawFade and tinted by fadeColor, which is black at
        /// alpha 175 of 255, so it darkens what lies behind without hiding it.
        /// </summary>
        protected Texture2D fade;
        public Texture2D textBar;
        Texture2D mainMenuBorder;
        Texture2D optionsBorder;
        Texture2D extrasBorder;
        /// <summary>
        /// One texture serves all three bars, and each bar is drawn through its own cropped source
        /// rectangle.
        /// </summary>
        Texture2D volumeBar;
        Texture2D sFXIcon;
        Texture2D musicIcon;
        Texture2D screenSizeIcon;
        /// <summary>
        /// Drawn full-screen behind the options border, and only while the screen-size row is
        /// selected.
        /// </summary>
        Texture2D screenSizeGuide;

        //vectors
        Vector2 mMBPos;
        /// <summary>
        /// Border top-left corners. Each starts at minus its texture height, just above the screen,
        /// and slides to Y = 0 when its menu opens.
        /// </summary>
        Vector2 optionsBPos;
        Vector2 extrasBPos;
        /// <summary>
        /// Recomputed by updateVolPos from optionsBPos, so the bars and icons move with the sliding
        /// options border.
        /// </summary>
        Vector2 sFXBarPos;
        Vector2 musicBarPos;
        Vector2 screenSizeBarPos;
        Vector2 sfxIconPos;
        Vector2 musicIconPos;
        Vector2 screenSizeIconPos;
        /// <summary>
        /// Starts at the viewport height, just below the screen. It rises to 65 percent of that
        /// height in enterSplash and drops back down in exitSplash.
        /// </summary>
        Vector2 textBarPos;

        //colors
        Color fadeColor = new Color(0, 0, 0, 175);

        //floats
        float velocity;

        //ints
        int destination;
        /// <summary>
        /// The selection last mirrored into the icon frames. update compares it with
        /// options.getSelection so the icons are redone only when the highlight moves.
        /// </summary>
        int currentOptionsSelection;

        //rectangles
        Rectangle sFXBarSource;
        /// <summary>
        /// The bar rectangles crop volumeBar to each setting's fill level. Each icon rectangle
        /// covers half its texture, so its X picks the left or right frame.
        /// </summary>
        Rectangle musicBarSource;
        Rectangle screenSizeBarSource;
        Rectangle sFXIconSource;
        Rectangle musicIconSource;
        Rectangle screenSizeIconSource;

        //states
        protected State state = State.enterSplash;

        //colours

        Color selected = Color.White;
        Color notSelected = Color.Black;

        /// <summary>
        /// Builds the three menu objects sized to the viewport bounds as they are at construction.
        /// loadBorders runs last because it positions text inside title and extras, which must
        /// already exist.
        /// </summary>
        public TitleScreen(ContentManager Content, SpriteFont catalogFont, SpriteFont menuFont)
        {
            this.menuFont = menuFont;

            title = new StandardTitle(menuFont, 1f, Game1.graphics.GraphicsDevice.Viewport.Bounds,
                Content.Load<SoundEffect>("SoundEffects/beep2"), new WordStretcher());
            // The seven box-art textures are passed in this array order.
            extras = new StandardExtraMenu(menuFont, 1f, Game1.graphics.GraphicsDevice.Viewport.Bounds,
                Content.Load<SoundEffect>("SoundEffects/beep2"),
                new Texture2D[]
                    {
                        Content.Load<Texture2D>("Menus/DinoraBoxArt"),
                        Content.Load<Texture2D>("Menus/UDWBoxArt"),
                        Content.Load<Texture2D>("Menus/FFTBoxArt"),
                        Content.Load<Texture2D>("Menus/LittleFlappersBoxArt"),
                        Content.Load<Texture2D>("Menus/MatchAMonsterBoxArt"),
                        Content.Load<Texture2D>("Menus/MergeAMonsterBoxArt"),
                        Content.Load<Texture2D>("Menus/2DWorldCreatorBoxArt")
                    }, new WordStretcher(), catalogFont);

            extras.setTellFriendsMessage(
                "Check out 'Ascension' on the XBLIG marketplace, its awesome."
                );


            //set up credits
            string[] nameCredit = { "CREDITS", "DEVELOPED BY", "BRIGHTFALL STUDIO" };

            // Each string array becomes one List in the array given to setUpCredits. The order is
            // the name block first, then the seven music entries, then sound effects, then play
            // testers.
            string[] credit0 = {"'ARMAGEDDON'", "www.playonloop.com",
                "Licensed under Creative Commons:", "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"};

            string[] credit1 = { "'BATTLE MARCH'", "www.playonloop.com", 
                "Licensed under Creative Commons:", "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"};

            string[] credit2 = { "'CHASE'", "www.playonloop.com", 
                "Licensed under Creative Commons:", "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"};

            string[] credit3 = { "'DESPERATE MANEUVER'", "www.playonloop.com", 
                "Licensed under Creative Commons:", "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"};

            string[] credit4 = { "'HURRY UP'", "www.playonloop.com", 
                "Licensed under Creative Commons:", "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"};

            string[] credit5 = { "'LAST DUEL'", "www.playonloop.com", 
                "Licensed under Creative Commons:", "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"};

            string[] credit6 = { "'RISKY PLAN'", "www.playonloop.com", 
                "Licensed under Creative Commons:", "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"};

            string[] credit7 = { "SOUND EFFECTS", "http://www.freesfx.co.uk" };

            string[] credit8 = { "PLAY TESTERS", "JOHN SAMPLE", "JANE EXAMPLE" };

            // Ten lists go in, one per credit block, and the credits receive them in this array's
            // order.
            extras.credits.setUpCredits(new List<string>[] { new List<string>(nameCredit), new List<string>(credit0),
            new List<string>(credit1), new List<string>(credit2), new List<string>(credit3), new List<string>(credit4),
            new List<string>(credit5), new List<string>(credit6), new List<string>(credit7), new List<string>(credit8)});

            // Seeded with the current Game1.musicVolume and Game1.fxVolume, which update later
            // compares against setMusicVol and setFxVol.
            options = new StandardOptions(menuFont, 1f, Game1.graphics.GraphicsDevice.Viewport.Bounds,
                Content.Load<SoundEffect>("SoundEffects/beep2"), Game1.musicVolume, Game1.fxVolume,
                new WordStretcher(), true);

            // Drawn unscaled at the origin at the start of every draw call.
            background = Content.Load<Texture2D>("ascensionTitleBasic");
            fade = Content.Load<Texture2D>("light");

            loadBorders(Content);

        }

        public void update(Storage gameStorage, GameTime gameTime)
        {
            switch (state)
            {
                // Slides the main border down to Y = 0, and the menu becomes interactive once
                // updateYDown returns true. The text is repositioned after the move so it follows
                // the border in the same frame.
                case State.enterMainMenu:
                    if (GameSetUp.updateYDown(gameTime, ref mMBPos, ref velocity, 0))
                    {
                        state = State.title; ;
                    }
                    // The text anchor is the border's horizontal centre and 61.25 percent of its
                    // height. For example, a 400-pixel border at Y = -100 puts the text at Y =
                    // -100 + 245 = 145.
                    title.updateMainStringPosition(new Vector2(mMBPos.X + mainMenuBorder.Width / 2,
                         mMBPos.Y + mainMenuBorder.Height * 0.6125f));
                    break;
                // Slides the border up until it is fully hidden at minus its height, then
                // exitMainBorder acts on the stored destination.
                case State.exitMainMenu:
                    if (GameSetUp.updateYUp(gameTime, ref mMBPos, ref velocity, -mainMenuBorder.Height))
                    {
                        exitMainBorder();
                    }
                    title.updateMainStringPosition(new Vector2(mMBPos.X + mainMenuBorder.Width / 2,
                        mMBPos.Y + mainMenuBorder.Height * 0.6125f));
                    break;
                case State.title:
                    // title.update returns a choice code each frame. 0 means nothing was chosen.
                    // 1, 2, 3 and 6 record a destination and slide the border out first. 4 quits
                    // at once, and 5 starts storage selection without animation.
                    switch (title.update(gameTime, Game1.controllingPlayers))
                    {
                        case 0:
                            break;
                        case 1:
                            destination = 1;
                            state = State.exitMainMenu;
                            break;
                        case 2:
                            destination = 2;
                            state = State.exitMainMenu;
                            break;
                        case 3:
                            destination = 3;
                            state = State.exitMainMenu;
                            break;
                        case 4:
                            extras.catalog.randomiseAdvert();
                            // Exiting switches Game1.gameState directly and leaves this screen's
                            // state unchanged.
                            Game1.gameState = Game1.GameState.exit;
                            break;
                        case 5:
                            state = State.storageSelect;
                            break;
                        case 6:
                            // Code 6 maps to destination 0, which exitMainBorder turns back into
                            // enterSplash.
                            destination = 0;
                            state = State.exitMainMenu;
                            break;
                    }
                    break;
                case State.enterSplash:
                    // Raises the splash bar to 65 percent of the viewport height, for example Y =
                    // 468 on a 720-pixel viewport. It then clears velocity so the next slide
                    // starts from rest.
                    if (GameSetUp.updateYUp(gameTime, ref textBarPos, ref velocity,
                        (int)(Game1.graphics.GraphicsDevice.Viewport.Height * 0.65f)))
                    {
                        // In the title state, draw picks the splash or the main menu from title's
                        // own state.
                        state = State.title;
                        velocity = 0;
                    }
                    title.updateSplashStringPosition(new Vector2(textBarPos.X + textBar.Width / 2,
                        textBarPos.Y + textBar.Height * 0.5f));
                    break;
                case State.exitSplash:
                    // Drops the bar back below the screen. Only loadLevelData leads here, so the
                    // main menu appears after all three loads have started.
                    if (GameSetUp.updateYDown(gameTime, ref textBarPos, ref velocity, Game1.graphics.GraphicsDevice.Viewport.Height))
                    {
                        state = State.enterMainMenu;
                    }
                    title.updateSplashStringPosition(new Vector2(textBarPos.X + textBar.Width / 2,
                        textBarPos.Y + textBar.Height * 0.5f));
                    break;
                case State.storageSelect:
                    // Polled each frame; the state stays here until it returns true.
                    if (Game1.storage.getStorageForAll())
                    {
                        state = State.loadOptions;
                    }
                    break;
                case State.loadOptions:
                    // The three load states chain options, high scores, then level data. Each
                    // waits until Game1.accessingStorage is false, shows the disc indicator,
                    // raises the flag and starts its load on a new thread. This way no load is
                    // launched while the flag is held.
                    if (!Game1.accessingStorage)
                    {
                        Game1.displayDisc();
                        Game1.accessingStorage = true;

                        Thread loadOptions = new Thread(Game1.storage.DoLoadGameOptions);
                        loadOptions.Start();

                        state = State.loadHighScores;
                    }
                    break;
                case State.loadHighScores:
                    if (!Game1.accessingStorage)
                    {
                        Game1.displayDisc();
                        Game1.accessingStorage = true;

                        Thread loadHighScores = new Thread(Game1.storage.DoLoadHighScores);
                        loadHighScores.Start();

                        state = State.loadLevelData;
                    }
                    break;
                case State.loadLevelData:
                    if (!Game1.accessingStorage)
                    {
                        Game1.displayDisc();
                        Game1.accessingStorage = true;

                        Thread loadLevelData = new Thread(Game1.storage.DoLoadLevelEditor);
                        loadLevelData.Start();

                        // The splash leaves right after the last thread starts, without waiting
                        // for that load to finish.
                        state = State.exitSplash;
                    }
                    break;
                case State.enterExtra:
                    // Extras slide in the same way, with their text anchored at 67.5 percent of
                    // the border height.
                    if (GameSetUp.updateYDown(gameTime, ref extrasBPos, ref velocity, 0))
                    {
                        state = State.extra;
                    }
                    extras.changeStringPos(new Vector2(extrasBPos.X + extrasBorder.Width / 2,
                        extrasBPos.Y + extrasBorder.Height * 0.675f));
                    break;
                case State.extra:
                    // Extras input is ignored while the Guide overlay is visible. A true result
                    // from update means the player backed out.
                    if (!Guide.IsVisible)
                    {
                        if (extras.update(gameTime, Game1.controllingPlayers))
                        {
                            state = State.exitExtra;
                        }
                    }
                    break;
                case State.exitExtra:
                    if (GameSetUp.updateYUp(gameTime, ref extrasBPos, ref velocity, -extrasBorder.Height))
                    {
                        // Once the border is hidden, the main border is reset above the screen and
                        // slides back in, and Game1.gameState is set to title.
                        enterMainBorder();
                    }
                    extras.changeStringPos(new Vector2(extrasBPos.X + extrasBorder.Width / 2,
                        extrasBPos.Y + extrasBorder.Height * 0.675f));
                    break;
                case State.enterOptions:
                    if (GameSetUp.updateYDown(gameTime, ref optionsBPos, ref velocity, 0))
                    {
                        state = State.options;
                    }
                    // Called every frame of the slide so the bars and icons stay attached to the
                    // moving border.
                    updateVolPos();
                    break;
                case State.options:
                    // A true result means the player left. The options are saved on a thread only
                    // if storage is free; otherwise the save is skipped and the screen still
                    // exits.
                    if (options.update(gameTime, Game1.controllingPlayers))
                    {
                        if (!Game1.accessingStorage)
                        {
                            Game1.displayDisc();
                            Game1.accessingStorage = true;

                            Thread saveOptions = new Thread(Game1.storage.DoSaveGameOptions);
                            saveOptions.Start();
                        }

                        state = State.exitOptions;
                    }
                    // At most one setting is refreshed per frame, in the order sound effects,
                    // music, screen scale. A change to a later one waits until the earlier ones
                    // match their Game1 values again.
                    if (Game1.fxVolume != options.setFxVol)
                    {
                        updateSFXBarSize();
                    }
                    else if (Game1.musicVolume != options.setMusicVol)
                    {
                        updateMusicBarSize();
                    }
                    else if (Game1.screenScale != ScreenSize.getScreenScale)
                    {
                        // Copying the scale first makes this comparison false next frame, just as
                        // the two volume methods do by writing Game1's volumes.
                        Game1.screenScale = ScreenSize.getScreenScale;
                        updateScreenSizeBarSize();
                    }
                    // Checked separately from the chain above, so icon highlights update in the
                    // same frame as a setting change.
                    if (currentOptionsSelection != options.getSelection)
                    {
                        updateOptionSelect();
                    }
                    break;
                case State.exitOptions:
                    // Slides the options border back above the screen, then returns to the main
                    // menu.
                    if (GameSetUp.updateYUp(gameTime, ref optionsBPos, ref velocity, -optionsBorder.Height))
                    {
                        enterMainBorder();
                    }
                    updateVolPos();
                    break;
            }
        }

        /// <summary>
        /// Loads each border and centres it horizontally just off screen: the menu borders above
        /// the top edge and the splash bar below the bottom. Every entry state then starts by
        /// sliding one into view.
        /// </summary>
        private void loadBorders(ContentManager Content)
        {
            mainMenuBorder = Content.Load<Texture2D>("Menus/mainMenuBorder");
            // Centering example: a 600-pixel border on a 1280-pixel viewport gets X = 640 - 300 =
            // 340.
            mMBPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - mainMenuBorder.Bounds.Width * 0.5f;
            mMBPos.Y = -mainMenuBorder.Height;
            title.updateMainStringPosition(new Vector2(mMBPos.X + mainMenuBorder.Width / 2,
                 mMBPos.Y + mainMenuBorder.Height * 0.6f));

            optionsBorder = Content.Load<Texture2D>("Menus/optionsMenuBorder3");
            optionsBPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - optionsBorder.Bounds.Width * 0.5f;
            optionsBPos.Y = -optionsBorder.Height;

            volumeBar = Content.Load<Texture2D>("Menus/volumeBar");
            // All three bars start at full width; the update methods crop them later from the
            // current settings.
            sFXBarSource = new Rectangle(0, 0, volumeBar.Width, volumeBar.Height);
            musicBarSource = sFXBarSource;
            screenSizeBarSource = sFXBarSource;

            sFXIcon = Content.Load<Texture2D>("Menus/sfxIcon");
            // Icon textures hold two frames side by side, so each source rectangle covers the left
            // half. The cast truncates, so a 101-pixel texture gives a 50-pixel frame.
            sFXIconSource = new Rectangle(0, 0, (int)(sFXIcon.Width * 0.5f), sFXIcon.Height);
            musicIcon = Content.Load<Texture2D>("Menus/musicIcon");
            musicIconSource = new Rectangle(0, 0, (int)(musicIcon.Width * 0.5f), musicIcon.Height);
            screenSizeGuide = Content.Load<Texture2D>("Menus/screenSizeGuide");
            screenSizeIcon = Content.Load<Texture2D>("Menus/screeSizeIcon");
            screenSizeIconSource = new Rectangle(0, 0, (int)(screenSizeIcon.Width * 0.5f), screenSizeIcon.Height);
            // Runs only after optionsBorder is loaded, since every position here is derived from
            // it.
            updateVolPos();

            extrasBorder = Content.Load<Texture2D>("Menus/extrasMenuBorder");
            extrasBPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - extrasBorder.Bounds.Width * 0.5f;
            extrasBPos.Y = -extrasBorder.Height;
            // Initial text anchor inside the extras border, which sits above the screen at this
            // point.
            extras.changeStringPos(new Vector2(extrasBPos.X + extrasBorder.Width / 2,
                extrasBPos.Y + extrasBorder.Height * 0.65f));

            textBar = Content.Load<Texture2D>("Menus/textBarLarge");
            textBarPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - textBar.Bounds.Width * 0.5f;
            textBarPos.Y = Game1.graphics.GraphicsDevice.Viewport.Height;
            title.updateSplashStringPosition(new Vector2(textBarPos.X + textBar.Width / 2,
                textBarPos.Y + textBar.Height * 0.5f));
        }

        /// <summary>
        /// Returns the main border to its hidden start and stops motion, so the next enterMainMenu
        /// slides in from rest.
        /// </summary>
        private void resetMainBorder()
        {
            mMBPos.Y = -mainMenuBorder.Height;
            title.updateMainStringPosition(new Vector2(mMBPos.X + mainMenuBorder.Width / 2,
                 mMBPos.Y + mainMenuBorder.Height * 0.6f));
            velocity = 0;
        }

        /// <summary>
        /// Called here when extras or options finish sliding out. It also sets Game1.gameState to
        /// title before restarting the main-border slide.
        /// </summary>
        public void enterMainBorder()
        {
            Game1.gameState = Game1.GameState.title;
            resetMainBorder();
            state = State.enterMainMenu;
        }

        /// <summary>
        /// Runs once the main border is fully hidden and starts the recorded destination. In every
        /// case it then resets the main border, so it is ready to slide in again.
        /// </summary>
        private void exitMainBorder()
        {
            switch (destination)
            {
                case 0:
                    state = State.enterSplash;
                    break;
                case 1:
                    // Hands control to game setup through Game1.gameSetUp.
                    Game1.gameSetUp.enterGameSetUp();
                    break;
                case 2:
                    velocity = 0;
                    state = State.enterOptions;
                    // Bars and icons are synced to the current settings before the options border
                    // becomes visible, so it opens showing the right values.
                    updateMusicBarSize();
                    updateSFXBarSize();
                    updateScreenSizeBarSize();
                    updateOptionSelect();
                    break;
                case 3:
                    velocity = 0;
                    state = State.enterExtra;
                    break;
            }
            resetMainBorder();
        }

        /// <summary>
        /// Each draw helper opens and closes its own SpriteBatch batch, so callers must not already
        /// be inside Begin and End.
        /// </summary>
        private void drawMainMenuBorder(SpriteBatch sb)
        {
            sb.Begin();
            sb.Draw(mainMenuBorder, mMBPos, Color.White);
            sb.End();
        }

        private void drawOptionsBorder(SpriteBatch sb)
        {
            sb.Begin();
            // The guide is drawn before the border, so the border, bars and icons sit on top of
            // it.
            if (options.getSelection == 2)
            {
                sb.Draw(screenSizeGuide, Vector2.Zero, Color.White);
            }
            sb.Draw(optionsBorder, optionsBPos, Color.White);
            sb.Draw(volumeBar, sFXBarPos, sFXBarSource, Color.White);
            sb.Draw(volumeBar, musicBarPos, musicBarSource, Color.White);
            sb.Draw(volumeBar, screenSizeBarPos, screenSizeBarSource, Color.White);
            sb.Draw(sFXIcon, sfxIconPos, sFXIconSource, Color.White);
            sb.Draw(musicIcon, musicIconPos, musicIconSource, Color.White);
            sb.Draw(screenSizeIcon, screenSizeIconPos, screenSizeIconSource, Color.White);
            sb.End();
        }

        /// <summary>
        /// Places bars and icons at fractions of the options border size, offset from its current
        /// position. Bars sit 26.75 percent across and icons 3 percent. For example, a
        /// 500-pixel-tall border at Y = 0 puts the sound-effects bar at Y = 293.5.
        /// </summary>
        private void updateVolPos()
        {
            sFXBarPos.X = optionsBPos.X + optionsBorder.Width * 0.2675f;
            sFXBarPos.Y = optionsBPos.Y + optionsBorder.Height * 0.587f;
            musicBarPos.X = optionsBPos.X + optionsBorder.Width * 0.2675f;
            musicBarPos.Y = optionsBPos.Y + optionsBorder.Height * 0.7295f;
            screenSizeBarPos.X = optionsBPos.X + optionsBorder.Width * 0.2675f;
            screenSizeBarPos.Y = optionsBPos.Y + optionsBorder.Height * 0.8745f;

            sfxIconPos.X = optionsBPos.X + optionsBorder.Width * 0.03f;
            sfxIconPos.Y = optionsBPos.Y + optionsBorder.Height * 0.5525f;
            musicIconPos.X = optionsBPos.X + optionsBorder.Width * 0.03f;
            musicIconPos.Y = optionsBPos.Y + optionsBorder.Height * 0.6935f;
            screenSizeIconPos.X = optionsBPos.X + optionsBorder.Width * 0.03f;
            screenSizeIconPos.Y = optionsBPos.Y + optionsBorder.Height * 0.84f;



        }

        /// <summary>
        /// Selection 0 highlights sound effects, 1 highlights music, and any other value highlights
        /// screen size. The highlighted icon's source moves to the right-hand frame by setting X to
        /// the frame width; the others go back to X = 0.
        /// </summary>
        private void updateOptionSelect()
        {
            if (options.getSelection == 0)
            {
                sFXIconSource.X = sFXIconSource.Width;
                musicIconSource.X = 0;
                screenSizeIconSource.X = 0;
            }
            else if (options.getSelection == 1)
            {
                sFXIconSource.X = 0;
                musicIconSource.X = musicIconSource.Width;
                screenSizeIconSource.X = 0;
            }
            else
            {
                sFXIconSource.X = 0;
                musicIconSource.X = 0;
                screenSizeIconSource.X = screenSizeIconSource.Width;
            }
            currentOptionsSelection = options.getSelection;
        }

        /// <summary>
        /// Writes the options value into Game1.musicVolume and crops the bar to that value out of
        /// 100. For example, 40 on a 200-pixel bar gives 80 pixels.
        /// </summary>
        private void updateMusicBarSize()
        {
            Game1.musicVolume = options.setMusicVol;
            musicBarSource.Width = (int)(volumeBar.Width * (Game1.musicVolume / 100f));
        }

        /// <summary>
        /// Same as the music bar: a sound-effects value of 75 on a 200-pixel bar gives 150 pixels.
        /// </summary>
        private void updateSFXBarSize()
        {
            Game1.fxVolume = options.setFxVol;
            sFXBarSource.Width = (int)(volumeBar.Width * (Game1.fxVolume / 100f));
        }

        /// <summary>
        /// Each scale point below 100 removes 5 percent: scale 100 fills the bar, 90 gives half and
        /// 80 gives none. Only scales from 80 to 100 give a width between zero and the full bar.
        /// </summary>
        private void updateScreenSizeBarSize()
        {
            screenSizeBarSource.Width = (int)(volumeBar.Width * ((20 - (100 - ScreenSize.getScreenScale)) * 5 / 100f));
        }

        private void drawExtrasBorder(SpriteBatch sb)
        {
            sb.Begin();
            sb.Draw(extrasBorder, extrasBPos, Color.White);
            sb.End();
        }

        private void drawSplahBorder(SpriteBatch sb)
        {
            sb.Begin();
            sb.Draw(textBar, textBarPos, Color.White);
            sb.End();
        }

        /// <summary>
        /// Jumps straight to the title state without any slide, leaving border positions as they
        /// are.
        /// </summary>
        public void resetTitle()
        {
            state = State.title;
        }

        /// <summary>
        /// Draws the background first, then the border and text for the current state, so menus
        /// always render over it. The storage and load states keep showing the splash bar.
        /// </summary>
        public void draw(SpriteBatch spriteBatch)
        {
            drawBackground(spriteBatch);

            switch (state)
            {
                case State.enterMainMenu:
                    {
                        drawMainMenuBorder(spriteBatch);
                        title.drawMain(spriteBatch, Color.Black, Color.White);
                        break;
                    }
                case State.title:
                    {
                        // title switches between splash and main menu by itself, so its own state
                        // decides which border is drawn.
                        if (title.getState != StandardTitle.State.SplashScreen)
                        {
                            drawMainMenuBorder(spriteBatch);
                            title.drawMain(spriteBatch, Color.Black, Color.White);
                        }
                        else
                        {
                            drawSplahBorder(spriteBatch);
                            title.drawSplash(spriteBatch, Color.Black);
                        }
                        break;
                    }
                case State.exitMainMenu:
                    {
                        drawMainMenuBorder(spriteBatch);
                        title.drawMain(spriteBatch, Color.Black, Color.White);
                        break;
                    }
                case State.enterSplash:
                    {
                        drawSplahBorder(spriteBatch);
                        title.drawSplash(spriteBatch, Color.Black);
                        break;
                    }
                case State.exitSplash:
                    {
                        drawSplahBorder(spriteBatch);
                        title.drawSplash(spriteBatch, Color.Black);
                        break;
                    }
                case State.exitExtra:
                    {
                        drawExtrasBorder(spriteBatch);
                        extras.draw(spriteBatch, Color.Black, Color.White);
                        break;
                    }
                case State.enterExtra:
                    {
                        drawExtrasBorder(spriteBatch);
                        extras.draw(spriteBatch, Color.Black, Color.White);
                        break;
                    }
                case State.extra:
                    {
                        drawExtrasBorder(spriteBatch);
                        // Outside the extras main menu, the fade is drawn between the border and
                        // the sub-screen, dimming the border behind it.
                        if (extras.getState != StandardExtraMenu.State.MainMenu)
                        {
                            drawFade(spriteBatch);
                        }
                        extras.draw(spriteBatch, Color.Black, Color.White);
                        break;
                    }
                case State.enterOptions:
                    {
                        drawOptionsBorder(spriteBatch);
                        break;
                    }
                case State.options:
                    {
                        drawOptionsBorder(spriteBatch);
                        break;
                    }
                case State.exitOptions:
                    {
                        drawOptionsBorder(spriteBatch);
                        break;
                    }
                case State.storageSelect:
                    {
                        drawSplahBorder(spriteBatch);
                        title.drawSplash(spriteBatch, Color.Black);
                        break;
                    }
                case State.loadOptions:
                    {
                        drawSplahBorder(spriteBatch);
                        title.drawSplash(spriteBatch, Color.Black);
                        break;
                    }
                case State.loadHighScores:
                    {
                        drawSplahBorder(spriteBatch);
                        title.drawSplash(spriteBatch, Color.Black);
                        break;
                    }
                case State.loadLevelData:
                    {
                        drawSplahBorder(spriteBatch);
                        title.drawSplash(spriteBatch, Color.Black);
                        break;
                    }
            }
        }

        /// <summary>
        /// Stretches the fade texture to the viewport bounds, so it covers the whole screen at any
        /// resolution.
        /// </summary>
        public void drawFade(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(fade, Game1.graphics.GraphicsDevice.Viewport.Bounds, fadeColor);
            spriteBatch.End();
        }

        public void drawBackground(SpriteBatch sb)
        {
            sb.Begin();
            sb.Draw(background, Vector2.Zero, Color.White);
            sb.End();
        }

        /// <summary>
        /// Same as drawBackground, except the caller supplies the tint.
        /// </summary>
        public void drawTitle(SpriteBatch sb, Color color)
        {
            sb.Begin();
            sb.Draw(background, Vector2.Zero, color);
            sb.End();
        }
    }
}
