using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SFML.Graphics;
using SFML.Window;
using SFML.Audio;
using SFML.System;
namespace Ascension {
    class Engine {
        private static float maxSpeed = 1f;
        // efficience clock
        private Clock _efficiency;
        // Texture
        public Texture _texture { get; set; }
        // to keep the game loop running
        public bool run { get; set; }
        // Random number generator for the game
        public Random _random { get; set; }
        // define a view
        public View _view { get; set; }
        // define a manager for levels
        public Level_Manager _manager { get; set; }
        // sizing constants
        private const uint _width = 1024, _height = 576;
        private bool action, mute;
        private bool _bossMode, _storeMode, _restore;
        private Vector2f _bossLock;
        // rendering window
        RenderWindow _win;
        ContextSettings _settings;
        // rectangle to hold transition information
        RectangleShape _transitionBox;
        // menu 1 (upper right panel)
        RectangleShape _menu1;
        // menu 2 (lower right panel)
        RectangleShape _menu2;
        // message to display on screen
        RectangleShape _message;
        // Item 1
        RectangleShape _item1;
        // count for item 1
        RectangleShape _item1Count;
        // Item 2
        RectangleShape _item2;
        // count for item 2
        public RectangleShape _item2Count { get; set; }
        // display message timer
        Clock _displayMessage;
        bool showMessage;
        // marker
        RectangleShape _marker;
        // text buffer
        Text_Manager _textBuffer;
        // player 
        public Player _player { get; set; }
        // sword
        public Sprite _sword { get; set; }
        public byte _direction { get; set; }
        public bool attack { get; set; }
        Clock _attackClock;
        bool cheat = false;
        // global bool for pausing the game
        bool pause = false;
        // speed for the player
        float speed = 0f;
        // falling state
        private bool falling = false;
        private Vector2f _fallTarget;
        private Vector2f _playerFall;
        // store information
        byte checkPassword = 0;
        byte levelReturn;
        Vector2f returnLocation;
        // engine text
        private RectangleShape[] _engineText;
        // mapper to store char cords
        private Dictionary<char, IntRect> _mapper;
        // sound library
        private SoundBuffer[] _soundLibrary;
        // game music
        private Music _music;
        // fall clock 
        private Clock _fallClock;
        // effects clock
        Clock _effectsClock;
        bool _earthquakeMode;
        bool _leftSide;
        /// <summary>
        /// the main driver of the game, is a singleton design, where Engine controls everything.
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args) {
           Engine engine = new Engine();
        }        
        /// <summary>
        ///  the constructor of the engine class, where it will do the game setup,
        ///  and run the game loop until the game is over.
        /// </summary>
        public Engine() {
            Assembly assembly = Assembly.GetExecutingAssembly();
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
            // inital startup and version number readout of the game
            String version = info.ProductVersion;
            Console.WriteLine("Beginning Ascension Game Engine: Version " + version);
            // start the clock
            this._efficiency = new Clock();   
            // stop the run loop so resources can reload
            this.run = false;
            // create a color for the interface
            Color menu1Color = new Color(248, 184, 000);
            this._texture = new Texture("textures/ascension_tileset.png");
            this._bossMode = false;
            this._storeMode = false;
            // set the global mute bool to false, audio is on at game start
            mute = false;
            // setup the window
            this._settings = new ContextSettings();
            // sets the antialiasing level to 0#, so the the pixel blocks are blocky
            this._settings.AntialiasingLevel = 0;
            // create the window
            this._win = new RenderWindow(new VideoMode(_width, _height), "Ascension", Styles.Titlebar | Styles.Resize | Styles.Close, _settings);
            // see focus on the window
            this._win.HasFocus();
            // limit the framerate to 60 frames per second, one FPS for every Hz the monitor renders.
            this._win.SetFramerateLimit(60);
            // make the window active
            this._win.SetActive(true);
            // setup the black transition box
            this._transitionBox = new RectangleShape(new Vector2f(_width / 4 * 3, _height));
            // center the transition box
            this._transitionBox.Position = new Vector2f(0, 0);
            // set transition box color to black
            this._transitionBox.FillColor = Color.Black;         
            // authorize a update to all the game pieces
            this.initalization();
            this.ascension();
        }
        /// <summary>
        /// reseter method to reset the game on game over.
        /// </summary>
        private void initalization() {
            this._bossMode = false;
            this._restore = false;
            // acquire the seed from the system
            _random = new Random(DateTime.Today.Millisecond);
            // generate the new view
            this._view = new View(new Vector2f(_width / 8, 112), new Vector2f(256, 224));
            // The game view fills the left three quarters of the window, and the panels fill the
            // right quarter.
            this._view.Viewport = new FloatRect(0, 0, 3f / 4, 1);
            // define a menu
            // create a color for the interface
            Color menu1Color = new Color(248, 184, 000);
            this._menu1 = new RectangleShape(new Vector2f(_width / 4 - 8, _height * 3 / 4 - 8));
            this._menu1.FillColor = Color.Black;
            this._menu1.OutlineColor = menu1Color;
            this._menu1.OutlineThickness = 4f;
            this._menu1.Position = new Vector2f(_width / 4 * 3 + 4, 4);
            this._menu2 = new RectangleShape(new Vector2f(_width / 4 - 8, _height / 4 - 4));
            this._menu2.FillColor = Color.Black;
            this._menu2.OutlineColor = menu1Color;
            this._menu2.OutlineThickness = 4f;
            this._menu2.Position = new Vector2f(_width / 4 * 3 + 4, _height * 3 / 4);
            this._displayMessage = new Clock();
            this.showMessage = false;
            this._message = new RectangleShape(new Vector2f(504, 96));
            this._message.FillColor = new Color(0,64,88);
            this._message.OutlineColor = new Color(120, 120, 120);
            this._message.OutlineThickness = 4f;
            this._message.Position = new Vector2f(_width / 8 + 4, 4);
            this._item1 = new RectangleShape(new Vector2f(64, 80));
            this._item1.Texture = this._texture;
            this._item1.TextureRect = new IntRect(224, 48, 16, 16);
            this._item1.Origin = new Vector2f(32, 32);
            this._item1.Position = new Vector2f(_width / 4 * 3 + 80, 264);
            this._item1Count = new RectangleShape(new Vector2f(8, 8));
            this._item1Count.FillColor = Color.Magenta;
            this._item1Count.Origin = new Vector2f(8, 8);
            this._item1Count.Position = new Vector2f(852, 284);
            this._item2 = new RectangleShape(new Vector2f(64, 84));
            this._item2.Texture = this._texture;
            this._item2.TextureRect = new IntRect(224, 48, 16, 16);
            this._item2.Origin = new Vector2f(32, 32);
            this._item2.Position = new Vector2f(_width / 4 * 3 + 176, 264);
            this._item2Count = new RectangleShape(new Vector2f(16, 16));
            this._item2Count.Texture = new Texture("textures/font.png");
            this._item2Count.TextureRect = new IntRect((8 * 26), 0, 8, 8);
            this._item2Count.Origin = new Vector2f(8, 8);
            this._item2Count.Position = new Vector2f(944, 292);
            // create the text buffer
            this._textBuffer = new Text_Manager();
            // define event responces to window events
            this._win.Closed -= new EventHandler(OnClosed);
            this._win.Closed += new EventHandler(OnClosed);
            this._win.GainedFocus -= new EventHandler(this.gainFocus);
            this._win.GainedFocus += new EventHandler(this.gainFocus);
            this._win.LostFocus -= new EventHandler(this.lostFocus);
            this._win.LostFocus += new EventHandler(this.lostFocus);
            // This is the only way to catch these key presses and pause the game.
            this._win.KeyReleased -= new EventHandler<KeyEventArgs>(this.OnKeyRelease);
            this._win.KeyReleased += new EventHandler<KeyEventArgs>(this.OnKeyRelease);
            this._win.KeyPressed -= new EventHandler<KeyEventArgs>(this.OnKeyPress);
            this._win.KeyPressed += new EventHandler<KeyEventArgs>(this.OnKeyPress);
            // generate a manager for the levels
            this._manager = new Level_Manager(this, this._win);
            // create a marker for the game
            this._marker = new RectangleShape(new Vector2f(8, 8));
            this._marker.FillColor = new Color(0, 64, 88);
            this._marker.Position = new Vector2f(_width / 4 * 3, _height / 4 * 3);
            // loading player frames
            this._player = new Player(this);
            // loading sword frames
            this._sword = new Sprite(this._texture);
            this._sword.TextureRect = _player._swordFrames[0];
            this._sword.Origin = new Vector2f(8, 8);
            this._direction = 0;
            this._attackClock = new Clock();
            this.falling = false;
            this.attack = false;
            this.cheat = false;
            this.checkPassword = 0;
            // load in the text array
            this._engineText = new RectangleShape[3 * 46];
            // load the font texture
            Texture font = new Texture("textures/font.png");
            this._mapper = new Dictionary<char, IntRect>();
            // mapping the english alphabet and the special keys that are needed for text display
            this._mapper.Add('A', new IntRect(0, 0, 8, 8));
            this._mapper.Add('B', new IntRect(8, 0, 8, 8));
            this._mapper.Add('C', new IntRect(16, 0, 8, 8));
            this._mapper.Add('D', new IntRect(24, 0, 8, 8));
            this._mapper.Add('E', new IntRect(32, 0, 8, 8));
            this._mapper.Add('F', new IntRect(40, 0, 8, 8));
            this._mapper.Add('G', new IntRect(48, 0, 8, 8));
            this._mapper.Add('H', new IntRect(56, 0, 8, 8));
            this._mapper.Add('I', new IntRect(64, 0, 8, 8));
            this._mapper.Add('J', new IntRect(72, 0, 8, 8));
            this._mapper.Add('K', new IntRect(80, 0, 8, 8));
            this._mapper.Add('L', new IntRect(88, 0, 8, 8));
            this._mapper.Add('M', new IntRect(96, 0, 8, 8));
            this._mapper.Add('N', new IntRect(104, 0, 8, 8));
            this._mapper.Add('O', new IntRect(112, 0, 8, 8));
            this._mapper.Add('P', new IntRect(120, 0, 8, 8));
            this._mapper.Add('Q', new IntRect(128, 0, 8, 8));
            this._mapper.Add('R', new IntRect(136, 0, 8, 8));
            this._mapper.Add('S', new IntRect(144, 0, 8, 8));
            this._mapper.Add('T', new IntRect(152, 0, 8, 8));
            this._mapper.Add('U', new IntRect(160, 0, 8, 8));
            this._mapper.Add('V', new IntRect(168, 0, 8, 8));
            this._mapper.Add('W', new IntRect(176, 0, 8, 8));
            this._mapper.Add('X', new IntRect(184, 0, 8, 8));
            this._mapper.Add('Y', new IntRect(192, 0, 8, 8));
            this._mapper.Add('Z', new IntRect(200, 0, 8, 8));
            this._mapper.Add('0', new IntRect(208, 0, 8, 8));
            this._mapper.Add('1', new IntRect(216, 0, 8, 8));
            this._mapper.Add('2', new IntRect(224, 0, 8, 8));
            this._mapper.Add('3', new IntRect(232, 0, 8, 8));
            this._mapper.Add('4', new IntRect(240, 0, 8, 8));
            this._mapper.Add('5', new IntRect(248, 0, 8, 8));
            this._mapper.Add('6', new IntRect(256, 0, 8, 8));
            this._mapper.Add('7', new IntRect(264, 0, 8, 8));
            this._mapper.Add('8', new IntRect(272, 0, 8, 8));
            this._mapper.Add('9', new IntRect(280, 0, 8, 8));
            this._mapper.Add('-', new IntRect(288, 0, 8, 8));
            this._mapper.Add(' ', new IntRect(296, 0, 8, 8));
            this._mapper.Add('!', new IntRect(304, 0, 8, 8));
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < 46; j++) {
                    this._engineText[i * 46 + j] = new RectangleShape(new Vector2f(20, 20));
                    this._engineText[i * 46 + j].Texture = font;
                    this._engineText[i * 46 + j].TextureRect = this._mapper[' '];
                    this._engineText[i * 46 + j].Position = new Vector2f(16 + j * 20, 3 + i * 20);
                }
            }
            // Create the sound library and load in the sounds
            this._soundLibrary = new SoundBuffer[4];
            this._soundLibrary[0] = new SoundBuffer("audio/coin.wav");
            this._soundLibrary[1] = new SoundBuffer("audio/open_chest.wav");
            this._soundLibrary[2] = new SoundBuffer("audio/click.wav");
            this._soundLibrary[3] = new SoundBuffer("audio/falling.wav");
            this._effectsClock = new Clock();
            this._earthquakeMode = false;
            this._leftSide = true;
        }
        /// <summary>
        /// game loop which is where the game is updated and checks for game over
        /// only.  
        /// </summary>
        private void ascension() {
            bool menu_run = true;
            // title text shape
            RectangleShape title = new RectangleShape(new Vector2f(512, 144));
            // title screen
            RectangleShape titleScreen = new RectangleShape(new Vector2f(_width, _height));
            // continue button
            RectangleShape continueButton = new RectangleShape(new Vector2f(256f, 24f));
            // new game button
            RectangleShape newGameButton = new RectangleShape(new Vector2f(256f, 24f));
            // a bool to control which button is highlighted
            bool keyDown = false;
            title.Texture = new Texture("textures/title.png");
            title.Origin = new Vector2f(256, 72);
            continueButton.Texture = this._texture;
            newGameButton.Texture = this._texture;
            titleScreen.Texture = new Texture("textures/title_screen.png");
            continueButton.TextureRect = new IntRect(18 * 8, 48, 9 * 8, 8);
            newGameButton.TextureRect = new IntRect(18 * 8, 8 * 7, 9 * 8, 8);
            title.Position = new Vector2f(_width / 2, _height / 2);
            titleScreen.Position = new Vector2f(0, 0);
            continueButton.Position = new Vector2f(_width / 2 - continueButton.Size.X / 2, _height * 2/3);
            newGameButton.Position = new Vector2f(_width / 2 - newGameButton.Size.X / 2, _height * 3 / 4);
            this.PlayMusic("audio/title.wav");
            // The menu checks the live keyboard state every frame; Down chooses new game, Up
            // chooses continue, and Return confirms.
            while (menu_run) {
                if (Keyboard.IsKeyPressed(Keyboard.Key.Down)) {
                    keyDown = true;
                } else if (Keyboard.IsKeyPressed(Keyboard.Key.Up)) {
                    keyDown = false;
                } else if (Keyboard.IsKeyPressed(Keyboard.Key.Return)) {
                    menu_run = false;
                }
                if (keyDown) {
                    continueButton.FillColor = new Color(0, 64, 88);
                    newGameButton.FillColor = Color.White;
                } else {
                    continueButton.FillColor = Color.White;
                    newGameButton.FillColor = new Color(0, 64, 88);
                }
                this._win.DispatchEvents();
                this._win.Clear();
                this._win.Draw(title);
                this._win.Draw(continueButton);
                this._win.Draw(newGameButton);
                this._win.Display();
            }
            // Continue tries the save file; if loading fails, a new game starts.
            if (!keyDown) {
                this.loadGame();
            }
            this.run = true;
            this._music.Stop();
            this.PlayMusic("audio/track_7.wav");
            this._music.Play();
            bool debugRoom;
            do {
                debugRoom = false;
                try {
                    // while the game is running, loop draw and display
                    while (this.run) {
                        // 60 times per second update events
                        this._win.DispatchEvents();
                        // when the game isn't paused update the gamestate.
                        if (!this.pause) {
                            this.loop();
                        }
                        // Rendering still runs while paused, so messages and the pause state stay on
                        // screen.
                        this.render();
                    }
                    this.gameOver();
                } catch (Exception e) {
                    Console.WriteLine("Entering Debug Room...");
                    Console.WriteLine(e);
                    this.pause = false;
                    this._manager.currentLevel = 0;
                    this._player._sprite.Position = this._manager.getLevel()._dscVec;
                    this._player._sprite.Color = Color.White;
                    this._player.restoreHP(this._player._maxHP - this._player._hp);
                    debugRoom = true;
                }
            } while (debugRoom);
        }
        /// <summary>
        /// let player move around
        /// Set the Floor
        /// change Floors
        /// get player input
        /// Check attacks
        /// Check collisons
        /// </summary>
        private void loop() {
            // Past floor index 4 the game-over screen runs inside the loop, and gameOver()
            // then starts a fresh title menu from there.
            if (this._manager.currentLevel > 4) {
                this.gameOver();
            }
            this.getPlayerInput();
            this._player._main.action();
            this._player._seconday.action();
            this._player.loop();
            // The player's tint is reset to white once the level has at most one monster left.
            if (this._manager.getLevel()._horde.Count <= 1) {
                this._player._sprite.Color = Color.White;
            }
            this.checkAttack();
            this._player.checkcollison(this._manager.getFloorEnemies());
            this._manager.getLevel().loop();
            // level based events
            // generate starting events at that location and monster 
            for (int i = 0; i < this._manager.getLevel()._horde.Count; i++) {
                // Every monster acts each frame, and is given the player's position after this
                // frame's movement.
                this._manager.getLevel()._horde[i].action(this._player._sprite.Position);
            }
            // text updates
            this._textBuffer.writeHealth(this._player.getPlayerHP());
            this._textBuffer.writeLevel(this._manager.getLevelNumber());
            this._textBuffer.writeMoney(this._player._money);
            // update minimap
            this.updateMiniMap();
            // updates the item pictures
            this._player.getCurrentItem()._sprite.Position = this._item1.Position;
            this._player._seconday._sprite.Position = this._item2.Position;
            if (this._bossMode) {
                // In boss mode the camera eases toward _bossLock by 0.5 world pixels per axis per
                // frame instead of following the player.
                float _middleX = this._view.Center.X;
                float _middleY = this._view.Center.Y;
                if (_middleX < this._bossLock.X) {
                    _middleX += 0.5f;
                } else if (_middleX > this._bossLock.X) {
                    _middleX -= 0.5f;
                }
                if (_middleY < this._bossLock.Y) {
                    _middleY += 0.5f;
                } else if (_middleY > this._bossLock.Y) {
                    _middleY -= 0.5f;
                }
                this._view.Center = new Vector2f(_middleX, _middleY);
            } else if (this._restore) {
                float _middleX = this._view.Center.X;
                float _middleY = this._view.Center.Y;
                if (_middleX < this._player._sprite.Position.X) {
                    _middleX += 0.5f;
                } else if (_middleX > this._player._sprite.Position.X) {
                    _middleX -= 0.5f;
                }
                if (_middleY < this._player._sprite.Position.Y) {
                    _middleY += 0.5f;
                } else if (_middleY > this._player._sprite.Position.Y) {
                    _middleY -= 0.5f;
                }
                this._view.Center = new Vector2f(_middleX, _middleY);
                // The camera moves in 0.5 steps, so this only matches when both player coordinates
                // sit on a 0.5 grid from the camera start; otherwise the camera goes back and
                // forth by half a pixel around the player and _restore stays set.
                if (this._view.Center == this._player._sprite.Position) {
                    this._restore = false;
                }
            }
            // This runs after the easing above, so in store mode the camera is always pinned to
            // the store view.
            if (this._storeMode) {
                this._view.Center = new Vector2f(728, 184);
            }
            // The manager raises up or down when the floor changes; the player is put on that
            // floor's arrival point and the flag is cleared, so this happens only once per change.
            if (this._manager.up) {
                this._player._sprite.Position = this._manager.getLevel()._ascVec;
                this._manager.up = false;
            }
            if (this._manager.down) {
                this._player._sprite.Position = this._manager.getLevel()._dscVec;
                this._manager.down = false;
            }
        }
        /// <summary>
        /// rendering of objects to the screen
        /// gets the floor
        /// get the collection
        /// get the npc
        /// gets the player
        /// gets the enemies
        /// draws the menus
        /// draws the items
        /// draws the text
        /// displays the floor
        /// </summary>
        private void render() {
            // quake mode view updates
            if (this._earthquakeMode) {
                // The camera shakes 3 pixels to each side of _bossLock, switching sides every 150
                // ms. It uses the boss lock, so a quake only makes sense after engageBossMode has
                // set it.
                if (this._effectsClock.ElapsedTime.AsMilliseconds() >= 150) {
                    if (this._leftSide) {
                        this._view.Center = new Vector2f(this._bossLock.X - 3, this._bossLock.Y);
                    } else {
                        this._view.Center = new Vector2f(this._bossLock.X + 3, this._bossLock.Y);
                    }
                    this._leftSide = !this._leftSide;
                    this._effectsClock.Restart();
                }
            }
            // if player should be falling render the game differently
            if (this.falling) {
                this._view.Center = this._fallTarget;
                // The player drops 5 pixels per frame from 300 above the target, so 300 / 5 = 60
                // frames land exactly on the target. The equality check below depends on that
                // offset being a multiple of 5.
                this._playerFall = new Vector2f(this._playerFall.X, this._playerFall.Y + 5f);
                this._player._sprite.Position = this._playerFall;
                this._direction = 0;
                // Exact float comparison; this works only because the fall covers a whole number
                // of 5-pixel steps.
                if (this._player._sprite.Position == this._fallTarget) {
                    this.falling = false;
                }
            }
            // set the game view
            _win.SetView(_view);
            _win.Clear();
            // render the tiles
            this._manager.render();
            // show the collectible items
            foreach (Ascension.collect.Interactables item in this._manager.getLevel()._collect) {
                _win.Draw(item._sprite);
            }
            // show npcs
            foreach (Ascension.npcs.NPC npc in this._manager.getLevel()._npc) {
                _win.Draw(npc._sprite);
            }
            // show player
            _win.Draw(this._player._sprite);
            foreach (Ascension.enemy.Monster monster in this._manager.getFloorEnemies()) {
                _win.Draw(monster._sprite);
            }
            // Sword Attack
            if (this.attack) {
                this._win.Draw(this._sword);
            }
            // set the default view
            this._win.SetView(this._win.DefaultView);
            // render the upper menu
            _win.Draw(this._menu1);
            // render the lower menu
            _win.Draw(this._menu2);
            // render the two empty item containers
            _win.Draw(this._item1);
            _win.Draw(this._player.getCurrentItem()._sprite);
            _win.Draw(this._item2);
            _win.Draw(this._item2Count);
            _win.Draw(this._player._seconday._sprite);
            // render the text
            RectangleShape[,] buffer = this._textBuffer.getBuffer();
            // GetUpperBound is inclusive, so the loops use <=.
            int indexXMax = buffer.GetUpperBound(0);
            int indexYMax = buffer.GetUpperBound(1);
            for (int indexX = buffer.GetLowerBound(0); indexX <= indexXMax; indexX++) {
                for (int indexY = buffer.GetLowerBound(1); indexY <= indexYMax; indexY++) {
                    _win.Draw(buffer[indexX, indexY]);
                }
            }
            // render the marker
            _win.Draw(this._marker);
            // messages to the screen
            if (this.showMessage) {
                this._win.Draw(this._message);
                foreach (RectangleShape box in this._engineText) {
                    this._win.Draw(box);
                }
                // Drawing a message sets pause, so loop() stops until Z clears both showMessage
                // and pause in OnKeyPress.
                this.pause = true;
            }
            _win.Display();
        }
        /// <summary>
        /// player input checks
        /// </summary>
        private void getPlayerInput() {
            // While the camera is returning after a boss fight, input is ignored completely and
            // the player can't move or attack.
            if (this._restore) { } else {
                // Move the player in the direction
                float _xPos = this._player._sprite.Position.X;
                float _yPos = this._player._sprite.Position.Y;
                // check player movment
                if (Keyboard.IsKeyPressed(Keyboard.Key.Down) && !this.attack) {
                    this._direction = 0;
                    // speed builds up but is never used to move; every step moves by maxSpeed,
                    // which is 1 pixel per frame.
                    if (this.speed < maxSpeed) {
                        this.speed += 0.1f;
                    }
                    // checkMove is asked about the current position before the step; setting cheat
                    // skips the wall check.
                    if (this._manager.checkMove(this._player._sprite.Position, this._direction) || cheat) {
                        _yPos += maxSpeed;
                    }
                } else if (Keyboard.IsKeyPressed(Keyboard.Key.Up) && !this.attack) {
                    this._direction = 1;
                    if (this.speed < maxSpeed) {
                        this.speed += 0.1f;
                    }
                    if (this._manager.checkMove(this._player._sprite.Position, this._direction) || cheat) {
                        _yPos -= maxSpeed;
                    }
                } else if (Keyboard.IsKeyPressed(Keyboard.Key.Left) && !this.attack) {
                    this._direction = 2;
                    if (this.speed < maxSpeed) {
                        this.speed += 0.1f;
                    }
                    if (this._manager.checkMove(this._player._sprite.Position, this._direction) || cheat) {
                        _xPos -= maxSpeed;
                    }
                } else if (Keyboard.IsKeyPressed(Keyboard.Key.Right) && !this.attack) {
                    this._direction = 3;
                    if (this.speed < maxSpeed) {
                        this.speed += 0.1f;
                    }
                    if (this._manager.checkMove(this._player._sprite.Position, this._direction) || cheat) {
                        _xPos += maxSpeed;
                    }
                } else {
                    this.speed = 0f;
                }
                // check attack pressed
                if (Keyboard.IsKeyPressed(Keyboard.Key.X)) {
                    this.attack = true;
                    switch (this._direction) {
                        case (0):
                            this._sword.TextureRect = this._player._swordFrames[0];
                            this._sword.Position = new Vector2f(this._player._sprite.Position.X, this._player._sprite.Position.Y + 16);
                            break;
                        case (1):
                            this._sword.TextureRect = this._player._swordFrames[1];
                            this._sword.Position = new Vector2f(this._player._sprite.Position.X, this._player._sprite.Position.Y - 16);
                            break;
                        case (2):
                            this._sword.TextureRect = this._player._swordFrames[2];
                            this._sword.Position = new Vector2f(this._player._sprite.Position.X - 16, this._player._sprite.Position.Y);
                            break;
                        case (3):
                            this._sword.TextureRect = this._player._swordFrames[3];
                            this._sword.Position = new Vector2f(this._player._sprite.Position.X + 16, this._player._sprite.Position.Y);
                            break;
                    }
                } else {
                    this.attack = false;
                }
                // translates based on where the player is alowed to coordinates
                this._player._sprite.Position = new Vector2f((_xPos), (_yPos));

                // view updates
                if (!this._bossMode && !this._restore && !this._storeMode && !this._earthquakeMode && !this.falling) {
                    // translate the view with the player
                    this._view.Center = this._player._sprite.Position;
                }
            }
        }
        /// <summary>
        /// update the mini map for the player
        /// </summary>
        private void updateMiniMap() {
            float _xPos = this._player._sprite.Position.X;
            float _yPos = this._player._sprite.Position.Y;
            // reduce the coordinate to its 16 pixel tile
            _xPos = (_xPos - (_xPos % 16)) / 16;
            _yPos = (_yPos - (_yPos % 16)) / 16;
            // The tile index is scaled into the minimap panel, starting at 772,432, assuming 90
            // tiles by 70 tiles; for example tile x 45 gives 772 + 45/90 * 248 = 896. Only the
            // lower edge is clamped, so a position past the far edge spills out of the panel.
            float drawPosX = 772f + _xPos / 90f * 248f;
            float drawPosY = 432f + _yPos / 70f * 140f - 2f;
            if (drawPosX < 772f) {
                drawPosX = 772f;
            }
            if (drawPosY < 432f) {
                drawPosY = 432f;
            }
            this._marker.Position = new Vector2f(drawPosX, drawPosY);
        }
        /// <summary>
        /// On closed event responce to window events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnClosed(object sender, EventArgs e) {
            // will need the main shape for the calls
            RenderWindow _win = (RenderWindow)sender;
            // Close the window
            _win.Close();
            // Exit the entire application
            Environment.Exit(0);
        }
         /// <summary>
        /// on window gained focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gainFocus(object sender, EventArgs e) {
            // Will need the render window for the calls.
            RenderWindow _win = (RenderWindow)sender;
            Console.WriteLine("Window Gained Focus!");
            // for the effect of pausing the game.
            this.pause = false;
            this._music.Play();
        }
        /// <summary>
        /// on window lost focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lostFocus(object sender, EventArgs e) {
            this.pause = true;
            this._music.Pause();
            Console.WriteLine("Window Lost Focus!");
        }
        /// <summary>
        /// on key Release event responce to window events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyRelease(object sender, KeyEventArgs e) {
            // L prints the player's position rounded down to a tile corner, for debugging.
            if (e.Code == Keyboard.Key.L) {
                float _xpos = this._player._sprite.Position.X;
                float _ypos = this._player._sprite.Position.Y;
                float _xcell = (_xpos - (_xpos % 16));
                float _ycell = (_ypos - (_ypos % 16));
                Console.WriteLine("Player Position: " + _xcell + ", " + _ycell);
            }
            if (e.Code == Keyboard.Key.M) {
                // Mute stops the music; PlaySound checks the same flag before playing an effect.
                this.mute = !this.mute;
                if (!this.mute) {
                    this._music.Play();
                } else {
                    this._music.Stop();
                }
                Console.WriteLine("Audio Muted: " + this.mute.ToString());
            }
            // if the P button is pressed pause the game
            if (e.Code == Keyboard.Key.P) {
                this.pause = !this.pause;
                if (pause) {
                    this._music.Pause();
                } else {
                    // Unpausing restarts the music only when it is not muted.
                    if (!this.mute) {
                        this._music.Play();
                    }
                }
                if (this.pause) {
                    Console.WriteLine("Game Paused!");
                } else {
                    Console.WriteLine("Game Unpaused!");
                }
            }
            // if the escape button is pressed, close the game!
            if (e.Code == Keyboard.Key.Escape) {
                // Close the current window
                this._win.Close();
                // Exit the entire application
                Environment.Exit(0);
            }
        }

        private void OnKeyPress(object sender, KeyEventArgs e) {
            if (e.Code == Keyboard.Key.Z) {
                this.showMessage = false;
                this.pause = false;
                // Closing a message resumes music only if it was paused, so music that was stopped
                // by mute stays stopped.
                if (this._music.Status == SoundStatus.Paused) {
                    this._music.Play();
                }
            }
        }
        /// <summary>
        /// check the collison of the sword against the enemies
        /// </summary>
        private void checkAttack() {
            if (!this.attack) { } else {
                List<Ascension.enemy.Monster> _enemies = this._manager.getLevel()._horde;
                // Each frame the sword overlaps a monster counts as a hit for 2, so holding the
                // attack deals damage every frame.
                for (int i = 0; i < _enemies.Count; i++) {
                    if (this._sword.GetGlobalBounds().Intersects(_enemies[i]._sprite.GetGlobalBounds())) {
                        _enemies[i].hit(2);
                    }
                }
            }
        }
        /// <summary>
        /// display a message on the screen
        /// </summary>
        /// <param name="message"> the message to be string to be read to audiance</param>
        /// <param name="startPos"> where in the buffer to be read from </param>
        public void displayMessage(String message, int startPos) {
            char[] _chars = message.ToUpper().ToCharArray();
            // Every cell is cleared to a space first so a shorter message leaves no letters from
            // the previous one.
            foreach (RectangleShape square in this._engineText) {
                square.TextureRect = this._mapper[' '];
            }
            // No bounds check: startPos plus the message length must stay within the 3 * 46 = 138
            // cells, or the index throws. Each character, after ToUpper, must be a key of _mapper
            // (A-Z, 0-9, '-', ' ', '!'), or the lookup throws.
            int _index = 0;
            // The buffer is row-major, 46 cells per row; for example startPos 46 starts the second
            // row, and a message that runs past the end of a row wraps to the next one.
            for (int i = startPos; i < (startPos + _chars.Length); i++) {
                this._engineText[i].TextureRect = this._mapper[_chars[_index]];
                _index++;
            }
            this.showMessage = true;
            this.action = true;
        }
        /// <summary>
        /// play a sound if audio is enabled
        /// </summary>
        /// <param name="track">number which refferences a soundbuffer</param>
        public void PlaySound(byte track, bool pause) {
            // only play the sound when the audio is enabled
            if (this.mute) { } else {
                // generate the sound based on the buffer in the sound library
                Sound _sound = new Sound(this._soundLibrary[track]);
                if (pause) {
                    this._music.Pause();
                }
                _sound.Volume = 50f;
                _sound.Play();
            }
        }
        /// <summary>
        /// plays music based on a filename as string
        /// </summary>
        /// <param name="filename">filename as string</param>
        public void PlayMusic(String filename) {
            // The old track is stopped before the field is replaced, so two tracks never play at
            // once.
            if (this._music != null) {
                this._music.Stop();
            }
            this._music = new Music(filename);
            this._music.Loop = true;
            this._music.Play();
        }
        /// <summary>
        /// saves the game to the local filesystem
        /// </summary>
        public void saveGame() {
            // Any failure is only written to the console, and a half-written save file may be left
            // behind. The stream is not closed if Serialize throws.
            try {
                Save save = new Save(this);
                FileStream f = new FileStream("ascension.sav", FileMode.Create);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(f, save);
                Console.WriteLine("File Saved!");
                f.Close();
            } catch (Exception e) {
                Console.WriteLine("Error Saving: " + e.Message);
            }
        }
        /// <summary>
        /// enter the store
        /// </summary>
        public void enterStore() {
            // The floor and position are saved here, and exitStore restores them. The store lives
            // on level 0, at 664,112.
            this.levelReturn = this._manager.currentLevel;
            this.returnLocation = this._player._sprite.Position;
            this._player._sprite.Position = new Vector2f(166 * 4, 28 * 4);
            this._direction = 0;
            this._manager.currentLevel = 0;
            this._storeMode = true;
            this.PlayMusic("audio/Shop.wav");
        }
        /// <summary>
        /// exit the store
        /// </summary>
        public void exitStore() {
            this._storeMode = false;
            this.PlayMusic("audio/track_7.wav");
            this._manager.currentLevel = this.levelReturn;
            // The player comes back one tile below where they entered, presumably so they don't
            // step straight back into the entrance.
            this._player._sprite.Position = new Vector2f(returnLocation.X, returnLocation.Y + 16);
            this._direction = 0;
        }
        /// <summary>
        /// Loads the game from a save file if one exists
        /// </summary>
        private void loadGame() {
            try {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder lets in only the game's own types, primitives and string. Anything
                // else throws, and the catch below reports that as a failed load.
                bf.Binder = new SaveBinder();
                FileStream f = new FileStream("ascension.sav", FileMode.Open);
                Save save = (Save)bf.Deserialize(f);
                Console.WriteLine("File Loaded; Currently on Floor " + save._level);
                this._player._maxHP = save._maxHealth;
                this._player._hp = save._health;
                this._player._money = save._money;
                // Floors are created in order up to the saved one before currentLevel is set, so
                // getLevel() finds that floor. If loading fails partway, the state may already be
                // partly changed.
                for (int i = 2; i <= save._level; i++) {
                    this._manager.nextLevel();
                }
                this._manager.currentLevel = save._level;
                this._player._sprite.Position = this._manager.getLevel()._ascVec;
                f.Close();
            } catch {
                Console.WriteLine("Failed to Load File!");
            }
        }
        /// <summary>
        /// limits the types a save file may contain to the game's own types and primitives
        /// </summary>
        private sealed class SaveBinder : SerializationBinder {
            /// <summary>
            /// Types that can't be resolved are turned down the same way as types that aren't
            /// allowed.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName) {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null && (type.Assembly == typeof(Save).Assembly || type.IsPrimitive || type == typeof(string))) {
                    return type;
                }
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
        }
        public void fadeOut() {
        }
        /// <summary>
        /// engage boss mode and stop panning the camera
        /// </summary>
        public void engageBossMode() {
            this._bossMode = true;
            Console.WriteLine("Beginning Boss Fight...");
            // Floor numbers 4 and 8 each have their own camera lock; for example 69.5 * 16 = 1112.
            // On floor 4 two tiles are also changed, and any other floor only sets boss mode.
            switch (this._manager.getLevelNumber()) {
                case (4):
                    this.PlayMusic("audio/boss_0_theme.wav");
                    this._bossLock = new Vector2f(69.5f * 16, 7.5f * 16);
                    this._manager.changeTile(new Vector2f(61 * 16, 3 * 16), 15);
                    this._manager.changeTile(new Vector2f(61 * 16, 4 * 16), 15);
                    break;
                case (8):
                    this.PlayMusic("audio/boss_0_theme.wav");
                    this._bossLock = new Vector2f(45.5f * 16, 16.5f * 16);
                    break;
            }
        }
        /// <summary>
        /// diengage boss mode and start panning the camera again
        /// </summary>
        public void disableBossMode() {
            this._bossMode = false;
            this._restore = true;
            Console.WriteLine("Boss Mode Exited!");
            this.PlayMusic("audio/track_7.wav");
            switch (this._manager.getLevelNumber()) {
                case (4):
                    this._manager.changeTile(new Vector2f(68 * 16, 13 * 16), 6);
                    this._manager.changeTile(new Vector2f(69 * 16, 13 * 16), 6);
                    this._manager.changeTile(new Vector2f(70 * 16, 13 * 16), 6);
                    // Boss segments are removed while the list is being walked, and i is stepped
                    // back after each removal so the next item is not skipped.
                    for (int i = 0; i < this._manager.getLevel()._horde.Count; i++) {
                        if (this._manager.getLevel()._horde[i] is enemy.Boss0.Segment) {
                            this._manager.getLevel()._horde.RemoveAt(i);
                            i--;
                        }
                    }
                    break;
                case (8):
                    break;
            }
        }
        /// <summary>
        /// the game over screen
        /// </summary>
        private void gameOver() {
            this._music.Stop();
            RectangleShape[] _gameOverMessage = new RectangleShape[11];
            char[] _text = { '-', 'G', 'A', 'M', 'E', ' ', 'O', 'V', 'E', 'R', '-' };
            for (int index = 0; index < 11; index++) {
                _gameOverMessage[index] = new RectangleShape(new Vector2f(16,16));
                _gameOverMessage[index].Texture = new Texture("textures/font.png");
                _gameOverMessage[index].Position = new Vector2f(432 + 16 * index, 280);
                _gameOverMessage[index].TextureRect = this._textBuffer._mapper[_text[index]];
                _gameOverMessage[index].FillColor = new Color(168,16,0);
            }
            Clock _counter = new Clock();
            // The game-over screen spins in a loop for 5 seconds while still handling window
            // events, then resets the game.
            while (_counter.ElapsedTime.AsSeconds() <= 5) {
                this._win.DispatchEvents();
                this._win.Clear();
                foreach (RectangleShape letter in _gameOverMessage) {
                    this._win.Draw(letter);
                }
                this._win.Display();
            }
            // initalization() replaces the window event handlers, so each handler still runs once
            // per event.
            this.initalization();
            this.ascension();
        }
        /// <summary>
        /// return the state of boss mode, true for engaged, false for disabled
        /// </summary>
        /// <returns>bool for boss mode</returns>
        public bool bossMode() {
            return this._bossMode;
        }
        /// <summary>
        /// start the earthquake
        /// </summary>
        public void startQuake() {
            this._earthquakeMode = true;
            this._effectsClock.Restart();
        }
        /// <summary>
        /// stop the earthquake
        /// </summary>
        public void stopQuake() {
            this._earthquakeMode = false;
            this._view.Center = this._bossLock;
        }
        public void playerFell() {
            this.falling = true;
            this._manager.currentLevel -= 1;
            this._fallTarget = this._player._sprite.Position;
            // The fall starts 300 pixels above the landing point, and render() moves the player
            // down until they meet. The level index is lowered before the fall, so the landing
            // happens on the floor below.
            this._playerFall = new Vector2f(this._fallTarget.X, this._fallTarget.Y - 300f);
            this.PlaySound(3, false);
        }
    }
}
