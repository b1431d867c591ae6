/*
 * Picks one entry of the colours array at random, each equally likely.
 */
using UnityEngine;

public class ColorPresets : MonoBehaviour
{
    public Color[] colors;

    public Color getRandomColor()
    {
        return colors[Random.Range(0, colors.Length)];
    }
}
