/*
 * Turns a byte grid of tile numbers into one vertex array of textured quads, so a whole floor is
 * drawn in a single call against one tile sheet. The constructor fills the vertices once from the
 * array. Later changes to those bytes are not seen until a new Map is built, which is why
 * Level_Manager.changeTile rebuilds it. Draw applies the Map's own transform and tile texture.
 */
using System;
using SFML.System;
using SFML.Window;
using SFML.Graphics;

namespace Ascension
{
    class Map : Transformable, Drawable
    {
        private VertexArray _map;
        private Texture _texture;

        public Map(byte[] _curMap, Vector2f tileSize, uint width, uint height, Texture texture)
        {
            _texture = texture;
            _map = new VertexArray();
            _map.PrimitiveType = PrimitiveType.Quads;
            // Each tile needs four vertices, so a 90 by 70 floor needs 25200.
            _map.Resize(width * height * 4);

            for (uint y = 0; y < height; ++y)
            {
                for (uint x = 0; x < width; ++x)
                {
                    int tileNumber = 0;
                    try
                    {
                        // Tiles are read row by row at index x + y * width.
                        tileNumber = _curMap[x + (y * width)];
                    }
                    catch(Exception e)
                    {
                        // If the array is shorter than width * height, the error is logged and the
                        // rest of that row keeps default vertices.
                        Console.WriteLine("Map Error: " + e.Message);
                        break;
                    }
                    // A tile number selects a 16-pixel cell on a sheet 16 cells wide. For example,
                    // 21 gives column 5 and row 1, which is texels 80 to 96 across and 16 to 32
                    // down.
                    long tu = Convert.ToInt64(tileNumber % 16),
                        tv = Convert.ToInt64(tileNumber / 16);

                    // Quads are stored column by column at (y + x * height) * 4, which still gives
                    // each tile its own four slots.
                    uint quad = (y + (x * height)) * 4;
                        // The vertices run clockwise from the top-left, placing each tile on a
                        // fixed 16-pixel grid at (16x, 16y).
                        _map[quad + 0] = new Vertex(new Vector2f(x * 16, y * 16), new Vector2f(tu * 16, tv * 16));
                        _map[quad + 1] = new Vertex(new Vector2f((x + 1) * 16, y * 16), new Vector2f((tu + 1) * 16, tv * 16));
                        _map[quad + 2] = new Vertex(new Vector2f((x + 1) * 16, (y + 1) * 16), new Vector2f((tu + 1) * 16, (tv + 1) * 16));
                        _map[quad + 3] = new Vertex(new Vector2f(x * 16, (y + 1) * 16), new Vector2f(tu * 16, (tv + 1) * 16));
                    
                }
            }
        }
        public void Draw(RenderTarget target, RenderStates states)
        {
            // Multiplying into the incoming transform lets callers move or scale the whole map
            // through Transformable.
            states.Transform *= Transform;
            states.Texture = _texture;
            target.Draw(_map, states);
        }

    }
}
