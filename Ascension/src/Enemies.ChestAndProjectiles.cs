/*
 * Runs a boss's treasure-chest drop and every thrown or fired projectile, all as per-instance
 * state machines inside the partial Enemies class. For the chest, selectItem picks a random item
 * from the enabled chest slots and its icon frame. updateChest then fades the chest in and waits
 * for a player's attack to hit it. It plays the opening animation, grants the item, raises and
 * fades the icon, then fades the chest out and unlocks gameplay. For projectiles, a reallocate
 * method resets this instance's shared fields (state, timer, pos1 position, pos2 direction, color,
 * collision rectangles) for one projectile kind, and the matching update method drives it through
 * flying, stopping, sticking or falling-and-fading states until it sets active to false.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ascension
{
    public partial class Enemies
    {
        #region Treasure Chest Drop (For boss only)

        /// <summary>
        /// Rebuilds chestContentsList from the enabled chest slots, shuffles it, picks one entry as
        /// itemIndex, then points the source rectangle at that item's frame in the itemIcons sheet.
        /// The icon is what updateChest raises and drawChest shows; itemIndex is what the opening
        /// player receives.
        /// </summary>
        private void selectItem()
        {
            // The source rectangle is one frame wide and as tall as the whole sheet, so only X has
            // to change per item.
            source.Y = 0;
            source.Width = itemIconsFrameWidth;
            source.Height = itemIcons.Height;

            // The count is reset so the list is rebuilt on every call. Entries past
            // chestContentsCount are left over from earlier calls and are never read.
            chestContentsCount = 0;
            for (int i = 0; i < Game1.chestContents.Length; i++)
            {
                if (Game1.chestContents[i])
                {
                    // The list stores the mapped item index, not the slot number. For example, if
                    // slots 0 and 6 are enabled, the list becomes {0, 29} and the count becomes 2.
                    chestContentsList[chestContentsCount] = getChestContentsRef(i);
                    chestContentsCount++;
                }
            }

            // Swaps each of the first chestContentsCount entries with a random position in the
            // same range. With {0, 29} and random picks 1 then 1, the list becomes {29, 0} and
            // then {29, 0} again.
            for (int i = 0; i < chestContentsCount; i++)
            {
                int randomNumber = random.Next(0, chestContentsCount);

                int first = chestContentsList[i];
                int second = chestContentsList[randomNumber];

                chestContentsList[i] = second;
                chestContentsList[randomNumber] = first;
            }

            // random.Next has an exclusive upper bound, so the index falls in 0 to
            // chestContentsCount - 1.
            itemIndex = chestContentsList[random.Next(0, chestContentsCount)];

            // Most item indices use the frame with the same number. Item 29 uses column 11 and
            // item 30 uses column 4, so with a frame width of 32, item 29 starts at X = 352.
            switch (itemIndex)//Make sure image is arranged as in the itemicon enum
            {
                case 0: source.X = 0; break;
                case 3: source.X = itemIconsFrameWidth * 3; break;
                case 2: source.X = itemIconsFrameWidth * 2; break;
                case 8: source.X = itemIconsFrameWidth * 8; break;
                case 9: source.X = itemIconsFrameWidth * 9; break;
                case 10: source.X = itemIconsFrameWidth * 10; break;
                case 29: source.X = itemIconsFrameWidth * 11; break;
                case 30: source.X = itemIconsFrameWidth * 4; break;

                #region n/a

                // These values leave source.X as it was set before this call.
                case 1://n/a
                    break;
                case 4://n/a
                    break;
                case 5://n/a
                    break;
                case 6://n/a
                    break;
                case 7://n/a
                    break;

                #endregion
            }
        }

        /// <summary>
        /// Maps a chest slot number (0 to 7) to the item index that selectItem stores and grants.
        /// Any other slot number falls through and yields 9, the same item as slot 4.
        /// </summary>
        private int getChestContentsRef(int reference)
        {
            switch (reference)
            {
                case 0: return 0;
                case 1: return 3;
                case 2: return 2;
                case 3: return 8;
                case 4: return 9;
                case 5: return 10;
                case 6: return 29;
                case 7: return 30;
            }
            return 9; // should only return this if the switch goes to the default block at the end.
        }

        /// <summary>
        /// One step of the chest's lifecycle: fade in, wait for an attack, open, grant the item,
        /// raise the icon, fade the icon, fade out. Each state moves to the next only when its own
        /// condition is met.
        /// </summary>
        private void updateChest(GameTime gameTime)
        {
            switch (state)
            {
                case 0:
                    // fadeIn returns true once the fade finishes. The spawn explosion animation is
                    // reset at that moment so it can play from its first frame.
                    if (fadeIn(2))
                    {
                        chestSpawnExplode.reset();
                        state++;
                    }
                    break;
                case 1:
                    // chestCollisions advances state itself when an attack lands, so this state
                    // does nothing else but keep the bounds check running.
                    chestCollisions();
                    checkOutOfBounds(gameTime);
                    break;
                case 2:
                    // updateOnce plays the opening animation. When it reports the end, the player
                    // recorded by chestCollisions receives the item chosen by selectItem.
                    if (chest.updateOnce(gameTime))
                    {
                        Game1.players[playerIndex].powerUpFromChest(itemIndex);
                        state++;
                        GameSoundEffects.itemFromChest.Play();
                    }
                    break;
                case 3:
                    // The icon rises one pixel per update, not per millisecond. It stops once its
                    // bottom edge is above the chest's top (pos1.Y). Color is then reset to opaque
                    // white so the next state fades from 255.
                    pos2.Y -= 1f;
                    if (pos2.Y + itemIcons.Height < pos1.Y) { state++; color.A = 255; color.R = color.A; color.G = color.A; color.B = color.A; }
                    break;
                case 4:
                    // Alpha drops by 5 per update and RGB is kept equal to it, so the icon darkens
                    // as it fades. From 255 it takes 51 updates to reach exactly 0, so the byte
                    // never wraps.
                    if (color.A > 0)
                    {
                        pos2.Y -= 1f;
                        color.A -= 5;
                        color.R = color.A;
                        color.G = color.A;
                        color.B = color.A;
                    }
                    else
                    { state++; color.A = 255; color.R = color.A; color.G = color.A; color.B = color.A; GameSoundEffects.spawnChestOut.Play(); }
                    break;
                case 5:
                    // Once the chest has faded out, lockChest is cleared and this instance is
                    // freed.
                    if (fadeOut(2))
                    {
                        Game1.gamePlay.lockChest = false;
                        active = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Players are checked in index order, and the loop breaks at the first active, attacking
        /// player whose attack rectangle overlaps the chest. Only that player is recorded in
        /// playerIndex, and state advances only once per update.
        /// </summary>
        private void chestCollisions()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && Game1.players[i].isAttacking && Game1.players[i].attackRect.Intersects(boundingRect))
                { playerIndex = i; state++; GameSoundEffects.chestOpen.Play(); break; }
            }
        }

        /// <summary>
        /// States 0 and 5 pass color to the chest so the fade shows. In states 3 and 4 the icon is
        /// drawn between the chest and chestFront, and chestFront is drawn last, over the icon.
        /// </summary>
        private void drawChest(SpriteBatch sb)
        {
            switch (state)
            {
                case 0: chest.draw(sb, pos1, SpriteEffects.None, color); break;
                case 1: chest.draw(sb, pos1); break;
                case 2: chest.draw(sb, pos1); break;
                case 3: chest.draw(sb, pos1); sb.Draw(itemIcons, pos2, source, color); sb.Draw(chestFront, pos1, Color.White); break;
                case 4: chest.draw(sb, pos1); sb.Draw(itemIcons, pos2, source, color); sb.Draw(chestFront, pos1, Color.White); break;
                case 5: chest.draw(sb, pos1, SpriteEffects.None, color); break;
            }
        }

        #endregion
        #region Projectiles

        #region General stuff

        /// <summary>
        /// Picks the damage for all player projectiles from the battle or horde setting, depending
        /// on the current game type. The value stays the same until this method is called again.
        /// </summary>
        public static void setPlayerProjectileDamage()
        {
            playerProjectileDamage = (Game1.gamePlay.getGameType == Gameplay.GameType.battle) ? Game1.battleProjectileStrength : Game1.hordeProjectileStrength;
            if (playerProjectileDamage == 6) //RANDOM damage
            {
                // Next(1, 6) gives 1 to 5. The roll happens once per call, not once per
                // projectile.
                playerProjectileDamage = Game1.random.Next(1, 6);
            }
        }

        #endregion
        #region Reallocate Projectile

        /// <summary>
        /// Reuses this instance as a player projectile of kind Reference fired from Position along
        /// Direction. Direction is kept in pos2 and drives movement and rotation. The switch sizes
        /// the sprite, bounding and collision rectangles for each kind.
        /// </summary>
        public void reallocateProjectilePlayer(int Reference, int PlayerIndex, Vector2 Position, Vector2 Direction)
        {
            boss = false; setColor(255);
            state = 0; isOnFloor = false; isTarget = false; reference = Reference;
            playerIndex = PlayerIndex; active = true;

            velocity = masterProjectileVelocity;//MASTER VELOCITY
            pos2 = Direction;//Boss: sets direction for firing

            // Atan2(x, -y) measures the angle clockwise from straight up. For example, Direction
            // (1, 0) gives about 1.57 and (0, -1) gives 0. Another 0.79 radians (about 45 degrees)
            // is then added.
            rotation = (float)Math.Atan2(pos2.X, -pos2.Y) + 0.79f;
            // Milliseconds the update methods spend in state 0 before switching to their state 1.
            timer = 500;

            // Collision rectangles are 60% of the sprite and centred in it. For example, a
            // 40-pixel-wide sprite gets a 24-pixel collision width offset by 8 pixels.
            collisionScaleX = 0.6f; collisionScaleY = 0.6f;
            switch (reference)
            {
                case ID.throwingSword: //THROWING SWORD PLAYER
                    // The top-left is set back from Position by 0.6 of the sprite size, not by
                    // half.
                    pos1.X = Position.X - throwingSword.Width * collisionScaleX; pos1.Y = Position.Y - throwingSword.Height * collisionScaleY;
                    origin.X = throwingSword.Width / 2; origin.Y = throwingSword.Height / 2;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, throwingSword.Width, throwingSword.Height);
                    collisionRect = new Rectangle(
                        (int)(pos1.X + throwingSword.Width * (1f - collisionScaleX) / 2),
                        (int)(pos1.Y + throwingSword.Height * ((1f - collisionScaleY) / 2)),
                        (int)(throwingSword.Width * collisionScaleX), (int)(throwingSword.Height * collisionScaleY));
                    // Integer division of the sprite size by the block width, plus 2. For example,
                    // a 40-pixel sprite with 32-pixel blocks gives 1 + 2 = 3.
                    blocksRight = throwingSword.Width / Gameplay.BLOCKWIDTH + 2; blocksDown = throwingSword.Height / Gameplay.BLOCKWIDTH + 2;
                    flip = SpriteEffects.None; meleeDamage = 5;
                    break;
                case ID.throwingAxe: //THROWING AXE PLAYER
                    pos1.X = Position.X - throwingAxe.Width * collisionScaleX; pos1.Y = Position.Y - throwingAxe.Height * collisionScaleY;
                    origin.X = throwingAxe.Width / 2; origin.Y = throwingAxe.Height / 2;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, throwingAxe.Width, throwingAxe.Height);
                    collisionRect = new Rectangle(
                        (int)(pos1.X + throwingAxe.Width * (1f - collisionScaleX) / 2),
                        (int)(pos1.Y + throwingAxe.Height * ((1f - collisionScaleY) / 2)),
                        (int)(throwingAxe.Width * collisionScaleX), (int)(throwingAxe.Height * collisionScaleY));
                    // The spin direction and the flip follow the horizontal sign of the throw. A
                    // Direction.X of 0 takes the else branch.
                    if (pos2.X > 0) //Rotate according to direction
                    {
                        rotationSpeed = 0.3f;
                        flip = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        rotationSpeed = -0.3f;
                        flip = SpriteEffects.None;
                    }
                    blocksRight = throwingAxe.Width / Gameplay.BLOCKWIDTH + 2;
                    blocksDown = throwingAxe.Height / Gameplay.BLOCKWIDTH + 2; meleeDamage = 5;
                    break;

                case ID.arrow:  //ARROW FOR PLAYER NOT ENEMY
                    pos1.X = Position.X - arrow.Width * collisionScaleX; pos1.Y = Position.Y - arrow.Height * collisionScaleY;
                    origin.X = arrow.Width / 2; origin.Y = arrow.Height / 2;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, arrow.Width, arrow.Height);
                    collisionRect = new Rectangle(
                        (int)(pos1.X + arrow.Width * (1f - collisionScaleX) / 2),
                        (int)(pos1.Y + arrow.Height * ((1f - collisionScaleY) / 2)),
                        (int)(arrow.Width * collisionScaleX), (int)(arrow.Height * collisionScaleY));
                    blocksRight = arrow.Width / Gameplay.BLOCKWIDTH + 1; blocksDown = arrow.Height / Gameplay.BLOCKWIDTH + 1;
                    flip = SpriteEffects.None; meleeDamage = 5;
                    // The arrow points straight along its direction, so it replaces the offset
                    // rotation set above.
                    rotation = (float)Math.Atan2(pos2.X, -pos2.Y);
                    break;

                case ID.bolt:  //BOLT FOR PLAYER NOT ENEMY
                    // The bolt is animated, so its size comes from its frame dimensions rather
                    // than a texture.
                    pos1.X = Position.X - bolt.frameWidth * collisionScaleX; pos1.Y = Position.Y - bolt.frameHeight * collisionScaleY;
                    origin.X = bolt.getOrigin.X; origin.Y = bolt.getOrigin.Y;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, bolt.frameWidth, bolt.frameHeight);
                    collisionRect = new Rectangle(
                        (int)(pos1.X + boundingRect.Width * (1f - collisionScaleX) / 2),
                        (int)(pos1.Y + boundingRect.Height * ((1f - collisionScaleY) / 2)),
                        (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
                    blocksRight = boundingRect.Width / Gameplay.BLOCKWIDTH + 2; blocksDown = boundingRect.Height / Gameplay.BLOCKWIDTH + 2;
                    flip = SpriteEffects.None; meleeDamage = 5;
                    rotation = (float)Math.Atan2(pos2.X, -pos2.Y);
                    // A random value from 0 to 3 is stored in ownerIndex before the spark effect
                    // is played.
                    ownerIndex = random.Next(0, 4); playBoltSpark();
                    break;
            }
            // The projectile is pushed forward by one collision width along its direction. A
            // player projectile is therefore placed before its first update moves it.
            pos1 += pos2 * collisionRect.Width; //Projectiles updated after Player so must be moved now to ensure projectile is from correct spot.
            // The shared player damage replaces the meleeDamage each case set above, so per-kind
            // values in the switch do not remain.
            meleeDamage = playerProjectileDamage;
        }

        /// <summary>
        /// Reuses this instance as an enemy projectile owned by enemy EnemyIndex. Each kind sets
        /// its own position, size, spin and any start-up distance. Unlike the player version, the
        /// forward push is done inside the axe cases only.
        /// </summary>
        public void reallocateProjectileEnemy(int Reference, int EnemyIndex, Vector2 Position, Vector2 Direction)
        {
            boss = false; setColor(255);
            state = 0; isOnFloor = false; isTarget = false; reference = Reference;
            ownerIndex = EnemyIndex; active = true;

            velocity = masterProjectileVelocity;//MASTER VELOCITY
            pos2 = Direction;//Boss: sets direction for firing

            rotation = (float)Math.Atan2(pos2.X, -pos2.Y) + 0.79f;
            timer = 500;

            collisionScaleX = 0.6f; collisionScaleY = 0.6f;
            switch (reference)
            {
                // The small enemy axe keeps 1 damage and a 60000 ms lifetime. Its update counts
                // that down in its only flying state.
                case ID.enemyThrowingAxeSmall://THROWING AXE ENEMY SMALL
                    pos1.X = Position.X - throwingAxe.Width * collisionScaleX; pos1.Y = Position.Y - throwingAxe.Height * collisionScaleY;
                    origin.X = throwingAxe.Width / 2; origin.Y = throwingAxe.Height / 2;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, throwingAxe.Width, throwingAxe.Height);
                    collisionRect = new Rectangle(
                        (int)(pos1.X + throwingAxe.Width * (1f - collisionScaleX) / 2),
                        (int)(pos1.Y + throwingAxe.Height * ((1f - collisionScaleY) / 2)),
                        (int)(throwingAxe.Width * collisionScaleX), (int)(throwingAxe.Height * collisionScaleY));
                    if (pos2.X > 0) //Rotate according to direction
                    {
                        rotationSpeed = 0.3f;
                        flip = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        rotationSpeed = -0.3f;
                        flip = SpriteEffects.None;
                    }
                    blocksRight = throwingAxe.Width / Gameplay.BLOCKWIDTH + 1;
                    blocksDown = throwingAxe.Height / Gameplay.BLOCKWIDTH + 1; 
                    meleeDamage = 1;
                    pos1 += pos2 * collisionRect.Width; //Projectiles updated after Player so must be moved now to ensure projectile is from correct spot.
                    timer = 60000;
                    break;
                case ID.enemyThrowingAxeLarge://THROWING AXE ENEMY LARGE
                    pos1.X = Position.X - throwingAxeLarge.Width * collisionScaleX; pos1.Y = Position.Y - throwingAxeLarge.Height * collisionScaleY;
                    origin.X = throwingAxeLarge.Width / 2; origin.Y = throwingAxeLarge.Height / 2;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, throwingAxeLarge.Width, throwingAxeLarge.Height);
                    // The collision rectangle here is derived from boundingRect, which already
                    // holds the large axe's texture size.
                    collisionRect = new Rectangle(
                        (int)(pos1.X + boundingRect.Width * (1f - collisionScaleX) / 2),
                        (int)(pos1.Y + boundingRect.Height * ((1f - collisionScaleY) / 2)),
                        (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
                    if (pos2.X > 0) //Rotate according to direction
                    {
                        rotationSpeed = 0.3f;
                        flip = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        rotationSpeed = -0.3f;
                        flip = SpriteEffects.None;
                    }
                    blocksRight = boundingRect.Width / Gameplay.BLOCKWIDTH + 1;
                    blocksDown = boundingRect.Height / Gameplay.BLOCKWIDTH + 1;
                    meleeDamage = 1;
                    pos1 += pos2 * collisionRect.Width; //Projectiles updated after Player so must be moved now to ensure projectile is from correct spot.
                    break;

                case ID.enemyArrow: //ARROW ENEMY
                    // The enemy arrow is centred on Position using half its size, unlike the 0.6
                    // offset of the other kinds.
                    pos1.X = Position.X - arrow.Width * 0.5f; pos1.Y = Position.Y - arrow.Height * 0.5f;
                    origin.X = arrow.Width / 2; origin.Y = arrow.Height / 2;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, arrow.Width, arrow.Height);
                    collisionRect = new Rectangle((int)(pos1.X + boundingRect.Width * ((1f - collisionScaleX) / 2f)), (int)(pos1.Y + boundingRect.Height * ((1f - collisionScaleY) / 2f)),
                        (int)(boundingRect.Width * collisionScaleX), (int)(boundingRect.Height * collisionScaleY));
                    // The enemy arrow is only drawn pointing left or right, about a quarter turn
                    // either way, whatever the vertical part of the direction.
                    if (pos2.X > 0) rotation = 1.57f;
                    else rotation = -1.57f;
                    blocksRight = boundingRect.Width / Gameplay.BLOCKWIDTH + 1; blocksDown = boundingRect.Height / Gameplay.BLOCKWIDTH + 1; meleeDamage = 1;
                    // updateEnemyArrow uses this as a count of one-pixel steps to slide before
                    // firing. For example, a 32-pixel arrow slides for 24 updates.
                    distance.X = boundingRect.Width * 0.75f;
                    break;

                case ID.boulder://BOULDER ENEMY
                    scale = 1f;
                    origin.X = boulder.Width / 2; origin.Y = boulder.Height / 2;
                    // With scale 1, the boulder's top-left is exactly half its size up and left of
                    // Position, so it is centred there.
                    pos1.X = Position.X - origin.X * scale; pos1.Y = Position.Y - origin.Y * scale;
                    boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, boulder.Width, boulder.Height);
                    collisionRect = new Rectangle(
                        (int)(pos1.X + boundingRect.Width * ((1f - collisionScaleX) / 2f)),
                        (int)(pos1.Y + boundingRect.Height * ((1f - collisionScaleY) / 2f)),
                        (int)(boundingRect.Width * collisionScaleX),
                        (int)(boundingRect.Height * collisionScaleY));
                    blocksRight = boundingRect.Width / Gameplay.BLOCKWIDTH + 1;
                    blocksDown = boundingRect.Height / Gameplay.BLOCKWIDTH + 1; meleeDamage = 1;
                    distance.X = boundingRect.Width * 0.75f;
                    // The boulder moves as a walker. Horizontal speed is capped at 10 along its
                    // direction, and movementMax.Y is set to 0.
                    acceleration = new Vector2(0.01f, 0.01f); movementMax.X = 10f;
                    velocity.X = movementMax.X * pos2.X; movementMax.Y = 0;
                    // The slow spin used while sliding into place is replaced by pos2.X / 5 once
                    // the slide ends. The random 0 to 3 ownerIndex picks the boulderRoll sound
                    // instance that updateBoulder later stops.
                    rotationSpeed = pos2.X / 20f; ownerIndex = random.Next(0, 4);
                    distance.X = boundingRect.Width * 0.75f;
                    break;
            }
        }

        #endregion
        #region Update Projectile

        /// <summary>
        /// Advances a thrown sword. State 0 is the first 500 ms of flight and state 1 the rest of
        /// the flight. State 2 means it is stuck in a block and can be picked up, and state 3 means
        /// it is falling and fading.
        /// </summary>
        private void updateThrowingSword(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //Normal, avtive, initial state
                    // The timer counts down in real milliseconds. On expiry it is reset to 60000
                    // for state 1, and movement still happens on this update.
                    timer -= gameTime.ElapsedGameTime.Milliseconds;

                    if (timer <= 0) { timer = 60000; state++; }
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    // A non-zero actualCollisionDistance after the detection call means a block
                    // was hit. The sword sticks for 30000 ms before it starts to fade.
                    if (actualCollisionDistance != Vector2.Zero)
                    {
                        state = 2;
                        timer = 30000;
                        playProjectileImpact();
                    }
                    else
                    {
                        // In state 0 the grace variant of the projectile check is used. A true
                        // result sends the sword into the falling state.
                        if (projectileCollisionsGrace())
                        {
                            isOnFloor = false;
                            state = 3;
                        }
                    }
                    break;
                case 1://Normal, all-stop state
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    if (actualCollisionDistance != Vector2.Zero)
                    {
                        state++;
                        timer = 30000;
                        playProjectileImpact();
                    }
                    else
                    {
                        // After the first 500 ms the full variant is checked instead. If nothing
                        // is hit, the 60000 ms lifetime also ends in the falling state.
                        if (projectileCollisionsAll())
                        {
                            isOnFloor = false;
                            state = 3;
                        }
                        else
                        {
                            timer -= gameTime.ElapsedGameTime.Milliseconds;

                            if (timer <= 0f)
                            {
                                isOnFloor = false;
                                state = 3;
                            }
                        }
                    }
                    break;
                case 2: //Since colliion has been detected state
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    // Once the stuck time runs out, alpha drops by 1 per update, so a fully opaque
                    // sword takes 255 updates to vanish.
                    if (timer <= 0) { if (color.A > 0) { color.A -= 1; colorToAlpha(); } else active = false; }
                    // The loop does not break. If several players touch the sword in the same
                    // update, each of them calls powerUp.
                    for (int i = 0; i < Game1.players.Length; i++) //A player touching the stuck projectile picks it up.
                    {
                        if (Game1.players[i].active && Game1.players[i].getBoundRect.Intersects(collisionRect))
                        {
                            Game1.players[i].powerUp(reference);
                            active = false;
                        }
                    }
                    break;
                case 3: //No more collision state
                    // The sword falls under walker physics with no input. It spins 0.1 radians per
                    // update in its travel direction and loses 5 alpha per update, which is 51
                    // updates from opaque.
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    if (color.A > 0)
                    {
                        rotation += pos2.X > 0 ? 0.1f : -0.1f;
                        color.A -= 5; colorToAlpha();
                    }
                    else
                    { active = false; }
                    break;
            }

        }

        /// <summary>
        /// Advances a thrown axe. It bounces off blocks instead of sticking, then falls and fades
        /// once a projectile check hits or the 60000 ms lifetime ends.
        /// </summary>
        private void updateThrowingAxe(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //Normal, active, initial state
                    timer -= gameTime.ElapsedGameTime.Milliseconds;

                    if (timer <= 0) { timer = 60000; state++; }
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;
                    rotation += rotationSpeed;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    // Only the direction component on the axis that hit is reversed. The spin is
                    // kept when the new X direction is positive and negated when it is negative.
                    // For example, with 0.3 and a new negative X, the spin becomes -0.3.
                    if (actualCollisionDistance.X != 0)
                    { pos2.X = -pos2.X; rotationSpeed = pos2.X > 0 ? rotationSpeed : -rotationSpeed; playProjectileImpact(); }
                    if (actualCollisionDistance.Y != 0)
                    { pos2.Y = -pos2.Y; playProjectileImpact(); }

                    // Unlike the sword, the axe checks for projectile hits even on an update where
                    // it bounced.
                    if (projectileCollisionsGrace())
                    {
                        isOnFloor = false;
                        state = 2;
                    }
                    break;
                case 1: //Normal, all-stop state
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;
                    rotation += rotationSpeed;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    if (actualCollisionDistance.X != 0)
                    { pos2.X = -pos2.X; rotationSpeed = pos2.X > 0 ? rotationSpeed : -rotationSpeed; playProjectileImpact(); }
                    if (actualCollisionDistance.Y != 0)
                    { pos2.Y = -pos2.Y; playProjectileImpact(); }

                    if (projectileCollisionsAll())
                    {
                        isOnFloor = false;
                        state = 2;
                    }
                    else
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0f)
                        { isOnFloor = false; state = 2; }
                    }
                    break;
                case 2: //No more collision state
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    if (color.A > 0)
                    {
                        rotation += pos2.X > 0 ? 0.1f : -0.1f;
                        color.A -= 5; colorToAlpha();
                    }
                    else
                    { active = false; }
                    break;
            }
        }

        /// <summary>
        /// Advances a player arrow. It follows the same states as the sword, but hitting a block
        /// makes it stick only some of the time.
        /// </summary>
        private void updatePlayerArrow(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //Normal, avtive, initial state
                    timer -= gameTime.ElapsedGameTime.Milliseconds;

                    if (timer <= 0) { timer = 60000; state++; }
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    if (actualCollisionDistance != Vector2.Zero)
                    {
                        // Next(0, 10) == 0 is a 1 in 10 chance to stick and become collectable. In
                        // the other 9 cases the arrow drops and fades.
                        if (random.Next(0, 10) == 0) { state = 2; timer = 30000; }
                        else { isOnFloor = false; state = 3; }
                        playProjectileImpact();
                    }
                    else
                    {
                        if (projectileCollisionsGrace())
                        {
                            isOnFloor = false;
                            state = 3;
                        }
                    }
                    break;
                case 1://Normal, all-stop state
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    if (actualCollisionDistance != Vector2.Zero)
                    {
                        if (random.Next(0, 10) == 0) { state = 2; timer = 30000; }
                        else { isOnFloor = false; state = 3; }
                        playProjectileImpact();
                    }
                    else
                    {
                        if (projectileCollisionsAll())
                        {
                            isOnFloor = false;
                            state = 3;
                        }
                        else
                        {
                            timer -= gameTime.ElapsedGameTime.Milliseconds;

                            if (timer <= 0f)
                            {
                                isOnFloor = false;
                                state = 3;
                            }
                        }
                    }
                    break;
                case 2: //Since colliion has been detected state
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0) { if (color.A > 0) { color.A -= 1; colorToAlpha(); } else active = false; }
                    for (int i = 0; i < Game1.players.Length; i++) //A player touching the stuck projectile picks it up.
                    {
                        if (Game1.players[i].active && Game1.players[i].getBoundRect.Intersects(collisionRect))
                        {
                            Game1.players[i].powerUp(reference);
                            active = false;
                        }
                    }
                    break;
                case 3: //No more collision state
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    if (color.A > 0)
                    {
                        rotation += pos2.X > 0 ? 0.1f : -0.1f;
                        color.A -= 5; colorToAlpha();
                    }
                    else
                    { active = false; }
                    break;
            }
        }

        /// <summary>
        /// Advances a player bolt. It passes through blocks, because only its rectangles are
        /// updated and no block collision is run. It ends when it hits via a projectile check or
        /// its time runs out.
        /// </summary>
        private void updateBolt(GameTime gameTime)
        {
            // The bolt's animation runs every update, in every state.
            bolt.update(gameTime);
            switch (state)
            {
                case 0: //Normal, avtive, initial state
                    timer -= gameTime.ElapsedGameTime.Milliseconds;

                    // After the first 500 ms, the bolt gets 2500 ms more before it dies on its
                    // own.
                    if (timer <= 0) { state++; timer = 2500; }
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    updateRects();
                    checkOutOfBounds(gameTime);

                    if (projectileCollisionsGrace())
                    {
                        isOnFloor = false;
                        state = 2;
                        boltDie.reset();
                        playBoltDie();
                    }
                    break;
                case 1://Normal, all-stop state
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    updateRects();
                    checkOutOfBounds(gameTime);

                    if (projectileCollisionsAll())
                    {
                        isOnFloor = false;
                        state = 2;
                        boltDie.reset();
                        playBoltDie();
                    }
                    else
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0) { isOnFloor = false; state = 2; boltDie.reset(); playBoltDie(); }
                    }
                    break;
                case 2: //No more collision state
                    // While the death animation plays once, the bolt keeps moving. It is freed
                    // when updateOnce reports the animation finished.
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;
                    if (boltDie.updateOnce(gameTime))
                    { active = false; }
                    break;
            }
        }

        #endregion
        #region Update Rotation of Projectile for draw

        /// <summary>
        /// Recomputes the draw angle of a player projectile from its current direction, with the
        /// same formulas used when it was reallocated. Other reference values leave rotation
        /// unchanged.
        /// </summary>
        private void updateProjectileRotation()
        {
            switch (reference) //ANGLE ROTATION
            {
                case ID.arrow: //ARROW
                    rotation = (float)Math.Atan2(pos2.X, -pos2.Y);
                    break;
                case ID.bolt://BOLT
                    rotation = (float)Math.Atan2(pos2.X, -pos2.Y);
                    break;
                case ID.throwingAxe://THROWING AXE
                    rotation = (float)Math.Atan2(pos2.X, -pos2.Y) + 0.79f;
                    break;
                case ID.throwingSword://THROWING SWORD
                    rotation = (float)Math.Atan2(pos2.X, -pos2.Y) + 0.79f;
                    break;
            }
        }

        #endregion

        #region Updates with HANDMADE COLLISIONS

        #region Enemy Projectiles

        /// <summary>
        /// Advances a small enemy axe. It flies until it hits a block, a player or the end of its
        /// 60000 ms lifetime, then falls and fades.
        /// </summary>
        private void updateEnemyThrowingAxeSmall(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //Normal, active, initial state
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;
                    rotation += rotationSpeed;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    // Because of short-circuit evaluation, the player check does not run on an
                    // update where a block was already hit.
                    if (actualCollisionDistance != Vector2.Zero || enemyProjectileCollisionsWithPlayers())
                    {
                        playProjectileImpact();

                        isOnFloor = false;
                        state++;
                    }
                    else
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0f)
                        { isOnFloor = false; state++; }
                    }
                    break;
                case 1: //No more collision state
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    if (color.A > 0)
                    {
                        rotation += pos2.X > 0 ? 0.1f : -0.1f;
                        color.A -= 5; colorToAlpha();
                    }
                    else
                    { active = false; }
                    break;
            }
        }

        /// <summary>
        /// Advances a large enemy axe that flies out and comes back. On return it either reaches
        /// its owner enemy or runs out of time and falls.
        /// </summary>
        private void updateEnemyThrowingAxeLarge(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //Normal, active, initial state
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;
                    rotation += rotationSpeed;

                    collisionDetectionProjectile();
                    
                    // Instead of the usual bounds check, leaving the camera area also turns the
                    // axe around.
                    if (actualCollisionDistance != Vector2.Zero || enemyProjectileCollisionsWithPlayers() || !collisionRect.Intersects(Game1.camera.cameraArea))
                    {
                        playProjectileImpact();

                        state = 1;

                        // returnToSender is called before the spin is adjusted. The spin rule is
                        // the same as the player axe's, applied to whatever pos2 holds afterwards.
                        // The out-of-bounds time limit becomes the return deadline.
                        returnToSender();
                        rotationSpeed = pos2.X > 0 ? rotationSpeed : -rotationSpeed;
                        timer = outOfBoundsTimeLimit;
                    }
                    break;

                case 1: //RETURN

                    //move towards enemy
                    //when collision with enemy, tell enemy the projectile returned and make self inactive
                    //when collision with player, inflict damage etc
                    returnToSender();

                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    updateRects();
                    // The axe can still hit players on the way back, but that result does not
                    // change its state.
                    enemyProjectileCollisionsWithPlayers();

                    rotation += rotationSpeed;

                    // ownerIndex is the enemy index stored by reallocateProjectileEnemy. Touching
                    // that enemy notifies it and frees the axe.
                    if (collisionRect.Intersects(Game1.enemyEngine.enemies[ownerIndex].collisionRect))
                    {
                        Game1.enemyEngine.enemies[ownerIndex].projectileReturned(); //Tell owner to cease attack state
                        active = false;
                    }
                    else
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0) { isOnFloor = false; state++; }
                    }
                    break;
                case 2: //No more collision state
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    if (color.A > 0)
                    {
                        rotation += pos2.X > 0 ? 0.1f : -0.1f;
                        color.A -= 5; colorToAlpha();
                    }
                    else
                    { active = false; }
                    break;
            }
        }

        /// <summary>
        /// Advances an enemy arrow. It slides into place, holds for 1000 ms, fires, then falls and
        /// fades after any hit or after 60000 ms.
        /// </summary>
        private void updateEnemyArrow(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //Aim time
                    if (distance.X > 0)
                    {
                        // Each update moves pos2.X pixels horizontally and uses up one step from
                        // distance.X.
                        pos1.X += pos2.X; distance.X -= 1f;
                    }
                    else
                    { timer = 1000; state++; }
                    break;
                case 1: //Hold state
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0) { state++; playArrowFire(); timer = 60000; }
                    break;
                case 2: //Normal, active, initial state
                    pos1 += pos2 * velocity * gameTime.ElapsedGameTime.Milliseconds;

                    collisionDetectionProjectile();
                    checkOutOfBounds(gameTime);

                    // A block hit is checked first and recoils from the block's centre. A player
                    // hit recoils from the recorded player's centre instead.
                    if (actualCollisionDistance != Vector2.Zero)
                    {
                        isOnFloor = false;
                        state++;
                        playProjectileImpact();
                        recoil(collidingBlockCentre);
                    }
                    else if (enemyProjectileCollisionsWithPlayers())
                    {
                        isOnFloor = false;
                        state++;
                        playProjectileImpact();
                        recoil(Game1.players[playerIndex].centre);
                    }
                    else
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0f)
                        { isOnFloor = false; state++; }
                    }
                    break;
                case 3: //No more collision state
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    if (color.A > 0)
                    {
                        rotation += pos2.X > 0 ? 0.1f : -0.1f;
                        color.A -= 5; colorToAlpha();
                    }
                    else
                    { active = false; }
                    break;
            }
        }

        /// <summary>
        /// Advances an enemy boulder. It rolls into place, holds for 1000 ms, rolls as a walker
        /// that turns around at walls, and breaks down after 60000 ms.
        /// </summary>
        private void updateBoulder(GameTime gameTime)
        {
            switch (state)
            {
                case 0: //Aim time
                    if (distance.X > 0)
                    { playBoulderRoll(); rotation += rotationSpeed; pos1.X += pos2.X; distance.X -= 1f; }
                    else
                    { rotationSpeed = pos2.X / 5; timer = 1000; state++; }
                    break;
                case 1: //Hold state
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0) { state++; timer = 60000; }
                    break;
                case 2: //Normal, active, initial state
                    rotation += rotationSpeed;
                    updateWalkerMovement(gameTime, pos2);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    // Only a side hit while not moving up (Y distance zero or more) reverses the
                    // boulder, and the new spin follows the new direction at a fifth of it. The
                    // player check runs only when no reversal happened, and its result is not used
                    // here.
                    if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                    { pos2.X = -pos2.X; rotationSpeed = pos2.X / 5; playBoulderImpact(); }
                    else if (enemyProjectileCollisionsWithPlayers())
                    {

                    }

                    //Special case of boulder returning from boosted pneuma skill (duration mechanic)
                    if (!isOnFloor) //Returning state
                    {
                        // Leaving the floor moves the boulder to the airborne state and stops its
                        // roll sound instance, picked by ownerIndex.
                        state = 3;
                        GameSoundEffects.boulderRoll[ownerIndex].Stop();
                    }
                    else //Normal state
                    {
                        playBoulderRoll();
                        // The 60000 ms lifetime only counts down while the boulder is on the
                        // floor.
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0f)
                        { state = 4; }//Used to disable engineUpdate from also updating this walker
                    }
                    break;
                case 3: //Returning from skill duration reach state
                    rotation += rotationSpeed;
                    updateWalkerMovement(gameTime, pos2);
                    collisionDetectionWalker();
                    reboundWalker();
                    checkOutOfBounds(gameTime);

                    // This applies the same wall reversal as the rolling state while the boulder
                    // is in the air.
                    if (actualCollisionDistance.X != 0 && actualCollisionDistance.Y >= 0)
                    { playBoulderImpact(); pos2.X = -pos2.X; rotationSpeed = pos2.X / 5; }
                    else if (enemyProjectileCollisionsWithPlayers())
                    {

                    }

                    // Landing plays an impact and returns to rolling. The remaining lifetime
                    // carries over from before the jump.
                    if (isOnFloor)
                    {
                        playBoulderImpact();
                        state = 2;
                    }
                    break;
                case 4: //Breaking Down State
                    // The boulder breaks down like the other projectiles, fading by 5 alpha per
                    // update, which is 51 updates from opaque.
                    updateWalkerMovement(gameTime, Vector2.Zero);
                    if (color.A > 0)
                    {
                        rotation += pos2.X > 0 ? 0.1f : -0.1f;
                        color.A -= 5; colorToAlpha();
                    }
                    else
                    { active = false; }
                    break;
            }

        }

        #endregion

        #endregion

        #endregion
    }
}
