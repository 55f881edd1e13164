/*
 * Manages a 15 by 26 grid of 16-pixel rectangles that forms the side panel; each cell shows one 8
 * by 8 glyph from the font sheet, scaled up to the cell. The constructor builds the character map
 * first, because the cells start with its space glyph. It then builds the cells, switches row 2 to
 * the item sheet, and writes the fixed labels. Later writes change only a cell's texture rectangle
 * and fill colour. getBuffer hands the grid to whatever draws it.
 */
using System;
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;

namespace Ascension
{
    class Text_Manager
    {
        /// <summary>
        /// Holds only the capitals A to Z, the digits, '-', ' ' and '!', all on one strip 8 pixels
        /// high. The write methods show any other character as a space.
        /// </summary>
        public Dictionary<char, IntRect> _mapper { get; set; }

        private Texture _tex,
            _health;

        /// <summary>
        /// The first index is the column (0 to 14) and the second the row (0 to 25).
        /// </summary>
        private RectangleShape[,] _buffer;

        public Text_Manager()
        {
            // Font glyphs come from textures/font.png; row 2 of the grid uses the heart icons from
            // textures/items.png instead.
            _tex = new Texture("textures/font.png");
            _health = new Texture("textures/items.png");
            _mapper = new Dictionary<char, IntRect>();
            _buffer = new RectangleShape[15, 26];
            buildDictionary();
            buildBuffer();
            buildHealthBuffer();
            // Labels sit at fixed cells; for example, "-POWER-" fills row 0 from column 4 to
            // column 10.
            writeText("-POWER-", _tex, 0, 4, new Color(168, 16, 0));
            writeText("-LEVEL-", _tex, 4, 4, new Color(168, 16, 0));
            writeText("-MONEY-", _tex, 8, 4, new Color(0, 168, 0));
            writeText("-WEAPONS-", _tex, 12, 3, new Color(0, 64, 88));
            writeText("X", _tex, 14, 4, Color.White); writeText("C", _tex, 14, 10, Color.White);
            writeText("-MAP-", _tex, 25, 5, Color.White);

        }

        private void buildDictionary()
        {
            _mapper.Add('A', new IntRect(000, 000, 8, 8));
            _mapper.Add('B', new IntRect(008, 000, 008, 008));
            _mapper.Add('C', new IntRect(016, 000, 008, 008));
            _mapper.Add('D', new IntRect(024, 000, 008, 008));
            _mapper.Add('E', new IntRect(032, 000, 008, 008));
            _mapper.Add('F', new IntRect(040, 000, 008, 008));
            _mapper.Add('G', new IntRect(048, 000, 008, 008));
            _mapper.Add('H', new IntRect(056, 000, 008, 008));
            _mapper.Add('I', new IntRect(064, 000, 008, 008));
            _mapper.Add('J', new IntRect(072, 000, 008, 008));
            _mapper.Add('K', new IntRect(080, 000, 008, 008));
            _mapper.Add('L', new IntRect(088, 000, 008, 008));
            _mapper.Add('M', new IntRect(096, 000, 008, 008));
            _mapper.Add('N', new IntRect(104, 000, 008, 008));
            _mapper.Add('O', new IntRect(112, 000, 008, 008));
            _mapper.Add('P', new IntRect(120, 000, 008, 008));
            _mapper.Add('Q', new IntRect(128, 000, 008, 008));
            _mapper.Add('R', new IntRect(136, 000, 008, 008));
            _mapper.Add('S', new IntRect(144, 000, 008, 008));
            _mapper.Add('T', new IntRect(152, 000, 008, 008));
            _mapper.Add('U', new IntRect(160, 000, 008, 008));
            _mapper.Add('V', new IntRect(168, 000, 008, 008));
            _mapper.Add('W', new IntRect(176, 000, 008, 008));
            _mapper.Add('X', new IntRect(184, 000, 008, 008));
            _mapper.Add('Y', new IntRect(192, 000, 008, 008));
            _mapper.Add('Z', new IntRect(200, 000, 008, 008));
            _mapper.Add('0', new IntRect(208, 000, 008, 008));
            _mapper.Add('1', new IntRect(216, 000, 008, 008));
            _mapper.Add('2', new IntRect(224, 000, 008, 008));
            _mapper.Add('3', new IntRect(232, 000, 008, 008));
            _mapper.Add('4', new IntRect(240, 000, 008, 008));
            _mapper.Add('5', new IntRect(248, 000, 008, 008));
            _mapper.Add('6', new IntRect(256, 000, 008, 008));
            _mapper.Add('7', new IntRect(264, 000, 008, 008));
            _mapper.Add('8', new IntRect(272, 000, 008, 008));
            _mapper.Add('9', new IntRect(280, 000, 008, 008));
            _mapper.Add('-', new IntRect(288, 000, 008, 008));
            _mapper.Add(' ', new IntRect(296, 000, 008, 008));
            _mapper.Add('!', new IntRect(304, 000, 008, 008));
        }

