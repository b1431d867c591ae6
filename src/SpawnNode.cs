/*
 * Tracks one spawn slot: whether it is alive, the Spawnable it currently holds, and the scale and
 * color of the first one spawned there. The cached values are taken when the original spawnable is
 * set and are kept until Reset.
 */
using UnityEngine;

public class SpawnNode : MonoBehaviour {
    public int sortOrder;

	private bool isAlive = true;
	private Spawnable mySpawnable = null;
	private bool hasSpawnedOnce = false;
	private bool isSpawnableCached = false;
	private Color cacheColor = Color.white;
	private Vector3 cacheScale;
	
	public bool IsAlive() {
		return isAlive;	
	}
	
	public bool HasACachedSpawn() {
		return isSpawnableCached;	
	}
	
	public bool HasSpawnedOnce() {
		return hasSpawnedOnce;	
	}
	
	/// <summary>
	/// Only the original spawnable marks the node as spawned and refreshes the cache; recycled ones
	/// do not.
	/// </summary>
	public void SetOriginalSpawnable(Spawnable newSpawnable) {
		mySpawnable = newSpawnable;
		hasSpawnedOnce = true;
		
		CacheDynamicSettings();
	}
	
	public void SetRecycledSpawnable(Spawnable recycledSpawnable) {
		mySpawnable = recycledSpawnable;	
	}
	
	public Vector3 GetCachedScale() {
		return cacheScale;
	}
	
	public Color GetCachedColor() {
		return cacheColor;	
	}
	
	public void Kill() {
		isAlive = false;
		mySpawnable = null;
	}
	
	/// <summary>
	/// Despawns silently, so no death effect plays.
	/// </summary>
	public void Cull() {
		if(mySpawnable != null) {
			mySpawnable.Despawn(true);
			mySpawnable = null;
		}
	}
	
	public void Reset() {
		mySpawnable = null;
		isAlive = true;
		hasSpawnedOnce = false;
		isSpawnableCached = false;
	}
	
	private void CacheDynamicSettings() {
		if(mySpawnable != null) {
			isSpawnableCached = true;
			cacheScale = mySpawnable.transform.localScale;
			// Listeners on the spawnable or its children write the color through ref. With no
			// listener, cacheColor keeps its earlier value, white at first.
			Messenger<Color>.Broadcast(mySpawnable.gameObject,MsgKeys.GetColor,ref cacheColor);
		}
	}
}
