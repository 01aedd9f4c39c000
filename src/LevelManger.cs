using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The level selection screen. Level 1 is always unlocked; completing a level unlocks the next one.
/// </summary>
public class LevelManger : MonoBehaviour
{
    public static LevelManger ins;
    public Button[] levelButtons;

    void Awake()
    {
        ins = this;
    }

    // Use this for initialization
    void Start()
    {
        int unlocked = PlayerPrefs.GetInt("UnlockedLevels", 1);
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].interactable = i < unlocked;
        }
    }

    /// <summary>
    /// level is 1-based, as LevelNumber is read by GameController and TrainController.
    /// </summary>
    public void SelectLevel(int level)
    {
        if (!levelButtons[level - 1].interactable)
            return;
        PlayerPrefs.SetInt("LevelNumber", level);
        SceneManager.LoadScene("Loading");
    }

    public void LevelCompleted(int stars)
    {
        int level = PlayerPrefs.GetInt("LevelNumber");
        PlayerPrefs.SetInt("LevelStars" + level, stars);
        if (PlayerPrefs.GetInt("UnlockedLevels", 1) <= level)
        {
            PlayerPrefs.SetInt("UnlockedLevels", level + 1);
        }
    }
}
