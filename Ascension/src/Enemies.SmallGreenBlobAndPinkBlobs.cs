/*
 * Per-frame update and draw logic for three blob enemies, each run as an integer state machine
 * over the shared Enemies fields state, timer, marker, pos1, pos2, velocity and the floor and
 * ceiling flags. The pink reallocate methods set size, collision box, speed limits, health and
 * damage, and put state at 0. After that, each update call fades the blob in and then cycles
 * through a wait, a wind-up animation, a jump and a landing, with pos2 holding the horizontal
 * direction and feeding the jump call. The large pink blob rolls one of five behaviours at
 * reallocation and can rest on ceilings, where drawPinkBlob turns its sprite upside down. For the
 * pink blobs, states 20 and 21 run a shaking red fade and then an explosion that checks hits on
 * players and enemies before deactivating; the small green blob only fades out in state 20.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ascension
{
    public partial class Enemies
    {
        #region Green Blob Small
        /// <summary>
        /// Per-frame state machine for the small green blob. It cycles 3 (wait), 4 (wind-up), 5
        /// (airborne), repeats 4 and 5 for a burst of jumps counted in marker, then rests in 2 for
        /// a random pause before returning to 3.
        /// </summary>
        private void updateGreenBlobSmall(GameTime gameTime)
        {
            switch (state)
            {
                // Entry state: the move animation plays and walker movement runs with zero input
                // until fadeIn reports done. Only this entry grants the spawn invulnerability. It
                // then takes a random direction and goes to state 3 with timer 0, so the first
                // wind-up follows as soon as updateTimer reports done while the blob is on the
                // floor.
                case 0:                 // intitial fade in
                    {
                        squelchSmallBlob(0);
                        greenBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                // Same as state 0 but without setIntialInvulnerabilty, so a blob entering here
                // fades in without spawn protection.
                case 1:             //state when fading in
                    {
                        squelchSmallBlob(0);
                        greenBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        if (fadeIn(5))
                        {
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                // Pause after a burst. The move animation keeps playing here, and movement is only
                // updated while airborne, so a grounded blob stays where it landed.
                case 2:             //state after jump 
                    {
                        squelchSmallBlob(0);
                        greenBlobMoveInstance.update(gameTime);
                        // Player collisions are first checked in this state and the ones after it;
                        // states 0 and 1 never call checkForPlayerCollisions, so a blob that is
                        // still fading in cannot touch the player.
                        checkForPlayerCollisions();
                        if (!isOnFloor)
                            updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        reboundWalker();
                        checkOutOfBounds(gameTime);
                        // The pause ends only when the timer has run out and the blob is on the
                        // floor. It then targets the closest player and waits a further 500 in
                        // state 3 before winding up.
                        if (updateTimer(gameTime) && isOnFloor)
                        {
                            state = 3;
                            timer = 500;
                            getClosestPlayer();
                            orientateToTarget();
                        }
                        break;
                    }

                // Short wait before the wind-up. Unlike states 0 to 2, it neither advances
                // greenBlobMoveInstance nor calls squelchSmallBlob.
                case 3:             //state after rebound
                    {
                        if (!isOnFloor)
                            updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisions();
                        collisionDetectionWalker();
                        reboundWalker();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && isOnFloor)
                        {
                            // The jump animation is rewound because state 4 plays it through once
                            // with updateOnce and uses its completion as the moment of take-off.
                            greenBlobJumpInstance.reset();
                            state = 4;
                        }
                        break;
                    }

                case 4:             //squelch
                    {
                        if (!isOnFloor)
                            updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisions();
                        collisionDetectionWalker();
                        reboundWalker();
                        checkOutOfBounds(gameTime);
                        // squelchSmallBlob takes 1 during the wind-up. States 0 to 2 pass 0, a
                        // wall hit in state 5 passes 2, and a landing passes 3.
                        squelchSmallBlob(1);
                        if (greenBlobJumpInstance.updateOnce(gameTime))
                        {
                            state = 5;
                            // jump is passed true when the last jump hit its head or pos2.Y is not
                            // negative. Horizontal speed is pos2.X times 5, so pos2.X of -1 gives
                            // -5. hitHead is cleared after being read, so it affects only the one
                            // jump that follows.
                            jump(hitHead || pos2.Y >= 0);
                            velocity.X = pos2.X * 5;
                            hitHead = false;
                        }
                        break;
                    }

                case 5:             //jump
                    {
                        // While airborne, pos2 is passed as the movement input in place of
                        // Vector2.Zero.
                        updateWalkerMovement(gameTime, pos2);
                        checkForPlayerCollisions();
                        collisionDetectionWalker();
                        reboundWalker();
                        // A non-zero horizontal collision distance means the blob struck a wall
                        // this frame. Negating pos2.X makes later jumps in the burst head the
                        // other way, and orientateToTarget is then called with the reversed
                        // direction.
                        if (actualCollisionDistance.X != 0)
                        {
                            squelchSmallBlob(2);
                            pos2.X = -pos2.X;
                            orientateToTarget();
                        }

                        checkOutOfBounds(gameTime);

                        if (isOnFloor)
                        {
                            squelchSmallBlob(3);
                            // marker counts landings within a burst. Starting from 0, the first
                            // and second landings raise it to 1 and 2 and jump again straight from
                            // state 4; the third landing resets it to 0, so each burst is three
                            // jumps.
                            if (marker < 2)
                            {
                                marker++;
                                greenBlobJumpInstance.reset();
                                state = 4;
                            }
                            else
                            {
                                marker = 0;
                                state = 2;
                                // random.Next excludes its upper bound, so the pause before the
                                // next burst is 500 to 2499.
                                timer = random.Next(500, 2500);
                            }
                        }

                        break;
                    }

                // Death path for the small green blob: it keeps moving and colliding but checks no
                // player hits and has no explosion. It deactivates once fadeOut reports done.
                case 20:            //small explode
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        reboundWalker();
                        if (fadeOut(5))
                        {
                            active = false;
                        }
                        break;
                    }
            }

            // Invulnerability is ticked after the switch on every call, including the fade-in and
            // death states.
            updateInvulnerability(gameTime);
        }

        #endregion

        #region pink Blob Large
        /// <summary>
        /// Resets the per-blob fields for a large pink blob at full scale, centred on Position.
        /// Velocity and pos2 start at zero and state at 0, and one of five behaviours is rolled for
        /// updatePinkBlobLarge.
        /// </summary>
        private void reallocatePinkBlobLarge(Vector2 Position)
        {
            active = true;
            isTarget = true;
            setColor(0);
            scale = 1;
            // Subtracting half the scaled frame size turns the centre point Position into the
            // sprite's top-left corner.
            pos1.X = Position.X - pinkBlobMoveInstance.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - pinkBlobMoveInstance.frameHeight * 0.5f * scale;

            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(pinkBlobMoveInstance.frameWidth * scale), (int)(pinkBlobMoveInstance.frameHeight * scale));
            collisionScaleX = 0.6f;
            collisionScaleY = 1;
            // The collision box is a centred fraction of the drawn box. With collisionScaleX 0.6
            // it is inset (1 - 0.6) / 2 = 0.2 of the width on each side, so a 100 pixel wide frame
            // gives a 60 pixel box starting 20 in. With collisionScaleY 1 the height and top are
            // unchanged.
            collisionRect = new Rectangle((int)(pos1.X + (boundingRect.Width * ((1 - collisionScaleX) / 2))),
                (int)(pos1.Y + (boundingRect.Height * ((1 - collisionScaleY) / 2))),
                (int)(boundingRect.Width * collisionScaleX),
                (int)(boundingRect.Height * collisionScaleY));
            // Integer division rounds down before the 2 is added. For example, a 60 pixel box with
            // a block width of 32 gives 60 / 32 = 1, so blocksRight is 3.
            blocksRight = collisionRect.Width / Gameplay.BLOCKWIDTH + 2;
            blocksDown = collisionRect.Height / Gameplay.BLOCKWIDTH + 2;

            // Speed limits are higher than the small pink blob's 15 on each axis.
            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 20;
            movementMax.Y = 22.5f;

            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;

            state = 0;

            // Three hits, against one for the small pink blob; explosionDamage is 10 here and 2
            // for the small one.
            health = 3;

            meleeDamage = 1;
            baseDamage = 1;
            explosionDamage = 10;

            // random.Next excludes the upper bound, so behaviourState is 0 to 4, one value for
            // each case in updatePinkBlobLarge. It is rolled once per reallocation.
            behaviourState = random.Next(0, 5);
            


        }
        /// <summary>
        /// Dispatches each frame to the behaviour rolled at reallocation. A behaviourState outside
        /// 0 to 4 matches no case, so the blob would neither update nor tick invulnerability.
        /// </summary>
        private void updatePinkBlobLarge(GameTime gameTime)
        {
            switch (behaviourState)
            {
                case 0:
                    {
                        updatePinkBlobLargeBehaviour1(gameTime);
                        break;
                    }
                case 1:
                    {
                        updatePinkBlobLargeBehaviour2(gameTime);
                        break;
                    }
                case 2:
                    {
                        updatePinkBlobLargeBehaviour3(gameTime);
                        break;
                    }
                case 3:
                    {
                        updatePinkBlobLargeBehaviour4(gameTime);
                        break;
                    }
                case 4:
                    {
                        updatePinkBlobLargeBehaviour5(gameTime);
                        break;
                    }
            }
        }

        /// <summary>
        /// Plays the burst sound by size. A blob below full scale, such as the small pink blob at
        /// 0.5, plays spawnBabyBlob; a full-size blob uses the first of three explosion instances
        /// that is stopped.
        /// </summary>
        private void playBlobExplosion()
        {
            if (scale < 1)
            {
                GameSoundEffects.spawnBabyBlob.Play();
                
            }
            else
            {
                // The three instances let up to three full-size bursts overlap. Each is used only
                // while Stopped, and if all three are still playing, no sound starts.
                if (GameSoundEffects.explodeBlob1.State == Microsoft.Xna.Framework.Audio.SoundState.Stopped)
                {
                    // random.Next(-2, 3) yields -2 to 2, so the pitch is one of -0.2, -0.1, 0, 0.1
                    // or 0.2, varying each burst slightly.
                    GameSoundEffects.explodeBlob1.Pitch = (random.Next(-2, 3) / 10f);
                    GameSoundEffects.explodeBlob1.Play();
                }
                else if (GameSoundEffects.explodeBlob2.State == Microsoft.Xna.Framework.Audio.SoundState.Stopped)
                {
                    GameSoundEffects.explodeBlob2.Pitch = (random.Next(-2, 3) / 10f);
                    GameSoundEffects.explodeBlob2.Play();
                }
                else if (GameSoundEffects.explodeBlob3.State == Microsoft.Xna.Framework.Audio.SoundState.Stopped)
                {
                    GameSoundEffects.explodeBlob3.Pitch = (random.Next(-2, 3) / 10f);
                    GameSoundEffects.explodeBlob3.Play();
                }
            }
        }
        /// <summary>
        /// State 20 for the pink blobs. The blob keeps moving and colliding while pos2 is
        /// overwritten each frame with a jittered copy of pos1. drawPinkBlob uses pos2 as the draw
        /// position in this state, so the sprite shakes while its real position is unchanged.
        /// </summary>
        private void aboutToExplode(GameTime gameTime)         //shakes and then blows up
        {
            updateWalkerMovement(gameTime, Vector2.Zero);
            collisionDetectionWalker();
            reboundWalker();
            checkOutOfBounds(gameTime);
            pos2.X = pos1.X + random.Next(-5, 6);
            // Vertical jitter is 0 to 5 only, so in screen coordinates the shake never draws the
            // sprite above its real position.
            pos2.Y = pos1.Y + random.Next(0, 6);
            // Once fadeToRed reports done, the blob becomes an explosion centred on its collision
            // box. The box centre must be read before the box is resized, and pos1 must be set
            // before the box's X and Y, which are computed from it.
            if (fadeToRed(2))
            {
                explosion.reset();
                state = 21;
                // Example at scale 1 with a 200 pixel explosion frame and a box centred at x 500:
                // pos1.X = 500 - 100 = 400, the box width becomes 100, and its X becomes 400 + 50
                // = 450. The damaging area is therefore the middle half of the frame, still
                // centred at 500.
                pos1.X = collisionRect.Center.X - explosion.frameWidth * 0.5f * scale;
                pos1.Y = collisionRect.Center.Y - explosion.frameHeight * 0.5f * scale;
                collisionRect.Width = (int)(explosion.frameWidth * 0.5f * scale);
                collisionRect.Height = (int)(explosion.frameHeight * 0.5f * scale);
                collisionRect.X = (int)(pos1.X + (explosion.frameWidth * 0.25f * scale));
                collisionRect.Y = (int)(pos1.Y + (explosion.frameHeight * 0.25f * scale));
                // scale is not changed here, so playBlobExplosion can still tell a small blob from
                // a full-size one.
                playBlobExplosion();
            }
        }
        /// <summary>
        /// State 21: on every frame of the explosion animation, hits on players and other enemies
        /// are checked. The blob deactivates when updateOnce reports that the animation has played
        /// through once.
        /// </summary>
        private void exploding(GameTime gameTime)              //hurts player
        {
            checkForPlayerCollisionsExplosion();
            checkForEnemyCollisionsExplosion();
            if (explosion.updateOnce(gameTime))
            {
                active = false;
            }
        }

        /// <summary>
        /// Basic green blob at a higher speed
        /// </summary>
        /// <param name="gameTime"></param>
        private void updatePinkBlobLargeBehaviour1(GameTime gameTime)
        {
            // behaviourState 0. It fades in as a walker, then cycles through states 3, 4, 5 and 2
            // with wall-hugger movement, so resting on the ceiling counts as landed just as the
            // floor does. After each pause it keeps its current direction instead of picking a new
            // one.
            switch (state)
            {
                case 0:                 // intitial fade in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                // This fade-in skips getRandomDirection, so the blob keeps whatever pos2 holds,
                // which is zero if nothing has set it since reallocation.
                case 1:             //state when fading in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 2:             //state after jump 
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        checkForPlayerCollisions();
                        // From here on, wall-hugger movement, collision and rebound replace the
                        // walker versions used during the fade-in.
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        squelchLargeBlob(0);
                        checkOutOfBounds(gameTime);
                        // Either surface ends the pause: the timer must have run out and the blob
                        // must be resting on the floor or the ceiling.
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            state = 3;
                            timer = 1000;
                            orientateToTarget();
                        }

                        break;
                    }

                case 3:             //state after rebound
                    {

                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            pinkBlobJumpInstance.reset();
                            state = 4;
                        }
                        break;
                    }

                case 4:             //squelch
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        squelchLargeBlob(1);
                        if (pinkBlobJumpInstance.updateOnce(gameTime))
                        {
                            state = 5;
                            // jumpWallHugger receives whether pos2.Y is strictly positive. Launch
                            // speed is pos2.X times 6, for example -6 when pos2.X is -1, within
                            // movementMax.X of 20.
                            jumpWallHugger((pos2.Y > 0));
                            velocity.X = pos2.X * 6;
                            hitHead = false;
                        }
                        break;
                    }

                case 5:             //jump
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, pos2);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        // This behaviour reverses only when it hits a wall with no vertical
                        // collision that frame; the other large behaviours also accept a positive
                        // vertical distance.
                        if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y == 0)
                        {
                            squelchLargeBlob(2);
                            pos2.X = -pos2.X;
                            orientateToTarget();
                        }

                        // A floor landing always ends the jump and starts a 1000 pause in state 2.
                        if (isOnFloor)
                        {
                            squelchLargeBlob(3);
                                state = 2;
                                timer = 1000;
                        }
                        else if (isOnCeiling)
                        {
                            // A ceiling contact counts as landing only when velocity.Y is below
                            // -5. Otherwise isOnCeiling is cleared, so the contact is not treated
                            // as resting and the next pause cannot end on it.
                            if (velocity.Y < -5)
                            {
                                squelchLargeBlob(3);
                                state = 2;
                                timer = 1000;
                            }
                            else
                            {
                                isOnCeiling = false;
                            }
                        }

                        break;
                    }


                // States 20 and 21 are the same in all five behaviours: the shaking red fade, then
                // the explosion.
                case 20:
                    {
                        aboutToExplode(gameTime);
                        break;
                    }
                case 21:
                    {
                        exploding(gameTime);
                        break;
                    }
            }

            updateInvulnerability(gameTime);
        }

        /// <summary>
        /// Normal basic wallhugger
        /// </summary>
        /// <param name="gameTime"></param>
        private void updatePinkBlobLargeBehaviour2(GameTime gameTime)
        {
            // behaviourState 1. The cycle is the same as behaviourState 0, but every pause takes a
            // new random direction, and a wall hit reverses direction whenever the vertical
            // collision distance is zero or positive.
            switch (state)
            {
                case 0:                 // intitial fade in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 1:             //state when fading in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 2:             //state after jump 
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        squelchLargeBlob(0);
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            state = 3;
                            timer = 1000;
                            // A new random direction is taken on every pause, not only at spawn,
                            // before orientateToTarget is called.
                            getRandomDirection();
                            orientateToTarget();
                        }

                        break;
                    }

                case 3:             //state after rebound
                    {

                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            pinkBlobJumpInstance.reset();
                            state = 4;
                        }
                        break;
                    }

                case 4:             //squelch
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        squelchLargeBlob(1);
                        if (pinkBlobJumpInstance.updateOnce(gameTime))
                        {
                            state = 5;
                            jumpWallHugger((pos2.Y > 0));
                            velocity.X = pos2.X * 6;
                            hitHead = false;
                        }
                        break;
                    }

                case 5:             //jump
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, pos2);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0) 
                        {
                            squelchLargeBlob(2);
                            pos2.X = -pos2.X;
                            orientateToTarget();
                        }

                        if (isOnFloor)
                        {
                            squelchLargeBlob(3);
                            state = 2;
                            timer = 1000;
                        }
                        else if (isOnCeiling)
                        {
                            if (velocity.Y < -5)
                            {
                                squelchLargeBlob(3);
                                state = 2;
                                timer = 1000;
                            }
                            else
                            {
                                isOnCeiling = false;
                            }
                        }

                        break;   

                    }
                
                
                case 20:
                    {
                        aboutToExplode(gameTime);
                        break;
                    }
                case 21:
                    {
                        exploding(gameTime);
                        break;
                    }
            }

            
            updateInvulnerability(gameTime);
        }


        /// <summary>
        /// Wallhugger that follows the closest player and turns around after repeated wall hits
        /// </summary>
        /// <param name="gameTime"></param>
        private void updatePinkBlobLargeBehaviour3(GameTime gameTime)
        {
            // behaviourState 2. After each pause the blob targets the closest player, while marker
            // counts wall bounces made during jumps. Once more than five have built up, the next
            // pause sends it the opposite way.
            switch (state)
            {
                case 0:                 // intitial fade in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 1:             //state when fading in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 2:             //state after jump 
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        squelchLargeBlob(0);
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            state = 3;
                            timer = 1000;
                            getClosestPlayer();
                            // This runs after getClosestPlayer and flips whatever pos2.X holds at
                            // that point: -1 if it was positive, and 1 otherwise, including when
                            // it was 0. marker then restarts at 0.
                            if (marker>5)
                            {
                                marker = 0;
                                pos2.X = pos2.X > 0 ? -1 : 1;
                            }
                            orientateToTarget();
                        }

                        break;
                    }

                case 3:             //state after rebound
                    {

                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            pinkBlobJumpInstance.reset();
                            state = 4;
                        }
                        break;
                    }

                case 4:             //squelch
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        squelchLargeBlob(1);
                        if (pinkBlobJumpInstance.updateOnce(gameTime))
                        {
                            state = 5;
                            jumpWallHugger((pos2.Y > 0));
                            velocity.X = pos2.X * 6;
                            hitHead = false;
                        }
                        break;
                    }

                case 5:             //jump
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, pos2);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                        {
                            squelchLargeBlob(2);
                            pos2.X = -pos2.X;
                            orientateToTarget();
                            // Each wall bounce adds one to marker. The count is only checked and
                            // reset in state 2, so bounces build up across several jumps.
                            marker++;
                        }

                        if (isOnFloor)
                        {
                            squelchLargeBlob(3);
                            state = 2;
                            timer = 1000;
                        }
                        else if (isOnCeiling)
                        {
                            if (velocity.Y < -5)
                            {
                                squelchLargeBlob(3);
                                state = 2;
                                timer = 1000;
                            }
                            else
                            {
                                isOnCeiling = false;
                            }
                        }

                        break;
                    }


                case 20:
                    {
                        aboutToExplode(gameTime);
                        break;
                    }
                case 21:
                    {
                        exploding(gameTime);
                        break;
                    }
            }

            updateInvulnerability(gameTime);
        }

        /// <summary>
        /// WallHugger that spawns little pink blobs on ceiling. 
        /// </summary>
        /// <param name="gameTime"></param>
        private void updatePinkBlobLargeBehaviour4(GameTime gameTime)
        {
            // behaviourState 3. It chases the closest player like behaviourState 2, but when a
            // wait in state 3 ends on the ceiling, it spawns a small pink blob instead of jumping.
            switch (state)
            {
                case 0:                 // intitial fade in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 1:             //state when fading in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 2:             //state after jump 
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        squelchLargeBlob(0);
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            state = 3;
                            timer = 1000;
                            getClosestPlayer();
                            if (marker > 5)
                            {
                                marker = 0;
                                pos2.X = pos2.X > 0 ? -1 : 1;
                            }
                            orientateToTarget();
                        }

                        break;
                    }

                case 3:             //state after rebound
                    {

                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            if (isOnCeiling)                         //spawn smallblob on ceiling)
                            {
                                // The new blob is added through Game1.enemyEngine at the centre of
                                // this blob's collision box.
                                Game1.enemyEngine.add(ID.pinkBlobSmall, new Vector2(collisionRect.Center.X, collisionRect.Center.Y));
                                squelchLargeBlob(3);
                                state = 2;
                                // The long pause is 5000 to 9999. When it ends, state 2 sets a
                                // 1000 wait in state 3, and if isOnCeiling is still set when that
                                // wait ends, the blob spawns again.
                                timer = random.Next(5000,10000);
                                // random.Next(0, 5) == 0 gives a one-in-five chance to skip that
                                // pause: the jump animation is rewound and the blob winds up right
                                // after spawning.
                                if (random.Next(0,5) == 0)          //sometimes jump straight away instead of waiting
                                {
                                    pinkBlobJumpInstance.reset();
                                    state = 4;
                                }
                            }
                            else
                            {
                                // On the floor, the wait ends in an ordinary jump wind-up.
                                pinkBlobJumpInstance.reset();
                                state = 4;
                            }
                            
                        }
                        break;
                    }

                case 4:             //squelch
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        squelchLargeBlob(1);
                        if (pinkBlobJumpInstance.updateOnce(gameTime))
                        {
                            state = 5;
                            jumpWallHugger((pos2.Y > 0));
                            velocity.X = pos2.X * 6;
                            hitHead = false;
                        }
                        break;
                    }

                case 5:             //jump
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, pos2);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                        {
                            squelchLargeBlob(2);
                            pos2.X = -pos2.X;
                            orientateToTarget();
                            marker++;
                        }

                        if (isOnFloor)
                        {
                            squelchLargeBlob(3);
                            state = 2;
                            timer = 1000;
                        }
                        else if (isOnCeiling)
                        {
                            if (velocity.Y < -5)
                            {
                                squelchLargeBlob(3);
                                state = 2;
                                timer = 1000;
                            }
                            else
                            {
                                isOnCeiling = false;
                            }
                        }

                        break;
                    }


                case 20:
                    {
                        aboutToExplode(gameTime);
                        break;
                    }
                case 21:
                    {
                        exploding(gameTime);
                        break;
                    }
            }

            updateInvulnerability(gameTime);
        }
        /// <summary>
        /// same as 4 but never jumps straight off the ceiling after spawning.
        /// </summary>
        /// <param name="gameTime"></param>
        private void updatePinkBlobLargeBehaviour5(GameTime gameTime)
        {
            // behaviourState 4. It matches behaviourState 3 except that the ceiling spawn is
            // always followed by the 5000 to 9999 pause, with no one-in-five early jump. States 3
            // and 2 alternate, spawning again each time a wait ends with isOnCeiling still set.
            switch (state)
            {
                case 0:                 // intitial fade in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 1:             //state when fading in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        squelchLargeBlob(0);
                        if (fadeIn(5))
                        {
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 2:             //state after jump 
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        squelchLargeBlob(0);
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            state = 3;
                            timer = 1000;
                            getClosestPlayer();
                            if (marker > 5)
                            {
                                marker = 0;
                                pos2.X = pos2.X > 0 ? -1 : 1;
                            }
                            orientateToTarget();
                        }

                        break;
                    }

                case 3:             //state after rebound
                    {

                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && (isOnFloor || isOnCeiling))
                        {
                            if (isOnCeiling)                         //spawn smallblob on ceiling)
                            {
                                // The spawn point is the centre of this blob's collision box, as
                                // in behaviourState 3.
                                Game1.enemyEngine.add(ID.pinkBlobSmall, new Vector2(collisionRect.Center.X, collisionRect.Center.Y));
                                squelchLargeBlob(3);
                                state = 2;
                                timer = random.Next(5000, 10000);
                            }
                            else
                            {
                                pinkBlobJumpInstance.reset();
                                state = 4;
                            }
                          }
                        break;
                    }

                case 4:             //squelch
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        squelchLargeBlob(1);
                        if (pinkBlobJumpInstance.updateOnce(gameTime))
                        {
                            state = 5;
                            jumpWallHugger((pos2.Y > 0));
                            velocity.X = pos2.X * 6;
                            hitHead = false;
                        }
                        break;
                    }

                case 5:             //jump
                    {
                        checkForPlayerCollisions();
                        updateWallHuggerMovement(gameTime, pos2);
                        collisionDetectionWallHugger();
                        reboundWallHugger();
                        checkOutOfBounds(gameTime);
                        if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                        {
                            squelchLargeBlob(2);
                            pos2.X = -pos2.X;
                            orientateToTarget();
                            marker++;
                        }

                        if (isOnFloor)
                        {
                            squelchLargeBlob(3);
                            state = 2;
                            timer = 1000;
                        }
                        else if (isOnCeiling)
                        {
                            if (velocity.Y < -5)
                            {
                                squelchLargeBlob(3);
                                state = 2;
                                timer = 1000;
                            }
                            else
                            {
                                isOnCeiling = false;
                            }
                        }

                        break;
                    }


                case 20:
                    {
                        aboutToExplode(gameTime);
                        break;
                    }
                case 21:
                    {
                        exploding(gameTime);
                        break;
                    }
            }

            updateInvulnerability(gameTime);
        }

        /// <summary>
        /// Draws a pink blob for its current state. On the ceiling, states 2 to 4 turn the sprite
        /// by 3.14 radians, about half a turn, so it hangs upside down. A half turn also swaps left
        /// and right, so reverseFlip is passed in place of flip to keep the same facing. State 5 is
        /// always drawn upright.
        /// </summary>
        private void drawPinkBlob(SpriteBatch sb)
        {
            switch (state)
            {
                case 0:                 // intitial fade in
                    {
                        pinkBlobMoveInstance.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 1:             //state when fading in
                    {
                        pinkBlobMoveInstance.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 2:             //state after jump 
                    {
                        if (isOnCeiling)
                        {
                            pinkBlobMoveInstance.draw(sb, pos1, reverseFlip, color, scale, 3.14f);
                        }
                        else
                        {
                            pinkBlobMoveInstance.draw(sb, pos1, flip, color, scale);
                        }
                        
                        break;
                    }

                case 3:             //state after rebound
                    {
                        if (isOnCeiling)
                        {
                            // SpriteBatch places the origin point at the given position. Adding
                            // getOrigin to pos1 therefore keeps the unrotated sprite at pos1,
                            // while the half turn pivots around that origin.
                            sb.Draw(pinkBlobStill, pos1 + pinkBlobMoveInstance.getOrigin, null, color, 3.14f, pinkBlobMoveInstance.getOrigin, scale, reverseFlip, 0);
                        }
                        else
                        {
                            // Off the ceiling, the still frame is drawn at pos1 with no rotation
                            // and a zero origin.
                            sb.Draw(pinkBlobStill, pos1, null, color, 0, Vector2.Zero, scale, flip, 0);
                        }

                        break;
                    }

                case 4:             //squelch
                    {
                        if (isOnCeiling)
                        {
                            pinkBlobJumpInstance.draw(sb, pos1 ,reverseFlip, color, scale, 3.14f);
                        }
                        else
                        {
                            pinkBlobJumpInstance.draw(sb, pos1, flip, color, scale);
                        }

                        break;
                    }

                case 5:             //jump
                    {
                        pinkBlobJumpInstance.draw(sb, pos1, flip, color, scale);
                        break;
                    }


                case 20:            //about to explode
                    {
                        // Drawn at pos2, the jittered position that aboutToExplode writes each
                        // frame, so the dead sprite shakes.
                        sb.Draw(pinkBlobDead, pos2, null, color, 0, Vector2.Zero, scale, flip, 0);
                        break;
                    }
                case 21:
                    {
                        // The explosion is drawn in Color.White rather than the blob's color. It
                        // is drawn at pos1, which aboutToExplode moved so the frame is centred on
                        // the old collision box.
                        explosion.draw(sb, pos1, flip, Color.White, scale);
                        break;
                    }
            }
        }

        #endregion

        #region Pink Blob Small
        /// <summary>
        /// Sets up a small pink blob at half scale, centred on Position. Unlike the large blob, it
        /// clears isOnCeiling, which drawPinkBlob reads in states 2 to 4, and it rolls no
        /// behaviourState because updatePinkBlobSmall has a single cycle.
        /// </summary>
        private void reallocatePinkBlobSmall(Vector2 Position)
        {
            isOnCeiling = false;
            active = true;
            isTarget = true;
            setColor(0);
            // Half scale also makes playBlobExplosion choose the spawnBabyBlob sound for this
            // blob.
            scale = 0.5f;
            pos1.X = Position.X - pinkBlobMoveInstance.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - pinkBlobMoveInstance.frameHeight * 0.5f * scale;

            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(pinkBlobMoveInstance.frameWidth * scale), (int)(pinkBlobMoveInstance.frameHeight * scale));
            collisionScaleX = 0.6f;
            collisionScaleY = 0.6f;
            // Both collision scales are 0.6, so the box is inset 0.2 of the scaled frame on every
            // side. A 100 by 100 frame at scale 0.5 is drawn 50 by 50 and collides as 30 by 30,
            // starting 10 in.
            collisionRect = new Rectangle((int)(pos1.X + (boundingRect.Width * ((1 - collisionScaleX) / 2))),
                (int)(pos1.Y + (boundingRect.Height * ((1 - collisionScaleY) / 2))),
                (int)(boundingRect.Width * collisionScaleX),
                (int)(boundingRect.Height * collisionScaleY));
            blocksRight = collisionRect.Width / Gameplay.BLOCKWIDTH + 2;
            blocksDown = collisionRect.Height / Gameplay.BLOCKWIDTH + 2;

            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 15;
            movementMax.Y = 15;

            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;

            state = 0;

            health = 1;

            meleeDamage = 1;
            baseDamage = 1;
            explosionDamage = 2;
            

        }
        /// <summary>
        /// A walker cycle like the small green blob's, but with one jump per pause instead of a
        /// burst, retargeting the closest player after each pause. It uses the wall-bounce
        /// turnaround from the large chasing behaviours and dies through the same shaking fade and
        /// explosion as the large blob.
        /// </summary>
        private void updatePinkBlobSmall(GameTime gameTime)
        {
            switch (state)
            {
                case 0:                 // intitial fade in
                    {
                        // There are no squelch calls anywhere in this cycle, unlike both the green
                        // blob and the large pink blob.
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 1:             //state when fading in
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        if (fadeIn(5))
                        {
                            getRandomDirection();
                            orientateToTarget();
                            state = 3;
                            timer = 0;
                        }
                        break;
                    }

                case 2:             //state after jump 
                    {
                        pinkBlobMoveInstance.update(gameTime);
                        checkForPlayerCollisions();
                        if (!isOnFloor)
                            updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();
                        reboundWalker();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && isOnFloor)
                        {
                            state = 3;
                            timer = 1000;
                            getClosestPlayer();
                            // marker counts wall bounces from state 5. After more than five,
                            // pos2.X is flipped to the opposite unit direction after
                            // getClosestPlayer has run, and the count restarts.
                            if (marker > 5)
                            {
                                marker = 0;
                                pos2.X = pos2.X > 0 ? -1 : 1;
                            }
                            orientateToTarget();
                        }
                        break;
                    }

                case 3:             //state after rebound
                    {
                        if (!isOnFloor)
                            updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisions();
                        collisionDetectionWalker();
                        reboundWalker();
                        checkOutOfBounds(gameTime);
                        if (updateTimer(gameTime) && isOnFloor)
                        {
                            pinkBlobJumpInstance.reset();
                            state = 4;
                        }
                        break;
                    }

                case 4:             //squelch
                    {
                        if (!isOnFloor)
                            updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisions();
                        collisionDetectionWalker();
                        reboundWalker();
                        checkOutOfBounds(gameTime);
                        if (pinkBlobJumpInstance.updateOnce(gameTime))
                        {
                            state = 5;
                            // Same take-off rule as the small green blob, but the speed is 6 per
                            // unit of pos2.X.
                            jump(hitHead || pos2.Y >= 0);
                            velocity.X = pos2.X * 6;
                            hitHead = false;
                        }
                        break;
                    }

                case 5:             //jump
                    {
                        updateWalkerMovement(gameTime, pos2);
                        checkForPlayerCollisions();
                        collisionDetectionWalker();
                        reboundWalker();
                        // Any horizontal collision reverses direction; each bounce also adds to
                        // marker for the turnaround check in state 2.
                        if (!(actualCollisionDistance.X == 0))
                        {
                            pos2.X = -pos2.X;
                            orientateToTarget();
                            marker++;
                        }
                        
                        checkOutOfBounds(gameTime);
                        // Landing sets timer to 0 instead of a random pause, leaving the 1000 that
                        // state 2 sets on its way to state 3 as the set wait between jumps.
                        if (isOnFloor)
                        {
                            state = 2;
                            timer = 0;
                        }

                        break;
                    }

                // Same death path as the large pink blob, but at half scale the burst plays
                // spawnBabyBlob and the explosion frame and hit box are half as large.
                case 20:            //about to explode
                    {
                        aboutToExplode(gameTime);
                        break;
                    }
                case 21:
                    {
                        exploding(gameTime);
                        break;
                    }
            }

            updateInvulnerability(gameTime);
        }
        #endregion
    }
}
