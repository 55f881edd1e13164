/*
 * Moves an enemy one greedy step per call toward the player. It scores eight candidate positions
 * half a unit away, including diagonals, and moves to the one with the smallest Manhattan distance
 * to the player. The move has no collision check. A two-cell animation toggles every 200 ms before
 * the step. Hits have no effect.
 */
using SFML.Graphics;
using SFML.System;
using System;

namespace Ascension.enemy
{
    class Stalker : Monster
    {
        public Sprite _sprite { get; set; }
        public Engine _engine; 
        /// <summary>
        /// The spawn position; it is used only as the origin for each candidate's g score.
        /// </summary>
        private Vector2f _start;
        private Clock _frameClock;
        /// <summary>
        /// Starts false, so the first toggle after 200 ms shows _frames[1].
        /// </summary>
        private bool frame = false;
        private IntRect[] _frames;

        public Stalker(Engine engine, Vector2f start)
        {
            _engine = engine;
            _start = start;
            _sprite = new Sprite(new Texture("textures/ascension_tileset.png"));
            _sprite.Position = _start;
            _sprite.Origin = new Vector2f(8, 8);
            _frames = new IntRect[2];
            _frames[0] = new IntRect(80, 80, 16, 16);
            _frames[1] = new IntRect(96, 80, 16, 16);
            _sprite.TextureRect = _frames[0];
            _frameClock = new Clock();
        }

        public void action(Vector2f playerPos)
        {
            //frame check
            if(_frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                if(frame)
                {
                    _sprite.TextureRect = _frames[0];
                }else
                {
                    _sprite.TextureRect = _frames[1];
                }
                frame = !frame;
                _frameClock.Restart();
            }
            
            float start_x = _start.X;
            float start_y = _start.Y;
            float curr_x = _sprite.Position.X;
            float curr_y = _sprite.Position.Y;
            float goal_x = playerPos.X;
            float goal_y = playerPos.Y;

            //nodeInit
            int nodeID = Convert.ToInt32(((curr_y / 16) * 90) + (curr_x / 16));
            Node[] neighbors = new Node[8];
            // Neighbor indices 0–7 run left to right, top row to bottom row: 0 up-left, 1 up, 2
            // up-right, 3 left, 4 right, 5 down-left, 6 down, 7 down-right.
            for (int i = 0; i < 8; i++)
            {
                float nextNode_x = curr_x;
                float nextNode_y = curr_y;
                switch (i)
                {
                    case 0:
                        nextNode_x -= (float)0.5;
                        nextNode_y -= (float)0.5;
                        break;
                    case 1:
                        nextNode_y -= (float)0.5;
                        break;
                    case 2:
                        nextNode_x += (float)0.5;
                        nextNode_y -= (float)0.5;
                        break;
                    case 3:
                        nextNode_x -= (float)0.5;
                        break;
                    case 4:
                        nextNode_x += (float)0.5;
                        break;
                    case 5:
                        nextNode_x -= (float)0.5;
                        nextNode_y += (float)0.5;
                        break;
                    case 6:
                        nextNode_y += (float)0.5;
                        break;
                    case 7:
                        nextNode_x += (float)0.5;
                        nextNode_y += (float)0.5;
                        break;
                }
                neighbors[i] = new Node();
                // g is the distance from the spawn point, not the path actually walked. f sums g
                // and h, but the choice below reads only h.
                neighbors[i].g = Math.Abs(start_x - nextNode_x) + Math.Abs(start_y - nextNode_y);
                neighbors[i].h = Math.Abs(goal_x - nextNode_x) + Math.Abs(goal_y - nextNode_y);
                neighbors[i].f = neighbors[i].g + neighbors[i].h;
            }

            //find best Node
            int bestNode = -1;
            float dist = 1000000;
            for (int i = 0; i < 8; i++)
            {
                // A strict less-than keeps the lowest index on ties. With the Stalker at (100,100)
                // and the player at (120,80), up-right scores 39 against 39.5 for up or right, so
                // the diagonal wins. When the player is on the Stalker's exact spot, index 1 (up)
                // wins at 0.5.
                if(neighbors[i].h < dist)
                {
                    bestNode = i;
                    dist = neighbors[i].h;
                }
            }
            // Repeats the offsets used to build the neighbors, so each index here has to match its
            // case above.
            switch (bestNode)
            {
                case 0:
                    curr_x -= (float)0.5;
                    curr_y -= (float)0.5;
                    break;
                case 1:
                    curr_y -= (float)0.5;
                    break;
                case 2:
                    curr_x += (float)0.5;
                    curr_y -= (float)0.5;
                    break;
                case 3:
                    curr_x -= (float)0.5;
                    break;
                case 4:
                    curr_x += (float)0.5;
                    break;
                case 5:
                    curr_x -= (float)0.5;
                    curr_y += (float)0.5;
                    break;
                case 6:
                    curr_y += (float)0.5;
                    break;
                case 7:
                    curr_x += (float)0.5;
                    curr_y += (float)0.5;
                    break;
            }
            _sprite.Position = new Vector2f(curr_x,curr_y);
        }

        public void hit(byte damage)
        {
        }
    }

    /// <summary>
    /// Holds the scores for one candidate step. action builds eight Nodes per call and discards
    /// them after choosing.
    /// </summary>
    internal class Node{
        public float f { get; set; } //total distance

        public float g { get; set; } //distance traveled

        public float h { get; set; } // Manhattan distance to goal

        public Node()
        {

        }
    }
}
