/*
 * Manages a fixed pool of 200 reusable enemy slots and runs the horde wave system that fills them.
 * Enemies, chests and projectiles all share the same pool, and each add method claims the first
 * inactive slot. The game calls one update method each frame: either the plain update, or one of
 * the two horde updates (Pac-Man or Ascension). Each horde update updates every active slot, then
 * runs the static Enemies.masterUpdate, then either starts a new wave or advances the wave's
 * announcement and spawning state machine. The fields wave, timer, addWave, newWaveState,
 * numberEnemies, waveType and creatureType carry that state machine from frame to frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ascension
{
    #region EnemyEngine

    /// <summary>
    /// Owns the enemy pool and the horde wave state. Slots are never removed, only marked inactive,
    /// so an active slot's index in enemies stays stable while it is active.
    /// </summary>
    public class EnemyEngine
    {     
        //CONSTANTS -----------------------------//
        private const int maxEnemiesPerWave = 100;
        /// <summary>
        /// A wave whose number is a multiple of this is a boss wave. The announcement and enemy
        /// count formulas also hard-code 5, so they only stay consistent while this is 5.
        /// </summary>
        private const int bossWave = 5;
	    //ARRAYS --------------------------------//
        public Enemies[] enemies = new Enemies[200];

        //VARIABLES -----------------------------//     
        //horde
        private int wave;
        /// <summary>
        /// Countdown in milliseconds, reused by every wave state. It is set to 2000 before the
        /// first announcement, 2000 or 4000 while announcing, and 1000 between spawns.
        /// </summary>
        private float timer;
        /// <summary>
        /// Recomputed each horde frame: true when no active slot is a target with health above
        /// zero.
        /// </summary>
        private bool newWave;
        /// <summary>
        /// True from createNewWave until the spawning state machine finishes. While it is true no
        /// new wave can be created, even if no targets are left.
        /// </summary>
        private bool addWave;
        /// <summary>
        /// Current step of addingWavePacMan or addingWaveAscension. It starts at 0 for each wave.
        /// </summary>
        private int newWaveState;
        //array displaying enemy references to spawn
        private int[] creatureType = new int[4];
        /// <summary>
        /// Spawns still to come in the current wave. addCreatures decrements it once per spawn.
        /// </summary>
        private int numberEnemies;
        /// <summary>
        /// 0 = random each spawn, 1 = one type, 2 to 4 = cycle through that many entries of
        /// creatureType, 5 = single boss.
        /// </summary>
        private int waveType;
        /// <summary>
        /// Index into creatureType for the next spawn in wave types 1 to 4.
        /// </summary>
        private int currentCreatureType;
        //where to spawn the creature
        private Vector2 creatureSpawnPosition;
        /// <summary>
        /// Flipped on every Ascension spawn position lookup, so spawns alternate between the left
        /// and right search.
        /// </summary>
        private bool spawnLeftAscension = false;

        //CONSTRUCTOR ---------------------------//

        public EnemyEngine()
        {
            // Fills every slot once, passing its index to the Enemies constructor. After this the
            // array elements are reused and never replaced.
            for(int i = 0; i < enemies.Length; i++)
            {
                enemies[i] = new Enemies(i);
            }
        }
        //RESET -------------------------------------------------------------------------------------------//

        public void reset()
        {
            // Deactivates every slot but keeps the objects, so later add calls reuse them.
            for(int i = 0; i < enemies.Length; i++)
            {
                enemies[i].active = false;
            }
            // Resets shared static state in Enemies as well as the horde counters below.
            Enemies.resetParameters();
            // Sets wave back to 0 and clears addWave, so the next horde update with no live
            // targets starts again at wave 1.
            resetHordeParameters();
        }

        //ADD-------------------------------------------------------------------------------------------//

        public void add(int reference, Vector2 pos)
        {
            // First-fit scan over the pool. If all 200 slots are active, the request is dropped
            // without any signal to the caller.
            for (int i = 0; i < enemies.Length; i++)
			{
                //find first inactive element
                if (!enemies[i].active)
                {	
                    enemies[i].reallocate(reference, pos);
                    break;
                }
			}
        }

        /// <summary>
        /// Adds a chest at pos unless a chest is already active anywhere in the pool.
        /// </summary>
        public void addChest(Vector2 pos)
        {
            //only allow one chest on screen at a time
            for (int i = 0; i < enemies.Length; i++)
            {
                // Any active chest ends the call before a slot is claimed.
                if (enemies[i].active && enemies[i].reference == (int)enemyReference.CHEST)
                    return;
            }
            // Same first-fit claim as add, but it uses the chest setup on the slot.
            for (int i = 0; i < enemies.Length; i++)
            {
                //find first inactive element
                if (!enemies[i].active)
                {
                    enemies[i].reallocateChest(pos);
                    break;
                }
            }
        }

        /// <summary>
        /// Player projectiles live in the same pool as enemies, so many projectiles reduce the room
        /// left for creatures. playerIndex is passed through to the slot's setup.
        /// </summary>
        public void addProjectilePlayer(int reference, int playerIndex, Vector2 pos, Vector2 direction)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                //find first inactive element
                if (!enemies[i].active)
                {
                    enemies[i].reallocateProjectilePlayer(reference, playerIndex, pos, direction);
                    break;
                }
            }
        }

        /// <summary>
        /// Enemy projectiles also share the pool. enemyIndex is passed through to the slot's setup.
        /// </summary>
        public void addProjectileEnemy(int reference, int enemyIndex, Vector2 pos, Vector2 direction)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                //find first inactive element
                if (!enemies[i].active)
                {
                    enemies[i].reallocateProjectileEnemy(reference, enemyIndex, pos, direction);
                    break;
                }
            }
        }

        //UPDATE-------------------------------------------------------------------------------------------//

        public void update(GameTime gameTime)
        {
            // Non-horde update: it only updates active slots and never starts waves.
            for (int i = 0; i < enemies.Length; i++)
			{
                if (enemies[i].active)
                {   
  	                enemies[i].update(gameTime);
                }
			}
            //this updates some static variables to pass on to individual enemies
            Enemies.masterUpdate(gameTime);  
        }
        //HORDE -------------------------------------------------------------------------------------------//
        public void resetHordeParameters()
        {
            // Only wave and addWave are reset. The other horde fields are overwritten by
            // createNewWave before they are read again.
            wave = 0;
            addWave = false;
        }

        /// <summary>
        /// Prepares the next wave and sets addWave, which hands control to the adding state machine
        /// on the following frames. For example, wave 1 gives (1+0)*2 = 2 enemies and type 1, wave
        /// 6 gives 4 enemies and type 1 or 2, and wave 21 gives 10 enemies with any type from 0 to
        /// 4.
        /// </summary>
        private void createNewWave()
        {    
            // 2000 ms pause before the wave announcement in state 0.
            timer = 2000;
            wave++;
            addWave = true;
            newWaveState = 0;
            //boss wave
            if (wave % bossWave == 0)
            {
                // Boss waves always use type 5, so every spawn in the wave draws its own random
                // boss.
                waveType = 5;
                // One boss per completed block of five waves: wave 5 gives 1 and wave 15 gives 3.
                numberEnemies = (wave / 5);
                if(numberEnemies > maxEnemiesPerWave)
                    numberEnemies = maxEnemiesPerWave;
            }
            else
            {
                // Grows by 2 every five waves: waves 1 to 4 give 2, waves 6 to 9 give 4, waves 11
                // to 14 give 6. It is capped at maxEnemiesPerWave.
                numberEnemies = (1 + (wave / 5)) * 2;
                if (numberEnemies > maxEnemiesPerWave)
                    numberEnemies = maxEnemiesPerWave;

                // Restarts the cycle so each non-boss wave begins at creatureType[0].
                currentCreatureType = 0;

                //create creature spawning array
                for (int i = 0; i < creatureType.Length; i++)
                {
                    // Draws four types independently, so entries can repeat and a cycling wave may
                    // spawn the same type twice in a row.
                    creatureType[i] = getRandomCreatureNormal();
                }

                //wave type
                if (numberEnemies == 2)
                {
                    // With only two enemies, both are the same type.
                    waveType = 1;
                }
                else if(numberEnemies == 4)
                {
                    // Picks from a range whose upper bound is exclusive, so 4 enemies use type 1
                    // or 2. The ranges below widen to 3 and then 4 cycling types as the count
                    // grows.
                    waveType = Game1.random.Next(1, 3);
                }
                else if (numberEnemies == 6)
                {
                    waveType = Game1.random.Next(1, 4);
                }
                else if (numberEnemies == 8)
                {
                    waveType = Game1.random.Next(1, 5);
                }
                else //all starting types
                {
                    // From 10 enemies onward the fully random type 0 can also be chosen.
                    waveType = Game1.random.Next(0, 5);
                }
            }
        }

        /// <summary>
        /// Spawns one creature each time the timer expires, then waits 1000 ms. The first spawn
        /// comes as soon as this state is entered, because the previous state only exits once timer
        /// is at or below zero.
        /// </summary>
        private void addCreatures(GameTime gameTime)
        {
            // Subtracts the frame's elapsed milliseconds.
            timer -= gameTime.ElapsedGameTime.Milliseconds;
            if(timer <= 0)
            {
                //exit this state when all creatures are out
                if (numberEnemies <= 0)
                {
                    // Runs one timer period after the last spawn. Advancing newWaveState hands
                    // control to the door-closing step in Pac-Man mode, or to the finishing step
                    // in Ascension mode.
                    newWaveState++;
                    return;
                }
                // Finds the position first, because in Ascension it also toggles the side.
                getCreatureSpawnPosition();
                // Uses the type chosen in createNewWave.
                switch(waveType)
                {
                    case 0:
                        //completely random
                        add(getRandomCreatureNormal(), creatureSpawnPosition);
                        break;
                    // Always uses creatureType[0], because currentCreatureType stays 0 in this
                    // case.
                    case 1: //all the same
                        add(creatureType[currentCreatureType], creatureSpawnPosition);
                        break;
                    // Wraps at 2, so only creatureType[0] and [1] are used.
                    case 2: //alternating types of 1 ... 2 ... 1 ... 2 ...
                        add(creatureType[currentCreatureType], creatureSpawnPosition);
                        currentCreatureType++;
                        if (currentCreatureType >= 2)
                            currentCreatureType = 0;
                        break;
                    // Wraps at 3, using indices 0 to 2.
                    case 3: //    1 ... 2 ... 3 ... 1 ... 2 ... 3 ... or other permutations
                        add(creatureType[currentCreatureType], creatureSpawnPosition);
                        currentCreatureType++;
                        if (currentCreatureType >= 3)
                            currentCreatureType = 0;
                        break;
                    // Wraps at 4, covering the whole creatureType array.
                    case 4: //    1 ... 2 ... 3 ... 4 ... 1 ... 2 ... 3 ... 4 ... or other permutations
                        add(creatureType[currentCreatureType], creatureSpawnPosition);
                        currentCreatureType++;
                        if (currentCreatureType >= 4)
                            currentCreatureType = 0;
                        break;
                    // Each boss-wave spawn picks its own random boss, so wave 10's two bosses can
                    // differ.
                    case 5: //single boss
                        add(getRandomBoss(), creatureSpawnPosition);
                        break;
                    default:
                        break;
                }
                // Delay before the next spawn, or before the exit check once the count reaches
                // zero.
                timer = 1000;
                // Counts down even when the pool was full and add dropped the spawn.
                numberEnemies--;
            }
        }

        /// <summary>
        /// Writes the result into creatureSpawnPosition and does not return it.
        /// </summary>
        private void getCreatureSpawnPosition()
        {
            // Only the Ascension arena searches the block grid. The other listed arena types use
            // the prison door centre, and any other value leaves the previous position unchanged.
            switch(Game1.gamePlay.getArenaType)
            {
                case(Gameplay.ArenaType.ascension):
                    //Ascension - spawn on left or right ledge
                    spawnLeftAscension = !spawnLeftAscension;
                    //LEFT
                    if(spawnLeftAscension)
                    {
                        //go through blocks until one suitable is found
                        for(int i = 0; i < Game1.blockEngine.getYDimension - 1; i++)
                        {
                            // Scans from the top row downward and, within a row, from left to
                            // right. The first qualifying cell wins, which is the highest suitable
                            // ledge, furthest left.
                            for (int j = 0; j < Game1.blockEngine.getXDimension; j++)
                            {
                                //only check the blocks currently on screen
                                if(Game1.blockEngine.foregroundBlocks[j, i].pos.Y + Block.blockDimension >= Game1.camera.cameraArea.Y)
                                {
                                    // A cell qualifies if it is empty and sits on a solid,
                                    // non-deadly block. The row loop stops one row early so that i
                                    // + 1 stays in bounds.
                                    if (Game1.blockEngine.foregroundBlocks[j, i].reference == (int)BlockReference.NONE //block nonexistent here
                                    && Game1.blockEngine.foregroundBlocks[j, i + 1].solid  //floor below
                                    && !Game1.blockEngine.foregroundBlocks[j, i + 1].deadly)//not deadly
                                    {
                                        //the above attributes define a block where a creature can land
                                        creatureSpawnPosition.X = Game1.blockEngine.foregroundBlocks[j, i].pos.X + (Block.blockDimension * 0.5F);
                                        // Centres the spawn in the empty cell, half a block in
                                        // from its top-left position.
                                        creatureSpawnPosition.Y = Game1.blockEngine.foregroundBlocks[j, i].pos.Y + (Block.blockDimension * 0.5F);
                                        return;
                                    }
                                }
                                
                            }
                        }
                    }
                    else //RIGHT
                    {
                        //go through blocks until one suitable is found
                        for (int i = 0; i < Game1.blockEngine.getYDimension - 1; i++)
                        {
                            // Mirrors the left search, scanning each row from the right edge
                            // inward.
                            for (int j = Game1.blockEngine.getXDimension - 1; j >= 0; j--)
                            {
                                //only check the blocks currently on screen
                                if (Game1.blockEngine.foregroundBlocks[j, i].pos.Y + Block.blockDimension >= Game1.camera.cameraArea.Y)
                                {
                                    // Same landing test as the left scan. The grid is indexed
                                    // [column, row].
                                    if (Game1.blockEngine.foregroundBlocks[j, i].reference == (int)BlockReference.NONE //block nonexistent here
                                    && Game1.blockEngine.foregroundBlocks[j, i + 1].solid  //floor below
                                    && !Game1.blockEngine.foregroundBlocks[j, i + 1].deadly)//not deadly
                                    {
                                        //the above attributes define a block where a creature can land
                                        creatureSpawnPosition.X = Game1.blockEngine.foregroundBlocks[j, i].pos.X + (Block.blockDimension * 0.5F);
                                        creatureSpawnPosition.Y = Game1.blockEngine.foregroundBlocks[j, i].pos.Y + (Block.blockDimension * 0.5F);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    //default - middle of arena
                    creatureSpawnPosition.X = Game1.blockEngine.foregroundBlocks[Game1.blockEngine.getXDimension / 2, 0].pos.X + (Block.blockDimension * 0.5F);
                    // Used when no cell qualifies on the chosen side: the centre of the middle
                    // column in the top row.
                    creatureSpawnPosition.Y = Game1.blockEngine.foregroundBlocks[Game1.blockEngine.getXDimension / 2, 0].pos.Y + (Block.blockDimension * 0.5F);
                    break;
                case(Gameplay.ArenaType.looped):
                	//Looped - spawns at prison door location
                    creatureSpawnPosition = Game1.blockEngine.prisonDoor.centre;
                    // Looped, sky island and custom arenas all spawn at the same door centre.
                    break;
                case(Gameplay.ArenaType.skyIsland):
                    //sky island - spawns at prison door location
                    creatureSpawnPosition = Game1.blockEngine.prisonDoor.centre;
                    break;
                case(Gameplay.ArenaType.custom):
                	//custom - spawns at prison door location
                    creatureSpawnPosition = Game1.blockEngine.prisonDoor.centre;
                    break;               
            }
        }

        private int getRandomCreatureAll()
        {
            int random = Game1.random.Next(0, 4);
            //all creatures
            return (int)enemyReference.MURDA;
        }

        /// <summary>
        /// Picks one of eight regular creature types with equal chance. The default branch is only
        /// a fallback for values outside 0 to 7.
        /// </summary>
        private int getRandomCreatureNormal()
        {
            //all movies creatures
            switch(Game1.random.Next(0, 8))
            {
                case(0) :
                    return (int)enemyReference.ORGAN_THIEF;
                case(1):
                    return (int)enemyReference.STEGO;
                case(2):
                    return (int)enemyReference.HEALIA;
                case(3):
                    return (int)enemyReference.SPLICER;
                case(4):
                    return (int)enemyReference.STALKOR;
                case(5):
                    return (int)enemyReference.FOLLOWER;
                case(6):
                    return (int)enemyReference.FIREFLY;
                case(7):
                    return (int)enemyReference.STALEMATE;

                default:
                    return (int)enemyReference.ORGAN_THIEF;
            }
        }

        /// <summary>
        /// Picks one of four bosses with equal chance.
        /// </summary>
        private int getRandomBoss()
        {
            switch (Game1.random.Next(0, 4))
            {
                case (0):
                    return (int)enemyReference.MALKOR;
                case (1):
                    return (int)enemyReference.PROTEUS;
                case (2):
                    return (int)enemyReference.MURDA;
                case (3):
                    return (int)enemyReference.GARGANOID;
                default:
                    return (int)enemyReference.MALKOR;
            }
        }
        #region PACMAN MODE
        //PAC-MAN HORDE
        public void updateHordePacMan(GameTime gameTime)
        {    
            // Assumes the wave is cleared until a live target is found in the loop below.
            newWave = true;
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i].active)
                {   
                    enemies[i].update(gameTime);
                    // Only slots flagged isTarget with health above zero keep the wave going, so
                    // chests, projectiles or dying enemies do not block the next wave.
                    if (enemies[i].isTarget && enemies[i].health > 0)
                        newWave = false;
                }
            }
            
            
            //this updates some static variables to pass on to individual enemies
            Enemies.masterUpdate(gameTime);  

            // A new wave starts only when no live target remains and the previous wave has
            // finished spawning.
            if (newWave && !addWave)
            {
                createNewWave();
            }
            else if (addWave)
            {
                // Advances the Pac-Man wave state machine each frame until it clears addWave.
                addingWavePacMan(gameTime);
            }
           
        }

        /// <summary>
        /// Pac-Man flow: state 0 waits and announces, state 1 is the regroup follow-up, state 2
        /// waits for the announcement, state 3 opens the prison door, state 4 spawns, and state 5
        /// closes the door and ends the wave.
        /// </summary>
        private void addingWavePacMan(GameTime gameTime)
        {
            switch(newWaveState)
            {
                case 0:
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if(timer <= 0)
                    {
                        //check if this is a boss wave
                        if(wave % bossWave == 0)
                        {
                            // For example, wave 10 shows "BOSS 2". It then skips state 1 and goes
                            // straight to waiting on the announcement.
                            Game1.gamePlay.setUpAnnouncement("BOSS " + (wave / 5)); 
                            newWaveState = 2;
                            timer = 2000;
                        }
                        //check if this is a multiple of 5 + 1
                        else if((wave % 5 == 1) && ((wave / 5 > 0) && ((Game1.hordeRegroupPhase == 0) 
                         || (Game1.hordeRegroupPhase == 2 && Game1.random.Next(0, 2) == 0))))
                        {
                            // Regroup fires on waves 6, 11, 16 and so on. With hordeRegroupPhase 0
                            // it always fires, with 2 it fires on about half of those waves, and
                            // with other values it never fires.
                            Game1.gamePlay.setUpAnnouncement("REGROUP");
                            // Plays a sound along with the regroup announcement.
                            GameSoundEffects.itemFromChest.Play();
                            //refresh players
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                // Dead active players respawn. Living ones get respawnIcons
                                // instead.
                                if (Game1.players[i].active)
                                {
                                    if (Game1.players[i].isDead)
                                    {
                                        // respawn and resetIcons are both called, in that order.
                                        Game1.players[i].respawn();
                                        Game1.players[i].resetIcons();
                                    }
                                    else
                                    {
                                        Game1.players[i].respawnIcons();
                                    }
                                }
                                timer = 4000;
                            }
                            // Moves to state 1, which waits 4000 ms and then announces the wave
                            // itself.
                            newWaveState ++;
                        }
                        else //normal wave
                        {
                            // The label is block-round: wave 7 shows "WAVE 2-2" and wave 3 shows
                            // "WAVE 1-3". A round number is never 0, because multiples of 5 take
                            // the boss branch.
                            Game1.gamePlay.setUpAnnouncement("WAVE " + (1 + wave / 5) + "-" + wave % 5); 
                            newWaveState = 2;
                            timer = 2000;
                        }
                    }
                    break;
                case 1:
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if(timer <= 0)
                    {
                        // Holds until the REGROUP message has finished, so the two announcements
                        // do not overlap.
                        if(!Game1.gamePlay.announcementActive)
                        {
                            Game1.gamePlay.setUpAnnouncement("WAVE " + (1 + wave / 5) + "-" + wave % 5); 
                            newWaveState = 2;
                            timer = 2000;
                        }
                    }
                    break;
                case 2:
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    // Spawning waits until both the 2000 ms delay has passed and the announcement
                    // is gone.
                    if(timer <= 0 && !Game1.gamePlay.announcementActive)
                    {
                        newWaveState ++;
                    }
                    break;
                // Stays in this state until the door update reports it is open.
                case 3:
                         //open door state
                    if(Game1.blockEngine.prisonDoor.update(gameTime, 0)) //PRISON OPEN
                        newWaveState ++;
                    break;
                case 4:
                    //adding creatures state
                    addCreatures(gameTime);
                    break;
                // Ends the wave once the door reports closed. The next wave can then start when no
                // live targets remain.
                case 5:
                    //close door state
                    if(Game1.blockEngine.prisonDoor.update(gameTime, 1)) 
                        addWave = false;
                    break;
            }
        }

        #endregion
        
        #region ASCENSION MODE
        //ASCENSION HORDE
        public void updateHordeAscension(GameTime gameTime)
        {    
            // Same target check as Pac-Man mode, but it uses the Ascension state machine, which
            // has no door states.
            newWave = true;
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i].active)
                {   
                    enemies[i].update(gameTime);
                    if (enemies[i].isTarget && enemies[i].health > 0)
                        newWave = false;
                }
            }
            
            
            //this updates some static variables to pass on to individual enemies
            Enemies.masterUpdate(gameTime);  

            // Same gating as Pac-Man mode: no new wave while addWave is set.
            if (newWave && !addWave)
            {
                createNewWave();
            }
            else if (addWave)
            {
                addingWaveAscension(gameTime);
            }
           
        }

        /// <summary>
        /// Same announcement and regroup flow as addingWavePacMan, but without door opening or
        /// closing. State 3 spawns and state 4 ends the wave.
        /// </summary>
        private void addingWaveAscension(GameTime gameTime)    
        {
            switch(newWaveState)
            {
                case 0:
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if(timer <= 0)
                    {
                        //check if this is a boss wave
                        if(wave % bossWave == 0)
                        {
                            // Boss label uses wave / 5, so wave 5 shows "BOSS 1".
                            Game1.gamePlay.setUpAnnouncement("BOSS " + (wave / 5)); 
                            newWaveState = 2;
                            timer = 2000;
                        }
                        //check if this is a multiple of 5 + 1
                        else if((wave % 5 == 1) && ((wave / 5 > 0) && ((Game1.hordeRegroupPhase == 0) 
                         || (Game1.hordeRegroupPhase == 2 && Game1.random.Next(0, 2) == 0))))
                        {
                            // Same regroup condition and player refresh as in Pac-Man mode.
                            Game1.gamePlay.setUpAnnouncement("REGROUP");
                            GameSoundEffects.itemFromChest.Play();
                            //refresh players
                            for (int i = 0; i < Game1.players.Length; i++)
                            {
                                if (Game1.players[i].active)
                                {
                                    if (Game1.players[i].isDead)
                                    {
                                        Game1.players[i].respawn();
                                        Game1.players[i].resetIcons();
                                    }
                                    else
                                    {
                                        Game1.players[i].respawnIcons();
                                    }
                                }
                                timer = 4000;
                            }
                            newWaveState ++;
                        }
                        else //normal wave
                        {
                            // Same "WAVE round-step" label as Pac-Man mode.
                            Game1.gamePlay.setUpAnnouncement("WAVE " + (1 + wave / 5) + "-" + wave % 5); 
                            newWaveState = 2;
                            timer = 2000;
                        }
                    }
                    break;
                case 1:
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if(timer <= 0)
                    {
                        if(!Game1.gamePlay.announcementActive)
                        {
                            Game1.gamePlay.setUpAnnouncement("WAVE " + (1 + wave / 5) + "-" + wave % 5); 
                            newWaveState = 2;
                            timer = 2000;
                        }
                    }
                    break;
                case 2:
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if(timer <= 0 && !Game1.gamePlay.announcementActive)
                    {
                        newWaveState ++;
                    }
                    break;
                // Entered straight after the announcement wait, so the first creature appears in
                // the same frame this state begins.
                case 3:
                    //adding creatures state
                    addCreatures(gameTime);
                    break;
                case 4:
                    // Reached after the final spawn plus one more timer period. Clearing addWave
                    // lets the next wave start once no live targets remain.
                    addWave = false;
                    break;
            }
        }
        #endregion	  
	    //DRAW -----------------------------------------------------------------------------------------//

        public void draw(SpriteBatch sb)
        {
            // Draws active slots in ascending index order, so later slots are drawn after earlier
            // ones.
            for (int i = 0; i < enemies.Length; i++)
			{
                if (enemies[i].active)
                {   
  	                enemies[i].draw(sb);
                }
			}
        }
    }
    #endregion
}
