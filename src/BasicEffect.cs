using UnityEngine;

/// <summary>
/// The component of an effect prefab. PlayEffect puts a copy of the effect at a target.
/// </summary>
public class BasicEffect : MonoBehaviour
{
    public bool m_PlayAtPosition = false;

    public static void PlayEffect(GameObject target, BasicEffect effect)
    {
        PlayEffect(target, effect, null != effect && effect.m_PlayAtPosition);
    }

    /// <summary>
    /// With playAtPosition the copy stays where the target was, else it follows the target as a
    /// child. A null effect plays nothing.
    /// </summary>
    public static void PlayEffect(GameObject target, BasicEffect effect, bool playAtPosition)
    {
        if (null == effect)
        {
            return;
        }

        GameObject copy = Instantiate(effect.gameObject);
        copy.transform.position = target.transform.position;

        if (!playAtPosition)
        {
            copy.transform.parent = target.transform;
        }
    }
}
