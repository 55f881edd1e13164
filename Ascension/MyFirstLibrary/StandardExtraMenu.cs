using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// The extras: a menu leading to the catalog of other games, the credit pages and the
    /// tell-friends message. Left and right turn the pages of a sub-screen, B goes back.
    /// </summary>
    public class StandardExtraMenu
    {
        public enum State
        {
            MainMenu,
            Catalog,
            Credits,
            TellFriends
        }

        public Credits credits;
        public Catalog catalog;

        State state = State.MainMenu;
        SoundEffect beep;
        StandardMenuScreen mainMenu;
        StandardMenuScreen tellFriends;
        int page = 0;

        public StandardExtraMenu(SpriteFont font, float scale, Rectangle viewportBounds, SoundEffect beep, Texture2D[] boxArt, WordStretcher wordStretcher, SpriteFont catalogFont)
        {
            this.beep = beep;
            // The rows follow State after MainMenu.
            mainMenu = new StandardMenuScreen(new string[] { "MORE GAMES", "CREDITS", "TELL FRIENDS" }, font, scale, viewportBounds.Center.ToVector2(), 1);
            credits = new Credits(font, scale, viewportBounds);
            catalog = new Catalog(boxArt, catalogFont, viewportBounds);
        }

        public State getState { get { return state; } }

        public void setTellFriendsMessage(string message)
        {
            tellFriends = credits.centredLines(new List<string> { message });
        }

        public void changeStringPos(Vector2 anchor)
        {
            mainMenu.updateAllStringPositions(anchor);
        }

        /// <summary>
        /// Returns true when B leaves the extras from the main menu.
        /// </summary>
        public bool update(GameTime gameTime, ControllingPlayers controllingPlayers)
        {
            int pages = state == State.Catalog ? catalog.boxArt.Length : state == State.Credits ? credits.pages.Length : 1;
            if (state == State.MainMenu && mainMenu.update(controllingPlayers, 0))
            {
                beep.Play();
            }
            else if (state == State.MainMenu && (controllingPlayers.buttonPressed(0, Buttons.A) || controllingPlayers.buttonPressed(0, Buttons.Start)))
            {
                beep.Play();
                page = 0;
                state = (State)(mainMenu.getSelection + 1);
            }
            else if (controllingPlayers.buttonPressed(0, Buttons.B))
            {
                beep.Play();
                if (state == State.MainMenu)
                {
                    return true;
                }
                state = State.MainMenu;
            }
            else if (pages > 1 && (controllingPlayers.buttonPressed(0, Buttons.DPadLeft) || controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickLeft)))
            {
                beep.Play();
                page = (page + pages - 1) % pages;
            }
            else if (pages > 1 && (controllingPlayers.buttonPressed(0, Buttons.DPadRight) || controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickRight)))
            {
                beep.Play();
                page = (page + 1) % pages;
            }
            return false;
        }

        /// <summary>
        /// Begins and ends its own batch. Sub-screens are drawn over the middle of the viewport in
        /// the selected colour.
        /// </summary>
        public void draw(SpriteBatch sb, Color normal, Color selected)
        {
            sb.Begin();
            switch (state)
            {
                case State.MainMenu:
                    mainMenu.draw(sb, normal, selected);
                    break;
                case State.Catalog:
                    catalog.drawBoxArt(sb, page, selected);
                    break;
                case State.Credits:
                    credits.pages[page].draw(sb, selected, selected);
                    break;
                case State.TellFriends:
                    tellFriends.draw(sb, selected, selected);
                    break;
            }
            sb.End();
        }
    }

    /// <summary>
    /// The credit pages, each centred on the viewport.
    /// </summary>
    public class Credits
    {
        internal StandardMenuScreen[] pages;
        SpriteFont font;
        float scale;
        Rectangle viewportBounds;

        internal Credits(SpriteFont font, float scale, Rectangle viewportBounds)
        {
            this.font = font;
            this.scale = scale;
            this.viewportBounds = viewportBounds;
        }

        /// <summary>
        /// Each list is one page, its first line the heading.
        /// </summary>
        public void setUpCredits(List<string>[] pages)
        {
            this.pages = Array.ConvertAll(pages, centredLines);
        }

        internal StandardMenuScreen centredLines(List<string> lines)
        {
            Vector2 top = viewportBounds.Center.ToVector2() - new Vector2(0, (lines.Count - 1) * font.LineSpacing * scale * 0.5f);
            return new StandardMenuScreen(lines.ToArray(), font, scale, top, 1);
        }
    }

    /// <summary>
    /// The catalog of other games' box art. It also draws the loading and exiting screens, each
    /// with one box art as an advert.
    /// </summary>
    public class Catalog
    {
        internal Texture2D[] boxArt;
        SpriteFont font;
        Rectangle viewportBounds;
        Vector2 loadingCentre;
        int advert;
        float time = 0;
        static Random random = new Random();

        internal Catalog(Texture2D[] boxArt, SpriteFont font, Rectangle viewportBounds)
        {
            this.boxArt = boxArt;
            this.font = font;
            this.viewportBounds = viewportBounds;
            randomiseAdvert();
        }

        public void setupLoading(Vector2 centre)
        {
            loadingCentre = centre;
        }

        public void randomiseAdvert()
        {
            advert = random.Next(boxArt.Length);
        }

        /// <summary>
        /// Times the dots after the loading text.
        /// </summary>
        public void updateLoading(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
        }

        public void drawLoading(SpriteBatch sb)
        {
            drawAdvert(sb, "LOADING");
        }

        public void drawExiting(SpriteBatch sb)
        {
            drawAdvert(sb, "EXITING");
        }

        void drawAdvert(SpriteBatch sb, string text)
        {
            // One to three dots, changing every 400 ms.
            text += new string('.', (int)(time / 400) % 3 + 1);
            sb.Begin();
            drawCentred(sb, boxArt[advert], loadingCentre, text, Color.White);
            sb.End();
        }

        internal void drawBoxArt(SpriteBatch sb, int index, Color color)
        {
            drawCentred(sb, boxArt[index], viewportBounds.Center.ToVector2(), (index + 1) + " / " + boxArt.Length, color);
        }

        /// <summary>
        /// The texture centred on a point, with the text centred below it.
        /// </summary>
        void drawCentred(SpriteBatch sb, Texture2D texture, Vector2 centre, string text, Color color)
        {
            sb.Draw(texture, centre - new Vector2(texture.Width, texture.Height) * 0.5f, Color.White);
            sb.DrawString(font, text, centre + new Vector2(-font.MeasureString(text).X * 0.5f, texture.Height * 0.5f), color);
        }
    }
}
