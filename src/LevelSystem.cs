using UnityEngine;

/// <summary>
/// Level n needs (n² - 1) * 10 total XP, e.g. level 1 needs 0, level 2 needs 30, level 3 needs 80.
/// </summary>
public class LevelSystem 
{
    /// <summary>
    /// Get total xp from given game count.
    /// </summary>
    public static int Get_XP_From_GameCount(int gameCount)
    {
        return gameCount * 10;
    }

    /// <summary>
    /// Get total xp from given level.
    /// </summary>
    public static int Get_XP_From_Level(int level)
    {
        if(level <= 0)
        {
            return 0;
        }
        else
        {
            return ((level * level) - 1) * 10;
        }
    }

    /// <summary>
    /// Get level from given XP
    /// </summary>
    public static int Get_Level_From_XP(int xp)
    {
        // Level 1 costs 0 XP, so any xp of at least 0 yields level 1 or higher; a negative xp
        // yields 0.
        int levelCounter = 1;
        while (Get_XP_From_Level(levelCounter) <= xp)
        {
            levelCounter++;
        }

        return levelCounter - 1;
    }
}
