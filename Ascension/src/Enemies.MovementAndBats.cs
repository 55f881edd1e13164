/*
 * Movement, collision and out-of-bounds handling for the enemy pool, plus the full behaviour of
 * the bat and setup of the eye bat. Each enemy kind moves by changing velocity and adding it
 * straight to pos1 (top-left of boundingRect), then a collision pass pushes pos1 back out of any
 * enemy-solid foreground block and records the push in actualCollisionDistance. The rebound
 * methods read that push to bounce, and the out-of-bounds methods wrap, reposition or deactivate
 * the enemy by arena type. The flags isOnFloor and isOnCeiling and the edges previousBottom and
 * previousTop carry over between frames, so a collision pass is expected after each movement step.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using MyFirstLibrary;

namespace Ascension
{
    public partial class Enemies
    {
        /// <summary>
        /// Finds which solid blocks the walker touches, pushes it out of the deepest one and
        /// decides whether it is standing on the floor. The order matters: rects are refreshed,
        /// blocks are scanned, pos1 is corrected once, rects are refreshed again, and only then is
        /// previousBottom stored for the next frame's exact-edge floor test.
        /// </summary>
        private void collisionDetectionWalker()
        {
            // Cleared each pass; only a block found below in this scan can set it again.
            isOnFloor = false;

            updateRectsWalker();
            // Reset so the largest-push comparison below starts from nothing; a frame with no
            // overlap leaves it zero, which reboundWalker and the bat's stuck counter read as "no
            // contact".
            actualCollisionDistance = Vector2.Zero;

            // setup 2 simple coordinates (similar to a camera) to avoid going through the whole list of blocks
            int[,] arrayCoords = new int[2, 2]
            {
                {(int)((collisionRect.X - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH), (int)((collisionRect.Y - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH)},
                {((int)((collisionRect.X - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH)) + this.blocksRight, ((int)((collisionRect.Y - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH)) + this.blocksDown}
            }; 

            // minimise distance to be travelled in detection phase
            // use coordinates to decide how many of the blocks list we should search
            for (int i = 0; i <= blocksRight; i++)
            {
                // The window is (blocksRight + 1) by (blocksDown + 1) cells, starting at the cell
                // holding collisionRect's top-left; with collisionRect.X at 100, block [0,0] at 0
                // and 32-pixel blocks, the first column is 100 / 32 = 3.
                for (int j = 0; j <= blocksDown; j++)
                {
                    // Window cells outside the grid are skipped, so an enemy near or beyond the
                    // arena edge does not index past foregroundBlocks.
                    if (((arrayCoords[0, 0] + i) >= 0) && ((arrayCoords[0, 0] + i) < Game1.blockEngine.getXDimension && ((arrayCoords[0, 1] + j) >= 0) && (arrayCoords[0, 1] + j) < Game1.blockEngine.getYDimension))
                    {
                        // Walkers collide with enemySolid blocks, which is a separate flag from
                        // the solid flag checkPathClear tests.
                        if (Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].enemySolid)
                        {
                            // determine if on floor
                            if ((this.collisionRect.Right > Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.X) && (this.collisionRect.X < Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Right))
                            {
                                // Exact equality with last frame's bottom edge means the enemy was
                                // resting on this block's top; jump lowers previousBottom by one
                                // so this test fails right after a jump.
                                if (previousBottom == Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Y)
                                {
                                    isOnFloor = true;
                                }
                            }

                            // find the distance determined by most costly step
                            if (Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Intersects(this.collisionRect))
                            {
                                // The depth vector is what gets added to pos1 below, so a negative
                                // Y moves the enemy up out of a block underneath and a positive Y
                                // moves it down from a block above.
                                Vector2 mtd = this.collisionRect.GetIntersectionDepth(Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect);

                                // we only wish to store the most costly collision
                                if (mtd.Length() > actualCollisionDistance.Length())
                                {
                                    // Only one axis of the depth is kept per block: the shallower
                                    // one, which is the cheaper way out; for a depth of (10, -3)
                                    // the Y axis wins and pos1.Y moves up by 3.
                                    float depthX = Math.Abs(mtd.X);
                                    float depthY = Math.Abs(mtd.Y);

                                    // Ties go to the X branch, so an exact corner overlap is
                                    // resolved sideways.
                                    if (depthY < depthX)
                                    {
                                        // point of reference can be moved
                                        if (previousBottom <= Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Y)
                                        {
                                            // A vertical push from a block whose top was at or
                                            // below last frame's bottom means the enemy fell onto
                                            // it this frame, so it lands even though the
                                            // exact-edge test above did not match.
                                            isOnFloor = true;
                                        }

                                        // Later deeper blocks overwrite this axis, but the other
                                        // axis may keep a value from an earlier block, so the
                                        // final correction can have both X and Y set.
                                        this.actualCollisionDistance.Y = mtd.Y;
                                    }
                                    else
                                    {
                                        this.actualCollisionDistance.X = mtd.X;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The correction is applied once after the whole scan, not per block.
            pos1.X = pos1.X + this.actualCollisionDistance.X;
            pos1.Y = pos1.Y + this.actualCollisionDistance.Y;

            updateRectsWalker();
            // Stored after the second refresh so it is the corrected bottom edge, ready for the
            // next pass's equality test.
            previousBottom = collisionRect.Bottom;
        }

        /// <summary>
        /// Bounces the walker off whatever the last collision pass pushed it out of, halving the
        /// speed on each bounce; a horizontal speed of 8 becomes -4.
        /// </summary>
        private void reboundWalker()
        {
            // A sideways push reverses X unless the same pass also pushed it up (negative Y),
            // which is the case of landing on a floor edge.
            if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                velocity.X = -velocity.X / 2f;

            // A positive Y push means the enemy was moved down out of a block above it, so it hit
            // its head and its vertical speed is reversed and halved.
            if (actualCollisionDistance.Y > 0)
            {
                hitHead = true;
                velocity.Y = -velocity.Y / 2f;
            }
        }

        /// <summary>
        /// Same sideways bounce as reboundWalker, but it also re-reads the sprite facing from the
        /// reversed velocity; vertical pushes do not bounce a wall hugger, since it clings to
        /// floors and ceilings instead.
        /// </summary>
        private void reboundWallHugger()
        {
            if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
            {
                velocity.X = -velocity.X / 2f;
                orientate();
            }
        }

        /// <summary>
        /// Chooses the out-of-bounds rule from the arena type; for custom arenas it defers to
        /// customArenaType, and any other custom type value does nothing here.
        /// </summary>
        private void checkOutOfBounds(GameTime gameTime)
        {
            switch (Game1.gamePlay.getArenaType)
            {
                case Gameplay.ArenaType.ascension:
                    outOfBoundsAscension(gameTime);
                    break;
                case Gameplay.ArenaType.looped:
                    outOfBoundsPacMan(gameTime);
                    break;
                case Gameplay.ArenaType.skyIsland:
                    outOfBoundsMario(gameTime);
                    break;
                case Gameplay.ArenaType.custom:
                    switch (Game1.gamePlay.customArenaType)
                    {
                        case Gameplay.CustomArenaType.looped:
                            outOfBoundsPacMan(gameTime);
                            break;
                        case Gameplay.CustomArenaType.skyIsland:
                            outOfBoundsMario(gameTime);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// The ascension arena treats targets and other enemies differently: targets are recycled
        /// or dropped at once, others get a grace period before removal.
        /// </summary>
        private void outOfBoundsAscension(GameTime gameTime)
        {
            if (isTarget)
            {
                // Falling to the top edge of the bottom block row sends a target back above the
                // visible camera area by twice its height, so it drops in again instead of being
                // lost.
                if (collisionRect.Y >= Game1.blockEngine.foregroundBlocks[0, Game1.blockEngine.getYDimension - 1].pos.Y)
                {
                    pos1.Y = Game1.camera.cameraArea.Y - (boundingRect.Height)*2;
                }
                else if (collisionRect.X > Game1.camera.cameraArea.Right || collisionRect.Right < Game1.camera.cameraArea.X)
                {
                    // A target that leaves the camera sideways is removed straight away, with no
                    // timer.
                    active = false;
                }
            }
            else
            {
                // pos1 is the top-left, so this only triggers once the whole sprite top has passed
                // the camera bottom.
                if (pos1.Y > Game1.camera.cameraArea.Bottom)
                {
                    // outOfBoundsTimer counts milliseconds spent below the camera and is reset
                    // whenever the enemy is back in view, so only an unbroken stretch outside
                    // reaches outOfBoundsTimeLimit.
                    outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                    if (outOfBoundsTimer > outOfBoundsTimeLimit)
                    {
                        // this should kill the enemy... but not grant treasure
                        active = false;

                        // a lost chest must not keep the chest locked
                        if (reference == ID.chest)
                        {
                            // Clears the gameplay-wide chest lock when the removed enemy is the
                            // chest.
                            Game1.gamePlay.lockChest = false;
                        }
                    }
                }
                else
                {
                    outOfBoundsTimer = 0f;
                }
            }
        }

        /// <summary>
        /// Wraps the enemy to the opposite edge of the camera bounds, like a looping screen; at
        /// most one edge is handled per frame because the tests form an else-if chain, with
        /// vertical edges checked first.
        /// </summary>
        private void outOfBoundsPacMan(GameTime gameTime)
        {
            // Below the bottom edge: reappear straddling the top edge, with half the sprite height
            // above it.
            if (collisionRect.Y >= Game1.camera.setBounds.Bottom)
            {
                pos1.Y = Game1.camera.setBounds.Y - (boundingRect.Height/2f);
                // Each wrap adds the frame time, but the wrapped position is usually back inside
                // and the next frame resets the timer, so removal needs the enemy to stay outside
                // over consecutive frames.
                outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (outOfBoundsTimer > outOfBoundsTimeLimit)
                {
                    // this should kill the enemy... but not grant treasure
                    active = false;
                }
            }
            else if (collisionRect.Bottom <= Game1.camera.setBounds.Y)
            {
                // Above the top edge: reappear straddling the bottom edge.
                pos1.Y = Game1.camera.setBounds.Bottom - (boundingRect.Height / 2f);
                outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (outOfBoundsTimer > outOfBoundsTimeLimit)
                {
                    // this should kill the enemy... but not grant treasure
                    active = false;
                }
            }
            else if (collisionRect.Center.X <= Game1.camera.setBounds.X)
            {
                // Horizontal wraps test the centre rather than an edge, so the enemy crosses
                // halfway before it is moved to the far side, half over that edge.
                pos1.X = Game1.camera.setBounds.Right - (boundingRect.Width / 2f);
                outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (outOfBoundsTimer > outOfBoundsTimeLimit)
                {
                    // this should kill the enemy... but not grant treasure
                    active = false;
                }

                // Marks the enemy as grounded after a horizontal wrap, so updateWalkerMovement
                // zeroes its vertical speed instead of applying gravity until the next collision
                // pass clears the flag.
                isOnFloor = true;
            }
            else if (collisionRect.Center.X >= Game1.camera.setBounds.Right)
            {
                // Past the right edge: reappear half over the left edge.
                pos1.X = Game1.camera.setBounds.X - (boundingRect.Width / 2f);
                outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (outOfBoundsTimer > outOfBoundsTimeLimit)
                {
                    // this should kill the enemy... but not grant treasure
                    active = false;
                }

                isOnFloor = true;
            }
            else
            {
                // Any frame fully inside the bounds clears the accumulated time.
                outOfBoundsTimer = 0f;
            }
        }

        /// <summary>
        /// No wrapping here: an enemy whose bounding rect no longer overlaps the camera bounds at
        /// all is deactivated after outOfBoundsTimeLimit milliseconds outside, and coming back into
        /// view resets the count.
        /// </summary>
        private void outOfBoundsMario(GameTime gameTime)
        {
            if (!boundingRect.Intersects(Game1.camera.setBounds))
            {
                outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (outOfBoundsTimer > outOfBoundsTimeLimit)
                {
                    active = false;
                }
            }
            else
            {
                outOfBoundsTimer = 0f;
            }
        }

        /// <summary>
        /// Moves a free-flying enemy on both axes; movement is the wanted direction, a unit vector
        /// from pos2 or zero to just coast. Velocity changes with elapsed milliseconds but is added
        /// to pos1 once per call, so speed is in pixels per update. With the bat's acceleration of
        /// 0.01 and 16 ms frames, velocity grows by 0.16 per frame and reaches the cap of 20 after
        /// 125 frames.
        /// </summary>
        private void updateFlyerMovement(GameTime gameTime, Vector2 movement)
        {
            #region datCode
            // lockBehaviour only blocks steering on X; the Y branch below ignores it.
            if (movement.X != 0 && !lockBehaviour)
            {
                this.velocity.X += this.acceleration.X * movement.X * gameTime.ElapsedGameTime.Milliseconds;

                // When steering against the current velocity, drag is also applied, so turning
                // around is faster than accelerating from rest.
                if ((velocity.X < 0 && movement.X > 0) || (velocity.X > 0 && movement.X < 0))
                    this.velocity.X -= this.velocity.X > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

                // Caps horizontal speed to ±movementMax.X before it moves the enemy.
                this.velocity.X = MathHelper.Clamp(this.velocity.X, -this.movementMax.X, this.movementMax.X);
                this.pos1.X = this.pos1.X + this.velocity.X;
            }
            else
            {
                // apply slip physics
                if (((int)this.velocity.X) != 0)
                {
                    // Drag is subtracted toward zero whichever the sign; the (int) test above
                    // means coasting only happens while the speed is at least 1.
                    this.velocity.X -= this.velocity.X > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

                    // Once the speed drops to 1 or less it snaps to zero and the enemy does not
                    // move this frame, so drag never overshoots and leaves a slow drift the other
                    // way.
                    if (Math.Abs(velocity.X) <= 1)
                        this.velocity.X = 0;
                    else
                        this.pos1.X = this.pos1.X + this.velocity.X;
                }
            }

            // friction and bouncing behaviour should effect y velocity accordingly
            if (movement.Y != 0)
            {
                // Vertical steering has no opposing-drag boost, unlike the X axis.
                this.velocity.Y += this.acceleration.Y * movement.Y * gameTime.ElapsedGameTime.Milliseconds;
                this.velocity.Y = MathHelper.Clamp(this.velocity.Y, -this.movementMax.Y, this.movementMax.Y);
                this.pos1.Y = this.pos1.Y + this.velocity.Y;
            }
            else
            {
                // apply slip physics
                if (((int)this.velocity.Y) != 0)
                {
                    // Same coasting rule as X: slow by drag, stop once at or below 1.
                    this.velocity.Y -= this.velocity.Y > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

                    if (Math.Abs(velocity.Y) <= 1)
                        this.velocity.Y = 0;
                    else
                        this.pos1.Y = this.pos1.Y + this.velocity.Y;
                }
            }
            #endregion
        }

        /// <summary>
        /// Sets the sprite facing from horizontal velocity: positive X uses the unflipped sprite,
        /// negative X the flipped one.
        /// </summary>
        private void orientate()
        {
            // Below 0.25 the facing is left as it was, so a nearly stopped enemy does not flicker
            // between directions.
            if (Math.Abs(this.velocity.X) > 0.25f)
                this.flip = this.velocity.X > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;

            // reverseFlip always holds the opposite of flip.
            this.reverseFlip = this.flip == SpriteEffects.None ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }
        /// <summary>
        /// Faces the direction stored in pos2 instead of the velocity, using the same convention as
        /// orientate; a pos2.X of exactly zero counts as facing left.
        /// </summary>
        private void orientateToTarget()
        {
            this.flip = this.pos2.X > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;

            this.reverseFlip = this.flip == SpriteEffects.None ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }
        /// <summary>
        /// Horizontal coasting used while the bat is dying; unlike the movement methods it runs
        /// even when speed is below 1, but the snap to zero still stops any sub-1 speed.
        /// </summary>
        private void applyDragX(GameTime gameTime)
        {
            this.velocity.X -= this.velocity.X > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

            if (Math.Abs(velocity.X) <= 1)
                this.velocity.X = 0;
            else
                this.pos1.X = this.pos1.X + this.velocity.X;
        }

        /// <summary>
        /// Adds downward speed at twice the drag rate, capped at ±gravityMax, and moves pos1 by the
        /// result.
        /// </summary>
        private void applyGravity(GameTime gameTime)
        {
            this.velocity.Y += Enemies.drag * gameTime.ElapsedGameTime.Milliseconds * 2f;
            this.velocity.Y = MathHelper.Clamp(this.velocity.Y, -Enemies.gravityMax, Enemies.gravityMax);
            this.pos1.Y = this.pos1.Y + this.velocity.Y;
        }

        /// <summary>
        /// Picks the nearest active, living player and stores the direction to them in pos2 and
        /// their slot in playerIndex. The first qualifying player seeds pos2 with a raw offset,
        /// later ones replace it only if strictly closer, so ties keep the lower index. If no
        /// player qualifies, pos2 and playerIndex keep their earlier values.
        /// </summary>
        private void getClosestPlayer()
        {
            bool firstPlayer = true;
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && !Game1.players[i].isDead)
                {
                    if (firstPlayer)
                    {
                        // Offsets run from the enemy's collision centre to the player's centre.
                        pos2.X = Game1.players[i].centre.X - this.collisionRect.Center.X;
                        pos2.Y = Game1.players[i].centre.Y - this.collisionRect.Center.Y;
                        playerIndex = i;
                        firstPlayer = false;
                    }
                    else
                    {
                        this.distance.X = Game1.players[i].centre.X - this.collisionRect.Center.X;
                        this.distance.Y = Game1.players[i].centre.Y - this.collisionRect.Center.Y;

                        if (distance.Length() < pos2.Length())
                        {
                            playerIndex = i;
                            this.pos2 = distance;
                        }
                    }
                }
            }

            // Normalising turns the winning offset into a unit direction; a zero offset, when the
            // enemy sits exactly on the player, is left as zero because it has no direction.
            if (pos2 != Vector2.Zero)
                pos2.Normalize();
        }

        /// <summary>
        /// Points pos2 at the centre of the enemy in slot ownerIndex of the enemy engine, as a unit
        /// vector, or zero when the two centres coincide.
        /// </summary>
        private void returnToSender()
        {
            pos2.X = Game1.enemyEngine.enemies[ownerIndex].collisionRect.Center.X - this.collisionRect.Center.X;
            pos2.Y = Game1.enemyEngine.enemies[ownerIndex].collisionRect.Center.Y - this.collisionRect.Center.Y;

            if (pos2 != Vector2.Zero)
                pos2.Normalize();
        }

        /// <summary>
        /// Each axis is drawn from -movementMax to movementMax - 1, because the upper bound of
        /// Random.Next is exclusive; for bats that is -20 to 19. If both draws are zero, pos2 stays
        /// zero and the bat only coasts.
        /// </summary>
        private void getRandomDirection()
        {
            pos2.X = random.Next((int)-movementMax.X, (int)movementMax.X);
            pos2.Y = random.Next((int)-movementMax.Y, (int)movementMax.Y);

            if (pos2 != Vector2.Zero)
                pos2.Normalize();
        }

        /// <summary>
        /// Walks from pos1 toward the current target player in block-sized steps along pos2 and
        /// reports whether every sampled cell is inside the grid and not solid. pos2 is expected to
        /// be a unit direction toward the same player, as set by getClosestPlayer or trackPlayer.
        /// </summary>
        private bool checkPathClear()
        {
            this.distance.X = Game1.players[playerIndex].centre.X - this.collisionRect.Center.X;
            this.distance.Y = Game1.players[playerIndex].centre.Y - this.collisionRect.Center.Y;

            // The step count is the distance in blocks rounded up; at 100 pixels with 32-pixel
            // blocks, steps 0 to 3 are sampled, and step 0 is the enemy's own cell.
            for (int i = 0; i < distance.Length() / Gameplay.BLOCKWIDTH; i++)
            {
                // Samples start from pos1, the sprite's top-left, not from the collision centre
                // used for the distance.
                int X = (int)(((this.pos1.X + (i * Gameplay.BLOCKWIDTH) * pos2.X) - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH);
                int Y = (int)(((this.pos1.Y + (i * Gameplay.BLOCKWIDTH) * pos2.Y) - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH);

                if ((X >= 0) && (X < Game1.blockEngine.getXDimension && (Y >= 0) && (Y < Game1.blockEngine.getYDimension)))
                {
                    if (Game1.blockEngine.foregroundBlocks[X, Y].solid)
                    {
                        return false; // obstructed
                    }
                }
                else
                {
                    // A sample outside the grid counts as blocked, so targets beyond the arena are
                    // never reported as reachable.
                    return false; // obstructed - out of bounds
                }
            }

            return true; // not obstructed
        }

        /// <summary>
        /// Re-aims pos2 at the player already chosen in playerIndex without searching again, so it
        /// keeps following that player even if another gets closer.
        /// </summary>
        private void trackPlayer()
        {
            pos2.X = Game1.players[playerIndex].centre.X - this.collisionRect.Center.X;
            pos2.Y = Game1.players[playerIndex].centre.Y - this.collisionRect.Center.Y;

            if (pos2 != Vector2.Zero)
                pos2.Normalize();
        }

        /// <summary>
        /// Ground movement for walkers: the X axis uses the same steering, drag and coasting as
        /// updateFlyerMovement, while the Y axis is driven only by gravity and by isOnFloor from
        /// the last collision pass.
        /// </summary>
        private void updateWalkerMovement(GameTime gameTime, Vector2 movement)
        {
            #region datCode
            if (movement.X != 0 && !lockBehaviour)
            {
                this.velocity.X += this.acceleration.X * movement.X * gameTime.ElapsedGameTime.Milliseconds;

                if ((velocity.X < 0 && movement.X > 0) || (velocity.X > 0 && movement.X < 0))
                    this.velocity.X -= this.velocity.X > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

                this.velocity.X = MathHelper.Clamp(this.velocity.X, -this.movementMax.X, this.movementMax.X);
                this.pos1.X = this.pos1.X + this.velocity.X;
            }
            else
            {
                // apply slip physics
                if (((int)this.velocity.X) != 0)
                {
                    this.velocity.X -= this.velocity.X > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

                    if (Math.Abs(velocity.X) <= 1)
                        this.velocity.X = 0;
                    else
                        this.pos1.X = this.pos1.X + this.velocity.X;
                }
            }

            // friction and bouncing behaviour should effect y velocity accordingly
            if (!isOnFloor)
            {
                this.velocity.Y += Enemies.drag * gameTime.ElapsedGameTime.Milliseconds * 2f; // lighter gravity 
                this.velocity.Y = MathHelper.Clamp(this.velocity.Y, -Enemies.gravityMax, Enemies.gravityMax);
                this.pos1.Y = this.pos1.Y + this.velocity.Y;
            }
            else
            {
                // Standing enemies have their vertical speed cleared so gravity does not build up
                // while grounded.
                this.velocity.Y = 0f;
            }
            #endregion
        }

        /// <summary>
        /// Jumping is only possible when the last collision pass found a floor. The upward speed is
        /// movementMax.Y, or half of it for a short hop, and the first step is taken at once.
        /// </summary>
        private void jump(bool halfJump)
        {
            if (isOnFloor)
            {
                this.velocity.Y = halfJump ? -this.movementMax.Y / 2f : -this.movementMax.Y;
                this.pos1.Y = this.pos1.Y + this.velocity.Y;
                // Lowering previousBottom by one stops the next collision pass's exact-edge test
                // from matching the floor just left, so the enemy is not grounded again before it
                // rises.
                this.previousBottom -= 1;
                isOnFloor = false;
            }
        }

        /// <summary>
        /// Counts timer down by the frame's milliseconds and reports true once it reaches zero or
        /// below; it does not reload, so the caller must set timer again after it fires or it will
        /// report true every frame.
        /// </summary>
        private bool updateTimer(GameTime gameTime)
        {
            this.timer -= gameTime.ElapsedGameTime.Milliseconds;

            return this.timer <= 0;
        }

        /// <summary>
        /// Same countdown on timer2; flapWing also counts timer2 down and reloads it, so for bats
        /// the two share that value.
        /// </summary>
        private bool updateTimer2(GameTime gameTime)
        {
            this.timer2 -= gameTime.ElapsedGameTime.Milliseconds;

            return this.timer2 <= 0;
        }

        /// <summary>
        /// Same countdown on timer3.
        /// </summary>
        private bool updateTimer3(GameTime gameTime)
        {
            this.timer3 -= gameTime.ElapsedGameTime.Milliseconds;

            return this.timer3 <= 0;
        }

        /// <summary>
        /// Movement for enemies that cling to floors and ceilings: X matches the walker, but on Y
        /// the enemy can steer up or down. While attached to a floor or ceiling, Y speed is capped
        /// by movementMax.Y with no gravity; once detached, gravity is added and the cap becomes
        /// gravityMax.
        /// </summary>
        private void updateWallHuggerMovement(GameTime gameTime, Vector2 movement)
        {
            #region datCode
            if (movement.X != 0 && !lockBehaviour)
            {
                this.velocity.X += this.acceleration.X * movement.X * gameTime.ElapsedGameTime.Milliseconds;

                if ((velocity.X < 0 && movement.X > 0) || (velocity.X > 0 && movement.X < 0))
                    this.velocity.X -= this.velocity.X > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

                this.velocity.X = MathHelper.Clamp(this.velocity.X, -this.movementMax.X, this.movementMax.X);
                this.pos1.X = this.pos1.X + this.velocity.X;
            }
            else
            {
                // apply slip physics
                if (((int)this.velocity.X) != 0)
                {
                    this.velocity.X -= this.velocity.X > 0 ? (Enemies.drag * gameTime.ElapsedGameTime.Milliseconds) : -(Enemies.drag * gameTime.ElapsedGameTime.Milliseconds);

                    if (Math.Abs(velocity.X) <= 1)
                        this.velocity.X = 0;
                    else
                        this.pos1.X = this.pos1.X + this.velocity.X;
                }
            }

            // friction and bouncing behaviour should effect y velocity accordingly
            if (movement.Y != 0)
            {
                this.velocity.Y += this.acceleration.Y * movement.Y * gameTime.ElapsedGameTime.Milliseconds;

                // Detached enemies feel gravity on top of their own steering, so steering upward
                // while airborne is weakened by the fall.
                if (!isOnFloor && !isOnCeiling)
                {
                    this.velocity.Y += Enemies.drag * gameTime.ElapsedGameTime.Milliseconds * 2f; // lighter gravity 
                    this.velocity.Y = MathHelper.Clamp(this.velocity.Y, -Enemies.gravityMax, Enemies.gravityMax);
                }
                else
                {
                    // While clinging, steering is limited to ±movementMax.Y and no gravity
                    // applies, which is what keeps the enemy on a ceiling.
                    this.velocity.Y = MathHelper.Clamp(this.velocity.Y, -this.movementMax.Y, this.movementMax.Y);
                }

                this.pos1.Y = this.pos1.Y + this.velocity.Y;
            }
            else
            {
                // apply slip physics
                if (!isOnFloor && !isOnCeiling)
                {
                    this.velocity.Y += Enemies.drag * gameTime.ElapsedGameTime.Milliseconds * 2f;
                    this.velocity.Y = MathHelper.Clamp(this.velocity.Y, -Enemies.gravityMax, Enemies.gravityMax);
                    this.pos1.Y = this.pos1.Y + this.velocity.Y;
                }
                else
                {
                    // An attached enemy that is not steering stays put vertically.
                    this.velocity.Y = 0f;
                }
            }
            #endregion
        }

        /// <summary>
        /// Leaves whatever surface the enemy clings to: from a floor it jumps as in jump, from a
        /// ceiling it just lets go and falls.
        /// </summary>
        private void jumpWallHugger(bool halfJump)
        {
            if (isOnFloor)
            {
                this.velocity.Y = halfJump ? -this.movementMax.Y / 2f : -this.movementMax.Y;
                this.pos1.Y = this.pos1.Y + this.velocity.Y;
                this.previousBottom -= 1;
                isOnFloor = false;
            }
            else if (isOnCeiling)
            {
                // Only the vertical speed is cleared; with isOnCeiling cleared,
                // updateWallHuggerMovement adds gravity from the next update.
                this.velocity.Y = 0f; // should be impulse break

                // Raising previousTop by one stops the next collision pass's exact-edge test from
                // matching the ceiling just left.
                this.previousTop += 1;
                isOnCeiling = false;
            }
        }

        /// <summary>
        /// Collision pass for wall huggers, like collisionDetectionWalker but it also finds
        /// ceilings, and it sets floor and ceiling contact only from exact edge matches with last
        /// frame, not from landing pushes.
        /// </summary>
        private void collisionDetectionWallHugger()
        {
            isOnFloor = false;
            isOnCeiling = false;

            // The same rect refresh as the walker pass is used, so both kinds share how
            // collisionRect is sized.
            updateRectsWalker();
            actualCollisionDistance = Vector2.Zero;

            // setup 2 simple coordinates (similar to a camera) to avoid going through the whole list of blocks
            // re-calibrate search area for collisions in directions we are accessing... offset for hugging walls dude
            int[,] arrayCoords = new int[2, 2]
            {
                {(int)((collisionRect.X - Gameplay.BLOCKWIDTH/2f - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH), (int)((collisionRect.Y - Gameplay.BLOCKWIDTH/2f - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH)},
                {((int)((collisionRect.X - Gameplay.BLOCKWIDTH/2f - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH)) + this.blocksRight, ((int)((collisionRect.Y - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH)) + this.blocksDown}
            };

            // minimise distance to be travelled in detection phase
            // use coordinates to decide how many of the blocks list we should search
            for (int i = 0; i <= blocksRight; i++)
            {
                // The window starts half a block left of and above the collision rect's top-left,
                // so cells touching the left and top edges are included even when the rect starts
                // exactly on a cell boundary; with 32-pixel blocks the start moves back 16 pixels
                // before dividing.
                for (int j = 0; j <= blocksDown; j++)
                {
                    if (((arrayCoords[0, 0] + i) >= 0) && ((arrayCoords[0, 0] + i) < Game1.blockEngine.getXDimension && ((arrayCoords[0, 1] + j) >= 0) && (arrayCoords[0, 1] + j) < Game1.blockEngine.getYDimension))
                    {
                        if (Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].enemySolid)
                        {
                            // determine if on floor
                            if ((this.collisionRect.Right > Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.X) && (this.collisionRect.X < Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Right))
                            {
                                // Floor is tested before ceiling, so a block can set only one of
                                // the two.
                                if (previousBottom == Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Y)
                                {
                                    isOnFloor = true;
                                }
                                else if (previousTop == Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Bottom)
                                {
                                    // invisibleWall blocks still push the enemy out below but
                                    // never count as a ceiling to cling to.
                                    if (Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].reference != ID.invisibleWall)
                                    {
                                        isOnCeiling = true;
                                    }
                                }
                            }

                            // find the distance determined by most costly step
                            if (Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect.Intersects(this.collisionRect))
                            {
                                // Resolved along the shallower axis as in the walker pass, but
                                // without the landing check.
                                Vector2 mtd = this.collisionRect.GetIntersectionDepth(Game1.blockEngine.foregroundBlocks[arrayCoords[0, 0] + i, arrayCoords[0, 1] + j].rect);

                                // we only wish to store the most costly collision
                                if (mtd.Length() > actualCollisionDistance.Length())
                                {
                                    float depthX = Math.Abs(mtd.X);
                                    float depthY = Math.Abs(mtd.Y);

                                    if (depthY < depthX)
                                    {
                                        this.actualCollisionDistance.Y = mtd.Y;
                                    }
                                    else
                                    {
                                        this.actualCollisionDistance.X = mtd.X;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            pos1.X = pos1.X + this.actualCollisionDistance.X;
            pos1.Y = pos1.Y + this.actualCollisionDistance.Y;

            // Both stored edges are taken from the corrected rect for the next pass's floor and
            // ceiling equality tests.
            updateRectsWalker();
            previousBottom = collisionRect.Bottom;
            previousTop = collisionRect.Top;
        }

        /// <summary>
        /// Resets a pooled enemy slot as a newborn bat centred on Position, using the bat
        /// animation's frame size for its bounding rect.
        /// </summary>
        private void reallocateBat(Vector2 Position)
        {
            active = true;
            this.isTarget = true;
            this.setColor(0);
            // Half the frame size is subtracted so Position ends up at the sprite's centre rather
            // than its top-left.
            pos1.X = Position.X - (this.batFlyInstance.frameWidth / 2f);
            pos1.Y = Position.Y - (this.batFlyInstance.frameHeight / 2f);
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, this.batFlyInstance.frameWidth, this.batFlyInstance.frameHeight);
            // The collision rect is 60% of the frame width and 30% of its height, centred in the
            // frame: a 40-pixel-wide frame gives a 24-pixel-wide rect starting 8 pixels in.
            collisionScaleX = 0.6f;
            collisionScaleY = 0.3f;
            collisionRect = new Rectangle((int)(pos1.X + (boundingRect.Width * ((1 - collisionScaleX) / 2))), (int)(pos1.Y + (boundingRect.Height * ((1 - collisionScaleY) / 2))),
                                        (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            // Two extra cells beyond the rect's size in blocks make the collision window cover a
            // rect that straddles cell boundaries.
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 2;
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 2;

            // State 0 starts the bat in its fade-in phase.
            state = 0;
            behaviourState = 0;

            // At 0.01 per millisecond with a cap of 20, the bat needs about two seconds of steady
            // steering to reach full speed.
            acceleration = new Vector2(0.01f, 0.01f);
            this.velocity = Vector2.Zero;
            movementMax.X = 20f;
            movementMax.Y = 20f;
            pos2 = Vector2.Zero;

            health = 1;

            this.baseDamage = 1;
            this.meleeDamage = 1;
        }

        /// <summary>
        /// Runs the bat's state machine each frame: 0 fades in a newborn bat, 1 fades in again, 2
        /// coasts until its timer runs out, 3 chases a player, 4 flies in a random direction for a
        /// while, and 20 falls and fades out before the slot is freed. The cycle after birth is 0
        /// to 4, then 4, 1, 2, 3, back to 4.
        /// </summary>
        private void updateBat(GameTime gameTime)
        {
            // Update collision rect
            collisionRect = new Rectangle((int)(pos1.X + (boundingRect.Width * ((1 - collisionScaleX) / 2))), (int)(pos1.Y + (boundingRect.Height * ((1 - collisionScaleY) / 2))),
                                        (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));

            this.updateInvulnerability(gameTime);

            switch (state)
            {
                // baby bat
                case 0:
                    flapWing(gameTime);
                    this.batFlyInstance.update(gameTime);
                    this.updateFlyerMovement(gameTime, Vector2.Zero);
                    // Until fadeIn(5) reports true the bat only flaps and coasts, with no
                    // collision or player checks.
                    if (fadeIn(5))
                    {
                        this.setIntialInvulnerabilty();
                        getRandomDirection();
                        orientateToTarget();

                        state = 4;
                        // Random.Next excludes its upper bound, so the bat wanders for 500 to 1999
                        // milliseconds.
                        this.timer = random.Next(500, 2000);
                    }
                    break;
                case 1:
                    flapWing(gameTime);
                    this.batFlyInstance.update(gameTime);
                    this.updateFlyerMovement(gameTime, Vector2.Zero);
                    if (fadeIn(5))
                    {
                        state = 2;
                        // With timer at 0, the first update in state 2 counts it below zero and
                        // moves straight on to targeting.
                        this.timer = 0;
                    }
                    break;
                // Adult bat acquiring...
                case 2:
                    flapWing(gameTime);
                    this.batFlyInstance.update(gameTime);
                    this.updateFlyerMovement(gameTime, Vector2.Zero);
                    // State 2 passes zero movement, so the bat only coasts on its remaining
                    // velocity while still colliding and hurting players.
                    this.collisionDetectionFlyer();
                    this.reboundFlyer();
                    this.checkOutOfBounds(gameTime);
                    this.checkForPlayerCollisions();

                    if (updateTimer(gameTime))
                    {
                        // The closest player is chosen once when entering state 3; trackPlayer
                        // then keeps re-aiming at that same player.
                        this.getClosestPlayer();
                        this.state = 3; // move to adult phase after x ms   
                    }

                    break;
                case 3:
                    flapWing(gameTime);
                    this.batFlyInstance.update(gameTime);
                    this.trackPlayer();
                    this.updateFlyerMovement(gameTime, this.pos2);
                    this.collisionDetectionFlyer();
                    this.reboundFlyer();
                    this.checkOutOfBounds(gameTime);
                    this.checkForPlayerCollisions();

                    // stuck on floor or wall... fly off in a random direction
                    if (actualCollisionDistance != Vector2.Zero)
                    {
                        // marker is not cleared on frames without a push, so any sixth frame of
                        // contact sends the bat off in a random direction, whether or not the
                        // frames were consecutive.
                        marker += 1;
                        if (marker > 5)
                        {
                            marker = 0;
                            getRandomDirection();
                            timer = random.Next(500, 2000);
                            state = 4;
                        }
                    }

                    orientate();
                    break;
                // Adult bat retaining
                case 4:
                    flapWing(gameTime);
                    // On the frame the wander timer expires, the bat neither moves nor collides;
                    // it just switches to state 1.
                    if (updateTimer(gameTime))
                    {
                        this.timer = 0;
                        this.state = 1;
                    }
                    else
                    {
                        this.batFlyInstance.update(gameTime);
                        this.updateFlyerMovement(gameTime, this.pos2);
                        this.collisionDetectionFlyer();
                        this.reboundFlyer();
                        this.checkOutOfBounds(gameTime);
                        this.checkForPlayerCollisions();
                    }

                    orientate();
                    break;
                case 20:
                    // A dying bat keeps its horizontal momentum under drag and falls under gravity
                    // without any collision, until fadeOut(5) reports the fade is finished and the
                    // slot is freed.
                    this.applyDragX(gameTime);
                    this.applyGravity(gameTime);
                    if (fadeOut(5))
                    {
                        this.active = false;
                    }
                    break;
            }
        }

        private void drawBat(SpriteBatch sb)
        {
            #region datCode
            // Fading states 0 and 1 draw unflipped with the bat's color, active states 2 to 4 draw
            // with the current facing, and the dying state draws the static batDead texture with
            // both. Any other state draws nothing.
            switch (state)
            {
                case 0:
                    this.batFlyInstance.draw(sb, this.pos1, SpriteEffects.None, this.color);
                    break;
                case 1:
                    this.batFlyInstance.draw(sb, this.pos1, SpriteEffects.None, this.color);
                    break;
                case 2:
                    this.batFlyInstance.draw(sb, this.pos1, this.flip);
                    break;
                case 3:
                    this.batFlyInstance.draw(sb, this.pos1, this.flip);
                    break;
                case 4:
                    this.batFlyInstance.draw(sb, this.pos1, this.flip);
                    break;
                case 20:
                    sb.Draw(Enemies.batDead, this.pos1, null, color, 0f, Vector2.Zero, 1f, this.flip, 0f);
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Plays a wing-flap sound every 256 milliseconds, using timer2 as the countdown. The first
        /// of four sound instances that is stopped is used, and if all four are still playing the
        /// flap is skipped rather than cutting one off.
        /// </summary>
        private void flapWing(GameTime gameTime)
        {
            this.timer2 -= gameTime.ElapsedGameTime.Milliseconds;
            if (this.timer2 <= 0)
            {
                timer2 = 256f;
                if (GameSoundEffects.wingFlap1.State == SoundState.Stopped)
                {
                    // random.Next(-2, 3) gives -2 to 2, so the pitch is one of -0.2, -0.1, 0, 0.1
                    // or 0.2.
                    GameSoundEffects.wingFlap1.Pitch = (((float)random.Next(-2, 3)) / 10f); // aesthetics
                    GameSoundEffects.wingFlap1.Play();
                }
                else if (GameSoundEffects.wingFlap2.State == SoundState.Stopped)
                {
                    GameSoundEffects.wingFlap2.Pitch = (((float)random.Next(-2, 3)) / 10f); // aesthetics
                    GameSoundEffects.wingFlap2.Play();
                }
                else if (GameSoundEffects.wingFlap3.State == SoundState.Stopped)
                {
                    GameSoundEffects.wingFlap3.Pitch = (((float)random.Next(-2, 3)) / 10f); // aesthetics
                    GameSoundEffects.wingFlap3.Play();
                }
                else if (GameSoundEffects.wingFlap4.State == SoundState.Stopped)
                {
                    GameSoundEffects.wingFlap4.Pitch = (((float)random.Next(-2, 3)) / 10f); // aesthetics
                    GameSoundEffects.wingFlap4.Play();
                }
            }
        }

        /// <summary>
        /// Resets a pooled slot as an eye bat, in the same way as reallocateBat but with the eye
        /// bat's frame size, a collision rect 40% of the frame height instead of 30%, and 2 health
        /// instead of 1.
        /// </summary>
        private void reallocateEyeBat(Vector2 Position)
        {
            active = true;
            this.isTarget = true;
            this.setColor(0);
            // Centred on Position using the eye bat animation's frame size.
            pos1.X = Position.X - (this.eyebatFlyInstance.frameWidth / 2f);
            pos1.Y = Position.Y - (this.eyebatFlyInstance.frameHeight / 2f);
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, this.eyebatFlyInstance.frameWidth, this.eyebatFlyInstance.frameHeight);
            collisionScaleX = 0.6f;
            collisionScaleY = 0.4f;
            collisionRect = new Rectangle((int)(pos1.X + (boundingRect.Width * ((1 - collisionScaleX) / 2))), (int)(pos1.Y + (boundingRect.Height * ((1 - collisionScaleY) / 2))),
                                        (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
            // Collision window size in blocks, with the same two-cell margin as the bat.
            blocksRight = (collisionRect.Width / Gameplay.BLOCKWIDTH) + 2;
            blocksDown = (collisionRect.Height / Gameplay.BLOCKWIDTH) + 2;

            // Begins in state 0 with no stored direction or velocity, so nothing from the slot's
            // previous use carries over.
            state = 0;
            behaviourState = 0;

            acceleration = new Vector2(0.01f, 0.01f);
            this.velocity = Vector2.Zero;
            movementMax.X = 20f;
            movementMax.Y = 20f;
            pos2 = Vector2.Zero;

            health = 2;

            this.baseDamage = 1;
            this.meleeDamage = 1;
        }
    }
}
