/*
 * Spawns and runs the small and large spear skeletons and the small axe ogre, as part of the
 * Enemies class. Each reallocate method centres the sprite on a spawn point and derives the
 * bounding and collision rectangles. Only after that does it call the attack-parameter method,
 * because that method sizes the attack box and range from those rectangles. Each frame a
 * dispatcher picks a behaviour method by behaviourState, which runs a state machine keyed on
 * state. The shared fields state, timer, timer2, timer3, pos2 (walk direction), distance and
 * playerIndex carry data from frame to frame. drawSpearSkeleton maps the same state numbers to
 * animations.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ascension
{
    public partial class Enemies
    {
        #region Skeletons
        // 
        // SPEAR SKELETON (SMALL)
        // 

        private void reallocateSpearSkeletonSmall(Vector2 Position)
        {
            // Half scale makes every rectangle below half the frame size; the large variant uses a
            // scale of 1 with the same code.
            active = true;
            isTarget = true;
            setColor(0);
            scale = 0.5f;
            


            // Find edges of bounding rectangle.
            pos1.X = Position.X - spearSkelWalk.frameWidth * 0.5f * scale;
            // pos1 is the top-left corner that puts the scaled frame centred on Position. For
            // example, a 200-pixel-wide frame at scale 0.5 covers 100 pixels, so pos1.X is
            // Position.X minus 50.
            pos1.Y = Position.Y - spearSkelWalk.frameHeight * 0.5f * scale;
            // Each edge and size is truncated to int, so the rectangle can sit up to a pixel left
            // of or above the float pos1.
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(spearSkelWalk.frameWidth * scale), (int)(spearSkelWalk.frameHeight * scale));


            // Set dimensions of collision box and calculate blocks for collision detection.
            collisionScaleX = 0.25f;
            collisionScaleY = 0.66f;
            // The collision box is centred inside boundingRect, with (1 − scale)/2 of the size
            // left as a margin on each side. For example, a 100-wide bounding box with
            // collisionScaleX 0.25 gives a 25-wide box whose X is (int)(pos1.X + 37.5).
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2)), (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2)), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            // Integer division rounds down before 2 is added. A 25-pixel box with blocks 32 wide,
            // for instance, gives 0 + 2 = 2 block columns to test.
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 2;
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 2;

            // State 0 is the fade-in in every update method here, so a freshly placed enemy always
            // starts by fading in. The 0 written to behaviourState is replaced at once by the
            // random pick in setSpearSkeletonSmallAttackParameters.
            state = 0;
            behaviourState = 0;


            // pos2 serves as the walk direction passed to updateWalkerMovement. It stays zero
            // until the fade-in picks a direction.
            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 10;
            movementMax.Y = 0;
            velocity = Vector2.Zero;
            // The attack parameters must be set after this point, because they read collisionRect
            // and boundingRect computed above.
            pos2 = Vector2.Zero;


            // set attack parameters
            setSpearSkeletonSmallAttackParameters();
        }

        /// <summary>
        /// Picks the behaviour pattern and sets the lunge speed, the sight range and the spear hit
        /// box placed in front of the collision box.
        /// </summary>
        private void setSpearSkeletonSmallAttackParameters()
        {
            // random.Next(0, 3) returns 0, 1 or 2, exactly the three cases updateSpearSkeletonMain
            // handles.
            behaviourState = random.Next(0, 3);
            

            attackMax.X = 15;
            attackMax.Y = 0;
            // The sight check in behaviour 2 needs the player's centre within 300 pixels
            // horizontally and within half the collision height vertically. With a 132-pixel-tall
            // box that is 66 pixels above or below.
            attackRange.X = 300f;
            attackRange.Y = collisionRect.Height * 0.5f;
            // The spear box is 30% of the bounding width wide and half the collision height tall.
            attackRect = new Rectangle(collisionRect.X, collisionRect.Y, (int)((float)boundingRect.Width * 0.3f),
                                  collisionRect.Height / 2);
            // The box sits flush against the front edge: at the right side when unflipped, and
            // ending at the left side when flipped. For example, with a collision X of 100, width
            // 25 and an attack width of 30, X is 125 unflipped and 70 flipped.
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            // Centre it vertically.
            attackRect.Y = collisionRect.Center.Y - attackRect.Height / 2;

            // Only the damage and health values differ from the large variant, which uses 5 and
            // 10.
            baseDamage = 1;
            meleeDamage = 2;
            health = 3;
        }

        // Updates the attack rect following the skeleton.
        private void updateSpearSkeletonAttackRect()
        {
            // Repeats the placement from setup, so the spear box keeps up with the moving body and
            // its facing. The attack states call it after updateWalkerMovement and before
            // checkForPlayerCollisionsWhileAttacking.
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y - attackRect.Height / 2;
        }


        // Determines the behaviour pattern the skeleton will take.
        private void updateSpearSkeletonMain(GameTime gameTime)
        {
            // Values outside 0 to 2, such as the 3 the large variant stores, match no case, and
            // this method then does nothing.
            switch (behaviourState)
            {
                case 0:
                    updateSpearSkeleton1(gameTime);
                    break;
                case 1:
                    updateSpearSkeleton2(gameTime);
                    break;
                case 2:
                    updateSpearSkeleton3(gameTime);
                    break;
            }
        }

        // Small one idles and occassionally turns around.
        private void updateSpearSkeleton1(GameTime gameTime)
        {
            // Behaviour 0 has no attack state: it only walks, turns at walls, stands, and reacts
            // to deflection, hits and death.
            switch (state)
            {
                case 0: // Fading in: Becomes invulnerable, no control over AI.
                    // The walk animation and bone noise run during the fade, while movement gets a
                    // zero direction so the skeleton only settles in place.
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();

                    // The state changes only once fadeIn(5) reports the fade complete; until then
                    // the AI steps above repeat every frame.
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();

                        getRandomDirection();
                        // Normalises the direction to ±1. Any non-positive X, including zero,
                        // becomes −1, so the skeleton always has a direction to walk in.
                        pos2.X = (pos2.X > 0) ? 1 : -1;
                        orientateToTarget();
                      
                        // Goes straight to walking with timer cleared, rather than through the
                        // standing state.
                        state = 3;
                        timer = 0;

                    }
                    break;

                // A spawn rush fades in like state 0 but ends standing with timer 0. It skips
                // setIntialInvulnerabilty and the random direction.
                case 1: // SpawnRush
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }

                    break;
                // Stationary
                case 2:
                    // Standing ends only when updateTimer reports true while isOnFloor holds, so a
                    // falling skeleton keeps standing until it lands.
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        state = 3;
                    }
                    break;

                case 3: // Walking
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    // A nonzero horizontal collision correction means the walker ran into
                    // something. It reverses pos2 and turns to face the new way.
                    if (actualCollisionDistance.X!=0)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // Stepping off a ledge drops it into the standing state, which resumes walking
                    // only once it is back on the floor.
                    if (!isOnFloor)
                    {
                        state = 2;
                    }
                    break;
                

                // Plays the parried animation once and stands still. Once updateTimer reports true
                // it goes back to standing with timer set to 1000.
                case 18: // Deflected
                    checkForPlayerCollisions();
                    spearSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 1000;
                    }
                    break;

                // Nothing here advances an animation; the state just waits for invulnerable to
                // clear. In this behaviour it then returns to standing with no counterattack.
                case 19: // Hit
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (!invulnerable)
                    {
                        state = 2;
                    }

                    break;

                // After the dying animation, fadeOut(5) reporting true clears active.
                case 20: // Dead: Fade Out, no control over AI.
                    spearSkelDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();

                    if (fadeOut(5))
                    {
                        active = false;
                    }

                    break;
            }

            // Runs after the switch on every frame, whatever the state. This includes the hit
            // state, which waits on invulnerable.
            updateInvulnerability(gameTime);
        }

        // Normal
        private void updateSpearSkeleton2(GameTime gameTime)
        {
            // Behaviour 1 walks like behaviour 0 but never attacks on sight. Its only way into the
            // attack state is the counter-lunge after a hit.
            switch (state)
            {
                case 0: // Fading in: Becomes invulnerable, no control over AI.
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();

                    if (fadeIn(5))
                    {

                        setIntialInvulnerabilty();

                        getRandomDirection();
                        pos2.X = (pos2.X > 0) ? 1 : -1;
                        orientateToTarget();

                        state = 3;
                        timer = 0;

                    }
                    break;

                case 1: // SpawnRush
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }

                    break;
                // Stationary
                case 2:
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        state = 3;
                    }
                    break;

                case 3: // Walking
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    if (actualCollisionDistance.X != 0)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!isOnFloor)
                    {
                        state = 2;
                    }
                    break;

                // The input direction is zero, so the lunge comes from the velocity.X of
                // ±attackMax.X set on entry. The spear box is moved, then tested against players,
                // each frame.
                case 4: // Attack
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    updateSpearSkeletonAttackRect();
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    spearSkelAttack.updateOnce(gameTime);
                    // Entry sets timer to 1000. When updateTimer reports true the skeleton stands
                    // with timer 500, a shorter pause than after a deflection.
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 500;
                    }
                    break;

                case 18: // Deflected
                    checkForPlayerCollisions();
                    spearSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 1000;
                    }
                    break;

                case 19: // Hit
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    // The counter-lunge starts when invulnerability ends. The distance is measured
                    // from the collision-box centre to the player chosen by getClosestPlayer
                    // through playerIndex.
                    if (!invulnerable)
                    {
                        swishNoise();
                        spearSkelAttack.reset();
                        getClosestPlayer();
                        // pos2 is normalised here so walking resumes at ±1 after the attack.
                        pos2.X = (pos2.X > 0) ? 1 : -1;

                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                        

                        timer = 1000;
                        state = 4;
                        // The sign of distance.X picks the lunge side. For a player centred at X
                        // 500 and a box centre at 300, distance.X is 200 and velocity.X becomes
                        // +15; a distance of exactly 0 lunges left.
                        velocity.X = (distance.X > 0) ? attackMax.X : -attackMax.X;
                        // orientate is called after velocity is set, so the sprite and the spear
                        // box face the lunge.
                        orientate();
                        
                    }

                    break;

                case 20: // Dead: Fade Out, no control over AI.
                    spearSkelDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();

                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
            }

            updateInvulnerability(gameTime);
        }

        // More stealthy
        private void updateSpearSkeleton3(GameTime gameTime)
        {
            // Behaviour 2 adds an attack on sight to behaviour 1: while walking on the floor it
            // lunges at a player who is in front of it and within attackRange.
            switch (state)
            {
                case 0: // Fading in: Becomes invulnerable, no control over AI.
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();

                    if (fadeIn(5))
                    {

                        setIntialInvulnerabilty();

                        getRandomDirection();
                        pos2.X = (pos2.X > 0) ? 1 : -1;
                        orientateToTarget();

                        state = 3;
                        timer = 0;
                    }
                    break;

                case 1: // SpawnRush
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }

                    break;
                // Stationary
                case 2:
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        state = 3;
                    }
                    break;

                case 3: // Walking
                    boneNoiseSmall(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    if (actualCollisionDistance.X != 0)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    
                    // Attack if player is in front within a certain range when it is on the floor
                    if (!isOnFloor)
                    {
                        state = 2;
                    }
                    else
                    {
                        // This branch does not look up a new player. It measures to whichever
                        // player playerIndex currently holds.
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        // The player must be on the side the sprite faces. For example, facing
                        // right with the player 200 pixels right and 40 pixels up, a 132-tall box
                        // passes (200 < 300 and 40 < 66). The same player behind it never
                        // triggers.
                        if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X
                            && Math.Abs(distance.Y) < attackRange.Y)
                        {

                            swishNoise();
                            spearSkelAttack.reset();

                            timer = 1000;
                            state = 4;
                            // No orientate call is needed, because the facing test above already
                            // ensures the skeleton faces the direction of the lunge.
                            velocity.X = (distance.X > 0) ? attackMax.X : -attackMax.X;
                        }
                    }
                    break;

                case 4: // Attack
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    updateSpearSkeletonAttackRect();
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    spearSkelAttack.updateOnce(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 500;
                    }
                    break;

                case 18: // Deflected
                    checkForPlayerCollisions();
                    spearSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 1000;
                    }
                    break;

                case 19: // Hit
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (!invulnerable)
                    {
                        swishNoise();
                        spearSkelAttack.reset();
                        getClosestPlayer();
                        pos2.X = (pos2.X > 0) ? 1 : -1;

                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                        timer = 1000;
                        state = 4;
                        velocity.X = (distance.X > 0) ? attackMax.X : -attackMax.X;
                        orientate();
                    }

                    break;

                case 20: // Dead: Fade Out, no control over AI.
                    spearSkelDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();

                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
            }

            updateInvulnerability(gameTime);

        }
        
        // Used to draw its animations.
        private void drawSpearSkeleton(SpriteBatch sb)
        {
            // Picks the animation from the same state numbers the update methods use. States 0, 1
            // and 3 walk, 2 stands, 4 and 6 use the attack frames, and any state not listed draws
            // nothing. Every animation is drawn at pos1 with the current flip, colour and scale.
            switch (state)
            {
                case 0: // Walking
                    spearSkelWalk.draw(sb, pos1, flip, color, scale);
                    break;

                case 1: // Walking
                    spearSkelWalk.draw(sb, pos1, flip, color, scale);
                    break;  

                case 2: // Standing
                    spearSkelStand.draw(sb, pos1, flip, color, scale);
                    break;

                case 3: // Walking
                    spearSkelWalk.draw(sb, pos1, flip, color, scale);
                    break;

                case 4: // Attack
                    spearSkelAttack.draw(sb, pos1, flip, color, scale);
                    break;


                case 6: // Idle
                    spearSkelAttack.draw(sb, pos1, flip, color, scale);
                    break;

                case 18: // Parried
                    spearSkelParried.draw(sb, pos1, flip, color, scale);
                    break;

                case 19: // Take damage
                    spearSkelHit.draw(sb, pos1, flip, color, scale);
                    break;

                case 20: // Dying
                    spearSkelDead.draw(sb, pos1, flip, color, scale);
                    break;
            }
        }

        // Get the next noise the skeleton will make.
        private void boneNoiseSmall(GameTime gameTime)
        {
            // timer2 counts down by the frame's elapsed milliseconds. A sound is attempted only
            // when it reaches zero or below.
            timer2 -= gameTime.ElapsedGameTime.Milliseconds;
            if (timer2 <= 0)
            {
                // The 256-millisecond wait restarts even when every sound instance is busy and
                // nothing plays.
                timer2 = 256; // Can repeat every quarter of a second.
                // The four instances are static fields on GameSoundEffects, so all skeletons share
                // them. The first stopped one, tried in order 1 to 4, plays.
                if (GameSoundEffects.skeleton1.State == SoundState.Stopped)
                {
                    // Next(-2, 3) returns −2 to 2, giving a pitch of −0.2, −0.1, 0, 0.1 or 0.2 for
                    // slight variety.
                    GameSoundEffects.skeleton1.Pitch = random.Next(-2, 3) / 10f;
                    GameSoundEffects.skeleton1.Play();
                }
                else if (GameSoundEffects.skeleton2.State == SoundState.Stopped)
                {
                    GameSoundEffects.skeleton2.Pitch = random.Next(-2, 3) / 10f;
                    GameSoundEffects.skeleton2.Play();
                }
                else if (GameSoundEffects.skeleton3.State == SoundState.Stopped)
                {
                    GameSoundEffects.skeleton3.Pitch = random.Next(-2, 3) / 10f;
                    GameSoundEffects.skeleton3.Play();
                }
                else if (GameSoundEffects.skeleton4.State == SoundState.Stopped)
                {
                    GameSoundEffects.skeleton4.Pitch = random.Next(-2, 3) / 10f;
                    GameSoundEffects.skeleton4.Play();
                }


            }
        }

        // 
        // SPEAR SKELETON (LARGE)
        // 

        private void reallocateSpearSkeletonLarge(Vector2 Position)
        {
            // boss is set only for the large variant. Scale 1 doubles every rectangle compared
            // with the small skeleton, and movementMax.X is halved to 5.
            boss = true;
            active = true;
            isTarget = true;
            setColor(0);
            scale = 1f;

            // Find edges of bounding rectangle.
            pos1.X = Position.X - spearSkelWalk.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - spearSkelWalk.frameHeight * 0.5f * scale;
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(spearSkelWalk.frameWidth * scale), (int)(spearSkelWalk.frameHeight * scale));


            // Set dimensions of collision box and calculate blocks for collision detection.
            collisionScaleX = 0.25f;
            collisionScaleY = 0.66f;
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2)), (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2)), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 2;
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 2;

            state = 0;
            behaviourState = 0;


            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 5;
            movementMax.Y = 0;
            
            // Called after the collision box exists, since the attack box and range read it. The
            // behaviourState of 0 set above is overwritten with 3 at the end of this method.
            setSpearSkeletonLargeAttackParameters();
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;


            // Always set to 3 because boss.
            behaviourState = 3;
        }

        /// <summary>
        /// Uses the same geometry as the small variant, with a 450-pixel sight range, melee damage
        /// 5 and health 10. Unlike the small version it leaves behaviourState alone.
        /// </summary>
        private void setSpearSkeletonLargeAttackParameters()
        {
            

            attackMax.X = 15;
            attackMax.Y = 0;
            attackRange.X = 450f;
            attackRange.Y = collisionRect.Height * 0.5f;
            attackRect = new Rectangle(collisionRect.X, collisionRect.Y, (int)((float)boundingRect.Width * 0.3f),
                                  collisionRect.Height / 2);
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            // Centre it vertically.
            attackRect.Y = collisionRect.Center.Y - attackRect.Height / 2;

            baseDamage = 1;
            meleeDamage = 5;
            health = 10;
        }

        
        // Large one exclusively uses behaviour 3. Stealth only.
        private void updateSpearSkeletonBoss(GameTime gameTime)
        {
            // Matches behaviour 2 state for state: walk, lunge on sight, counter-lunge after a
            // hit. It differs only in using boneNoiseLarge.
            switch (state)
            {
                case 0: // Fading in: Becomes invulnerable, no control over AI.
                    boneNoiseLarge(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();

                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();

                        getRandomDirection();
                        pos2.X = (pos2.X > 0) ? 1 : -1;
                        orientateToTarget();

                        state = 3;
                        timer = 0;

                    }
                    break;

                case 1: // SpawnRush
                    boneNoiseLarge(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();

                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }

                    break;

                // Stationary
                case 2:
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        state = 3;
                    }
                    break;

                case 3: // Walking
                    boneNoiseLarge(gameTime);
                    spearSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    if (actualCollisionDistance.X != 0)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    
                    // Attack if player is in front within a certain range when it is on the floor
                    if (!isOnFloor)
                    {
                        state = 2;
                    }
                    else
                    {
                        // As in behaviour 2, this uses the current playerIndex without calling
                        // getClosestPlayer first.
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        // The sight test uses this variant's wider 450-pixel horizontal range, and
                        // the same half-collision-height vertical range.
                        if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X
                            && Math.Abs(distance.Y) < attackRange.Y)
                        {
                            swishNoise();
                            spearSkelAttack.reset();

                            timer = 1000;
                            state = 4;
                            velocity.X = (distance.X > 0) ? attackMax.X : -attackMax.X;
                        }
                    }
                    break;

                case 4: // Attack
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    updateSpearSkeletonAttackRect();
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    spearSkelAttack.updateOnce(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 500;
                    }
                    break;

                case 18: // Deflected
                    checkForPlayerCollisions();
                    spearSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 1000;
                    }
                    break;

                case 19: // Hit
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    // When invulnerability ends the boss always counter-lunges at the closest
                    // player rather than standing.
                    if (!invulnerable)
                    {
                        swishNoise();
                        spearSkelAttack.reset();
                        getClosestPlayer();
                        pos2.X = (pos2.X > 0) ? 1 : -1;

                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                        timer = 1000;
                        state = 4;
                        velocity.X = (distance.X > 0) ? attackMax.X : -attackMax.X;
                        orientate();
                    }

                    break;

                case 20: // Dead: Fade Out, no control over AI.
                    spearSkelDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();

                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
            }

            updateInvulnerability(gameTime);
        }

        private void boneNoiseLarge(GameTime gameTime)
        {
            // Uses the same shared four-instance rotation and 256-millisecond spacing as
            // boneNoiseSmall, differing only in pitch.
            timer2 -= gameTime.ElapsedGameTime.Milliseconds;
            if (timer2 <= 0)
            {
                timer2 = 256; // Can repeat every quarter of a second.
                if (GameSoundEffects.skeleton1.State == SoundState.Stopped)
                {
                    // Next(-10, -4) returns −10 to −5, so the pitch is between −1.0 and −0.5 in
                    // steps of 0.1, always lower than the small skeleton's.
                    GameSoundEffects.skeleton1.Pitch = random.Next(-10, -4) / 10f; // Low pitch
                    GameSoundEffects.skeleton1.Play();
                }
                else if (GameSoundEffects.skeleton2.State == SoundState.Stopped)
                {
                    GameSoundEffects.skeleton2.Pitch = random.Next(-10, -4) / 10f;
                    GameSoundEffects.skeleton2.Play();
                }
                else if (GameSoundEffects.skeleton3.State == SoundState.Stopped)
                {
                    GameSoundEffects.skeleton3.Pitch = random.Next(-10, -4) / 10f;
                    GameSoundEffects.skeleton3.Play();
                }
                else if (GameSoundEffects.skeleton4.State == SoundState.Stopped)
                {
                    GameSoundEffects.skeleton4.Pitch = random.Next(-10, -4) / 10f;
                    GameSoundEffects.skeleton4.Play();
                }


            }
        }
        #endregion

        // 
        // AXE OGRE (SMALL) =========
        // 
        #region Ogres
        private void reallocateAxeOgreSmall(Vector2 Position)
        {
            // The ogre uses the same centring and collision-box steps as the skeletons, with its
            // own animation frame size.
            active = true;
            isTarget = true;
            setColor(0);
            scale = 0.5f;

            // Find edges of bounding rectangle.
            pos1.X = Position.X - axeOgreWalk.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - axeOgreWalk.frameHeight * 0.5f * scale;
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(axeOgreWalk.frameWidth * scale), (int)(axeOgreWalk.frameHeight * scale));

            // Set dimensions of collision box and calculate blocks for collision detection.
            collisionScaleX = 0.4f;
            collisionScaleY = 0.66f;
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2)), (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2)), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 2;
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 2;

            // behaviourState is chosen inside setAxeOgreSmallAttackParameters, which must run
            // after the rectangles are built.
            state = 0;


            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 8;
            movementMax.Y = 0;

            setAxeOgreSmallAttackParameters();
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;
        }

        private void setAxeOgreSmallAttackParameters()
        {
            // random.Next(0, 3) returns 0, 1 or 2 for the three cases in updateAxeOgreMain.
            behaviourState = random.Next(0, 3);

            attackMax.X = 15;
            attackMax.Y = 0;
            attackRange.X = 300f;
            // The vertical range is the whole bounding height, wider than the skeletons' half
            // collision height.
            attackRange.Y = boundingRect.Height;
            attackRect = new Rectangle(collisionRect.X, collisionRect.Y, (int)((float)boundingRect.Width * 0.2f),
                                  collisionRect.Height / 2);
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            // The attack box starts at the body's vertical centre and is half its height, so it
            // covers the lower half. For a box at Y 100 and 132 tall, it runs from 166 to 232.
            attackRect.Y = collisionRect.Center.Y;

            baseDamage = 1;
            meleeDamage = 2;
            health = 4;
        }

        // Updates the attack rect following the ogre.
        private void updateAxeOgreAttackRect()
        {
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y;
        }


        // Determines the behaviour pattern the ogre will take.
        private void updateAxeOgreMain(GameTime gameTime)
        {
            // The ogre's attack box is refreshed every frame before the behaviour runs, whatever
            // the state. The spear skeleton moves its box only while attacking.
            updateAxeOgreAttackRect();
            switch (behaviourState)
            {
                case 0:
                    updateAxeOgre1(gameTime);
                    break;
                case 1:
                    updateAxeOgre2(gameTime);
                    break;
                case 2:
                    updateAxeOgre3(gameTime);
                    break;
            }
        }


        /// <summary>
        /// Walks, stands, then faces the closest player. Whenever updateTimer3 reports true at that
        /// point, it throws two axes in opposite directions instead of walking on.
        /// </summary>
        private void updateAxeOgre1(GameTime gameTime)
        {
            switch (state)
            {
                case 0: // Fading in: Becomes invulnerable, no control over AI.
                    ogreWalk(gameTime);
                    axeOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();

                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();

                        getRandomDirection();
                        pos2.X = (pos2.X > 0) ? 1 : -1;
                        orientateToTarget();

                        state = 3;
                        timer = 0;

                    }
                    break;

                case 1: // SpawnRush
                    ogreWalk(gameTime);
                    axeOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }

                    break;
                // Stationary
                case 2:
                    // Only the standing state plays the idle animation. Once updateTimer reports
                    // true on the floor, the ogre turns toward the closest player before deciding.
                    axeOgreIdle.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        getClosestPlayer();
                        
                        // pos2 is forced to (±1, 0), which later becomes the direction of both
                        // thrown axes.
                        pos2.X = (pos2.X > 0) ? 1 : -1;
                        pos2.Y = 0;
                        orientateToTarget();
                        
                        // When updateTimer3 reports true, the next gap is set to a random value
                        // from 4000 to 7999. The attack animation is restarted so its single play
                        // can signal the release.
                        if (updateTimer3(gameTime))
                        {
                            swishNoise();
                            timer3 = random.Next(4000, 8000);
                            axeOgreAttack.reset();
                            state = 6;
                        }
                        else
                        {
                            // Otherwise it walks on toward the player it now faces.
                            state = 3;
                        }
                    }
                    break;

                case 3: // Walking
                    ogreWalk(gameTime);
                    axeOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    if (actualCollisionDistance.X != 0)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // When updateTimer3 reports true while walking, the ogre stops and stands with
                    // timer 1000. The standing state then checks updateTimer3 again when deciding
                    // whether to throw.
                    if (!isOnFloor) // catches the axe ogre from falling through the floor
                    {
                        state = 2;
                    }
                    else if (updateTimer3(gameTime)) 
                    {
                        state = 2;
                        timer = 1000;
                    }
                    break;


                // Throwing: the ogre stands still and is checked for player contact with
                // checkForPlayerCollisionsWhileAttacking while the attack animation plays once.
                case 6:

                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    // The release happens on the frame updateOnce returns true. Two axes spawn at
                    // the collision-box centre, one along pos2 and one along −pos2, for example
                    // (1, 0) and (−1, 0), each tagged with this enemy's index.
                    if (axeOgreAttack.updateOnce(gameTime))
                    {
                        // shoot projectiles in two directions
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), pos2 );
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), -pos2 );

                        timer = 1000;
                        // A 1000 timer sets the recovery pause in state 7 before walking resumes.
                        state = 7;
                    }
                    break;

                // The recovery state goes straight back to walking, not through standing, once
                // updateTimer reports true.
                case 7:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 3;
                    }
                    break;




                // Unlike the skeletons, the ogre returns to standing without resetting timer, so
                // the wait continues from whatever the deflection left.
                case 18: // Deflected
                    checkForPlayerCollisions();
                    axeOgreParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (updateTimer(gameTime))
                    {
                        state = 2;
                    }
                    break;

                // The ogre plays a hit animation once. When invulnerability ends it clears timer3
                // and stands, so timer3 starts from zero at the standing state's next throw check.
                case 19: // Hit
                    axeOgreHit.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (!invulnerable)
                    {
                        state = 2;
                        timer3 = 0;
                    }

                    break;

                // After the dying animation, fadeOut(5) reporting true clears active, the same as
                // for the skeletons.
                case 20: // Dead: Fade Out, no control over AI.
                    axeOgreDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();

                    if (fadeOut(5))
                    {
                        active = false;
                    }

                    break;
            }

            // Runs after every state, as in the skeleton behaviours, so the hit state can see
            // invulnerable clear.
            updateInvulnerability(gameTime);
        }
        #endregion
    }
}
