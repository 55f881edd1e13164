/*
 * Sets up, updates and draws reusable game objects: saw blades, chests, thrown weapons,
 * projectiles, bats, blobs, skeletons, ogres and dispensers, with the reference code choosing the
 * kind each object currently plays. loadContent fills the static textures and template animations
 * once, and it must run before any object is constructed, because the constructor copies every
 * template into that object's own Animation fields. reallocate (or reallocateChest for chests)
 * clears an object's timers and runs the setup for its code; update and draw then switch on the
 * same code, and deactivate clears the active flag. Static speeds and release timers shared by
 * every object are reset by resetParameters and counted down by masterUpdate. The saw code shown
 * here slides a blade along a track of slider blocks in the foreground grid and damages players it
 * overlaps.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;


namespace Ascension
{
	
	public partial class Enemies
	{

        // Resources
        static Texture2D saw;   
        static Texture2D sawFacet;
        static Texture2D itemIcons;
        static Texture2D chestFront;
        /// <summary>
        /// Width in pixels of one icon, with the icon sheet treated as 20 equal frames side by
        /// side; integer division drops any remainder.
        /// </summary>
        static int itemIconsFrameWidth;

        static Animation chest;
        static Animation chestSpawnExplode;

        // throwing weapons resorces
        static Texture2D throwingSword;
        static Texture2D throwingAxe;
        static Texture2D throwingAxeLarge;
        static Texture2D arrow;
        static Texture2D boulder;

        // bat resources
        static Animation batFly;
        static Animation eyeBatFly;
        static Texture2D batDead;
        static Texture2D eyeBatDead;

        // blob resorces
        static Animation greenBlobMove;
        static Animation greenBlobJump;
        static Animation pinkBlobMove;
        static Animation pinkBlobJump;
        static Texture2D greenBlobStill;
        static Texture2D greenBlobDead;
        static Texture2D pinkBlobStill;
        static Texture2D pinkBlobDead;

        // axe skeleton resources
        static Animation axeSkelStandMain;
        static Animation axeSkelWalkMain;
        static Animation axeSkelDefendMain;
        static Animation axeSkelAttackMain;
        static Animation axeSkelHitMain;
        static Animation axeSkelDeadMain;
        static Animation axeSkelParriedMain;

        // spear skeleton resources
        static Animation spearSkelStandMain;
        static Animation spearSkelWalkMain;
        static Animation spearSkelAttackMain;
        static Animation spearSkelHitMain;
        static Animation spearSkelDeadMain;
        static Animation spearSkelParriedMain;

        // axe ogre resources
        static Animation axeOgreStandMain;
        static Animation axeOgreWalkMain;
        static Animation axeOgreAttackMain;
        static Animation axeOgreHitMain;
        static Animation axeOgreDeadMain;
        static Animation axeOgreParriedMain;

        // club ogre resources
        static Animation clubOgreStandMain;
        static Animation clubOgreWalkMain;
        static Animation clubOgreDefendMain;
        static Animation clubOgreAttackMain;
        static Animation clubOgreHitMain;
        static Animation clubOgreDeadMain;
        static Animation clubOgreParriedMain;

        // explosion
        static Animation explosionMain;

        //Bolt
        static Animation boltMain;
        static Animation boltDieMain;
 
        const float drag = 0.02f;
        const float gravityMax = 30.0f;
        const float outOfBoundsTimeLimit = 2000.0f;

        /// <summary>
        /// Slot number passed to the constructor; reallocate and deactivate leave it unchanged.
        /// </summary>
        int index;
        int ownerIndex;
        /// <summary>
        /// Cleared by deactivate, by updateSaw when a saw leaves the grid, and set again by each
        /// setup routine.
        /// </summary>
        public bool active;
        /// <summary>
        /// Code that update and draw switch on; a value with no matching case is neither updated
        /// nor drawn by those switches.
        /// </summary>
        public int reference;

        Vector2 origin;
        /// <summary>
        /// Main position; for saws and chests this is the top-left corner of the sprite.
        /// </summary>
        Vector2 pos1;
        /// <summary>
        /// Secondary position: the facet drawn over a saw, or the item icon over a chest.
        /// </summary>
        Vector2 pos2;
        Vector2 velocity;
        
        /// <summary>
        /// Shared by every object; reallocateSaw copies it into the saw's own velocity, so changing
        /// it only affects saws set up afterwards.
        /// </summary>
        public static Vector2 masterSawBladeVelocity;
        public static Vector2 masterProjectileVelocity;
        
        /// <summary>
        /// Saw rotation in radians; it only grows, by rotationSpeed per elapsed millisecond.
        /// </summary>
        float rotation;
        float rotationSpeed;
        float timer;
        float scale;
        float timer2;
        float timer3;

        /// <summary>
        /// Meaning depends on reference; for saws 0 moves up, 1 down, 2 left and 3 right.
        /// </summary>
        int state;
        int behaviourState;
        int marker;

        SpriteEffects flip;
        SpriteEffects reverseFlip;
        Rectangle source;
        Rectangle boundingRect;
        /// <summary>
        /// For chests this is the chest's own rectangle; sawCollisions overwrites it with the last
        /// player rectangle it tested.
        /// </summary>
        Rectangle collisionRect;
        Rectangle attackRect;

        public bool isTarget;
        bool boss;

        // anim instances
        Animation batFlyInstance;
        Animation eyebatFlyInstance;
        Animation greenBlobMoveInstance;
        Animation greenBlobJumpInstance;
        Animation pinkBlobMoveInstance;
        Animation pinkBlobJumpInstance;

        Animation axeSkelStand;
        Animation axeSkelWalk;
        Animation axeSkelDefend;
        Animation axeSkelAttack;
        Animation axeSkelHit;
        Animation axeSkelDead;
        Animation axeSkelParried;

        Animation spearSkelStand;
        Animation spearSkelWalk;
        Animation spearSkelAttack;
        Animation spearSkelHit;
        Animation spearSkelDead;
        Animation spearSkelParried;

        Animation axeOgreIdle;
        Animation axeOgreWalk;
        Animation axeOgreAttack;
        Animation axeOgreHit;
        Animation axeOgreDead;
        Animation axeOgreParried;

        Animation clubOgreIdle;
        Animation clubOgreWalk;
        Animation clubOgreDefend;
        Animation clubOgreAttack;
        Animation clubOgreHit;
        Animation clubOgreDead;
        Animation clubOgreParried;

        Animation explosion;

        // bolt
        Animation bolt;
        Animation boltDie;


        Vector2 acceleration;
        
        /// <summary>
        /// Hit radius of the saw, set to 90% of half the saw texture width.
        /// </summary>
        float radius;
        int playerIndex;

        int itemIndex;
        /// <summary>
        /// Tint used by the fade helpers, which keep R, G and B equal to A until fadeToRed lowers G
        /// and B.
        /// </summary>
        Color color;
        /// <summary>
        /// Allocated once per object and reused across every reallocation.
        /// </summary>
        int[] chestContentsList = new int[8];
        int chestContentsCount;

        static int playerProjectileDamage;
        bool invulnerable;
        float invulrableTimer;

        public int health;

        float collisionScaleX = 0.6f;
        float collisionScaleY = 0.6f;
        
        int previousBottom;

        bool isOnFloor;

        Vector2 actualCollisionDistance; // used for kynetic reactions
        int blocksRight;
        int blocksDown;
        int meleeDamage = 1;

        Vector2 collidingBlockCentre;
        bool hitHead;
        int baseDamage = 1;

        int explosionDamage = 10;
        float outOfBoundsTimer;

        bool lockBehaviour;
        Vector2 movementMax;
        Vector2 attackMax;
        Vector2 attackRange;    // used to calculate weather an enemy should stop their movement
                                //to initiate an attack
        Vector2 distance;

        bool isOnCeiling;
        int previousTop;


        /// <summary>
        /// Must be called before any Enemies object is constructed, since the constructor reads the
        /// static templates filled here.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            testTex = Content.Load<Texture2D>("light");
            
            saw = Content.Load<Texture2D>("Enemies/saw");
            sawFacet = Content.Load<Texture2D>("Enemies/sawFacet");
            itemIcons = Content.Load<Texture2D>("Enemies/chestIcons");
            itemIconsFrameWidth = itemIcons.Width / 20;
            chestFront = Content.Load<Texture2D>("Enemies/chestFront");
            // chest and chestSpawnExplode are single static Animation objects, not copied per
            // object, so every chest uses the same two instances.
            chest = new Animation(Content.Load<Texture2D>("Enemies/chest"), 4, 48);
            chestSpawnExplode = new Animation(Content.Load<Texture2D>("Players/spawnExplode"), 6, 2, 80);

            // throwing weapons resorces
            throwingSword = Content.Load<Texture2D>("Enemies/throwingSword");
            throwingAxe = Content.Load<Texture2D>("Enemies/throwingAxe");
            throwingAxeLarge = Content.Load<Texture2D>("Enemies/throwingAxeLarge2");
            arrow = Content.Load<Texture2D>("Enemies/arrow");
            boulder = Content.Load<Texture2D>("Enemies/boulder");

            // bat resources
            batFly = new Animation(Content.Load<Texture2D>("Enemies/batFly"), 4, 64);
            batDead = Content.Load<Texture2D>("Enemies/batDead");
            eyeBatFly = new Animation(Content.Load<Texture2D>("Enemies/eyeBatFly"), 4, 64);
            eyeBatDead = Content.Load<Texture2D>("Enemies/eyeBatDead");

            // blob resources
            greenBlobMove = new Animation(Content.Load<Texture2D>("Enemies/greenBlobMove"), 4, 80);
            greenBlobJump = new Animation(Content.Load<Texture2D>("Enemies/greenBlobJump"), 3, 80);
            greenBlobStill = Content.Load<Texture2D>("Enemies/greenBlobStill");
            greenBlobDead = Content.Load<Texture2D>("Enemies/greenBlobDead");
            pinkBlobMove = new Animation(Content.Load<Texture2D>("Enemies/pinkBlobMove"), 4, 80);
            pinkBlobJump = new Animation(Content.Load<Texture2D>("Enemies/pinkBlobJump"), 3, 80);
            pinkBlobStill = Content.Load<Texture2D>("Enemies/pinkBlobStill");
            pinkBlobDead = Content.Load<Texture2D>("Enemies/pinkBlobDead");

            // axe skeleton resources
            axeSkelStandMain = new Animation(Content.Load<Texture2D>("Enemies/axeSkeletonStanding"), 1, 1000);
            axeSkelWalkMain = new Animation(Content.Load<Texture2D>("Enemies/axeSkeletonWalk"), 6, 2, 48);
            axeSkelDefendMain = new Animation(Content.Load<Texture2D>("Enemies/axeSkeletonDefend"), 3, 48);
            axeSkelAttackMain = new Animation(Content.Load<Texture2D>("Enemies/axeSkeletonAttack"), 4, 2, 32);
            axeSkelHitMain = new Animation(Content.Load<Texture2D>("Enemies/axeSkeletonHit"), 1, 1000);
            axeSkelDeadMain = new Animation(Content.Load<Texture2D>("Enemies/axeSkeletonDead"), 4, 48);
            axeSkelParriedMain = new Animation(Content.Load<Texture2D>("Enemies/axeSkeletonParried"), 3, 48);

            // spear skeleton resources
            spearSkelStandMain = new Animation(Content.Load<Texture2D>("Enemies/spearSkeletonStand"), 1, 1000);
            spearSkelWalkMain = new Animation(Content.Load<Texture2D>("Enemies/spearSkeletonWalk"), 4, 3, 48);
            spearSkelAttackMain = new Animation(Content.Load<Texture2D>("Enemies/spearSkeletonAttack"), 3, 2, 32);
            spearSkelHitMain = new Animation(Content.Load<Texture2D>("Enemies/spearSkeletonHit"), 1, 1000);
            spearSkelDeadMain = new Animation(Content.Load<Texture2D>("Enemies/spearSkeletonDead"), 4, 48);
            spearSkelParriedMain = new Animation(Content.Load<Texture2D>("Enemies/spearSkeletonParried"), 3, 48);

            // axe ogre resources
            axeOgreStandMain = new Animation(Content.Load<Texture2D>("Enemies/axeOgreIdle"), 3, 2, 48);
            axeOgreWalkMain = new Animation(Content.Load<Texture2D>("Enemies/axeOgreWalk"), 4, 3, 48);
            axeOgreAttackMain = new Animation(Content.Load<Texture2D>("Enemies/axeOgreAttack"), 3, 3, 32);
            axeOgreHitMain = new Animation(Content.Load<Texture2D>("Enemies/axeOgreHit"), 3, 48);
            axeOgreDeadMain = new Animation(Content.Load<Texture2D>("Enemies/axeOgreDead"), 3, 2, 48);
            axeOgreParriedMain = new Animation(Content.Load<Texture2D>("Enemies/axeOgreParried"), 4, 48);

            // club ogre resources
            clubOgreStandMain = new Animation(Content.Load<Texture2D>("Enemies/clubOrgeIdle"), 6, 48);
            clubOgreWalkMain = new Animation(Content.Load<Texture2D>("Enemies/clubOrgeWalk"), 6, 2, 48);
            clubOgreDefendMain = new Animation(Content.Load<Texture2D>("Enemies/clubOrgeDefend"), 4, 48);
            clubOgreAttackMain = new Animation(Content.Load<Texture2D>("Enemies/clubOrgeAttack"), 4, 2, 32);
            clubOgreHitMain = new Animation(Content.Load<Texture2D>("Enemies/clubOrgeHit"), 3, 48);
            clubOgreDeadMain = new Animation(Content.Load<Texture2D>("Enemies/clubOrgeDead"), 6, 48);
            clubOgreParriedMain = new Animation(Content.Load<Texture2D>("Enemies/clubOrgeParried"), 4, 48);

            // explosion
            explosionMain = new Animation(Content.Load<Texture2D>("Enemies/explosion"), 4, 3, 64);

            // bolt
            boltMain = new Animation(Content.Load<Texture2D>("Enemies/bolt"), 4, 80);
            boltDieMain = new Animation(Content.Load<Texture2D>("Enemies/boltDie"), 4, 80);
        }

        static Texture2D testTex;

        


        public Rectangle getBoundingRect
        {
            get { return boundingRect; }
        }

        public Rectangle getCollisionRect
        {
            get { return collisionRect; }
        }

        /// <summary>
        /// Builds a fresh Animation from each static template, so no object holds the template
        /// instances themselves; the object stays inactive until a reallocate call.
        /// </summary>
        public Enemies(int Index)
        {
            index = Index;

            // instances of anims
            batFlyInstance = new Animation(batFly);
            
            eyebatFlyInstance = new Animation(eyeBatFly);

            greenBlobMoveInstance = new Animation(greenBlobMove);
            greenBlobJumpInstance = new Animation(greenBlobJump);

            pinkBlobMoveInstance = new Animation(pinkBlobMove);
            pinkBlobJumpInstance = new Animation(pinkBlobJump);

            axeSkelStand = new Animation(axeSkelStandMain);
            axeSkelWalk = new Animation(axeSkelWalkMain);
            axeSkelDefend = new Animation(axeSkelDefendMain);
            axeSkelAttack = new Animation(axeSkelAttackMain);
            axeSkelHit = new Animation(axeSkelHitMain);
            axeSkelDead = new Animation(axeSkelDeadMain);
            axeSkelParried = new Animation(axeSkelParriedMain);

            spearSkelStand = new Animation(spearSkelStandMain);
            spearSkelWalk = new Animation(spearSkelWalkMain);
            spearSkelAttack = new Animation(spearSkelAttackMain);
            spearSkelHit = new Animation(spearSkelHitMain);
            spearSkelDead = new Animation(spearSkelDeadMain);
            spearSkelParried = new Animation(spearSkelParriedMain);

            axeOgreIdle = new Animation(axeOgreStandMain);
            axeOgreWalk = new Animation(axeOgreWalkMain);
            axeOgreAttack = new Animation(axeOgreAttackMain);
            axeOgreHit = new Animation(axeOgreHitMain);
            axeOgreDead = new Animation(axeOgreDeadMain);
            axeOgreParried = new Animation(axeOgreParriedMain);

            clubOgreIdle = new Animation(clubOgreStandMain);
            clubOgreWalk = new Animation(clubOgreWalkMain);
            clubOgreDefend = new Animation(clubOgreDefendMain);
            clubOgreAttack = new Animation(clubOgreAttackMain);
            clubOgreHit = new Animation(clubOgreHitMain);
            clubOgreDead = new Animation(clubOgreDeadMain);
            clubOgreParried = new Animation(clubOgreParriedMain);

            explosion = new Animation(explosionMain);

            bolt = new Animation(boltMain);
            boltDie = new Animation(boltDieMain);
        }

        /// <summary>
        /// Must run before saws are set up, because reallocateSaw copies the saw speed set here.
        /// </summary>
        public static void resetParameters()
        {
            // reset master saw blade velocity
            masterSawBladeVelocity.X = 0.1f;
            masterSawBladeVelocity.Y = 0.1f;

            masterProjectileVelocity.X = 2.5f;
            masterProjectileVelocity.Y = 2.5f;

            // Zero makes masterUpdate reload both release timers on its next call.
            arrowReleaseTimer = 0;
            boulderReleaseTimer = 0;

            setPlayerProjectileDamage();
        }

        /// <summary>
        /// Only the flag changes; the other fields keep their last values until the next
        /// reallocate.
        /// </summary>
        public void deactivate()
        {
            active = false;
        }

        /// <summary>
        /// Setup for every code except the chest; the common fields are cleared first, then the
        /// per-code routine runs, then damage and health are assigned.
        /// </summary>
        public void reallocate(int Reference, Vector2 Position)
        {
            // Cleared before the per-code setup, so only a setup routine that sets boss again
            // gives the object 10 health.
            boss = false;
            outOfBoundsTimer = 0;

            reference = Reference;

            // All three general-purpose timers start from zero on every reuse, whatever the
            // previous kind was.
            timer = 0;
            timer2 = 0;
            timer3 = 0;

            switch (reference)
            {
                // Both saw codes are saws. The starting state picks the axis: 2 starts moving left
                // and 0 starts moving up.
                case ID.sawBladeHorizontal: reallocateSaw(Position); state = 2; break;      // default to horizontal pattern
                case ID.sawBladeVertical: reallocateSaw(Position); state = 0; break;      // default to vertical pattern

                // The chest code does nothing here. Chests are set up through reallocateChest.
                case ID.chest: break;
                    
                case ID.bat: reallocateBat(Position); break;
                case ID.eyeBat: reallocateEyeBat(Position); break;
                case ID.greenBlobLarge: reallocateGreenBlobLarge(Position); break;
                case ID.greenBlobSmall: reallocateGreenBlobSmall(Position); break;
                case ID.pinkBlobLarge: reallocatePinkBlobLarge(Position); break;
                case ID.pinkBlobSmall: reallocatePinkBlobSmall(Position); break;

                case ID.axeSkeletonSmall: reallocateAxeSkeletonSmall(Position); break;
                case ID.axeSkeletonLarge: reallocateAxeSkeletonLarge(Position); break;
                case ID.spearSkeletonSmall: reallocateSpearSkeletonSmall(Position); break;
                case ID.spearSkeletonLarge: reallocateSpearSkeletonLarge(Position); break;
                case ID.axeOgreSmall: reallocateAxeOgreSmall(Position); break;
                case ID.axeOgreLarge: reallocateAxeOgreLarge(Position); break;
                case ID.clubOgreSmall: reallocateClubOgreSmall(Position); break;
                case ID.clubOgreLarge: reallocateClubOgreLarge(Position); break;

                case ID.arrowDispenser: reallocateArrowDispenser(Position); break;
                // The side codes become the plain dispenser code. The starting state is set after
                // the dispenser setup so that it is not overwritten.
                case ID.arrowDispenserLeft: reference = ID.arrowDispenser; reallocateArrowDispenser(Position); state = 0; break;
                case ID.arrowDispenserRight: reference = ID.arrowDispenser; reallocateArrowDispenser(Position); state = 1; break;

                case ID.boulderDispenser: reallocateBoulderDispenser(Position); break;
                case ID.boulderDispenserLeft: reference = ID.boulderDispenser; reallocateBoulderDispenser(Position); state = 0; break;
                case ID.boulderDispenserRight: reference = ID.boulderDispenser; reallocateBoulderDispenser(Position); state = 1; break;
            }

            // Assigned after the per-code setup, so these values are the ones every reallocated
            // object starts with.
            baseDamage = 1;
            meleeDamage = 1;
            // Example: an ordinary enemy starts with 1 health, a boss with 10.
            health = boss ? 10 : 1;

            setIntialInvulnerabilty();
        }


        /// <summary>
        /// Runs the update routine for the current code; a code with no case here does nothing.
        /// </summary>
        public void update(GameTime gameTime)
        {
            switch (reference)
            {
                // ********** Static enemies
                case ID.sawBladeHorizontal: updateSaw(gameTime); break;
                case ID.sawBladeVertical: updateSaw(gameTime); break;

                case ID.chest: updateChest(gameTime); break;

                case ID.throwingSword: updateThrowingSword(gameTime); break;
                case ID.throwingAxe: updateThrowingAxe(gameTime); break;

                case ID.arrow: updatePlayerArrow(gameTime); break;

                case ID.bolt: updateBolt(gameTime); break;

                case ID.enemyThrowingAxeSmall: updateEnemyThrowingAxeSmall(gameTime); break;
                case ID.enemyThrowingAxeLarge: updateEnemyThrowingAxeLarge(gameTime); break;
                case ID.enemyArrow: updateEnemyArrow(gameTime); break;
                case ID.boulder: updateBoulder(gameTime); break;

                // ********** Flying Enemies
                case ID.bat: updateBat(gameTime); break;
                case ID.eyeBat: updateEyeBat(gameTime); break;
                case ID.greenBlobLarge: updateGreenBlobLarge(gameTime); break;
                case ID.greenBlobSmall: updateGreenBlobSmall(gameTime); break;
                case ID.pinkBlobLarge: updatePinkBlobLarge(gameTime); break;
                case ID.pinkBlobSmall: updatePinkBlobSmall(gameTime); break;

                // ********** Ground Enemies
                case ID.axeSkeletonSmall: updateAxeSkeletonMain(gameTime); break;
                case ID.axeSkeletonLarge: updateAxeSkeletonLarge(gameTime); break;
                case ID.spearSkeletonSmall: updateSpearSkeletonMain(gameTime); break;
                case ID.spearSkeletonLarge: updateSpearSkeletonBoss(gameTime); break;
                case ID.axeOgreSmall: updateAxeOgreMain(gameTime); break;
                case ID.axeOgreLarge: updateAxeOgreLarge(gameTime); break;
                case ID.clubOgreSmall: updateClubOgreMain(gameTime); break;
                case ID.clubOgreLarge: updateClubOgreLarge(gameTime); break;

                // ********** Static

                case ID.arrowDispenser: updateArrowDispenser(gameTime); break;
                case ID.boulderDispenser: updateBoulderDispenser(gameTime); break;
            }
        }

        // finishs updating the required data
        public static void masterUpdate(GameTime gameTime)
        {
            // A timer at or below zero is reloaded first and then decreased, so after
            // resetParameters the arrow timer reads 3000 minus the first frame's milliseconds.
            if (arrowReleaseTimer <= 0)
            {
                arrowReleaseTimer = 3000;
            }
            // Example: at 16 ms per frame the arrow timer reloaded to 3000 falls to zero or below
            // after 188 frames, and the boulder timer reloaded to 4500 after 282.
            arrowReleaseTimer -= gameTime.ElapsedGameTime.Milliseconds;

            if (boulderReleaseTimer <= 0)
            {
                boulderReleaseTimer = 4500;
            }
            boulderReleaseTimer -= gameTime.ElapsedGameTime.Milliseconds;
        }

        /// <summary>
        /// Draws the current kind; the dispenser codes have no case here, so dispensers draw
        /// nothing through this method.
        /// </summary>
        public void draw(SpriteBatch sb)
        {
            switch (reference)
            {
                // ********** Static enemies
                case ID.sawBladeHorizontal: drawSaw(sb); break;
                case ID.sawBladeVertical: drawSaw(sb); break;

                case ID.chest: drawChest(sb); break;

                case ID.throwingSword: drawThrowingSword(sb); break;
                case ID.throwingAxe: drawThrowingAxe(sb); break;

                case ID.arrow: drawArrow(sb); break;

                case ID.bolt: drawBolt(sb); break;

                case ID.enemyThrowingAxeSmall: drawThrowingAxe(sb); break;
                case ID.enemyThrowingAxeLarge: drawThrowingAxeLarge(sb); break;
                case ID.enemyArrow: drawArrow(sb); break;
                case ID.boulder: drawBoulder(sb); break;

                // ********** Flying Enemies
                case ID.bat: drawBat(sb); break;
                case ID.eyeBat: drawEyeBat(sb); break;
                case ID.greenBlobLarge: drawGreenBlob(sb); break;
                case ID.greenBlobSmall: drawGreenBlob(sb); break;
                case ID.pinkBlobLarge: drawPinkBlob(sb); break;
                case ID.pinkBlobSmall: drawPinkBlob(sb); break;

                // ********** Ground Enemies
                case ID.axeSkeletonSmall: drawAxeSkeleton(sb); break;
                case ID.axeSkeletonLarge: drawAxeSkeleton(sb); break;
                case ID.spearSkeletonSmall: drawSpearSkeleton(sb); break;
                case ID.spearSkeletonLarge: drawSpearSkeleton(sb); break;
                case ID.axeOgreSmall: drawAxeOgre(sb); break;
                case ID.axeOgreLarge: drawAxeOgre(sb); break;
                case ID.clubOgreSmall: drawClubOgre(sb); break;
                case ID.clubOgreLarge: drawClubOgre(sb); break;
            }
        }

        #region main_objects

        // saw blade and chest
        void reallocateSaw(Vector2 Position)
        {
            // Saws are never targets and become active at once.
            isTarget = false;
            active = true;
            // Places the saw texture so its centre sits on Position.
            pos1.X = Position.X - saw.Width * 0.5f;
            pos1.Y = Position.Y - saw.Height * 0.5f;
            // Half the saw's height is added on both axes and half the facet size taken off, so
            // the facet is centred on a square saw's centre.
            pos2.X = pos1.X + saw.Height * 0.5f - sawFacet.Width * 0.5f;
            pos2.Y = pos1.Y + saw.Height * 0.5f - sawFacet.Height * 0.5f;

            rotation = 0;
            // Radians per millisecond; at 16 ms per frame this is about 0.096 radians, roughly one
            // full turn every 1047 ms.
            rotationSpeed = 0.006f;

            origin.X = saw.Width / 2;
            origin.Y = saw.Height / 2;
            // Example: a 64-pixel-wide saw gives an origin of 32 and a hit radius of 28.8.
            radius = origin.X * 0.9f;

            // Speed in pixels per millisecond; the reset value 0.1 moves the saw 1.6 pixels in a
            // 16 ms frame.
            velocity.X = masterSawBladeVelocity.X;
            velocity.Y = masterSawBladeVelocity.Y;
        }

        /// <summary>
        /// Converts the saw centre to a foreground grid cell, steps it along its axis and reverses
        /// it at a slider end block, then tests player hits; a saw whose cell falls outside the
        /// grid is not moved.
        /// </summary>
        void updateSaw(GameTime gameTime)
        {
            // if on screen
            int index1 = (int)((pos1.X + origin.X - Game1.blockEngine.foregroundBlocks[0, 0].pos.X) / Gameplay.BLOCKWIDTH);
            // The centre is measured from block [0, 0] and divided by the block width; the int
            // cast truncates, so a centre 3.5 block widths right of that block gives column 3.
            int index2 = (int)((pos1.Y + origin.Y - Game1.blockEngine.foregroundBlocks[0, 0].pos.Y) / Gameplay.BLOCKWIDTH);
            
            // Both indices must be above zero and below the grid size before the grid is read,
            // which keeps the lookup inside the array.
            if (index1 < Game1.blockEngine.foregroundBlocks.GetLength(0) && index2 < Game1.blockEngine.foregroundBlocks.GetLength(1) && index2 > 0 && index1 > 0)
            {
                switch (state)
                {
                    // Moving up: the saw turns only when its cell is a top slider block and its
                    // centre has risen past that block's top plus half the facet height.
                    case 0:
                        if (Game1.blockEngine.foregroundBlocks[index1, index2].reference == ID.verticalSliderTop && pos1.Y + origin.Y < Game1.blockEngine.foregroundBlocks[index1, index2].pos.Y + (sawFacet.Height * 0.5f))
                        {
                            state = 1;
                            // The frame that turns the saw also takes one step in the new
                            // direction, so the saw never stalls for a frame at the end of its
                            // track.
                            pos1.Y += velocity.Y * gameTime.ElapsedGameTime.Milliseconds;
                        }
                        else { pos1.Y -= velocity.Y * gameTime.ElapsedGameTime.Milliseconds; }
                        break;

                    // Moving down: turns when the cell is a bottom slider block and the centre has
                    // passed that block's bottom minus half the facet height.
                    case 1:
                        if (Game1.blockEngine.foregroundBlocks[index1, index2].reference == ID.verticalSliderBottom && pos1.Y + origin.Y > Game1.blockEngine.foregroundBlocks[index1, index2].rect.Bottom - (sawFacet.Height * 0.5f))
                        {
                            state = 0;
                            pos1.Y -= velocity.Y * gameTime.ElapsedGameTime.Milliseconds;

                        }
                        else { pos1.Y += velocity.Y * gameTime.ElapsedGameTime.Milliseconds; }
                        break;

                    // Horizontal states use the left and right slider blocks in the same way,
                    // measured with half the facet width.
                    case 2:
                        if (Game1.blockEngine.foregroundBlocks[index1, index2].reference == ID.horizontalSliderLeft && pos1.X + origin.X < Game1.blockEngine.foregroundBlocks[index1, index2].pos.X + sawFacet.Width / 2)
                        {
                            state = 3;
                            pos1.X += velocity.X * gameTime.ElapsedGameTime.Milliseconds;
                        }
                        else { pos1.X -= velocity.X * gameTime.ElapsedGameTime.Milliseconds; }
                        break;

                    case 3:
                        if (Game1.blockEngine.foregroundBlocks[index1, index2].reference == ID.horizontalSliderRight && pos1.X + origin.X > Game1.blockEngine.foregroundBlocks[index1, index2].rect.Right - sawFacet.Width / 2)
                        {
                            state = 2;
                            pos1.X -= velocity.X * gameTime.ElapsedGameTime.Milliseconds;
                        }
                        else { pos1.X += velocity.X * gameTime.ElapsedGameTime.Milliseconds; }
                        break;
                }

                // The facet is repositioned after the move so it stays centred on the saw for this
                // frame's draw.
                pos2.X = pos1.X + saw.Height * 0.5f - sawFacet.Width * 0.5f;
                pos2.Y = pos1.Y + saw.Height * 0.5f - sawFacet.Height * 0.5f;
                rotation += rotationSpeed * gameTime.ElapsedGameTime.Milliseconds;

                // Hit testing runs only for a saw whose cell lies inside the grid.
                sawCollisions();
            }
            else if(index2 > 0)
            {
                // Outside the grid with a row index above zero, the saw is switched off; with a
                // row index of zero or less it is left active.
                active = false;
            }
        }

        /// <summary>
        /// Damages every active, living player whose adjusted bounding rectangle overlaps the saw's
        /// circle.
        /// </summary>
        void sawCollisions()
        {
            for (int a = 0; a < Game1.players.Length; a++)
            {
                if (Game1.players[a].active && !Game1.players[a].isDead)
                {
                    // Players more than 200 pixels from the saw centre are skipped before the
                    // rectangle work.
                    if ((Game1.players[a].centre - (pos1 + origin)).Length() < 200)
                    {
                        // The player's bounding rectangle is copied into collisionRect and
                        // adjusted there.
                        collisionRect = Game1.players[a].getBoundRect;

                        // Trims 15 pixels from each side, so a 60-pixel-wide box becomes 30 wide.
                        collisionRect.Width -= 30;
                        collisionRect.X += 15;
                        // In animation states 7 to 9 and 11 the top 10 pixels are cut off; in
                        // every other state the whole box is moved up 14 pixels with its height
                        // unchanged.
                        if ((Game1.players[a].animationState >= 7 && Game1.players[a].animationState <= 9) || Game1.players[a].animationState == 11)
                        {
                            collisionRect.Height -= 10;
                            collisionRect.Y += 10;
                        }
                        else
                        {
                            collisionRect.Y -= 14;
                        }

                        // circle rectangle collision test
                        float testX = MathHelper.Clamp(pos1.X + origin.X, collisionRect.X, collisionRect.Right);
                        float testY = MathHelper.Clamp(pos1.Y + origin.Y, collisionRect.Y, collisionRect.Bottom);

                        // get distance from closest edges
                        float distX = (pos1.X + origin.X) - testX;
                        float distY = (pos1.Y + origin.Y) - testY;
                        // Squared distance, compared with the squared radius so no square root is
                        // needed.
                        float distance = (distX * distX) + (distY * distY);
                        
                        // Example: centre at (100, 100), rectangle starting at x 120 and spanning
                        // y 100: nearest point (120, 100), squared distance 400, below 28.8
                        // squared (829.44), so the player is hit.
                        if (distance < radius * radius)
                        {
                            // Called on every update in which the overlap holds, passing the saw
                            // centre and meleeDamage.
                            Game1.players[a].damage(pos1 + origin, meleeDamage);
                        }
                    }
                }
            }
        }

        void drawSaw(SpriteBatch sb)
        {
            // Drawn at the centre with origin as the pivot, so the blade spins in place.
            sb.Draw(saw, pos1 + origin, null, Color.White, rotation, origin, 1, flip, 0);
            // The facet is drawn unrotated over the spinning blade.
            sb.Draw(sawFacet, pos2, Color.White);
        }

        /// <summary>
        /// Sets alpha and makes R, G and B equal to it, giving white at that opacity in
        /// premultiplied form.
        /// </summary>
        void setColor(byte alpha)
        {
            color.A = alpha;
            colorToAlpha();
        }

        void colorToAlpha()
        {
            color.R = color.A;
            color.G = color.A;
            color.B = color.A;
        }
        
        /// <summary>
        /// Raises alpha by amount up to 255 and returns true only when alpha was already 255 on
        /// entry, so the call that reaches 255 still returns false.
        /// </summary>
        bool fadeIn(byte amount)
        {
            if (color.A < 255)
            {
                // The sum is computed as an int, so the check catches a value past 255 before the
                // byte is written. Example: alpha 250 plus 10 is capped at 255.
                if (color.A + amount <= 255)
                {
                    color.A += amount;
                }
                else { color.A = 255; }

                colorToAlpha();

                return false;
            }
            else { return true; }
        }

        /// <summary>
        /// Mirror of fadeIn: lowers alpha to no less than 0 and returns true only on the call after
        /// alpha reaches 0.
        /// </summary>
        bool fadeOut(byte amount)
        {
            if (color.A > 0)
            {
                // Checking amount first keeps the byte from wrapping below zero; alpha 5 minus 10
                // becomes 0.
                if (color.A >= amount)
                {
                    color.A -= amount;
                }
                else { color.A = 0; }

                colorToAlpha();
                return false;
            }
            else { return true; }
        }

        /// <summary>
        /// Lowers blue and copies it into green while red and alpha stay put, so a white tint turns
        /// red; returns true once blue was already 0 on entry.
        /// </summary>
        bool fadeToRed(byte amount)
        {
            if (color.B > 0)
            {
                if (color.B >= amount)
                {
                    color.B -= amount;
                }
                else { color.B = 0; }

                // Example: from (255, 255, 255) with amount 51, five calls reach (255, 0, 0) and
                // the sixth returns true.
                color.G = color.B;
                return false;
            }
            else { return true; }
        }

        #region chest

        /// <summary>
        /// Chest setup, separate from reallocate; it sets reference and state itself and does not
        /// clear the timers, boss flag or damage values that reallocate handles.
        /// </summary>
        public void reallocateChest(Vector2 Position)
        {
            Game1.gamePlay.lockChest = true;
            isTarget = false;
            reference = ID.chest;
            active = true;
            // Restarts the shared static chest animations, which restarts them for every chest
            // drawing with them.
            chest.reset();
            chestSpawnExplode.reset();
            GameSoundEffects.spawnChestIn.Play();
            state = 0;
            pos1 = Position;
            // Bounding and collision rectangles are both one chest frame in size at pos1.
            boundingRect = new Rectangle((int)pos1.X, (int)pos1.Y, chest.frameWidth, chest.frameHeight);
            collisionRect = boundingRect;
            pos2.X = Position.X + 64 - itemIconsFrameWidth * 0.5f;
            pos2.Y = Position.Y + (64 - itemIcons.Height * 0.5f);

            selectItem();

            // The chest starts fully transparent, at alpha 0.
            setColor(0);
        }

        #endregion
        #endregion
    }
}
