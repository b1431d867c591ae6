using UnityEngine;

/// <summary>
/// The run's score and the saved coins, selected character and character store data.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager instance;

    public GameObject[] characterPrefabs;

    /// <summary>
    /// A negative cost marks an unlocked character.
    /// </summary>
    public int[] characterCosts;

    private int scorePassed = 0;

    void Awake()
    {
        instance = this;
    }

    public int getScorePassed()
    {
        return scorePassed;
    }

    public void addToScorePassed(int amount)
    {
        scorePassed += amount;
    }

    public int getTotalCoins()
    {
        return PlayerPrefs.GetInt(Constants.PrefsKey_Coins);
    }

    public int getSelectedCharacter()
    {
        return PlayerPrefs.GetInt(Constants.PrefsKey_SelectedCharacter);
    }

    public int getCharacterCount()
    {
        return characterPrefabs.Length;
    }

    public GameObject getCharacterPrefab(int index)
    {
        return characterPrefabs[index];
    }

    public int getCharacterCost(int index)
    {
        return characterCosts[index];
    }
}
