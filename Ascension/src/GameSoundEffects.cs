/*
 * Loads every sound effect once and keeps SoundEffectInstance objects in static fields for the
 * rest of the game to play. Each instance keeps its own playback state, so sounds that may be
 * heard several times at once get four separate instances, either as arrays of four or as fields
 * numbered 1 to 4. ContentManager caches assets by name, so repeated Load calls for one asset
 * return the same SoundEffect and only CreateInstance adds a new voice. loadContent must run
 * before any field is used: the arrays exist from type initialisation, but their elements stay
 * null until it runs.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Ascension
{
    public static class GameSoundEffects
    {
        public static SoundEffectInstance select;
        public static SoundEffectInstance hoist;

        public static SoundEffectInstance borderBump;
        public static SoundEffectInstance chainRunning; 
        
        /// <summary>
        /// These ten arrays are filled by one loop bounded by parry.Length. Every one of them must
        /// keep the same length as parry: a shorter array throws IndexOutOfRangeException, and a
        /// longer one keeps null elements.
        /// </summary>
        public static SoundEffectInstance[] parry = new SoundEffectInstance[4];
        public static SoundEffectInstance[] swish = new SoundEffectInstance[4];
        public static SoundEffectInstance[] walk = new SoundEffectInstance[4];
        public static SoundEffectInstance[] run = new SoundEffectInstance[4];
        public static SoundEffectInstance[] jump = new SoundEffectInstance[4];
        public static SoundEffectInstance[] impact = new SoundEffectInstance[4];
        public static SoundEffectInstance[] skid = new SoundEffectInstance[4];
        public static SoundEffectInstance[] grunt = new SoundEffectInstance[4];
        public static SoundEffectInstance[] dead = new SoundEffectInstance[4];
        public static SoundEffectInstance[] pickup = new SoundEffectInstance[4];

        public static SoundEffectInstance announcementSword;
        public static SoundEffectInstance spawn;
        public static SoundEffectInstance gateOpen, gateClosed;
        public static SoundEffectInstance spawnChestIn;
        public static SoundEffectInstance spawnChestOut;
        public static SoundEffectInstance chestOpen;
        public static SoundEffectInstance itemFromChest;

        /// <summary>
        /// The same four-copy scheme as the arrays, held in named fields, so callers pick a copy by
        /// name rather than by index.
        /// </summary>
        public static SoundEffectInstance squelch1, squelch2, squelch3, squelch4;
        public static SoundEffectInstance spawnBabyBlob;
        /// <summary>
        /// Only three instances, unlike the four-copy sets around it.
        /// </summary>
        public static SoundEffectInstance explodeBlob1, explodeBlob2, explodeBlob3;

        public static SoundEffectInstance wingFlap1, wingFlap2, wingFlap3, wingFlap4;
        public static SoundEffectInstance skeleton1, skeleton2, skeleton3, skeleton4;
        public static SoundEffectInstance ogre1, ogre2, ogre3, ogre4;
        public static SoundEffectInstance projectile1,projectile2,projectile3,projectile4;
        public static SoundEffectInstance arrowFire1, arrowFire2, arrowFire3, arrowFire4;

        /// <summary>
        /// Filled by one loop bounded by boulderRoll.Length, so boulderImpact must keep the same
        /// length.
        /// </summary>
        public static SoundEffectInstance[] boulderRoll = new SoundEffectInstance[4];
        public static SoundEffectInstance[] boulderImpact = new SoundEffectInstance[4];

        /// <summary>
        /// Filled together in one loop bounded by boltDie.Length, so boltSpark must match that
        /// length.
        /// </summary>
        public static SoundEffectInstance[] boltDie = new SoundEffectInstance[4];
        public static SoundEffectInstance[] boltSpark = new SoundEffectInstance[4];

        /// <summary>
        /// Loaded from the "swish" asset, distinct from the player swish array, which uses
        /// "swish2".
        /// </summary>
        public static SoundEffectInstance enemySwish1, enemySwish2, enemySwish3, enemySwish4;

        public static SoundEffectInstance hit1, hit2, hit3, hit4;

        public static void loadContent(ContentManager Content)
        {
            select = Content.Load<SoundEffect>("SoundEffects/beep2").CreateInstance();
            hoist = Content.Load<SoundEffect>("SoundEffects/hoist").CreateInstance();

            borderBump = Content.Load<SoundEffect>("SoundEffects/borderBump").CreateInstance();
            chainRunning = Content.Load<SoundEffect>("SoundEffects/chainsRunning").CreateInstance();
            announcementSword = Content.Load<SoundEffect>("SoundEffects/announcementSwordSwish").CreateInstance();

            for (int i = 0; i < parry.Length; i++)
            {
                // From the second pass on, each Load returns the cached SoundEffect, so every pass
                // adds one more instance of each of the ten sounds, four in all.
                parry[i] = Content.Load<SoundEffect>("SoundEffects/parry").CreateInstance();
                swish[i] = Content.Load<SoundEffect>("SoundEffects/swish2").CreateInstance();
                walk[i] = Content.Load<SoundEffect>("SoundEffects/walk").CreateInstance();
                run[i] = Content.Load<SoundEffect>("SoundEffects/run").CreateInstance();
                jump[i] = Content.Load<SoundEffect>("SoundEffects/jump").CreateInstance();
                impact[i] = Content.Load<SoundEffect>("SoundEffects/impact").CreateInstance();
                skid[i] = Content.Load<SoundEffect>("SoundEffects/skid").CreateInstance();
                grunt[i] = Content.Load<SoundEffect>("SoundEffects/hitVoice").CreateInstance();
                dead[i] = Content.Load<SoundEffect>("SoundEffects/deadVoice").CreateInstance();
                pickup[i] = Content.Load<SoundEffect>("SoundEffects/pickUp").CreateInstance();

            }

            spawn = Content.Load<SoundEffect>("SoundEffects/explodeSpawn").CreateInstance();
            gateOpen = Content.Load<SoundEffect>("SoundEffects/gateOpen").CreateInstance();
            gateClosed = Content.Load<SoundEffect>("SoundEffects/gateClosed").CreateInstance();
            // spawnChestIn and spawnChestOut come from the same chestSpawn asset. Being separate
            // instances, they can sound at the same time, but they sound identical.
            spawnChestIn = Content.Load<SoundEffect>("SoundEffects/chestSpawn").CreateInstance();
            spawnChestOut = Content.Load<SoundEffect>("SoundEffects/chestSpawn").CreateInstance();
            chestOpen = Content.Load<SoundEffect>("SoundEffects/chestOpen").CreateInstance();
            itemFromChest = Content.Load<SoundEffect>("SoundEffects/itemFromChest").CreateInstance();

            squelch1 = Content.Load<SoundEffect>("SoundEffects/squelch1").CreateInstance();
            squelch2 = Content.Load<SoundEffect>("SoundEffects/squelch2").CreateInstance();
            squelch3 = Content.Load<SoundEffect>("SoundEffects/squelch3").CreateInstance();
            squelch4 = Content.Load<SoundEffect>("SoundEffects/squelch4").CreateInstance();
            spawnBabyBlob = Content.Load<SoundEffect>("SoundEffects/pop").CreateInstance();
            // All three share the blobExplode asset; only their playback state is separate.
            explodeBlob1 = Content.Load<SoundEffect>("SoundEffects/blobExplode").CreateInstance();
            explodeBlob2 = Content.Load<SoundEffect>("SoundEffects/blobExplode").CreateInstance();
            explodeBlob3 = Content.Load<SoundEffect>("SoundEffects/blobExplode").CreateInstance();
 
            // Each group of four below shares one cached asset and gives four separate instances
            // of it.
            wingFlap1 = Content.Load<SoundEffect>("SoundEffects/wingFlap").CreateInstance();
            wingFlap2 = Content.Load<SoundEffect>("SoundEffects/wingFlap").CreateInstance();
            wingFlap3 = Content.Load<SoundEffect>("SoundEffects/wingFlap").CreateInstance();
            wingFlap4 = Content.Load<SoundEffect>("SoundEffects/wingFlap").CreateInstance();
            skeleton1 = Content.Load<SoundEffect>("SoundEffects/skeleton").CreateInstance();
            skeleton2 = Content.Load<SoundEffect>("SoundEffects/skeleton").CreateInstance();
            skeleton3 = Content.Load<SoundEffect>("SoundEffects/skeleton").CreateInstance();
            skeleton4 = Content.Load<SoundEffect>("SoundEffects/skeleton").CreateInstance();
            ogre1 = Content.Load<SoundEffect>("SoundEffects/ogreWalk").CreateInstance();
            ogre2 = Content.Load<SoundEffect>("SoundEffects/ogreWalk").CreateInstance();
            ogre3 = Content.Load<SoundEffect>("SoundEffects/ogreWalk").CreateInstance();
            ogre4 = Content.Load<SoundEffect>("SoundEffects/ogreWalk").CreateInstance();
            projectile1 = Content.Load<SoundEffect>("SoundEffects/projectile").CreateInstance();
            projectile2 = Content.Load<SoundEffect>("SoundEffects/projectile").CreateInstance();
            projectile3 = Content.Load<SoundEffect>("SoundEffects/projectile").CreateInstance();
            projectile4 = Content.Load<SoundEffect>("SoundEffects/projectile").CreateInstance();

            arrowFire1 = Content.Load<SoundEffect>("SoundEffects/arrowFire").CreateInstance();
            arrowFire2 = Content.Load<SoundEffect>("SoundEffects/arrowFire").CreateInstance();
            arrowFire3 = Content.Load<SoundEffect>("SoundEffects/arrowFire").CreateInstance();
            arrowFire4 = Content.Load<SoundEffect>("SoundEffects/arrowFire").CreateInstance();

            // boulderRoll.Length sets the count for both arrays.
            for (int i = 0; i < boulderRoll.Length; i++)
            {
                boulderRoll[i] = Content.Load<SoundEffect>("SoundEffects/boulderRoll").CreateInstance();
                boulderImpact[i] = Content.Load<SoundEffect>("SoundEffects/boulderImpact").CreateInstance();
            }

            for (int i = 0; i < boltDie.Length; i++)
            {
                boltDie[i] = Content.Load<SoundEffect>("SoundEffects/boltDie").CreateInstance();
                // boltSpark plays the boltFire asset.
                boltSpark[i] = Content.Load<SoundEffect>("SoundEffects/boltFire").CreateInstance();
            }

            enemySwish1 = Content.Load<SoundEffect>("SoundEffects/swish").CreateInstance();
            enemySwish2 = Content.Load<SoundEffect>("SoundEffects/swish").CreateInstance();
            enemySwish3 = Content.Load<SoundEffect>("SoundEffects/swish").CreateInstance();
            enemySwish4 = Content.Load<SoundEffect>("SoundEffects/swish").CreateInstance();

            // Four separate voices of enemyHit, following the same scheme as the other numbered
            // groups.
            hit1 = Content.Load<SoundEffect>("SoundEffects/enemyHit").CreateInstance();
            hit2 = Content.Load<SoundEffect>("SoundEffects/enemyHit").CreateInstance();
            hit3 = Content.Load<SoundEffect>("SoundEffects/enemyHit").CreateInstance();
            hit4 = Content.Load<SoundEffect>("SoundEffects/enemyHit").CreateInstance();
        }
    }
}
