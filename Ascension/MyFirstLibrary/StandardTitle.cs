using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// The "press Start" splash and the main menu after it. The pad that presses Start on the
    /// splash becomes slot 0's and drives the main menu.
    /// </summary>
    public class StandardTitle
    {
        public enum State
        {
            SplashScreen,
            MainMenu
        }

        State state = State.SplashScreen;
        SoundEffect beep;
        StandardMenuScreen splash;
        StandardMenuScreen mainMenu;

        public StandardTitle(SpriteFont font, float scale, Rectangle viewportBounds, SoundEffect beep, WordStretcher wordStretcher)
        {
            this.beep = beep;
            Vector2 centre = viewportBounds.Center.ToVector2();
            splash = new StandardMenuScreen(new string[] { "PRESS START" }, font, scale, centre, 1);
            // The order gives update's return codes 1 to 4.
            mainMenu = new StandardMenuScreen(new string[] { "PLAY", "OPTIONS", "EXTRAS", "EXIT" }, font, scale, centre, 1);
        }

        public State getState { get { return state; } }

        /// <summary>
        /// Returns 0 for nothing, 1 game set-up, 2 options, 3 extras, 4 exit (the main menu's
        /// rows, chosen with A or Start), 5 when Start is pressed on the splash and 6 when B goes
        /// back from the main menu to the splash.
        /// </summary>
        public int update(GameTime gameTime, ControllingPlayers controllingPlayers)
        {
            if (state == State.SplashScreen)
            {
                if (controllingPlayers.startPressedForFirstPlayer())
                {
                    beep.Play();
                    mainMenu.reset();
                    state = State.MainMenu;
                    return 5;
                }
            }
            else if (mainMenu.update(controllingPlayers, 0))
            {
                beep.Play();
            }
            else if (controllingPlayers.buttonPressed(0, Buttons.A) || controllingPlayers.buttonPressed(0, Buttons.Start))
            {
                beep.Play();
                return mainMenu.getSelection + 1;
            }
            else if (controllingPlayers.buttonPressed(0, Buttons.B))
            {
                beep.Play();
                state = State.SplashScreen;
                return 6;
            }
            return 0;
        }

        public void updateMainStringPosition(Vector2 anchor)
        {
            mainMenu.updateAllStringPositions(anchor);
        }

        public void updateSplashStringPosition(Vector2 centre)
        {
            splash.updateAllStringPositions(centre);
        }

        public void drawMain(SpriteBatch sb, Color normal, Color selected)
        {
            sb.Begin();
            mainMenu.draw(sb, normal, selected);
            sb.End();
        }

        public void drawSplash(SpriteBatch sb, Color color)
        {
            sb.Begin();
            splash.draw(sb, color, color);
            sb.End();
        }
    }
}
