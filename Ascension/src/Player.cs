/*
 * Drives one fighter in a block-based arena. It reads the fighter's gamepad or caller-supplied
 * input, moves it with acceleration, drag and gravity, resolves overlaps against the block grid,
 * steps an integer animation state machine and draws the result. Each frame, update runs these
 * steps in order: movement, animation state, collision, scores, the orbiting icon ring,
 * out-of-bounds rules and invulnerability. Collision rebuilds the hit box, centre and floor
 * contact that the next frame reads. Health, projectile ammo, kill skulls and race points all live
 * in a fixed ring of Icon slots, so damage, pickups and scoring work by activating, fading or
 * converting icons, while hp and maxHP keep the counts. loadContent must run before
 * setCharacterSkin, and a skin must be set before newGame, because placement reads the standing
 * frame's size.
 */
using System;
namespace Ascension
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Storage;
    using MyFirstLibrary;
    using System.IO;
    /// <summary>
    /// One instance per multiplayerIndex slot. Instance fields hold its physics, state machine and
    /// icon ring, while the skin animations it points at are static and loaded once for every
    /// Player.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Fraction of the frame trimmed on the left when building boundingRect. The box starts 30%
        /// in and is 40% wide, so it is centred horizontally with 30% trimmed on each side.
        /// </summary>
        private const float xLeeway = 0.3f;
        /// <summary>
        /// Top trim for the hit box. With a height of 67% of the frame, the box runs from 33% down
        /// to the bottom of the frame, so its bottom lines up with the sprite's feet.
        /// </summary>
        private const float yLeeway = 0.33f;
        /// <summary>
        /// Only the X component is read by the movement code here. It is multiplied by stick
        /// deflection and elapsed milliseconds, so a full stick over a 16 ms frame adds 0.015 × 16
        /// = 0.24 to velocity.X.
        /// </summary>
        private Vector2 acceleration = new Vector2(0.015f, 0.01f);
        /// <summary>
        /// Speed lost per millisecond. Ground braking and reversal use it directly (0.32 per 16 ms
        /// frame), air braking halves it, and gravity doubles it.
        /// </summary>
        private const float drag = 0.02f;
        /// <summary>
        /// Horizontal speed limits in pixels per frame. Crouch walking stops accelerating at 5,
        /// walking turns into running above 10, and 20 is the hard clamp for any stick input.
        /// </summary>
        private const float crouchingMax = 5.0f;
        private const float walkingMax = 10.0f;
        private const float runningMax = 20.0f;
        /// <summary>
        /// Terminal falling speed. velocity.Y is clamped to the range from −maxJumpPower to
        /// gravityMax, and a downward jump attack sets velocity.Y straight to this value.
        /// </summary>
        private const float gravityMax = 30.0f;
        /// <summary>
        /// Jump impulses, applied as negative velocity.Y. The short jump (A, wall jumps, ledge
        /// climbs) uses 14 and the full jump uses 22.5. With gravity adding 0.64 per 16 ms frame, a
        /// full jump rises for about 35 frames.
        /// </summary>
        private const float minJumpPower = 14.0f;
        private const float maxJumpPower = 22.5f;
        /// <summary>
        /// Milliseconds a player may stay below the kill line before dying. killPlayer also reuses
        /// this value as the delay before the corpse starts to fade.
        /// </summary>
        private const float outOfBoundsTimeLimit = 2000f;
        /// <summary>
        /// Size of the icon ring. Every health, ammo, skull and point icon must fit into these ten
        /// slots.
        /// </summary>
        private const int maxHUDCount = 10;

        #region Player-Specific Animations

        /// <summary>
        /// Per-skin animation sets, one row per selectable character. They are static, so they are
        /// loaded once and handed to instances by setCharacterSkin.
        /// </summary>
        static Animation standingP1, idleP1, walkingP1, runningP1, jumpP1, attackP1, jumpAttackP1, defendP1, crouchingP1, crouchWalkP1, crouchAttackP1, crouchDefendP1, hitP1, deadP1, parriedP1;
        static Animation standingP2, idleP2, walkingP2, runningP2, jumpP2, attackP2, jumpAttackP2, defendP2, crouchingP2, crouchWalkP2, crouchAttackP2, crouchDefendP2, hitP2, deadP2, parriedP2;
        static Animation standingP3, idleP3, walkingP3, runningP3, jumpP3, attackP3, jumpAttackP3, defendP3, crouchingP3, crouchWalkP3, crouchAttackP3, crouchDefendP3, hitP3, deadP3, parriedP3;
        static Animation standingP4, idleP4, walkingP4, runningP4, jumpP4, attackP4, jumpAttackP4, defendP4, crouchingP4, crouchWalkP4, crouchAttackP4, crouchDefendP4, hitP4, deadP4, parriedP4;

        /// <summary>
        /// Four separate Animation objects are built for the spawn effect, so each skin index has
        /// its own effect to reset and advance.
        /// </summary>
        static Animation p1Spawn, p2Spawn, p3Spawn, p4Spawn;

        #endregion

        #region Player-Specific Picture Boxes

        /// <summary>
        /// Body hit box, derived from position and the leeway fractions. collisionDetection
        /// rebuilds it every pass, and floor tests, wrap-around and the attack box read it.
        /// </summary>
        Rectangle boundingRect;
        /// <summary>
        /// Melee reach box. Its height is copied from the body box in newGame and its width is half
        /// the frame; updateAttackRect and updateJumpAttackRect move it beside the body each frame.
        /// </summary>
        public Rectangle attackRect;

        #endregion

        #region Animation

        public Rectangle getBoundRect
        { get { return boundingRect; } }

        /// <summary>
        /// Centre of the body box, moved 10 pixels lower in crouch states. It serves as the
        /// projectile origin, the aim-assist origin, the icon orbit centre, and the reference point
        /// for knockback direction.
        /// </summary>
        public Vector2 centre;
        /// <summary>
        /// The current skin's animations, copied from the static sets by setCharacterSkin.
        /// animationState selects which one is advanced and drawn.
        /// </summary>
        Animation standing, idle, walking, running, jump, attack, jumpAttack, defend, crouching, crouchWalk, crouchAttack, crouchDefend, hit, dead, spawn, parry;
        /// <summary>
        /// Index into Game1.players, playerSpawnVect, the controller state arrays and every
        /// per-player sound array.
        /// </summary>
        public int multiplayerIndex;
        public bool active;
        /// <summary>
        /// Tint used for the spawn and death fades. Its R, G and B are kept equal to A, so alpha 0
        /// is black and transparent and 255 is plain white.
        /// </summary>
        Color respawnColor;

        /// <summary>
        /// Loads every skin's sheets into the static fields. It must run before setCharacterSkin,
        /// since instances only take these references. The numeric arguments differ per skin, so
        /// each skin's art has to match the numbers given here.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            // A plain texture kept in test; drawAttackRect stretches it over the attack box.
            test = Content.Load<Texture2D>("light");

            standingP1 = new Animation(Content.Load<Texture2D>("Players/standingP1"), 1, 1000);
            idleP1 = new Animation(Content.Load<Texture2D>("Players/idleP1"), 4, 96);
            walkingP1 = new Animation(Content.Load<Texture2D>("Players/walkingP1"), 6, 2, 64);
            runningP1 = new Animation(Content.Load<Texture2D>("Players/runningP1"), 7, 2, 24);
            jumpP1 = new Animation(Content.Load<Texture2D>("Players/jumpP1"), 5, 64);
            attackP1 = new Animation(Content.Load<Texture2D>("Players/attackP1Swish"), 9, 32);
            jumpAttackP1 = new Animation(Content.Load<Texture2D>("Players/jumpAttackP1Swish"), 6, 32);
            crouchingP1 = new Animation(Content.Load<Texture2D>("Players/crouchingP1"), 1, 1000);
            crouchWalkP1 = new Animation(Content.Load<Texture2D>("Players/crouchWalkP1"), 6, 128);
            crouchAttackP1 = new Animation(Content.Load<Texture2D>("Players/crouchAttackP1"), 5, 32);
            crouchDefendP1 = new Animation(Content.Load<Texture2D>("Players/crouchDefendP1"), 3, 48);
            defendP1 = new Animation(Content.Load<Texture2D>("Players/defendP1"), 3, 48);
            hitP1 = new Animation(Content.Load<Texture2D>("Players/hitP1"), 1, 1000);
            deadP1 = new Animation(Content.Load<Texture2D>("Players/deadP1"), 5, 48);
            parriedP1 = new Animation(Content.Load<Texture2D>("Players/parriedP1"), 4, 48);

            standingP2 = new Animation(Content.Load<Texture2D>("Players/standingP2"), 1, 1000);
            idleP2 = new Animation(Content.Load<Texture2D>("Players/idleP2"), 4, 96);
            walkingP2 = new Animation(Content.Load<Texture2D>("Players/walkingP2"), 6, 2, 64);
            runningP2 = new Animation(Content.Load<Texture2D>("Players/runningP2"), 7, 2, 24);
            jumpP2 = new Animation(Content.Load<Texture2D>("Players/jumpP2"), 5, 64);
            attackP2 = new Animation(Content.Load<Texture2D>("Players/attackP2Swish"), 9, 32);
            jumpAttackP2 = new Animation(Content.Load<Texture2D>("Players/jumpAttackP2Swish"), 6, 32);
            crouchingP2 = new Animation(Content.Load<Texture2D>("Players/crouchingP2"), 1, 1000);
            crouchWalkP2 = new Animation(Content.Load<Texture2D>("Players/crouchWalkP2"), 6, 128);
            crouchAttackP2 = new Animation(Content.Load<Texture2D>("Players/crouchAttackP2"), 5, 32);
            crouchDefendP2 = new Animation(Content.Load<Texture2D>("Players/crouchDefendP2"), 3, 48);
            defendP2 = new Animation(Content.Load<Texture2D>("Players/defendP2"), 3, 48);
            hitP2 = new Animation(Content.Load<Texture2D>("Players/hitP2"), 1, 1000);
            deadP2 = new Animation(Content.Load<Texture2D>("Players/deadP2"), 5, 48);
            parriedP2 = new Animation(Content.Load<Texture2D>("Players/parriedP2"), 4, 48);

            standingP3 = new Animation(Content.Load<Texture2D>("Players/standingP3"), 1, 1000);
            idleP3 = new Animation(Content.Load<Texture2D>("Players/idleP3"), 6, 96);
            walkingP3 = new Animation(Content.Load<Texture2D>("Players/walkingP3"), 6, 2, 64);
            runningP3 = new Animation(Content.Load<Texture2D>("Players/runningP3"), 8, 2, 16);
            jumpP3 = new Animation(Content.Load<Texture2D>("Players/jumpP3"), 6, 64);
            attackP3 = new Animation(Content.Load<Texture2D>("Players/attackP3Swish"), 10, 32);
            jumpAttackP3 = new Animation(Content.Load<Texture2D>("Players/jumpAttackP3Swish"), 9, 32);
            crouchingP3 = new Animation(Content.Load<Texture2D>("Players/crouchingP3"), 1, 1000);
            crouchWalkP3 = new Animation(Content.Load<Texture2D>("Players/crouchWalkP3"), 8, 128);
            crouchAttackP3 = new Animation(Content.Load<Texture2D>("Players/crouchAttackP3"), 6, 32);
            crouchDefendP3 = new Animation(Content.Load<Texture2D>("Players/crouchDefendP3"), 5, 48);
            defendP3 = new Animation(Content.Load<Texture2D>("Players/defendP3"), 5, 48);
            hitP3 = new Animation(Content.Load<Texture2D>("Players/hitP3"), 3, 1000);
            deadP3 = new Animation(Content.Load<Texture2D>("Players/deadP3"), 7, 48);
            parriedP3 = new Animation(Content.Load<Texture2D>("Players/parriedP3"), 4, 48);

            standingP4 = new Animation(Content.Load<Texture2D>("Players/standingP4"), 1, 1000);
            idleP4 = new Animation(Content.Load<Texture2D>("Players/idleP4"), 6, 96);
            walkingP4 = new Animation(Content.Load<Texture2D>("Players/walkingP4"), 6, 2, 48);
            runningP4 = new Animation(Content.Load<Texture2D>("Players/runningP4"), 8, 2, 16);
            jumpP4 = new Animation(Content.Load<Texture2D>("Players/jumpP4"), 6, 64);
            attackP4 = new Animation(Content.Load<Texture2D>("Players/attackP4"), 10, 16);
            jumpAttackP4 = new Animation(Content.Load<Texture2D>("Players/jumpAttackP4"), 9, 16);
            crouchingP4 = new Animation(Content.Load<Texture2D>("Players/crouchingP4"), 1, 1000);
            crouchWalkP4 = new Animation(Content.Load<Texture2D>("Players/crouchWalkP4"), 8, 128);
            crouchAttackP4 = new Animation(Content.Load<Texture2D>("Players/crouchAttackP4"), 7, 32);
            crouchDefendP4 = new Animation(Content.Load<Texture2D>("Players/crouchDefendP4"), 4, 48);
            defendP4 = new Animation(Content.Load<Texture2D>("Players/defendP4"), 4, 48);
            hitP4 = new Animation(Content.Load<Texture2D>("Players/hitP4"), 3, 48);
            deadP4 = new Animation(Content.Load<Texture2D>("Players/deadP4"), 6, 48);
            parriedP4 = new Animation(Content.Load<Texture2D>("Players/parriedP4"), 4, 48);

            // All four spawn effects load the same sheet with the same numbers; only the objects
            // differ.
            p1Spawn = new Animation(Content.Load<Texture2D>("Players/spawnExplode"), 6, 2, 80);
            p2Spawn = new Animation(Content.Load<Texture2D>("Players/spawnExplode"), 6, 2, 80);
            p3Spawn = new Animation(Content.Load<Texture2D>("Players/spawnExplode"), 6, 2, 80);
            p4Spawn = new Animation(Content.Load<Texture2D>("Players/spawnExplode"), 6, 2, 80);
            // Grid reach of the collision scan. It is derived once from the fourth skin's standing
            // frame and used for every skin. For a frame 150 wide and blocks 64 wide, integer
            // division gives 2, so blocksRight is 3, and the loop in collisionDetection (<=
            // blocksRight) checks four columns.
            blocksRight = (standingP4.frameWidth / ID.blockWidthHeight) + 1;
            blocksDown = (standingP4.frameHeight / ID.blockWidthHeight) + 1;
        }
        /// <summary>
        /// Only records the slot and builds the icon ring. A skin must be chosen and newGame called
        /// before update or draw can run.
        /// </summary>
        public Player(int multiplayerIndex)
        {
            this.multiplayerIndex = multiplayerIndex;
            loadStatHUD();
        }
        /// <summary>
        /// Treats Position as the centre of the feet. For a 100 × 150 frame at Position (500, 800),
        /// the sprite origin becomes (450, 650), and the body box is offset by 30 and 49 with a
        /// size of 40 × 100. It then sizes the attack box, clears scores and ends invulnerability.
        /// </summary>
        public void newGame(Vector2 Position)
        {
            // Resetting the last attacker to this player means a later fall with no hit before it
            // gives nobody a kill point.
            attackingPlayerIndex = multiplayerIndex;
            setStandingAnimation();
            velocity = Vector2.Zero;
            position.X = Position.X - (standing.frameWidth * 0.5f);
            position.Y = Position.Y - standing.frameHeight;
            boundingRect = new Rectangle((int)(position.X + (standing.frameWidth * xLeeway)), (int)(position.Y + (standing.frameHeight * yLeeway)), (int)(standing.frameWidth * 0.4f), (int)(standing.frameHeight * 0.67f));
            attackRect = boundingRect;
            attackRect.Width = (int)(standing.frameWidth * 0.5f);
            // Must follow the position assignment, because resetScores takes startingHeight from
            // position.Y.
            resetScores();
            invulnerable = false;
        }
        public void deactivate()
        {
            active = false;
        }
        /// <summary>
        /// Points the instance fields at one static set. Selections 0 to 3 pick a skin; any other
        /// value leaves the current references unchanged.
        /// </summary>
        public void setCharacterSkin(int selection)
        {
            switch (selection)
            {
                case 0:
                    this.standing = standingP1;
                    this.idle = idleP1;
                    this.walking = walkingP1;
                    this.running = runningP1;
                    this.jump = jumpP1;
                    this.attack = attackP1;
                    this.jumpAttack = jumpAttackP1;
                    this.defend = defendP1;
                    this.crouching = crouchingP1;
                    this.crouchWalk = crouchWalkP1;
                    this.crouchAttack = crouchAttackP1;
                    this.crouchDefend = crouchDefendP1;
                    this.hit = hitP1;
                    this.dead = deadP1;
                    this.spawn = p1Spawn;
                    this.parry = parriedP1;
                    break;
                case 1:
                    this.standing = standingP2;
                    this.idle = idleP2;
                    this.walking = walkingP2;
                    this.running = runningP2;
                    this.jump = jumpP2;
                    this.attack = attackP2;
                    this.jumpAttack = jumpAttackP2;
                    this.defend = defendP2;
                    this.crouching = crouchingP2;
                    this.crouchWalk = crouchWalkP2;
                    this.crouchAttack = crouchAttackP2;
                    this.crouchDefend = crouchDefendP2;
                    this.hit = hitP2;
                    this.dead = deadP2;
                    this.spawn = p2Spawn;
                    this.parry = parriedP2;
                    break;
                case 2:
                    this.standing = standingP3;
                    this.idle = idleP3;
                    this.walking = walkingP3;
                    this.running = runningP3;
                    this.jump = jumpP3;
                    this.attack = attackP3;
                    this.jumpAttack = jumpAttackP3;
                    this.defend = defendP3;
                    this.crouching = crouchingP3;
                    this.crouchWalk = crouchWalkP3;
                    this.crouchAttack = crouchAttackP3;
                    this.crouchDefend = crouchDefendP3;
                    this.hit = hitP3;
                    this.dead = deadP3;
                    this.spawn = p3Spawn;
                    this.parry = parriedP3;
                    break;
                case 3:
                    this.standing = standingP4;
                    this.idle = idleP4;
                    this.walking = walkingP4;
                    this.running = runningP4;
                    this.jump = jumpP4;
                    this.attack = attackP4;
                    this.jumpAttack = jumpAttackP4;
                    this.defend = defendP4;
                    this.crouching = crouchingP4;
                    this.crouchWalk = crouchWalkP4;
                    this.crouchAttack = crouchAttackP4;
                    this.crouchDefend = crouchDefendP4;
                    this.hit = hitP4;
                    this.dead = deadP4;
                    this.spawn = p4Spawn;
                    this.parry = parriedP4;
                    break;
            }
        }

        #region Update

        /// <summary>
        /// Per-frame pipeline for a gamepad player. Collision runs after movement and animation, so
        /// the isOnFloor, boundingRect and centre that the next frame starts with reflect this
        /// frame's corrected position. Icons update after collision, so they orbit the new centre.
        /// </summary>
        public void update(GameTime gameTime)
        {
            updateMovement(gameTime);
            updateAnimation(gameTime);
            collisionDetection();
            updateScores(gameTime);
            updateIcons(gameTime);

            // Out-of-bounds rules are skipped for a dead player, so a corpse below the screen
            // triggers no further kill or wrap.
            if (!isDead)
                checkOutOfBounds(gameTime);

            // Counts down in every state, including death and respawn, so invulnerability granted
            // by a respawn expires on schedule.
            updateInvulnerability(gameTime);
        }
        /// <summary>
        /// Clears the flags that lock input and mark combat. Every return to standing and both
        /// respawn paths call it. isParrying is not among them; only the defend states clear it.
        /// </summary>
        void resetBehaviourParameters()
        {
            lockBehaviour = false;
            isHit = false;
            isDead = false;
            isAttacking = false;
            isDefending = false;
        }
        /// <summary>
        /// Chooses a spawn point by arena type, then starts the spawn-in fade with 1200 ms of
        /// invulnerability.
        /// </summary>
        public void respawn()
        {
            resetBehaviourParameters();

            // Resets kill credit to this player, for the same reason as in newGame.
            attackingPlayerIndex = multiplayerIndex;
            switch (Game1.gamePlay.getArenaType)
            {
                case Gameplay.ArenaType.ascension:
                    // Static, so successive respawns of any player alternate between scanning from
                    // the left and from the right.
                    spawnLeftBattleAscension = !spawnLeftBattleAscension;
                    // Scans rows top-down and stops one row short of the bottom, because the cell
                    // below (j + 1) is read. Columns run left to right on this branch.
                    if (spawnLeftBattleAscension)
                        for (int j = 0; j < Game1.blockEngine.getYDimension - 1; j++)
                        {
                            for (int i = 0; i < Game1.blockEngine.getXDimension; i++)
                            {
                                // Skips cells whose bottom edge is still above the camera's top,
                                // so the chosen spot is at or below the top of the view.
                                if (Game1.blockEngine.foregroundBlocks[i, j].pos.Y + ID.blockWidthHeight >= Game1.camera.cameraArea.Y)
                                {
                                    // A usable spawn cell is empty (reference 0) and rests on a
                                    // solid block that is not deadly.
                                    if (Game1.blockEngine.foregroundBlocks[i, j].reference == 0 && Game1.blockEngine.foregroundBlocks[i, j + 1].solid && !Game1.blockEngine.foregroundBlocks[i, j + 1].deadly)
                                    {
                                        // Places the sprite's horizontal centre 64 pixels right of
                                        // the supporting block's left edge, with its feet on that
                                        // block's top.
                                        position.X = Game1.blockEngine.foregroundBlocks[i, j + 1].pos.X + 64f - standing.frameWidth * 0.5f;
                                        position.Y = Game1.blockEngine.foregroundBlocks[i, j + 1].pos.Y - standing.frameHeight;
                                        setRespawnAnimation(true);
                                        // Returning here bypasses the makeInvulnerable call at the
                                        // end of the method.
                                        return;
                                    }
                                }
                            }
                        }
                    else
                        for (int j = 0; j < Game1.blockEngine.getYDimension - 1; j++)
                        {
                            // Mirror scan over the same rows, with columns running from right to
                            // left.
                            for (int i = Game1.blockEngine.getXDimension - 1; i >= 0; i--)
                            {
                                if (Game1.blockEngine.foregroundBlocks[i, j].pos.Y + ID.blockWidthHeight >= Game1.camera.cameraArea.Y)
                                {
                                    if (Game1.blockEngine.foregroundBlocks[i, j].reference == 0 && Game1.blockEngine.foregroundBlocks[i, j + 1].solid && !Game1.blockEngine.foregroundBlocks[i, j + 1].deadly)
                                    {
                                        position.X = Game1.blockEngine.foregroundBlocks[i, j + 1].pos.X + 64f - standing.frameWidth * 0.5f;
                                        position.Y = Game1.blockEngine.foregroundBlocks[i, j + 1].pos.Y - standing.frameHeight;
                                        setRespawnAnimation(true);
                                        return;
                                    }
                                }
                            }
                        }
                    // Fallback when no cell qualifies: the middle block of the top row. Here the
                    // frame height is not subtracted from Y.
                    position.X = Game1.blockEngine.foregroundBlocks[Game1.blockEngine.getXDimension / 2, 0].pos.X + 64f - standing.frameWidth * 0.5f;
                    position.Y = Game1.blockEngine.foregroundBlocks[Game1.blockEngine.getXDimension / 2, 0].pos.Y;
                    break;
                case Gameplay.ArenaType.looped:
                    // The looped, skyIsland and custom arenas use the slot's fixed spawn point as
                    // the centre of the feet, as newGame does.
                    position.X = Game1.gamePlay.playerSpawnVect[multiplayerIndex].X - standing.frameWidth * 0.5f;
                    position.Y = Game1.gamePlay.playerSpawnVect[multiplayerIndex].Y - standing.frameHeight;
                    break;
                case Gameplay.ArenaType.skyIsland:
                    position.X = Game1.gamePlay.playerSpawnVect[multiplayerIndex].X - standing.frameWidth * 0.5f;
                    position.Y = Game1.gamePlay.playerSpawnVect[multiplayerIndex].Y - standing.frameHeight;
                    break;
                case Gameplay.ArenaType.custom:
                    position.X = Game1.gamePlay.playerSpawnVect[multiplayerIndex].X - standing.frameWidth * 0.5f;
                    position.Y = Game1.gamePlay.playerSpawnVect[multiplayerIndex].Y - standing.frameHeight;
                    break;
            }

            // Reached by the fallback and fixed-spawn paths. The 1200 ms of invulnerability
            // overlaps the spawn-in fade.
            setRespawnAnimation(true);
            makeInvulnerable(1200f);
        }
        /// <summary>
        /// Race restart at the slot's spawn point with 1000 ms of invulnerability; unlike respawn,
        /// it ignores arena type.
        /// </summary>
        public void respawnRace()
        {
            resetBehaviourParameters();

            attackingPlayerIndex = multiplayerIndex;
            position.X = Game1.gamePlay.playerSpawnVect[multiplayerIndex].X - standing.frameWidth * 0.5f;
            position.Y = Game1.gamePlay.playerSpawnVect[multiplayerIndex].Y - standing.frameHeight;

            setRespawnAnimation(true);
            makeInvulnerable(1000f);
        }
        /// <summary>
        /// Fades the standing sprite in while the spawn effect plays. Alpha rises by 5 per frame,
        /// so going from 0 to 255 takes 51 frames, and the player returns to standing once
        /// spawn.updateOnce returns true.
        /// </summary>
        void updateRespawnIn(GameTime gameTime)
        {
            if (respawnColor.A < 255)
            {
                // Byte arithmetic lands exactly on 255 because 255 is a multiple of 5. A step that
                // does not divide 255 would wrap past it.
                respawnColor.A += 5;
                respawnColor.R = respawnColor.A;
                respawnColor.G = respawnColor.A;
                respawnColor.B = respawnColor.A;
            }
            // The sound is tied to the effect sitting on its first frame, which is where
            // setRespawnAnimation's reset leaves it.
            if (spawn.currentFrameX == 0 && spawn.currentFrameY == 0)
            {
                GameSoundEffects.spawn.Play();
            }
            if (spawn.updateOnce(gameTime))
                setStandingAnimation();
        }
        /// <summary>
        /// Makes the player vanish in place: 5000 ms of invulnerability and the reverse fade,
        /// ending in state 18.
        /// </summary>
        public void spawnPlayerOut()
        {
            makeInvulnerable(5000f);
            setRespawnAnimation(false);
        }
        /// <summary>
        /// Mirror of updateRespawnIn: alpha falls by 5 from 255 to 0. When the effect finishes, the
        /// state becomes 18, which does nothing in updateAnimation and draws the dead sprite with
        /// this now transparent tint.
        /// </summary>
        void updateRespawnOut(GameTime gameTime)
        {
            if (respawnColor.A > 0)
            {
                respawnColor.A -= 5;
                respawnColor.R = respawnColor.A;
                respawnColor.G = respawnColor.A;
                respawnColor.B = respawnColor.A;
            }
            if (spawn.currentFrameX == 0 && spawn.currentFrameY == 0)
            {
                GameSoundEffects.spawn.Play();
            }
            if (spawn.updateOnce(gameTime))
                animationState = 18;
        }
        /// <summary>
        /// Draws the standing frame under the fade tint, then the spawn effect centred horizontally
        /// on the sprite with both bottoms aligned.
        /// </summary>
        void drawRespawn(SpriteBatch sb)
        {
            standing.draw(sb, position, SpriteEffects.None, respawnColor);
            spawn.draw(sb, new Vector2(position.X + (standing.frameWidth * 0.5f) - (spawn.frameWidth * 0.5f), position.Y + standing.frameHeight - spawn.frameHeight));
        }

        #region KeyControl

        /// <summary>
        /// Top-left corner of the sprite frame, not the feet or the hit box. Setting it does not
        /// move boundingRect or centre until the next collisionDetection.
        /// </summary>
        public Vector2 getPosition
        {
            get { return position; }
            set
            {
                position = value;
            }
        }
        /// <summary>
        /// Pixels per frame, added directly to position by the movement code; negative Y is upward.
        /// </summary>
        public Vector2 getVelocity
        {
            get { return velocity; }
            set
            {
                velocity = value;
            }
        }
        /// <summary>
        /// Gamepad movement. The left stick sets horizontal speed, with drag and the skid sound. On
        /// the ground one action is picked by priority; in the air, gravity applies along with the
        /// aerial actions. It changes only velocity and position, and collisionDetection later
        /// pushes the player out of blocks.
        /// </summary>
        public void updateMovement(GameTime gameTime)
        {
            #region updateHorizontalMovement & Orientation

            // Stick input is ignored while lockBehaviour is set, so attacks, hits, guards and
            // spawns keep the velocity they set and coast to a stop.
            if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X != 0 && !lockBehaviour)
            {
                if (GameSoundEffects.skid[multiplayerIndex].State == SoundState.Playing)
                    GameSoundEffects.skid[multiplayerIndex].Stop();
                // Pushing against the current motion adds drag on top of acceleration. In a 16 ms
                // frame that is 0.32 + 0.24 = 0.56 per frame toward the new direction.
                if ((velocity.X < 0 && Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X > 0) || (velocity.X > 0 && Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X < 0))
                    velocity.X -= velocity.X > 0 ? drag * gameTime.ElapsedGameTime.Milliseconds : -(drag * gameTime.ElapsedGameTime.Milliseconds);
                // While crouch-walking, speed builds only below crouchingMax and is capped there.
                // Entering a crouch at speed bleeds the speed off through drag instead of clamping
                // it at once.
                if (animationState == 8)
                {
                    if (Math.Abs(velocity.X) < crouchingMax)
                    {
                        velocity.X += acceleration.X * Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X * gameTime.ElapsedGameTime.Milliseconds;
                        velocity.X = MathHelper.Clamp(velocity.X, -crouchingMax, crouchingMax);
                    }
                    else
                        velocity.X -= velocity.X > 0 ? drag * gameTime.ElapsedGameTime.Milliseconds : -(drag * gameTime.ElapsedGameTime.Milliseconds);
                }
                else
                {
                    // From rest with the stick fully over, velocity.X climbs 0.24 per 16 ms frame
                    // and reaches the cap of 20 after about 83 frames. Above 10, the animation
                    // switches to running.
                    velocity.X += acceleration.X * Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X * gameTime.ElapsedGameTime.Milliseconds;
                    velocity.X = MathHelper.Clamp(velocity.X, -runningMax, runningMax);
                }
                position.X += velocity.X;
            }
            else
            {
                // The int cast treats speeds below 1 in magnitude as stopped. The skid sound is
                // stopped, and that small remainder is neither applied to position nor cleared.
                if ((int)velocity.X != 0)
                {
                    if (isOnFloor)
                    {
                        velocity.X -= velocity.X > 0 ? drag * gameTime.ElapsedGameTime.Milliseconds : -(drag * gameTime.ElapsedGameTime.Milliseconds);
                        GameSoundEffects.skid[multiplayerIndex].Play();
                    }
                    else
                    {
                        // In the air, braking is halved (0.16 per 16 ms frame) and the skid sound
                        // is cut.
                        velocity.X -= velocity.X > 0 ? drag * gameTime.ElapsedGameTime.Milliseconds * 0.5f : -(drag * gameTime.ElapsedGameTime.Milliseconds) * 0.5f;
                        if (GameSoundEffects.skid[multiplayerIndex].State == SoundState.Playing)
                            GameSoundEffects.skid[multiplayerIndex].Stop();
                    }
                    // Snapping to 0 once speed is at most 1 keeps drag from overshooting into the
                    // opposite direction. The frame that snaps does not move the player.
                    if (Math.Abs(velocity.X) <= 1)
                        velocity.X = 0;
                    else
                        position.X += velocity.X;
                }
                else
                    GameSoundEffects.skid[multiplayerIndex].Stop();
            }

            #endregion

            #region UpdateVerticalMotion

            // One grounded action per frame, in priority order: jump, attack on an X press, defend
            // while B is held, then a projectile throw on the right trigger. With none of these,
            // vertical speed is zeroed so standing does not build up gravity.
            if (isOnFloor)
            {
                // updateJump also returns true while a charged jump is held, which keeps the other
                // grounded actions off during the charge.
                if (updateJump(gameTime))
                    playJumpSound();
                else if (Game1.controllingPlayers.buttonPressed(multiplayerIndex, Buttons.X))
                    setAttackAnimation();
                else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.B))
                    setDefendAnimation();
                else if (throwProjectile())
                {
                    // A throw reuses the attack animation for its look, then clears isAttacking so
                    // the swing deals no melee damage.
                    setAttackAnimation();
                    isAttacking = false;
                }
                else
                    velocity.Y = 0;
            }
            else
            {
                // Gravity is twice drag per millisecond, 0.64 per 16 ms frame. The clamp keeps
                // rising speed within the full jump and falling speed within 30.
                velocity.Y += drag * gameTime.ElapsedGameTime.Milliseconds * 2;
                velocity.Y = MathHelper.Clamp(velocity.Y, -maxJumpPower, gravityMax);
                position.Y += velocity.Y;

                // Airborne actions: X starts a jump attack, held B defends, and a throw uses the
                // jump-attack animation with no melee damage. Jumping again is not offered here.
                if (Game1.controllingPlayers.buttonPressed(multiplayerIndex, Buttons.X))
                {
                    setJumpAttackAnimation();
                }
                else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.B))
                {
                    setDefendAnimation();
                }
                else if (throwProjectile())
                {
                    setJumpAttackAnimation();
                    isAttacking = false;
                }
            }

            #endregion
        }
        /// <summary>
        /// Fires only on a fresh right-trigger press with input unlocked. checkForProjectileIcon
        /// has already started fading the chosen icon, so each throw spends one icon. A return of 0
        /// means there is nothing to throw.
        /// </summary>
        bool throwProjectile()
        {
            if (!lockBehaviour && Game1.controllingPlayers.buttonPressed(multiplayerIndex, Buttons.RightTrigger))
            {
                int reference = checkForProjectileIcon();
                if (reference > 0)
                {
                    addProjectile(reference);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Launches from centre. A bolt fires four ways regardless of aim. Other types aim with the
        /// right stick, else the left stick, else the facing direction, each passed through
        /// aimAssist, and an arrow adds two side shots.
        /// </summary>
        void addProjectile(int projectileRef)
        {
            if (projectileRef == ID.bolt)
            {
                quadShot(projectileRef);
            }
            else
            {
                if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Right != Vector2.Zero)
                {
                    // Stick Y is negated because the stick reports up as positive while screen Y
                    // grows downward.
                    aim = aimAssist(new Vector2(Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Right.X, -Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Right.Y));
                    Game1.enemyEngine.addProjectilePlayer(projectileRef, multiplayerIndex, centre, aim);
                    // Only throws aimed with the right stick turn the player toward the throw.
                    flip = Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Right.X > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
                    if (projectileRef == ID.arrow)
                        triShot(projectileRef);
                }
                else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left != Vector2.Zero)
                {
                    aim = aimAssist(new Vector2(Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X, -Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.Y));
                    Game1.enemyEngine.addProjectilePlayer(projectileRef, multiplayerIndex, centre, aim);
                    if (projectileRef == ID.arrow)
                        triShot(projectileRef);
                }
                else
                {
                    // With no stick input, the throw starts along the facing direction before
                    // assist bends it.
                    aim = flip == SpriteEffects.None ? aimAssist(new Vector2(1, 0)) : aimAssist(new Vector2(-1, 0));
                    Game1.enemyEngine.addProjectilePlayer(projectileRef, multiplayerIndex, centre, aim);
                    if (projectileRef == ID.arrow)
                        triShot(projectileRef);
                }
            }

        }
        /// <summary>
        /// Adds two copies of the shot at plus and minus triShotAngle (π/12, or 15 degrees) around
        /// the assisted aim. With the shot already fired, that makes three arrows.
        /// </summary>
        void triShot(int reference)
        {
            float vectorAngle = Helper.VectorToAngle(aim);
            Game1.enemyEngine.addProjectilePlayer(
                reference,
                multiplayerIndex,
                centre,
                Helper.AngleToVector(vectorAngle + triShotAngle));
            Game1.enemyEngine.addProjectilePlayer(
                reference,
                multiplayerIndex,
                centre,
                Helper.AngleToVector(vectorAngle - triShotAngle));
        }
        /// <summary>
        /// Fires one projectile along each axis (down, up, right, left in screen coordinates), with
        /// no aim assist.
        /// </summary>
        void quadShot(int reference)
        {
            Game1.enemyEngine.addProjectilePlayer(reference,
                multiplayerIndex,
                centre,
                new Vector2(0, 1));
            Game1.enemyEngine.addProjectilePlayer(reference,
                multiplayerIndex,
                centre,
                new Vector2(0, -1));
            Game1.enemyEngine.addProjectilePlayer(reference,
                multiplayerIndex,
                centre,
                new Vector2(1, 0));
            Game1.enemyEngine.addProjectilePlayer(reference,
                multiplayerIndex,
                centre,
                new Vector2(-1, 0));
        }
        /// <summary>
        /// Normalises the raw aim and then, by game type, bends it toward the nearest target inside
        /// the assist cone: other players in battle, target enemies in horde. Ascension and race
        /// keep the normalised input. A zero vector is left as zero, since it has no direction to
        /// normalise.
        /// </summary>
        public Vector2 aimAssist(Vector2 aim)
        {
            if (aim != Vector2.Zero)
                aim.Normalize();
            switch (Game1.gamePlay.getGameType)
            {
                case Gameplay.GameType.ascension:
                    break;
                case Gameplay.GameType.race:
                    break;
                case Gameplay.GameType.battle:
                    return aimAssistPlayer(aim);
                case Gameplay.GameType.horde:
                    return aimAssistEnemy(aim);
            }
            return aim;
        }
        /// <summary>
        /// Runs both searches. The first pass picks the best other active player within the cone.
        /// The second pass lets a target enemy win only if it is closer in angle still, because
        /// closestAngle carries over from the player search; the last winner sets the aim.
        /// </summary>
        Vector2 aimAssistAll(Vector2 aim)
        {
            int correctPlayerIndex = multiplayerIndex;
            float closestAngle = maxAimAssistAngle;

            float aimAngle = Helper.VectorToAngle(new Vector2(aim.X, aim.Y));
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && i != multiplayerIndex)
                {
                    float playerAngle = Helper.VectorToAngle(new Vector2(
                        Game1.players[i].centre.X - centre.X,
                        Game1.players[i].centre.Y - centre.Y));

                    // Wraps the difference so targets across the angle seam still count as close.
                    // With angles 0.1 and 6.2 radians, the raw gap 6.1 exceeds π and becomes 6.1 −
                    // 2π ≈ −0.18, whose magnitude passes the test against π/4.
                    float checkAngle = Math.Abs(aimAngle - playerAngle);
                    if (checkAngle > Math.PI)
                        checkAngle -= MathHelper.TwoPi;

                    if (Math.Abs(checkAngle) < Math.Abs(closestAngle))
                    {
                        closestAngle = checkAngle;
                        correctPlayerIndex = i;
                    }
                }
            }
            if (correctPlayerIndex != multiplayerIndex)
            {
                aim = new Vector2(
                        Game1.players[correctPlayerIndex].centre.X - centre.X,
                        Game1.players[correctPlayerIndex].centre.Y - centre.Y);
                if (aim != Vector2.Zero)
                    aim.Normalize();
            }

            // Reset to −1 for the enemy pass, so a found enemy can be told apart from none.
            correctPlayerIndex = -1;
            for (int i = 0; i < Game1.enemyEngine.enemies.Length; i++)
            {
                if (Game1.enemyEngine.enemies[i].active && Game1.enemyEngine.enemies[i].isTarget)
                {
                    float bullAngle = Helper.VectorToAngle(new Vector2(
                        Game1.enemyEngine.enemies[i].getCollisionRect.Center.X - centre.X,
                        Game1.enemyEngine.enemies[i].getCollisionRect.Center.Y - centre.Y));

                    float checkAngle = Math.Abs(aimAngle - bullAngle);
                    if (checkAngle > Math.PI)
                        checkAngle -= MathHelper.TwoPi;

                    if (Math.Abs(checkAngle) < Math.Abs(closestAngle))
                    {
                        closestAngle = checkAngle;
                        correctPlayerIndex = i;
                    }
                }
            }
            if (correctPlayerIndex >= 0)
            {
                aim = new Vector2(
                        Game1.enemyEngine.enemies[correctPlayerIndex].getCollisionRect.Center.X - centre.X,
                        Game1.enemyEngine.enemies[correctPlayerIndex].getCollisionRect.Center.Y - centre.Y);
                if (aim != Vector2.Zero)
                    aim.Normalize();
            }

            return aim;
        }
        /// <summary>
        /// Picks the other active player whose direction is closest in angle to the aim and within
        /// maxAimAssistAngle (π/4, or 45 degrees). It then aims straight at that player's centre;
        /// if none qualifies, the input aim is returned unchanged.
        /// </summary>
        Vector2 aimAssistPlayer(Vector2 aim)
        {
            // Starting at this player's own index marks "no target", since the loop never selects
            // itself.
            int correctPlayerIndex = multiplayerIndex;
            float closestAngle = maxAimAssistAngle;

            float aimAngle = Helper.VectorToAngle(new Vector2(aim.X, aim.Y));
            for (int i = 0; i < Game1.players.Length; i++)
            {
                if (Game1.players[i].active && i != multiplayerIndex)
                {
                    float playerAngle = Helper.VectorToAngle(new Vector2(
                        Game1.players[i].centre.X - centre.X,
                        Game1.players[i].centre.Y - centre.Y));

                    float checkAngle = Math.Abs(aimAngle - playerAngle);
                    if (checkAngle > Math.PI)
                        checkAngle -= MathHelper.TwoPi;

                    if (Math.Abs(checkAngle) < Math.Abs(closestAngle))
                    {
                        closestAngle = checkAngle;
                        correctPlayerIndex = i;
                    }
                }
            }
            if (correctPlayerIndex != multiplayerIndex)
            {
                aim = new Vector2(
                        Game1.players[correctPlayerIndex].centre.X - centre.X,
                        Game1.players[correctPlayerIndex].centre.Y - centre.Y);
                if (aim != Vector2.Zero)
                    aim.Normalize();
            }

            return aim;
        }
        /// <summary>
        /// Same cone test, run against active enemies flagged isTarget and measured to the centre
        /// of their collision rectangle. −1 means no enemy was within the cone.
        /// </summary>
        Vector2 aimAssistEnemy(Vector2 aim)
        {
            int closestEnemyIndex = -1;
            float closestAngle = maxAimAssistAngle;

            float aimAngle = Helper.VectorToAngle(new Vector2(aim.X, aim.Y));

            for (int i = 0; i < Game1.enemyEngine.enemies.Length; i++)
            {
                if (Game1.enemyEngine.enemies[i].active && Game1.enemyEngine.enemies[i].isTarget)
                {
                    float bullAngle = Helper.VectorToAngle(new Vector2(
                        Game1.enemyEngine.enemies[i].getCollisionRect.Center.X - centre.X,
                        Game1.enemyEngine.enemies[i].getCollisionRect.Center.Y - centre.Y));

                    float checkAngle = Math.Abs(aimAngle - bullAngle);
                    if (checkAngle > Math.PI)
                        checkAngle -= MathHelper.TwoPi;

                    if (Math.Abs(checkAngle) < Math.Abs(closestAngle))
                    {
                        closestAngle = checkAngle;
                        closestEnemyIndex = i;
                    }
                }
            }
            if (closestEnemyIndex >= 0)
            {
                aim = new Vector2(
                        Game1.enemyEngine.enemies[closestEnemyIndex].getCollisionRect.Center.X - centre.X,
                        Game1.enemyEngine.enemies[closestEnemyIndex].getCollisionRect.Center.Y - centre.Y);
                if (aim != Vector2.Zero)
                    aim.Normalize();
            }

            return aim;
        }

        /// <summary>
        /// Prepares either fade. Spawning in starts the tint black and transparent in state 15;
        /// spawning out starts it opaque white in state 17. Setting lockBehaviour blocks moves and
        /// actions during the effect; setStandingAnimation clears it when the spawn-in finishes.
        /// </summary>
        void setRespawnAnimation(bool spawnIn)
        {
            respawnColor.A = (byte)(spawnIn ? 0 : 255);
            respawnColor.R = respawnColor.A;
            respawnColor.G = respawnColor.A;
            respawnColor.B = respawnColor.A;
            spawn.reset();
            animationState = (spawnIn ? 15 : 17);
            lockBehaviour = true;
        }
        /// <summary>
        /// Starts an aerial swing with a 320 ms damage window. The left stick picks the direction,
        /// with horizontal checked first and a 0.25 dead zone. Sideways dashes at ±20 with vertical
        /// speed cancelled; down dives at gravityMax using the downward hit box; up or neutral
        /// keeps the current velocity.
        /// </summary>
        void setJumpAttackAnimation()
        {
            if (!lockBehaviour)
            {
                attackTimer = 320f;
                // Next(−2, 3) yields −2 to 2, and dividing by 10 gives a pitch of −0.2, −0.1, 0,
                // 0.1 or 0.2. Every player sound in this class varies its pitch this way.
                GameSoundEffects.swish[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                GameSoundEffects.swish[multiplayerIndex].Play();
                lockBehaviour = true;
                isAttacking = true;
                attackType = 2;
                jumpAttack.reset();
                animationState = 5;

                if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X < -0.25f)
                {
                    velocity.X = -runningMax;
                    velocity.Y = 0;
                    downwardAttack = false;
                }
                else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X > 0.25f)
                {
                    velocity.X = runningMax;
                    velocity.Y = 0;
                    downwardAttack = false;
                }
                else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.Y > 0.25f)
                {
                    downwardAttack = false;
                }
                else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.Y < -0.25f)
                {
                    velocity.X = 0;
                    velocity.Y = gravityMax;
                    downwardAttack = true;
                }
            }
        }
        /// <summary>
        /// Starts a ground swing. timer is the swing length and attackTimer the damage window, both
        /// 320 ms. From a crouch it becomes a crouch attack, otherwise a standing attack, and each
        /// lunges forward.
        /// </summary>
        void setAttackAnimation()
        {
            if (!lockBehaviour)
            {
                GameSoundEffects.swish[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                GameSoundEffects.swish[multiplayerIndex].Play();
                isAttacking = true;
                lockBehaviour = true;
                if (animationState == 7 || animationState == 8)
                {
                    attackType = 0;
                    crouchAttack.reset();
                    animationState = 9;
                    timer = 320f;
                    attackTimer = 320f;

                    // A crouch attack lunges at 10 in the facing direction, unless the player
                    // already moves at least that fast.
                    if (Math.Abs(velocity.X) < walkingMax)
                    {
                        if (flip == SpriteEffects.None)
                            velocity.X = walkingMax;
                        else
                            velocity.X = -walkingMax;
                    }
                }
                else
                {
                    attackType = 1;
                    attack.reset();
                    animationState = 4;
                    timer = 320f;
                    attackTimer = 320f;

                    // Holding left while already moving left faster than walking turns the swing
                    // into a full-speed lunge of 20. Otherwise the lunge is 10 in the facing
                    // direction. Both held-stick branches clear vertical speed.
                    if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickLeft))
                    {
                        if (velocity.X < -walkingMax)
                        {
                            velocity.X = -runningMax;
                        }
                        else
                        {
                            if (flip == SpriteEffects.None)
                                velocity.X = walkingMax;
                            else
                                velocity.X = -walkingMax;
                        }
                        velocity.Y = 0;
                    }
                    else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickRight))
                    {
                        if (velocity.X > walkingMax)
                        {
                            velocity.X = runningMax;
                        }
                        else
                        {
                            if (flip == SpriteEffects.None)
                                velocity.X = walkingMax;
                            else
                                velocity.X = -walkingMax;
                        }
                        velocity.Y = 0;
                    }
                    else if (Math.Abs(velocity.X) < walkingMax)
                    {
                        // With no sideways hold, a slow player lunges at walking speed in its
                        // facing direction, while a faster one keeps its speed.
                        if (flip == SpriteEffects.None)
                            velocity.X = walkingMax;
                        else
                            velocity.X = -walkingMax;
                    }
                }
            }
        }
        /// <summary>
        /// Raises the guard with a 250 ms parry window in timer, which the defend states count down
        /// while B stays held. From a crouch state, the crouching guard is used.
        /// </summary>
        void setDefendAnimation()
        {
            if (!lockBehaviour)
            {
                isDefending = true;
                isParrying = true;
                lockBehaviour = true;
                timer = 250f;

                if (animationState == 7 || animationState == 8)
                {
                    crouchDefend.reset();
                    animationState = 11;
                }
                else
                {
                    defend.reset();
                    animationState = 10;
                }
            }
        }
        /// <summary>
        /// Launches with the short impulse (min true) or the full one, and moves up by that first
        /// step at once. Decrementing previousBottom makes the next pass's "resting exactly on a
        /// block top" test fail, so take-off is not cancelled by floor contact.
        /// </summary>
        void setJumpAnimation(bool min)
        {
            if (!lockBehaviour)
            {
                jump.reset();
                isOnFloor = false;
                animationState = 2;
                velocity.Y = min ? -minJumpPower : -maxJumpPower;
                position.Y += velocity.Y;
                previousBottom--;
            }
        }
        /// <summary>
        /// Same launch with an arbitrary power, but without the previousBottom adjustment.
        /// </summary>
        void setJumpAnimation(float jumpPower)
        {
            if (!lockBehaviour)
            {
                jump.reset();
                isOnFloor = false;
                animationState = 2;
                velocity.Y = -jumpPower;
                position.Y += velocity.Y;
            }
        }
        /// <summary>
        /// When dualJumpSystem is set (true as initialised), Y gives the full jump and A the short
        /// one, on the press frame only. Otherwise the charge scheme decides.
        /// </summary>
        bool updateJump(GameTime gameTime)
        {
            if (dualJumpSystem)
            {
                if (Game1.controllingPlayers.buttonPressed(multiplayerIndex, Buttons.Y))
                {
                    setJumpAnimation(false);
                    return true;
                }
                if (Game1.controllingPlayers.buttonPressed(multiplayerIndex, Buttons.A))
                {
                    setJumpAnimation(true);
                    return true;
                }
            }
            else
                return updateJumpCharge(gameTime);
            return false;
        }
        /// <summary>
        /// Charge scheme on A. The press frame only arms isjump; after 80 ms of accumulated hold a
        /// full jump fires, and releasing earlier fires a short one. jumpChargeTime starts at 0 for
        /// a new instance, so the first charge fires on the first held frame, and each fire then
        /// sets 80.
        /// </summary>
        bool updateJumpCharge(GameTime gameTime)
        {
            if (Game1.controllingPlayers.buttonPressed(multiplayerIndex, Buttons.A))
            {
                isjump = true;
                return true;
            }
            else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.A) && isjump)
            {
                if (currentJumpPower < maxJumpPower)
                {
                    jumpChargeTime -= gameTime.ElapsedGameTime.Milliseconds;
                    if (jumpChargeTime <= 0)
                    {
                        setJumpAnimation(false);
                        jumpChargeTime = 80f;
                        isjump = false;
                    }
                }
                return true;
            }
            else if (Game1.controllingPlayers.buttonReleased(multiplayerIndex, Buttons.A) && isjump)
            {
                setJumpAnimation(true);
                jumpChargeTime = 80f;
                isjump = false;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Returns to state 0 and unlocks input. timer is not reset, so whatever remains from the
        /// previous state decides how soon idling begins.
        /// </summary>
        void setStandingAnimation()
        {
            resetBehaviourParameters();
            animationState = 0;
        }
        void setIdleAnimation()
        {
            idle.reset();
            animationState = 6;
        }
        /// <summary>
        /// Bounce after landing a hit. A falling attacker is sent upward at the same speed, and
        /// horizontal speed is halved and reversed, so (12, 8) becomes (−6, −8).
        /// </summary>
        public void landedHitRecoil()
        {
            if (velocity.Y > 0)
                velocity.Y = -velocity.Y;
            velocity.X = -velocity.X * 0.5f;
        }
        /// <summary>
        /// Non-lethal hit. It cancels attack and guard, locks input for a 500 ms stagger, grants
        /// 1000 ms of invulnerability, and knocks the player away from damageCentre at 10 per
        /// frame. A second call while isHit is set does nothing.
        /// </summary>
        public void hitPlayer(Vector2 damageCentre)
        {
            if (!isHit)
            {
                // The grunt starts only when the previous one has stopped, so rapid hits do not
                // restart it.
                if (GameSoundEffects.grunt[multiplayerIndex].State == SoundState.Stopped)
                {
                    GameSoundEffects.grunt[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                    GameSoundEffects.grunt[multiplayerIndex].Play();
                }
                isAttacking = false;
                isDefending = false;
                isHit = true;
                lockBehaviour = true;
                hit.reset();
                animationState = 12;
                timer = 500f;
                makeInvulnerable(1000f);
                velocity.X = damageCentre.X > centre.X ? -walkingMax : walkingMax;
            }
        }
        /// <summary>
        /// Death: state 13 with input locked. timer holds the 2000 ms before the corpse fades,
        /// respawnColor starts opaque, and the push is 10 away from damageCentre. Callers passing
        /// Vector2.Zero push the player right whenever its centre X is zero or more.
        /// </summary>
        void killPlayer(Vector2 damageCentre)
        {
            if (!isDead)
            {
                if (GameSoundEffects.dead[multiplayerIndex].State == SoundState.Stopped)
                {
                    GameSoundEffects.dead[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                    GameSoundEffects.dead[multiplayerIndex].Play();
                }
                isAttacking = false;
                isDefending = false;
                isDead = true;
                lockBehaviour = true;
                dead.reset();
                animationState = 13;
                respawnColor = Color.White;
                timer = outOfBoundsTimeLimit;
                velocity.X = damageCentre.X > centre.X ? -10 : 10;
            }
        }

        #endregion

        #region UpdateAnimation

        /// <summary>
        /// State machine for gamepad players, keyed by animationState (0 standing through 18 held
        /// still). Each case advances its animation, runs its timers and picks the next state from
        /// floor contact, stick and buttons. The numbers must stay in step with draw, which
        /// switches on the same values.
        /// </summary>
        void updateAnimation(GameTime gameTime)
        {
            switch (animationState)
            {
                #region Standing
                // Standing drops to jumping when unsupported, walks on any stick X and crouches on
                // stick down; otherwise it counts timer toward idle.
                case 0: // STANDING

                    if (!isOnFloor)
                        animationState = 2;
                    else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X != 0)
                        animationState = 1;
                    else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickDown))
                        animationState = 7;
                    else
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0)
                        {
                            setIdleAnimation();
                        }
                    }
                    break;
                #endregion
                #region Walking
                case 1: // WALKING

                    // Each exit stops the walk sound, which is started again each frame only while
                    // walking continues.
                    if (!isOnFloor)
                    {
                        animationState = 2;
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X == 0)
                    {
                        setStandingAnimation();
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else if (Math.Abs(velocity.X) > walkingMax)
                    {
                        // Walking switches to running above 10, and running drops back at 10 or
                        // less, so both states share one threshold.
                        animationState = 3;
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickDown))
                    {
                        animationState = 7;
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else
                    {
                        GameSoundEffects.walk[multiplayerIndex].Play();
                        walking.update(gameTime);
                        updateOrientation();
                    }
                    break;
                #endregion
                #region Jumping
                // Jumping lasts until collisionDetection reports floor contact. The jump sound
                // also serves as the landing sound.
                case 2: // JUMPING
                    jump.updateOnce(gameTime);
                    updateOrientation();
                    if (isOnFloor)
                    {
                        setStandingAnimation();
                        playJumpSound();
                    }
                    break;
                #endregion
                #region Running
                case 3: // RUNNING

                    if (!isOnFloor)
                    {
                        animationState = 2;
                        GameSoundEffects.run[multiplayerIndex].Stop();
                    }
                    else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X == 0)
                    {
                        setStandingAnimation();
                        GameSoundEffects.run[multiplayerIndex].Stop();
                    }
                    else if (Math.Abs(velocity.X) <= walkingMax)
                    {
                        animationState = 1;
                        GameSoundEffects.run[multiplayerIndex].Stop();
                    }
                    else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickDown))
                    {
                        animationState = 7;
                        GameSoundEffects.run[multiplayerIndex].Stop();
                    }
                    else
                    {
                        GameSoundEffects.run[multiplayerIndex].Play();
                        running.update(gameTime);
                        updateOrientation();
                    }
                    break;
                #endregion
                #region Attacking
                // Two clocks run here: attackTimer ends the damage window and timer ends the
                // swing. Both start at 320, so they expire on the same frame.
                case 4: // ATTACKING
                    attack.updateOnce(gameTime);

                    attackTimer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (attackTimer <= 0)
                    {
                        isAttacking = false;
                    }

                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        setStandingAnimation();
                    }

                    // Keeps the melee box beside the body as the player slides through the lunge.
                    updateAttackRect();
                    break;
                #endregion
                #region JumpAttacking
                // An aerial swing ends after 320 ms, returning to jumping with input unlocked, or
                // ends earlier on landing.
                case 5: // JUMPATTACKING
                    jumpAttack.updateOnce(gameTime);

                    attackTimer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (attackTimer <= 0)
                    {
                        animationState = 2;
                        lockBehaviour = false;
                        isAttacking = false;
                    }

                    if (isOnFloor)
                    {
                        setStandingAnimation();
                        playJumpSound();
                    }

                    updateJumpAttackRect();
                    break;
                #endregion
                #region Idling
                // Idle loops until a stick move, a crouch or a fall; no timer leads back to
                // standing.
                case 6: // IDLING
                    idle.update(gameTime);
                    if (!isOnFloor)
                        animationState = 2;
                    else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X != 0)
                        animationState = 1;
                    else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickDown))
                        animationState = 7;
                    break;
                #endregion
                #region CrouchIdle
                // Crouch idle stays while stick down is held, leaves for standing on release, and
                // starts crouch walking on any stick X.
                case 7: // CROUCH IDLE
                    if (!isOnFloor)
                        animationState = 2;
                    else if (!Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickDown))
                        setStandingAnimation();
                    else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X != 0)
                        animationState = 8;
                    break;
                #endregion
                #region CrouchWalk
                case 8: // CROUCH WALK
                    if (!isOnFloor)
                    {
                        animationState = 2;
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else if (!Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickDown))
                    {
                        setStandingAnimation();
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X == 0)
                    {
                        animationState = 7;
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else
                    {
                        GameSoundEffects.walk[multiplayerIndex].Play();
                        crouchWalk.update(gameTime);
                        updateOrientation();
                    }
                    break;
                #endregion
                #region CrouchAttack
                // A crouch attack returns to crouch idle rather than standing, so it unlocks input
                // itself instead of calling setStandingAnimation.
                case 9: // CROUCH ATTACK
                    crouchAttack.updateOnce(gameTime);

                    attackTimer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (attackTimer <= 0)
                    {
                        isAttacking = false;
                    }

                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        animationState = 7;
                        lockBehaviour = false;
                        isAttacking = false;
                    }

                    updateAttackRect();
                    break;
                #endregion
                #region Defend
                // The guard stays up while B is held. timer counts the 250 ms parry window once,
                // and isParrying drops when it goes negative. Releasing B returns to standing,
                // whose reset clears isDefending.
                case 10: // DEFEND
                    defend.updateOnce(gameTime);
                    if (!Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.B))
                    {
                        setStandingAnimation();
                    }
                    else if (timer >= 0)
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer < 0)
                        {
                            isParrying = false;
                        }
                    }
                    break;
                #endregion
                #region CrouchDefend
                // The crouch guard returns to crouch idle on release and clears the guard flags by
                // hand.
                case 11: // CROUCH DEFEND
                    crouchDefend.updateOnce(gameTime);
                    if (!Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.B))
                    {
                        animationState = 7;
                        lockBehaviour = false;
                        isDefending = false;
                        isParrying = false;
                    }
                    else if (timer >= 0)
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer < 0)
                        {
                            isParrying = false;
                        }
                    }
                    break;
                #endregion
                #region Hit
                // The stagger lasts the 500 ms set by hitPlayer; the invulnerability from the same
                // hit runs on for another 500 ms.
                case 12: // HIT
                    hit.updateOnce(gameTime);
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer < 0)
                    {
                        setStandingAnimation();
                        lockBehaviour = false;
                        isHit = false;
                    }
                    break;
                #endregion
                #region Dead
                // Corpse phase. After the 2000 ms delay the tint fades by 5 alpha per frame, 51
                // frames from 255. Once transparent, each frame calls checkEndGame, and while the
                // match goes on, responseToDeath picks what follows.
                case 13: // DEAD
                    dead.updateOnce(gameTime);
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer < 0)
                    {
                        if (respawnColor.A > 0)
                        {
                            respawnColor.A -= 5;
                            respawnColor.R = respawnColor.A;
                            respawnColor.G = respawnColor.A;
                            respawnColor.B = respawnColor.A;
                        }
                        else
                        {
                            if (!(Game1.gamePlay.checkEndGame()))
                            {
                                responseToDeath();
                            }
                        }
                    }
                    break;
                // Frozen corpse: the death animation keeps advancing, and this case never changes
                // state.
                case 14: // DEAD
                    dead.updateOnce(gameTime);
                    break;
                #endregion
                #region Respawn
                case 15: // RESPAWN
                    updateRespawnIn(gameTime);
                    break;
                #endregion
                #region Parried
                // Parried: the 1000 ms stagger set by parried, then standing.
                case 16:
                    parry.updateOnce(gameTime);
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer < 0)
                    {
                        setStandingAnimation();
                        lockBehaviour = false;
                        isHit = false;
                    }
                    break;
                case 17: // RESPAWN OUT
                    updateRespawnOut(gameTime);
                    break;
                // Held still with no update; reached after spawning out or after a race death.
                case 18: // Stand Still
                    break;
                #endregion
            }
        }
        /// <summary>
        /// Handles a finished death by game type. Ascension and horde leave the corpse frozen (14),
        /// race holds it still (18), and battle respawns at once and rebuilds the health icons.
        /// </summary>
        void responseToDeath()
        {
            switch (Game1.gamePlay.getGameType)
            {
                case Gameplay.GameType.ascension:
                    animationState = 14;
                    break;
                case Gameplay.GameType.race:
                    animationState = 18;
                    break;
                case Gameplay.GameType.battle:
                    respawn();
                    respawnIcons();
                    break;
                case Gameplay.GameType.horde:
                    animationState = 14;
                    break;
            }
        }
        /// <summary>
        /// Facing follows the stick when it is off centre, otherwise the direction of any
        /// horizontal speed of at least 1. With neither, the facing is kept.
        /// </summary>
        void updateOrientation()
        {
            if (Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X != 0)
            {
                flip = Game1.controllingPlayers.current[multiplayerIndex].ThumbSticks.Left.X > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }
            else if ((int)velocity.X != 0)
            {
                flip = velocity.X > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }
        }
        /// <summary>
        /// Places the attack box against the body's centre line on the facing side. With a centre X
        /// of 200 and a width of 50, the box spans 200–250 facing right or 150–200 facing left, and
        /// its top matches the body's top.
        /// </summary>
        void updateAttackRect()
        {
            if (flip == SpriteEffects.None)
            {
                attackRect.X = boundingRect.Center.X;
                attackRect.Y = boundingRect.Y;
            }
            else
            {
                attackRect.X = boundingRect.Center.X - attackRect.Width;
                attackRect.Y = boundingRect.Y;
            }
        }
        /// <summary>
        /// A downward jump attack places the box at the body's left edge and vertical centre
        /// instead, so it reaches below the feet by half the body height.
        /// </summary>
        void updateJumpAttackRect()
        {
            if (downwardAttack)
            {
                attackRect.X = boundingRect.X;
                attackRect.Y = boundingRect.Center.Y;
            }
            else
            {
                if (flip == SpriteEffects.None)
                {
                    attackRect.X = boundingRect.Center.X;
                    attackRect.Y = boundingRect.Y;
                }
                else
                {
                    attackRect.X = boundingRect.Center.X - attackRect.Width;
                    attackRect.Y = boundingRect.Y;
                }
            }
        }
        /// <summary>
        /// Draws the current attack box as a half-transparent grey overlay using the test texture.
        /// </summary>
        void drawAttackRect(SpriteBatch sb)
        {
            sb.Draw(test, attackRect, new Color(125, 125, 125, 125));
        }
        /// <summary>
        /// Same facing rule as the stick version, fed by the caller-supplied movement.
        /// </summary>
        void updateOrientation(Vector2 movement)
        {
            if (movement.X != 0)
            {
                flip = movement.X > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }
            else if ((int)velocity.X != 0)
            {
                flip = velocity.X > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }
        }

        #endregion

        private bool dualJumpSystem = true;

        /// <summary>
        /// Takes the match's melee setting: battle's in battle, otherwise horde's. A setting of 6
        /// means random, and Next(1, 6) gives 1 to 5. The value is static and shared by all
        /// players, so it must be set before any melee damage.
        /// </summary>
        public static void setMeleeStrength()
        {
            meleeStrength = Game1.gamePlay.getGameType == Gameplay.GameType.battle ? Game1.battleMeleeStrength : Game1.hordeMeleeStrength;
            if (meleeStrength == 6)
                meleeStrength = Game1.random.Next(1, 6);
        }
        private bool invulnerable;
        private float invulrableTimer;
        private bool invulnerableFade;
        public static int meleeStrength;
        /// <summary>
        /// π/12 radians (15 degrees) between the centre arrow and each side arrow.
        /// </summary>
        private float triShotAngle = 0.2617994f;
        /// <summary>
        /// π/4 radians (45 degrees); targets further than this from the aim are ignored by aim
        /// assist.
        /// </summary>
        private float maxAimAssistAngle = 0.7853982f;
        /// <summary>
        /// The player credited with this player's next death from melee, a projectile or a fall. It
        /// holds this player's own index when nobody should get the point.
        /// </summary>
        int attackingPlayerIndex;

        /// <summary>
        /// Starts or restarts invulnerability for the given milliseconds, replacing any time left.
        /// The sprite is tinted pale yellow (255, 255, 191), with B at 75% of alpha.
        /// </summary>
        public void makeInvulnerable(float time)
        {
            invulnerable = true;
            invulrableTimer = time;
            color.A = (byte)(255);
            color.R = (byte)(255);
            color.G = (byte)(color.A * 1.0f);
            color.B = (byte)(color.A * 0.75f);
        }
        /// <summary>
        /// Counts down, and pulses the tint while invulnerable. On expiry it restores white and
        /// sets the pulse to begin by fading. When fading, alpha steps from 255 through 238 down to
        /// 85 after ten steps, then climbs by 17 back to 238 and turns again; G follows alpha and B
        /// stays at three quarters of it.
        /// </summary>
        void updateInvulnerability(GameTime gameTime)
        {
            if (invulnerable)
            {
                invulrableTimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (invulrableTimer <= 0)
                {
                    invulnerable = false;
                    color = Color.White;
                    invulnerableFade = true;
                }
                else
                {
                    if (invulnerableFade)
                    {
                        color.A -= 17;
                        color.R = color.A;
                        color.G = (byte)(color.A * 1.0f);
                        color.B = (byte)(color.A * 0.75f);
                        if (color.A <= 100)
                        {
                            invulnerableFade = false;
                        }
                    }
                    else
                    {
                        color.A += 17;
                        color.R = color.A;
                        color.G = (byte)(color.A * 1.0f);
                        color.B = (byte)(color.A * 0.75f);
                        if (color.A >= 230)
                        {
                            invulnerableFade = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Environmental or enemy damage, ignored while dead, staggered or invulnerable; amounts of
        /// zero or less count as 1. Each point lowers hp and removes one health icon, but removing
        /// a reference-3 icon ends the loop, so that icon absorbs the rest of the hit. Amount 3
        /// with a reference-3 icon present costs 1 hp; without one, it costs 3 hp and three
        /// reference-0 icons.
        /// </summary>
        public void damage(Vector2 damageCentre, int amount)
        {
            if (!isDead && !isHit && !invulnerable)
            {
                if (amount <= 0)
                    amount = 1;
                for (int i = 0; i < amount; i++)
                {
                    hp--;
                    if (removeHPIcon() == 3)
                    {
                        break;
                    }
                }
                // hp may reach 0 and still survive; death comes only below 0. So a player with hp
                // equal to n survives n points of damage and dies on the next.
                if (hp >= 0)
                {
                    hitPlayer(damageCentre);
                }
                else
                {
                    killPlayer(damageCentre);
                }
            }
        }
        /// <summary>
        /// Melee from another player. It records the attacker, uses the shared meleeStrength, and
        /// on a kill credits that player through addKillPoint.
        /// </summary>
        public void damage(int indexOfAttackingPlayer)
        {
            if (!isDead && !isHit && !invulnerable)
            {
                attackingPlayerIndex = indexOfAttackingPlayer;
                int amount = meleeStrength;
                if (amount <= 0)
                    amount = 1;
                for (int i = 0; i < amount; i++)
                {
                    hp--;
                    if (removeHPIcon() == 3)
                    {
                        break;
                    }
                }
                if (hp >= 0)
                {
                    hitPlayer(Game1.players[attackingPlayerIndex].centre);
                }
                else
                {
                    killPlayer(Game1.players[attackingPlayerIndex].centre);
                    Game1.players[attackingPlayerIndex].addKillPoint();
                }
            }
        }
        /// <summary>
        /// Projectile hits skip the isHit check, so they can land during a stagger, but
        /// invulnerability still blocks them. A lethal projectile throws the body away from the
        /// impact, 20 sideways and 14 vertically. In battle it credits the thrower, unless the
        /// thrower was this player.
        /// </summary>
        public void projectileDamage(Vector2 damageCentre, int indexOfAttackingPlayer, int amount)
        {
            if (!isDead && !invulnerable)
            {
                if (amount <= 0)
                    amount = 1;
                for (int i = 0; i < amount; i++)
                {
                    hp--;
                    if (removeHPIcon() == 3)
                    {
                        break;
                    }
                }
                if (hp >= 0)
                {
                    hitPlayer(damageCentre);
                }
                else
                {
                    velocity.X = damageCentre.X > centre.X ? -runningMax : runningMax;
                    velocity.Y = damageCentre.Y > centre.Y ? -minJumpPower : minJumpPower;
                    killPlayer(damageCentre);
                    if (Game1.gamePlay.getGameType == Gameplay.GameType.battle)
                    {
                        if (indexOfAttackingPlayer != multiplayerIndex)
                        {
                            Game1.players[indexOfAttackingPlayer].addKillPoint();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Switches a player whose isDead flag is set to the frozen corpse state, so no fade or
        /// respawn follows once the match is over.
        /// </summary>
        public void endGame()
        {
            if (isDead)
                animationState = 14;
        }

        #region Draw
        /// <summary>
        /// Draws the icon ring first, so the sprite covers it, then the current state's animation
        /// with flip and color. Dead states use respawnColor so the fade shows, and both spawn
        /// states go through drawRespawn.
        /// </summary>
        public void draw(SpriteBatch sb)
        {
            drawIcons(sb);
            switch (animationState)
            {
                case 0: // STANDING
                    standing.draw(sb, position, flip, color);
                    break;
                case 1: // WALKING
                    walking.draw(sb, position, flip, color);
                    break;
                case 2: // JUMPING
                    jump.draw(sb, position, flip, color);
                    break;
                case 3: // RUNNING
                    running.draw(sb, position, flip, color);
                    break;
                case 4: // ATTACKING
                    attack.draw(sb, position, flip, color);
                    break;
                case 5: // JUMPATTACKING
                    jumpAttack.draw(sb, position, flip, color);
                    break;
                case 6: // IDLING
                    idle.draw(sb, position, flip, color);
                    break;
                case 7: // CROUCH IDLE
                    crouching.draw(sb, position, flip, color);
                    break;
                case 8: // CROUCH WALK
                    crouchWalk.draw(sb, position, flip, color);
                    break;
                case 9: // CROUCH ATTACK
                    crouchAttack.draw(sb, position, flip, color);
                    break;
                case 10: // DEFEND
                    defend.draw(sb, position, flip, color);
                    break;
                case 11: // CROUCH DEFEND
                    crouchDefend.draw(sb, position, flip, color);
                    break;
                case 12: // HIT
                    hit.draw(sb, position, flip, color);
                    break;
                case 13: // DEAD
                    dead.draw(sb, position, flip, respawnColor);
                    break;
                case 14: // DEAD
                    dead.draw(sb, position, flip, respawnColor);
                    break;
                case 15: // RESPAWN
                    drawRespawn(sb);
                    break;
                case 16: // Parried
                    parry.draw(sb, position, flip, color);
                    break;
                case 17: // RESPAWN
                    drawRespawn(sb);
                    break;
                case 18: // DEAD
                    dead.draw(sb, position, flip, respawnColor);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Advances the four static idle animations for the character-select preview;
        /// setCharacterSkin hands the same fields to instances.
        /// </summary>
        public static void updateIdle(GameTime gameTime)
        {
            idleP1.update(gameTime);
            idleP2.update(gameTime);
            idleP3.update(gameTime);
            idleP4.update(gameTime);
        }
        /// <summary>
        /// Draws one skin's idle pose by index; indexes outside 0 to 3 draw nothing.
        /// </summary>
        public static void drawIdle(SpriteBatch sb, int characterIndex, Vector2 pos, Color color)
        {
            switch (characterIndex)
            {
                case 0: idleP1.drawCharacterSelect(sb, pos, color); break;
                case 1: idleP2.drawCharacterSelect(sb, pos, color); break;
                case 2: idleP3.drawCharacterSelect(sb, pos, color); break;
                case 3: idleP4.drawCharacterSelect(sb, pos, color); break;
            }
        }
        public void drawIdle(SpriteBatch sb, Vector2 pos, Color color)
        {
            idle.drawCharacterSelect(sb, pos, color);
        }

        #region update AI

        /// <summary>
        /// Race points or battle kills, whichever routine raised it; resetIcons sets it back to 0
        /// for battle, horde and race.
        /// </summary>
        public int getCurrentScore
        {
            get { return currentScore; }
        }

        /// <summary>
        /// Update path for caller-driven players. Movement and animation take the movement vector
        /// and action flags instead of the gamepad, then collision and invulnerability run. Scores,
        /// icons and out-of-bounds checks are left out.
        /// </summary>
        public void aiUpdate(GameTime gameTime, Vector2 movement, bool jump, bool attack, bool defending)
        {
            aiUpdateMovement(gameTime, movement, jump, attack, defending);
            aiUpdateAnimation(gameTime, movement, defending);
            collisionDetection();
            updateInvulnerability(gameTime);
        }
        /// <summary>
        /// Simplified movement. Acceleration is added before reversal drag, the crouch cap clamps
        /// at once, the skid sound plays on any braking (even in the air), and a jump is always the
        /// full one. There are no throws and no aerial defence.
        /// </summary>
        void aiUpdateMovement(GameTime gameTime, Vector2 movement, bool jump, bool attack, bool defend)
        {
            #region updateHorizontalMovement & Orientation
            if (movement.X != 0 && !lockBehaviour)
            {
                velocity.X += acceleration.X * movement.X * gameTime.ElapsedGameTime.Milliseconds;
                if ((velocity.X < 0 && movement.X > 0) || (velocity.X > 0 && movement.X < 0))
                    velocity.X -= velocity.X > 0 ? drag * gameTime.ElapsedGameTime.Milliseconds : -(drag * gameTime.ElapsedGameTime.Milliseconds);
                if (animationState == 8)
                    velocity.X = MathHelper.Clamp(velocity.X, -crouchingMax, crouchingMax);
                else
                    velocity.X = MathHelper.Clamp(velocity.X, -runningMax, runningMax);
                position.X += velocity.X;
            }
            else
            {
                if ((int)velocity.X != 0)
                {
                    velocity.X -= velocity.X > 0 ? drag * gameTime.ElapsedGameTime.Milliseconds : -(drag * gameTime.ElapsedGameTime.Milliseconds);
                    if (Math.Abs(velocity.X) <= 1)
                        velocity.X = 0;
                    else
                        position.X += velocity.X;
                    GameSoundEffects.skid[multiplayerIndex].Play();
                }
            }
            #endregion
            #region UpdateVerticalMotion
            if (isOnFloor)
            {
                if (jump)
                    setJumpAnimation(false);
                else if (attack)
                    setAttackAnimation();
                else if (defend)
                    setDefendAnimation();
                else
                    velocity.Y = 0;
            }
            else
            {
                velocity.Y += drag * gameTime.ElapsedGameTime.Milliseconds * 2;
                velocity.Y = MathHelper.Clamp(velocity.Y, -maxJumpPower, gravityMax);
                position.Y += velocity.Y;

                if (attack)
                {
                    setJumpAttackAnimation();
                }
            }
            #endregion
        }
        /// <summary>
        /// Same state numbering as updateAnimation, but crouching follows movement.Y above 0.5
        /// (positive meaning down) instead of the stick-down button. Attacks end on their timer or
        /// on leaving the floor, defence sets no parry window, and death returns to standing after
        /// its timer instead of fading out.
        /// </summary>
        void aiUpdateAnimation(GameTime gameTime, Vector2 movement, bool defending)
        {
            switch (animationState)
            {
                #region Standing

                case 0: // STANDING

                    if (!isOnFloor)
                        animationState = 2;
                    else if (movement.X != 0)
                        animationState = 1;
                    else if (movement.Y > 0.5f)
                        animationState = 7;
                    else
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (timer <= 0)
                        {
                            setIdleAnimation();
                        }
                    }
                    break;
                #endregion
                #region Walking
                case 1: // WALKING

                    if (!isOnFloor)
                    {
                        animationState = 2;
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else if (movement.X == 0)
                    {
                        setStandingAnimation();
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else if (Math.Abs(velocity.X) > walkingMax)
                    {
                        animationState = 3;
                        GameSoundEffects.walk[multiplayerIndex].Stop();
                    }
                    else
                    {
                        GameSoundEffects.walk[multiplayerIndex].Play();
                        walking.update(gameTime);
                        updateOrientation(movement);
                    }
                    break;
                #endregion
                #region Jumping
                case 2: // JUMPING
                    jump.updateOnce(gameTime);
                    updateOrientation(movement);
                    if (isOnFloor)
                    {
                        playJumpSound();
                        setStandingAnimation();
                    }
                    break;
                #endregion
                #region Running
                case 3: // RUNNING

                    if (!isOnFloor)
                    {
                        GameSoundEffects.run[multiplayerIndex].Stop();
                        animationState = 2;
                    }
                    else if (movement.X == 0)
                    {
                        GameSoundEffects.run[multiplayerIndex].Stop();
                        setStandingAnimation();
                    }
                    else if (Math.Abs(velocity.X) <= walkingMax)
                    {
                        GameSoundEffects.run[multiplayerIndex].Stop();
                        animationState = 1;
                    }
                    else
                    {
                        running.update(gameTime);
                        updateOrientation(movement);
                        GameSoundEffects.run[multiplayerIndex].Play();
                    }
                    break;
                #endregion
                #region Attacking
                case 4: // ATTACKING
                    attack.updateOnce(gameTime);

                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0 || !isOnFloor)
                    {
                        setStandingAnimation();
                    }
                    break;
                #endregion
                #region JumpAttacking
                case 5: // JUMPATTACKING
                    jumpAttack.updateOnce(gameTime);

                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (isOnFloor)
                    {
                        setStandingAnimation();
                    }
                    break;
                #endregion
                #region Idling
                case 6: // IDLING
                    idle.update(gameTime);
                    if (!isOnFloor)
                        animationState = 2;
                    else if (movement.X != 0)
                        animationState = 1;
                    else if (movement.Y > 0.5f)
                        animationState = 7;
                    break;
                #endregion
                #region CrouchIdle
                // Entering needs movement.Y above 0.5 and leaving needs it below 0.5, so a value
                // of exactly 0.5 keeps whichever state the player is in.
                case 7: // CROUCH IDLE
                    if (!isOnFloor)
                        animationState = 2;
                    else if (movement.Y < 0.5f)
                        setStandingAnimation();
                    else if (movement.X != 0)
                        animationState = 8;
                    break;
                #endregion
                #region CrouchWalk
                case 8: // CROUCH WALK
                    if (!isOnFloor)
                    {
                        animationState = 2;
                    }
                    else if (movement.Y < 0.5f)
                    {
                        setStandingAnimation();
                    }
                    else if (movement.X == 0)
                    {
                        animationState = 7;
                    }
                    else
                    {
                        crouchWalk.update(gameTime);
                        updateOrientation(movement);
                    }
                    break;
                #endregion
                #region CrouchAttack
                case 9: // CROUCH ATTACK
                    crouchAttack.updateOnce(gameTime);

                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0 || !isOnFloor)
                    {
                        animationState = 7;
                        lockBehaviour = false;
                    }
                    break;
                #endregion
                #region Defend
                case 10: // DEFEND
                    defend.updateOnce(gameTime);
                    if (!defending)
                    {
                        setStandingAnimation();
                    }
                    else if (timer >= 0)
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                    }
                    break;
                #endregion
                #region CrouchDefend
                case 11: // CROUCH DEFEND
                    crouchDefend.updateOnce(gameTime);
                    if (!defending)
                    {
                        animationState = 7;
                        lockBehaviour = false;
                    }
                    else if (timer >= 0)
                    {
                        timer -= gameTime.ElapsedGameTime.Milliseconds;
                    }
                    break;
                #endregion
                #region Hit
                // Ends through setStandingAnimation, whose reset clears isHit and the input lock.
                case 12: // HIT
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer < 0)
                    {
                        setStandingAnimation();
                    }
                    break;
                #endregion
                #region Dead
                // After the timer, the player stands up again in place; nothing here fades or
                // respawns it.
                case 13: // DEAD
                    dead.updateOnce(gameTime);
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer < 0)
                    {
                        setStandingAnimation();
                    }
                    break;
                case 14: // DEAD
                    dead.updateOnce(gameTime);
                    break;
                #endregion
                #region Respawn
                case 15: // RESPAWN
                    updateRespawnIn(gameTime);
                    break;
                #endregion
            }
        }
        /// <summary>
        /// Puppet mode: the caller moves the player by an offset and dictates the state. No
        /// physics, collision or timers run. The chosen animation advances with update rather than
        /// updateOnce; states 0, 7 and 12 advance nothing, and values above 13 are stored but not
        /// animated here.
        /// </summary>
        public void directControlUpdate(GameTime gameTime, int state, Vector2 movement)
        {
            position += movement;
            animationState = state;
            switch (animationState)
            {
                #region Standing

                case 0: // STANDING
                    break;
                #endregion
                #region Walking
                case 1: // WALKING
                    walking.update(gameTime);
                    break;
                #endregion
                #region Jumping
                case 2: // JUMPING
                    jump.update(gameTime);
                    break;
                #endregion
                #region Running
                case 3: // RUNNING
                    running.update(gameTime);
                    break;
                #endregion
                #region Attacking
                case 4: // ATTACKING
                    attack.update(gameTime);
                    break;
                #endregion
                #region JumpAttacking
                case 5: // JUMPATTACKING
                    jumpAttack.update(gameTime);
                    break;
                #endregion
                #region Idling
                case 6: // IDLING
                    idle.update(gameTime);
                    break;
                #endregion
                #region CrouchIdle
                case 7: // CROUCH IDLE
                    break;
                #endregion
                #region CrouchWalk
                case 8: // CROUCH WALK
                    crouchWalk.update(gameTime);
                    break;
                #endregion
                #region CrouchAttack
                case 9: // CROUCH ATTACK
                    crouchAttack.update(gameTime);
                    break;
                #endregion
                #region Defend
                case 10: // DEFEND
                    defend.update(gameTime);
                    break;
                #endregion
                #region CrouchDefend
                case 11: // CROUCH DEFEND
                    crouchDefend.update(gameTime);
                    break;
                #endregion
                #region Hit
                case 12: // HIT
                    break;
                #endregion
                #region Dead
                case 13: // DEAD
                    dead.update(gameTime);
                    break;
                #endregion
            }
        }
        /// <summary>
        /// Drawer for puppet mode: always unflipped, tinted by the given color, with no icons, and
        /// covering states 0 to 13 only. The idle frame is drawn at whole-pixel coordinates.
        /// </summary>
        public void draw(SpriteBatch sb, Color color)
        {
            switch (animationState)
            {
                case 0: // STANDING
                    standing.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 1: // WALKING
                    walking.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 2: // JUMPING
                    jump.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 3: // RUNNING
                    running.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 4: // ATTACKING
                    attack.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 5: // JUMPATTACKING
                    jumpAttack.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 6: // IDLING
                    idle.draw(sb, new Vector2((int)position.X, (int)position.Y), SpriteEffects.None, color);
                    break;
                case 7: // CROUCH IDLE
                    crouching.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 8: // CROUCH WALK
                    crouchWalk.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 9: // CROUCH ATTACK
                    crouchAttack.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 10: // DEFEND
                    defend.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 11: // CROUCH DEFEND
                    crouchDefend.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 12: // HIT
                    hit.draw(sb, position, SpriteEffects.None, color);
                    break;
                case 13: // DEAD
                    dead.draw(sb, position, SpriteEffects.None, color);
                    break;
            }
        }

        #endregion

        #endregion

        #region Out of bounds

        /// <summary>
        /// Chooses the edge rule for the current game and arena. Ascension-style play and race use
        /// a fall timer against the camera view, looped arenas wrap around, and sky islands use a
        /// fall timer against the fixed bounds. Custom arenas follow customArenaType; values other
        /// than looped and skyIsland get no rule here.
        /// </summary>
        void checkOutOfBounds(GameTime gameTime)
        {
            switch (Game1.gamePlay.getGameType)
            {
                case Gameplay.GameType.ascension:
                    outOfBoundsAscension(gameTime);
                    break;
                case Gameplay.GameType.battle:
                    switch (Game1.gamePlay.getArenaType)
                    {
                        case Gameplay.ArenaType.ascension:
                            outOfBoundsAscension(gameTime);
                            break;
                        case Gameplay.ArenaType.looped:
                            outofBoundsPacMan(gameTime);
                            break;
                        case Gameplay.ArenaType.skyIsland:
                            outOfBoundsMario(gameTime);
                            break;
                        case Gameplay.ArenaType.custom:
                            switch (Game1.gamePlay.customArenaType)
                            {
                                case Gameplay.CustomArenaType.looped:
                                    outofBoundsPacMan(gameTime);
                                    break;
                                case Gameplay.CustomArenaType.skyIsland:
                                    outOfBoundsMario(gameTime);
                                    break;
                            }
                            break;
                    }
                    break;
                case Gameplay.GameType.horde:
                    switch (Game1.gamePlay.getArenaType)
                    {
                        case Gameplay.ArenaType.ascension:
                            outOfBoundsAscension(gameTime);
                            break;
                        case Gameplay.ArenaType.looped:
                            outofBoundsPacMan(gameTime);
                            break;
                        case Gameplay.ArenaType.skyIsland:
                            outOfBoundsMario(gameTime);
                            break;
                        case Gameplay.ArenaType.custom:
                            switch (Game1.gamePlay.customArenaType)
                            {
                                case Gameplay.CustomArenaType.looped:
                                    outofBoundsPacMan(gameTime);
                                    break;
                                case Gameplay.CustomArenaType.skyIsland:
                                    outOfBoundsMario(gameTime);
                                    break;
                            }
                            break;
                    }
                    break;
                case Gameplay.GameType.race:
                    outOfBoundsAscension(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Kills a player whose sprite top has stayed below the camera area's bottom for more than
        /// 2000 ms in a row; returning into view resets the count. In battle the last attacker gets
        /// the kill, so knocking someone off screen scores.
        /// </summary>
        void outOfBoundsAscension(GameTime gameTime)
        {
            if (position.Y > Game1.camera.cameraArea.Bottom)
            {
                outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (outOfBoundsTimer > outOfBoundsTimeLimit)
                {
                    killPlayer(Vector2.Zero);
                    if (Game1.gamePlay.getGameType == Gameplay.GameType.battle && attackingPlayerIndex != multiplayerIndex)
                    {
                        Game1.players[attackingPlayerIndex].addKillPoint();
                    }
                }
            }
            else
            {
                outOfBoundsTimer = 0;
            }
        }
        /// <summary>
        /// Wraps the player through the arena bounds, tested on the body centre. Leaving downward
        /// puts the sprite half a frame above the top edge, and leaving upward puts it three
        /// quarters of a frame above the bottom edge. The left and right edges swap, with the
        /// sprite's middle on the far edge. Only one edge is handled per frame, vertical first, and
        /// velocity is kept.
        /// </summary>
        void outofBoundsPacMan(GameTime gameTime)
        {
            if (boundingRect.Center.Y > Game1.camera.setBounds.Bottom)
            {
                position.Y = Game1.camera.setBounds.Y - standing.frameHeight / 2;
            }
            else if (boundingRect.Center.Y < Game1.camera.setBounds.Y)
            {
                position.Y = Game1.camera.setBounds.Bottom - (standing.frameHeight * 0.75f);
            }
            else if (boundingRect.Center.X <= Game1.camera.setBounds.X)
            {
                position.X = Game1.camera.setBounds.Right - standing.frameWidth / 2;
            }
            else if (boundingRect.Center.X >= Game1.camera.setBounds.Right)
            {
                position.X = Game1.camera.setBounds.X - standing.frameWidth / 2;
            }
        }
        /// <summary>
        /// Same fall timer as the ascension rule, but measured against the fixed set bounds, so
        /// dropping off a sky island kills after 2000 ms below them.
        /// </summary>
        void outOfBoundsMario(GameTime gameTime)
        {
            if (position.Y > Game1.camera.setBounds.Bottom)
            {
                outOfBoundsTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (outOfBoundsTimer > outOfBoundsTimeLimit)
                {
                    killPlayer(Vector2.Zero);
                    if (Game1.gamePlay.getGameType == Gameplay.GameType.battle && attackingPlayerIndex != multiplayerIndex)
                    {
                        Game1.players[attackingPlayerIndex].addKillPoint();
                    }
                }
            }
            else
            {
                outOfBoundsTimer = 0;
            }
        }

        #endregion CollisionManagement

        #region collisionManagement

        /// <summary>
        /// Resolves overlap with the block grid around the player and works out floor contact. It
        /// scans a window of (blocksRight + 1) × (blocksDown + 1) cells from the one under the
        /// sprite's top-left, keeps the deepest overlap, and pushes the player out by it. It then
        /// applies wall and ceiling reactions and rebuilds boundingRect, centre and previousBottom
        /// for the next frame.
        /// </summary>
        void collisionDetection()
        {
            // The box is rebuilt from position first, because movement has moved the player since
            // the last pass.
            boundingRect.X = (int)(position.X + (standing.frameWidth * xLeeway));
            boundingRect.Y = (int)(position.Y + (standing.frameHeight * yLeeway));

            actualCollisionDistance = Vector2.Zero;
            // Floor contact is worked out from scratch each pass; the rest of the frame reads the
            // value set here.
            isOnFloor = false;
            impactDeadly = false;

            // Grid cell of the sprite's top-left relative to block [0, 0]. With blocks 64 wide and
            // an offset of 200 pixels, k = 3. The bounds test below drops cells outside the grid.
            int k = (int)((position.X - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / ID.blockWidthHeight);
            int j = (int)((position.Y - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / ID.blockWidthHeight);
            for (int i = 0; i <= blocksRight; i++)
            {
                for (int h = 0; h <= blocksDown; h++)
                {
                    if (k + i >= 0 && k + i < Game1.blockEngine.getXDimension && j + h >= 0 && j + h < Game1.blockEngine.getYDimension)
                    {
                        if (Game1.blockEngine.foregroundBlocks[k + i, j + h].solid)
                        {
                            if (Game1.blockEngine.foregroundBlocks[k + i, j + h].deadly)
                            {
                                // Resting contact: the body overlaps the block horizontally and
                                // last pass's bottom sat exactly on its top, which counts as
                                // standing even with no overlap. setJumpAnimation decrements
                                // previousBottom to break this on take-off.
                                if (boundingRect.Right > Game1.blockEngine.foregroundBlocks[k + i, j + h].deadlyRect.X && boundingRect.X < Game1.blockEngine.foregroundBlocks[k + i, j + h].deadlyRect.Right && previousBottom == Game1.blockEngine.foregroundBlocks[k + i, j + h].deadlyRect.Y)
                                {
                                    isOnFloor = true;
                                }
                                if (Game1.blockEngine.foregroundBlocks[k + i, j + h].deadlyRect.Intersects(boundingRect))
                                {
                                    impactDeadly = true;
                                    Vector2 depth = boundingRect.GetIntersectionDepth(Game1.blockEngine.foregroundBlocks[k + i, j + h].deadlyRect);
                                    // checkPlayerCollision decides whether the touch hurts. True
                                    // deals 1 point centred on the block; false plays the parry
                                    // sound, unless it is already playing.
                                    if (Game1.blockEngine.foregroundBlocks[k + i, j + h].checkPlayerCollision(this, depth))
                                    {
                                        damage(Game1.blockEngine.foregroundBlocks[k + i, j + h].centre, 1);
                                    }
                                    else
                                    {
                                        if (GameSoundEffects.parry[multiplayerIndex].State == SoundState.Stopped)
                                        {
                                            GameSoundEffects.parry[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                                            GameSoundEffects.parry[multiplayerIndex].Play();
                                        }
                                    }
                                    // Only an overlap deeper than the deepest so far is applied. X
                                    // and Y are written separately, so a later, deeper overlap can
                                    // replace one axis while the other keeps an earlier value.
                                    if (depth.Length() > actualCollisionDistance.Length())
                                    {
                                        float absDepthX = Math.Abs(depth.X);
                                        float absDepthY = Math.Abs(depth.Y);
                                        // A vertical overlap shallower than the horizontal one is
                                        // treated as floor or ceiling. It counts as a floor only
                                        // if last pass's bottom was at or above the block top;
                                        // that also sets wallJump, so landing re-arms one wall
                                        // jump.
                                        if (absDepthY < absDepthX)
                                        {
                                            if (!(previousBottom > Game1.blockEngine.foregroundBlocks[k + i, j + h].deadlyRect.Y))
                                            {
                                                isOnFloor = true;
                                                wallJump = true;
                                            }
                                            actualCollisionDistance.Y = depth.Y;
                                        }
                                        else
                                        {
                                            // A horizontal overlap marks a wall, and its cell is
                                            // kept for the ledge-climb test in checkForRebound.
                                            actualCollisionDistance.X = depth.X;
                                            climbX = k + i;
                                            climbY = j + h;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same resting and overlap logic for ordinary solid blocks, using
                                // rect instead of deadlyRect and dealing no damage.
                                if (boundingRect.Right > Game1.blockEngine.foregroundBlocks[k + i, j + h].rect.X && boundingRect.X < Game1.blockEngine.foregroundBlocks[k + i, j + h].rect.Right && previousBottom == Game1.blockEngine.foregroundBlocks[k + i, j + h].rect.Y)
                                {
                                    isOnFloor = true;
                                }
                                if (Game1.blockEngine.foregroundBlocks[k + i, j + h].rect.Intersects(boundingRect))
                                {
                                    Vector2 depth = boundingRect.GetIntersectionDepth(Game1.blockEngine.foregroundBlocks[k + i, j + h].rect);
                                    if (depth.Length() > actualCollisionDistance.Length())
                                    {
                                        float absDepthX = Math.Abs(depth.X);
                                        float absDepthY = Math.Abs(depth.Y);
                                        if (absDepthY < absDepthX)
                                        {
                                            if (!(previousBottom > Game1.blockEngine.foregroundBlocks[k + i, j + h].rect.Y))
                                            {
                                                isOnFloor = true;
                                                wallJump = true;
                                            }
                                            actualCollisionDistance.Y = depth.Y;
                                        }
                                        else
                                        {
                                            actualCollisionDistance.X = depth.X;
                                            climbX = k + i;
                                            climbY = j + h;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Applies the correction, then reacts to it (wall jumps, climbs, bounces, head bumps)
            // before the box is rebuilt from the corrected position.
            position.X += actualCollisionDistance.X;
            position.Y += actualCollisionDistance.Y;
            checkForRebound();

            boundingRect.X = (int)(position.X + (standing.frameWidth * xLeeway));
            boundingRect.Y = (int)(position.Y + (standing.frameHeight * yLeeway));
            // Crouch idle, crouch walk, crouch attack and crouch defend lower centre by 10 pixels,
            // so projectiles and icons sit lower.
            if (((animationState >= 7 && animationState <= 9) || animationState == 11))
            {
                centre.X = boundingRect.Center.X;
                centre.Y = boundingRect.Center.Y + 10;
            }
            else
            {
                centre.X = boundingRect.Center.X;
                centre.Y = boundingRect.Center.Y;
            }

            // Saved for the next pass's resting-contact and landing tests, which compare it with
            // block tops.
            previousBottom = boundingRect.Bottom;
        }

        /// <summary>
        /// Reacts to the correction just applied. A mostly horizontal push while airborne offers a
        /// wall jump (A short, Y full) if wallJump is armed or the wall is opposite the last one
        /// used. Falling against a wall with the stick held into it can climb a ledge; other
        /// horizontal hits bounce back at half speed. A purely downward push is a head bump that
        /// stops vertical speed.
        /// </summary>
        void checkForRebound()
        {
            // Compares the magnitude of X with the signed Y, so any upward (negative) Y correction
            // lets a nonzero X through.
            if (actualCollisionDistance.X != 0 && Math.Abs(actualCollisionDistance.X) > actualCollisionDistance.Y)
            {
                if (!isOnFloor && (wallJump || (lastWallJumpLeft && actualCollisionDistance.X < 0) || (!lastWallJumpLeft && actualCollisionDistance.X > 0)))
                {
                    if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.A))
                    {
                        // The jump fires only when the player is moving into the wall. Either way,
                        // speed becomes half its magnitude pointing away from the wall; a positive
                        // push means the wall is on the left. Moving at 12 into a wall on the
                        // right gives −6.
                        if ((velocity.X > 0 && actualCollisionDistance.X < 0) || (velocity.X < 0 && actualCollisionDistance.X > 0))
                        {
                            // Records which side was used, so the next wall jump before landing
                            // must come off the opposite wall.
                            lastWallJumpLeft = actualCollisionDistance.X > 0;
                            wallJump = false;
                            setJumpAnimation(true);
                        }
                        velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                        playJumpSound();
                    }
                    else if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.Y))
                    {
                        if ((velocity.X > 0 && actualCollisionDistance.X < 0) || (velocity.X < 0 && actualCollisionDistance.X > 0))
                        {
                            lastWallJumpLeft = actualCollisionDistance.X > 0;
                            wallJump = false;
                            setJumpAnimation(false);
                        }
                        velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                        playJumpSound();
                    }
                    else if (velocity.Y > 0)
                    {
                        // Ledge climbs need climbX between 1 and three short of the grid width and
                        // climbY above 0, which keeps the ±1 neighbour reads inside the grid.
                        if (climbX > 0 && climbX < Game1.blockEngine.getXDimension - 2 && climbY > 0 && climbY < Game1.blockEngine.getYDimension)
                        {
                            if (actualCollisionDistance.X > 0)
                            {
                                if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickLeft))
                                {
                                    // Wall on the left with the stick held left: the player climbs
                                    // with a short jump and stops sideways motion if the cell
                                    // above the wall block, the one beyond it, and the cell on the
                                    // player's side are all non-solid.
                                    if (!Game1.blockEngine.foregroundBlocks[climbX - 1, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX + 1, climbY].solid)
                                    {
                                        setJumpAnimation(true);
                                        velocity.X = 0;
                                        playJumpSound();
                                    }
                                    else
                                        velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                                }
                                else
                                    velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                            }
                            else
                            {
                                if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickRight))
                                {
                                    // Mirror test for a wall on the right with the stick held
                                    // right.
                                    if (!Game1.blockEngine.foregroundBlocks[climbX + 1, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX - 1, climbY].solid)
                                    {
                                        setJumpAnimation(true);
                                        velocity.X = 0;
                                        playJumpSound();
                                    }
                                    else
                                        velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                                }
                                else
                                    velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                            }
                        }
                        else
                            velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                    }
                    else
                    {
                        velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                        playJumpSound();
                    }
                }
                else if (!isOnFloor && velocity.Y > 0)
                {
                    // Without an armed wall jump, a falling player can still climb a ledge;
                    // otherwise it bounces off at half speed.
                    if (climbX > 0 && climbX < Game1.blockEngine.getXDimension - 2 && climbY > 0 && climbY < Game1.blockEngine.getYDimension)
                    {
                        if (actualCollisionDistance.X > 0)
                        {
                            if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickLeft))
                            {
                                if (!Game1.blockEngine.foregroundBlocks[climbX - 1, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX + 1, climbY].solid)
                                {
                                    setJumpAnimation(true);
                                    velocity.X = 0;
                                    playJumpSound();
                                }
                                else
                                    velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                            }
                            else
                                velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                        }
                        else
                        {
                            if (Game1.controllingPlayers.buttonHeld(multiplayerIndex, Buttons.LeftThumbstickRight))
                            {
                                if (!Game1.blockEngine.foregroundBlocks[climbX + 1, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX, climbY - 1].solid && !Game1.blockEngine.foregroundBlocks[climbX - 1, climbY].solid)
                                {
                                    setJumpAnimation(true);
                                    velocity.X = 0;
                                    playJumpSound();
                                }
                                else
                                    velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                            }
                            else
                                velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                        }
                    }
                    else
                        velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                }
                else if (actualCollisionDistance.Y == 0)
                {
                    // On the ground or while rising, a pure sideways push bounces at half speed.
                    // The impact sound plays only for pushes over 1 pixel, so brushing a wall
                    // stays quiet.
                    velocity.X = actualCollisionDistance.X > 0 ? Math.Abs(velocity.X) / 2 : -Math.Abs(velocity.X) / 2;
                    if (Math.Abs(actualCollisionDistance.X) > 1)
                    {
                        playCollisionSound();
                    }
                }
            }
            // Head bump: a downward correction with no sideways part stops vertical movement.
            if (actualCollisionDistance.Y > 0 && actualCollisionDistance.X == 0)
            {
                velocity.Y = 0;
                playCollisionSound();
            }
        }

        /// <summary>
        /// Skips the call while the jump sound is still playing, so repeated triggers do not
        /// restart it.
        /// </summary>
        void playJumpSound()
        {
            if (GameSoundEffects.jump[multiplayerIndex].State != SoundState.Playing)
                GameSoundEffects.jump[multiplayerIndex].Play();
        }
        /// <summary>
        /// Same guard for the impact sound.
        /// </summary>
        void playCollisionSound()
        {
            if (GameSoundEffects.impact[multiplayerIndex].State != SoundState.Playing)
                GameSoundEffects.impact[multiplayerIndex].Play();
        }

        #endregion

        /// <summary>
        /// This player's attack was parried. It records attackerIndex for kill credit, locks input
        /// for a 1000 ms stagger in state 16, and pushes the player backward at walking speed. The
        /// sound is replayed even if already playing; the parameterless overload starts it only
        /// when stopped and leaves attackingPlayerIndex alone.
        /// </summary>
        public void parried(int attackerIndex)
        {
            attackingPlayerIndex = attackerIndex;
            isDefending = false;
            isAttacking = false;
            lockBehaviour = true;
            parry.reset();
            animationState = 16;
            timer = 1000f;
            velocity.X = (flip == SpriteEffects.None ? -walkingMax : walkingMax);
            GameSoundEffects.parry[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
            GameSoundEffects.parry[multiplayerIndex].Play();
        }
        public void parried()
        {
            isDefending = false;
            isAttacking = false;
            lockBehaviour = true;
            parry.reset();
            animationState = 16;
            timer = 1000f;
            velocity.X = (flip == SpriteEffects.None ? -walkingMax: walkingMax);
            if (GameSoundEffects.parry[multiplayerIndex].State == SoundState.Stopped)
            {
                GameSoundEffects.parry[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                GameSoundEffects.parry[multiplayerIndex].Play();
            }
        }
        /// <summary>
        /// Knockback only: a push opposite the facing at walking speed, with no lock or state
        /// change. It records attackerIndex for kill credit; the overload below does not.
        /// </summary>
        public void defendedKnockBack(int attackerIndex)
        {
            attackingPlayerIndex = attackerIndex;
            velocity.X = (flip == SpriteEffects.None ? -walkingMax : walkingMax);
            if (GameSoundEffects.parry[multiplayerIndex].State == SoundState.Stopped)
            {
                GameSoundEffects.parry[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                GameSoundEffects.parry[multiplayerIndex].Play();
            }
        }
        public void defendedKnockBack()
        {
            velocity.X = (flip == SpriteEffects.None ? -walkingMax : walkingMax);
            if (GameSoundEffects.parry[multiplayerIndex].State == SoundState.Stopped)
            {
                GameSoundEffects.parry[multiplayerIndex].Pitch = Game1.random.Next(-2, 3) / walkingMax;
                GameSoundEffects.parry[multiplayerIndex].Play();
            }
        }

        #endregion

        #region Score Keeping

        /// <summary>
        /// Reads the three best scores in a fixed order, which saveHighScores must match:
        /// random-mode height, challenge-mode height, then horde.
        /// </summary>
        public static void loadHighScores(BinaryReader br)
        {
            bestHeightRandom = br.ReadInt32();
            bestHeightChallenge = br.ReadInt32();
            bestHorde = br.ReadInt32();
        }
        public static void saveHighScores(BinaryWriter bw)
        {
            bw.Write(bestHeightRandom);
            bw.Write(bestHeightChallenge);
            bw.Write(bestHorde);
        }

        /// <summary>
        /// Height is measured upward in pixels from the starting Y. currentHeightAll, currentTime
        /// and currentKills are static, so resetting any player zeroes the shared values too.
        /// </summary>
        void resetScores()
        {
            startingHeight = (int)position.Y;
            currentHeightAll = 0;
            currentHeightIndividual = 0;
            currentTime = 0;
            currentKills = 0;
            hordeKills = 0;
        }
        /// <summary>
        /// Tracks the highest climb above startingHeight, where smaller Y is higher. Starting at Y
        /// 800 and reaching Y 350 records 450 for this player and raises currentHeightAll if no
        /// player has done better. currentTime is static, so every Player whose update runs adds
        /// the frame's milliseconds to the same total.
        /// </summary>
        void updateScores(GameTime gameTime)
        {
            if (position.Y < startingHeight)
            {
                float distance = Math.Abs(startingHeight - position.Y);
                if (distance > currentHeightIndividual)
                {
                    currentHeightIndividual = (int)distance;
                    if (currentHeightIndividual > currentHeightAll)
                        currentHeightAll = currentHeightIndividual;
                }
            }
            currentTime += gameTime.ElapsedGameTime.Milliseconds;
        }
        /// <summary>
        /// Stores the shared run height as the record for the current ascension mode and reports
        /// whether it beat the old one; other modes never record.
        /// </summary>
        public static bool checkNewBestHeight()
        {
            switch (Game1.gamePlay.ascensionMode)
            {
                case Gameplay.AscensionMode.random:
                    if (currentHeightAll > bestHeightRandom)
                    {
                        bestHeightRandom = currentHeightAll;
                        return true;
                    }
                    break;
                case Gameplay.AscensionMode.challenge:
                    if (currentHeightAll > bestHeightChallenge)
                    {
                        bestHeightChallenge = currentHeightAll;
                        return true;
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// Stores the shared kill count as the horde record and reports whether it beat the old
        /// one.
        /// </summary>
        public static bool checkNewBestHorde()
        {
            if (currentKills > bestHorde)
            {
                bestHorde = currentKills;
                return true;
            }
            return false;
        }

        #endregion

        #region Projectiles

        /// <summary>
        /// Creates all ten Icon slots up front. Later code activates, converts or deactivates them,
        /// but never replaces the array.
        /// </summary>
        void loadStatHUD()
        {
            icons = new Icon[maxHUDCount];
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i] = new Icon();
            }
        }
        public void resetIcons()
        {
            switch (Game1.gamePlay.getGameType)
            {
                case Gameplay.GameType.ascension:
                    ascensionIconReset();
                    break;
                case Gameplay.GameType.battle:
                    battleIconReset();
                    break;
                case Gameplay.GameType.horde:
                    hordeIconReset();
                    break;
                case Gameplay.GameType.race:
                    ascensionIconReset();
                    currentScore = 0;
                    break;
            }
        }
        /// <summary>
        /// Ascension and race start with hp 0 and every icon reset, so the first point of damage
        /// takes hp below 0 and kills.
        /// </summary>
        void ascensionIconReset()
        {
            hp = 0;
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].reset();
            }
        }
        /// <summary>
        /// Rebuilds the ring for battle. maxHP comes from settings (6 means random 0 to 5), one
        /// reference-0 icon goes into each of the first hp slots, and the chosen projectile fills
        /// the next free slots. With maxHP 3 and 4 projectiles, slots 0–2 hold health and slots 3–6
        /// hold ammo. Ammo stops at the tenth slot if health plus ammo exceed ten.
        /// </summary>
        void battleIconReset()
        {
            maxHP = Game1.battleMaxHP;
            if (maxHP == 6)
                maxHP = Game1.random.Next(0, 6);
            hp = maxHP;
            currentScore = 0;

            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].reset();
                if (i < hp)
                {
                    icons[i].reallocate(0, 0);
                }
            }
            // A setting of 0 to 3 picks a projectile kind, and 4 picks one at random; any other
            // value falls to the default branch.
            int projectileRef = Game1.battleProjectileType;
            if (projectileRef == 4)
                projectileRef = Game1.random.Next(0, 4);
            switch (projectileRef)
            {
                case 0:
                    projectileRef = ID.throwingSword;
                    break;
                case 1:
                    projectileRef = ID.throwingAxe;
                    break;
                case 2:
                    projectileRef = ID.arrow;
                    break;
                default:
                    projectileRef = ID.bolt;
                    break;
            }
            int count = Game1.battleProjectileCount;
            if (count == 6)
                count = Game1.random.Next(0, 6);
            for (int i = 0; i < icons.Length; i++)
            {
                if (count <= 0)
                    break;
                if (!icons[i].active)
                {
                    icons[i].reallocate(projectileRef, 0);
                    count--;
                }
            }
            // Re-spreads the icon angles now that the active count has changed; the routines that
            // activate icons all end with this step.
            alterRotationMod();
        }
        /// <summary>
        /// Same rebuild as battleIconReset, using the horde settings.
        /// </summary>
        void hordeIconReset()
        {
            maxHP = Game1.hordeMaxHP;
            if (maxHP == 6)
                maxHP = Game1.random.Next(0, 6);
            hp = maxHP;
            currentScore = 0;

            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].reset();
                if (i < hp)
                {
                    icons[i].reallocate(0, 0);
                }
            }
            int projectileRef = Game1.hordeProjectileType;
            if (projectileRef == 4)
                projectileRef = Game1.random.Next(0, 4);
            switch (projectileRef)
            {
                case 0:
                    projectileRef = ID.throwingSword;
                    break;
                case 1:
                    projectileRef = ID.throwingAxe;
                    break;
                case 2:
                    projectileRef = ID.arrow;
                    break;
                default:
                    projectileRef = ID.bolt;
                    break;
            }
            int count = Game1.hordeProjectileCount;
            if (count == 6)
                count = Game1.random.Next(0, 6);
            for (int i = 0; i < icons.Length; i++)
            {
                if (count <= 0)
                    break;
                if (!icons[i].active)
                {
                    icons[i].reallocate(projectileRef, 0);
                    count--;
                }
            }
            alterRotationMod();
        }
        /// <summary>
        /// Restores icons after a death. Ascension clears the ring, battle and horde refill health,
        /// and race leaves the ring alone.
        /// </summary>
        public void respawnIcons()
        {
            switch (Game1.gamePlay.getGameType)
            {
                case Gameplay.GameType.ascension:
                    ascensionIconReset();
                    break;
                case Gameplay.GameType.battle:
                    battleIconRespawn();
                    break;
                case Gameplay.GameType.horde:
                    battleIconRespawn();
                    break;
                case Gameplay.GameType.race:
                    break;
            }
        }
        /// <summary>
        /// Rebuilds hp from the ring up to maxHP. Empty slots are filled with reference-0 icons and
        /// existing reference-0 icons are counted; once maxHP is reached, further reference-0 icons
        /// are switched off. With maxHP 3 and slots [ammo, empty, health, empty, …], slots 1 and 3
        /// get health, slot 2 counts, and the ammo is kept. Active icons of any other reference are
        /// kept and not counted.
        /// </summary>
        void battleIconRespawn()
        {
            hp = 0;
            for (int i = 0; i < icons.Length; i++)
            {
                if (!icons[i].active)
                {
                    if (hp != maxHP)
                    {
                        icons[i].reallocate(0, 0);
                        hp++;
                    }
                }
                else if (icons[i].active && icons[i].reference == 0)
                {
                    if (hp != maxHP)
                    {
                        hp++;
                    }
                    else
                    {
                        icons[i].active = false;
                    }
                }
            }
            alterRotationMod();
        }
        /// <summary>
        /// Fills empty slots with reference-0 icons until hp reaches maxHP or the ring is full.
        /// </summary>
        void regenerateMaxHP()
        {
            if (hp < maxHP)
            {
                for (int i = 0; i < icons.Length; i++)
                {
                    if (!icons[i].active)
                    {
                        icons[i].reallocate(0, 0);
                        hp++;
                        if (hp == maxHP)
                            break;
                    }
                }
                alterRotationMod();
            }
        }

        /// <summary>
        /// Applies a pickup by reference after playing the pickup sound. 0 raises maxHP and adds a
        /// health icon (hp rises only if a slot was free). 2 refills missing health, and 3 adds an
        /// icon worth one hp. 8 grants 10 seconds of invulnerability, and 9, 10, 29 and 30 give one
        /// projectile of that kind. The other listed references only play the sound.
        /// </summary>
        public void powerUp(int reference)
        {
            GameSoundEffects.pickup[multiplayerIndex].Play();
            switch (reference)
            {
                case 0: //Max HP
                    maxHP++;
                    if (addIcon(reference))
                        hp++;
                    break;
                case 1: //Skull
                    break;
                case 2: //Heart Loss Recovery
                    regenerateMaxHP();
                    break;
                case 3: //Heart
                    if (addIcon(reference))
                    {
                        hp++;
                    }
                    break;
                case 5: //RedPoint
                    break;
                case 6: //WhitePoint
                    break;
                case 7: //Glowy Heart
                    break;
                case 8: //Star
                    makeInvulnerable(10000f);
                    break;
                case 9: //Knife
                    newProjectile(reference);
                    break;
                case 10: //Puffer
                    newProjectile(reference);
                    break;
                case 29: //Puffer
                    newProjectile(reference);
                    break;
                case 30:
                    newProjectile(reference);
                    break;
                case 4: //Triple Arrow
                    break;
            }
        }
        /// <summary>
        /// Same as powerUp, except that projectile pickups give a setting-dependent batch through
        /// newProjectileFromChest.
        /// </summary>
        public void powerUpFromChest(int reference)
        {
            GameSoundEffects.pickup[multiplayerIndex].Play();
            switch (reference)
            {
                case 0: //Max HP
                    maxHP++;
                    if (addIcon(reference))
                        hp++;
                    break;
                case 1: //Skull
                    break;
                case 2: //Heart Loss Recovery
                    regenerateMaxHP();
                    break;
                case 3: //Heart
                    if (addIcon(reference))
                    {
                        hp++;
                    }
                    break;
                case 5: //RedPoint
                    break;
                case 6: //WhitePoint
                    break;
                case 7: //Glowy Heart
                    break;
                case 8: //Star
                    makeInvulnerable(10000f);
                    break;
                case 9: //Knife
                    newProjectileFromChest(reference);
                    break;
                case 10: //Puffer
                    newProjectileFromChest(reference);
                    break;
                case 29: //Puffer
                    newProjectileFromChest(reference);
                    break;
                case 30:
                    newProjectileFromChest(reference);
                    break;
                case 4: //Triple Arrow
                    break;
            }
        }
        /// <summary>
        /// Only one projectile kind is held at a time. Icons of other kinds are converted to the
        /// new kind first, then one more icon goes into the first free slot. With a full ring, the
        /// conversion still happens but nothing is added.
        /// </summary>
        public void newProjectile(int reference)
        {
            for (int i = 0; i < icons.Length; i++)
            {
                if (icons[i].active && icons[i].projectile && icons[i].reference != reference)
                {
                    icons[i].explodeToNewIcon(reference);
                }
            }
            for (int i = 0; i < icons.Length; i++)
            {
                if (!icons[i].active)
                {
                    icons[i].reallocate(reference, 0);
                    alterRotationMod();
                    return;
                }
            }
        }
        /// <summary>
        /// Same conversion, then it adds projectilesPerChest icons (6 means random 1 to 5) until
        /// the count runs out or the ring is full. A setting of 0 becomes −1 on the first add and
        /// never equals 0, so it fills every free slot.
        /// </summary>
        public void newProjectileFromChest(int reference)
        {
            for (int i = 0; i < icons.Length; i++)
            {
                if (icons[i].active && icons[i].projectile && icons[i].reference != reference)
                {
                    icons[i].explodeToNewIcon(reference);
                }
            }
            int count = Game1.projectilesPerChest;
            if (count == 6)
                count = Game1.random.Next(1, 6);
            for (int i = 0; i < icons.Length; i++)
            {
                if (!icons[i].active)
                {
                    icons[i].reallocate(reference, 0);
                    alterRotationMod();
                    count--;
                    if (count == 0)
                        return;
                }
            }
        }
        /// <summary>
        /// Activates the first free slot with the given reference and returns false when all ten
        /// are in use.
        /// </summary>
        public bool addIcon(int reference)
        {
            for (int i = 0; i < icons.Length; i++)
            {
                if (!icons[i].active)
                {
                    icons[i].reallocate(reference, 0);
                    alterRotationMod();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Spaces active icons evenly round the circle by setting each one's target angle. With 4
        /// active icons the step is 2π / 4 ≈ 1.571, giving 0, 1.571, 3.142 and 4.712 in slot order.
        /// With no active icon, the float division gives infinity, but the second loop then assigns
        /// nothing.
        /// </summary>
        public void alterRotationMod()
        {
            int count = 0;
            for (int i = 0; i < icons.Length; i++)
            {
                if (icons[i].active)
                {
                    count++;
                }
            }
            float rotationMod = MathHelper.TwoPi / count;
            count = 0;
            for (int i = 0; i < icons.Length; i++)
            {
                if (icons[i].active)
                {
                    icons[i].changeRotationModTarget = rotationMod * count;
                    count++;
                }
            }
        }
        /// <summary>
        /// Fades the highest-numbered matching icon whose state is 1 or less, and returns false if
        /// there is none.
        /// </summary>
        public bool fadeIcon(int reference)
        {
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (icons[i].active && icons[i].reference == reference && icons[i].state <= 1)
                {
                    icons[i].fadeOut();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Spends the highest-numbered usable projectile icon by starting its fade, and returns its
        /// reference. 0 means there is none, which throwProjectile reads as nothing to fire.
        /// </summary>
        public int checkForProjectileIcon()
        {
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (icons[i].active && icons[i].projectile && icons[i].state <= 1)
                {
                    icons[i].fadeOut();
                    return icons[i].reference;
                }
            }
            return 0;
        }
        /// <summary>
        /// Explodes the highest-numbered matching icon whatever its state, unlike fadeIcon.
        /// </summary>
        public bool explodeIconOut(int reference)
        {
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (icons[i].active && icons[i].reference == reference)
                {
                    icons[i].explodeOut();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Takes one health icon, preferring reference 3 over reference 0 and the highest slot
        /// within each. It returns 3 when a reference-3 icon went, which stops the damage loop, and
        /// 0 otherwise, including when nothing matched.
        /// </summary>
        public int removeHPIcon()
        {
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (icons[i].active && icons[i].reference == 3 && icons[i].state <= 1)
                {
                    icons[i].explodeOut();
                    return 3;
                }
            }
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (icons[i].active && icons[i].reference == 0 && icons[i].state <= 1)
                {
                    icons[i].explodeOut();
                    return 0;
                }
            }
            return 0;
        }
        /// <summary>
        /// Counts a race point and adds a reference-5 icon if a slot is free, returning true once
        /// raceMatchPoints is reached.
        /// </summary>
        public bool addRacePoint()
        {
            currentScore++;
            addIcon(5);
            return currentScore >= Game1.raceMatchPoints;
        }
        /// <summary>
        /// Scores a kill for this player at the cost of its own health. First it turns an ID.heart
        /// icon into a skull (hp and maxHP drop by one); failing that it puts a skull in a free
        /// slot (maxHP drops); failing that it turns the highest non-skull icon into a skull. If
        /// all ten are already skulls, nothing changes and no point is scored. maxHP never goes
        /// below 0.
        /// </summary>
        public void addKillPoint()
        {
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (icons[i].active && icons[i].reference == ID.heart)
                {
                    icons[i].explodeToSkull();
                    if (maxHP > 0)
                        maxHP--;
                    hp--;
                    currentScore++;
                    return;
                }
            }
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (!icons[i].active)
                {
                    icons[i].reallocate(ID.skull, 0);
                    alterRotationMod();
                    if (maxHP > 0)
                        maxHP--;
                    currentScore++;
                    return;
                }
            }
            for (int i = icons.Length - 1; i >= 0; i--)
            {
                if (icons[i].reference != ID.skull)
                {
                    icons[i].explodeToSkull();
                    alterRotationMod();
                    if (maxHP > 0)
                        maxHP--;
                    currentScore++;
                    return;
                }
            }
        }
        /// <summary>
        /// True once this player's score reaches the match's battle target.
        /// </summary>
        public bool hasWonBattle()
        {
            return (currentScore >= Game1.battleMatchPoints);
        }

        /// <summary>
        /// iconRotation grows by 0.001 radians per millisecond, a full turn in about 6.3 seconds.
        /// Each active icon is updated with the shared angle and centre, so this must run after
        /// collisionDetection has refreshed centre.
        /// </summary>
        public void updateIcons(GameTime gameTime)
        {
            iconRotation += gameTime.ElapsedGameTime.Milliseconds * iconRotationSpeed;
            for (int i = 0; i < icons.Length; i++)
            {
                if (icons[i].active)
                {
                    icons[i].update(gameTime, centre, iconRotation, this);
                }
            }
        }
        /// <summary>
        /// Icons are hidden while the player is dead.
        /// </summary>
        public void drawIcons(SpriteBatch sb)
        {
            if (!isDead)
            {
                for (int i = 0; i < icons.Length; i++)
                {
                    if (icons[i].active)
                    {
                        icons[i].draw(sb);
                    }
                }
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Shared orbit angle for the ring; it only grows and is never wrapped.
        /// </summary>
        private float iconRotation;
        private float iconRotationSpeed = 0.001f;

        private Color color = Color.White;

        static bool spawnLeftBattleAscension;
        Vector2 position, velocity, aim;
        /// <summary>
        /// jumpChargeTime counts down the 80 ms hold of the charge jump.
        /// </summary>
        float currentJumpPower, jumpChargeTime;
        /// <summary>
        /// Milliseconds spent in a row below the kill line.
        /// </summary>
        float outOfBoundsTimer;
        /// <summary>
        /// State id from 0 to 18, shared by updateAnimation, aiUpdateAnimation and both draw
        /// methods.
        /// </summary>
        public int animationState;
        /// <summary>
        /// Countdown reused by each state in turn: idle delay, swing length, parry window, stagger
        /// and death delay.
        /// </summary>
        float timer;
        /// <summary>
        /// While set, stick movement and new actions are ignored. Returning to standing clears it,
        /// as do the states that end themselves.
        /// </summary>
        bool lockBehaviour;
        public static Texture2D test;

        /// <summary>
        /// Facing: None is right and FlipHorizontally is left. It decides the attack box side,
        /// parry knockback and the default throw direction.
        /// </summary>
        public SpriteEffects flip;
        /// <summary>
        /// Combat flags. damage checks isDead and isHit, and resetBehaviourParameters clears all of
        /// them but isParrying.
        /// </summary>
        public bool isDead, isHit, isAttacking, isDefending, isParrying;
        public int attackType;
        bool isjump;
        /// <summary>
        /// Armed by landing on a block and spent by a wall jump.
        /// </summary>
        bool wallJump;
        /// <summary>
        /// True when the last wall jump pushed off a wall on the left; the next one must then come
        /// off a wall on the right.
        /// </summary>
        bool lastWallJumpLeft;
        bool downwardAttack;
        public float attackTimer;
        bool impactDeadly;
        /// <summary>
        /// Deepest correction found this pass; it is added to position and then read by
        /// checkForRebound.
        /// </summary>
        Vector2 actualCollisionDistance;
        /// <summary>
        /// Body bottom from the end of the last pass, compared with block tops to detect resting
        /// contact and landings.
        /// </summary>
        int previousBottom;
        bool isOnFloor;
        /// <summary>
        /// Collision scan extent in cells, set once in loadContent and shared by all instances.
        /// </summary>
        static int blocksRight;
        static int blocksDown;
        /// <summary>
        /// Grid cell of the deepest wall hit, used by the ledge-climb test.
        /// </summary>
        int climbX, climbY;

        /// <summary>
        /// Y at newGame, the baseline for climb height.
        /// </summary>
        int startingHeight;
        /// <summary>
        /// Static run totals shared by all players and cleared by any player's resetScores.
        /// </summary>
        public static int currentHeightAll;
        public static int currentTime;
        public static int currentKills;
        /// <summary>
        /// Persistent records, read and written by loadHighScores and saveHighScores.
        /// </summary>
        public static int bestHeightRandom, bestHeightChallenge, bestHorde;
        public int hordeKills;
        public int currentHeightIndividual;

        /// <summary>
        /// Fixed ring of maxHUDCount slots holding health, ammo, skulls and points.
        /// </summary>
        Icon[] icons;

        /// <summary>
        /// hp counts health and dies below 0. maxHP caps refills, is raised by pickups, and drops
        /// by one for each kill this player scores.
        /// </summary>
        private int currentScore;
        private int maxHP;
        private int hp;

        #endregion
    }
}
