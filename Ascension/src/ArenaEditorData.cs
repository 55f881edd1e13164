/*
 * Holds one arena layout: a title, a flag named pacman, an active marker and a grid of integer
 * cells. load and save move the same fields in the same order (string, bool, then every cell row
 * by row), so a stream written by save reads back through load. delete resets everything, while
 * clear zeroes only the cells.
 */
using System.IO;

namespace Ascension
{
    public class ArenaEditorData
    {
        public string title = "";
        /// <summary>
        /// Indexed as [y, x], giving 16 rows of 29 cells, so each load or save moves 16 × 29 = 464
        /// Int32 values after the header.
        /// </summary>
        public int[,] data = new int[16,29];
        public bool active;
        public bool pacman;

        /// <summary>
        /// Marks the slot active before reading. A stream with fewer than 464 ints after the title
        /// and flag makes BinaryReader throw EndOfStreamException, and the cells read before that
        /// point stay overwritten.
        /// </summary>
        public void load(BinaryReader br)
        {
            active = true;
            title = br.ReadString();
            pacman = br.ReadBoolean();
            for (int y = 0; y < data.GetLength(0); y++)
                for (int x = 0; x < data.GetLength(1); x++)
                    data[y, x] = br.ReadInt32();
        }

        public void save(BinaryWriter bw)
        {
            // The default title is written back into the field itself, so after saving, the object
            // keeps "Arena" rather than its empty or null title.
            if (title == "" || title == null)
                title = "Arena";
            bw.Write(title);
            bw.Write(pacman);
            for (int y = 0; y < data.GetLength(0); y++)
                for (int x = 0; x < data.GetLength(1); x++)
                    bw.Write(data[y, x]);
        }

        public void delete()
        {
            active = false;
            title = "";
            pacman = false;
            clear();
        }

        /// <summary>
        /// Leaves title, pacman and active untouched. delete calls this after resetting those
        /// fields.
        /// </summary>
        public void clear()
        {
            for (int y = 0; y < data.GetLength(0); y++)
                for (int x = 0; x < data.GetLength(1); x++)
                    data[y, x] = 0;
        }
    }
}
