/*
 * Runs the menus that come before a game. Players first join and lock characters on a four-slot
 * select screen. They then pass through game-type, arena, ascension-mode and settings menus, and
 * the last of these either starts a game or hands control back to the title screen. The integer
 * state chooses which screen's update and draw run. Each screen has its own sub-state: 0 drops its
 * panel in, 1 reads input, and 2 or 3 raise the panel before going back or forward. All panels
 * move through the shared static drop and rise helpers, passing a velocity by reference. Settings
 * pages write straight into Game1 fields and set one shared changed flag, which triggers a
 * background save when main settings is left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;

namespace Ascension
{
    /// <summary>
    /// One instance holds every setup screen's textures, panel positions and sub-states. Each enter
    /// method resets its screen's panel to just above the viewport before changing state, so every
    /// screen begins with the same off-screen drop.
    /// </summary>
    public class GameSetUp
    {
        /// <summary>
        /// Read only by character-select state 9. While false, a lone player who finishes character
        /// select goes to the one-player game-type menu.
        /// </summary>
        bool testMultiplayerPC = false;

        /// <summary>
        /// Index of the active screen, as listed in update's summary. Only the enter and return
        /// methods change it, and each first puts that screen's panel above the viewport.
        /// </summary>
        int state = 0;

        //Character Select
        Texture2D characterBackground;
        /// <summary>
        /// Top-left corner of each slot's character panel. X is fixed at load, and Y is animated
        /// between minus the texture height and 0.
        /// </summary>
        Vector2[] charBackPos = new Vector2[4];
        /// <summary>
        /// Only its X is read, to centre the idle character horizontally on the panel.
        /// </summary>
        Vector2 charBackOrigin;
        /// <summary>
        /// Per-slot speed in pixels per millisecond, passed by ref to the move helpers, which
        /// update it in place.
        /// </summary>
        float[] charBackVel = new float[4];
        /// <summary>
        /// Speed cap in pixels per millisecond for every panel the shared helpers move, both up and
        /// down.
        /// </summary>
        const float maxGravity = 2f;
        /// <summary>
        /// Added once per helper call, not scaled by elapsed time. Speed gained therefore depends
        /// on the number of frames: from rest, 22 calls reach 1.98 and the 23rd reaches 2.07, after
        /// which the speed is held at the cap.
        /// </summary>
        const float acceleration = .09f;
        /// <summary>
        /// Character index 0 to 3 that each slot is browsing. Reset sets slot i to character i, so
        /// the four slots start on different characters.
        /// </summary>
        int[] characterSelection = new int[4];
        /// <summary>
        /// Indexed by character, not by slot. An entry is true once some slot has locked that
        /// character.
        /// </summary>
        bool[] characterTaken = new bool[] { false, false, false, false };

        Texture2D pressStartBackground;
        Vector2 pressStartBackOrigin;
        Vector2[] pressStartBackgroundPositions = new Vector2[4];
        /// <summary>
        /// Drawn and measured at the same scale, so the centring worked out at load matches what is
        /// drawn.
        /// </summary>
        string pressStartString = "PRESS START";
        float pressStartScale = .65f;
        /// <summary>
        /// X is fixed at load from the measured text. Y is copied from the panel every frame the
        /// panel moves.
        /// </summary>
        Vector2[] pressStartStringPositions = new Vector2[4];

        /// <summary>
        /// Per-slot state from 0 to 14, as described in updateCharacterSelect.
        /// </summary>
        int[] playerCharacterSelectState = new int[4];
        /// <summary>
        /// One timer shared by all slots, in milliseconds. Every locked slot adds the frame time in
        /// its own update, so two locked players fill it twice as fast: 32 frames of 16 ms reach
        /// 1024 and fire.
        /// </summary>
        float graceTimer = 0;
        /// <summary>
        /// The countdown fires only when the timer is strictly above this value.
        /// </summary>
        float graceTimeMax = 1000;

        /// <summary>
        /// Each screen's assets and layout are loaded here. Many of them read the viewport size, so
        /// the graphics device must exist before construction.
        /// </summary>
        public GameSetUp(ContentManager Content)
        {
            // Character select measures text with Game1.font and reads the viewport width, so the
            // font must be loaded as well as the graphics device created.
            loadCharacterSelection(Content);
            loadSinglePlayer(Content);
            loadMultiplayer(Content);
            loadArenaSelection(Content);
            loadMainSettings(Content);
            loadChestSettings(Content);
            // Battle, horde and other settings first build their menus from the current Game1
            // values as raw numbers. Their labels are rebuilt each time a page is entered.
            loadBattleSettings(Content);
            loadHordeSettings(Content);
            loadOtherSettings(Content);
            loadAscensionModeSelection(Content);
        }

        /// <summary>
        /// Entry point to character select. It is also reached from inside this class when B backs
        /// out of either game-type menu.
        /// </summary>
        public void enterGameSetUp()
        {
            // Every player is deactivated on entry, so joining always starts from nobody active.
            for (int i = 0; i < Game1.players.Length; i++) Game1.players[i].deactivate();
            // Setting gameState here means a caller coming from another part of the game does not
            // also have to set it.
            Game1.gameState = Game1.GameState.gameSetUp;
            reset();
            // Reset runs before the state is set, so panels are already off-screen when character
            // select starts drawing.
            state = 0;
        }

        /// <summary>
        /// Resets only character select and the two game-type menus. The arena, mode and settings
        /// screens are reset as they are entered.
        /// </summary>
        public void reset()
        {
            // Clears every slot's lock and velocity, so characterTaken flags left from an earlier
            // visit cannot block a selection.
            resetCharacterSelect();
            resetGameType1P();
            resetGameTypeMulti();
        }

        /// <summary>
        /// Forwards to the active screen. 0 is character select, 1 one-player game type, 2
        /// multiplayer game type, 3 arena, 4 main settings, 5 ascension mode, 6 chest, 7 battle, 8
        /// horde and 9 other settings.
        /// </summary>
        public void update(GameTime gameTime)
        {
            // A value outside 0 to 9 matches no case, so neither update nor draw does anything for
            // it.
            switch (state)
            {
                case 0:
                    updateCharacterSelect(gameTime);
                    break;
                case 1:
                    updateGameType1P(gameTime);
                    break;
                case 2:
                    updateGameTypeMulti(gameTime);
                    break;
                case 3:
                    updateArenaSelection(gameTime);
                    break;
                case 4:
                    updateMainSettings(gameTime);
                    break;
                case 5:
                    updateAscensionModeSelection(gameTime);
                    break;
                case 6:
                    updateChestSettings(gameTime);
                    break;
                case 7:
                    updateBattleSettings(gameTime);
                    break;
                case 8:
                    updateHordeSettings(gameTime);
                    break;
                case 9:
                    updateOtherSettings(gameTime);
                    break;
            }
        }

        /// <summary>
        /// The title background is drawn before this batch begins, so every menu draws over it.
        /// </summary>
        public void draw(SpriteBatch sb)
        {
            Game1.titleScreen.drawBackground(sb);
            // Each screen's draw runs inside this one batch. A draw method that began its own
            // batch here would make the SpriteBatch throw, because Begin would be called twice
            // before End.
            sb.Begin();
            switch (state)
            {
                case 0:
                    drawCharacterSelect(sb);
                    break;
                case 1:
                    drawGameType1P(sb);
                    break;
                case 2:
                    drawGameTypeMulti(sb);
                    break;
                case 3:
                    drawArenaSelection(sb);
                    break;
                case 4:
                    drawMainSettings(sb);
                    break;
                case 5:
                    drawAscensionModeSelection(sb);
                    break;
                case 6:
                    drawChestSettings(sb);
                    break;
                case 7:
                    drawBattleSettings(sb);
                    break;
                case 8:
                    drawHordeSettings(sb);
                    break;
                case 9:
                    drawOtherSettings(sb);
                    break;
            }
            // With the default deferred sort, sprites appear in the order they were submitted, so
            // later draws land on top.
            sb.End();
        }

        void loadCharacterSelection(ContentManager Content)
        {
            characterBackground = Content.Load<Texture2D>("Menus/characterBorderLarge");
            // Integer division halves the size, so an odd width loses half a pixel. For example,
            // 301 becomes 150.
            charBackOrigin = new Vector2(characterBackground.Width / 2, characterBackground.Height / 2);
            float spacing = Game1.graphics.GraphicsDevice.Viewport.Width * .2f;
            for (int i = 0; i < charBackPos.Length; i++)
            {
                charBackPos[i] = Vector2.Zero;
                // Slot centres sit at 20%, 40%, 60% and 80% of the viewport width. For example, at
                // width 1280 slot 1 is centred at 512, so its left edge is 512 minus half the
                // panel width.
                charBackPos[i].X = (Game1.graphics.GraphicsDevice.Viewport.Width * .2f) + ((Game1.graphics.GraphicsDevice.Viewport.Width * .2f) * i) - (characterBackground.Width * .5f);
                // Panels start a full height above the screen, so they drop in from out of view.
                charBackPos[i].Y = -characterBackground.Height;
            }

            // The PRESS START panel uses the same column layout as the character panel, so both
            // panels of a slot line up.
            pressStartBackground = Content.Load<Texture2D>("Menus/pressStartBorder");
            pressStartBackOrigin = new Vector2(pressStartBackground.Width / 2, pressStartBackground.Height / 2);
            // Measured once at load at the drawing scale. For example, text 200 px wide becomes
            // 130 px, and the text is then offset by 65 px from the panel's centre.
            Vector2 stringMeasure = Game1.font.MeasureString(pressStartString) * pressStartScale;
            for (int i = 0; i < pressStartBackgroundPositions.Length; i++)
            {
                pressStartBackgroundPositions[i] = Vector2.Zero;
                pressStartBackgroundPositions[i].X = (Game1.graphics.GraphicsDevice.Viewport.Width * .2f) + ((Game1.graphics.GraphicsDevice.Viewport.Width * .2f) * i) - (pressStartBackground.Width * .5f);
                // Starts one full height above the screen, like the character panel, so it drops
                // into view.
                pressStartBackgroundPositions[i].Y = -pressStartBackground.Height;
                // Centres the scaled text horizontally inside its panel. The text's Y is set each
                // frame from the panel's Y.
                pressStartStringPositions[i].X = pressStartBackgroundPositions[i].X + (pressStartBackground.Width * .5f) - (stringMeasure.X * .5f);
            }
        }

        /// <summary>
        /// Only Y and velocity are reset. The X values computed at load are kept.
        /// </summary>
        void resetCharacterSelect()
        {
            for (int i = 0; i < charBackPos.Length; i++)
            {
                charBackPos[i].Y = -characterBackground.Height;
                charBackVel[i] = 0;
            }
            // Only the text's Y is reset here. Every exit from character select in this class
            // first raises all PRESS START panels to minus their height, so the panels themselves
            // already restart from there.
            for (int i = 0; i < pressStartStringPositions.Length; i++)
            {
                pressStartStringPositions[i].Y = -pressStartBackground.Height;
            }
            for (int i = 0; i < playerCharacterSelectState.Length; i++)
            {
                if (i == 0) playerCharacterSelectState[i] = 0;
                else playerCharacterSelectState[i] = 0;
                // Slot i starts on character i, so no two slots begin browsing the same character.
                characterSelection[i] = i;
                characterTaken[i] = false;
            }
        }

        void updateCharacterSelect(GameTime gameTime)
        {
            // Each of the four slots runs its own state machine. 0 drops the PRESS START panel, 1
            // waits for a join, 2 raises it, 3 drops the character panel, 4 browses characters, 5
            // raises the panel after leaving, and 6 means locked in. States 7 to 12 retreat toward
            // one-player (9) or multiplayer (12) game select. States 13 and 14 retreat to the
            // title screen.
            for (int i = 0; i < playerCharacterSelectState.Length; i++)
            {
                switch (playerCharacterSelectState[i])
                {
                    // Every slot shares charBackVel[i] between its two panels. This works because
                    // a slot only ever moves one of them at a time, and each move ends with the
                    // velocity set to 0.
                    case 0:
                        // The .065 acceleration gives a slower drop. The helper returns true only
                        // on the frame the panel settles exactly at Y 0.
                        if (updateYDown(gameTime, ref pressStartBackgroundPositions[i], ref charBackVel[i], 0, .065f))
                        {
                            playerCharacterSelectState[i] = 1;
                        }
                        // The text rides at 75% of the panel height, so it follows the panel
                        // through the drop and the bounce.
                        pressStartStringPositions[i].Y = pressStartBackgroundPositions[i].Y + (pressStartBackground.Height * .75f);
                        break;
                    case 1:
                        if (!Game1.players[i].active)
                        {
                            // Only slot 0 joins with Start. The other slots join through
                            // initialiseOtherPlayerWithoutSignIn, so any controller that call
                            // accepts fills that slot.
                            if (i == 0)
                            {
                                if (Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                                {
                                    Game1.players[i].active = true;
                                    playerCharacterSelectState[i] = 2;
                                    GameSoundEffects.select.Play();
                                }
                                else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                                {
                                    GameSoundEffects.select.Play();
                                    bool isTestGame = true;
                                    // B on slot 0 leaves the screen only when every other slot is
                                    // still idle in state 1. If anyone has joined, B on slot 0 is
                                    // ignored.
                                    for (int j = 1; j < playerCharacterSelectState.Length; j++)
                                    {
                                        if (playerCharacterSelectState[j] != 1)
                                        {
                                            isTestGame = false;
                                            break;
                                        }
                                    }
                                    if (isTestGame)
                                    {
                                        for (int j = 0; j < playerCharacterSelectState.Length; j++)
                                        {
                                            // Sends all four slots into the title-screen exit
                                            // path. State 14 then waits for every panel to finish
                                            // rising.
                                            playerCharacterSelectState[j] = 13;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (Game1.controllingPlayers.initialiseOtherPlayerWithoutSignIn(i))
                                {
                                    Game1.players[i].active = true;
                                    playerCharacterSelectState[i] = 2;
                                    GameSoundEffects.select.Play();
                                }
                            }
                        }
                        break;
                    case 2:
                        // Rises to minus the panel height, fully out of view, before the character
                        // panel starts dropping in state 3.
                        if (updateYUp(gameTime, ref pressStartBackgroundPositions[i], ref charBackVel[i], -pressStartBackground.Height))
                        {
                            playerCharacterSelectState[i] = 3;
                        }
                        pressStartStringPositions[i].Y = pressStartBackgroundPositions[i].Y + (pressStartBackground.Height * .75f);
                        break;
                    case 3:
                        // The character panel drops only after the PRESS START panel has finished
                        // rising. The two never move together, and the shared velocity starts
                        // again from the 0 left by the rise.
                        if (updateYDown(gameTime, ref charBackPos[i], ref charBackVel[i], 0, .065f))
                        {
                            playerCharacterSelectState[i] = 4;
                        }
                        break;
                    case 4:
                        // A or Start is tested first, so a frame with both a confirm and a
                        // direction press only confirms.
                        if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                        {
                            GameSoundEffects.select.Play();
                            // A character already claimed by another slot cannot be locked. The
                            // press still plays the sound, and the slot stays in browsing.
                            if (!characterTaken[characterSelection[i]])
                            {
                                // Claiming the character and changing state happen together. Slots
                                // update in index order, so if two slots confirm the same
                                // character in one frame, the lower index wins and the other finds
                                // it taken.
                                characterTaken[characterSelection[i]] = true;
                                playerCharacterSelectState[i] = 6;
                                // Each new lock restarts the shared countdown, giving everyone the
                                // full window again.
                                graceTimer = 0;
                            }
                        }
                        else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadLeft) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickLeft))
                        {
                            GameSoundEffects.select.Play();
                            // Stepping left from character 0 gives -1, which wraps to 3.
                            characterSelection[i]--;
                            // Selection wraps within the four characters 0 to 3 in both
                            // directions. Browsing onto a taken character is allowed, and it is
                            // drawn dimmed.
                            if (characterSelection[i] < 0) characterSelection[i] = 3;
                        }
                        else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadRight) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickRight))
                        {
                            GameSoundEffects.select.Play();
                            characterSelection[i]++;
                            // Stepping right from character 3 gives 4, which wraps to 0.
                            if (characterSelection[i] >= 4) characterSelection[i] = 0;
                        }
                        else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                        {
                            GameSoundEffects.select.Play();
                            // characterTaken is left alone, because a slot in state 4 holds no
                            // lock. Leaving state 6 has already freed it.
                            playerCharacterSelectState[i] = 5;
                            // Leaving un-joins the player immediately, while the panel is still
                            // rising out of view.
                            Game1.players[i].active = false;
                        }
                        break;
                    case 5:
                        // After rising, the slot returns to state 0, so its PRESS START panel
                        // drops again and the player can rejoin.
                        if (updateYUp(gameTime, ref charBackPos[i], ref charBackVel[i], -characterBackground.Height))
                        {
                            playerCharacterSelectState[i] = 0;
                        }
                        break;
                    case 6:
                        // B is checked before the countdown, so backing out on the frame the timer
                        // would fire still wins.
                        if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                        {
                            GameSoundEffects.select.Play();
                            // Backing out of a lock frees the character so other slots can take
                            // it.
                            characterTaken[characterSelection[i]] = false;
                            playerCharacterSelectState[i] = 4;
                        }
                        else
                        {
                            // The countdown runs only while every slot is either unjoined and
                            // waiting (1) or locked in (6). Any slot still browsing or animating
                            // resets it to zero.
                            bool graceable = true;
                            for (int j = 0; j < playerCharacterSelectState.Length; j++)
                            {
                                if (playerCharacterSelectState[j] != 1 && playerCharacterSelectState[j] != 6)
                                {
                                    graceable = false;
                                    break;
                                }
                            }
                            if (graceable)
                            {
                                // The timer adds the frame's milliseconds and fires once it
                                // exceeds graceTimeMax (1000). For example, about 63 frames of 16
                                // ms pass before players move on, which leaves a window to back
                                // out with B.
                                graceTimer += gameTime.ElapsedGameTime.Milliseconds;
                                // Strictly greater, so exactly 1000 ms does not fire. The next
                                // frame's time is needed.
                                if (graceTimer > graceTimeMax)
                                {
                                    graceTimer = 0;
                                    // Every slot is in state 1 or 6 here, and the slot running
                                    // this code is locked and active, so totalPlayers is between 1
                                    // and 4.
                                    int totalPlayers = 0;
                                    for (int j = 0; j < Game1.players.Length; j++)
                                    {
                                        if (Game1.players[j].active)
                                        {
                                            totalPlayers++;
                                            // The skin is applied only to active players, using
                                            // the character each one locked.
                                            Game1.players[j].setCharacterSkin(characterSelection[j]);
                                        }
                                    }
                                    for (int j = 0; j < playerCharacterSelectState.Length; j++)
                                    {
                                        if (playerCharacterSelectState[j] == 1)
                                        {
                                            // Unjoined slots raise their PRESS START panel and
                                            // joined slots raise their character panel. The player
                                            // total picks the one-player (7, 8 then 9) or
                                            // multiplayer (10, 11 then 12) path.
                                            playerCharacterSelectState[j] = totalPlayers == 1 ? 7 : 10;
                                        }
                                        else
                                        {
                                            // This also covers the slot running this loop. Slots
                                            // with a higher index are then updated in their new
                                            // rising state during the same frame.
                                            playerCharacterSelectState[j] = totalPlayers == 1 ? 8 : 11;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                graceTimer = 0;
                            }
                        }
                        break;
                    case 7:
                        // An unjoined slot raises its PRESS START panel from rest, and the text
                        // rides up with it.
                        if (updateYUp(gameTime, ref pressStartBackgroundPositions[i], ref charBackVel[i], -pressStartBackground.Height))
                        {
                            playerCharacterSelectState[i] = 9;
                        }
                        pressStartStringPositions[i].Y = pressStartBackgroundPositions[i].Y + (pressStartBackground.Height * .75f);
                        break;
                    case 8:
                        // A joined slot raises its character panel, which stays drawn in gold
                        // until it is out of view.
                        if (updateYUp(gameTime, ref charBackPos[i], ref charBackVel[i], -characterBackground.Height))
                        {
                            playerCharacterSelectState[i] = 9;
                        }
                        break;
                    case 9:
                        // Only slot 3 checks for completion, because it is the last slot updated
                        // each frame. Slots 0 to 2 are compared, and slot 3 is known to be in this
                        // state already.
                        if (i == 3)
                        {
                            bool canMove = true;
                            // Length - 1 leaves out slot 3, the slot running this check.
                            for (int j = 0; j < playerCharacterSelectState.Length - 1; j++)
                            {
                                if (playerCharacterSelectState[j] != 9)
                                {
                                    canMove = false;
                                    break;
                                }
                            }
                            if (canMove)
                            {
                                // With testMultiplayerPC set, even a single player is sent to the
                                // multiplayer game-type menu.
                                if (testMultiplayerPC)
                                {
                                    // The screen changes at once, but the slot states stay at 9
                                    // until resetCharacterSelect runs on the next enterGameSetUp.
                                    enterGameTypeMulti();
                                }
                                else
                                {
                                    enterGameType1P();
                                }
                            }
                        }
                        break;
                    case 10:
                        // The same retreat as state 7, but it ends in state 12, the multiplayer
                        // wait.
                        if (updateYUp(gameTime, ref pressStartBackgroundPositions[i], ref charBackVel[i], -pressStartBackground.Height))
                        {
                            playerCharacterSelectState[i] = 12;
                        }
                        pressStartStringPositions[i].Y = pressStartBackgroundPositions[i].Y + (pressStartBackground.Height * .75f);
                        break;
                    case 11:
                        // A joined slot's character panel rises here on the multiplayer path.
                        if (updateYUp(gameTime, ref charBackPos[i], ref charBackVel[i], -characterBackground.Height))
                        {
                            playerCharacterSelectState[i] = 12;
                        }
                        break;
                    case 12:
                        // The same completion check as state 9, made by slot 3 as the last slot
                        // updated each frame, for the multiplayer path.
                        if (i == 3)
                        {
                            bool canMove = true;
                            for (int j = 0; j < playerCharacterSelectState.Length - 1; j++)
                            {
                                if (playerCharacterSelectState[j] != 12)
                                {
                                    canMove = false;
                                    break;
                                }
                            }
                            if (canMove)
                            {
                                enterGameTypeMulti();
                            }
                        }
                        break;
                    case 13:
                        // The title-screen exit. Every slot was idle in state 1, so only PRESS
                        // START panels need to rise.
                        if (updateYUp(gameTime, ref pressStartBackgroundPositions[i], ref charBackVel[i], -pressStartBackground.Height))
                        {
                            playerCharacterSelectState[i] = 14;
                        }
                        pressStartStringPositions[i].Y = pressStartBackgroundPositions[i].Y + (pressStartBackground.Height * .75f);
                        break;
                    case 14:
                        if (i == 3)
                        {
                            bool canMove = true;
                            for (int j = 0; j < playerCharacterSelectState.Length - 1; j++)
                            {
                                if (playerCharacterSelectState[j] != 14)
                                {
                                    canMove = false;
                                    break;
                                }
                            }
                            if (canMove)
                            {
                                // Control passes to the title screen. These slot states stay at 14
                                // until the next entry resets them.
                                Game1.titleScreen.enterMainBorder();
                            }
                        }
                        break;
                }
            }
        }

        void drawCharacterSelect(SpriteBatch sb)
        {
            // Each slot draws only the panel its state moves or shows, so at most one panel per
            // slot is drawn. States 9 and 12 draw nothing.
            for (int i = 0; i < playerCharacterSelectState.Length; i++)
            {
                switch (playerCharacterSelectState[i])
                {
                    case 0:
                        // The panel is drawn before the text, so the text sits on top of it.
                        sb.Draw(pressStartBackground, pressStartBackgroundPositions[i], Color.White);
                        // A zero origin at scale .65 matches the measurement made at load, which
                        // keeps the text centred on the panel.
                        sb.DrawString(Game1.font, pressStartString, pressStartStringPositions[i], Color.Black, 0, Vector2.Zero, pressStartScale, SpriteEffects.None, 0);
                        break;
                    case 1:
                        sb.Draw(pressStartBackground, pressStartBackgroundPositions[i], Color.White);
                        sb.DrawString(Game1.font, pressStartString, pressStartStringPositions[i], Color.Black, 0, Vector2.Zero, pressStartScale, SpriteEffects.None, 0);
                        break;
                    case 2:
                        sb.Draw(pressStartBackground, pressStartBackgroundPositions[i], Color.White);
                        sb.DrawString(Game1.font, pressStartString, pressStartStringPositions[i], Color.Black, 0, Vector2.Zero, pressStartScale, SpriteEffects.None, 0);
                        break;
                    case 3:
                        sb.Draw(characterBackground, charBackPos[i], Color.White);
                        // The character is drawn at the panel's horizontal centre and 80% down it.
                        // It is dimmed when its character is taken, including when this same slot
                        // has taken it.
                        Player.drawIdle(sb, characterSelection[i], new Vector2(charBackPos[i].X + charBackOrigin.X, charBackPos[i].Y + (characterBackground.Height * .8f)), characterTaken[characterSelection[i]] ? Color.DimGray : Color.White);
                        break;
                    case 4:
                        sb.Draw(characterBackground, charBackPos[i], Color.White);
                        // While browsing, the dimmed tint warns that the character under the
                        // cursor is already locked by some slot.
                        Player.drawIdle(sb, characterSelection[i], new Vector2(charBackPos[i].X + charBackOrigin.X, charBackPos[i].Y + (characterBackground.Height * .8f)), characterTaken[characterSelection[i]] ? Color.DimGray : Color.White);
                        break;
                    case 5:
                        sb.Draw(characterBackground, charBackPos[i], Color.White);
                        Player.drawIdle(sb, characterSelection[i], new Vector2(charBackPos[i].X + charBackOrigin.X, charBackPos[i].Y + (characterBackground.Height * .8f)), characterTaken[characterSelection[i]] ? Color.DimGray : Color.White);
                        break;
                    case 6:
                        sb.Draw(characterBackground, charBackPos[i], Color.White);
                        // Gold marks a locked-in selection.
                        Player.drawIdle(sb, characterSelection[i], new Vector2(charBackPos[i].X + charBackOrigin.X, charBackPos[i].Y + (characterBackground.Height * .8f)), Color.Gold);
                        break;
                    case 7:
                        sb.Draw(pressStartBackground, pressStartBackgroundPositions[i], Color.White);
                        sb.DrawString(Game1.font, pressStartString, pressStartStringPositions[i], Color.Black, 0, Vector2.Zero, pressStartScale, SpriteEffects.None, 0);
                        break;
                    case 8:
                        sb.Draw(characterBackground, charBackPos[i], Color.White);
                        // A retreating joined panel keeps the gold tint of its locked look until
                        // it leaves.
                        Player.drawIdle(sb, characterSelection[i], new Vector2(charBackPos[i].X + charBackOrigin.X, charBackPos[i].Y + (characterBackground.Height * .8f)), Color.Gold);
                        break;
                    // Slots that have finished retreating draw nothing while the others finish.
                    case 9:
                        break;
                    case 10:
                        sb.Draw(pressStartBackground, pressStartBackgroundPositions[i], Color.White);
                        sb.DrawString(Game1.font, pressStartString, pressStartStringPositions[i], Color.Black, 0, Vector2.Zero, pressStartScale, SpriteEffects.None, 0);
                        break;
                    case 11:
                        sb.Draw(characterBackground, charBackPos[i], Color.White);
                        Player.drawIdle(sb, characterSelection[i], new Vector2(charBackPos[i].X + charBackOrigin.X, charBackPos[i].Y + (characterBackground.Height * .8f)), Color.Gold);
                        break;
                    case 12:
                        // Nothing is drawn once a slot has retreated on the multiplayer path, as
                        // in state 9.
                        break;
                    case 13:
                        sb.Draw(pressStartBackground, pressStartBackgroundPositions[i], Color.White);
                        sb.DrawString(Game1.font, pressStartString, pressStartStringPositions[i], Color.Black, 0, Vector2.Zero, pressStartScale, SpriteEffects.None, 0);
                        break;
                    case 14:
                        // Still drawn after rising, but at minus its height the whole panel lies
                        // above the screen.
                        sb.Draw(pressStartBackground, pressStartBackgroundPositions[i], Color.White);
                        sb.DrawString(Game1.font, pressStartString, pressStartStringPositions[i], Color.Black, 0, Vector2.Zero, pressStartScale, SpriteEffects.None, 0);
                        break;
                }
            }
        }

        /// <summary>
        /// Chooses the game-type menu from how many players are still active. More than one player
        /// means the multiplayer menu.
        /// </summary>
        public void returnToGameSelect()
        {
            // gameState is set before choosing, so the setup screens take over even if another
            // game state was running.
            Game1.gameState = Game1.GameState.gameSetUp;
            int totalPlayers = 0;
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    totalPlayers++;
                }
            }
            // A count of 0 also goes to the one-player menu, because only more than one player
            // selects multiplayer.
            if (totalPlayers > 1)
            {
                enterGameTypeMulti();
            }
            else
            {
                enterGameType1P();
            }
        }

        #region SinglePlayer
        Texture2D gameType1PBorder;
        Vector2 gameType1PPos;
        /// <summary>
        /// Shared by every single-panel menu on this screen. Only one such panel moves at a time,
        /// and each reset sets it back to 0.
        /// </summary>
        float panelVelocity = 0;
        /// <summary>
        /// Entry order fixes the selection indices: 0 ascension, 1 horde, 2 arena editor, 3
        /// settings.
        /// </summary>
        StandardMenuScreen gameType1POptions;
        /// <summary>
        /// 0 drops the panel, 1 reads input, 2 rises back to character select, and 3 rises and then
        /// acts on the selection.
        /// </summary>
        int gameType1PState = 0;

        void loadSinglePlayer(ContentManager Content)
        {
            // The same border asset as the multiplayer game-type menu.
            gameType1PBorder = Content.Load<Texture2D>("Menus/multiplayerGameTypeBorder");
            // Centres the panel horizontally. For example, on a 1280 viewport with a 600 px
            // border, X is 640 minus 300, which is 340.
            gameType1PPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (gameType1PBorder.Bounds.Width * .5f);
            gameType1PPos.Y = -gameType1PBorder.Height;
            gameType1POptions = new StandardMenuScreen(new string[] { "ASCENSION", "HORDE", "ARENA EDITOR", "SETTINGS" }, Game1.font, 1, new Vector2(gameType1PPos.X + gameType1PBorder.Width / 2, gameType1PPos.Y + (gameType1PBorder.Height * .65f)), 1);
        }

        void resetGameType1P()
        {
            gameType1POptions.reset();
            gameType1PState = 0;
            gameType1PPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (gameType1PBorder.Bounds.Width * .5f);
            gameType1PPos.Y = -gameType1PBorder.Height;
            // panelVelocity is shared by the menu panels, so every reset zeroes it before its own
            // panel starts to drop.
            panelVelocity = 0;
        }

        void enterGameType1P()
        {
            // The reset comes before the state change, so this menu is first drawn from above the
            // screen rather than wherever it was left.
            resetGameType1P();
            state = 1;
        }

        public void returnToGameType1P()
        {
            // Restores gameState so the setup screens are updated and drawn again before this menu
            // drops in.
            Game1.gameState = Game1.GameState.gameSetUp;
            enterGameType1P();
        }

        void updateGameType1P(GameTime gameTime)
        {
            switch (gameType1PState)
            {
                case 0:
                    // A goal of 0 means the panel's top edge settles at the top of the viewport.
                    if (updateYDown(gameTime, ref gameType1PPos, ref panelVelocity, 0))
                    {
                        gameType1PState = 1;
                    }
                    // The option text is repositioned every frame the panel moves, so it rides
                    // with it. The offset .6125 differs from the .65 used at construction, so the
                    // first frame can shift the text.
                    gameType1POptions.updateAllStringPositions(new Vector2(gameType1PPos.X + gameType1PBorder.Width / 2, gameType1PPos.Y + (gameType1PBorder.Height * .6125f)));
                    break;
                case 1:
                    // Every active player can drive the shared menu. Within one frame, later
                    // players' presses are handled after earlier ones.
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        // Inactive slots are skipped, so a controller that never joined cannot
                        // drive the menu.
                        if (Game1.players[i].active)
                        {
                            // The menu's own navigation is checked first. A frame that moved the
                            // cursor does not also confirm or cancel.
                            if (gameType1POptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                            {
                                GameSoundEffects.select.Play();
                                gameType1PState = 3;
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                // A later player's press in the same frame overwrites an earlier
                                // one. For example, if slot 0 presses A and slot 1 presses B, the
                                // menu goes back.
                                gameType1PState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    // Going back calls enterGameSetUp, which deactivates every player, so everyone
                    // must join again.
                    if (updateYUp(gameTime, ref gameType1PPos, ref panelVelocity, -gameType1PBorder.Height))
                    {
                        enterGameSetUp();
                    }
                    gameType1POptions.updateAllStringPositions(new Vector2(gameType1PPos.X + gameType1PBorder.Width / 2, gameType1PPos.Y + (gameType1PBorder.Height * .6125f)));
                    break;
                case 3:
                    if (updateYUp(gameTime, ref gameType1PPos, ref panelVelocity, -gameType1PBorder.Height))
                    {
                        // The choice is acted on only after the panel has fully risen, so the next
                        // screen never overlaps it.
                        switch (gameType1POptions.getSelection)
                        {
                            case 0:
                                // Ascension mode selection reads the game type back from this
                                // menu's selection when it starts the game.
                                enterAscensionModeSelection();
                                break;
                            case 1:
                                // Horde goes through arena selection, which maps this menu's index
                                // 1 back to horde when the game starts.
                                enterArenaSelection();
                                break;
                            case 2:
                                Game1.levelEditor.openEditor();
                                break;
                            case 3:
                                enterMainSettings();
                                break;
                        }
                    }
                    gameType1POptions.updateAllStringPositions(new Vector2(gameType1PPos.X + gameType1PBorder.Width / 2, gameType1PPos.Y + (gameType1PBorder.Height * .6125f)));
                    break;
            }
        }

        /// <summary>
        /// Any index other than 0 or 1 falls back to ascension. That includes the editor and
        /// settings entries, which do not start games from here.
        /// </summary>
        Gameplay.GameType getSingleplayerGameType()
        {
            switch (gameType1POptions.getSelection)
            {
                case 0:
                    return Gameplay.GameType.ascension;
                // Horde is index 1 in the one-player menu but index 3 in the multiplayer menu.
                // Each menu has its own mapping.
                case 1:
                    return Gameplay.GameType.horde;
            }
            return Gameplay.GameType.ascension;
        }

        void drawGameType1P(SpriteBatch sb)
        {
            // Drawn every frame even while above the screen. Nothing is visible until the panel
            // drops.
            sb.Draw(gameType1PBorder, gameType1PPos, Color.White);
            gameType1POptions.draw(sb, Color.Black, Color.White);
        }
        #endregion

        #region Multiplayer
        Texture2D gameTypeMultiBorder;
        Vector2 gameTypeMultiPos;
        /// <summary>
        /// Entry order fixes the selection indices: 0 ascension, 1 race, 2 battle, 3 horde, 4
        /// settings.
        /// </summary>
        StandardMenuScreen gameTypeMultiOptions;
        /// <summary>
        /// The sub-states have the same meaning as in the one-player menu.
        /// </summary>
        int gameTypeMultiState = 0;

        void loadMultiplayer(ContentManager Content)
        {
            gameTypeMultiBorder = Content.Load<Texture2D>("Menus/multiplayerGameTypeBorder");
            gameTypeMultiPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (gameTypeMultiBorder.Bounds.Width * .5f);
            gameTypeMultiPos.Y = -gameTypeMultiBorder.Height;
            // Five entries on the same border as the four-entry menu. The text offset of .6125
            // matches the update code, so the text does not jump on the first frame.
            gameTypeMultiOptions = new StandardMenuScreen(new string[] { "ASCENSION", "RACE", "BATTLE", "HORDE", "SETTINGS" }, Game1.font, .8f, new Vector2(gameTypeMultiPos.X + gameTypeMultiBorder.Width / 2, gameTypeMultiPos.Y + (gameTypeMultiBorder.Height * .6125f)), 1);
        }

        void resetGameTypeMulti()
        {
            gameTypeMultiOptions.reset();
            gameTypeMultiState = 0;
            gameTypeMultiPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (gameTypeMultiBorder.Bounds.Width * .5f);
            gameTypeMultiPos.Y = -gameTypeMultiBorder.Height;
            // The shared velocity is zeroed before this panel drops.
            panelVelocity = 0;
        }

        void enterGameTypeMulti()
        {
            resetGameTypeMulti();
            state = 2;
        }

        void updateGameTypeMulti(GameTime gameTime)
        {
            switch (gameTypeMultiState)
            {
                case 0:
                    if (updateYDown(gameTime, ref gameTypeMultiPos, ref panelVelocity, 0))
                    {
                        gameTypeMultiState = 1;
                    }
                    gameTypeMultiOptions.updateAllStringPositions(new Vector2(gameTypeMultiPos.X + gameTypeMultiBorder.Width / 2, gameTypeMultiPos.Y + (gameTypeMultiBorder.Height * .6125f)));
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            // When the menu's own update reports a move, the frame ends for this
                            // player with the sound, and A, Start and B are not checked.
                            if (gameTypeMultiOptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                            {
                                GameSoundEffects.select.Play();
                                gameTypeMultiState = 3;
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                gameTypeMultiState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    if (updateYUp(gameTime, ref gameTypeMultiPos, ref panelVelocity, -gameTypeMultiBorder.Height))
                    {
                        // Going back clears every player and returns to character select, as the
                        // one-player menu does.
                        enterGameSetUp();
                    }
                    gameTypeMultiOptions.updateAllStringPositions(new Vector2(gameTypeMultiPos.X + gameTypeMultiBorder.Width / 2, gameTypeMultiPos.Y + (gameTypeMultiBorder.Height * .6125f)));
                    break;
                case 3:
                    if (updateYUp(gameTime, ref gameTypeMultiPos, ref panelVelocity, -gameTypeMultiBorder.Height))
                    {
                        switch (gameTypeMultiOptions.getSelection)
                        {
                            case 0:
                                // Ascension skips arena selection, so the arena later comes from
                                // whatever arenaSelectionOptions last held.
                                enterAscensionModeSelection();
                                break;
                            case 1:
                                // Race skips arena and mode selection and starts immediately in
                                // random ascension mode. The arena comes from whatever
                                // arenaSelectionOptions last held.
                                Game1.gamePlay.ascensionMode = Gameplay.AscensionMode.random;
                                Game1.gamePlay.startNewGame(getMultiplayerGameType(), getArenaType());
                                break;
                            case 2:
                                enterArenaSelection();
                                break;
                            // Horde and battle both go through arena selection. The game type is
                            // read back later from this menu's selection.
                            case 3:
                                enterArenaSelection();
                                break;
                            case 4:
                                enterMainSettings();
                                break;
                        }
                    }
                    gameTypeMultiOptions.updateAllStringPositions(new Vector2(gameTypeMultiPos.X + gameTypeMultiBorder.Width / 2, gameTypeMultiPos.Y + (gameTypeMultiBorder.Height * .6125f)));
                    break;
            }
        }

        /// <summary>
        /// Index 4 (settings) and any other value fall back to ascension.
        /// </summary>
        Gameplay.GameType getMultiplayerGameType()
        {
            switch (gameTypeMultiOptions.getSelection)
            {
                case 0:
                    return Gameplay.GameType.ascension;
                case 1:
                    return Gameplay.GameType.race;
                case 2:
                    return Gameplay.GameType.battle;
                case 3:
                    return Gameplay.GameType.horde;
            }
            return Gameplay.GameType.ascension;
        }

        /// <summary>
        /// Maps the arena menu's index. Unknown indices fall back to the ascension arena.
        /// </summary>
        Gameplay.ArenaType getArenaType()
        {
            // Read by every game start here, including race and ascension, which never open this
            // menu.
            switch (arenaSelectionOptions.getSelection)
            {
                case 0:
                    return Gameplay.ArenaType.ascension;
                case 1:
                    return Gameplay.ArenaType.looped;
                case 2:
                    return Gameplay.ArenaType.skyIsland;
                case 3:
                    return Gameplay.ArenaType.custom;
            }
            return Gameplay.ArenaType.ascension;
        }

        void drawGameTypeMulti(SpriteBatch sb)
        {
            sb.Draw(gameTypeMultiBorder, gameTypeMultiPos, Color.White);
            gameTypeMultiOptions.draw(sb, Color.Black, Color.White);
        }
        #endregion

        #region ArenaSelection
        Texture2D arenaSelectionBorder;
        Vector2 arenaSelectionPos;
        /// <summary>
        /// Entry order fixes the indices that getArenaType maps.
        /// </summary>
        StandardMenuScreen arenaSelectionOptions;
        /// <summary>
        /// 0 drops the panel, 1 reads input, 2 rises back to a game-type menu, and 3 rises and then
        /// starts the game.
        /// </summary>
        int arenaSelectionState = 0;

        void loadArenaSelection(ContentManager Content)
        {
            arenaSelectionBorder = Content.Load<Texture2D>("Menus/arenaTypeBorder");
            arenaSelectionPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (arenaSelectionBorder.Bounds.Width * .5f);
            arenaSelectionPos.Y = -arenaSelectionBorder.Height;
            // Text is placed at .6125 here and in the update code, so it does not jump.
            arenaSelectionOptions = new StandardMenuScreen(new string[] { "ASCENSION", "LOOPED", "SKY ISLAND", "CUSTOM" }, Game1.font, 1f, new Vector2(arenaSelectionPos.X + arenaSelectionBorder.Width / 2, arenaSelectionPos.Y + (arenaSelectionBorder.Height * .6125f)), 1);
        }

        void resetArenaSelection()
        {
            // The panel, sub-state and shared velocity are reset on every entry, so each visit
            // starts with a full drop from above.
            arenaSelectionOptions.reset();
            arenaSelectionState = 0;
            arenaSelectionPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (arenaSelectionBorder.Bounds.Width * .5f);
            arenaSelectionPos.Y = -arenaSelectionBorder.Height;
            panelVelocity = 0;
        }

        void enterArenaSelection()
        {
            resetArenaSelection();
            state = 3;
        }

        void updateArenaSelection(GameTime gameTime)
        {
            switch (arenaSelectionState)
            {
                case 0:
                    if (updateYDown(gameTime, ref arenaSelectionPos, ref panelVelocity, 0))
                    {
                        arenaSelectionState = 1;
                    }
                    arenaSelectionOptions.updateAllStringPositions(new Vector2(arenaSelectionPos.X + arenaSelectionBorder.Width / 2, arenaSelectionPos.Y + (arenaSelectionBorder.Height * .6125f)));
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (arenaSelectionOptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                            {
                                GameSoundEffects.select.Play();
                                // Custom can be confirmed only when the level editor reports a
                                // custom arena. Otherwise the press just plays the sound.
                                if (getArenaType() == Gameplay.ArenaType.custom)
                                {
                                    // Asked on every confirm rather than cached, so the editor's
                                    // latest answer decides whether custom can be chosen.
                                    if (Game1.levelEditor.customArenaPresent())
                                    {
                                        arenaSelectionState = 3;
                                    }
                                }
                                else
                                {
                                    arenaSelectionState = 3;
                                }
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                arenaSelectionState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    if (updateYUp(gameTime, ref arenaSelectionPos, ref panelVelocity, -arenaSelectionBorder.Height))
                    {
                        // Back goes to the game-type menu that matches the current player count,
                        // entering and resetting that menu.
                        if (countPlayers() > 1)
                        {
                            enterGameTypeMulti();
                        }
                        else
                        {
                            enterGameType1P();
                        }
                    }
                    arenaSelectionOptions.updateAllStringPositions(new Vector2(arenaSelectionPos.X + arenaSelectionBorder.Width / 2, arenaSelectionPos.Y + (arenaSelectionBorder.Height * .6125f)));
                    break;
                case 3:
                    if (updateYUp(gameTime, ref arenaSelectionPos, ref panelVelocity, -arenaSelectionBorder.Height))
                    {
                        // The game type is read from whichever game-type menu matches the player
                        // count. Its selection is kept because that menu is reset only when
                        // entered.
                        if (countPlayers() > 1)
                        {
                            Game1.gamePlay.startNewGame(getMultiplayerGameType(), getArenaType());
                        }
                        else
                        {
                            Game1.gamePlay.startNewGame(getSingleplayerGameType(), getArenaType());
                        }
                    }
                    arenaSelectionOptions.updateAllStringPositions(new Vector2(arenaSelectionPos.X + arenaSelectionBorder.Width / 2, arenaSelectionPos.Y + (arenaSelectionBorder.Height * .6125f)));
                    break;
            }
        }

        void drawArenaSelection(SpriteBatch sb)
        {
            sb.Draw(arenaSelectionBorder, arenaSelectionPos, Color.White);
            arenaSelectionOptions.draw(sb, Color.Black, Color.White);
        }
        #endregion

        /// <summary>
        /// Counts active entries in Game1.players. The same count is also worked out inline in
        /// returnToGameSelect and the character-select countdown.
        /// </summary>
        int countPlayers()
        {
            int total = 0;
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active)
                {
                    total++;
                }
            }
            return total;
        }

        #region Velocity-Based Y-Movement
        /// <summary>
        /// Drops a panel toward Ygoal with bounce, advancing at most one frame per call, and
        /// returns true only once the panel has come to rest. Position moves by velocity times the
        /// frame's milliseconds. For example, at velocity 2 and a 16 ms frame, the panel moves 32
        /// px.
        /// </summary>
        public static bool updateYDown(GameTime gameTime, ref Vector2 pos, ref float velocity, int Ygoal)
        {
            // Y grows downward, so a Y below the goal means the panel is still above its resting
            // place.
            if (pos.Y < Ygoal)
            {
                // The loop sounds start only when stopped, so calling this every frame does not
                // restart them.
                if (GameSoundEffects.hoist.State == SoundState.Stopped) GameSoundEffects.hoist.Play();
                if (GameSoundEffects.chainRunning.State == SoundState.Stopped) GameSoundEffects.chainRunning.Play();
                // The panel moves before it speeds up, so the first frame from rest moves 0 px.
                pos.Y += velocity * gameTime.ElapsedGameTime.Milliseconds;
                // Velocity grows by the acceleration each frame, capped at maxGravity, so fall
                // speed is capped at 2 px per ms.
                if (velocity < maxGravity) velocity += acceleration;
                else velocity = maxGravity;
                return false;
            }
            else
            {
                // The panel counts as settled when it reaches or passes the goal while moving
                // slower than .25. It then snaps exactly onto Ygoal, so a small overshoot is never
                // left on screen.
                if (velocity < .25f)
                {
                    GameSoundEffects.borderBump.Play();
                    velocity = 0;
                    // The snap also removes any overshoot made on the arriving frame.
                    pos.Y = Ygoal;
                    GameSoundEffects.hoist.Stop();
                    GameSoundEffects.chainRunning.Stop();
                    return true;
                }
                else
                {
                    GameSoundEffects.borderBump.Play();
                    // A faster arrival reverses and halves the speed. For example, 2 becomes -1,
                    // which lifts the panel back above the goal. The constant acceleration then
                    // turns it downward again, so every bounce is smaller until the .25 threshold
                    // is met.
                    velocity = -velocity / 2;
                    // With -1 and a 16 ms frame, the panel moves up 16 px. Adding .09 per frame,
                    // the velocity turns positive again on the 12th call (-1 + 12 × .09 = .08).
                    pos.Y += velocity * gameTime.ElapsedGameTime.Milliseconds;
                    return false;
                }
            }
        }

        /// <summary>
        /// Same bounce as the other overload, but with a caller-chosen acceleration. The
        /// character-select panels pass .065 for a slower fall than the .09 constant.
        /// </summary>
        public static bool updateYDown(GameTime gameTime, ref Vector2 pos, ref float velocity, int Ygoal, float acceleration)
        {
            if (pos.Y < Ygoal)
            {
                if (GameSoundEffects.hoist.State == SoundState.Stopped) GameSoundEffects.hoist.Play();
                if (GameSoundEffects.chainRunning.State == SoundState.Stopped) GameSoundEffects.chainRunning.Play();
                pos.Y += velocity * gameTime.ElapsedGameTime.Milliseconds;
                // This uses the acceleration parameter, which hides the class constant of the same
                // name inside this method.
                if (velocity < maxGravity) velocity += acceleration;
                else velocity = maxGravity;
                return false;
            }
            else
            {
                // A negative velocity also counts as slow. If a bounce fails to lift the panel
                // back above the goal, the next call settles it.
                if (velocity < .25f)
                {
                    GameSoundEffects.borderBump.Play();
                    GameSoundEffects.hoist.Stop();
                    GameSoundEffects.chainRunning.Stop();
                    velocity = 0;
                    pos.Y = Ygoal;
                    return true;
                }
                else
                {
                    // Only the hoist sound is stopped on a bounce. The chain sound keeps running
                    // until the panel settles.
                    GameSoundEffects.hoist.Stop();
                    GameSoundEffects.borderBump.Play();
                    // Halving works as in the other overload. For example, a panel arriving at 1.2
                    // leaves at -.6.
                    velocity = -velocity / 2;
                    pos.Y += velocity * gameTime.ElapsedGameTime.Milliseconds;
                    return false;
                }
            }
        }

        /// <summary>
        /// Raises a panel until its Y is at or above Ygoal. Unlike the drop, it has no bounce: the
        /// first frame at or past the goal snaps, stops the loop sounds and returns true.
        /// </summary>
        public static bool updateYUp(GameTime gameTime, ref Vector2 pos, ref float velocity, int Ygoal)
        {
            // Here the goal is negative, such as minus the panel height, so a larger Y means the
            // panel has not yet risen far enough.
            if (pos.Y > Ygoal)
            {
                if (GameSoundEffects.hoist.State == SoundState.Stopped) GameSoundEffects.hoist.Play();
                if (GameSoundEffects.chainRunning.State == SoundState.Stopped) GameSoundEffects.chainRunning.Play();
                // Velocity is positive here and is subtracted, so the same acceleration and
                // maxGravity cap apply moving upward.
                pos.Y -= velocity * gameTime.ElapsedGameTime.Milliseconds;
                if (velocity < maxGravity) velocity += acceleration;
                else velocity = maxGravity;
                return false;
            }
            else
            {
                // Zeroing the velocity here leaves the shared value at rest for the next drop.
                velocity = 0;
                pos.Y = Ygoal;
                GameSoundEffects.borderBump.Play();
                GameSoundEffects.hoist.Stop();
                GameSoundEffects.chainRunning.Stop();
                return true;
            }
        }
        #endregion

        Texture2D ascensionModeSelectionBorder;
        Vector2 ascensionModeSelectionPos;
        /// <summary>
        /// Entry order is 0 challenge and 1 random, which the confirm step maps to
        /// Gameplay.AscensionMode.
        /// </summary>
        StandardMenuScreen ascensionModeSelectionOptions;
        /// <summary>
        /// 0 drops the panel, 1 reads input, 2 rises back to a game-type menu, and 3 rises, sets
        /// the mode and starts the game.
        /// </summary>
        int ascensionModeSelectionState = 0;

        void loadAscensionModeSelection(ContentManager Content)
        {
            // A two-option border asset, separate from the game-type border.
            ascensionModeSelectionBorder = Content.Load<Texture2D>("Menus/gameModeBorder2Options");
            ascensionModeSelectionPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (ascensionModeSelectionBorder.Bounds.Width * .5f);
            ascensionModeSelectionPos.Y = -ascensionModeSelectionBorder.Height;
            ascensionModeSelectionOptions = new StandardMenuScreen(new string[] { "CHALLENGE", "RANDOM"}, Game1.font, 1f, new Vector2(ascensionModeSelectionPos.X + ascensionModeSelectionBorder.Width / 2, ascensionModeSelectionPos.Y + (ascensionModeSelectionBorder.Height * .6125f)), 1);
        }

        void resetAscensionModeSelection()
        {
            ascensionModeSelectionOptions.reset();
            ascensionModeSelectionState = 0;
            // Only Y is reset here. X keeps the value set at load.
            ascensionModeSelectionPos.Y = -ascensionModeSelectionBorder.Height;
            panelVelocity = 0;
        }

        void enterAscensionModeSelection()
        {
            resetAscensionModeSelection();
            // Reached from both game-type menus. Neither passes through arena selection on this
            // path.
            state = 5;
        }

        void updateAscensionModeSelection(GameTime gameTime)
        {
            switch (ascensionModeSelectionState)
            {
                case 0:
                    if (updateYDown(gameTime, ref ascensionModeSelectionPos, ref panelVelocity, 0))
                    {
                        ascensionModeSelectionState = 1;
                    }
                    // This two-option border places text at .6775 of its height rather than .6125.
                    ascensionModeSelectionOptions.updateAllStringPositions(new Vector2(ascensionModeSelectionPos.X + ascensionModeSelectionBorder.Width / 2, ascensionModeSelectionPos.Y + (ascensionModeSelectionBorder.Height * .6775f)));
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (ascensionModeSelectionOptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                            {
                                GameSoundEffects.select.Play();
                                ascensionModeSelectionState = 3;
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                ascensionModeSelectionState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    if (updateYUp(gameTime, ref ascensionModeSelectionPos, ref panelVelocity, -ascensionModeSelectionBorder.Height))
                    {
                        // Back goes to the game-type menu for the current player count, not
                        // necessarily the one that opened this screen.
                        if (countPlayers() > 1)
                        {
                            enterGameTypeMulti();
                        }
                        else
                        {
                            enterGameType1P();
                        }
                    }
                    ascensionModeSelectionOptions.updateAllStringPositions(new Vector2(ascensionModeSelectionPos.X + ascensionModeSelectionBorder.Width / 2, ascensionModeSelectionPos.Y + (ascensionModeSelectionBorder.Height * .6775f)));
                    break;
                case 3:
                    if (updateYUp(gameTime, ref ascensionModeSelectionPos, ref panelVelocity, -ascensionModeSelectionBorder.Height))
                    {
                        // 0 is challenge. Any other selection is random.
                        if (ascensionModeSelectionOptions.getSelection == 0)
                        {
                            Game1.gamePlay.ascensionMode = Gameplay.AscensionMode.challenge;
                        }
                        else
                        {
                            Game1.gamePlay.ascensionMode = Gameplay.AscensionMode.random;
                        }
                        // Arena selection was skipped on the ascension path, so getArenaType
                        // returns whatever arenaSelectionOptions last held.
                        if (countPlayers() > 1)
                        {
                            Game1.gamePlay.startNewGame(getMultiplayerGameType(), getArenaType());
                        }
                        else
                        {
                            Game1.gamePlay.startNewGame(getSingleplayerGameType(), getArenaType());
                        }
                    }
                    ascensionModeSelectionOptions.updateAllStringPositions(new Vector2(ascensionModeSelectionPos.X + ascensionModeSelectionBorder.Width / 2, ascensionModeSelectionPos.Y + (ascensionModeSelectionBorder.Height * .6775f)));
                    break;
            }
        }

        void drawAscensionModeSelection(SpriteBatch sb)
        {
            sb.Draw(ascensionModeSelectionBorder, ascensionModeSelectionPos, Color.White);
            ascensionModeSelectionOptions.draw(sb, Color.Black, Color.White);
        }

        #region MainSettings
        Texture2D mainSettingsBorder;
        Vector2 mainSettingsPos;
        StandardMenuScreen mainSettingsOptions;
        /// <summary>
        /// 0 drops the panel, 1 reads input, 2 rises back to a game-type menu, and 3 rises and
        /// opens the chosen sub-page.
        /// </summary>
        int mainSettingsState = 0;

        /// <summary>
        /// Option text is centred horizontally on the border and sits at 61.25% of its height.
        /// </summary>
        Vector2 getMainSettingsStringVect()
        {
            return new Vector2(mainSettingsPos.X + mainSettingsBorder.Width * .5f, mainSettingsPos.Y + (mainSettingsBorder.Height * .6125f));
        }

        void loadMainSettings(ContentManager Content)
        {
           mainSettingsBorder = Content.Load<Texture2D>("SettingsMenu/mainSettingsBorder");
           mainSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (mainSettingsBorder.Bounds.Width * .5f);
           mainSettingsPos.Y = -mainSettingsBorder.Height;
           // Entry order fixes the indices that open the chest, battle, horde and other pages.
           mainSettingsOptions = new StandardMenuScreen(new string[] { "CHEST", "BATTLE", "HORDE", "OTHER" }, Game1.font, 1f, getMainSettingsStringVect(), 1);
        }

        void resetMainSettings()
        {
           mainSettingsOptions.reset();
           mainSettingsState = 0;
           mainSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (mainSettingsBorder.Bounds.Width * .5f);
           mainSettingsPos.Y = -mainSettingsBorder.Height;
           panelVelocity = 0;
           // Settings start as unchanged on entry, so leaving without any edits skips the save.
           settingsChanged = false;
        }

        void enterMainSettings()
        {
           resetMainSettings();
           // Reached only from the game-type menus. Sub-pages come back through
           // returnToMainSettings instead, which keeps settingsChanged.
           state = 4;
        }

        /// <summary>
        /// Returns from a sub-settings page without resetting the options or settingsChanged. The
        /// cursor stays where it was, and edits made on the sub-page are still pending for the
        /// save.
        /// </summary>
        void returnToMainSettings()
        {
            mainSettingsState = 0;
            mainSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (mainSettingsBorder.Bounds.Width * .5f);
            mainSettingsPos.Y = -mainSettingsBorder.Height;
            panelVelocity = 0;
            state = 4;
        }

        void updateMainSettings(GameTime gameTime)
        {
           switch (mainSettingsState)
           {
               case 0:
                   if (updateYDown(gameTime, ref mainSettingsPos, ref panelVelocity, 0))
                   {
                        mainSettingsState = 1;
                   }
                   mainSettingsOptions.updateAllStringPositions(getMainSettingsStringVect());
                   break;
               case 1:
                   for (int i = 0; i < Game1.players.Length; i++)
                   {
                       if (Game1.players[i].active)
                       {
                           if (mainSettingsOptions.update(Game1.controllingPlayers, i))
                           {
                               GameSoundEffects.select.Play();
                           }
                           else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start))
                           {
                               GameSoundEffects.select.Play();
                               mainSettingsState = 3;
                           }
                           else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                           {
                               GameSoundEffects.select.Play();
                               mainSettingsState = 2;
                               // Saving happens once, when leaving the main settings page, and
                               // covers every sub-page edited since entry.
                               if(settingsChanged) saveSettings();
                           }
                       }
                   }
                   // The text is repositioned on input frames as well, although the panel is at
                   // rest at Y 0 then.
                   mainSettingsOptions.updateAllStringPositions(getMainSettingsStringVect());
                   break;
               case 2:
                   if (updateYUp(gameTime, ref mainSettingsPos, ref panelVelocity, -mainSettingsBorder.Height))
                   {
                        // Leaving settings returns to the game-type menu for the current player
                        // count, not to a stored previous menu.
                        if (countPlayers() > 1)
                        {
                            enterGameTypeMulti();
                        }
                        else
                        {
                            enterGameType1P();
                        }
                   }
                   mainSettingsOptions.updateAllStringPositions(getMainSettingsStringVect());
                   break;
               case 3:
                   if (updateYUp(gameTime, ref mainSettingsPos, ref panelVelocity, -mainSettingsBorder.Height))
                   {
                       // The sub-page opens only after the main panel has left the screen.
                       switch(mainSettingsOptions.getSelection)
                       {
                           case 0:
                               enterChestSettings();
                               break;
                           case 1:
                               enterBattleSettings();
                               break;
                           case 2:
                               enterHordeSettings();
                               break;
                           case 3:
                               enterOtherSettings();
                               break;
                       }
                   }
                   mainSettingsOptions.updateAllStringPositions(getMainSettingsStringVect());
                   break;
            }
        }

        void saveSettings()
        {
            // A save is started only if no storage access is in progress. Otherwise this request
            // is dropped, and settingsChanged is not re-checked later.
            if(!Game1.accessingStorage)
            {
                // Called on the update thread before the background save starts.
                Game1.displayDisc();
                // The flag is set before the thread starts, so a second save request in the same
                // frame sees it and is dropped. Nothing in this class clears it again.
                Game1.accessingStorage = true;
                // The save runs on its own thread, so the menu keeps animating while storage is
                // written.
                System.Threading.Thread saveGameOptions = new System.Threading.Thread(new System.Threading.ThreadStart(Game1.storage.DoSaveGameOptions));
                // The thread runs Game1.storage.DoSaveGameOptions. The menu carries on rising in
                // the meantime.
                saveGameOptions.Start();
            }
        }

        void drawMainSettings(SpriteBatch sb)
        {
           sb.Draw(mainSettingsBorder, mainSettingsPos, Color.White);
           mainSettingsOptions.draw(sb, Color.Black, Color.White);
        }
        #endregion

        #region ChestSettings
        Texture2D chestSettingsBorder;
        Vector2 chestSettingsPos;
        Texture2D chestSettingsMarker;
        /// <summary>
        /// Positions are recomputed from the border every frame the panel is shown, so the markers
        /// move with it.
        /// </summary>
        Vector2[] chestSettingsMarkerPos;
        /// <summary>
        /// Four source rectangles cut from the marker texture, chosen per marker in the draw
        /// method.
        /// </summary>
        Rectangle[] chestSettingMarkerSources;
        /// <summary>
        /// 0 drops the panel, 1 reads input, and 2 rises back to main settings.
        /// </summary>
        int chestSettingsState = 0;
        /// <summary>
        /// Cursor from 0 to 7. Indices 0 to 3 are the left column from top to bottom, and 4 to 7
        /// the right column.
        /// </summary>
        int chestSettingSelection = 0;

        void loadChestSettings(ContentManager Content)
        {
            chestSettingsBorder = Content.Load<Texture2D>("SettingsMenu/chestContentsBorder");
            chestSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (chestSettingsBorder.Bounds.Width * .5f);
            chestSettingsPos.Y = -chestSettingsBorder.Height;
            chestSettingsMarker = Content.Load<Texture2D>("SettingsMenu/chestContentsMarker");
            // Eight markers, one per chest-content flag, indexed like Game1.chestContents.
            chestSettingsMarkerPos = new Vector2[8];
            chestSettingMarkerSources = new Rectangle[4];
            // The marker texture is split into four equal-width frames. 0 is off, 1 is off and
            // highlighted, 2 is on, and 3 is on and highlighted.
            int xInc = chestSettingsMarker.Width / 4;
            for (int i = 0; i < chestSettingMarkerSources.Length; i++)
            {
                // For example, a 400 px wide marker gives xInc 100, so frame 2 starts at X 200.
                // Integer division drops any remainder, such as 402 giving 100.
                chestSettingMarkerSources[i] = new Rectangle(i * xInc, 0, xInc, chestSettingsMarker.Height);
            }
        }

        void updateChestSettingMarkersPos()
        {
            // Markers form two columns of four. Indices 0 to 3 sit at 28% of the width and 4 to 7
            // at 49.5%, with rows starting at 26.5% of the height and 13% apart. For example, with
            // a 500 px border, the rows are at 132.5, 197.5, 262.5 and 327.5 plus the border's Y.
            for (int i = 0; i < chestSettingsMarkerPos.Length / 2; i++)
            {
                chestSettingsMarkerPos[i].X = chestSettingsPos.X + chestSettingsBorder.Width * .28f;
                chestSettingsMarkerPos[i].Y = chestSettingsPos.Y + chestSettingsBorder.Height * .265f + (i * (chestSettingsBorder.Height * .13f));
                chestSettingsMarkerPos[i + chestSettingsMarkerPos.Length / 2].X = chestSettingsPos.X + chestSettingsBorder.Width * .495f;
                chestSettingsMarkerPos[i + chestSettingsMarkerPos.Length / 2].Y = chestSettingsPos.Y + chestSettingsBorder.Height * .265f + (i * (chestSettingsBorder.Height * .13f));
            }
        }

        void resetChestSettings()
        {
            // The cursor returns to the first flag on every entry. The main settings cursor, by
            // contrast, is kept by returnToMainSettings.
            chestSettingSelection = 0;
            chestSettingsState = 0;
            chestSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (chestSettingsBorder.Bounds.Width * .5f);
            chestSettingsPos.Y = -chestSettingsBorder.Height;
            // Markers are placed at once, so the first drawn frame already matches the off-screen
            // panel.
            updateChestSettingMarkersPos();
            panelVelocity = 0;

        }

        void enterChestSettings()
        {
            resetChestSettings();
            state = 6;
        }

        void updateChestSettings(GameTime gameTime)
        {
            switch (chestSettingsState)
            {
                case 0:
                    if (updateYDown(gameTime, ref chestSettingsPos, ref panelVelocity, 0))
                    {
                        chestSettingsState = 1;
                    }
                    updateChestSettingMarkersPos();
                    break;
                case 1:
                    // Every active player's presses are applied in the same frame, so they stack.
                    // For example, two players pressing down move the cursor two rows.
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadUp) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickUp))
                            {
                                GameSoundEffects.select.Play();
                                // Up from index 4 continues to index 3, the bottom of the left
                                // column. At 0 the cursor stays put.
                                if (chestSettingSelection > 0) chestSettingSelection--;
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadDown) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickDown))
                            {
                                GameSoundEffects.select.Play();
                                // Up and down clamp within 0 to 7. Moving down from index 3
                                // continues to the top of the right column.
                                if (chestSettingSelection < 7) chestSettingSelection++;
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadLeft) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickLeft))
                            {
                                GameSoundEffects.select.Play();
                                // Left and right jump four places, which swaps columns on the same
                                // row. They do nothing if the cursor is already in that column.
                                if (chestSettingSelection > 3) chestSettingSelection -= 4;
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadRight) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickRight))
                            {
                                GameSoundEffects.select.Play();
                                // From the left column, right moves four places, so index 2
                                // becomes 6 on the same row.
                                if (chestSettingSelection < 4) chestSettingSelection += 4;
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A))
                            {
                                GameSoundEffects.select.Play();
                                settingsChanged = true;
                                // A toggles the flag under the cursor and marks settings for
                                // saving.
                                Game1.chestContents[chestSettingSelection] = !Game1.chestContents[chestSettingSelection];
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                chestSettingsState = 2;
                            }
                        }
                    }
                    updateChestSettingMarkersPos();
                    break;
                case 2:
                    if (updateYUp(gameTime, ref chestSettingsPos, ref panelVelocity, -chestSettingsBorder.Height))
                    {
                        // Main settings drops in again with its cursor where it was, and any
                        // toggles made here are still pending for the save.
                        returnToMainSettings();
                    }
                    updateChestSettingMarkersPos();
                    break;
            }
        }

        void drawChestSettings(SpriteBatch sb)
        {
            sb.Draw(chestSettingsBorder, chestSettingsPos, Color.White);
            // Reads Game1.chestContents at indices 0 to 7, so that array must hold at least eight
            // entries.
            for (int i = 0; i < chestSettingsMarkerPos.Length; i++)
            {
                if (i == chestSettingSelection)
                {
                    if (Game1.chestContents[i])
                    {
                        // Markers are drawn at 40% scale from their source frame.
                        sb.Draw(chestSettingsMarker, chestSettingsMarkerPos[i], chestSettingMarkerSources[3], Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(chestSettingsMarker, chestSettingsMarkerPos[i], chestSettingMarkerSources[1], Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    if (Game1.chestContents[i])
                    {
                        sb.Draw(chestSettingsMarker, chestSettingsMarkerPos[i], chestSettingMarkerSources[2], Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(chestSettingsMarker, chestSettingsMarkerPos[i], chestSettingMarkerSources[0], Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0);
                    }
                }
            }
        }
        #endregion

        #region BattleSettings
        Texture2D battleSettingsBorder;
        Vector2 battleSettingsPos;
        Texture2D battleSettingsSelectionBorder;
        /// <summary>
        /// Top-left of each row's highlight box. There are six rows, one per setting.
        /// </summary>
        Vector2[] battleSettingsSelectionVects;
        /// <summary>
        /// Row order: match points, max HP, projectile type, projectile count, projectile strength
        /// and melee strength.
        /// </summary>
        StandardMenuScreen battleSettingsOptions;
        /// <summary>
        /// 0 drops the panel, 1 reads input, and 2 rises back to main settings.
        /// </summary>
        int battleSettingsState = 0;

        /// <summary>
        /// Value text is centred inside the highlight box of its row.
        /// </summary>
        Vector2 getBattleSettingsStringVect(int index)
        {
            return new Vector2(battleSettingsSelectionVects[index].X + (battleSettingsSelectionBorder.Width * .5f), battleSettingsSelectionVects[index].Y + (battleSettingsSelectionBorder.Height * .5f));
        }

        void loadBattleSettings(ContentManager Content)
        {
            battleSettingsBorder = Content.Load<Texture2D>("SettingsMenu/battleSettingsBorder");
            battleSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (battleSettingsBorder.Bounds.Width * .5f);
            battleSettingsPos.Y = -battleSettingsBorder.Height;
            battleSettingsSelectionBorder = Content.Load<Texture2D>("SettingsMenu/battleSettingsSelection");
            battleSettingsSelectionVects = new Vector2[6];
            // The initial strings are raw numbers. Every entry into the page replaces them with
            // labels through updateBattleSettingStrings.
            battleSettingsOptions = new StandardMenuScreen(new string[] { Game1.battleMatchPoints.ToString(), Game1.battleMaxHP.ToString(), Game1.battleProjectileType.ToString(), Game1.battleProjectileCount.ToString(), Game1.battleProjectileStrength.ToString(), Game1.battleMeleeStrength.ToString() }, Game1.font, .5f, 0, getBattleSettingsStringVect(0), 1);
        }

        void updateBattleSettingsSelectionVects()
        {
            for (int i = 0; i < battleSettingsSelectionVects.Length; i++)
            {
                // Every row shares one X, at 53.5% of the border width.
                battleSettingsSelectionVects[i].X = battleSettingsPos.X + battleSettingsBorder.Width * .535f;
                // Six rows start at 26.75% of the border height and are spaced 8.6% apart. For
                // example, with a 600 px border the first row is at 160.5 and the next at 212.1,
                // plus the border's Y.
                battleSettingsSelectionVects[i].Y = battleSettingsPos.Y + battleSettingsBorder.Height * .2675f + (i * (battleSettingsBorder.Height * .086f));
                // Each value string is re-centred on its box as the panel moves.
                battleSettingsOptions.updateSingleStringPosition(i, getBattleSettingsStringVect(i));
            }
        }

        void resetBattleSettings()
        {
            battleSettingsOptions.reset();
            // Labels are rebuilt before positions, because positions use the current strings'
            // rows.
            updateBattleSettingStrings();
            battleSettingsState = 0;
            battleSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (battleSettingsBorder.Bounds.Width * .5f);
            battleSettingsPos.Y = -battleSettingsBorder.Height;
            // Rows are placed at once, so the first drawn frame matches the panel's off-screen
            // position.
            updateBattleSettingsSelectionVects();
            panelVelocity = 0;
        }

        void enterBattleSettings()
        {
            resetBattleSettings();
            state = 7;
        }

        void updateBattleSettings(GameTime gameTime)
        {
            switch (battleSettingsState)
            {
                case 0:
                    if (updateYDown(gameTime, ref battleSettingsPos, ref panelVelocity, 0))
                    {
                        battleSettingsState = 1;
                    }
                    updateBattleSettingsSelectionVects();
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            // Right, A and Start all increase the value, and left decreases it.
                            // These are checked only when the menu's own update returned false.
                            if (battleSettingsOptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start) ||
                                Game1.controllingPlayers.buttonPressed(i, Buttons.DPadRight) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickRight))
                            {
                                // Applied once per pressing player, so two players pressing right
                                // in the same frame step the value twice.
                                changeBattleSetting(true);
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadLeft) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickLeft))
                            {
                                changeBattleSetting(false);
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                battleSettingsState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    if (updateYUp(gameTime, ref battleSettingsPos, ref panelVelocity, -battleSettingsBorder.Height))
                    {
                        // Main settings drops in again with settingsChanged still set if anything
                        // was edited here.
                        returnToMainSettings();
                    }
                    updateBattleSettingsSelectionVects();
                    break;
            }
        }

        public void updateBattleSettingStrings()
        {
            // Match points run 1 to 11, and 11 is shown as RANDOM. For the other numeric battle
            // values, 6 means RANDOM.
            if (Game1.battleMatchPoints == 11) battleSettingsOptions.changeString("RANDOM", 0, getBattleSettingsStringVect(0));
            else battleSettingsOptions.changeString(Game1.battleMatchPoints.ToString(), 0, getBattleSettingsStringVect(0));
            // For example, max HP 6 shows RANDOM, and 0 shows as the number 0.
            if (Game1.battleMaxHP == 6) battleSettingsOptions.changeString("RANDOM", 1, getBattleSettingsStringVect(1));
            else battleSettingsOptions.changeString(Game1.battleMaxHP.ToString(), 1, getBattleSettingsStringVect(1));
            // Projectile type 0 to 4 maps to SWORD, AXE, ARROW, BOLT and RANDOM. A value outside
            // that range leaves the previous label in place.
            switch (Game1.battleProjectileType)
            {
                case 0: battleSettingsOptions.changeString("SWORD", 2, getBattleSettingsStringVect(2));
                    break;
                case 1: battleSettingsOptions.changeString("AXE", 2, getBattleSettingsStringVect(2));
                    break;
                case 2: battleSettingsOptions.changeString("ARROW", 2, getBattleSettingsStringVect(2));
                    break;
                case 3: battleSettingsOptions.changeString("BOLT", 2, getBattleSettingsStringVect(2));
                    break;
                case 4: battleSettingsOptions.changeString("RANDOM", 2, getBattleSettingsStringVect(2));
                    break;
            }
            if (Game1.battleProjectileCount == 6) battleSettingsOptions.changeString("RANDOM", 3, getBattleSettingsStringVect(3));
            else battleSettingsOptions.changeString(Game1.battleProjectileCount.ToString(), 3, getBattleSettingsStringVect(3));
            if (Game1.battleProjectileStrength == 6) battleSettingsOptions.changeString("RANDOM", 4, getBattleSettingsStringVect(4));
            else battleSettingsOptions.changeString(Game1.battleProjectileStrength.ToString(), 4, getBattleSettingsStringVect(4));
            if (Game1.battleMeleeStrength == 6) battleSettingsOptions.changeString("RANDOM", 5, getBattleSettingsStringVect(5));
            else battleSettingsOptions.changeString(Game1.battleMeleeStrength.ToString(), 5, getBattleSettingsStringVect(5));
        }

        void changeBattleSetting(bool increase)
        {
            // Each case wraps its value in both directions, so repeated presses cycle through
            // every label.
            switch (battleSettingsOptions.getSelection)
            {
                case 0:
                    if (increase)
                    {
                        Game1.battleMatchPoints++;
                        // Points wrap 11 to 1 upward and 1 to 11 downward, so 0 is never stored.
                        if (Game1.battleMatchPoints > 11) Game1.battleMatchPoints = 1;
                    }
                    else
                    {
                        Game1.battleMatchPoints--;
                        // The <= test also catches a value that was already 0 or less before the
                        // step, sending it to 11.
                        if (Game1.battleMatchPoints <= 0) Game1.battleMatchPoints = 11;

                    }
                    break;
                case 1:
                    if (increase)
                    {
                        Game1.battleMaxHP++;
                        // Max HP cycles 0 to 6, and 0 is a reachable value.
                        if (Game1.battleMaxHP > 6) Game1.battleMaxHP = 0;
                    }
                    else
                    {
                        // Decrease checks before stepping, so 0 wraps to 6 without passing through
                        // -1.
                        if (Game1.battleMaxHP > 0)
                        {
                            Game1.battleMaxHP--;
                        }
                        else
                        {
                            Game1.battleMaxHP = 6;
                        }
                    }
                    break;
                case 2:
                    if (increase)
                    {
                        // Type cycles 0 to 4, matching the five labels in
                        // updateBattleSettingStrings.
                        Game1.battleProjectileType++;
                        if (Game1.battleProjectileType > 4) Game1.battleProjectileType = 0;
                    }
                    else
                    {
                        if (Game1.battleProjectileType > 0)
                        {
                            Game1.battleProjectileType--;
                        }
                        else
                        {
                            Game1.battleProjectileType = 4;
                        }
                    }
                    break;
                case 3:
                    if (increase)
                    {
                        Game1.battleProjectileCount++;
                        // Projectile count cycles 0 to 6.
                        if (Game1.battleProjectileCount > 6) Game1.battleProjectileCount = 0;
                    }
                    else
                    {
                        if (Game1.battleProjectileCount > 0)
                        {
                            Game1.battleProjectileCount--;
                        }
                        else
                        {
                            Game1.battleProjectileCount = 6;
                        }
                    }
                    break;
                case 4:
                    if (increase)
                    {
                        Game1.battleProjectileStrength++;
                        // Strengths cycle 1 to 6 and never reach 0.
                        if (Game1.battleProjectileStrength > 6) Game1.battleProjectileStrength = 1;
                    }
                    else
                    {
                        Game1.battleProjectileStrength--;
                        // For example, 1 decreased becomes 0, which wraps to 6 and shows as
                        // RANDOM.
                        if (Game1.battleProjectileStrength <= 0) Game1.battleProjectileStrength = 6;
                    }
                    break;
                case 5:
                    if (increase)
                    {
                        Game1.battleMeleeStrength++;
                        if (Game1.battleMeleeStrength > 6) Game1.battleMeleeStrength = 1;
                    }
                    else
                    {
                        Game1.battleMeleeStrength--;
                        if (Game1.battleMeleeStrength <= 0) Game1.battleMeleeStrength = 6;
                    }
                    break;
            }
            // Any change marks settings for saving, even if the value wrapped back to its earlier
            // value.
            settingsChanged = true;
            // Labels are rebuilt after every change so the drawn text matches the new value.
            updateBattleSettingStrings();
        }

        void drawBattleSettings(SpriteBatch sb)
        {
            sb.Draw(battleSettingsBorder, battleSettingsPos, Color.White);
            // The highlight box is drawn under the selected row before the text, so the text stays
            // on top.
            sb.Draw(battleSettingsSelectionBorder, battleSettingsSelectionVects[battleSettingsOptions.getSelection], Color.White);
            battleSettingsOptions.draw(sb, Color.Black, Color.White, battleSettingsOptions.getSelection);
        }
        #endregion

        #region HordeSettings
        Texture2D hordeSettingsBorder;
        Vector2 hordeSettingsPos;
        Texture2D hordeSettingsSelectionBorder;
        Vector2[] hordeSettingsSelectionVects;
        /// <summary>
        /// Row order: regroup phase, max HP, projectile type, projectile count, projectile strength
        /// and melee strength.
        /// </summary>
        StandardMenuScreen hordeSettingsOptions;
        int hordeSettingsState = 0;

        /// <summary>
        /// The same centring as the battle helper, applied to the horde rows.
        /// </summary>
        Vector2 gethordeSettingsStringVect(int index)
        {
            return new Vector2(hordeSettingsSelectionVects[index].X + (hordeSettingsSelectionBorder.Width * .5f), hordeSettingsSelectionVects[index].Y + (hordeSettingsSelectionBorder.Height * .5f));
        }

        void loadHordeSettings(ContentManager Content)
        {
            hordeSettingsBorder = Content.Load<Texture2D>("SettingsMenu/hordeSettingsBorder");
            hordeSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (hordeSettingsBorder.Bounds.Width * .5f);
            hordeSettingsPos.Y = -hordeSettingsBorder.Height;
            // Horde, battle and other settings all use the same highlight texture, so their rows
            // line up identically.
            hordeSettingsSelectionBorder = Content.Load<Texture2D>("SettingsMenu/battleSettingsSelection");
            hordeSettingsSelectionVects = new Vector2[6];
            // As with battle, the row vectors are still zero here, and the labels are rebuilt on
            // each entry.
            hordeSettingsOptions = new StandardMenuScreen(new string[] { Game1.hordeRegroupPhase.ToString(), Game1.hordeMaxHP.ToString(), Game1.hordeProjectileType.ToString(), Game1.hordeProjectileCount.ToString(), Game1.hordeProjectileStrength.ToString(), Game1.hordeMeleeStrength.ToString() }, Game1.font, .5f, 0, gethordeSettingsStringVect(0), 1);
        }

        void updateHordeSettingsSelectionVects()
        {
            for (int i = 0; i < hordeSettingsSelectionVects.Length; i++)
            {
                hordeSettingsSelectionVects[i].X = hordeSettingsPos.X + hordeSettingsBorder.Width * .535f;
                // The same row layout as battle: 26.75% down, then 8.6% of the border height per
                // row.
                hordeSettingsSelectionVects[i].Y = hordeSettingsPos.Y + hordeSettingsBorder.Height * .2675f + (i * (hordeSettingsBorder.Height * .086f));
                hordeSettingsOptions.updateSingleStringPosition(i, gethordeSettingsStringVect(i));
            }
        }

        void resetHordeSettings()
        {
            hordeSettingsOptions.reset();
            // Labels are rebuilt from the current Game1 horde values before the rows are placed.
            updateHordeSettingStrings();
            hordeSettingsState = 0;
            hordeSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (hordeSettingsBorder.Bounds.Width * .5f);
            hordeSettingsPos.Y = -hordeSettingsBorder.Height;
            updateHordeSettingsSelectionVects();
            panelVelocity = 0;
        }

        void enterHordeSettings()
        {
            resetHordeSettings();
            state = 8;
        }

        void updateHordeSettings(GameTime gameTime)
        {
            switch (hordeSettingsState)
            {
                case 0:
                    if (updateYDown(gameTime, ref hordeSettingsPos, ref panelVelocity, 0))
                    {
                        hordeSettingsState = 1;
                    }
                    updateHordeSettingsSelectionVects();
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (hordeSettingsOptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start) ||
                                Game1.controllingPlayers.buttonPressed(i, Buttons.DPadRight) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickRight))
                            {
                                // As with battle, each pressing player steps the value once in the
                                // same frame.
                                changeHordeSetting(true);
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadLeft) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickLeft))
                            {
                                changeHordeSetting(false);
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                hordeSettingsState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    if (updateYUp(gameTime, ref hordeSettingsPos, ref panelVelocity, -hordeSettingsBorder.Height))
                    {
                        returnToMainSettings();
                    }
                    updateHordeSettingsSelectionVects();
                    break;
            }
        }

        public void updateHordeSettingStrings()
        {
            // Regroup phase 0 to 2 is shown as ON, OFF and RANDOM.
            switch (Game1.hordeRegroupPhase)
            {
                case 0: hordeSettingsOptions.changeString("ON", 0, gethordeSettingsStringVect(0));
                    break;
                case 1: hordeSettingsOptions.changeString("OFF", 0, gethordeSettingsStringVect(0));
                    break;
                case 2: hordeSettingsOptions.changeString("RANDOM", 0, gethordeSettingsStringVect(0));
                    break;
            }
            // Horde max HP 6 shows RANDOM, and 0 to 5 show as numbers.
            if (Game1.hordeMaxHP == 6) hordeSettingsOptions.changeString("RANDOM", 1, gethordeSettingsStringVect(1));
            else hordeSettingsOptions.changeString(Game1.hordeMaxHP.ToString(), 1, gethordeSettingsStringVect(1));
            switch (Game1.hordeProjectileType)
            {
                case 0: hordeSettingsOptions.changeString("SWORD", 2, gethordeSettingsStringVect(2));
                    break;
                case 1: hordeSettingsOptions.changeString("AXE", 2, gethordeSettingsStringVect(2));
                    break;
                case 2: hordeSettingsOptions.changeString("ARROW", 2, gethordeSettingsStringVect(2));
                    break;
                case 3: hordeSettingsOptions.changeString("BOLT", 2, gethordeSettingsStringVect(2));
                    break;
                case 4: hordeSettingsOptions.changeString("RANDOM", 2, gethordeSettingsStringVect(2));
                    break;
            }
            if (Game1.hordeProjectileCount == 6) hordeSettingsOptions.changeString("RANDOM", 3, gethordeSettingsStringVect(3));
            else hordeSettingsOptions.changeString(Game1.hordeProjectileCount.ToString(), 3, gethordeSettingsStringVect(3));
            if (Game1.hordeProjectileStrength == 6) hordeSettingsOptions.changeString("RANDOM", 4, gethordeSettingsStringVect(4));
            else hordeSettingsOptions.changeString(Game1.hordeProjectileStrength.ToString(), 4, gethordeSettingsStringVect(4));
            if (Game1.hordeMeleeStrength == 6) hordeSettingsOptions.changeString("RANDOM", 5, gethordeSettingsStringVect(5));
            else hordeSettingsOptions.changeString(Game1.hordeMeleeStrength.ToString(), 5, gethordeSettingsStringVect(5));
        }

        void changeHordeSetting(bool increase)
        {
            // Each case wraps in both directions, in the same ranges as the battle page except the
            // regroup row.
            switch (hordeSettingsOptions.getSelection)
            {
                case 0:
                    if (increase)
                    {
                        Game1.hordeRegroupPhase++;
                        // Regroup phase wraps within 0 to 2.
                        if (Game1.hordeRegroupPhase > 2) Game1.hordeRegroupPhase = 0;
                    }
                    else
                    {
                        if (Game1.hordeRegroupPhase > 0)
                        {
                            Game1.hordeRegroupPhase--;
                        }
                        else
                        {
                            Game1.hordeRegroupPhase = 2;
                        }
                    }
                    break;
                case 1:
                    if (increase)
                    {
                        Game1.hordeMaxHP++;
                        // Horde max HP cycles 0 to 6, matching battle.
                        if (Game1.hordeMaxHP > 6) Game1.hordeMaxHP = 0;
                    }
                    else
                    {
                        if (Game1.hordeMaxHP > 0)
                        {
                            Game1.hordeMaxHP--;
                        }
                        else
                        {
                            Game1.hordeMaxHP = 6;
                        }
                    }
                    break;
                case 2:
                    if (increase)
                    {
                        Game1.hordeProjectileType++;
                        // Type cycles 0 to 4, matching the five labels, as on the battle page.
                        if (Game1.hordeProjectileType > 4) Game1.hordeProjectileType = 0;
                    }
                    else
                    {
                        if (Game1.hordeProjectileType > 0)
                        {
                            Game1.hordeProjectileType--;
                        }
                        else
                        {
                            Game1.hordeProjectileType = 4;
                        }
                    }
                    break;
                case 3:
                    if (increase)
                    {
                        Game1.hordeProjectileCount++;
                        if (Game1.hordeProjectileCount > 6) Game1.hordeProjectileCount = 0;
                    }
                    else
                    {
                        if (Game1.hordeProjectileCount > 0)
                        {
                            Game1.hordeProjectileCount--;
                        }
                        else
                        {
                            Game1.hordeProjectileCount = 6;
                        }
                    }
                    break;
                case 4:
                    if (increase)
                    {
                        Game1.hordeProjectileStrength++;
                        // Horde strengths cycle 1 to 6.
                        if (Game1.hordeProjectileStrength > 6) Game1.hordeProjectileStrength = 1;
                    }
                    else
                    {
                        Game1.hordeProjectileStrength--;
                        if (Game1.hordeProjectileStrength <= 0) Game1.hordeProjectileStrength = 6;
                    }
                    break;
                case 5:
                    if (increase)
                    {
                        Game1.hordeMeleeStrength++;
                        if (Game1.hordeMeleeStrength > 6) Game1.hordeMeleeStrength = 1;
                    }
                    else
                    {
                        Game1.hordeMeleeStrength--;
                        if (Game1.hordeMeleeStrength <= 0) Game1.hordeMeleeStrength = 6;
                    }
                    break;
            }
            // Any step marks settings for saving, and the labels are then rebuilt.
            settingsChanged = true;
            updateHordeSettingStrings();
        }

        void drawHordeSettings(SpriteBatch sb)
        {
            sb.Draw(hordeSettingsBorder, hordeSettingsPos, Color.White);
            sb.Draw(hordeSettingsSelectionBorder, hordeSettingsSelectionVects[hordeSettingsOptions.getSelection], Color.White);
            hordeSettingsOptions.draw(sb, Color.Black, Color.White, hordeSettingsOptions.getSelection);
        }
        #endregion

        #region OtherSettings
        Texture2D otherSettingsBorder;
        Vector2 otherSettingsPos;
        Texture2D otherSettingsSelectionBorder;
        Vector2[] otherSettingsSelectionVects;
        /// <summary>
        /// Row order: challenge seed, race match points, obstacle sections, hazards, chest
        /// frequency and projectiles per chest.
        /// </summary>
        StandardMenuScreen otherSettingsOptions;
        /// <summary>
        /// 0 drops the panel, 1 reads input, and 2 rises back to main settings.
        /// </summary>
        int otherSettingsState = 0;

        /// <summary>
        /// Set by any edit on the chest, battle, horde or other pages. Cleared only when main
        /// settings is entered fresh.
        /// </summary>
        bool settingsChanged = false;

        Vector2 getOtherSettingsStringVect(int index)
        {
            return new Vector2(otherSettingsSelectionVects[index].X + (otherSettingsSelectionBorder.Width * .5f), otherSettingsSelectionVects[index].Y + (otherSettingsSelectionBorder.Height * .5f));
        }

        void loadOtherSettings(ContentManager Content)
        {
            otherSettingsBorder = Content.Load<Texture2D>("SettingsMenu/otherSettingsBorder");
            otherSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (otherSettingsBorder.Bounds.Width * .5f);
            otherSettingsPos.Y = -otherSettingsBorder.Height;
            otherSettingsSelectionBorder = Content.Load<Texture2D>("SettingsMenu/battleSettingsSelection");
            otherSettingsSelectionVects = new Vector2[6];
            // As with the other value pages, the row vectors are zero here, and the labels are
            // rebuilt on entry.
            otherSettingsOptions = new StandardMenuScreen(new string[] { Game1.challengeSeed.ToString(), Game1.raceMatchPoints.ToString(), Game1.raceObstacleSections.ToString(), Game1.raceHazards.ToString(), Game1.chestFrequency.ToString(), Game1.projectilesPerChest.ToString() }, Game1.font, .5f, 0, getOtherSettingsStringVect(0), 1);
        }

        void updateOtherSettingsSelectionVects()
        {
            for (int i = 0; i < otherSettingsSelectionVects.Length; i++)
            {
                otherSettingsSelectionVects[i].X = otherSettingsPos.X + otherSettingsBorder.Width * .535f;
                // The same row layout as battle and horde.
                otherSettingsSelectionVects[i].Y = otherSettingsPos.Y + otherSettingsBorder.Height * .2675f + (i * (otherSettingsBorder.Height * .086f));
                otherSettingsOptions.updateSingleStringPosition(i, getOtherSettingsStringVect(i));
            }
        }

        void resetOtherSettings()
        {
            otherSettingsOptions.reset();
            // Labels come from the current Game1 values before the rows are placed.
            updateOtherSettingStrings();
            otherSettingsState = 0;
            otherSettingsPos.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (otherSettingsBorder.Bounds.Width * .5f);
            otherSettingsPos.Y = -otherSettingsBorder.Height;
            updateOtherSettingsSelectionVects();
            panelVelocity = 0;
        }

        void enterOtherSettings()
        {
            resetOtherSettings();
            state = 9;
        }

        void updateOtherSettings(GameTime gameTime)
        {
            switch (otherSettingsState)
            {
                case 0:
                    if (updateYDown(gameTime, ref otherSettingsPos, ref panelVelocity, 0))
                    {
                        otherSettingsState = 1;
                    }
                    updateOtherSettingsSelectionVects();
                    break;
                case 1:
                    for (int i = 0; i < Game1.players.Length; i++)
                    {
                        if (Game1.players[i].active)
                        {
                            if (otherSettingsOptions.update(Game1.controllingPlayers, i))
                            {
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.A) || Game1.controllingPlayers.buttonPressed(i, Buttons.Start) ||
                                Game1.controllingPlayers.buttonPressed(i, Buttons.DPadRight) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickRight))
                            {
                                // As on the other value pages, each pressing player steps the
                                // value once in the same frame.
                                changeOtherSetting(true);
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.DPadLeft) || Game1.controllingPlayers.buttonPressed(i, Buttons.LeftThumbstickLeft))
                            {
                                changeOtherSetting(false);
                                GameSoundEffects.select.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(i, Buttons.B))
                            {
                                GameSoundEffects.select.Play();
                                otherSettingsState = 2;
                            }
                        }
                    }
                    break;
                case 2:
                    if (updateYUp(gameTime, ref otherSettingsPos, ref panelVelocity, -otherSettingsBorder.Height))
                    {
                        returnToMainSettings();
                    }
                    updateOtherSettingsSelectionVects();
                    break;
            }
        }

        public void updateOtherSettingStrings()
        {
            // The challenge seed has no RANDOM label and is always shown as its number.
            otherSettingsOptions.changeString(Game1.challengeSeed.ToString(), 0, getOtherSettingsStringVect(0));

            // Race points use the same rule as battle match points: 11 shows RANDOM.
            if (Game1.raceMatchPoints == 11) otherSettingsOptions.changeString("RANDOM", 1, getOtherSettingsStringVect(1));
            else otherSettingsOptions.changeString(Game1.raceMatchPoints.ToString(), 1, getOtherSettingsStringVect(1));
            switch (Game1.raceObstacleSections)
            {
                case 0: otherSettingsOptions.changeString("ON", 2, getOtherSettingsStringVect(2));
                    break;
                case 1: otherSettingsOptions.changeString("OFF", 2, getOtherSettingsStringVect(2));
                    break;
                case 2: otherSettingsOptions.changeString("RANDOM", 2, getOtherSettingsStringVect(2));
                    break;
            }
            switch (Game1.raceHazards)
            {
                case 0: otherSettingsOptions.changeString("ON", 3, getOtherSettingsStringVect(3));
                    break;
                case 1: otherSettingsOptions.changeString("OFF", 3, getOtherSettingsStringVect(3));
                    break;
                case 2: otherSettingsOptions.changeString("RANDOM", 3, getOtherSettingsStringVect(3));
                    break;
            }
            switch (Game1.chestFrequency)
            {
                // Chest frequency 0 to 4 maps to NEVER, LOW, MEDIUM, HIGH and RANDOM.
                case 0: otherSettingsOptions.changeString("NEVER", 4, getOtherSettingsStringVect(4));
                    break;
                case 1: otherSettingsOptions.changeString("LOW", 4, getOtherSettingsStringVect(4));
                    break;
                case 2: otherSettingsOptions.changeString("MEDIUM", 4, getOtherSettingsStringVect(4));
                    break;
                case 3: otherSettingsOptions.changeString("HIGH", 4, getOtherSettingsStringVect(4));
                    break;
                case 4: otherSettingsOptions.changeString("RANDOM", 4, getOtherSettingsStringVect(4));
                    break;
            }
            // A value of 6 shows RANDOM, and 1 to 5 show as numbers.
            if (Game1.projectilesPerChest == 6) otherSettingsOptions.changeString("RANDOM", 5, getOtherSettingsStringVect(5));
            else otherSettingsOptions.changeString(Game1.projectilesPerChest.ToString(), 5, getOtherSettingsStringVect(5));
        }

        void changeOtherSetting(bool increase)
        {
            switch (otherSettingsOptions.getSelection)
            {
                case 0:
                    // The seed steps by one with no wrap or limit.
                    Game1.challengeSeed += increase ? 1 : -1;
                    break;
                case 1:
                    if (increase)
                    {
                        Game1.raceMatchPoints++;
                        // Race points cycle 1 to 11, and 11 is shown as RANDOM.
                        if (Game1.raceMatchPoints > 11) Game1.raceMatchPoints = 1;
                    }
                    else
                    {
                        // This check comes before the step, so 1 wraps straight to 11.
                        if (Game1.raceMatchPoints > 1)
                        {
                            Game1.raceMatchPoints--;
                        }
                        else
                        {
                            Game1.raceMatchPoints = 11;
                        }
                    }
                    break;
                case 2:
                    if (increase)
                    {
                        Game1.raceObstacleSections++;
                        // Obstacle sections and hazards each cycle 0 to 2: ON, OFF, RANDOM.
                        if (Game1.raceObstacleSections > 2) Game1.raceObstacleSections = 0;
                    }
                    else
                    {
                        if (Game1.raceObstacleSections > 0)
                        {
                            Game1.raceObstacleSections--;
                        }
                        else
                        {
                            Game1.raceObstacleSections = 2;
                        }
                    }
                    break;
                case 3:
                    if (increase)
                    {
                        Game1.raceHazards++;
                        if (Game1.raceHazards > 2) Game1.raceHazards = 0;
                    }
                    else
                    {
                        if (Game1.raceHazards > 0)
                        {
                            Game1.raceHazards--;
                        }
                        else
                        {
                            Game1.raceHazards = 2;
                        }
                    }
                    break;
                case 4:
                    if (increase)
                    {
                        Game1.chestFrequency++;
                        // Frequency cycles 0 to 4, matching NEVER, LOW, MEDIUM, HIGH and RANDOM.
                        if (Game1.chestFrequency > 4) Game1.chestFrequency = 0;
                    }
                    else
                    {
                        if (Game1.chestFrequency > 0)
                        {
                            Game1.chestFrequency--;
                        }
                        else
                        {
                            Game1.chestFrequency = 4;
                        }
                    }
                    break;
                case 5:
                    if (increase)
                    {
                        Game1.projectilesPerChest++;
                        // Projectiles per chest cycle 1 to 6, and 6 is shown as RANDOM.
                        if (Game1.projectilesPerChest > 6) Game1.projectilesPerChest = 1;
                    }
                    else
                    {
                        // This check comes before the step, so 1 wraps straight to 6 and 0 is
                        // never reached by stepping.
                        if (Game1.projectilesPerChest > 1)
                        {
                            Game1.projectilesPerChest--;
                        }
                        else
                        {
                            Game1.projectilesPerChest = 6;
                        }
                    }
                    break;
            }
            // Any step, including one to the seed, marks settings for saving.
            settingsChanged = true;
            updateOtherSettingStrings();
        }

        void drawOtherSettings(SpriteBatch sb)
        {
            sb.Draw(otherSettingsBorder, otherSettingsPos, Color.White);
            // The highlight box is drawn under the selected row before the text, so the text stays
            // on top.
            sb.Draw(otherSettingsSelectionBorder, otherSettingsSelectionVects[otherSettingsOptions.getSelection], Color.White);
            otherSettingsOptions.draw(sb, Color.Black, Color.White, otherSettingsOptions.getSelection);
        }
        #endregion
    }
}
