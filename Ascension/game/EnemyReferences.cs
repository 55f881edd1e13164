namespace Ascension
{
    /// <summary>
    /// The creatures the enemy engine asks for, as actor codes of ID. The four bosses are the large
    /// skeletons and ogres, whose reallocate methods set boss; the eight others are the small ones.
    /// </summary>
    public enum enemyReference
    {
        CHEST = ID.chest,
        MURDA = ID.axeOgreLarge,
        ORGAN_THIEF = ID.bat,
        STEGO = ID.eyeBat,
        HEALIA = ID.greenBlobLarge,
        SPLICER = ID.pinkBlobLarge,
        STALKOR = ID.axeSkeletonSmall,
        FOLLOWER = ID.spearSkeletonSmall,
        FIREFLY = ID.axeOgreSmall,
        STALEMATE = ID.clubOgreSmall,
        MALKOR = ID.axeSkeletonLarge,
        PROTEUS = ID.spearSkeletonLarge,
        GARGANOID = ID.clubOgreLarge
    }

    public enum BlockReference
    {
        NONE = ID.empty
    }

    // The names Enemies.CombatAndCollisions.cs gives the actor codes and state numbers. The bow skeleton has no
    // actor code, so it takes the unused 10.
    public enum SkelEnemies
    {
        bowSkel = 10,
        axeSkel = ID.axeSkeletonSmall,
        axeSkelProt = ID.axeSkeletonLarge,
        spearSkel = ID.spearSkeletonSmall,
        spearSkelProt = ID.spearSkeletonLarge
    }

    public enum OrgousEnemies
    {
        axeOgre = ID.axeOgreSmall,
        axeOgreProt = ID.axeOgreLarge,
        clubOgre = ID.clubOgreSmall,
        clubOgreProt = ID.clubOgreLarge
    }

    public enum BlobEnemies
    {
        largeBlob = ID.greenBlobLarge,
        smallBlob = ID.greenBlobSmall,
        mediumBlob = ID.pinkBlobLarge,
        tinyBlob = ID.pinkBlobSmall
    }

    public enum AxeSkeletonState { attack = 4, hit = 19 }
    public enum SpearSkeletonState { hit = 19 }
    public enum AxeOgreState { hit = 19 }
    public enum ClubOgreState { parried = 18, hit = 19 }
    public enum CommonEnemyState { dying = 20 }
    public enum BoltArcherState { die = 2 }
}
