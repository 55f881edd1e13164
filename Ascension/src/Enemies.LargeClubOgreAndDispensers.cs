/*
 * Drives three variants of a club-wielding ogre and two fixed projectile dispensers, all as
 * members of the shared Enemies class. Each ogre update method switches on the integer state field
 * on every call: 0 and 1 fade in, 2 idles on a timer, 3 walks, 4 lunges in an attack, 5 blocks, 18
 * shows a parried pose, 19 waits out a hit, and 20 fades out and deactivates. drawClubOgre chooses
 * the animation from that same state value. The variants differ in when they start an attack, how
 * they leave states 4 and 19, and how long an attack lasts. The dispensers ask the enemy engine
 * for an arrow or boulder, to the left or right by state, gated on a static countdown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Ascension
{
    public partial class Enemies
    {
        /// <summary>
        /// A static generator, so one instance serves every enemy; it picks the random idle delay
        /// after a walk and the random behaviourState roll.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Static, so one countdown is shared by every arrow dispenser instead of one per instance;
        /// updateArrowDispenser spawns only while it is at or below zero, so from this starting
        /// value of 3000 no arrow is requested until it reaches zero.
        /// </summary>
        private static float arrowReleaseTimer = 3000.0f;
        /// <summary>
        /// Same shared gate for boulder dispensers, starting at 4500; updateBoulderDispenser spawns
        /// only while it is at or below zero.
        /// </summary>
        private static float boulderReleaseTimer = 4500.0f;

        /// <summary>
        /// In this variant the idle and walk states never start a strike on their own: the ogre
        /// attacks only on leaving a block (state 5) or on recovering from a hit (state 19), where
        /// it counterattacks at once. After an attack it idles with a 500 timer before walking
        /// again.
        /// </summary>
        private void updateClubOgre2(GameTime gameTime)
        {

            switch (state)
            {
                case 0:
                    {
                        // The walk animation advances during the fade-in, but the movement input
                        // is zero, so the ogre gets no directional drive and only settles and
                        // collides until it is fully visible.
                        ogreWalk(gameTime);
                        clubOgreWalk.update(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        // fadeIn(5) reports when the fade is complete; only then does the ogre get
                        // spawn invulnerability and a random heading and start walking.
                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();

                            // Reduces the heading to a unit sign: any positive X becomes 1, zero
                            // or negative becomes -1 (for example 0.3 gives 1, 0 gives -1, -2
                            // gives -1).
                            pos2.X = pos2.X > 0 ? 1 : -1;
                            orientateToTarget();

                            // The walk state never reads timer; it leaves only through the floor
                            // check or the attack-range check.
                            state = 3;
                            timer = 0;
                        }

                        break;
                    }

                // A second spawn path that, in this variant, fades in to idle instead of walking,
                // with no spawn invulnerability and no new heading.
                case 1:
                    {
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
                    }

                // Idle: no walking input, but player contact, rebound and bounds checks still run
                // each call.
                case 2:
                    {
                        checkForPlayerCollisions();

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        reboundWalker();

                        checkOutOfBounds(gameTime);

                        // updateTimer is the left operand, so it is evaluated first on every call
                        // and the countdown keeps advancing while the ogre is airborne; isOnFloor
                        // only decides whether the transition happens.
                        if (updateTimer(gameTime) && isOnFloor)
                        {
                            getClosestPlayer();

                            // Whatever heading pos2 holds after getClosestPlayer is cut to a ±1
                            // horizontal sign with no vertical part before the walk begins.
                            pos2.X = pos2.X > 0 ? 1 : -1;
                            pos2.Y = 0;

                            orientateToTarget();

                            state = 3;
                        }
                        else
                        {
                            // Offset from the ogre's collision centre to the tracked player's
                            // centre; positive X means the player is to the ogre's right.
                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            // The player counts as in front when to the right of an unflipped ogre
                            // or to the left of a flipped one, and both |dx| and |dy| must be
                            // strictly below attackRange. Example with attackRange.X 400: a player
                            // 300 to the right of an unflipped ogre qualifies, one 300 to the left
                            // does not, and one with dx exactly 0 never does.
                            if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            {
                                // Only an attacking player in reach makes this variant react from
                                // idle; a passive player in front is ignored.
                                if (Game1.players[playerIndex].isAttacking)
                                {
                                    clubOgreDefend.reset();

                                    // A block started from idle lasts up to 1000, twice the 500
                                    // used when the trigger comes during the walk.
                                    timer = 1000.0f;
                                    state = 5;
                                }
                            }
                        }

                        break;
                    }

                // Walk: pos2 is the movement input, so the ogre keeps pacing in one direction
                // until a horizontal collision turns it round.
                case 3:
                    {
                        ogreWalk(gameTime);
                        clubOgreWalk.update(gameTime);

                        updateWalkerMovement(gameTime, pos2);

                        checkForPlayerCollisions();

                        collisionDetectionWalker();

                        if (actualCollisionDistance.X != 0)
                        {
                            // The reversal follows collisionDetectionWalker, so it reacts to this
                            // call's contact; orientateToTarget then turns the sprite to match the
                            // new heading.
                            pos2.X = -pos2.X;

                            orientateToTarget();
                        }

                        reboundWalker();

                        checkOutOfBounds(gameTime);

                        // Walking off a ledge or being lifted off the floor drops to idle with a
                        // delay from 0 to 499 (Random.Next excludes its upper bound); idle then
                        // waits for both the delay and a landing.
                        if (!isOnFloor)
                        {
                            state = 2;
                            timer = random.Next(0, 500);
                        }
                        else
                        {
                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            {
                                if (Game1.players[playerIndex].isAttacking)
                                {
                                    clubOgreDefend.reset();

                                    // The shorter 500 block from the walk state means a pacing
                                    // ogre gets back to its counterattack sooner than an idle one.
                                    timer = 500.0f;
                                    state = 5;
                                }
                            }
                        }

                        break;
                    }

                // Attack: input is zero, so the lunge velocity set on entry is the only drive;
                // checkForPlayerCollisionsWhileAttacking handles contact, and the attack animation
                // plays once.
                case 4:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisionsWhileAttacking();
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        clubOgreAttack.updateOnce(gameTime);

                        if (updateTimer(gameTime))
                        {
                            // Idle with 500 gives a pause before the ogre walks again.
                            state = 2;
                            timer = 500.0f;
                        }

                        break;
                    }

                // Block: holds position with the defend animation and exits into an attack when
                // the block time runs out or the defending collision check reports true.
                case 5:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisionsWhileDefending();
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        clubOgreDefend.updateOnce(gameTime);

                        // || short-circuits: when updateTimer reports expiry, the second
                        // checkForPlayerCollisionsWhileDefending call is skipped for this call.
                        if (updateTimer(gameTime) || checkForPlayerCollisionsWhileDefending())
                        {
                            swishNoise();

                            clubOgreAttack.reset();

                            getClosestPlayer();

                            pos2.X = pos2.X > 0 ? 1 : -1;

                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            timer = 1000.0f;
                            state = 4;

                            // Lunges at attackMax.X toward the player, with dx of 0 counting as
                            // left. Example: attackMax.X 15 and a player at dx -120 gives
                            // velocity.X -15, and the attack lasts 1000.
                            velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                            orientate();
                        }

                        break;
                    }

                // Parried: still touches players and plays the parried animation once, then idles
                // for 1000 before walking.
                case 18:
                    {
                        checkForPlayerCollisions();
                        clubOgreParried.updateOnce(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        reboundWalker();

                        checkOutOfBounds(gameTime);

                        if (updateTimer(gameTime))
                        {
                            state = 2;
                            timer = 1000.0f;
                        }

                        break;
                    }

                // Hit: nothing animates here (drawClubOgre shows clubOgreHit); the state holds
                // until invulnerable clears, then this variant sets up a counterattack the same
                // way as leaving a block.
                case 19:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        // invulnerable is read before updateInvulnerability runs at the end of
                        // this call, so the exit follows the value the previous call left.
                        if (!invulnerable)
                        {
                            swishNoise();

                            clubOgreAttack.reset();

                            getClosestPlayer();

                            pos2.X = pos2.X > 0 ? 1 : -1;

                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            timer = 1000.0f;
                            state = 4;

                            velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                            orientate();
                        }

                        break;
                    }

                // Dead: the body still moves and collides while the dead animation plays and
                // fadeOut(5) runs; active is cleared only once the fade completes.
                case 20:
                    {
                        clubOgreDead.updateOnce(gameTime);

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

            // Runs after the switch on every call, whatever the state, including while dying.
            updateInvulnerability(gameTime);
        }

        /// <summary>
        /// Same state numbering as updateClubOgre2, but idle and walk also strike on their own: an
        /// in-range attacking player makes the ogre block, a non-attacking one makes it strike at
        /// once. Both spawn states give invulnerability and a random heading and start walking,
        /// state 4 returns to idle without setting a fresh timer, and state 19 goes back to idle
        /// instead of counterattacking.
        /// </summary>
        private void updateClubOgre3(GameTime gameTime)
        {

            switch (state)
            {
                case 0:
                    {
                        ogreWalk(gameTime);
                        clubOgreWalk.update(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();

                            pos2.X = pos2.X > 0 ? 1 : -1;
                            
                            // The vertical part of the heading is cleared so the walking input is
                            // purely horizontal.
                            pos2.Y = 0;

                            orientateToTarget();

                            state = 3;
                            timer = 0;
                        }

                        break;
                    }

                case 1:
                    {
                        ogreWalk(gameTime);
                        clubOgreWalk.update(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();

                            pos2.X = pos2.X > 0 ? 1 : -1;

                            pos2.Y = 0;

                            orientateToTarget();

                            state = 3;
                            timer = 0;
                        }

                        break;
                    }

                // Idle: waits for the timer and the floor as in the other variants, but also
                // reacts to any player standing in front within reach.
                case 2:
                    {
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

                            state = 3;
                        }
                        else
                        {
                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            {
                                if (Game1.players[playerIndex].isAttacking)
                                {
                                    clubOgreDefend.reset();

                                    timer = 1000.0f;
                                    state = 5;
                                }
                                else
                                {
                                    // A player in reach who is not attacking is struck at once:
                                    // the lunge goes toward the player at attackMax.X and lasts
                                    // 1000.
                                    swishNoise();

                                    clubOgreAttack.reset();

                                    getClosestPlayer();

                                    pos2.X = pos2.X > 0 ? 1 : -1;
                                    pos2.Y = 0;

                                    distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                                    distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                                    timer = 1000.0f;
                                    state = 4;

                                    velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                                    orientate();
                                }
                            }
                        }

                        break;
                    }

                // Walk: paces and turns on horizontal collisions, and checks attack range each
                // call while on the floor, striking or blocking exactly as idle does.
                case 3:
                    {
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
                            timer = random.Next(0, 500);
                        }
                        else
                        {
                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            {
                                if (Game1.players[playerIndex].isAttacking)
                                {
                                    clubOgreDefend.reset();

                                    // From the walk, a block lasts up to 500 rather than the 1000
                                    // used from idle.
                                    timer = 500.0f;
                                    state = 5;
                                }
                                else
                                {
                                    // Same strike setup as from idle, with a 1000 attack.
                                    swishNoise();

                                    clubOgreAttack.reset();

                                    getClosestPlayer();

                                    pos2.X = pos2.X > 0 ? 1 : -1;
                                    pos2.Y = 0;

                                    distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                                    distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                                    timer = 1000.0f;
                                    state = 4;

                                    velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                                    orientate();
                                }
                            }
                        }

                        break;
                    }

                // Attack: driven only by the entry lunge, with the attack animation played once.
                case 4:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisionsWhileAttacking();
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        clubOgreAttack.updateOnce(gameTime);

                        if (updateTimer(gameTime))
                        {
                            // No new timer is set, so idle starts from whatever value updateTimer
                            // left in timer.
                            state = 2;
                        }

                        break;
                    }

                // Block: exits into a 1000 attack on timeout or when the defending collision check
                // reports true.
                case 5:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisionsWhileDefending();
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        clubOgreDefend.updateOnce(gameTime);

                        if (updateTimer(gameTime) || checkForPlayerCollisionsWhileDefending())
                        {
                            swishNoise();

                            clubOgreAttack.reset();

                            getClosestPlayer();

                            pos2.X = pos2.X > 0 ? 1 : -1;
                            // Clearing pos2.Y keeps the later walk input horizontal after the
                            // attack.
                            pos2.Y = 0;

                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            timer = 1000.0f;
                            state = 4;

                            velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                            orientate();
                        }

                        break;
                    }

                // Parried: plays once, then idles for 1000.
                case 18:
                    {
                        checkForPlayerCollisions();
                        clubOgreParried.updateOnce(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        reboundWalker();

                        checkOutOfBounds(gameTime);

                        if (updateTimer(gameTime))
                        {
                            state = 2;
                            timer = 1000.0f;
                        }

                        break;
                    }

                case 19:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        // Once invulnerable clears, this variant returns to idle instead of
                        // counterattacking.
                        if (!invulnerable)
                        {
                            state = 2;
                        }

                        break;
                    }

                // Dead: fades out while still colliding, then deactivates.
                case 20:
                    {
                        clubOgreDead.updateOnce(gameTime);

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

            updateInvulnerability(gameTime);
        }

        /// <summary>
        /// Draws the animation for the current state at pos1 with the shared flip, color and scale;
        /// states 0, 1 and 3 share the walk animation, and a state with no case here draws nothing.
        /// </summary>
        private void drawClubOgre(SpriteBatch sb)
        {
            switch (state)
            {
                case 0:
                    {
                        clubOgreWalk.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 1:
                    {
                        clubOgreWalk.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 2:
                    {
                        // Idle is the only state drawn with clubOgreIdle.
                        clubOgreIdle.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 3:
                    {
                        clubOgreWalk.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 4:
                    {
                        clubOgreAttack.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 5:
                    {
                        clubOgreDefend.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 18:
                    {
                        clubOgreParried.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 19:
                    {
                        // The hit pose for state 19, which itself advances no animation.
                        clubOgreHit.draw(sb, pos1, flip, color, scale);
                        break;
                    }

                case 20:
                    {
                        clubOgreDead.draw(sb, pos1, flip, color, scale);
                        break;
                    }
            }
        }

        /// <summary>
        /// Resets this enemy as a boss club ogre centred on Position, starting in fade-in state 0
        /// with zero velocity and heading.
        /// </summary>
        private void reallocateClubOgreLarge(Vector2 Position)
        {
            boss = true;

            active = true;

            isTarget = true;

            setColor(0);

            scale = 1.0f;

            // pos1 is the top-left corner: Position minus half the scaled frame size. Example: a
            // 200-wide frame at scale 1.0 puts pos1.X at Position.X - 100.
            pos1.X = Position.X - (clubOgreWalk.frameWidth * 0.5f * scale);
            pos1.Y = Position.Y - (clubOgreWalk.frameHeight * 0.5f * scale);

            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(clubOgreWalk.frameWidth * scale), (int)(clubOgreWalk.frameHeight * scale));

            collisionScaleX = 0.4f;
            collisionScaleY = 0.66f;
            // The collision box keeps 40% of the width and 66% of the height, centred by
            // offsetting (1 - scale) / 2 on each axis. Example: a 200×300 bounding box gives x
            // offset 60 and width 80, y offset 51 and height 198.
            collisionRect = new Rectangle((int)(pos1.X + (boundingRect.Width * ((1.0f - collisionScaleX) / 2))), (int)(pos1.Y + (boundingRect.Height * ((1.0f - collisionScaleY) / 2))), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));

            // Integer division: collision size in whole BLOCKWIDTH units, rounded down, plus two;
            // if BLOCKWIDTH were 64, a width of 80 would give 1 + 2 = 3.
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 2;
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 2;

            state = 0;
            behaviourState = 0;

            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 5.0f;
            // A vertical cap of 0 with horizontal top speed 5.
            movementMax.Y = 0.0f;

            // Must come after the rectangles are built: the attack parameters size attackRange.Y
            // and attackRect from boundingRect and collisionRect and place attackRect by flip,
            // which this method leaves as it was.
            setClubOgreLargeAttackParameters();

            velocity = Vector2.Zero;

            pos2 = Vector2.Zero;

            // The final value of behaviourState is 4; it replaces both the earlier 0 and the
            // random roll made in setClubOgreLargeAttackParameters.
            behaviourState = 4;
        }

        /// <summary>
        /// Sets the large ogre's lunge speed, reach, hitbox, damage and health; it reads the
        /// current boundingRect, collisionRect and flip.
        /// </summary>
        private void setClubOgreLargeAttackParameters()
        {
            // Random.Next(0, 3) gives 0, 1 or 2.
            behaviourState = random.Next(0, 3);

            attackMax.X = 15.0f;
            attackMax.Y = 0.0f;

            attackRange.X = 400.0f;
            // Vertical reach equals the full bounding height, so a player up to one ogre height
            // above or below the collision centre is still in range.
            attackRange.Y = boundingRect.Height;

            attackRect = new Rectangle(collisionRect.X, collisionRect.Y, (int)(boundingRect.Width * 0.2f), (int)(collisionRect.Height * 0.5f));

            // The hitbox is 20% of the bounding width by half the collision height, flush against
            // the facing side of the collision box. Example: a collision box spanning x 60 to 140
            // with a 40-wide hitbox gives attackRect.X 140 unflipped or 20 when flipped.
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;

            // The top edge sits at the collision centre, so the hitbox covers the lower half of
            // the body.
            attackRect.Y = collisionRect.Center.Y;

            baseDamage = 1;
            meleeDamage = 2;

            // Health is set here, so calling this method again also restores it to 10.
            health = 10;
        }

        /// <summary>
        /// Same state machine as updateClubOgre3, but every attack it starts lasts 2500 instead of
        /// 1000.
        /// </summary>
        private void updateClubOgreLarge(GameTime gameTime)
        {
            // Called before the switch, so the state checks below run after whatever this sets on
            // the same call.
            updateClubOgreAttackRect();

            switch (state)
            {
                case 0:
                    {
                        ogreWalk(gameTime);
                        clubOgreWalk.update(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();

                            pos2.X = pos2.X > 0 ? 1 : -1;
                            pos2.Y = 0;

                            orientateToTarget();

                            state = 3;
                            timer = 0;
                        }

                        break;
                    }

                case 1:
                    {
                        ogreWalk(gameTime);
                        clubOgreWalk.update(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        if (fadeIn(5))
                        {
                            setIntialInvulnerabilty();
                            getRandomDirection();

                            pos2.X = pos2.X > 0 ? 1 : -1;
                            pos2.Y = 0;

                            orientateToTarget();

                            state = 3;
                            timer = 0;
                        }

                        break;
                    }

                case 2:
                    {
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

                            state = 3;
                        }
                        else
                        {
                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            {
                                if (Game1.players[playerIndex].isAttacking)
                                {
                                    clubOgreDefend.reset();

                                    timer = 1000.0f;
                                    state = 5;
                                }
                                else
                                {
                                    swishNoise();

                                    clubOgreAttack.reset();

                                    getClosestPlayer();

                                    pos2.X = pos2.X > 0 ? 1 : -1;
                                    pos2.Y = 0;

                                    distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                                    distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                                    // The 2500 attack keeps the large ogre lunging and in its
                                    // attack state for longer before it returns to idle.
                                    timer = 2500.0f;
                                    state = 4;

                                    velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                                    orientate();
                                }
                            }
                        }

                        break;
                    }

                case 3:
                    {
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
                            timer = random.Next(0, 500);
                        }
                        else
                        {
                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            if (((distance.X > 0 && flip == SpriteEffects.None) || (distance.X < 0 && flip == SpriteEffects.FlipHorizontally)) && Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            {
                                if (Game1.players[playerIndex].isAttacking)
                                {
                                    clubOgreDefend.reset();

                                    timer = 500.0f;
                                    state = 5;
                                }
                                else
                                {
                                    swishNoise();

                                    clubOgreAttack.reset();

                                    getClosestPlayer();

                                    pos2.X = pos2.X > 0 ? 1 : -1;
                                    pos2.Y = 0;

                                    distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                                    distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                                    // Strikes from the walk also last 2500.
                                    timer = 2500.0f;
                                    state = 4;

                                    velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                                    orientate();
                                }
                            }
                        }

                        break;
                    }

                case 4:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisionsWhileAttacking();
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        clubOgreAttack.updateOnce(gameTime);

                        if (updateTimer(gameTime))
                        {
                            // As in updateClubOgre3, idle inherits the leftover timer value.
                            state = 2;
                        }

                        break;
                    }

                case 5:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        checkForPlayerCollisionsWhileDefending();
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        clubOgreDefend.updateOnce(gameTime);

                        if (updateTimer(gameTime) || checkForPlayerCollisionsWhileDefending())
                        {
                            swishNoise();

                            clubOgreAttack.reset();

                            getClosestPlayer();

                            pos2.X = pos2.X > 0 ? 1 : -1;
                            pos2.Y = 0;

                            distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                            distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;

                            // A counterattack after a block uses the same 2500 duration.
                            timer = 2500.0f;
                            state = 4;

                            velocity.X = distance.X > 0 ? attackMax.X : -attackMax.X;

                            orientate();
                        }

                        break;
                    }

                case 18:
                    {
                        checkForPlayerCollisions();
                        clubOgreParried.updateOnce(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);

                        collisionDetectionWalker();

                        reboundWalker();

                        checkOutOfBounds(gameTime);

                        if(updateTimer(gameTime))
                        {
                            state = 2;
                            timer = 1000.0f;
                        }

                        break;
                    }

                case 19:
                    {
                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();

                        reboundWalker();
                        checkOutOfBounds(gameTime);

                        if (!invulnerable)
                        {
                            // Returns to idle once invulnerable clears, as in updateClubOgre3.
                            state = 2;
                        }

                        break;
                    }

                case 20:
                    {
                        clubOgreDead.updateOnce(gameTime);

                        updateWalkerMovement(gameTime, Vector2.Zero);
                        collisionDetectionWalker();

                        reboundWalker();

                        // active is cleared only after fadeOut(5) reports the fade complete.
                        if (fadeOut(5))
                        {
                            active = false;
                        }

                        break;
                    }
            }

            updateInvulnerability(gameTime);
        }

        /// <summary>
        /// Unlike the ogre, pos1 is the given point itself, and a 128×128 box is centred on it with
        /// the collision box equal to the bounds; state 0 makes it fire to the left.
        /// </summary>
        private void reallocateArrowDispenser(Vector2 position)
        {
            pos1 = position;

            boundingRect = new Rectangle((int)(pos1.X - 64.0f), (int)(pos1.Y - 64.0f), 128, 128);
            collisionRect = boundingRect;

            state = 0;

            isTarget = false;

            active = true;
        }

        /// <summary>
        /// Requests an enemy arrow from the enemy engine at pos1 while the shared arrowReleaseTimer
        /// is at or below zero: state 0 fires toward negative X, state 1 toward positive X, and any
        /// other state fires nothing.
        /// </summary>
        private void updateArrowDispenser(GameTime gameTime)
        {
            if(arrowReleaseTimer <= 0.0f)
            {
                switch(state)
                {
                    case 0:
                        {
                            // index is passed as the owner argument of the spawned projectile.
                            Game1.enemyEngine.addProjectileEnemy(ID.enemyArrow, index, pos1, new Vector2(-1.0f, 0.0f));

                            break;
                        }

                    case 1:
                        {
                            Game1.enemyEngine.addProjectileEnemy(ID.enemyArrow, index, pos1, new Vector2(1.0f, 0.0f));

                            break;
                        }
                }
            }

            // The bounds check runs on every call, whether or not a projectile was requested.
            checkOutOfBounds(gameTime);
        }

        /// <summary>
        /// Same placement as the arrow dispenser: pos1 at the given point with a centred 128×128
        /// box.
        /// </summary>
        private void reallocateBoulderDispenser(Vector2 position)
        {
            pos1 = position;

            boundingRect = new Rectangle((int)(pos1.X - 64.0f), (int)(pos1.Y - 64.0f), 128, 128);
            collisionRect = boundingRect;

            state = 0;

            isTarget = false;

            active = true;
        }

        /// <summary>
        /// Same firing rule as updateArrowDispenser, but spawns boulders and is gated on
        /// boulderReleaseTimer.
        /// </summary>
        private void updateBoulderDispenser(GameTime gameTime)
        {
            if (boulderReleaseTimer <= 0.0f)
            {
                switch (state)
                {
                    case 0:
                        {
                            Game1.enemyEngine.addProjectileEnemy(ID.boulder, index, pos1, new Vector2(-1.0f, 0.0f));

                            break;
                        }

                    case 1:
                        {
                            Game1.enemyEngine.addProjectileEnemy(ID.boulder, index, pos1, new Vector2(1.0f, 0.0f));

                            break;
                        }
                }
            }

            // Runs on every call regardless of firing.
            checkOutOfBounds(gameTime);
        }
    }
}
