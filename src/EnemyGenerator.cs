/*
 * Spawns enemy, boss and meteor prefabs into the scene and tunes each one's health to the current
 * level and difficulty. Other code reaches the single instance stored in Awake and calls
 * CreateEnemy with a type, which optionally reports the spawn to GameManager, picks a prefab and
 * rotation by a switch, parents the new object under this generator, and scales the health of its
 * Enemy component. Two helpers answer boss questions: one climbs the transform hierarchy to the
 * owning BossControl, the other tells whether a type is one of the ten numbered bosses.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
    /// <summary>
    /// Enum order does not pick the prefab; the switch in CreateEnemy maps each value to an array
    /// slot, e.g. Alien1 uses enemies[7] and Boss8 uses bosses[7].
    /// </summary>
    public enum EnemyType
    {
        SpaceShip1,
        SpaceShip2,
        SpaceShip3,
        SpaceShip4,
        SpaceShip5,
        SpaceShip6,
        SpaceShip7,
        Weapon,
        Meteor,

        Boss1,
        Boss2,

        Boss3,
        Boss4,
        Boss5,
        Boss6,
        Boss7,

        Alien1,
        Alien2,
        Alien3,
        AlienMine,

        Boss1Game,
        Boss1SateliteGame,

        Boss8,
        Boss9,
        Boss10,

        Boss1Satelite,

        MiniMine,

        SpaceShip8,
        SpaceShip9
    };

    /// <summary>
    /// CreateEnemy reads slots 0 to 9, so ten prefabs are needed for Boss1 to Boss10.
    /// </summary>
    public GameObject[] bosses;
    /// <summary>
    /// Slots 0 to 16 are read: ships 1 to 7 in 0 to 6, aliens, mines and Boss1 pieces in 7 to 14,
    /// ships 8 and 9 in 15 and 16.
    /// </summary>
    public GameObject[] enemies;
    /// <summary>
    /// One entry is picked at random per Meteor spawn, so the array must not be empty.
    /// </summary>
    public GameObject[] meteors;

    /// <summary>
    /// Indexed by the integer value of GameUserModel.gameDifficulty, so it needs an entry for every
    /// difficulty value.
    /// </summary>
    public float[] gameDifficultyHealthFactor;

    public static EnemyGenerator instance;

    /// <summary>
    /// Stores the most recent Awake as the shared instance; calls made before it runs find instance
    /// unset.
    /// </summary>
    public void Awake()
    {
        instance = this;
    }



    public GameObject CreateEnemy(Vector3 pos, EnemyType eType, bool isIncreaseEnemyCount = true)
    {
        GameObject enemy = null;

        // Counting happens before the switch, so it also occurs for a type with no case, which
        // still returns null.
        if (isIncreaseEnemyCount) // eger bu enemy sayilir ise
            GameManager.instance.IncreaseCreatedEnemyCount(eType); //CreatedEnemyCount i artir

        // Types with no case here, such as Weapon, leave enemy null and reach the warning below.
        switch (eType)
        {
            case EnemyType.SpaceShip1:
                enemy = Instantiate(enemies[0], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.SpaceShip2:
                enemy = Instantiate(enemies[1], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.SpaceShip3:
                enemy = Instantiate(enemies[2], pos, Quaternion.Euler(0, 0, 180)) as GameObject;
                break;

            case EnemyType.SpaceShip4:
                enemy = Instantiate(enemies[3], pos, Quaternion.Euler(0, 0, 180)) as GameObject;
                break;

            case EnemyType.SpaceShip5:
                enemy = Instantiate(enemies[4], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.SpaceShip6:
                enemy = Instantiate(enemies[5], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.SpaceShip7:
                enemy = Instantiate(enemies[6], pos, Quaternion.Euler(0, 0, 180)) as GameObject;
                break;

            case EnemyType.Boss1:
                enemy = Instantiate(bosses[0], pos, Quaternion.Euler(0, 0, 180)) as GameObject;
                break;

            case EnemyType.Boss2:
                enemy = Instantiate(bosses[1], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss3:
                enemy = Instantiate(bosses[2], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss4:
                enemy = Instantiate(bosses[3], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss5:
                enemy = Instantiate(bosses[4], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss6:
                enemy = Instantiate(bosses[5], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss7:
                enemy = Instantiate(bosses[6], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss8:
                enemy = Instantiate(bosses[7], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss9:
                enemy = Instantiate(bosses[8], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss10:
                enemy = Instantiate(bosses[9], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            // Ignores pos: meteors appear at x 290, z 20 with y drawn between -100 and 100, then
            // MeteorControl randomizes the rest, so each meteor prefab must carry that component.
            case EnemyType.Meteor:
                enemy = Instantiate(meteors[Random.Range(0, meteors.Length)], new Vector3(290, Random.Range(-100f, 100f), 20), Quaternion.identity) as GameObject;
                enemy.GetComponent<MeteorControl>().SetRandomProperties();
                break;

            // Ignores pos like Meteor, placing the alien at x 290, z 20 with y between -140 and
            // 140.
            case EnemyType.Alien1:
                enemy = Instantiate(enemies[7], new Vector3(290, Random.Range(-140f, 140f), 20), Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Alien2:
                enemy = Instantiate(enemies[8], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Alien3:
                enemy = Instantiate(enemies[9], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.AlienMine:
                enemy = Instantiate(enemies[10], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.Boss1Game:
                enemy = Instantiate(enemies[11], pos, Quaternion.Euler(0, 0, 180)) as GameObject;
                break;

            case EnemyType.Boss1SateliteGame:
                enemy = Instantiate(enemies[12], pos, Quaternion.Euler(0, 0, 180)) as GameObject;
                break;

            case EnemyType.Boss1Satelite:
                enemy = Instantiate(enemies[13], pos, Quaternion.Euler(0, 0, 180)) as GameObject;
                enemy.transform.parent = transform;
                break;

            case EnemyType.MiniMine:
                enemy = Instantiate(enemies[14], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                enemy.transform.parent = transform;
                break;

            case EnemyType.SpaceShip8:
                enemy = Instantiate(enemies[15], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;

            case EnemyType.SpaceShip9:
                enemy = Instantiate(enemies[16], pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                break;
        }

        if (enemy != null)
        {
            enemy.transform.parent = transform;


            // Every spawned prefab needs an Enemy component, or the assignments below throw.
            Enemy enemyComp = enemy.GetComponent<Enemy>();
            enemyComp.enemyType = eType;

            // Level 11 scales by LevelManager.strongOfEndless instead of difficulty: health 100
            // with strength 0.5 becomes 100 + 0.5 × 100 = 150.
            if (GameUserModel.currentLevelNum == 11)
            {
                enemyComp.health = enemyComp.health + (LevelManager.instance.strongOfEndless*enemyComp.health);
            }
            else
            {
                // Other levels multiply by the difficulty factor, so a factor of 1.5 turns health
                // 100 into 150.
                enemyComp.health = enemyComp.health * gameDifficultyHealthFactor[(int)GameUserModel.gameDifficulty];
            }
        }
        else
            Debug.LogWarning(eType + " cant Find.Check EnemyGenerator");

        return enemy;
    }

    /// <summary>
    /// Checks only ancestors, never child itself, recursing upward until a parent tagged Boss is
    /// found; returns that parent's BossControl, or null once the root is passed without a match.
    /// </summary>
    public BossControl FindRootOfBossControl(Transform child)
    {
        Transform parent = child.parent;

        if (parent != null)
        {
            if (string.Equals(parent.tag, "Boss"))
            {
                return parent.GetComponent<BossControl>();
            }
            else
            {
                return FindRootOfBossControl(parent);
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// True only for Boss1 to Boss10; Boss1Game, Boss1Satelite and Boss1SateliteGame count as
    /// non-bosses.
    /// </summary>
    public bool IsEnemyTypeBoss(EnemyType enemyType)
    {
        if (enemyType == EnemyType.Boss1 ||
            enemyType == EnemyType.Boss2 ||
            enemyType == EnemyType.Boss3 ||
            enemyType == EnemyType.Boss4 ||
            enemyType == EnemyType.Boss5 ||
            enemyType == EnemyType.Boss6 ||
            enemyType == EnemyType.Boss7 ||
            enemyType == EnemyType.Boss8 ||
            enemyType == EnemyType.Boss9 ||
            enemyType == EnemyType.Boss10)
        {
            return true;
        }

        return false;
    }
}
