using UnityEngine;

/// <summary>
/// The component of a character prefab, naming and describing the character in the store.
/// </summary>
public class Jumper : MonoBehaviour
{
    public string characterName;
    public string characterDescription;

    public string getName()
    {
        return characterName;
    }

    public string getDescription()
    {
        return characterDescription;
    }
}
