using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// A column of text rows with one selected. Row i sits lineSpacing font lines below the
    /// anchor, centred on it vertically; align places the anchor at the row's left edge (0),
    /// centre (1) or right edge (2).
    /// </summary>
    public class StandardMenuScreen
    {
        string[] strings;
        SpriteFont font;
        float scale;
        float lineSpacing;
        int align;
        Vector2[] positions;
        int selection = 0;

        public StandardMenuScreen(string[] strings, SpriteFont font, float scale, Vector2 anchor, int align)
            : this(strings, font, scale, 1, anchor, align)
        {
        }

        public StandardMenuScreen(string[] strings, SpriteFont font, float scale, float lineSpacing, Vector2 anchor, int align)
        {
            this.strings = strings;
            this.font = font;
            this.scale = scale;
            this.lineSpacing = lineSpacing;
            this.align = align;
            positions = new Vector2[strings.Length];
            updateAllStringPositions(anchor);
        }

        public int getSelection { get { return selection; } }

        /// <summary>
        /// Up and down move the selection, wrapping at the ends. Returns true when it moved.
        /// </summary>
        public bool update(ControllingPlayers controllingPlayers, int slot)
        {
            if (controllingPlayers.buttonPressed(slot, Buttons.DPadUp) || controllingPlayers.buttonPressed(slot, Buttons.LeftThumbstickUp))
            {
                selection = (selection + strings.Length - 1) % strings.Length;
                return true;
            }
            if (controllingPlayers.buttonPressed(slot, Buttons.DPadDown) || controllingPlayers.buttonPressed(slot, Buttons.LeftThumbstickDown))
            {
                selection = (selection + 1) % strings.Length;
                return true;
            }
            return false;
        }

        public void reset()
        {
            selection = 0;
        }

        public void changeString(string text, int index, Vector2 anchor)
        {
            strings[index] = text;
            updateSingleStringPosition(index, anchor);
        }

        public void updateAllStringPositions(Vector2 anchor)
        {
            for (int i = 0; i < strings.Length; i++)
            {
                updateSingleStringPosition(i, anchor);
            }
        }

        public void updateSingleStringPosition(int index, Vector2 anchor)
        {
            positions[index] = anchor + new Vector2(0, index * font.LineSpacing * scale * lineSpacing);
        }

        /// <summary>
        /// Where row index is drawn from (its top left corner).
        /// </summary>
        internal Vector2 stringTopLeft(int index)
        {
            Vector2 size = font.MeasureString(strings[index]) * scale;
            return positions[index] - new Vector2(size.X * align * 0.5f, size.Y * 0.5f);
        }

        /// <summary>
        /// Call inside an open SpriteBatch.Begin.
        /// </summary>
        public void draw(SpriteBatch sb, Color normal, Color selected)
        {
            draw(sb, normal, selected, selection);
        }

        public void draw(SpriteBatch sb, Color normal, Color selected, int highlight)
        {
            for (int i = 0; i < strings.Length; i++)
            {
                sb.DrawString(font, strings[i], stringTopLeft(i), i == highlight ? selected : normal, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
        }
    }
}
