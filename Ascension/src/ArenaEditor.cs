/*
 * Runs a custom-arena editor whose screens are chosen by the integer state field: 0 picks one of
 * ten arena slots, 1 shows that slot's options menu, 2 is the block-by-block map editor and 3
 * plays a test of the map. The update and draw methods dispatch on that field, and each screen
 * moves on by calling the next screen's set-up or enter method. The selected slot is never copied;
 * options, editing, testing, saving and naming all read it through
 * arenaSlotSelectionTitle.getSelection. The two menus slide vertically through
 * GameSetUp.updateYDown and updateYUp with one shared velocity field, and most screen changes wait
 * until a slide finishes. Edits write into the slot's data grid, indexed [row, column], and into
 * Game1.blockEngine.foregroundBlocks, indexed [column, row], so both stay in step.
 */
#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using MyFirstLibrary;
using System.Threading;
#endregion

namespace Ascension
{
    public class ArenaEditor
    {
        #region Fields
        /// <summary>
        /// Which screen update and draw run: 0 slot selection, 1 slot options, 2 main editor, 3 map
        /// tester.
        /// </summary>
        private int state;
        /// <summary>
        /// Always ten slots, created in the constructor. An index into this array is the same as an
        /// index into the slot selection menu's entries.
        /// </summary>
        private ArenaEditorData[] arenas;
        /// <summary>
        /// Label shown for any slot that is inactive or has no title.
        /// </summary>
        private string noData = "EMPTY";

        // Slot Selection
        private Texture2D arenaSlotSelectionBorder;
        private Vector2 arenaSlotSelectionPos;
        private StandardMenuScreen arenaSlotSelectionTitle;
        /// <summary>
        /// One speed value shared by both sliding menus. Every enter, return and reset method sets
        /// it back to 0, so a slide never starts with speed left over from the last one.
        /// </summary>
        float velocity;
        /// <summary>
        /// 0 slides in, 1 takes input, 2 slides out back to the game-type menu, 3 slides out into
        /// slot options.
        /// </summary>
        private int arenaSlotSelectionState;

        // Slot Options
        private Texture2D slotOptionsBorder;
        private Vector2 slotOptionsPos;
        private StandardMenuScreen slotOptions;
        /// <summary>
        /// True from opening the on-screen keyboard until its result is read, so a second keyboard
        /// request cannot be started meanwhile.
        /// </summary>
        private bool waitingForResult;
        /// <summary>
        /// 0 slides in, 1 takes input, 2 slides out to slot selection, 3 slides out to the editor,
        /// 4 waits for the name keyboard, 5 slides out to the map tester.
        /// </summary>
        private int slotOptionsState;
        /// <summary>
        /// Alpha and R, G, B are always set to the same value, in steps of 5. Starting from 255,
        /// fifty-one steps reach exactly 0, so the byte never wraps. Slot options, the editor intro
        /// and the tester intro all share this fade.
        /// </summary>
        private Color titleColor = Color.White;

        // Main Editor
        private Texture2D editorHUD, editorHUD2, editorHUD3;
        private Vector2 editorHUDPos, editorHUD2Pos, editorHUD3Pos;
        private Texture2D cursor;
        /// <summary>
        /// Half the cursor texture's size, used to centre the cursor on a grid cell.
        /// </summary>
        private Vector2 cursorPos, cursorOrigin;
        /// <summary>
        /// Cursor cell on the block grid, plus the position in placeableBlocks of the block that A
        /// will place.
        /// </summary>
        private int currentBlockX, currentBlockY, currentBlockIndex;
        /// <summary>
        /// Ghost preview block drawn at the cursor. Its reference is the id that will be placed,
        /// and it is compared with the cell's reference before placing.
        /// </summary>
        private Block currentBlock = new Block();
        /// <summary>
        /// Pulsing tint for the ghost block, with alpha moving between 100 and 255.
        /// </summary>
        private Color currentBlockColor = Color.White;
        private int mainEditorState;
        private Vector2 currentBlockDescriptionPos;
        private Vector2 block1Pos, block2Pos;
        /// <summary>
        /// Block ids that can be placed, in the order the triggers cycle through them (33 entries).
        /// The chosen value is written straight into the arena's data grid.
        /// </summary>
        private int[] placeableBlocks = new int[] { 3, 2, 4, 10, 101, 102, 103, 104, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 5, 6, 50, 51, 52, 53, 8, 9, 99, 23, 24, 25, 26 };

        // Map Test
        int mapTesterState;
        /// <summary>
        /// Direction of the ghost block's pulse: true means alpha is falling.
        /// </summary>
        bool fade = true;
        float currentBlockDescritionScale = 1.0f;

        /// <summary>
        /// Number of active slots, recounted on each customArenaPresent call.
        /// </summary>
        public int mapCount;
        /// <summary>
        /// Set true by setUpMapTester and false by setUpMainEditor. drawSlotOptions reads it to
        /// choose what to draw behind the menu while the title fades.
        /// </summary>
        private bool testing;
        #endregion

        #region CreatorInitialize
        /// <summary>
        /// Builds the ten empty slots before loading the menus, so the slot menu's ten entries and
        /// the array line up from the start.
        /// </summary>
        public ArenaEditor( ContentManager Content )
        {
            arenas = new ArenaEditorData[10];
            for ( int i = 0; i < arenas.Length; i++ )
            {
                arenas[i] = new ArenaEditorData();
            }
            loadArenaSlotSelection( Content );
            loadSlotOptions( Content );
            loadMainEditor( Content );
        }
        #endregion