        private void buildBuffer()
        {
            for (int col = 0; col < 15; col++)
            {
                for (int row = 0; row < 26; row++)
                {
                    _buffer[col, row] = new RectangleShape(new Vector2f(16, 16));
                    _buffer[col, row].Texture = _tex;
                    // Every cell starts blank with the space glyph, and later writes overwrite
                    // single cells.
                    _buffer[col, row].TextureRect = _mapper[' '];
                    // The panel starts at x = 776; cell [col, row] lands at (776 + 16col, 4 + 16row),
                    // so the first index moves right.
                    _buffer[col, row].Position = new Vector2f(776 + 16 * col, 4 + 16 * row);
                }
            }
        }

        private void buildHealthBuffer()
        {
            for (int col = 0; col < 15; col++)
            {
                // Only the texture changes here; these cells keep the space rectangle until
                // writeHealth picks a heart frame.
                _buffer[col, 2].Texture = _health;
            }
        }

        /// <summary>
        /// Fills all 15 cells of row 2, spending one point per cell. For example, 2.5 gives two
        /// full frames (2.5, 1.5), one half frame (0.5) and twelve empty frames.
        /// </summary>
        public void writeHealth(float health)
        {
            for (int i = 0; i < 15; i++)
            {
                if (health >= 1)
                {
                    _buffer[i, 2].TextureRect = new IntRect(16, 0, 16, 16);
                }
                else if (health < 1 && health > 0)
                {
                    _buffer[i, 2].TextureRect = new IntRect(32, 0, 16, 16);
                }
                else
                {
                    _buffer[i, 2].TextureRect = new IntRect(0, 0, 16, 16);
                }
                health--;
            }
        }

        public void writeLevel(int level)
        {
            string level_number = level.ToString();
            // Pads to three digits so the level always overwrites the same cells: 7 becomes "007"
            // in row 5, columns 6 to 8. Numbers with more than three digits are written unpadded.
            switch (level_number.Length)
            {
                case 1:
                    level_number = "00" + level_number;
                    break;
                case 2:
                    level_number = "0" + level_number;
                    break;
                case 3:
                    break;
            }
            writeText(level_number, _tex, 5, 6, Color.White);
        }

        public void writeText(string text, Texture texture, int row, int col, Color color)
        {
            // The character map holds only capitals, so lowercase input is raised before lookup.
            text = text.ToUpper();
            char[] temp = text.ToCharArray();
            int index = 0;
            

            // Writes one cell per character starting at col. The text must fit within the 15
            // columns, because only the glyph lookup is inside the try.
            for (int x = col; x < col + temp.Length; x++)
            {
                _buffer[x, row].FillColor = color;
                try
                {
                    _buffer[x, row].TextureRect = _mapper[temp[index]];
                }
                catch
                {
                    // A character missing from the map throws KeyNotFoundException and is drawn as
                    // a space.
                    _buffer[x, row].TextureRect = _mapper[' '];
                }
                index++;
            }
        }

        public void writeErrors(string error)
        {
            error = error.ToUpper();
            char[] temp = error.ToCharArray();
            int index = 0;


            // Always writes all 15 cells of row 20, so a shorter message clears whatever a longer
            // one left behind.
            for (int x = 0; x < 15; x++)
            {
                _buffer[x, 20].FillColor = Color.White;
                try
                {
                    // Past the end of the string, error[index] throws and the catch writes a
                    // space; "DOOR LOCKED" fills 11 cells and blanks the last 4.
                    _buffer[x, 20].TextureRect = _mapper[error[index]];
                }
                catch
                {
                    _buffer[x, 20].TextureRect = _mapper[' '];
                }
                index++;
            }
        }

        public void writeMoney(byte money)
        {
            // A byte has at most three digits, so padding always gives exactly three: 42 becomes
            // "042" in row 9, columns 6 to 8.
            string money_string = money.ToString();
            switch (money_string.Length)
            {
                case 1:
                    money_string = "00" + money_string;
                    break;
                case 2:
                    money_string = "0" + money_string;
                    break;
                case 3:
                    break;
            }
            writeText(money_string, _tex, 9, 6, Color.White);
        }

        public RectangleShape[,] getBuffer() { return _buffer; }
    }
}
