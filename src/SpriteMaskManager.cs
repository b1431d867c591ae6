/*
 * Spreads sprite mask updates across frames. Each mask announced by the SpriteMaskSpawned message
 * has its renderers hidden and is queued. Update then takes up to maxSpriteMasksAtOnce masks per
 * frame, enables each one, runs its update and shows its renderers. The mask component is disabled
 * again on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteMaskManager : MonoBehaviour {
    private Queue<SpriteMask> queuedMasksToFlashUpdate;
    private Queue<SpriteMask> queuedMasksToDisable;
    public int maxSpriteMasksAtOnce = 30;

    private void Awake () {
        queuedMasksToFlashUpdate = new Queue<SpriteMask>();
        queuedMasksToDisable = new Queue<SpriteMask>();
    }

    private void OnEnable() {
        Messenger<SpriteMask>.AddListener(gameObject, MsgKeys.SpriteMaskSpawned, OnSpriteMaskSpawned);
    }

    private void OnDisable()
    {
        Messenger<SpriteMask>.RemoveListener(gameObject, MsgKeys.SpriteMaskSpawned, OnSpriteMaskSpawned);
    }

    private void Update () {
        // Masks processed last frame are switched off first, so each mask component stays enabled
        // for one frame. Its renderers stay on.
        foreach (var item in queuedMasksToDisable) {
            if (null != item) {
                item.enabled = false;
            }
        }
        queuedMasksToDisable.Clear();

        // update maximum of n sprite masks per frame
        for (int i = 0; queuedMasksToFlashUpdate.Count > 0 && i < maxSpriteMasksAtOnce; i++) {
            // Example: 75 queued masks with a limit of 30 are handled as 30, 30 and 15 over three
            // frames. A limit of zero or less handles none.
            var item = queuedMasksToFlashUpdate.Dequeue();
            if (null != item) {
                item.enabled = true;
                item.update();
                item.GetComponent<Renderer>().enabled = true;
                foreach (SpriteRenderer renderer in item.GetComponentsInChildren<SpriteRenderer>()) {
                    renderer.enabled = true;
                }

                queuedMasksToDisable.Enqueue(item);
            }
        }
    }

    // called when sprite mask is spawned
    private void OnSpriteMaskSpawned(ref SpriteMask mask) {
        if (null != mask) {
            mask.GetComponent<Renderer>().enabled = false;
            // GetComponentsInChildren includes the mask's own object.
            foreach (SpriteRenderer renderer in mask.GetComponentsInChildren<SpriteRenderer>()) {
                renderer.enabled = false;
            }
            
            queuedMasksToFlashUpdate.Enqueue(mask);
        }
    }
}
