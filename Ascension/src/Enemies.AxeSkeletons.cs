/*
 * Sets up, updates and draws the axe skeleton enemy inside the shared Enemies class, in a small
 * variant and a large boss variant. A reallocate method places the sprite around a spawn point and
 * builds the bounding, collision and attack rectangles, then sets combat stats. The small variant
 * picks one of three behaviour tables at random, and updateAxeSkeletonMain dispatches to that
 * table each frame. Each update method runs one switch on the integer state, reads and writes
 * fields shared across the class (state, timer, timer3, pos2, velocity, distance, flip), and ends
 * with updateInvulnerability. drawAxeSkeleton chooses the animation from the same state numbers,
 * so a state added or renumbered in an update method also needs a matching case there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace Ascension
{
    public partial class Enemies
    {
        private void reallocateAxeSkeletonSmall(Vector2 Position)
        {
            /* --------------------------------------------------
             * Summary:
             * This method initialises all the fields for an 
             * axe skeleton of small size. Its used a base
             * reference for when the other skeleton types are
             * initialised.
             * ------------------------------------------------*/
            active = true;
            isTarget = true;
            setColor(0);
            scale = 0.5f; 
            // Centres the sprite on Position by subtracting half a scaled frame on each axis. For
            // example, with a 200 by 200 frame at scale 0.5, pos1 = Position - (50, 50), and the
            // bounding box below is 100 by 100.
            pos1.X = Position.X - axeSkelWalk.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - axeSkelWalk.frameHeight * 0.5f * scale;
            // boundingRect covers the whole scaled frame. The collision box, the attack box size
            // and attackRange.Y are all derived from it, so it must be built first.
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(axeSkelWalk.frameWidth * scale), (int)(axeSkelWalk.frameHeight * scale));
            collisionScaleX = 0.4f;
            collisionScaleY = 0.66f;
            // Insets each side by (1 - scale) / 2 of the bounding size, keeping the middle 40% of
            // the width and 66% of the height. A 100 by 100 bounding box gives an inset of 30
            // horizontally and about 17 vertically, so the box is 40 by about 66, since the int
            // casts truncate.
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2)), (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2)), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            // The collision size measured in blocks plus a margin of two, taken on each axis. With
            // integer division and a block width of 32, a 40-wide box gives 40 / 32 = 1, so
            // blocksRight = 3.
            blocksRight = collisionRect.Width / Gameplay.BLOCKWIDTH + 2;
            blocksDown = collisionRect.Height / Gameplay.BLOCKWIDTH + 2;
            // State 0 is the spawn fade-in. The behaviourState of 0 set here is overwritten by the
            // random pick in the attack-parameter call below.
            state = 0;
            behaviourState = 0;
            acceleration = new Vector2(0.01f, 0.01f);
            // Walking speed cap of 10 on X; the large variant uses 5.
            movementMax.X = 10f;
            movementMax.Y = 0f;
            // Must come after the rectangles above, because attackRect and attackRange.Y are
            // computed from boundingRect and collisionRect.
            setAxeSkeletonSmallAttackParameters();
            // Clears velocity, pos2 and timer so that nothing left in these fields carries into
            // the new skeleton's first frames.
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;
            timer = 0f;
        }

        /// <summary>
        /// Also chooses the small skeleton's behaviour table. random.Next(0, 3) returns 0, 1 or 2,
        /// which updateAxeSkeletonMain maps to updateAxeSkeleton1, 2 or 3.
        /// </summary>
        private void setAxeSkeletonSmallAttackParameters()
        {
            /* ----------------------------------------------
             * Summary:
             * This sets all the parameters for the enemy 
             * during battle (speed, range, damage, 
             * health etc.)
             * --------------------------------------------*/
            behaviourState = random.Next(0, 3);
            // attackMax.X is the speed written straight into velocity.X when a melee dash starts,
            // signed towards the player (±15).
            attackMax.X = 15f;
            attackMax.Y = 0f;
            // A player counts as in range when closer than 300 horizontally and closer than the
            // sprite height vertically. The walking states use this test to decide whether to
            // block.
            attackRange.X = 300f;
            attackRange.Y = boundingRect.Height;
            // Sets the attack box size: 20% of the sprite width wide and half the collision height
            // tall. The next two lines then move it into place.
            attackRect = new Rectangle(collisionRect.X, collisionRect.Y, (int)(boundingRect.Width * 0.2f), (int)(collisionRect.Height * 0.5f));
            // Facing right (no flip) puts the box against the collision box's right edge; flipped,
            // it sits just left of the left edge. Its top is at the collision centre, so it covers
            // the lower half of the body.
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y;
            // Small skeleton stats are 3 health and 2 melee damage; the large one has 10 and 5.
            health = 3;
            meleeDamage = 2;
            baseDamage = 1;
        }

        /// <summary>
        /// Only moves the box; its width and height stay as the attack-parameter method set them,
        /// so each size variant keeps its own proportions.
        /// </summary>
        private void updateAxeSkeletonAttackRect()
        {
            /* -------------------------------------------------
             * Summary:
             * This method updates this local attack rectangle, 
             * based on the collision rectangle and direction
             * of facing.
             * -----------------------------------------------*/
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y;
        }

        /// <summary>
        /// Moves attackRect first, so this frame's collision checks use the box at the position and
        /// facing left by the previous frame.
        /// </summary>
        private void updateAxeSkeletonMain(GameTime gameTime)
        {
            /* -------------------------------------------------
             * Summary:
             * This calls the update method according to the 
             * skeletons behaviour state.
             * -----------------------------------------------*/
            updateAxeSkeletonAttackRect();
            // Any behaviourState other than 0, 1 or 2 matches no case, and the skeleton then
            // neither moves nor animates.
            switch (behaviourState)
            {
                case 0:
                    updateAxeSkeleton1(gameTime);
                    break;
                case 1:
                    updateAxeSkeleton2(gameTime);
                    break;
                case 2:
                    updateAxeSkeleton3(gameTime);
                    break;
            }
        }

        /// <summary>
        /// Cycle for this table: walk (3) until timer3 fires or the floor is lost, then idle (2).
        /// Idle either throws an axe (6, 7, back to 3) or walks again. A frontal player attack
        /// while walking triggers a block (5), which here only returns to idle. No state in this
        /// table sets the melee dash.
        /// </summary>
        private void updateAxeSkeleton1(GameTime gameTime)
        {
            /* ------------------------------------------------------
             * Summary:
             * This method updates the axe skeleton by checking on
             * timers/collisions to move between states, updates 
             * movement accordingly and updates the animation.
             * This update method is run when the skeleton 
             * is in behaviourState 0.
             * ---------------------------------------------------*/
            switch (state)
            {
                // Spawn path: plays the walk animation in place with zero movement input until
                // fadeIn(5) reports done. It then grants starting invulnerability, picks a random
                // direction and starts walking with timer reset to 0.
                case 0: // Fading in
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        // Snaps the direction to a unit step: 0.3 becomes 1, -0.7 becomes -1, and
                        // exactly 0 becomes -1, so pos2.X is never zero while walking.
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                // State 1 fades in like state 0 but goes straight to idle with timer 0. It skips
                // the invulnerability and direction set-up.
                case 1: // Fading in
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }
                    break;
                // Idle stands still but still checks player contact and bounds. The &&
                // short-circuits, so updateTimer is only called while isOnFloor is true.
                case 2: // Idle
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (isOnFloor && updateTimer(gameTime))
                    {
                        // When timer3 also reports done, timer3 is re-armed to a value from 2500
                        // to 4999 (the upper bound of Next is exclusive), and an axe throw starts
                        // with the attack animation reset. Otherwise the skeleton goes back to
                        // walking.
                        if (updateTimer3(gameTime))
                        {
                            timer3 = random.Next(2500, 5000);
                            swishNoise();
                            axeSkelAttack.reset();
                            state = 6;
                        }
                        else
                        {
                            state = 3;
                        }
                    }
                    break;
                // Walking passes pos2 as the movement input, so the sign of pos2.X sets the walk
                // direction.
                case 3: // Walking around
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    // A non-zero horizontal collision distance after collision detection means the
                    // walker hit something sideways. It reverses pos2.X and reorients to turn
                    // around.
                    if (actualCollisionDistance.X != 0f)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // Losing the floor or timer3 reporting done drops to idle with timer 1000. The
                    // || short-circuits, so updateTimer3 is not called while airborne.
                    if (!isOnFloor || updateTimer3(gameTime))
                    {
                        state = 2;
                        timer = 1000f;
                    }
                    else 
                    {
                        // Offset from this skeleton's collision centre to the targeted player's
                        // centre; a positive X means the player is to the right.
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        // Blocks only when the player is in front (to the right with no flip, to
                        // the left when flipped), within range on both axes, and attacking.
                        // Example: a player 120 to the right and 10 above, swinging, while the
                        // skeleton faces right, leads to state 5 with timer 500.
                        if (((distance.X > 0f && flip == SpriteEffects.None) || 
                            (distance.X < 0f && flip == SpriteEffects.FlipHorizontally)) &&
                            Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            if (Game1.players[playerIndex].isAttacking)
                            {
                                axeSkelDefend.reset();
                                timer = 500f;
                                state = 5;
                            }
                    }
                    break;
                // Block stands still and uses the defending collision check. When updateTimer
                // reports done it returns to idle, without the counter-dash the other tables add.
                case 5: // Defend
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileDefending();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeSkelDefend.updateOnce(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                    }
                    break;
                // Throw: the attack animation plays once. When updateOnce reports it finished, an
                // axe projectile is spawned at the collision centre with pos2 as its direction and
                // this enemy's index.
                case 6: // Attack Projectile
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (axeSkelAttack.updateOnce(gameTime))
                    {
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2((float)collisionRect.Center.X, (float)collisionRect.Center.Y), pos2);
                        timer = 1000f;
                        state = 7;
                    }
                    break;
                // After a throw it waits out timer 1000 while still drawn with the attack
                // animation, then walks with timer set to 5000.
                case 7: // Idle post attack
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime)) 
                    {
                        state = 3;
                        timer = 5000f;
                    }
                    break;
                // Parried plays its animation once and returns to idle with timer 1000 when
                // updateTimer reports done. No case in this method sets state 18 or 19 itself.
                case 18: // Parried
                    checkForPlayerCollisions();
                    axeSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime) ;
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 1000f;
                    }
                    break;
                // Injured skips player contact and animation updates. It waits until invulnerable
                // is false, then idles.
                case 19: // Injured
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!invulnerable)
                    {
                        state = 2;
                    }
                    break;
                // Dead skips player contact and bounds checks. Once fadeOut(5) reports done,
                // active is cleared.
                case 20: // Dead
                    axeSkelDead.updateOnce(gameTime);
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
            // Runs every frame whatever the state, the dead state included.
            updateInvulnerability(gameTime);
        }

        /// <summary>
        /// Same flow as behaviourState 0, plus a counterattack: the block (5) always ends in a
        /// melee dash (4), which returns to idle with timer 500.
        /// </summary>
        private void updateAxeSkeleton2(GameTime gameTime)
        {
            /* ------------------------------------------------------
             * Summary:
             * This method updates the axe skeleton by checking on
             * timers/collisions to move between states, updates 
             * movement accordingly and updates the animation.
             * This update method is run when the skeleton 
             * is in behaviourState 1.
             * ---------------------------------------------------*/
            switch (state)
            {
                // Spawn, idle and walk states behave exactly as in the behaviourState 0 table.
                case 0: // Fading in
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 1: // Fading in
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }
                    break;
                case 2: // Idle
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (isOnFloor && updateTimer(gameTime))
                    {
                        if (updateTimer3(gameTime))
                        {
                            timer3 = random.Next(2500, 5000);
                            swishNoise();
                            axeSkelAttack.reset();
                            state = 6;
                        }
                        else
                        {
                            state = 3;
                        }
                    }
                    break;
                case 3: // Random walk
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    if (actualCollisionDistance.X != 0f)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!isOnFloor || updateTimer3(gameTime))
                    {
                        state = 2;
                        timer = 1000f;
                    }
                    else
                    {
                        // Same frontal, in-range, attacking-player test that leads into the block.
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        if (((distance.X > 0f && flip == SpriteEffects.None) ||
                            (distance.X < 0f && flip == SpriteEffects.FlipHorizontally)) &&
                            Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            if (Game1.players[playerIndex].isAttacking)
                            {
                                axeSkelDefend.reset();
                                timer = 500f;
                                state = 5;
                            }
                    }
                    break;
                // Melee dash: movement input is zero, so the velocity set when the dash began
                // carries the skeleton. The attack hit check runs each frame, and after timer 1000
                // it idles with timer 500.
                case 4: // Attack melee
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeSkelAttack.updateOnce(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 500f;
                    }
                    break;
                case 5: // Defend
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileDefending();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeSkelDefend.updateOnce(gameTime);
                    // Counterattacks when the block timer ends or when the defending collision
                    // check reports true. Because of ||, the second check only runs if updateTimer
                    // returned false, so the check can run twice in one frame.
                    if (updateTimer(gameTime) || checkForPlayerCollisionsWhileDefending())
                    {
                        swishNoise();
                        axeSkelAttack.reset();
                        getClosestPlayer();
                        // pos2.X is snapped to ±1 here as well, so a later throw from state 6 gets
                        // a unit horizontal direction.
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        timer = 1000f;
                        state = 4;
                        // The dash sets velocity.X straight to ±attackMax.X towards the player.
                        // For example, distance.X = -80 gives velocity.X = -15; with distance.X
                        // exactly 0 it dashes left.
                        velocity.X = distance.X > 0f ? attackMax.X : -attackMax.X;
                        orientate();
                    }
                    break;
                // The throw and post-throw wait are the same as in the behaviourState 0 table.
                case 6: // Attack projectile
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (axeSkelAttack.updateOnce(gameTime))
                    {
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2((float)collisionRect.Center.X, (float)collisionRect.Center.Y), pos2);
                        timer = 1000f;
                        state = 7;
                    }
                    break;
                case 7: // Idle post attack
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 3;
                        timer = 5000f;
                    }
                    break;
                // Parried and injured both end in idle, parried with timer 1000.
                case 18: // Parried
                    checkForPlayerCollisions();
                    axeSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                        timer = 1000f;
                    }
                    break;
                case 19: // Injured
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!invulnerable)
                    {
                        state = 2;
                    }
                    break;
                // Dead fades out and deactivates, as in the other tables.
                case 20: // Dead
                    axeSkelDead.updateOnce(gameTime);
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

        /// <summary>
        /// The most aggressive table. Both spawn states start walking, a block always ends in a
        /// dash that returns to walking, and recovering from injury retaliates at once with a dash
        /// or a throw.
        /// </summary>
        private void updateAxeSkeleton3(GameTime gameTime)
        {
            /* ------------------------------------------------------
             * Summary:
             * This method updates the axe skeleton by checking on
             * timers/collisions to move between states, updates 
             * movement accordingly and updates the animation.
             * This update method is run when the skeleton 
             * is in behaviourState 2.
             * ---------------------------------------------------*/
            switch (state)
            {
                case 0: // Fading in
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        // pos2.Y is cleared here and wherever this table sets a direction, so
                        // walking input and thrown axes have no vertical part.
                        pos2.Y = 0f;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                // Unlike the first two tables, state 1 runs the same start-up as state 0 and
                // begins walking.
                case 1: // Fading in
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        pos2.Y = 0f;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 2: // Idle
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // The order is reversed from the first two tables: updateTimer is called
                    // before isOnFloor is tested, so it runs even while the skeleton is airborne.
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        if (updateTimer3(gameTime))
                        {
                            timer3 = random.Next(2500, 5000);
                            swishNoise();
                            axeSkelAttack.reset();
                            state = 6;
                        }
                        else
                        {
                            state = 3;
                        }
                    }
                    break;
                case 3: // Random walk
                    boneNoiseSmall(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    if (actualCollisionDistance.X != 0f)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!isOnFloor || updateTimer3(gameTime))
                    {
                        state = 2;
                        timer = 1000f;
                    }
                    else
                    {
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        if (((distance.X > 0f && flip == SpriteEffects.None) ||
                            (distance.X < 0f && flip == SpriteEffects.FlipHorizontally)) &&
                            Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            if (Game1.players[playerIndex].isAttacking)
                            {
                                axeSkelDefend.reset();
                                timer = 500f;
                                state = 5;
                            }
                    }
                    break;
                // Melee dash as in the behaviourState 1 table, but when updateTimer reports done
                // it resumes walking instead of idling.
                case 4: // Attack melee
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeSkelAttack.updateOnce(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 3;
                    }
                    break;
                case 5: // Defend
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileDefending();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeSkelDefend.updateOnce(gameTime);
                    // Same counterattack trigger as behaviourState 1, with pos2.Y also cleared
                    // before the dash.
                    if (updateTimer(gameTime) || checkForPlayerCollisionsWhileDefending())
                    {
                        swishNoise();
                        axeSkelAttack.reset();
                        getClosestPlayer();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        pos2.Y = 0f;
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        timer = 1000f;
                        state = 4;
                        velocity.X = distance.X > 0f ? attackMax.X : -attackMax.X;
                        orientate();
                    }
                    break;
                case 6: // Attack projectile
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (axeSkelAttack.updateOnce(gameTime))
                    {
                        // The small axe projectile is spawned with pos2 as its direction.
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeSmall, index, new Vector2((float)collisionRect.Center.X, (float)collisionRect.Center.Y), pos2);
                        timer = 1000f;
                        state = 7;
                    }
                    break;
                case 7: // Idle post attack
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 3;
                        timer = 5000f;
                    }
                    break;
                // Parried returns to idle without setting timer, unlike the first two tables.
                case 18: // Parried
                    checkForPlayerCollisions();
                    axeSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                    }
                    break;
                case 19: // Injured
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // Retaliation once invulnerability ends: if the player is within 75% of the
                    // horizontal range (225 of 300) and within the vertical range, it dashes.
                    // Otherwise it re-arms timer3 and throws. Example: a player 250 away
                    // horizontally gets a throw; at 200 away it gets a dash.
                    if (!invulnerable)
                    {
                        getClosestPlayer();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        pos2.Y = 0f;
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        if (Math.Abs(distance.X) < attackRange.X * 0.75f && Math.Abs(distance.Y) < attackRange.Y)
                        {
                            swishNoise();
                            axeSkelAttack.reset();
                            timer = 1000f;
                            state = 4;
                            velocity.X = distance.X > 0f ? attackMax.X : -attackMax.X;
                            orientate();
                        }
                        else
                        {
                            timer3 = random.Next(2500, 5000);
                            swishNoise();
                            axeSkelAttack.reset();
                            state = 6;
                            // orientateToTarget is called before the throw, so the skeleton turns
                            // before axeSkelAttack plays out in state 6.
                            orientateToTarget();
                        }
                    }
                    break;
                case 20: // Dead
                    axeSkelDead.updateOnce(gameTime);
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

        /// <summary>
        /// Every draw uses pos1, flip, color and scale. Any state outside 0 to 7 and 18 to 20
        /// matches no case and draws nothing that frame.
        /// </summary>
        private void drawAxeSkeleton(SpriteBatch sb)
        {
            /* ---------------------------------------------
             * Summary:
             * This method draws the correct animation 
             * based on the skeletons current behaviour 
             * state.
             * -------------------------------------------*/
            switch (state)
            {
                // Both fade-in states show the walk animation, which the spawn states advance with
                // update.
                case 0: // Fading in
                    axeSkelWalk.draw(sb, pos1, flip, color, scale);
                    break;
                case 1: // Fading in
                    axeSkelWalk.draw(sb, pos1, flip, color, scale);
                    break;
                case 2: // Idle
                    axeSkelStand.draw(sb, pos1, flip, color, scale);
                    break;
                case 3: // Walking around
                    axeSkelWalk.draw(sb, pos1, flip, color, scale);
                    break;
                case 4: // Attacking melee
                    axeSkelAttack.draw(sb, pos1, flip, color, scale);
                    break;
                case 5: // Defend
                    axeSkelDefend.draw(sb, pos1, flip, color, scale);
                    break;
                case 6: // Attack projectile
                    axeSkelAttack.draw(sb, pos1, flip, color, scale);
                    break;
                // State 7 keeps showing the attack animation, not the standing one.
                case 7: // Idle (post attack)
                    axeSkelAttack.draw(sb, pos1, flip, color, scale);
                    break;
                case 18: // Parried
                    axeSkelParried.draw(sb, pos1, flip, color, scale);
                    break;
                case 19: // Injured
                    axeSkelHit.draw(sb, pos1, flip, color, scale);
                    break;
                case 20: // Dead
                    axeSkelDead.draw(sb, pos1, flip, color, scale);
                    break;
            }
        }

        /// <summary>
        /// Same geometry as the small skeleton at scale 1, so every rectangle is about twice the
        /// size. It is flagged as a boss, walks at 5 instead of 10, and its attack parameters do
        /// not pick a behaviourState.
        /// </summary>
        private void reallocateAxeSkeletonLarge(Vector2 Position)
        {
            /* --------------------------------------------------
             * Summary:
             * This method initialises all the fields for an 
             * axe skeleton of Large size.
             * ------------------------------------------------*/
            boss = true;
            active = true;
            isTarget = true;
            setColor(0);
            scale = 1;
            // With a 200 by 200 frame at scale 1, pos1 = Position - (100, 100), and the bounding
            // box is 200 by 200.
            pos1.X = Position.X - axeSkelWalk.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - axeSkelWalk.frameHeight * 0.5f * scale;
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(axeSkelWalk.frameWidth * scale), (int)(axeSkelWalk.frameHeight * scale));
            collisionScaleX = 0.4f;
            collisionScaleY = 0.66f;
            // Same 40% by 66% inset as the small variant. With a 200 by 200 bounding box the
            // collision box is 80 wide and about 132 tall.
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2)), (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2)), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            blocksRight = collisionRect.Width / Gameplay.BLOCKWIDTH + 2;
            blocksDown = collisionRect.Height / Gameplay.BLOCKWIDTH + 2;
            state = 0;
            behaviourState = 0;
            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 5f;
            movementMax.Y = 0f;
            // Must follow the rectangle set-up, since attackRect and attackRange.Y are computed
            // from these rectangles.
            setAxeSkeletonLargeAttackParameters();
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;
        }

        /// <summary>
        /// Same horizontal range, attack speed and attack box proportions as the small variant.
        /// boundingRect is about twice as tall at scale 1, so attackRange.Y and the attack box
        /// roughly double too.
        /// </summary>
        private void setAxeSkeletonLargeAttackParameters()
        {
            /* ----------------------------------------------
             * Summary:
             * This sets all the parameters for the enemy 
             * during battle (speed, range, damage, 
             * health etc.)
             * --------------------------------------------*/
            attackMax.X = 15f;
            attackMax.Y = 0f;
            attackRange.X = 300f;
            attackRange.Y = boundingRect.Height;
            attackRect = new Rectangle(collisionRect.X, collisionRect.Y, (int)(boundingRect.Width * 0.2f), (int)(collisionRect.Height * 0.5f));
            attackRect.X = flip == SpriteEffects.None ? collisionRect.Right : collisionRect.X - attackRect.Width;
            attackRect.Y = collisionRect.Center.Y;
            // Large skeleton stats are 10 health and 5 melee damage.
            health = 10;
            meleeDamage = 5;
            baseDamage = 1;
        }

        private void updateAxeSkeletonLarge(GameTime gameTime)
        {
            /* ------------------------------------------------------
             * Summary:
             * This method updates the axe skeleton by checking on
             * timers/collisions to move between states, updates 
             * movement accordingly and updates the animation.
             * This update method is run when the skeleton 
             * is "large"
             * ---------------------------------------------------*/
            updateAxeSkeletonAttackRect();
            // Follows the behaviourState 2 table, but with the large bone noise and the large
            // thrown axe, and with state 7 handled differently.
            switch (state)
            {
                case 0: // Fading in
                    boneNoiseLarge(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        pos2.Y = 0f;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 1: // Fading in
                    boneNoiseLarge(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        pos2.Y = 0f;
                        orientateToTarget();
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 2: // Idle
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    // As in the behaviourState 2 table, updateTimer runs before isOnFloor is
                    // tested.
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        if (updateTimer3(gameTime))
                        {
                            timer3 = random.Next(2500, 5000);
                            swishNoise();
                            axeSkelAttack.reset();
                            state = 6;
                        }
                        else
                        {
                            state = 3;
                        }
                    }
                    break;
                case 3: // Walking
                    boneNoiseLarge(gameTime);
                    axeSkelWalk.update(gameTime);
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    if (actualCollisionDistance.X != 0f)
                    {
                        pos2.X = -pos2.X;
                        orientateToTarget();
                    }
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!isOnFloor || updateTimer3(gameTime))
                    {
                        state = 2;
                        timer = 1000f;
                    }
                    else
                    {
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        if (((distance.X > 0f && flip == SpriteEffects.None) ||
                            (distance.X < 0f && flip == SpriteEffects.FlipHorizontally)) &&
                            Math.Abs(distance.X) < attackRange.X && Math.Abs(distance.Y) < attackRange.Y)
                            if (Game1.players[playerIndex].isAttacking)
                            {
                                axeSkelDefend.reset();
                                timer = 500f;
                                state = 5;
                            }
                    }
                    break;
                case 4: // Attack melee
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeSkelAttack.updateOnce(gameTime);
                    // After the dash it resumes walking rather than idling.
                    if (updateTimer(gameTime))
                    {
                        state = 3;
                    }
                    break;
                case 5: // Defend
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileDefending();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    axeSkelDefend.updateOnce(gameTime);
                    if (updateTimer(gameTime) || checkForPlayerCollisionsWhileDefending())
                    {
                        swishNoise();
                        axeSkelAttack.reset();
                        getClosestPlayer();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        pos2.Y = 0f;
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        timer = 1000f;
                        state = 4;
                        velocity.X = distance.X > 0f ? attackMax.X : -attackMax.X;
                        orientate();
                    }
                    break;
                case 6: // Attack Projectile
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisionsWhileAttacking();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (axeSkelAttack.updateOnce(gameTime))
                    {
                        // Throws the large axe projectile instead of the small one, from the
                        // collision centre along pos2.
                        Game1.enemyEngine.addProjectileEnemy(ID.enemyThrowingAxeLarge, index, new Vector2((float)collisionRect.Center.X, (float)collisionRect.Center.Y), pos2);
                        timer = 1000f;
                        state = 7;
                    }
                    break;
                // After a throw the skeleton stays here, still and drawn with the attack
                // animation, because this case has no timer exit. projectileReturned is the method
                // that moves a living large skeleton back to walking.
                case 7: // Idle post attack
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    break;
                case 18: // parried
                    checkForPlayerCollisions();
                    axeSkelParried.updateOnce(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime))
                    {
                        state = 2;
                    }
                    break;
                case 19: // injured
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (!invulnerable)
                    {
                        getClosestPlayer();
                        pos2.X = pos2.X > 0f ? 1 : -1;
                        pos2.Y = 0f;
                        distance.X = Game1.players[playerIndex].centre.X - collisionRect.Center.X;
                        distance.Y = Game1.players[playerIndex].centre.Y - collisionRect.Center.Y;
                        // Same retaliation rule as the behaviourState 2 table: a dash within 75%
                        // of the horizontal range, otherwise a throw with timer3 re-armed.
                        if (Math.Abs(distance.X) < attackRange.X * 0.75f && Math.Abs(distance.Y) < attackRange.Y)
                        {
                            swishNoise();
                            axeSkelAttack.reset();
                            timer = 1000f;
                            state = 4;
                            velocity.X = distance.X > 0f ? attackMax.X : -attackMax.X;
                            orientate();
                        }
                        else
                        {
                            timer3 = random.Next(2500, 5000);
                            swishNoise();
                            axeSkelAttack.reset();
                            state = 6;
                            orientateToTarget();
                        }
                    }
                    break;
                case 20: // dead
                    axeSkelDead.updateOnce(gameTime);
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

        /// <summary>
        /// Only acts while health is above zero, so a skeleton whose health has run out keeps its
        /// current state. updateAxeSkeletonLarge has no exit from state 7 of its own, and this
        /// method supplies one.
        /// </summary>
        private void projectileReturned()
        {
            if (health > 0)
            {
                // Only the large axe skeleton reacts, by going back to walking with timer at 5000.
                // The large axe ogre and every other value leave state and timer untouched.
                switch (reference)
                {
                    case ID.axeSkeletonLarge:
                        state = 3;
                        timer = 5000;
                        break;

                    case ID.axeOgreLarge:
                        break;
                }
            }
        }
    }
}