        #region GlobalLoadSave
        /// <summary>
        /// Reads a count byte, then fills slots 0 to count-1 in order. save writes only active
        /// slots and packs them together, so slots are renumbered on reload. For example, if only
        /// slots 2 and 7 were active, they come back as slots 0 and 1. The loop expects a count of
        /// at most ten.
        /// </summary>
        public void load( BinaryReader br )
        {
            byte arenaCount = br.ReadByte();
            for ( int i = 0; i < arenaCount; i++ )
            {
                arenas[i].load( br );
            }
        }
        /// <summary>
        /// Writes the number of active slots, then each active slot in index order. Inactive slots
        /// leave nothing in the stream, which is the format load reads back.
        /// </summary>
        public void save( BinaryWriter bw )
        {
            byte activeArenas = 0;
            for ( int i = 0; i < arenas.Length; i++ )
            {
                if ( arenas[i].active )
                {
                    activeArenas++;
                }
            }
            bw.Write( activeArenas );
            for ( int i = 0; i < arenas.Length; i++ )
            {
                if ( arenas[i].active )
                {
                    arenas[i].save( bw );
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// The order matters: reset sets state, the game switches into editor mode, and then the
        /// slot menu is reset and starts its slide down from above the screen.
        /// </summary>
        public void openEditor()
        {
            reset();
            Game1.gameState = Game1.GameState.levelEditor;
            enterArenaSlotSelection();
        }
        /// <summary>
        /// Puts the editor back on the slot selection screen.
        /// </summary>
        public void reset()
        {
            state = 0;
            for ( int i = 0; i < arenas.Length; i++ )
            {
                if ( arenas[i].active )
                {

                }
            }
        }
        #endregion
        #region Update and Draw
        /// <summary>
        /// Runs only the update for the current screen. Each screen's update changes state itself
        /// when it hands over to the next screen.
        /// </summary>
        public void update( GameTime gameTime )
        {
            switch ( state )
            {
                case ( 0 ): // Arena Slot Selection
                    updateArenaSlotSelection( gameTime );
                    break;
                case ( 1 ): // Slot Options
                    updateSlotOptions( gameTime );
                    break;
                case ( 2 ): // Main Editor
                    updateMainEditor( gameTime );
                    break;
                case ( 3 ):
                    updateMapTester( gameTime );
                    break;
            }
        }
        /// <summary>
        /// Only slot selection is wrapped in a Begin/End pair here. The slot options and main
        /// editor draw methods open and close their own batches, and the tester leaves its drawing
        /// to gameplay.
        /// </summary>
        public void draw( SpriteBatch sb )
        {
            switch ( state )
            {
                case ( 0 ):
                    Game1.titleScreen.drawBackground( sb );
                    sb.Begin();
                    drawArenaSlotSelection( sb );
                    sb.End();
                    break;
                case ( 1 ):
                    drawSlotOptions( sb );
                    break;
                case ( 2 ):
                    drawMainEditor( sb );
                    break;
                case ( 3 ):
                    drawMapTester( sb );
                    break;
            }
        }
        /// <summary>
        /// Counts active slots, stores the count in mapCount, and reports whether there is at least
        /// one.
        /// </summary>
        public bool customArenaPresent()
        {
            mapCount = 0;
            for ( int i = 0; i < arenas.Length; i++ )
            {
                if ( arenas[i].active )
                {
                    mapCount++;
                }
            }
            return mapCount > 0;
        }
        /// <summary>
        /// position counts active slots only. For example, with slots 1, 4 and 6 active, position 2
        /// returns slot 6. As a side effect it sets the gameplay arena type from the slot's pacman
        /// flag: true means looped, false means sky island.
        /// </summary>
        public ArenaEditorData getCustomArena( int position )
        {
            int count = 0;
            for ( int i = 0; i < arenas.Length; i++ )
            {
                if ( arenas[i].active )
                {
                    if ( count == position )
                    {
                        Game1.gamePlay.customArenaType = arenas[i].pacman ? Gameplay.CustomArenaType.looped : Gameplay.CustomArenaType.skyIsland;
                        return arenas[i];
                    }
                    count++;
                }
            }
            // If position is past the last active slot, the method falls back to slot 0, whether
            // or not that slot is active.
            Game1.gamePlay.customArenaType = arenas[0].pacman ? Gameplay.CustomArenaType.looped : Gameplay.CustomArenaType.skyIsland;
            return arenas[0];
        }
        #endregion
        #region ArenaSlotSelection
        /// <summary>
        /// Text anchor: horizontally centred on the border and 53.5% of the way down it. It is
        /// recomputed from the border's current position on every call, so the text follows the
        /// slide.
        /// </summary>
        private Vector2 getArenaSlotSelectionStringVect()
        {
            return new Vector2( arenaSlotSelectionPos.X + arenaSlotSelectionBorder.Width * 0.5f, arenaSlotSelectionPos.Y + arenaSlotSelectionBorder.Height * 0.535f );
        }
        private void loadArenaSlotSelection( ContentManager Content )
        {
            arenaSlotSelectionBorder = Content.Load<Texture2D>( "Menus/saveSlotBorder" );
            // The border starts centred horizontally and one full height above the screen, hidden
            // until the intro slides it down to y = 0.
            arenaSlotSelectionPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - arenaSlotSelectionBorder.Bounds.Width * 0.5f;
            arenaSlotSelectionPos.Y = -arenaSlotSelectionBorder.Height;
            // Ten placeholder entries, one per slot. updateArenaNameStrings replaces them whenever
            // the menu is reset or returned to.
            arenaSlotSelectionTitle = new StandardMenuScreen( new string[10] { noData, noData, noData, noData, noData, noData, noData, noData, noData, noData }, Game1.font, 0.5f, getArenaSlotSelectionStringVect(), 1 );
        }
        /// <summary>
        /// A full reset that also resets the menu itself. It is used on a fresh entry from outside
        /// the editor.
        /// </summary>
        private void resetArenaSlotSelection()
        {
            arenaSlotSelectionTitle.reset();
            arenaSlotSelectionState = 0;
            arenaSlotSelectionPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - arenaSlotSelectionBorder.Bounds.Width * 0.5f;
            arenaSlotSelectionPos.Y = -arenaSlotSelectionBorder.Height;
            velocity = 0;
            updateArenaNameStrings();
        }
        /// <summary>
        /// A slot shows its title only if it is active and the title is non-empty. A slot that has
        /// been named but never saved therefore still shows EMPTY.
        /// </summary>
        private void updateArenaNameStrings()
        {
            for ( int i = 0; i < arenas.Length; i++ )
            {
                if ( arenas[i].active )
                {
                    if ( arenas[i].title != "" && arenas[i].title != null )
                    {
                        arenaSlotSelectionTitle.changeString( arenas[i].title, i, getArenaSlotSelectionStringVect() );
                    }
                    else
                    {
                        arenaSlotSelectionTitle.changeString( noData, i, getArenaSlotSelectionStringVect() );
                    }
                }
                else
                {
                    arenaSlotSelectionTitle.changeString( noData, i, getArenaSlotSelectionStringVect() );
                }
            }
        }
        private void enterArenaSlotSelection()
        {
            resetArenaSlotSelection();
            state = 0;
        }
        /// <summary>
        /// Same as the reset, but it does not reset the menu, so the slot that was being edited
        /// stays highlighted on return.
        /// </summary>
        private void returnToArenaSlotSelection()
        {
            arenaSlotSelectionState = 0;
            arenaSlotSelectionPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - arenaSlotSelectionBorder.Bounds.Width * 0.5f;
            arenaSlotSelectionPos.Y = -arenaSlotSelectionBorder.Height;
            velocity = 0;
            updateArenaNameStrings();
            state = 0;
        }
        /// <summary>
        /// Intro and exit states only slide the border. The active state takes input from every
        /// active player, and any of them may drive the menu.
        /// </summary>
        private void updateArenaSlotSelection( GameTime gameTime )
        {
            switch ( arenaSlotSelectionState )
            {
                case ( 0 ): // Intro
                    // Slides the border down toward y = 0 and becomes active only when the slide
                    // reports it has finished.
                    if ( GameSetUp.updateYDown( gameTime, ref arenaSlotSelectionPos, ref velocity, 0 ) )
                    {
                        arenaSlotSelectionState = 1;
                    }
                    arenaSlotSelectionTitle.updateAllStringPositions( getArenaSlotSelectionStringVect() );
                    break;
                case ( 1 ): // Active
                    for ( int i = 0; i < Game1.players.Length; i++ )
                    {
                        if ( Game1.players[i].active )
                        {
                            // If the menu's own update returns true, only the sound plays. In that
                            // frame, B, A and Start are not checked for this player.
                            if ( arenaSlotSelectionTitle.update( Game1.controllingPlayers, i ) )
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.B ) )
                            {
                                GameSoundEffects.select.Play();
                                // B slides the menu up and leaves the editor. A or Start slides it
                                // up and opens the highlighted slot.
                                arenaSlotSelectionState = 2;
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.A ) || Game1.controllingPlayers.buttonPressed( i, Buttons.Start ) )
                            {
                                GameSoundEffects.select.Play();
                                arenaSlotSelectionState = 3;
                            }
                        }
                    }
                    arenaSlotSelectionTitle.updateAllStringPositions( getArenaSlotSelectionStringVect() );
                    break;
                case ( 2 ): // Exit
                    // The exit slides back up to one border height above the screen before handing
                    // control to the game-type menu. Enter (state 3) uses the same end point and
                    // then opens slot options.
                    if ( GameSetUp.updateYUp( gameTime, ref arenaSlotSelectionPos, ref velocity, -arenaSlotSelectionBorder.Height ) )
                    {
                        Game1.gameSetUp.returnToGameType1P();
                    }
                    arenaSlotSelectionTitle.updateAllStringPositions( getArenaSlotSelectionStringVect() );
                    break;
                case ( 3 ): // Enter
                    if ( GameSetUp.updateYUp( gameTime, ref arenaSlotSelectionPos, ref velocity, -arenaSlotSelectionBorder.Height ) )
                    {
                        enterSlotOptions();
                    }
                    arenaSlotSelectionTitle.updateAllStringPositions( getArenaSlotSelectionStringVect() );
                    break;
            }
        }
        /// <summary>
        /// If storage is already being accessed, the request is simply dropped. Otherwise the flag
        /// is set before the thread starts, so a second call made before the save begins is also
        /// dropped.
        /// </summary>
        private void callSave()
        {
            if ( !Game1.accessingStorage )
            {
                Game1.displayDisc();
                Game1.accessingStorage = true;
                new Thread( new ThreadStart( Game1.storage.DoSaveLevelEditor ) ).Start();
            }
        }
        #endregion
        #region ArenaSlotSelectionDraw
        /// <summary>
        /// Drawn inside the batch that draw opens for state 0.
        /// </summary>
        private void drawArenaSlotSelection( SpriteBatch sb )
        {
            sb.Draw( arenaSlotSelectionBorder, arenaSlotSelectionPos, Color.White );
            arenaSlotSelectionTitle.draw( sb, Color.Black, Color.White );
        }
        #endregion
        #region SlotOption
        /// <summary>
        /// Text anchor: centred on the options border and 59% of the way down it.
        /// </summary>
        private Vector2 getSlotOptionsStringVect()
        {
            return new Vector2( slotOptionsPos.X + slotOptionsBorder.Width * 0.5f, slotOptionsPos.Y + slotOptionsBorder.Height * 0.59f );
        }
        private void loadSlotOptions( ContentManager Content )
        {
            slotOptionsBorder = Content.Load<Texture2D>( "Menus/editorOptionsBorder" );
            slotOptionsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - slotOptionsBorder.Bounds.Width * 0.5f;
            slotOptionsPos.Y = -slotOptionsBorder.Height;

            // Indices 0 to 5 of these entries match the cases of the selection switch in
            // updateSlotOptions. Entries 0 and 1 are rewritten for each slot by updateSlotStrings.
            slotOptions = new StandardMenuScreen( new string[6] { "ENTER NAME", "TYPE:", "EDIT MAP", "TEST MAP", "SAVE", "DELETE" }, Game1.font, 0.7f, getSlotOptionsStringVect(), 1 );
        }
        private void resetSlotOptions()
        {
            slotOptions.reset();
            slotOptionsState = 0;
            slotOptionsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - slotOptionsBorder.Bounds.Width * 0.5f;
            slotOptionsPos.Y = -slotOptionsBorder.Height;
            velocity = 0;
            updateSlotStrings();
        }
        /// <summary>
        /// Entry 0 shows the slot's title, or the "ENTER NAME" prompt if there is none. Entry 1
        /// shows the type, using the same pacman mapping as getCustomArena: true means looped.
        /// </summary>
        private void updateSlotStrings()
        {
            if ( arenas[arenaSlotSelectionTitle.getSelection].title == null || arenas[arenaSlotSelectionTitle.getSelection].title == "" )
            {
                slotOptions.changeString( "ENTER NAME", 0, getSlotOptionsStringVect() );
            }
            else
            {
                slotOptions.changeString( arenas[arenaSlotSelectionTitle.getSelection].title, 0, getSlotOptionsStringVect() );
            }
            slotOptions.changeString( arenas[arenaSlotSelectionTitle.getSelection].pacman ? "TYPE: LOOPED" : "TYPE: SKY ISLAND", 1, getSlotOptionsStringVect() );
        }
        private void enterSlotOptions()
        {
            resetSlotOptions();
            state = 1;
        }
        /// <summary>
        /// Used when leaving the editor or the tester. It keeps the menu's selection, and
        /// titleColor is left as it is, so the title fades back in from transparent.
        /// </summary>
        private void returnToSlotOptions()
        {
            slotOptionsState = 0;
            slotOptionsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - slotOptionsBorder.Bounds.Width * 0.5f;
            slotOptionsPos.Y = -slotOptionsBorder.Height;
            velocity = 0;
            updateSlotStrings();
            state = 1;
        }
        /// <summary>
        /// The title fade runs every frame, before the state switch. In states 3 and 5 (leaving for
        /// the editor or tester) it fades out; otherwise it fades back in. For example, coming back
        /// from the editor at alpha 0, it is opaque again after 51 frames.
        /// </summary>
        private void updateSlotOptions( GameTime gameTime )
        {
            // Title Fade
            if ( slotOptionsState == 3 || slotOptionsState == 5 )
            {
                if ( titleColor.A > 0 )
                {
                    titleColor.A -= 5;
                    // Setting R, G and B equal to alpha gives a fade that suits XNA's default
                    // premultiplied AlphaBlend, where a colour of (a,a,a,a) draws white at opacity
                    // a.
                    titleColor.R = titleColor.A;
                    titleColor.G = titleColor.A;
                    titleColor.B = titleColor.A;
                }
            }
            else
            {
                if ( titleColor.A < 255 )
                {
                    titleColor.A += 5;
                    titleColor.R = titleColor.A;
                    titleColor.G = titleColor.A;
                    titleColor.B = titleColor.A;
                }
            }
            switch ( slotOptionsState )
            {
                case ( 0 ): // Intro
                    // Slides down to y = 0 and then starts taking input.
                    if ( GameSetUp.updateYDown( gameTime, ref slotOptionsPos, ref velocity, 0 ) )
                    {
                        slotOptionsState = 1;
                    }
                    slotOptions.updateAllStringPositions( getSlotOptionsStringVect() );
                    break;
                case ( 1 ): // Active
                    for ( int i = 0; i < Game1.players.Length; i++ )
                    {
                        if ( Game1.players[i].active )
                        {
                            // As in slot selection, a frame in which the menu's update returns
                            // true ignores B, A and Start for that player.
                            if ( slotOptions.update( Game1.controllingPlayers, i ) )
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.B ) )
                            {
                                GameSoundEffects.select.Play();
                                slotOptionsState = 2;
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.A ) || Game1.controllingPlayers.buttonPressed( i, Buttons.Start ) )
                            {
                                GameSoundEffects.select.Play();
                                // enter specific string
                                switch ( slotOptions.getSelection )
                                {
                                    case ( 0 ):
                                        // The keyboard opens only if the Guide is not showing and
                                        // no earlier request is still pending. If
                                        // BeginShowKeyboardInput throws, the catch leaves the
                                        // state at 1, so the player can simply press A again.
                                        if ( !Guide.IsVisible && !waitingForResult )
                                        {
                                            try
                                            {
                                                if ( arenas[arenaSlotSelectionTitle.getSelection].title == "" || arenas[arenaSlotSelectionTitle.getSelection].title == null ) // no name - standard name
                                                {
                                                    // An unnamed slot is offered "Arena N" as default
                                                    // text, where N is the slot index plus one; slot 0
                                                    // is offered "Arena 1".
                                                    Game1.result = Guide.BeginShowKeyboardInput( Game1.controllingPlayers.returnControllingPlayer[i], "ARENA NAME", "Enter a name for this arena.", "Arena " + ( arenaSlotSelectionTitle.getSelection + 1 ), null, null );
                                                }
                                                else // has name, present that
                                                {
                                                    Game1.result = Guide.BeginShowKeyboardInput( Game1.controllingPlayers.returnControllingPlayer[i], "ARENA NAME", "Enter a name for this arena.", arenas[arenaSlotSelectionTitle.getSelection].title, null, null );
                                                }
                                                waitingForResult = true;
                                                slotOptionsState = 4;
                                            }
                                            catch ( Exception ) // the guide has become busy since we last checked
                                            {
                                            }
                                        }
                                        break;
                                    case ( 1 ):// change type
                                        // Toggling the type only changes the slot in memory and
                                        // the menu text. Nothing is saved until SAVE is chosen.
                                        arenas[arenaSlotSelectionTitle.getSelection].pacman = !arenas[arenaSlotSelectionTitle.getSelection].pacman;
                                        updateSlotStrings();
                                        break;
                                    case ( 2 ):// edit map
                                        // The grid is loaded into the block engine now, while the
                                        // menu slides away. Because testing becomes false,
                                        // drawSlotOptions shows the editor view behind the fading
                                        // title.
                                        setUpMainEditor();
                                        slotOptionsState = 3;
                                        break;
                                    case ( 3 ): // test map
                                        // Starts the test immediately and sets testing, so the
                                        // test view shows behind the menu as it slides out.
                                        setUpMapTester();
                                        slotOptionsState = 5;
                                        break;
                                    case ( 4 ): // save
                                        GameSoundEffects.select.Play();
                                        // Saving marks the slot active, which is what makes save
                                        // write it and the slot menu show its title. In trial mode
                                        // Game1.setUpPush is called instead of storage. In both
                                        // cases the menu then slides back to slot selection.
                                        arenas[arenaSlotSelectionTitle.getSelection].active = true;
                                        if ( Guide.IsTrialMode )
                                        {
                                            Game1.setUpPush();
                                        }
                                        else
                                        {
                                            callSave();
                                        }
                                        slotOptionsState = 2;
                                        break;
                                    case ( 5 ): // delete
                                        GameSoundEffects.select.Play();
                                        // The old active flag is read before delete is called. A
                                        // save runs only if the slot was active before, because an
                                        // inactive slot was never part of the saved data.
                                        bool originalBool = arenas[arenaSlotSelectionTitle.getSelection].active;
                                        arenas[arenaSlotSelectionTitle.getSelection].delete();
                                        updateSlotStrings();
                                        if ( originalBool )
                                        {
                                            callSave();
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    slotOptions.updateAllStringPositions( getSlotOptionsStringVect() );
                    break;
                case ( 2 ): // Exit
                    // Slides out to one border height above the screen, then returns to slot
                    // selection with the same slot still highlighted.
                    if ( GameSetUp.updateYUp( gameTime, ref slotOptionsPos, ref velocity, -slotOptionsBorder.Height ) )
                    {
                        returnToArenaSlotSelection();
                    }
                    slotOptions.updateAllStringPositions( getSlotOptionsStringVect() ); break;
                case ( 3 ): // Enter MAIN EDITOR
                    if ( GameSetUp.updateYUp( gameTime, ref slotOptionsPos, ref velocity, -slotOptionsBorder.Height ) )
                    {
                        enterMainEditor();
                    }
                    slotOptions.updateAllStringPositions( getSlotOptionsStringVect() ); break;
                case ( 4 ): // Waiting for result for name input
                    // Polled once per frame until the keyboard finishes. Input from other players
                    // is ignored in this state.
                    if ( Game1.result.IsCompleted )
                    {
                        string name = Helper.getFontSaveString( Game1.font, Guide.EndShowKeyboardInput( Game1.result ) );
                        // An empty or null result keeps the current title. A slot with no title at
                        // all gets the default "Arena N", so a slot always has a name after this
                        // step.
                        if ( name == null || name == "" )
                        {
                            if ( arenas[arenaSlotSelectionTitle.getSelection].title == null || arenas[arenaSlotSelectionTitle.getSelection].title == "" )
                            {
                                arenas[arenaSlotSelectionTitle.getSelection].title = "Arena " + ( arenaSlotSelectionTitle.getSelection + 1 );
                            }
                        }
                        else
                        {
                            // Names longer than ten characters are cut to their first ten. For
                            // example, a 14-character name keeps characters 0 to 9.
                            if ( name.Length > 10 ) // too long
                            {
                                string newName = "";
                                for ( int i = 0; i < 10; i++ )
                                {
                                    newName += name[i];
                                }
                                arenas[arenaSlotSelectionTitle.getSelection].title = newName;
                            }
                            else
                            {
                                arenas[arenaSlotSelectionTitle.getSelection].title = name;
                            }
                        }
                        updateSlotStrings();
                        waitingForResult = false;
                        slotOptionsState = 1;
                    }
                    break; // we wait here
                case ( 5 ): // enter map tester
                    if ( GameSetUp.updateYUp( gameTime, ref slotOptionsPos, ref velocity, -slotOptionsBorder.Height ) )
                    {
                        enterMapTester();
                    }
                    slotOptions.updateAllStringPositions( getSlotOptionsStringVect() ); break;
            }
        }
        #endregion
        #region SlotOptionDraw
        /// <summary>
        /// While the title is not fully opaque, the map is drawn under it. That happens while the
        /// title fades out toward the editor or tester, and while it fades back in after returning.
        /// The test view is used if testing is set; otherwise the same editor view as
        /// drawMainEditor is drawn.
        /// </summary>
        private void drawSlotOptions( SpriteBatch sb )
        {
            if ( titleColor.A < 255 ) // Map Visuals
            {
                if ( testing )
                {
                    // In the test view, the Background is drawn only for sky-island arenas; looped
                    // arenas show only the block layers.
                    if ( !arenas[arenaSlotSelectionTitle.getSelection].pacman )
                    {
                        Background.draw( sb );
                    }
                    sb.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Game1.camera.getTransform );
                    Game1.blockEngine.drawBackground( sb );
                    Game1.blockEngine.drawForegroundRear( sb );
                    Game1.enemyEngine.draw( sb );
                    for ( int i = 0; i < Game1.players.Length; i++ )
                    {
                        if ( Game1.players[i].active )
                        {
                            Game1.players[i].draw( sb );
                        }
                    }
                    Game1.blockEngine.drawForegroundFront( sb );
                    sb.End();
                }
                else
                {
                    Background.draw( sb );
                    sb.Begin();
                    sb.Draw( editorHUD, editorHUDPos, Color.White );
                    sb.Draw( editorHUD2, editorHUD2Pos, Color.White );
                    sb.DrawString( Game1.font, currentBlock.description, currentBlockDescriptionPos, Color.Black, 0, Vector2.Zero, currentBlockDescritionScale, SpriteEffects.None, 0.0f );
                    currentBlock.drawEditorHUD( sb, block1Pos, 0.5f );
                    currentBlock.drawEditorHUD( sb, block2Pos, 0.5f );
                    sb.End();
                    sb.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Game1.camera.getTransform );
                    Game1.blockEngine.drawBackground( sb );
                    Game1.blockEngine.drawForegroundRearEditor( sb );
                    Game1.blockEngine.drawForegroundFront( sb );
                    currentBlock.draw( sb, currentBlockColor );
                    sb.Draw( cursor, cursorPos, Color.White );
                    sb.End();
                }
            }
            // The title and the menu are drawn last, so they sit on top of any map view.
            Game1.titleScreen.drawTitle( sb, titleColor );
            sb.Begin();
            sb.Draw( slotOptionsBorder, slotOptionsPos, Color.White );
            slotOptions.draw( sb, Color.Black, Color.White );
            sb.End();
        }
        #endregion
        #region MainEditor
        /// <summary>
        /// Pulses the ghost block's alpha in steps of 5. Starting from 255 it takes 31 frames to
        /// fall to 100, where the direction flips, then 31 frames to climb back to 255. The end
        /// points are multiples of 5, so the byte never wraps.
        /// </summary>
        private void updateCurrentBlockColor()
        {
            if ( fade )
            {
                currentBlockColor.A -= 5;
                if ( currentBlockColor.A <= 100 )
                    fade = false;
            }
            else
            {
                currentBlockColor.A += 5;
                if ( currentBlockColor.A >= 255 )
                    fade = true;
            }
            currentBlockColor.R = currentBlockColor.A;
            currentBlockColor.G = currentBlockColor.A;
            currentBlockColor.B = currentBlockColor.A;
        }
        /// <summary>
        /// HUD positions assume a 1280x720 screen: editorHUD sits at the top-right corner and
        /// editorHUD2 along the bottom-left. The two block previews sit 128 pixels in from each end
        /// of editorHUD2, centred vertically on it.
        /// </summary>
        private void loadMainEditor( ContentManager Content )
        {
            cursor = Content.Load<Texture2D>( "Enemies/throwingSword" );
            cursorOrigin.X = cursor.Width * 0.5f;
            cursorOrigin.Y = cursor.Height * 0.5f;
            editorHUD = Content.Load<Texture2D>( "Menus/editorHUD" );
            editorHUDPos.X = 1280 - editorHUD.Width;
            editorHUDPos.Y = 0.0f;

            editorHUD2 = Content.Load<Texture2D>( "Menus/editorHUD2" );
            editorHUD2Pos.X = 0.0f;
            editorHUD2Pos.Y = 720 - editorHUD2.Height;

            editorHUD3 = Content.Load<Texture2D>( "Menus/editorHUD3" );
            editorHUD3Pos.X = 0.0f;
            editorHUD3Pos.Y = 0.0f;

            block1Pos.X = editorHUD2Pos.X + 128;
            block1Pos.Y = editorHUD2Pos.Y + editorHUD2.Height * 0.5f;
            block2Pos.X = editorHUD2Pos.X + editorHUD2.Width - 128;
            block2Pos.Y = editorHUD2Pos.Y + editorHUD2.Height * 0.5f;
        }
        /// <summary>
        /// Loads the slot's grid into the block engine before anything reads it, because
        /// updateCurrentBlock looks up neighbouring cells in that grid. The cursor starts at the
        /// grid's centre (a 40x22 grid gives cell 20,11) with the first placeable block selected.
        /// </summary>
        private void setUpMainEditor()
        {
            testing = false;
            Game1.blockEngine.setUpLevelEditor( arenas[arenaSlotSelectionTitle.getSelection] );
            currentBlockX = Game1.blockEngine.getXDimension / 2;
            currentBlockY = Game1.blockEngine.getYDimension / 2;
            currentBlockIndex = 0;
            updateCurrentBlock();
            updateCurrentBlockDescription();
            updateCursorPos();
        }
        private void enterMainEditor()
        {
            // The editor starts in its intro state, which finishes fading the title out before
            // input is accepted.
            mainEditorState = 0;
            state = 2;
        }
        /// <summary>
        /// Movement uses buttonPressed, so it moves one cell per press. Placing and removing use
        /// buttonHeld, so a block can be painted or erased while the held button stays down. In the
        /// else-if chain only one action happens per player per frame, and movement comes first.
        /// </summary>
        private void updateMainEditor( GameTime gameTime )
        {
            updateCurrentBlockColor();
            switch ( mainEditorState )
            {
                case ( 0 ): // Intro
                    if ( titleColor.A > 0 )
                    {
                        titleColor.A -= 5;
                        titleColor.R = titleColor.A;
                        titleColor.G = titleColor.A;
                        titleColor.B = titleColor.A;
                    }
                    else
                    {
                        mainEditorState = 1;
                    }
                    break;
                case ( 1 ): // Active
                    for ( int i = 0; i < Game1.players.Length; i++ )
                    {
                        if ( Game1.players[i].active )
                        {
                            if ( Game1.controllingPlayers.buttonPressed( i, Buttons.DPadUp ) || Game1.controllingPlayers.buttonPressed( i, Buttons.LeftThumbstickUp ) )
                            {
                                // Each move stays inside the grid and refreshes the ghost block
                                // and the cursor. A move blocked at the edge plays no sound.
                                if ( currentBlockY > 0 )
                                {
                                    currentBlockY--;
                                    updateCurrentBlock();
                                    updateCursorPos();
                                    GameSoundEffects.select.Play();
                                }
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.DPadDown ) || Game1.controllingPlayers.buttonPressed( i, Buttons.LeftThumbstickDown ) )
                            {
                                if ( currentBlockY < Game1.blockEngine.getYDimension - 1 )
                                {
                                    currentBlockY++;
                                    updateCurrentBlock();
                                    updateCursorPos();
                                    GameSoundEffects.select.Play();
                                }
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.DPadLeft ) || Game1.controllingPlayers.buttonPressed( i, Buttons.LeftThumbstickLeft ) )
                            {
                                if ( currentBlockX > 0 )
                                {
                                    currentBlockX--;
                                    updateCurrentBlock();
                                    updateCursorPos();
                                    GameSoundEffects.select.Play();
                                }
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.DPadRight ) || Game1.controllingPlayers.buttonPressed( i, Buttons.LeftThumbstickRight ) )
                            {
                                if ( currentBlockX < Game1.blockEngine.getXDimension - 1 )
                                {
                                    currentBlockX++;
                                    updateCurrentBlock();
                                    updateCursorPos();
                                    GameSoundEffects.select.Play();
                                }
                            } // player input ends
                            else if ( Game1.controllingPlayers.buttonHeld( i, Buttons.A ) && Game1.blockEngine.foregroundBlocks[currentBlockX, currentBlockY].reference != currentBlock.reference ) // make a block
                            {
                                // Note the index order: the arena data is indexed [row, column],
                                // while foregroundBlocks is indexed [column, row]. The pixel
                                // position is the cell index times ID.blockWidthHeight.
                                arenas[arenaSlotSelectionTitle.getSelection].data[currentBlockY, currentBlockX] = placeableBlocks[currentBlockIndex];
                                Game1.blockEngine.foregroundBlocks[currentBlockX, currentBlockY].reallocateForeground( placeableBlocks[currentBlockIndex], new Vector2( currentBlockX * ID.blockWidthHeight, currentBlockY * ID.blockWidthHeight ) );
                                Game1.blockEngine.updateTextures( currentBlockX, currentBlockY );
                                // Runs after the new block is in place. The scan skips the cursor
                                // cell and removes any other copy of a block type that may appear
                                // only once.
                                checkForDuplicateBlocks();
                                // If the first parry sound is still playing, the second one plays
                                // instead, so rapid placing can still be heard.
                                if ( GameSoundEffects.parry[0].State == SoundState.Stopped )
                                {
                                    GameSoundEffects.parry[0].Play();
                                }
                                else
                                {
                                    GameSoundEffects.parry[1].Play();
                                }
                            }
                            else if ( Game1.controllingPlayers.buttonHeld( i, Buttons.B ) && Game1.blockEngine.foregroundBlocks[currentBlockX, currentBlockY].reference != ID.empty ) // destroy a block
                            {
                                // Clears both the saved data and the live grid. currentBlock.pos
                                // is the cursor cell's pixel position, set by updateCurrentBlock.
                                arenas[arenaSlotSelectionTitle.getSelection].data[currentBlockY, currentBlockX] = ID.empty;
                                Game1.blockEngine.foregroundBlocks[currentBlockX, currentBlockY].reallocateForeground( ID.empty, currentBlock.pos );
                                Game1.blockEngine.updateTextures( currentBlockX, currentBlockY );
                                // play sound
                                if ( GameSoundEffects.explodeBlob1.State == SoundState.Stopped )
                                {
                                    GameSoundEffects.explodeBlob1.Play();
                                }
                                else if ( GameSoundEffects.explodeBlob2.State == SoundState.Stopped )
                                {
                                    GameSoundEffects.explodeBlob2.Play();
                                }
                                else
                                {
                                    GameSoundEffects.explodeBlob3.Play();
                                }
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.LeftTrigger ) ) // select different block
                            {
                                // The triggers cycle through placeableBlocks with wraparound.
                                // Going left from index 0 gives index 32, the last of the 33
                                // entries, and going right from 32 gives 0. The HUD description is
                                // re-measured after each change.
                                currentBlockIndex--;
                                if ( currentBlockIndex < 0 )
                                    currentBlockIndex = placeableBlocks.Length - 1;
                                updateCurrentBlock();
                                updateCurrentBlockDescription();
                                GameSoundEffects.select.Play();
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.RightTrigger ) ) // select different block
                            {
                                currentBlockIndex++;
                                if ( currentBlockIndex >= placeableBlocks.Length )
                                    currentBlockIndex = 0;
                                updateCurrentBlock();
                                updateCurrentBlockDescription();
                                GameSoundEffects.select.Play();
                            }
                            else if ( Game1.controllingPlayers.buttonPressed( i, Buttons.Start ) )
                            {
                                // Start returns to slot options without saving; the edits stay in
                                // the slot's data in memory.
                                returnToSlotOptions();
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Moves the ghost block to the cursor and picks its texture from the surrounding cells.
        /// Cells off the grid count as empty (0).
        /// </summary>
        private void updateCurrentBlock()
        {
            currentBlock.reallocateForeground( placeableBlocks[currentBlockIndex], new Vector2( currentBlockX * ID.blockWidthHeight, currentBlockY * ID.blockWidthHeight ) );
            // Only six neighbours are read: three above, one below, and the left and right cells.
            // The two diagonal cells below are not used.
            int upLeft = ( currentBlockX > 0 && currentBlockY > 0 ) ? Game1.blockEngine.foregroundBlocks[currentBlockX - 1, currentBlockY - 1].reference : 0;
            int up = ( currentBlockY > 0 ) ? Game1.blockEngine.foregroundBlocks[currentBlockX, currentBlockY - 1].reference : 0;
            int upRight = ( currentBlockX < Game1.blockEngine.getXDimension - 1 && currentBlockY > 0 ) ? Game1.blockEngine.foregroundBlocks[currentBlockX + 1, currentBlockY - 1].reference : 0;
            int down = ( currentBlockY < Game1.blockEngine.getYDimension - 1 ) ? Game1.blockEngine.foregroundBlocks[currentBlockX, currentBlockY + 1].reference : 0;
            int left = ( currentBlockX > 0 ) ? Game1.blockEngine.foregroundBlocks[currentBlockX - 1, currentBlockY].reference : 0;
            int right = ( currentBlockX < Game1.blockEngine.getXDimension - 1 ) ? Game1.blockEngine.foregroundBlocks[currentBlockX + 1, currentBlockY].reference : 0;
            currentBlock.setForegroundTexture( upLeft, up, upRight, down, left, right );
        }
        /// <summary>
        /// The prison door and the four player spawns may appear only once on a grid. After one of
        /// them is placed, every other cell holding the same id is cleared in both the data and the
        /// live grid. For example, placing player1Spawn at (5,3) clears an older one at (10,8).
        /// </summary>
        private void checkForDuplicateBlocks()
        {
            if ( currentBlock.reference == ID.prisonDoor || currentBlock.reference == ID.player1Spawn || currentBlock.reference == ID.player2Spawn || currentBlock.reference == ID.player3Spawn || currentBlock.reference == ID.player4Spawn )
            {
                for ( int i = 0; i < Game1.blockEngine.getXDimension; i++ )
                {
                    for ( int j = 0; j < Game1.blockEngine.getYDimension; j++ )
                    {
                        if ( i != currentBlockX || j != currentBlockY )
                        {
                            if ( Game1.blockEngine.foregroundBlocks[i, j].reference == currentBlock.reference )
                            {
                                arenas[arenaSlotSelectionTitle.getSelection].data[j, i] = ID.empty;
                                Game1.blockEngine.foregroundBlocks[i, j].reallocateForeground( ID.empty, Game1.blockEngine.foregroundBlocks[i, j].pos );
                                Game1.blockEngine.updateTextures( i, j );
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The HUD is drawn first in screen space. Then the map layers, the ghost block and the
        /// cursor are drawn through the camera transform, in that order, so the cursor is on top.
        /// </summary>
        private void drawMainEditor( SpriteBatch sb )
        {
            Background.draw( sb );
            sb.Begin();
            sb.Draw( editorHUD, editorHUDPos, Color.White );
            sb.Draw( editorHUD2, editorHUD2Pos, Color.White );
            sb.DrawString( Game1.font, currentBlock.description, currentBlockDescriptionPos, Color.Black, 0, Vector2.Zero, currentBlockDescritionScale, SpriteEffects.None, 0.0f );
            currentBlock.drawEditorHUD( sb, block1Pos, 0.5f );
            currentBlock.drawEditorHUD( sb, block2Pos, 0.5f );
            sb.End();
            sb.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Game1.camera.getTransform );
            Game1.blockEngine.drawBackground( sb );
            Game1.blockEngine.drawForegroundRearEditor( sb );
            Game1.blockEngine.drawForegroundFront( sb );
            currentBlock.draw( sb, currentBlockColor );
            sb.Draw( cursor, cursorPos, Color.White );
            sb.End();
            // The title is drawn only during the intro, while it fades out over the editor.
            if ( mainEditorState == 0 )
            {
                Game1.titleScreen.drawTitle( sb, titleColor );
            }
        }
        /// <summary>
        /// Centres the cursor texture on the cell. For example, with 32-pixel cells and a
        /// 16-pixel-wide cursor, column 2 gives X = 2.5*32 - 8 = 72.
        /// </summary>
        private void updateCursorPos()
        {
            cursorPos.X = ( currentBlockX + 0.5f ) * ID.blockWidthHeight - cursorOrigin.X;
            cursorPos.Y = ( currentBlockY + 0.5f ) * ID.blockWidthHeight - cursorOrigin.Y;
        }
        private void updateCurrentBlockDescription()
        {
            // Measures the scaled description, then centres it in editorHUD2. For example, with
            // text 200 pixels wide and a HUD 600 pixels wide at x = 0, X = 300 - 100 = 200.
            currentBlockDescriptionPos = Game1.font.MeasureString( currentBlock.description ) * currentBlockDescritionScale;
            currentBlockDescriptionPos.X = editorHUD2Pos.X + editorHUD2.Width * 0.5f - currentBlockDescriptionPos.X * 0.5f;
            currentBlockDescriptionPos.Y = editorHUD2Pos.Y + editorHUD2.Height * 0.5f - currentBlockDescriptionPos.Y * 0.5f;
        }
        #endregion
        #region MapTester
        /// <summary>
        /// The test is started by gameplay straight from the slot's current data, before the slot
        /// options menu has finished sliding away.
        /// </summary>
        void setUpMapTester()
        {
            testing = true;
            Game1.gamePlay.startMapTest( arenas[arenaSlotSelectionTitle.getSelection] );
        }
        private void enterMapTester()
        {
            state = 3;
            mapTesterState = 0;
        }
        /// <summary>
        /// Block.masterUpdate runs on every frame, including during the intro fade. The active
        /// players respawn once, at the moment the title reaches full transparency.
        /// </summary>
        private void updateMapTester( GameTime gameTime )
        {
            Block.masterUpdate( gameTime );
            switch ( mapTesterState )
            {
                case ( 0 ): // Intro
                    if ( titleColor.A > 0 )
                    {
                        titleColor.A -= 5;
                        titleColor.R = titleColor.A;
                        titleColor.G = titleColor.A;
                        titleColor.B = titleColor.A;
                    }
                    else
                    {
                        mapTesterState = 1;
                        for ( int i = 0; i < Game1.players.Length; i++ )
                        {
                            if ( Game1.players[i].active )
                            {
                                Game1.players[i].respawn();
                            }
                        }
                    }
                    break;
                case ( 1 ): // Active
                    for ( int i = 0; i < Game1.players.Length; i++ )
                    {
                        if ( Game1.players[i].active )
                        {
                            // Any active player's Start ends the test. The method returns at once,
                            // so updateMapTest does not run on that frame.
                            if ( Game1.controllingPlayers.buttonPressed( i, Buttons.Start ) )
                            {
                                returnToSlotOptions();
                                return;
                            }
                        }
                    }
                    Game1.gamePlay.updateMapTest( gameTime );// active
                    break;
            }
        }
        /// <summary>
        /// Gameplay draws the test map, and the title is drawn over it only while the intro fade
        /// runs.
        /// </summary>
        private void drawMapTester( SpriteBatch sb )
        {
            Game1.gamePlay.drawMapTest( sb );
            if ( mapTesterState == 0 )
            {
                Game1.titleScreen.drawTitle( sb, titleColor );
            }
        }
        #endregion
    }
}
