/*
 * Applies each option change at once: the volume setters write the player and master volumes, and
 * the screen-size row rescales ScreenSize around the viewport. The rows menu only tracks which row
 * is selected. Each frame, update either changes the selected value, closes the options or moves
 * the selection, and never more than one of these.
 */
using System;
using Ascension;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MyFirstLibrary
{
    /// <summary>
    /// The options rows: 0 sound effects, 1 music, 2 screen size. Up and down pick a row, left and
    /// right change its value and apply it at once; the caller draws the bars.
    /// </summary>
    public class StandardOptions
    {
        /// <summary>
        /// Anchored at the origin; only its selection is used here, to pick which value left and
        /// right change.
        /// </summary>
        StandardMenuScreen rows;
        SoundEffect beep;
        /// <summary>
        /// Its width and height become ScreenSize's base size each time the scale changes.
        /// </summary>
        Rectangle viewportBounds;
        byte musicVol;
        byte fxVol;

        const int volumeStep = 10;
        const int screenScaleStep = 5;

        /// <summary>
        /// Volumes run 0 to 100. Without the screen-size option only the two volume rows exist.
        /// </summary>
        public StandardOptions(SpriteFont font, float scale, Rectangle viewportBounds, SoundEffect beep, int musicVol, int fxVol, WordStretcher wordStretcher, bool screenSizeOption)
        {
            this.beep = beep;
            this.viewportBounds = viewportBounds;
            rows = new StandardMenuScreen(screenSizeOption ? new string[] { "SOUND EFFECTS", "MUSIC", "SCREEN SIZE" } : new string[] { "SOUND EFFECTS", "MUSIC" },
                font, scale, Vector2.Zero, 1);
            // Going through the setters applies the starting volumes to the players during
            // construction.
            setMusicVol = (byte)musicVol;
            setFxVol = (byte)fxVol;
        }

        public int getSelection { get { return rows.getSelection; } }

        public byte setMusicVol
        {
            get { return musicVol; }
            set
            {
                musicVol = value;
                // 0 to 100 maps to 0 to 1, so 70 sets a volume of 0.7.
                MediaPlayer.Volume = value / 100f;
            }
        }

        public byte setFxVol
        {
            get { return fxVol; }
            set
            {
                fxVol = value;
                SoundEffect.MasterVolume = value / 100f;
            }
        }

        /// <summary>
        /// Returns true when B or Start closes the options.
        /// </summary>
        public bool update(GameTime gameTime, ControllingPlayers controllingPlayers)
        {
            // Left beats right, and either beats closing or moving the row, so a frame does only
            // one of these.
            int change = 0;
            if (controllingPlayers.buttonPressed(0, Buttons.DPadLeft) || controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickLeft))
            {
                change = -1;
            }
            else if (controllingPlayers.buttonPressed(0, Buttons.DPadRight) || controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickRight))
            {
                change = 1;
            }
            else if (controllingPlayers.buttonPressed(0, Buttons.B) || controllingPlayers.buttonPressed(0, Buttons.Start))
            {
                beep.Play();
                return true;
            }
            else if (rows.update(controllingPlayers, 0))
            {
                beep.Play();
            }

            if (change != 0)
            {
                switch (getSelection)
                {
                    case 0:
                        // Steps of 10 are clamped, so 95 plus one step gives 100; the beep below
                        // still plays when the value is already at an end.
                        setFxVol = (byte)MathHelper.Clamp(fxVol + change * volumeStep, 0, 100);
                        break;
                    case 1:
                        setMusicVol = (byte)MathHelper.Clamp(musicVol + change * volumeStep, 0, 100);
                        break;
                    // Only reachable when the screen-size row exists, since the selection wraps
                    // within the rows.
                    case 2:
                        changeScreenScale(change * screenScaleStep);
                        break;
                }
                beep.Play();
            }
            return false;
        }

        void changeScreenScale(int change)
        {
            // From 90, left gives 85, which on 1280x720 places the picture at (96, 54, 1088, 612).
            ScreenSize.setBaseScreenSize(viewportBounds.Width, viewportBounds.Height, (byte)MathHelper.Clamp(ScreenSize.getScreenScale + change, 80, 100));
        }
    }
}
