/*
 * Resolves what happens when an enemy or an enemy-class projectile touches players, other enemies
 * or level blocks, and plays the matching sounds. The collision checks read the shared
 * Game1.players and Game1.enemyEngine.enemies arrays. They use rectangle overlap, facing and
 * player state (attacking, defending, parrying) to decide which side takes the hit, then call the
 * damage overloads, recoil, hit, kill or parry to change this instance's health, velocity, state
 * and invulnerability. Projectile checks return true once the projectile has struck something so
 * the caller can end it, while parries redirect it through pos2 and updateProjectileRotation.
 * Block collision pushes pos1 out of the deepest overlap, refreshes the rectangles and leaves
 * actualCollisionDistance for reboundFlyer to read afterwards.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using MyFirstLibrary;


namespace Ascension
{
    public partial class Enemies
    {
       
        /// <summary>
        /// Returns true when the projectile hits a player or enemy and is used up, and false when
        /// it hit nothing or was only parried. Outside horde mode, players are tested first,
        /// skipping index playerIndex so the projectile does not strike the player it is currently
        /// credited to; in horde mode only enemies are tested. For each player the order is parry
        /// by attack, then block while defending, then plain body hit. The first overlapping enemy
        /// takes meleeDamage credited to playerIndex.
        /// </summary>
        private bool projectileCollisionsGrace()
        {
            //checks for grace horde version
            //projectile collisions with players and enemies, for players causes dmg and projectile being parried, for enemies dmg

            if (Game1.gamePlay.getGameType != Gameplay.GameType.horde)
            {
                //players
                for (int i = 0; i < Game1.players.Length; i++)
                {

                    // Dead or inactive slots are skipped, as is the player whose index is stored
                    // in playerIndex.
                    if (Game1.players[i].active && !Game1.players[i].isDead && i != playerIndex)
                    {
                        //Parry
                        if (Game1.players[i].isAttacking && collisionRect.Intersects(Game1.players[i].attackRect))
                        {
                            // Because the test above excludes playerIndex, the redirected
                            // projectile can no longer strike this same player on later checks.
                            playerIndex = i;//so we know who to parry and be able to damage later

                            //face controller
                            if (Game1.controllingPlayers.current[i].ThumbSticks.Left != Vector2.Zero)
                            {
                                // The stick's Y is negated because XNA reports up as positive
                                // while screen Y grows downward, e.g. stick (0.5, 0.5) is passed
                                // to aimAssist as (0.5, -0.5) and the result becomes the new pos2.
                                pos2 = Game1.players[i].aimAssist(new Vector2(Game1.controllingPlayers.current[i].ThumbSticks.Left.X, -Game1.controllingPlayers.current[i].ThumbSticks.Left.Y));
                            }
                            //face opposite of direction projectile was coming from
                            else
                            {
                                // With no stick input, pos2 is negated, sending the projectile
                                // back the way it came.
                                pos2 = Game1.players[i].aimAssist(-pos2);
                            }
                            // Rotation must be recomputed after pos2 changes so the sprite points
                            // along the new direction.
                            updateProjectileRotation();

                            // No return here: a parried projectile stays alive, and the loop moves
                            // on to later players and to the enemy checks, which can still end it
                            // in this same call.
                            Game1.players[i].parried(Game1.players[i].multiplayerIndex);

                        }
                        //player defence
                        else if (Game1.players[i].isDefending && collisionRect.Intersects(Game1.players[i].getBoundRect))
                        {

                            // The block only counts when the projectile is on the side the
                            // player's sprite faces: left of the player's centre with
                            // FlipHorizontally, or right of it with SpriteEffects.None; otherwise
                            // the projectile struck the player's back.
                            if ((collisionRect.Center.X < Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.FlipHorizontally) || (collisionRect.Center.X > Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.None))
                            {
                                // A parrying defender consumes the projectile and gains powerUp
                                // keyed by this projectile's reference type.
                                if (Game1.players[i].isParrying)
                                {
                                    playProjectileImpact();
                                    Game1.players[i].powerUp(reference);
                                    return true;

                                }
                                else
                                {
                                    playProjectileImpact();
                                    // A plain block still consumes the projectile but only knocks
                                    // the defender back, passing playerIndex as the source.
                                    Game1.players[i].defendedKnockBack(playerIndex);
                                    return true;
                                }

                            }
                            else
                            {
                                // Defending but facing away is treated like an unguarded hit.
                                playProjectileImpact();
                                // Player damage is centred on boundingRect, while the enemy damage
                                // below uses collisionRect's centre.
                                Game1.players[i].projectileDamage(new Vector2(boundingRect.Center.X, boundingRect.Center.Y), playerIndex, meleeDamage);
                                return true;
                            }

                        }
                        else if (collisionRect.Intersects(Game1.players[i].getBoundRect))
                        {
                            // An unguarded hit deals meleeDamage, credited to playerIndex.
                            playProjectileImpact();
                            Game1.players[i].projectileDamage(new Vector2(boundingRect.Center.X, boundingRect.Center.Y), playerIndex, meleeDamage);
                            return true;
                        }

                    }

                }
            }

            //enemies
            for (int i = 0; i < Game1.enemyEngine.enemies.Length; i++)
            {
                // Only active, targetable enemies with health left and outside their
                // invulnerability window can be struck; the first overlapping one ends the check.
                if (Game1.enemyEngine.enemies[i].active && Game1.enemyEngine.enemies[i].isTarget && !Game1.enemyEngine.enemies[i].invulnerable && Game1.enemyEngine.enemies[i].health > 0)
                {
                    if (collisionRect.Intersects(Game1.enemyEngine.enemies[i].collisionRect))
                    {
                        playProjectileImpact();
                        // The three-argument damage overload credits a kill to playerIndex.
                        Game1.enemyEngine.enemies[i].damage(meleeDamage, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), playerIndex);
                        return true;
                    }
                }
            }
            // Nothing was hit, or the projectile was only parried, so it keeps flying.
            return false;
        }

        /// <summary>
        /// Same tests as projectileCollisionsGrace, with these differences: every active living
        /// player is tested regardless of playerIndex and of game type, and blocks never trigger
        /// powerUp. In horde mode a hit on a player's back or body does nothing and does not
        /// consume the projectile, while a facing block still consumes it in every mode.
        /// </summary>
        private bool projectileCollisionsAll() //players and enemies
        {

            //players
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && !Game1.players[i].isDead)
                {
                    //Parry
                    if (Game1.players[i].isAttacking && collisionRect.Intersects(Game1.players[i].attackRect))
                    {
                        playerIndex = i;//so we know who to parry and be able to damage later

                        //face controller
                        if (Game1.controllingPlayers.current[i].ThumbSticks.Left != Vector2.Zero)
                        {
                            pos2 = Game1.players[i].aimAssist(new Vector2(Game1.controllingPlayers.current[i].ThumbSticks.Left.X, -Game1.controllingPlayers.current[i].ThumbSticks.Left.Y));
                        }
                        //face opposite of direction projectile was coming from
                        else
                        {
                            pos2 = Game1.players[i].aimAssist(-pos2);
                        }
                        updateProjectileRotation();
                        // The loop continues after a parry, so the redirected projectile can still
                        // hit a later player or an enemy in this call.
                        Game1.players[i].parried(Game1.players[i].multiplayerIndex);

                    }
                    //player defence
                    else if (Game1.players[i].isDefending && collisionRect.Intersects(Game1.players[i].getBoundRect))
                    {
                        // Facing test as in projectileCollisionsGrace; isParrying is not consulted
                        // here.
                        if ((collisionRect.Center.X < Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.FlipHorizontally) || (collisionRect.Center.X > Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.None))
                        {

                            playProjectileImpact();
                            Game1.players[i].defendedKnockBack(playerIndex);
                            return true;

                        }
                        else
                        {
                            // In horde mode a hit from behind falls through without returning,
                            // leaving the projectile active.
                            if (Game1.gamePlay.getGameType != Gameplay.GameType.horde)
                            {
                                playProjectileImpact();
                                Game1.players[i].projectileDamage(new Vector2(boundingRect.Center.X, boundingRect.Center.Y), playerIndex, meleeDamage);
                                return true;
                                
                            }

                        }

                    }
                    else if (collisionRect.Intersects(Game1.players[i].getBoundRect))
                    {
                        // Same horde rule for an undefended player: the player is not damaged and
                        // the projectile passes through.
                        if (Game1.gamePlay.getGameType != Gameplay.GameType.horde)
                        {
                            playProjectileImpact();
                            Game1.players[i].projectileDamage(new Vector2(boundingRect.Center.X, boundingRect.Center.Y), playerIndex, meleeDamage);
                            return true;
                            
                        }
                    }

                }

            }

            //enemies
            for (int i = 0; i < Game1.enemyEngine.enemies.Length; i++)
            {

                // Enemy targeting rules match the grace version.
                if (Game1.enemyEngine.enemies[i].active && Game1.enemyEngine.enemies[i].isTarget && !Game1.enemyEngine.enemies[i].invulnerable && Game1.enemyEngine.enemies[i].health > 0)
                {
                    if (collisionRect.Intersects(Game1.enemyEngine.enemies[i].collisionRect))
                    {
                        playProjectileImpact();
                        Game1.enemyEngine.enemies[i].damage(meleeDamage, new Vector2(collisionRect.Center.X, collisionRect.Center.Y), playerIndex);
                        return true;
                    }
                }

            }

            return false;

        }

        /// <summary>
        /// Unlike the two player-projectile versions, a parry here consumes the projectile by
        /// returning true instead of redirecting it, and enemies are never tested. Each branch sets
        /// playerIndex to the struck player's index before calling the player methods that take it.
        /// </summary>
        private bool enemyProjectileCollisionsWithPlayers() //for projectiles fired by enemies, only checks against players
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && !Game1.players[i].isDead)
                {
                    //Parry the projectile
                    if (Game1.players[i].isAttacking && collisionRect.Intersects(Game1.players[i].attackRect))
                    {
                        playerIndex = i;
                        playProjectileImpact();
                        Game1.players[i].parried(Game1.players[i].multiplayerIndex);
                        return true;
                    }
                    //player defence
                    else if (Game1.players[i].isDefending && collisionRect.Intersects(Game1.players[i].getBoundRect))
                    {
                        // Facing test as above: the block holds only when the projectile is on the
                        // side the player faces.
                        if ((collisionRect.Center.X < Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.FlipHorizontally) || (collisionRect.Center.X > Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.None))
                        {

                            playerIndex = i;
                            playProjectileImpact();
                            Game1.players[i].defendedKnockBack(playerIndex);
                            return true;

                        }
                        else
                        {

                            playerIndex = i;
                            playProjectileImpact();
                            Game1.players[i].projectileDamage(new Vector2(boundingRect.Center.X, boundingRect.Center.Y), playerIndex, meleeDamage);
                            return true;

                        }

                    }
                    else if (collisionRect.Intersects(Game1.players[i].getBoundRect))
                    {
                        playerIndex = i;
                        playProjectileImpact();
                        Game1.players[i].projectileDamage(new Vector2(boundingRect.Center.X, boundingRect.Center.Y), playerIndex, meleeDamage);
                        return true;
                    }

                }

            }
            return false;
        }

        /// <summary>
        /// Drawing at pos1 + origin with origin as the pivot keeps the unrotated sprite's top-left
        /// at pos1 while rotation turns it about origin; e.g. pos1 (100, 40) and origin (8, 8)
        /// place the pivot at (108, 48).
        /// </summary>
        private void drawThrowingSword(SpriteBatch sb)
        {
            sb.Draw(throwingSword, pos1 + origin, null, color, rotation, origin, 1, flip, 0);

        }

        private void drawThrowingAxe(SpriteBatch sb)
        {
            sb.Draw(throwingAxe, pos1 + origin, null, color, rotation, origin, 1, flip, 0);

        }

        /// <summary>
        /// Unlike the other projectile sprites, this one is drawn in Color.White, so the color
        /// field does not tint it.
        /// </summary>
        private void drawThrowingAxeLarge(SpriteBatch sb)
        {
            sb.Draw(throwingAxeLarge, pos1 + origin, null, Color.White, rotation, origin, 1, flip, 0);

        }

        private void drawArrow(SpriteBatch sb)
        {
            sb.Draw(arrow, pos1 + origin, null, color, rotation, origin, 1, flip, 0);

        }

        private void drawBoulder(SpriteBatch sb)
        {
            sb.Draw(boulder, pos1 + origin, null, color, rotation, origin, 1, flip, 0);

        }

        /// <summary>
        /// Chooses the die animation while state equals BoltArcherState.die and the flying bolt
        /// otherwise; both are drawn at pos1 with the same flip, color and rotation at scale 1.
        /// </summary>
        private void drawBolt(SpriteBatch sb)
        {
            if (state == (int)BoltArcherState.die)
            {
                boltDie.draw(sb, pos1, flip, color, 1, rotation);
            }
            else
            {
                bolt.draw(sb, pos1, flip, color, 1, rotation);
            }

        }

        /// <summary>
        /// Picks the first of four impact instances that is stopped, so up to four impacts can
        /// overlap; when all four are playing, the sound is dropped. random.Next(-2, 3) yields -2
        /// to 2, giving a pitch of -0.2, -0.1, 0, 0.1 or 0.2, inside XNA's -1 to 1 range.
        /// </summary>
        private void playProjectileImpact()
        {
            if (GameSoundEffects.projectile1.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.projectile1.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.projectile1.Play();
            }
            else if (GameSoundEffects.projectile2.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.projectile2.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.projectile2.Play();
            }
            else if (GameSoundEffects.projectile3.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.projectile3.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.projectile3.Play();
            }
            else if (GameSoundEffects.projectile4.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.projectile4.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.projectile4.Play();
            }

        }

        /// <summary>
        /// Same four-instance pool and pitch range as playProjectileImpact, used when an arrow is
        /// fired.
        /// </summary>
        private void playArrowFire()
        {
            if (GameSoundEffects.arrowFire1.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.arrowFire1.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.arrowFire1.Play();
            }
            else if (GameSoundEffects.arrowFire2.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.arrowFire2.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.arrowFire2.Play();
            }
            else if (GameSoundEffects.arrowFire3.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.arrowFire3.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.arrowFire3.Play();
            }
            else if (GameSoundEffects.arrowFire4.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.arrowFire4.Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.arrowFire4.Play();
            }

        }

        /// <summary>
        /// Uses a single instance per owner, indexed by ownerIndex, so one owner's roll never
        /// overlaps itself; unlike the impact sounds below, there is no camera check.
        /// </summary>
        private void playBoulderRoll()
        {
            if (GameSoundEffects.boulderRoll[ownerIndex].State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.boulderRoll[ownerIndex].Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.boulderRoll[ownerIndex].Play();
            }

        }

        /// <summary>
        /// Plays only when the boulder's boundingRect overlaps the camera area and that owner's
        /// instance is stopped, so off-screen impacts are silent.
        /// </summary>
        private void playBoulderImpact()
        {

            if (boundingRect.Intersects(Game1.camera.cameraArea) && GameSoundEffects.boulderImpact[ownerIndex].State == SoundState.Stopped)
            {
                GameSoundEffects.boulderImpact[ownerIndex].Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.boulderImpact[ownerIndex].Play();
            }

        }

        /// <summary>
        /// Same on-screen and per-owner rule as playBoulderImpact, for the bolt's death sound.
        /// </summary>
        private void playBoltDie()
        {

            if (boundingRect.Intersects(Game1.camera.cameraArea) && GameSoundEffects.boltDie[ownerIndex].State == SoundState.Stopped)
            {
                GameSoundEffects.boltDie[ownerIndex].Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.boltDie[ownerIndex].Play();
            }

        }

        /// <summary>
        /// Same rule again, for the bolt spark sound.
        /// </summary>
        private void playBoltSpark()
        {

            if (boundingRect.Intersects(Game1.camera.cameraArea) && GameSoundEffects.boltSpark[ownerIndex].State == SoundState.Stopped)
            {
                GameSoundEffects.boltSpark[ownerIndex].Pitch = (((float)random.Next(-2, 3)) / 10);
                GameSoundEffects.boltSpark[ownerIndex].Play();
            }

        }


        /// <summary>
        /// Starts a 500 ms invulnerability window, the same length damage uses after a non-fatal
        /// hit; updateInvulnerability must run each frame to end it.
        /// </summary>
        private void setIntialInvulnerabilty()
        {
            invulnerable = true;
            invulrableTimer = 500;

        }

        private void updateInvulnerability(GameTime gameTime)
        {
            if (invulnerable)
            {
                // Counts down by the frame's elapsed milliseconds; at 16 ms a frame, 500 ms ends
                // on the 32nd frame, since 31 frames leave 4 ms.
                invulrableTimer -= gameTime.ElapsedGameTime.Milliseconds;

                //check if no longer invulnerable
                if (invulrableTimer <= 0)
                {
                    // invulrableTimer is left at zero or below and only matters again once
                    // something sets it anew.
                    invulnerable = false;
                }
            }

        }

        /// <summary>
        /// Handles body contact for an enemy that is not attacking. For each active living player,
        /// an attack landing on collisionRect damages this enemy, and a defending player facing the
        /// enemy blocks it. Otherwise contact hurts the player by baseDamage. The enemy recoils
        /// away from the player's centre after both defence outcomes and after contact. The loop
        /// never stops early, so several players can be handled in one call.
        /// </summary>
        private void checkForPlayerCollisions()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && !Game1.players[i].isDead)
                {
                    //Player Attack
                    if (Game1.players[i].isAttacking && Game1.players[i].attackRect.Intersects(collisionRect))
                    {
                        damage(i); //passes the players index so we know who to give multiplayer kill counts to
                        // The attacker gets its hit recoil even when damage ignored the hit
                        // because the enemy was invulnerable.
                        Game1.players[i].landedHitRecoil();
                    }
                    //Player Defence
                    else if (Game1.players[i].isDefending && collisionRect.Intersects(Game1.players[i].getBoundRect))
                    {

                        // Same facing test as for projectiles, measured from this enemy's
                        // collisionRect.
                        if ((collisionRect.Center.X < Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.FlipHorizontally) || (collisionRect.Center.X > Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.None))
                        {
                            // This overload of defendedKnockBack takes no source index, unlike the
                            // projectile versions.
                            Game1.players[i].defendedKnockBack();
                            recoil(Game1.players[i].centre);
                        }
                        else
                        {
                            Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), baseDamage);
                            recoil(Game1.players[i].centre);
                        }

                    }
                    else if (Game1.players[i].getBoundRect.Intersects(collisionRect))
                    {

                        Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), baseDamage);
                        recoil(Game1.players[i].centre);
                    }

                }

            }
        }

        /// <summary>
        /// Deals explosionDamage to every active player whose bounds overlap the blast's
        /// collisionRect, all in the same call.
        /// </summary>
        private void checkForPlayerCollisionsExplosion()//bombSkel
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && Game1.players[i].getBoundRect.Intersects(collisionRect))
                {

                    Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), explosionDamage);

                }

            }
        }

        /// <summary>
        /// Applies explosionDamage to every other active, targetable enemy overlapping the blast,
        /// skipping this instance by index; the two-argument damage overload gives no player kill
        /// credit.
        /// </summary>
        private void checkForEnemyCollisionsExplosion()
        {
            for (int i = 0; i < Game1.enemyEngine.enemies.Length; i++)
            {
                if (i != index)
                {
                    if (Game1.enemyEngine.enemies[i].isTarget && Game1.enemyEngine.enemies[i].active && Game1.enemyEngine.enemies[i].collisionRect.Intersects(collisionRect))
                    {

                        Game1.enemyEngine.enemies[i].damage(explosionDamage, new Vector2(collisionRect.Center.X, collisionRect.Center.Y));

                    }
                }

            }

        }

        /// <summary>
        /// Variant used while this enemy is defending. It returns true only when it blocks a
        /// player's attack, which also stops the loop. Every other outcome is handled as in
        /// checkForPlayerCollisions, the loop continues, and the method ends with false.
        /// </summary>
        private bool checkForPlayerCollisionsWhileDefending()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && !Game1.players[i].isDead)
                {
                    //Player Attack
                    if (Game1.players[i].isAttacking && Game1.players[i].attackRect.Intersects(collisionRect))
                    {
                        // The enemy blocks when the attacking player is on the side its own sprite
                        // faces: player to the right with SpriteEffects.None, to the left with
                        // FlipHorizontally. The flip values are the reverse of the player-side
                        // check because the centres are compared from the enemy's side.
                        if ((collisionRect.Center.X < Game1.players[i].getBoundRect.Center.X && flip == SpriteEffects.None) || (collisionRect.Center.X > Game1.players[i].getBoundRect.Center.X && flip == SpriteEffects.FlipHorizontally))
                        {
                            // The attacker is parried and the enemy is pushed away from the
                            // player's centre.
                            Game1.players[i].parried();
                            recoil(Game1.players[i].centre);
                            return true;
                        }
                        else
                        {
                            damage(i); //passes the players index so we know who to give multiplayer kill counts to
                            Game1.players[i].landedHitRecoil();
                        }

                    }
                    //Player Defence
                    else if (Game1.players[i].isDefending && collisionRect.Intersects(Game1.players[i].getBoundRect))
                    {

                        if ((collisionRect.Center.X < Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.FlipHorizontally) || (collisionRect.Center.X > Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.None))
                        {
                            Game1.players[i].defendedKnockBack();
                            recoil(Game1.players[i].centre);
                        }
                        else
                        {
                            Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), baseDamage);
                            recoil(Game1.players[i].centre);
                        }


                    }
                    else if (Game1.players[i].getBoundRect.Intersects(collisionRect))
                    {
                        Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), baseDamage);
                        recoil(Game1.players[i].centre);
                    }

                }




            }
            return false;
        }

        /// <summary>
        /// Variant used while this enemy is attacking, which adds its attackRect to the tests. For
        /// an attacking player the order is weapon clash, then the enemy's weapon on the player's
        /// body, then the player's weapon on the enemy's body. For a defending player the enemy's
        /// weapon is tested against the guard. Otherwise weapon contact deals meleeDamage and body
        /// contact deals baseDamage.
        /// </summary>
        private void checkForPlayerCollisionsWhileAttacking()
        {
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && !Game1.players[i].isDead)
                {
                    //Player Attack
                    if (Game1.players[i].isAttacking)
                    {


                        // Clashing attack rectangles parry both sides and end the call, so no
                        // later player is checked in this call.
                        if (Game1.players[i].attackRect.Intersects(attackRect))
                        {
                            Game1.players[i].parried();
                            parry();
                            return;

                        }
                        else if (attackRect.Intersects(Game1.players[i].getBoundRect))
                        {

                            // The reported impact point is the enemy's collisionRect centre rather
                            // than attackRect's.
                            Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), meleeDamage);
                            recoil(Game1.players[i].centre);
                        }
                        else if (Game1.players[i].attackRect.Intersects(collisionRect))
                        {
                            damage(i); //passes the players index so we know who to give multiplayer kill counts to
                            Game1.players[i].landedHitRecoil();

                        }

                    }
                    //Player Defence
                    else if (Game1.players[i].isDefending && attackRect.Intersects(Game1.players[i].getBoundRect))
                    {

                        if ((attackRect.Center.X < Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.FlipHorizontally) || (attackRect.Center.X > Game1.players[i].getBoundRect.Center.X && Game1.players[i].flip == SpriteEffects.None))
                        {
                            // A parry-timed guard stops the enemy's swing through parry() and
                            // leaves the player untouched; a plain guard knocks the player back
                            // and pushes the enemy away.
                            if (Game1.players[i].isParrying)
                            {
                                parry();
                            }
                            else
                            {
                                Game1.players[i].defendedKnockBack();
                                recoil(Game1.players[i].centre);
                            }
                        }
                        else
                        {
                            // A guard facing the wrong way lets the player take meleeDamage, with
                            // the impact at attackRect's centre.
                            Game1.players[i].damage(new Vector2(attackRect.Center.X, attackRect.Center.Y), meleeDamage);
                            recoil(Game1.players[i].centre);
                        }

                    }
                    else if (Game1.players[i].getBoundRect.Intersects(attackRect))
                    {

                        // Weapon contact on a player who is neither attacking nor defending takes
                        // priority over body contact.
                        Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), meleeDamage);
                        recoil(Game1.players[i].centre);
                    }
                    else if (Game1.players[i].getBoundRect.Intersects(collisionRect))
                    {

                        // Only body contact remains, dealing baseDamage instead of meleeDamage.
                        Game1.players[i].damage(new Vector2(collisionRect.Center.X, collisionRect.Center.Y), baseDamage);
                        recoil(Game1.players[i].centre);
                    }

                }




            }

        }

        /// <summary>
        /// Damage from sources with no player credit, ignored while invulnerable. Otherwise it sets
        /// a recoil velocity away from impactCentre and subtracts power. It then either kills the
        /// enemy or starts a 500 ms invulnerability window and calls hit().
        /// </summary>
        private void damage(int power, Vector2 impactCentre)
        {
            if (!invulnerable)
            {
                // alive records health before the hit, so the kill counter rises only on the hit
                // that takes health from above zero to zero or below; e.g. health 3 and power 5
                // leave -2 and count one kill, while a later hit at -2 counts none.
                bool alive = false;
                if (health > 0)//so we know whether the enemy is dying
                {

                    alive = true;
                }

                //calculate recoil velocity
                velocity = new Vector2(collisionRect.Center.X - impactCentre.X, collisionRect.Center.Y - impactCentre.Y);
                // The zero check avoids normalising a zero vector, which would give NaN components
                // when the impact and the centre coincide. The enemy then moves at movementMax
                // away from the impact; e.g. impact (100, 50) and centre (110, 50) give direction
                // (1, 0).
                if (velocity != Vector2.Zero)
                    velocity.Normalize();
                velocity *= movementMax;


                health -= power;
                if (health <= 0)
                {
                    kill();
                    if (alive)
                    {
                        // Player.currentKills is static, a shared count; this overload gives no
                        // per-player credit.
                        Player.currentKills++;
                    }
                }
                else
                {

                    // hit() runs after the timer is set to 500, so enemy types that need a longer
                    // window overwrite it there.
                    invulnerable = true;
                    invulrableTimer = 500;
                    hit();
                }

                // The hit sound plays whether or not the hit was fatal.
                hitNoise();
            }

        }

        /// <summary>
        /// Melee version: the amount is the static Player.meleeStrength, and the recoil points away
        /// from the attacking player's centre. A killing blow credits both that player's hordeKills
        /// and the shared currentKills.
        /// </summary>
        private void damage(int attackingPlayerIndex)//this version is for the players melee causing damage and increasing their kill counter
        {
            if (!invulnerable)
            {
                bool alive = false;

                //calculate recoil velocity
                velocity = new Vector2(collisionRect.Center.X - Game1.players[attackingPlayerIndex].centre.X, collisionRect.Center.Y - Game1.players[attackingPlayerIndex].centre.Y);
                if (velocity != Vector2.Zero)
                    velocity.Normalize();
                velocity *= movementMax;


                if (health > 0)//so we know whether the enemy is dying
                {

                    alive = true;
                }

                health -= Player.meleeStrength;
                if (health <= 0)
                {
                    kill();
                    if (alive)//so we know whether the enemy is dying
                    {
                        Game1.players[attackingPlayerIndex].hordeKills++;
                        Player.currentKills++;
                    }
                }
                else
                {

                    invulnerable = true;
                    invulrableTimer = 500;
                    hit();
                }

                hitNoise();
            }
        }

        /// <summary>
        /// Projectile version: takes power and impact point like the two-argument overload, but a
        /// fatal hit also adds to the hordeKills of attackingPlayerIndex, so that index must be
        /// valid for Game1.players.
        /// </summary>
        private void damage(int power, Vector2 impactCentre, int attackingPlayerIndex)
        {
            if (!invulnerable)
            {
                bool alive = false;

                //calculate recoil velocity
                velocity = new Vector2(collisionRect.Center.X - impactCentre.X, collisionRect.Center.Y - impactCentre.Y);
                if (velocity != Vector2.Zero)
                    velocity.Normalize();
                velocity *= movementMax;

                if (health > 0)
                {

                    alive = true;
                }

                health -= power;
                if (health <= 0)
                {
                    kill();
                    if (alive)
                    {
                        Game1.players[attackingPlayerIndex].hordeKills++;
                        Player.currentKills++;
                    }
                }
                else
                {

                    invulnerable = true;
                    invulrableTimer = 500;
                    hit();
                }


                hitNoise();

            }

        }

        /// <summary>
        /// Sets velocity only, with the same direction and movementMax speed as the damage
        /// overloads; health and invulnerability are left unchanged.
        /// </summary>
        private void recoil(Vector2 impactCentre)
        {
            //calculate recoil velocity
            velocity = new Vector2(collisionRect.Center.X - impactCentre.X, collisionRect.Center.Y - impactCentre.Y);
            if (velocity != Vector2.Zero)
                velocity.Normalize();
            velocity *= movementMax;

        }

        /// <summary>
        /// Per-type reaction to a non-fatal hit, selected by reference; types without a case, such
        /// as the blob types, keep their state. It runs after damage sets invulrableTimer to 500,
        /// so the cases that assign the timer change that window.
        /// </summary>
        private void hit()
        {
            switch (reference)
            {
                case (int)SkelEnemies.bowSkel:
                    // A bow skeleton on the ceiling is released: vertical velocity is cleared,
                    // isOnCeiling is dropped and previousTop moves down by one pixel.
                    if (isOnCeiling)
                    {
                        velocity.Y = 0;
                        previousTop += 1;
                        isOnCeiling = false;
                    }
                    break;
                case (int)SkelEnemies.axeSkel:
                    state = (int)AxeSkeletonState.hit;

                    break;
                case (int)SkelEnemies.axeSkelProt:
                    // The protected axe skeleton keeps its attack when hit mid-swing; only other
                    // states switch to hit.
                    if (state != (int)AxeSkeletonState.attack)
                    {
                        state = (int)AxeSkeletonState.hit;
                    }
                    break;
                case (int)SkelEnemies.spearSkel:
                    state = (int)SpearSkeletonState.hit;
                    break;
                case (int)SkelEnemies.spearSkelProt:
                    state = (int)SpearSkeletonState.hit;
                    // Protected spear skeletons stay invulnerable for 600 ms instead of 500.
                    invulrableTimer = 600;
                    break;
                case (int)OrgousEnemies.axeOgre:
                    state = (int)AxeOgreState.hit;
                    // The hit animation is reset so it plays from its start on every hit.
                    axeOgreHit.reset();
                    break;
                case (int)OrgousEnemies.axeOgreProt:
                    state = (int)AxeOgreState.hit;
                    axeOgreHit.reset();
                    // Protected axe ogres get a 1000 ms window, while protected club ogres keep
                    // the 500 ms set by damage.
                    invulrableTimer = 1000;
                    break;
                case (int)OrgousEnemies.clubOgre:
                    state = (int)ClubOgreState.hit;
                    clubOgreHit.reset();
                    break;
                case (int)OrgousEnemies.clubOgreProt:
                    state = (int)ClubOgreState.hit;
                    clubOgreHit.reset();
                    break;
            }

        }

        /// <summary>
        /// Sets the common dying state, then starts the death effect for the type: blobs squelch,
        /// with an argument that differs by type, while skeletons and ogres restart their death
        /// animation. Types without a case only change state.
        /// </summary>
        private void kill()
        {
            state = (int)CommonEnemyState.dying;
            switch (reference)
            {
                case (int)BlobEnemies.smallBlob:
                    squelchSmallBlob(4);
                    break;
                case (int)BlobEnemies.largeBlob:
                    squelchLargeBlob(3);
                    break;
                case (int)BlobEnemies.tinyBlob:
                    squelchSmallBlob(4);
                    // Tiny and medium blobs also copy pos1 into pos2 when they die.
                    pos2 = pos1;
                    break;
                case (int)BlobEnemies.mediumBlob:
                    squelchLargeBlob(4);
                    pos2 = pos1;
                    break;
                case (int)SkelEnemies.axeSkel:
                    axeSkelDead.reset();
                    break;
                case (int)SkelEnemies.axeSkelProt:
                    axeSkelDead.reset();
                    break;
                case (int)SkelEnemies.spearSkel:
                    spearSkelDead.reset();
                    break;
                case (int)SkelEnemies.spearSkelProt:
                    spearSkelDead.reset();
                    break;
                case (int)OrgousEnemies.axeOgre:
                    axeOgreDead.reset();
                    break;
                case (int)OrgousEnemies.axeOgreProt:
                    axeOgreDead.reset();
                    break;
                case (int)OrgousEnemies.clubOgre:
                    clubOgreDead.reset();
                    break;
                case (int)OrgousEnemies.clubOgreProt:
                    clubOgreDead.reset();
                    break;

            }


        }

        /// <summary>
        /// Stuns the enemy after its attack is blocked. timer is set to 1000, and state takes the
        /// value of ClubOgreState.parried for every enemy type. Horizontal speed reverses and
        /// halves, e.g. 6 becomes -3. The parried animation for the enemy's reference is then
        /// restarted.
        /// </summary>
        private void parry()
        {
            timer = 1000;
            state = (int)ClubOgreState.parried;
            velocity.X = -velocity.X / 2;
            playProjectileImpact();
            switch (reference)
            {
                case (int)SkelEnemies.axeSkel:
                    axeSkelParried.reset();
                    break;
                case (int)SkelEnemies.axeSkelProt:
                    axeSkelParried.reset();
                    break;
                case (int)SkelEnemies.spearSkel:
                    spearSkelParried.reset();
                    break;
                case (int)SkelEnemies.spearSkelProt:
                    spearSkelParried.reset();
                    break;
                case (int)OrgousEnemies.axeOgre:
                    axeOgreParried.reset();
                    break;
                case (int)OrgousEnemies.axeOgreProt:
                    axeOgreParried.reset();
                    break;
                case (int)OrgousEnemies.clubOgre:
                    clubOgreParried.reset();
                    break;
                case (int)OrgousEnemies.clubOgreProt:
                    clubOgreParried.reset();
                    break;

            }

        }

        /// <summary>
        /// Same stopped-instance pool as playProjectileImpact with a wider pitch: random.Next(-5,
        /// 6) gives -5 to 5, so pitch runs from -0.5 to 0.5 in steps of 0.1.
        /// </summary>
        private void hitNoise()
        {
            if (GameSoundEffects.hit1.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.hit1.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.hit1.Play();
            }
            else if (GameSoundEffects.hit2.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.hit2.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.hit2.Play();
            }
            else if (GameSoundEffects.hit3.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.hit3.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.hit3.Play();
            }
            else if (GameSoundEffects.hit4.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.hit4.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.hit4.Play();
            }
        }

        /// <summary>
        /// Same four-instance pool and -0.5 to 0.5 pitch as hitNoise, for the enemy's swing.
        /// </summary>
        private void swishNoise()
        {
            if (GameSoundEffects.enemySwish1.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.enemySwish1.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.enemySwish1.Play();
            }
            else if (GameSoundEffects.enemySwish2.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.enemySwish2.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.enemySwish2.Play();
            }
            else if (GameSoundEffects.enemySwish3.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.enemySwish3.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.enemySwish3.Play();
            }
            else if (GameSoundEffects.enemySwish4.State == SoundState.Stopped)
            {
                //set pitch
                GameSoundEffects.enemySwish4.Pitch = (((float)random.Next(-5, 6)) / 10);
                GameSoundEffects.enemySwish4.Play();
            }
        }

        /// <summary>
        /// Moves both rectangles to pos1 and centres collisionRect inside boundingRect; only X and
        /// Y change, so the sizes must already be set. For example, width 64 and collisionScaleX
        /// 0.5 give an X offset of 64 * 0.25 = 16.
        /// </summary>
        private void updateRects()
        {
            boundingRect.X = (int)pos1.X;
            boundingRect.Y = (int)pos1.Y;
            collisionRect.X = (int)(pos1.X + boundingRect.Width * ((1 - collisionScaleX) / 2));
            collisionRect.Y = (int)(pos1.Y + boundingRect.Height * ((1 - collisionScaleY) / 2));
        }

        /// <summary>
        /// Like updateRects, but collisionRect is offset by the whole unused height, placing it
        /// lower: height 64 with collisionScaleY 0.75 gives an offset of 16 rather than 8, while X
        /// stays centred.
        /// </summary>
        private void updateRectsWalker()
        {
            boundingRect.X = (int)pos1.X;
            boundingRect.Y = (int)pos1.Y;
            collisionRect.X = (int)(pos1.X + boundingRect.Width * (1 - collisionScaleX) / 2);
            collisionRect.Y = (int)(pos1.Y + boundingRect.Height * (1 - collisionScaleY));
        }

        /// <summary>
        /// Pushes a flying enemy out of enemySolid foreground blocks. It finds the block cell under
        /// pos1 and scans blocksRight + 1 columns by blocksDown + 1 rows from there. It keeps the
        /// deepest overlap and moves pos1 by that depth along the shallower axis.
        /// </summary>
        private void collisionDetectionFlyer()
        {


            // Rectangles are refreshed first so the overlap tests use the current pos1.
            updateRects();
            // Reset on each call; reboundFlyer reads this value afterwards to tell which axes were
            // corrected.
            actualCollisionDistance= Vector2.Zero;

            // Grid cell from the offset to block [0, 0]; BLOCKWIDTH divides both axes, so blocks
            // are treated as square. The cast truncates, e.g. an X offset of 130 with width 32
            // gives column 4.
            int startX = (int)((pos1.X - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH);
            int startY = (int)((pos1.Y - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH);

            for (int i = 0; i <= blocksRight; i++)
            {
                for (int n = 0; n <= blocksDown; n++)
                {
                    // Cells outside the block array are skipped, so enemies near or past the level
                    // edge do not index out of range.
                    if (startX + i >= 0 && startX + i < Game1.blockEngine.getXDimension && startY + n >= 0 && startY + n < Game1.blockEngine.getYDimension)//check foruniside of array
                    {
                        if (Game1.blockEngine.foregroundBlocks[startX + i, startY + n].enemySolid)
                        {
                            if (Game1.blockEngine.foregroundBlocks[startX + i, startY + n].rect.Intersects(collisionRect))
                            {

                                // GetIntersectionDepth gives the signed overlap that, added to
                                // pos1 below, moves collisionRect out of the block.
                                Vector2 collidingDistance = collisionRect.GetIntersectionDepth(Game1.blockEngine.foregroundBlocks[startX + i, startY + n].rect);

                                // Only an overlap deeper than the correction found so far replaces
                                // it.
                                if (collidingDistance.Length() > actualCollisionDistance.Length())
                                {

                                    float absoluteX = Math.Abs(collidingDistance.X);
                                    float absoluteY = Math.Abs(collidingDistance.Y);


                                    // Resolves along the shallower axis, the smaller push: a depth
                                    // of (-3, 10) moves the enemy 3 pixels left and leaves Y
                                    // alone. Only one component is written, so the other keeps any
                                    // value set by an earlier block.
                                    if (absoluteY < absoluteX)
                                    {

                                        actualCollisionDistance.Y = collidingDistance.Y;
                                    }
                                    else
                                    {
                                        actualCollisionDistance.X = collidingDistance.X;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            //adjust previous location and rect to account for collision
            pos1.X += actualCollisionDistance.X;
            pos1.Y += actualCollisionDistance.Y;

            // Rectangles follow the corrected pos1.
            updateRects();



        }

        /// <summary>
        /// Same block push-out as collisionDetectionFlyer, but against blocks marked solid rather
        /// than enemySolid. It also records, in collidingBlockCentre, the centre of the block that
        /// set the chosen correction.
        /// </summary>
        private void collisionDetectionProjectile()
        {

            updateRects();
            actualCollisionDistance = Vector2.Zero;

            int startX = (int)((pos1.X - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH);
            int startY = (int)((pos1.Y - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH);

            for (int i = 0; i <= blocksRight; i++)
            {
                for (int n = 0; n <= blocksDown; n++)
                {
                    if (startX + i >= 0 && startX + i < Game1.blockEngine.getXDimension && startY + n >= 0 && startY + n < Game1.blockEngine.getYDimension)//check foruniside of array
                    {
                        if (Game1.blockEngine.foregroundBlocks[startX + i, startY + n].solid)
                        {
                            if (Game1.blockEngine.foregroundBlocks[startX + i, startY + n].rect.Intersects(collisionRect))
                            {

                                Vector2 collidingDistance = collisionRect.GetIntersectionDepth(Game1.blockEngine.foregroundBlocks[startX + i, startY + n].rect);

                                if (collidingDistance.Length() > actualCollisionDistance.Length())
                                {

                                    float absoluteX = Math.Abs(collidingDistance.X);
                                    float absoluteY = Math.Abs(collidingDistance.Y);


                                    if (absoluteY < absoluteX)
                                    {

                                        actualCollisionDistance.Y = collidingDistance.Y;
                                        // collidingBlockCentre is overwritten each time a deeper
                                        // overlap wins, so it ends as the centre of the deepest
                                        // block.
                                        collidingBlockCentre = Game1.blockEngine.foregroundBlocks[startX + i, startY + n].centre;
                                    }
                                    else
                                    {
                                        actualCollisionDistance.X = collidingDistance.X;
                                        collidingBlockCentre = Game1.blockEngine.foregroundBlocks[startX + i, startY + n].centre;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            //adjust previous location and rect to account for collision
            pos1.X += actualCollisionDistance.X;
            pos1.Y += actualCollisionDistance.Y;

            updateRects();
        }

        /// <summary>
        /// Bounces on each axis that collisionDetectionFlyer or collisionDetectionProjectile
        /// corrected, reversing and halving that speed, e.g. velocity.Y 8 becomes -4. It must run
        /// after one of them, because it reads their actualCollisionDistance.
        /// </summary>
        private void reboundFlyer()
        {
            //rebound
            if (actualCollisionDistance.X != 0) velocity.X = -velocity.X/2;
            //rebound
            if (actualCollisionDistance.Y != 0) velocity.Y = -velocity.Y/2;
        }
    }
}
