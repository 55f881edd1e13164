/*
 * Drives ogre enemies frame by frame: two small axe-throwing ogre variants, a large axe ogre set
 * up as a boss, and a club ogre that blocks. Each update method switches on the shared integer
 * `state`, and all of them use the same numbering: 0 and 1 fade in, 2 stands, 3 walks, 4 and 6
 * attack, 5 defends, 7 cools down, 18 is parried, 19 is hit and 20 is dead. Fields such as
 * `timer`, `timer2`, `timer3`, `pos2`, `flip` and `playerIndex` keep their values from frame to
 * frame and link the states. drawAxeOgre picks an animation from the same `state` value. The
 * reallocate methods place the ogre and build its rectangles before calling the matching
 * attack-parameter setter, and that setter reads those rectangles, so the call order matters.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ascension
{
    public partial class Enemies
    {
        /// <summary>
        /// Update for the small axe ogre. It walks, stops, re-aims, then throws two small axes in
        /// opposite horizontal directions; the next throw is scheduled a random 4000 to 7999 units
        /// later through `timer3`. invulnerability is updated after the switch, whatever the state.
        /// </summary>
        void updateAxeOgre2(GameTime gameTime)
        {
            switch (state)
            {
                // Spawn fade for ogres that should start walking. The walk animation and the grunt
                // sound play while the ogre fades in, and movement runs with zero input so gravity
                // and collision still apply.
                case 0: //fading in 
                    ogreWalk(gameTime);
                    axeOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        // Reduces the direction to a unit horizontal step. For example, 0.3
                        // becomes 1 and -0.7 becomes -1. A value of exactly 0 becomes -1, so the
                        // ogre always has a heading when it reaches the walking state.
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                // Second spawn path. Unlike state 0 it does not grant initial invulnerability or
                // pick a direction, and it goes straight to standing.
                case 1: //walker fading in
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
                case 2: //standing
                    axeOgreIdle.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // The ogre re-aims only when the standing timer has run out and it is on the
                    // floor; the timer is checked first, so it keeps counting while the ogre is
                    // airborne.
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        getClosestPlayer();
                        // After getClosestPlayer, `pos2` is flattened to (±1, 0), so both the walk
                        // and the two thrown axes move horizontally.
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        pos2.Y = 0;
                        orientateToTarget();
                        if (updateTimer3(gameTime))//updates the random timer for attacking and returns true if the attack anim should happen
                        {
                            swishNoise();
                            // Schedules the next throw for a random 4000 to 7999; Random.Next
                            // excludes its upper bound.
                            timer3 = random.Next(4000, 8000);
                            // Rewinds the attack animation so that updateOnce in state 6 plays it
                            // from the first frame.
                            axeOgreAttack.reset();
                            state = 6;
                        }
                        else
                        state = 3;
                    }
                    break;
                // Walking uses `pos2` as the movement input. The collision checks have to come
                // after the movement update so that they see this frame's position.
                case 3://walking
                    ogreWalk(gameTime);
                    axeOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    // A nonzero horizontal collision distance from collisionDetectionWalker turns
                    // the ogre around and flips its sprite to match; for example, a heading of (1,
                    // 0) becomes (-1, 0).
                    if (actualCollisionDistance.X != 0)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // Leaving the floor stops the walk at once. The standing state will not re-aim
                    // until `isOnFloor` is true again.
                    if (!isOnFloor)
                    {
                        state = 2;
                    }
                    else if (updateTimer3(gameTime))//updates the random timer for attacking and returns true if the attack anim should happen
                    {
                        // When the attack timer fires, the ogre switches to standing rather than
                        // attacking directly, because the throw is started only from the standing
                        // branch after re-aiming. Setting `timer` to 1000 makes it stand for that
                        // long first.
                        state = 2;
                        timer = 1000;
                    }
                    break;
                // The throw waits for the attack animation to finish.
                // checkForPlayerCollisionsWhileAttacking is used in place of the normal contact
                // check for this state.
                case 6: //attacking attacking
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (axeOgreAttack.updateOnce(gameTime))
                    {
                        // Both axes start at the centre of the collision box, one along `pos2` and
                        // one along `-pos2`. With `pos2` = (1, 0) they fly right and left.
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), pos2);
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), -pos2);
                        // Going to state 7 with `timer` at 1000 keeps the ogre still before it
                        // walks again.
                        timer = 1000;
                        state = 7;
                    }
                    break;
                // In cooldown the attack animation is not updated, so it stays on whatever frame
                // updateOnce left it on.
                case 7://attacking cooldown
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
                // The parried animation plays once, and the ogre returns to standing when `timer`
                // expires.
                case 18://parried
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
                case 19://hit
                    axeOgreHit.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // The hit state lasts as long as the invulnerability window. Clearing `timer3`
                    // lets updateTimer3 start its attack countdown again once the ogre recovers.
                    if (!invulnerable)
                    {
                        state = 2;
                        timer3 = 0;
                    }
                    break;
                case 20://dead 
                    axeOgreDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    // The dying ogre stays under gravity and collision but skips the out-of-bounds
                    // check. It is deactivated only after fadeOut reports that the fade has
                    // finished.
                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
                // Nothing in this method moves the ogre into state 4 or 5. An ogre in either state
                // does nothing here apart from the invulnerability update below.
                case 4:
                    break;
                case 5:
                    break;
            }
            // Runs on every frame whatever the state, including dead, so the invulnerability that
            // ends state 19 keeps counting down.
            updateInvulnerability(gameTime);
        }
        /// <summary>
        /// Same as updateAxeOgre2 except in two places. The throw cooldown in `timer3` is a fixed
        /// 1000 instead of a random value, and while walking the ogre stops to throw only if a
        /// player is also in front of it and within vertical range.
        /// </summary>
        void updateAxeOgre3(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //fading in 
                    ogreWalk(gameTime);
                    axeOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 1: //walker fading in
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
                case 2: //standing
                    axeOgreIdle.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        getClosestPlayer();
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        pos2.Y = 0;
                        orientateToTarget();
                        if (updateTimer3(gameTime))//updates the random timer for attacking and returns true if the attack anim should happen
                        {
                            swishNoise();
                            // A fixed reload, unlike the random 4000 to 7999 in the other
                            // variants.
                            timer3 = 1000;
                            axeOgreAttack.reset();
                            state = 6;
                        }
                        else
                        state = 3;
                    }
                    break;
                case 3://walking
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
                    if (!isOnFloor)
                    {
                        state = 2;
                    }
                    else if (updateTimer3(gameTime))//updates the random timer for attacking and returns true if the attack anim should happen
                    {
                        // Offset from the ogre's collision centre to the tracked player's centre;
                        // a positive X means the player is to the right.
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        // "In front" means facing right (no flip) with the player to the right, or
                        // flipped with the player to the left. Only the vertical range is tested
                        // here, not `attackRange.X`. If the check fails, the ogre keeps walking
                        // while `timer3` keeps its state.
                        if ((distance.X > 0 && flip == SpriteEffects.None ||
                            distance.X < 0 && flip == SpriteEffects.FlipHorizontally)
                            && Math.Abs(distance.Y) < attackRange.Y)
                        {
                            state = 2;
                            timer = 1000;
                        }
                    }
                    break;
                case 6: //attacking attacking
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (axeOgreAttack.updateOnce(gameTime))
                    {
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), pos2);
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), -pos2);
                        timer = 1000;
                        state = 7;
                    }
                    break;
                case 7://attacking cooldown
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
                case 18://parried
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
                case 19://hit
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
                case 20://dead 
                    axeOgreDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            updateInvulnerability(gameTime);
        }
        /// <summary>
        /// Picks the animation for the current state and draws it at `pos1` with the shared flip,
        /// color and scale. States 4, 6 and 7 share the attack animation, and any state without a
        /// case draws nothing.
        /// </summary>
        void drawAxeOgre(SpriteBatch sb)
        {
            switch (state)
            {
                case 0:
                    axeOgreWalk.draw(sb, pos1, flip, color, scale);
                    break;
                case 1:
                    axeOgreWalk.draw(sb, pos1, flip, color, scale);
                    break;
                case 2:
                    axeOgreIdle.draw(sb, pos1, flip, color, scale);
                    break;
                case 3:
                    axeOgreWalk.draw(sb, pos1, flip, color, scale);
                    break;
                case 4:
                    axeOgreAttack.draw(sb, pos1, flip, color, scale);
                    break;
                case 6:
                    axeOgreAttack.draw(sb, pos1, flip, color, scale);
                    break;
                case 7:
                    axeOgreAttack.draw(sb, pos1, flip, color, scale);
                    break;
                case 18:
                    axeOgreParried.draw(sb, pos1, flip, color, scale);
                    break;
                case 19:
                    axeOgreHit.draw(sb, pos1, flip, color, scale);
                    break;
                case 20:
                    axeOgreDead.draw(sb, pos1, flip, color, scale);
                    break;
                // State 5 has no axe-ogre animation, so the ogre is invisible for any frame spent
                // in it.
                case 5:
                    break;
            }
        }
        /// <summary>
        /// Plays an ogre grunt about every 576 ms while walking. It uses the first of four sound
        /// instances that has stopped; if all four are still playing, that beat is silent and the
        /// timer resets anyway.
        /// </summary>
        private void ogreWalk(GameTime gameTime)
        {
            // TimeSpan.Milliseconds is the whole-millisecond part of the frame time, so a 16.67 ms
            // frame takes off 16.
            timer2 -= gameTime.ElapsedGameTime.Milliseconds;
            if(timer2 <= 0)
            {
                // Resets to 576; a frame that overshoots zero does not carry the remainder into
                // the next beat.
                timer2 = 0.576f * 1000;
                //ogreUrgh
                if (GameSoundEffects.ogre1.State == Microsoft.Xna.Framework.Audio.SoundState.Stopped)
                {
                    // Random.Next(-2, 3) gives -2 to 2, so the pitch is one of -0.2, -0.1, 0, 0.1
                    // or 0.2. This varies repeated grunts slightly around the normal pitch.
                    GameSoundEffects.ogre1.Pitch = (float)random.Next(-2, 3) / 10;
                    GameSoundEffects.ogre1.Play();
                }
                else if (GameSoundEffects.ogre2.State == Microsoft.Xna.Framework.Audio.SoundState.Stopped)
                {
                    GameSoundEffects.ogre2.Pitch = (float)random.Next(-2, 3) / 10;
                    GameSoundEffects.ogre2.Play();
                }
                else if (GameSoundEffects.ogre3.State == Microsoft.Xna.Framework.Audio.SoundState.Stopped)
                {
                    GameSoundEffects.ogre3.Pitch = (float)random.Next(-2, 3) / 10;
                    GameSoundEffects.ogre3.Play();
                }
                else if (GameSoundEffects.ogre4.State == Microsoft.Xna.Framework.Audio.SoundState.Stopped)
                {
                    GameSoundEffects.ogre4.Pitch = (float)random.Next(-2, 3) / 10;
                    GameSoundEffects.ogre4.Play();
                }
            }
        }
        /// <summary>
        /// Sets up a pooled enemy slot as the large axe ogre boss, centred on `Position`. The
        /// attack parameters are applied last because they read the rectangles built here.
        /// </summary>
        void reallocateAxeOgreLarge(Vector2 Position)
        {
            boss = true;
            active = true;
            isTarget = true;
            setColor(0);
            scale = 1.0f;
            // `Position` is the centre: the top-left corner is moved back by half the scaled frame
            // size. For example, a 200-wide frame at scale 1 puts `pos1.X` at `Position.X` - 100.
            pos1.X = Position.X - axeOgreWalk.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - axeOgreWalk.frameHeight * 0.5f * scale;
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(axeOgreWalk.frameWidth * scale), (int)(axeOgreWalk.frameHeight * scale));
            collisionScaleX = 0.4f;
            collisionScaleY = 0.66f;
            // The collision box is the middle 40% of the bounding width and 66% of its height,
            // centred. For a 200 by 150 bounding box that gives an 80 by 99 box, offset 60 across
            // and 25 down after the int cast truncates 25.5.
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * (1 - collisionScaleX) / 2), (int)(pos1.Y + boundingRect.Height *
                (1 - collisionScaleY) / 2), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            // Integer division drops any partial block before 2 is added, so an 80-pixel width
            // with a block width of 40 gives 2 + 2 = 4.
            blocksRight = collisionRect.Width / Gameplay.BLOCKWIDTH + 2;
            blocksDown = collisionRect.Height / Gameplay.BLOCKWIDTH + 2;
            state = 0;
            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 5;
            movementMax.Y = 0;
            // Must come after the rectangles above. It also re-rolls `behaviourState`.
            setAxeOgreLargeAttackParameters();
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;
        }
        /// <summary>
        /// Attack tuning for the large ogre: charge speed 15, horizontal reach 450, vertical reach
        /// equal to its bounding height, and 10 health.
        /// </summary>
        void setAxeOgreLargeAttackParameters()
        {
            behaviourState = random.Next(0, 3);
            attackMax.X = 15;
            attackMax.Y = 0;
            attackRange.X = 450;
            attackRange.Y = boundingRect.Height;
            attackRect = new Rectangle(collisionRect.X, collisionRect.Y,
                (int)(boundingRect.Width * 0.2f), (int)(collisionRect.Height * 0.5f));
            // The melee box sits just beyond the collision box on the side the sprite faces: to
            // the right when unflipped, to the left when flipped. Its top edge is the collision
            // centre line.
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y;
            baseDamage = 1;
            meleeDamage = 2;
            health = 10;
        }
        /// <summary>
        /// Update for the large ogre boss. Beyond the small ogre's behaviour it can charge a player
        /// in front of it (state 4), and its throw aims one large axe at each active player instead
        /// of two axes sideways. After a hit it resets both timers.
        /// </summary>
        void updateAxeOgreLarge(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //fading in 
                    ogreWalk(gameTime);
                    axeOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 1: //walker fading in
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
                case 2: //standing
                    axeOgreIdle.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        getClosestPlayer();
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        pos2.Y = 0;
                        orientateToTarget();
                        if (updateTimer3(gameTime))//updates the random timer for attacking and returns true if the attack anim should happen
                        {
                            swishNoise();
                            timer3 = random.Next(4000, 8000);
                            axeOgreAttack.reset();
                            state = 6;
                        }
                        else
                        state = 3;
                    }
                    break;
                case 3://walking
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
                    if (!isOnFloor)
                    {
                        state = 2;
                    }
                    else if (updateTimer3(gameTime))//updates the random timer for attacking and returns true if the attack anim should happen
                    {
                        state = 2;
                        timer = 1000;
                    }
                    else
                    {
                        // Charge check, made only while the ogre is on the floor and its throw
                        // timer has not fired. It uses the tracked player from `playerIndex`.
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        // The player must be in front and within 450 horizontally and within one
                        // bounding height vertically.
                        if ((distance.X > 0 && flip == SpriteEffects.None ||
                            distance.X < 0 && flip == SpriteEffects.FlipHorizontally)
                            && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                        {
                            swishNoise();
                            axeOgreAttack.reset();
                            timer = 1000;
                            state = 4;
                            // Starts the charge at full speed toward the player. With distance.X =
                            // -200 the velocity becomes -15, and movement then runs with zero
                            // input for 1000 before the ogre stands again.
                            velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;
                        }
                    }

                    break;
                // The charge state keeps the attack box in place through
                // updateSpearSkeletonAttackRect before checking for hits. The animation plays
                // once, but the state ends on `timer`, not on the animation.
                case 4://attacking attacking
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    updateSpearSkeletonAttackRect();
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeOgreAttack.updateOnce(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 1000;
                    }
                    break;
                case 6: //attacking attacking
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (axeOgreAttack.updateOnce(gameTime))
                    {
                        // The throw goes to every active player in Game1.players. With two active
                        // players, two large axes are launched in the same frame.
                        for (int i = 0; i < Game1.players.Length; i++)
                        {
                            if (Game1.players[i].active )
                            {
                                distance.X = Game1.players[i].centre.X - collisionRect.Center.X;
                                distance.Y = Game1.players[i].centre.Y - collisionRect.Center.Y;
                                // Turns the offset into a unit direction. A player 300 right and
                                // 400 below gives (0.6, 0.8).
                                distance.Normalize();
                                Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeLarge, index, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), distance);
                            }
                        }
                        timer = 1000;
                        state = 7;
                    }
                    break;
                case 7://attacking cooldown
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
                case 18://parried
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
                case 19://hit
                    axeOgreHit.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!invulnerable)
                    {
                        state = 2;
                        // Unlike the small axe ogres, the hit recovery also clears `timer`, so the
                        // ogre re-aims on its first standing frame instead of finishing an old
                        // countdown.
                        timer = 0;
                        timer3 = 0;
                    }
                    break;
                case 20://dead 
                    axeOgreDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
                case 5:
                    break;
            }
            updateInvulnerability(gameTime);
        }
        /// <summary>
        /// Sets up a pooled slot as the half-scale club ogre, centred on `Position`, with the same
        /// 40% by 66% collision box as the large ogre.
        /// </summary>
        void reallocateClubOgreSmall(Vector2 Position)
        {
            active = true;
            isTarget = true;
            setColor(0);
            // Half scale, so the bounding box is half the club walk frame in each dimension.
            scale = 0.5f;
            pos1.X = Position.X - clubOgreWalk.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - clubOgreWalk.frameHeight * 0.5f * scale;
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(clubOgreWalk.frameWidth * scale), (int)(clubOgreWalk.frameHeight * scale));
            collisionScaleX = 0.4f;
            collisionScaleY = 0.66f;
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * (1 - collisionScaleX) / 2), (int)(pos1.Y + boundingRect.Height *
                (1 - collisionScaleY) / 2), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            blocksRight = collisionRect.Width / Gameplay.BLOCKWIDTH + 2;
            blocksDown = collisionRect.Height / Gameplay.BLOCKWIDTH + 2;
            state = 0;
            behaviourState = 0;
            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 10;
            movementMax.Y = 0;
            setClubOgreSmallAttackParameters();
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;
            // This last assignment replaces both the 0 set above and the random value chosen in
            // setClubOgreSmallAttackParameters. A freshly set-up club ogre therefore has
            // `behaviourState` 2, and updateClubOgreMain routes it to updateClubOgre3.
            behaviourState = 2;
        }
        /// <summary>
        /// Attack tuning for the club ogre: reach 300 horizontally and one bounding height
        /// vertically, and 4 health. The attack box is placed the same way as the large ogre's.
        /// </summary>
        void setClubOgreSmallAttackParameters()
        {
            behaviourState = random.Next(0, 3);
            attackMax.X = 15;
            attackMax.Y = 0;
            attackRange.X = 300;
            attackRange.Y = boundingRect.Height;
            attackRect = new Rectangle(collisionRect.X, collisionRect.Y,
                (int)(boundingRect.Width * 0.2f), (int)(collisionRect.Height * 0.5f));
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y;
            baseDamage = 1;
            meleeDamage = 2;
            health = 4;
        }
        /// <summary>
        /// Moves the existing attack box to the facing side and the current collision centre. Its
        /// size stays as set in setClubOgreSmallAttackParameters.
        /// </summary>
        void updateClubOgreAttackRect()
        {
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y;
        }
        void updateClubOgreMain(GameTime gameTime)
        {
            // Runs before the behaviour update, so the attack box follows this frame's facing and
            // last frame's position.
            updateClubOgreAttackRect();
            switch (behaviourState)
            {
                case 0:
                    updateClubOgre1(gameTime);
                    break;
                case 1:
                    updateClubOgre2(gameTime);
                    break;
                case 2:
                    updateClubOgre3(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Club ogre behaviour 0 never attacks. It walks and re-aims, and it raises a guard (state
        /// 5) when the tracked player is attacking from in front and within range.
        /// </summary>
        void updateClubOgre1(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //fading in 
                    ogreWalk(gameTime);
                    clubOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 1: //walker fading in
                    ogreWalk(gameTime);
                    clubOgreWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }
                    break;
                case 2: //standing
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // `isOnFloor` is tested first, so updateTimer is not called while the ogre is
                    // airborne (&& short-circuits).
                    if (isOnFloor && updateTimer(gameTime))
                    {
                        getClosestPlayer();
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        pos2.Y = 0;
                        orientateToTarget();
                        state = 3;
                    }
                    else
                    {
                        // While it waits, the ogre can still block. It uses the same facing and
                        // range test as the large ogre's charge.
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        if ((distance.X > 0 && flip == SpriteEffects.None ||
                            distance.X < 0 && flip == SpriteEffects.FlipHorizontally)
                            && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                        {
                            //defend
                            if (Game1.players[playerIndex].isAttacking)
                            {
                                // Guard lasts 1000 on `timer`. If the player is in front but not
                                // attacking, nothing changes this frame.
                                clubOgreDefend.reset();
                                timer = 1000;
                                state = 5;
                            }

                        }
                    }
                    break;
                case 3://walking
                    ogreWalk(gameTime);
                    clubOgreWalk.update(gameTime);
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
                        // Landing after a fall leads to a short random pause of 0 to 499 before
                        // re-aiming.
                        timer = random.Next(0, 500);
                    }
                    else 
                    {
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        if ((distance.X > 0 && flip == SpriteEffects.None ||
                            distance.X < 0 && flip == SpriteEffects.FlipHorizontally)
                            && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                        {
                            //defend
                            if (Game1.players[playerIndex].isAttacking)
                            {
                                clubOgreDefend.reset();
                                timer = 1000;
                                state = 5;
                            }
                            
                        }
                    }
                    break;
                // Damage checks go through checkForPlayerCollisionsWhileDefending while guarding.
                // The ogre then returns to standing, where it can guard again straight away if the
                // player is still attacking.
                case 5://defending
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileDefending();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    clubOgreDefend.updateOnce(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                    }
                    break;
                case 18://parried
                    checkForPlayerCollisions();
                    clubOgreParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                    }
                    break;
                // This variant's hit state updates no animation. It only waits out the
                // invulnerability, and it leaves both timers as they are.
                case 19://hit
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!invulnerable)
                    {
                        state = 2;
                    }
                    break;
                // As with the axe ogres, the body fades out under gravity and the slot is freed
                // only when the fade completes.
                case 20://dead 
                    clubOgreDead.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
                case 4:
                    break;
            }
            updateInvulnerability(gameTime);
        }

    }
}
