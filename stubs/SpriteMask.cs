// Stand-in for the third-party sprite-masking asset's mask component; nothing is drawn.
using UnityEngine;

public class SpriteMask : Behaviour
{
    // Recomputes the mask's rendering in the asset; the stand-in has nothing to draw.
    public void update()
    {
    }
}
