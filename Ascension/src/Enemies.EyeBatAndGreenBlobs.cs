/*
 * Runs two enemy kinds inside the shared Enemies class: a flying eye bat and a green blob that
 * comes in a large and a small size. Each kind has an update method that runs a per-frame switch
 * on the shared state field and calls the class's movement, collision, timer and fade helpers. A
 * matching draw method picks a sprite or animation from the same state value, so update and draw
 * must agree on state numbers. The reallocate methods reset position, collision boxes, speed
 * limits and health to reuse an enemy slot. A large blob also rolls behaviourState to pick one of
 * five jump behaviours, two of which split into small blobs through Game1.enemyEngine when they
 * die.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;

namespace Ascension
{
    public partial class Enemies
    {
        /// <summary>
        /// Runs one frame of the eye bat. States 0 and 1 fade in, 2 drifts until its timer ends, 3
        /// pursues the nearest player, 4 wanders in a random heading, and 20 falls and fades out.
        /// updateInvulnerability runs first on every frame, before the state switch, so it ticks in
        /// every state including dying.
        /// </summary>
        void updateEyeBat(GameTime gameTime)
        {
            updateInvulnerability(gameTime);
            switch (state)
            {
                case 0://fading in
                    flapWing(gameTime);
                    eyebatFlyInstance.update(gameTime);
                    // During fade-in the movement target is Vector2.Zero, while pursuit and
                    // wandering pass pos2 instead.
                    updateFlyerMovement(gameTime, Vector2.Zero);
                    // State 0 differs from state 1 by adding start-of-life invulnerability and a
                    // random heading. After fading in it wanders in state 4 on a timer from
                    // random.Next(500, 2000); a roll of 1200, for example, delays the first look
                    // for a player by that much.
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        orientateToTarget();
                        state = 4;
                        timer = random.Next(500, 2000);
                    }
                    break;
                // Fades in like state 0 but keeps the current heading, skips invulnerability and
                // goes straight to state 2 with timer 0.
                case 1:
                    flapWing(gameTime);
                    eyebatFlyInstance.update(gameTime);
                    updateFlyerMovement(gameTime, Vector2.Zero);
                    if (fadeIn(5))
                    {
                        state = 2;
                        timer = 0;
                    }
                    break;
                case 2:

                    flapWing(gameTime);
                    eyebatFlyInstance.update(gameTime);
                    // Vector2.Zero as the target leaves the bat carrying whatever velocity it
                    // already has, while collisions, rebounds, bounds and player contact are still
                    // checked each frame.
                    updateFlyerMovement(gameTime, Vector2.Zero);
                    collisionDetectionFlyer();
                    reboundFlyer();
                    checkOutOfBounds(gameTime);
                    checkForPlayerCollisions();
                    // When the timer ends the bat switches to pursuit and picks the closest
                    // player. Only if checkPathClear succeeds does it get an immediate burst:
                    // velocity becomes pos2 scaled per axis by movementMax. For example, pos2
                    // (0.6, -0.8) with movementMax (20, 20) gives (12, -16).
                    if (updateTimer(gameTime))
                    {
                       state = 3;
                       getClosestPlayer();
                       if (checkPathClear())
                       {
                           velocity = pos2 * movementMax;
                       }
                    }
                    break;
                case 3://pursuiting
                    flapWing(gameTime);
                    eyebatFlyInstance.update(gameTime);
                    // trackPlayer runs before updateFlyerMovement, so the movement step receives
                    // the pos2 that trackPlayer has just left for this frame.
                    trackPlayer();
                    updateFlyerMovement(gameTime, pos2);
                    collisionDetectionFlyer();
                    reboundFlyer();
                    checkOutOfBounds(gameTime);
                    checkForPlayerCollisions();
                    // marker counts frames with a nonzero collision distance and is not cleared on
                    // clear frames. Six such frames in total, not necessarily in a row, make the
                    // bat give up pursuit and wander in state 4 on a timer from random.Next(1000,
                    // 2000).
                    if (actualCollisionDistance != Vector2.Zero)
                    {
                        marker++;
                        if (marker > 5)
                        {
                            marker = 0;
                            getRandomDirection();
                            timer = random.Next(1000, 2000);
                            state = 4;
                        }
                    }
                    // orientate runs last in states 3 and 4, after this frame's movement and
                    // rebound have been applied.
                    orientate();
                    break;
                case 4:
                    //floating aimlessly
                    flapWing(gameTime);
                    // On the frame the wander timer ends, the bat does no movement. It picks the
                    // closest player and returns to state 2 with timer 1000 when checkPathClear
                    // succeeds, or 0 when it fails. State 2 then decides on pursuit when its own
                    // timer ends.
                    if (updateTimer(gameTime))
                    {
                        getClosestPlayer();
                        if (checkPathClear())
                        {
                            timer = 1000;
                            
                        }
                        else
                        {
                            timer = 0;
                        }
                        state = 2;
                    }
                    else
                    {
                        // Only frames where the wander timer is still running move the bat toward
                        // pos2 and run collision, bounds and player checks.
                        eyebatFlyInstance.update(gameTime);
                        updateFlyerMovement(gameTime, pos2);
                        collisionDetectionFlyer();
                        reboundFlyer();
                        checkOutOfBounds(gameTime);
                        checkForPlayerCollisions();
                        
                    }
                    orientate();
                    break;
                // Dying: drag and gravity act with no collision or player checks. Once fadeOut(5)
                // returns true the slot is marked inactive.
                case 20:
                    applyDragX(gameTime);
                    applyGravity(gameTime);
                    if (fadeOut(5))
                    {
                        active = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws by the same state numbers as updateEyeBat. Fade-in states 0 and 1 draw unflipped
        /// and pass the color field. States 2 to 4 use flip and the overload without a color. State
        /// 20 draws the static eyeBatDead texture. Any other state value draws nothing.
        /// </summary>
        void drawEyeBat(SpriteBatch sb)
        {
             switch(state)
            {
            
                case 0:
                    eyebatFlyInstance.draw(sb, pos1, SpriteEffects.None,color);
                    break;
                case 1:
                    eyebatFlyInstance.draw(sb, pos1, SpriteEffects.None, color);
                    break;
                
                case 2:
                    eyebatFlyInstance.draw(sb, pos1, flip);
                    break;
                case 3:
                    eyebatFlyInstance.draw(sb, pos1, flip);
                    break;
                case 4:
                    eyebatFlyInstance.draw(sb, pos1, flip);
                    break;
                case 20:
                    // SpriteBatch's full overload with a null source rectangle draws the whole
                    // texture, with no rotation, the origin at the top-left so pos1 matches the
                    // live sprite's corner, scale 1 and layer depth 0.
                    sb.Draw(eyeBatDead, pos1, null, color, 0, Vector2.Zero, 1, flip, 0);
                    break;
               
            
            }
        }

        /// <summary>
        /// Resets a pooled slot as a large blob centred on Position. Half a scaled frame is
        /// subtracted on each axis, so a 64x48 frame at scale 1 around (300, 200) puts pos1 at
        /// (268, 176). Every field a previous occupant of the slot could have left behind is set
        /// here, except marker, timer and hitHead.
        /// </summary>
        void reallocateGreenBlobLarge(Vector2 Position)
        {
            active = true;
            isTarget = true;
            setColor(0);
            
            scale = 1;
            pos1.X = Position.X - greenBlobMoveInstance.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - greenBlobMoveInstance.frameHeight * 0.5f * scale;
            // boundingRect covers the whole scaled frame. collisionRect keeps 60% of it on each
            // axis, inset evenly by 20% per side. A 64-wide frame gives width 38 (38.4 truncated)
            // starting at pos1.X + 12.8, truncated by the int cast.
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(greenBlobMoveInstance.frameWidth * scale), (int)(greenBlobMoveInstance.frameHeight * scale));
            collisionScaleX = 0.6f;
            collisionScaleY = 0.6f;
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2)), (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2)), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            
            // The spans are the whole blocks the collision box covers plus one, with a floor of 2.
            // If BLOCKWIDTH were 32, a 38-pixel width gives 38 / 32 = 1, plus 1 = 2. A width under
            // one block gives 0 + 1 = 1, which the check below raises to 2.
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 1;
            if (blocksRight <= 1)
            {
                blocksRight ++;
            }
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 1;
            if (blocksDown <= 1)
            {
                blocksDown ++;
            }

            // Speed limits are 20 on both axes. velocity and pos2 start at zero, so the new blob
            // carries no motion or heading from the slot's last enemy.
            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 20;
            movementMax.Y = 20;
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;
            state = 0;
            // Large blobs start with 3 health, against 1 for small ones.
            health = 3;
            meleeDamage = 1;
            baseDamage = 1;
            // random.Next(0, 5) yields 0 to 4, one value per case of updateGreenBlobLarge. It is
            // chosen once here and fixes which jump behaviour this blob runs.
            behaviourState = random.Next(0, 5);
        }

        /// <summary>
        /// Dispatches each frame to one of five state machines by behaviourState. A value outside 0
        /// to 4 runs no update at all.
        /// </summary>
        void updateGreenBlobLarge(GameTime gameTime)
        {
            switch(behaviourState)
            {
                case 0:
                    updateGreenBlobLargeBehaviour1(gameTime);
                    break;
                case 1:
                    updateGreenBlobLargeBehaviour2(gameTime);
                    break;
                case 2:
                    updateGreenBlobLargeBehaviour3(gameTime);
                    break;
                case 3:
                    updateGreenBlobLargeBehaviour4(gameTime);
                    break;
                case 4:
                    updateGreenBlobLargeBehaviour5(gameTime);
                    break;
            }
        }

        /// <summary>
        /// All five behaviours share one loop: 3 waits still, 4 plays the jump windup once, and 5
        /// is airborne. Landing leads to 2, which crawls on a random timer, and 2 returns to 3 with
        /// timer 1000. This variant always calls jump(false) and uses a random heading of full
        /// horizontal strength.
        /// </summary>
        void updateGreenBlobLargeBehaviour1(GameTime gameTime)
        {//standard walking, bounces off walls - doesnt turn
            updateInvulnerability(gameTime);
            switch (state)
            {
                case 0:
                    greenBlobMoveInstance.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    squelchLargeBlob(0);
                    if (fadeIn(5))
                    {
                        setIntialInvulnerabilty();
                        getRandomDirection();
                        // pos2.X is forced to exactly 1 or -1, so the jump speed pos2.X * 6 is
                        // always plus or minus 6. A random X of 0 (or anything not above 0)
                        // becomes -1.
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        orientateToTarget();
                        state = 3;
                        // Timer 0 lets state 3 hand over to the windup as soon as updateTimer and
                        // isOnFloor both allow.
                        timer = 0;
                    }
                    break;
                case 1:
                    greenBlobMoveInstance.update(gameTime);
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    squelchLargeBlob(0);
                    if (fadeIn(5))
                    {
                        getRandomDirection();
                        orientateToTarget();
                        pos2.X = pos2.X > 0 ? 1 : -1;
                        state = 3;
                        timer = 0;
                    }
                    break;
                case 2:
                    greenBlobMoveInstance.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    squelchLargeBlob(0);
                    // A horizontal collision with a non-negative vertical distance flips pos2.X
                    // and re-faces the blob, so its crawl reverses at walls.
                    if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                    {
                        pos2.X *= -1;
                        orientateToTarget();
                    }
                    checkOutOfBounds(gameTime);
                    // updateTimer comes first in the &&, so it is called every frame. The change
                    // to state 3 also needs isOnFloor, so a blob that is off the ground when its
                    // timer ends waits until it lands.
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        
                        state = 3;
                        timer = 1000;
                       
                    }
                    break;
                case 3:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        // The jump animation is reset before entering state 4, so its updateOnce
                        // starts a fresh run of the windup.
                        greenBlobJumpInstance.reset();
                        state = 4;
                    }
                    break;
                case 4:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(1);
                    // updateOnce returning true ends the windup. Only then does the blob leave the
                    // ground, with velocity.X of pos2.X * 6, e.g. 6 for pos2.X = 1. hitHead is
                    // cleared afterwards so it starts fresh for the next airborne phase.
                    if (greenBlobJumpInstance.updateOnce(gameTime))
                    {
                        state = 5;
                        jump(false);
                        velocity.X = pos2.X * 6;
                        hitHead = false;
                    }
                    break;
                case 5:
                    // In the air pos2 is the movement target. A wall hit plays squelch slot 2 and
                    // reverses pos2.X, so the blob bounces back.
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                    {
                        squelchLargeBlob(2);
                        pos2.X *= -1;
                        orientateToTarget();
                    }
                    checkOutOfBounds(gameTime);
                    // Landing plays squelch slot 3 and returns to crawling on a timer from
                    // random.Next(500, 2500).
                    if (isOnFloor)
                    {
                        squelchLargeBlob(3);
                        state = 2;
                        timer = random.Next(500, 2500);
                    }
                    break;
                // Dying keeps walker movement and collision, so the body stays on the level
                // geometry while fadeOut(5) runs; then the slot goes inactive.
                case 20:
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

        /// <summary>
        /// Same loop as the first behaviour, but pos2.X is never forced to plus or minus 1. The
        /// jump's horizontal speed pos2.X * 6 therefore varies with the random heading, e.g. 0.5
        /// gives 3. Each time state 2 ends a fresh random heading is picked, and the jump passes
        /// hitHead to jump.
        /// </summary>
        void updateGreenBlobLargeBehaviour2(GameTime gameTime)
        {
            updateInvulnerability(gameTime);
            switch (state)
            {
                case 0:
                    greenBlobMoveInstance.update(gameTime);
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
                case 1:
                    greenBlobMoveInstance.update(gameTime);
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
                case 2:
                    greenBlobMoveInstance.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    squelchLargeBlob(0);
                    if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                    {
                        pos2.X *= -1;
                        orientateToTarget();
                    }
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        state = 3;
                        timer = 1000;
                        getRandomDirection();
                        orientateToTarget();
                    }
                    break;
                case 3:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        greenBlobJumpInstance.reset();
                        state = 4;
                    }
                    break;
                case 4:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(1);
                    if (greenBlobJumpInstance.updateOnce(gameTime))
                    {
                        state = 5;
                        // jump receives hitHead as it stood before this frame; clearing it
                        // afterwards means each jump only sees head hits from the airborne phase
                        // before it.
                        jump(hitHead);
                        velocity.X = pos2.X * 6;
                        hitHead = false;
                    }
                    break;
                case 5:
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                    {
                        squelchLargeBlob(2);
                        pos2.X *= -1;
                        orientateToTarget();
                    }
                    checkOutOfBounds(gameTime);
                    if (isOnFloor)
                    {
                        squelchLargeBlob(3);
                        state = 2;
                        timer = random.Next(500, 2500);
                    }
                    break;
                case 20:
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

        /// <summary>
        /// Aims at the nearest player instead of a random heading: when state 2 ends,
        /// getClosestPlayer sets pos2 and orientateToTarget faces it. In the air any horizontal
        /// collision reverses pos2.X, without the vertical test the first two behaviours use.
        /// </summary>
        void updateGreenBlobLargeBehaviour3(GameTime gameTime)
        {
            updateInvulnerability(gameTime);
            switch (state)
            {
                case 0:
                    greenBlobMoveInstance.update(gameTime);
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
                case 1:
                    greenBlobMoveInstance.update(gameTime);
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
                case 2:
                    greenBlobMoveInstance.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(0);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        state = 3;
                        timer = 1000;
                        getClosestPlayer();
                        orientateToTarget();
                      
                    }
                    break;
                case 3:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        greenBlobJumpInstance.reset();
                        state = 4;
                    }
                    break;
                case 4:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(1);
                    if (greenBlobJumpInstance.updateOnce(gameTime))
                    {
                        state = 5;
                        // The argument is true when hitHead is set or pos2.Y is zero or positive.
                        // With pos2 (0.7, -0.7) and no head hit it is false.
                        jump(hitHead || pos2.Y>=0);
                        velocity.X = pos2.X * 6;
                        hitHead = false;
                    }
                    break;
                case 5:
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    if (actualCollisionDistance.X != 0 )
                    {
                        squelchLargeBlob(2);
                        pos2.X *= -1;
                        orientateToTarget();
                    }
                    checkOutOfBounds(gameTime);
                    if (isOnFloor)
                    {
                        squelchLargeBlob(3);
                        state = 2;
                        timer = random.Next(500, 2500);
                    }
                    break;
                case 20:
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

        /// <summary>
        /// Player-seeking like the third behaviour, with marker counting airborne wall hits. Once
        /// the count passes 5, the next end of state 2 sets pos2.X to plus or minus 1 pointing away
        /// from the closest player and clears the count. On death it splits into two small blobs
        /// before fading.
        /// </summary>
        void updateGreenBlobLargeBehaviour4(GameTime gameTime)
        {
            updateInvulnerability(gameTime);
            switch (state)
            {
                case 0:
                    greenBlobMoveInstance.update(gameTime);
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
                case 1:
                    greenBlobMoveInstance.update(gameTime);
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
                case 2:
                    greenBlobMoveInstance.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(0);
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        state = 3;
                        timer = 1000;
                        getClosestPlayer();
                        // getClosestPlayer runs first, so the flip is relative to the player's
                        // side: pos2.X = 0.4 toward the player becomes -1.
                        if (marker > 5)
                        {
                            marker = 0;
                            pos2.X = pos2.X > 0 ? -1 : 1;
                        }
                        orientateToTarget();

                    }
                    break;
                case 3:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    
                    if (updateTimer(gameTime) && isOnFloor)
                    {
                        
                        greenBlobJumpInstance.reset();
                        state = 4;
                    }
                    break;
                case 4:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(1);
                    if (greenBlobJumpInstance.updateOnce(gameTime))
                    {
                        state = 5;
                        jump(hitHead || pos2.Y >= 0);
                        velocity.X = pos2.X * 6;
                        hitHead = false;
                    }
                    break;
                case 5:
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    if (actualCollisionDistance.X != 0 )
                    {
                        squelchLargeBlob(2);
                        pos2.X *= -1;
                        orientateToTarget();
                        // Each airborne wall hit adds one to marker. The count survives landings
                        // and is read when state 2 ends.
                        marker++;
                    }
                    checkOutOfBounds(gameTime);
                    if (isOnFloor)
                    {
                        squelchLargeBlob(3);
                        state = 2;
                        timer = random.Next(500, 2500);
                    }
                    break;
                case 20:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    // State 20 lasts a single frame. It reuses marker as the number of small blobs
                    // to spawn (2), overwriting any bounce count, and moves to state 21 with a
                    // 1000 wait.
                    timer = 1000;
                    marker = 2;
                    state = 21;
                    break;
                case 21:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    // When the wait ends with marker above zero, marker small blobs are added and
                    // marker drops to 0. Another 1000 wait starts, so the spawn happens once.
                    // After that, frames where updateTimer returns true call fadeOut(5) until it
                    // returns true and the slot is freed.
                    if (updateTimer(gameTime))
                    {
                        if(marker > 0)
                        {
                            for(int i =0;i<marker; i++)
                            {
                                // Every child gets the same point, the centre of this blob's
                                // collision box, and the loop runs marker times.
                                Game1.enemyEngine.add(ID.greenBlobSmall, new Vector2(collisionRect.Center.X, collisionRect.Center.Y));
                            }
                            marker = 0;
                            timer = 1000;
                            squelchLargeBlob(3);
                            GameSoundEffects.spawnBabyBlob.Play();
                        }
                        else if (fadeOut(5))
                        {
                            active = false;
                        }

                    }
                    break;


            }
        }

        /// <summary>
        /// Matches the fourth behaviour step for step, except that death sets marker to 4, so it
        /// splits into four small blobs.
        /// </summary>
        void updateGreenBlobLargeBehaviour5(GameTime gameTime)
        {
            updateInvulnerability(gameTime);
            switch (state)
            {
                case 0:
                    greenBlobMoveInstance.update(gameTime);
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
                case 1:
                    greenBlobMoveInstance.update(gameTime);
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
                case 2:
                    greenBlobMoveInstance.update(gameTime);
                    checkForPlayerCollisions();
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(0);
                    if (updateTimer(gameTime) && isOnFloor)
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
                case 3:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    if (updateTimer(gameTime) && isOnFloor)
                    {

                        greenBlobJumpInstance.reset();
                        state = 4;
                    }
                    break;
                case 4:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);
                    squelchLargeBlob(1);
                    if (greenBlobJumpInstance.updateOnce(gameTime))
                    {
                        state = 5;
                        jump(hitHead || pos2.Y >= 0);
                        velocity.X = pos2.X * 6;
                        hitHead = false;
                    }
                    break;
                case 5:
                    updateWalkerMovement(gameTime, pos2);
                    checkForPlayerCollisions();
                    collisionDetectionWalker();
                    reboundWalker();
                    if (actualCollisionDistance.X != 0)
                    {
                        squelchLargeBlob(2);
                        pos2.X *= -1;
                        orientateToTarget();
                        marker++;
                    }
                    checkOutOfBounds(gameTime);
                    if (isOnFloor)
                    {
                        squelchLargeBlob(3);
                        state = 2;
                        timer = random.Next(500, 2500);
                    }
                    break;
                case 20:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    timer = 1000;
                    // Four children here against two in the fourth behaviour; any bounce count in
                    // marker is overwritten.
                    marker = 4;
                    state = 21;
                    break;
                case 21:
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    collisionDetectionWalker();
                    reboundWalker();
                    if (updateTimer(gameTime))
                    {
                        if (marker > 0)
                        {
                            for (int i = 0; i < marker; i++)
                            {
                                Game1.enemyEngine.add(ID.greenBlobSmall, new Vector2(collisionRect.Center.X, collisionRect.Center.Y));
                            }
                            marker = 0;
                            timer = 1000;
                            squelchLargeBlob(3);
                            GameSoundEffects.spawnBabyBlob.Play();
                        }
                        else if (fadeOut(5))
                        {
                            active = false;
                        }

                    }
                    break;

            }
        }

        /// <summary>
        /// Serves both blob sizes, since every branch passes scale, color and flip. Crawl and
        /// fade-in states 0 to 2 play the move animation, and waiting state 3 shows the still
        /// texture. Windup and airborne states 4 and 5 play the jump animation, and dying states 20
        /// and 21 show greenBlobDead. Other state values draw nothing.
        /// </summary>
        void drawGreenBlob(SpriteBatch sb)
        {
            switch (state)
            {

                case 0:
                    greenBlobMoveInstance.draw(sb, pos1, flip, color, scale);
                    break;
                case 1:
                    greenBlobMoveInstance.draw(sb, pos1, flip, color, scale);
                    break;

                case 2:
                    greenBlobMoveInstance.draw(sb, pos1, flip, color, scale);
                    break;
                case 3:
                    // Same full-texture overload as the eye bat's dead sprite, but with the blob's
                    // scale so a small blob's still frame is drawn at half size.
                    sb.Draw(greenBlobStill, pos1, null, color,0, Vector2.Zero, scale, flip, 0);
                    break;
                case 4:
                    greenBlobJumpInstance.draw(sb, pos1, flip, color, scale);
                    break;
                case 5:
                    greenBlobJumpInstance.draw(sb, pos1, flip, color, scale);
                    break;
                case 20:
                    sb.Draw(greenBlobDead, pos1, null, color, 0, Vector2.Zero, scale, flip, 0);
                    break;
                case 21:
                    sb.Draw(greenBlobDead, pos1, null, color, 0, Vector2.Zero, scale, flip, 0);
                    break;


            }
        }
        /// <summary>
        /// Plays one of four squelch sounds chosen by selection. Slot 0 is used while crawling or
        /// fading in, 1 during the jump windup, 2 on an airborne wall hit, and 3 on landing or
        /// splitting. An instance that is not Stopped is left alone, so calls made every frame
        /// neither restart nor overlap it. Other selection values play nothing.
        /// </summary>
        void squelchLargeBlob(int selection)
        {
            switch(selection)
            {
                case 0:
                    // The instances are reached through GameSoundEffects, so while one blob's
                    // squelch plays, any other blob's call for the same slot is skipped.
                    if (GameSoundEffects.squelch1.State == SoundState.Stopped)
                    {
                        // random.Next(-10, 1) gives -10 to 0, and dividing by 10f gives a pitch
                        // from -1.0 to 0.0 in steps of 0.1, e.g. -4 gives -0.4. Large blobs
                        // therefore sound at normal pitch or lower, and the pitch is set only when
                        // a new play starts.
                        GameSoundEffects.squelch1.Pitch = random.Next(-10, 1)/10f;
                        GameSoundEffects.squelch1.Play();

                    }
                    break;
                case 1:
                    if (GameSoundEffects.squelch2.State == SoundState.Stopped)
                    {
                        GameSoundEffects.squelch2.Pitch = random.Next(-10, 1)/10f;
                        GameSoundEffects.squelch2.Play();

                    }
                    break;
                case 2:
                    if (GameSoundEffects.squelch3.State == SoundState.Stopped)
                    {
                        GameSoundEffects.squelch3.Pitch = random.Next(-10, 1)/10f;
                        GameSoundEffects.squelch3.Play();

                    }
                    break;
                case 3:
                     if (GameSoundEffects.squelch4.State == SoundState.Stopped)
                    {
                        GameSoundEffects.squelch4.Pitch = random.Next(-10, 1)/10f;
                        GameSoundEffects.squelch4.Play();

                    }
                    break;
            }
        }

        /// <summary>
        /// Same four-slot scheme on the same instances as squelchLargeBlob, but with raised pitch.
        /// Because the instances are shared, a squelch started by either size blocks the other
        /// until it stops.
        /// </summary>
        void squelchSmallBlob(int selection)
        {
            switch(selection)
            {
                case 0:
                    if (GameSoundEffects.squelch1.State == SoundState.Stopped)
                    {
                        // random.Next(1, 11) gives 1 to 10, so the pitch runs from 0.1 to 1.0,
                        // e.g. 7 gives 0.7, always above the large blob's range.
                        GameSoundEffects.squelch1.Pitch = random.Next(1, 11)/10f;
                        GameSoundEffects.squelch1.Play();

                    }
                    break;
                case 1:
                    if (GameSoundEffects.squelch2.State == SoundState.Stopped)
                    {
                        GameSoundEffects.squelch2.Pitch = random.Next(1, 11)/10f;
                        GameSoundEffects.squelch2.Play();

                    }
                    break;
                case 2:
                    if (GameSoundEffects.squelch3.State == SoundState.Stopped)
                    {
                        GameSoundEffects.squelch3.Pitch = random.Next(1, 11)/10f;
                        GameSoundEffects.squelch3.Play();

                    }
                    break;
                case 3:
                     if (GameSoundEffects.squelch4.State == SoundState.Stopped)
                    {
                        GameSoundEffects.squelch4.Pitch = random.Next(1, 11)/10f;
                        GameSoundEffects.squelch4.Play();

                    }
                    break;
            }
        }
        /// <summary>
        /// Sets up a small blob from the large blob's move animation at half scale, centred on
        /// Position. With a 64x48 frame at scale 0.5 the sprite is 32x24, and pos1 sits 16 left of
        /// and 12 above Position.
        /// </summary>
        void reallocateGreenBlobSmall(Vector2 Position)
        {
            active = true;
            isTarget = true;
            setColor(0);
          
            scale = .5f;
            pos1.X = Position.X - greenBlobMoveInstance.frameWidth * 0.5f * scale;
            pos1.Y = Position.Y - greenBlobMoveInstance.frameHeight * 0.5f * scale;
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, (int)(greenBlobMoveInstance.frameWidth * scale), (int)(greenBlobMoveInstance.frameHeight * scale));
            collisionScaleX = 0.6f;
            collisionScaleY = 0.6f;
            // The collision box is again 60% of the scaled frame, inset 20% per side; a 32-wide
            // scaled frame gives width 19 (19.2 truncated).
            collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2)), (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2)), (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));

            // Here the span adds 2 instead of 1, so it is at least 2 for any non-negative width. A
            // 19-pixel collision width with a block width of 32 would give 0 + 2 = 2.
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 2;
            if (blocksRight <= 1)
            {
                blocksRight++;
            }
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 2;
            if (blocksDown <= 1)
            {
                blocksDown++;
            }

            acceleration = new Vector2(0.01f, 0.01f);
            movementMax.X = 20;
            // The vertical speed limit is 15, below the large blob's 20; horizontal stays at 20.
            movementMax.Y = 15;
            velocity = Vector2.Zero;
            pos2 = Vector2.Zero;
            state = 0;
            // Small blobs start with 1 health against 3 for large ones; damage values match the
            // large blob.
            health = 1;
            meleeDamage = 1;
            baseDamage = 1;
        }

    }

}
