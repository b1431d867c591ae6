/*
 * Gives a pooled object its hit points, its spawn and death effects, and its links to the spawn
 * node and spawner. OnSpawned arms it and refills its hit points. Despawn plays the death effect
 * unless silent, tells every SpawnableDespawned listener, and returns the object to PoolBoss.
 * While enabled it listens for EndGame on its own object and then despawns silently.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;

public class Spawnable: MonoBehaviour {
    public BasicEffect m_SpawnEffect;
    public BasicEffect m_DeathEffect;
	
	public string m_MessageOnDeath = string.Empty;
	
	public int m_MinimumLevel = 0;
    public Collider colliderForValidSpawnPlacement;
	
	public int startingHitPoints = 1;
    private int hitPoints;		
		
	private GameObject m_SpawningGameObject = null;
	private SpawnNode m_SpawnNode;
	
	private bool isSpawned = false;
    private Spawnable thisRef;
	
	void OnEnable() {
		// The subscription follows the enabled state, so a disabled pooled object gets no EndGame.
		Messenger.AddListener(gameObject,MsgKeys.EndGame,OnEndGame);
	}
	
	void OnDisable() {
		Messenger.RemoveListener(gameObject,MsgKeys.EndGame,OnEndGame);
	}
	
	public void SetSpawnNode(SpawnNode newNode) {
		m_SpawnNode = newNode;
	}
	
	public SpawnNode GetSpawnNode() {
		return m_SpawnNode;
	}
	
	public void Despawn(bool silent = false) {
		// The guard makes a second Despawn a no-op; for example, EndGame arriving after the object
		// was already killed.
		if(!isSpawned) {
			return;
		}
		
		isSpawned = false;
		
		if(!silent) {
			PlayDespawnedFX();
		}
		
        // A local is needed because a property cannot be passed by ref.
        GameObject despawnedGo = this.gameObject;
		Messenger<GameObject, GameObject>.BroadcastToAllListeners(MsgKeys.SpawnableDespawned, ref despawnedGo, ref m_SpawningGameObject );
		PoolBoss.Despawn(transform);
	}
    public void PlaySpawnedFX() {
        BasicEffect.PlayEffect(gameObject, m_SpawnEffect);
    }
    public void PlayDespawnedFX() {
        BasicEffect.PlayEffect(gameObject, m_DeathEffect);
    }
	
	public int DoDamage(int damagePoints)
	{
		hitPoints -= damagePoints;
        // thisRef exists because this cannot be passed by ref; it is set in OnSpawned.
        Messenger<Spawnable>.BroadcastToAllListeners(MsgKeys.SpawnableDamaged, ref thisRef);
		return hitPoints;
	}
	
	public int GetHitPoints()
	{
		return hitPoints;	
	}
	
	public float GetHitPointsAsPercent()
	{
		// Returns 0 rather than dividing by zero.
		if(startingHitPoints == 0) {
			return 0.0f;	
		}
		
		return (float)hitPoints / startingHitPoints;
	}
	
	public void OnSpawned() {
		isSpawned = true;
        this.hitPoints = this.startingHitPoints;
        this.thisRef = this;
		Messenger.Broadcast(gameObject,MsgKeys.Spawn);
	}
	
	public void OnSpawnedFromSpawner(GameObject SpawningGameObject) {
		m_SpawningGameObject = SpawningGameObject;
		PlaySpawnedFX();
	}
	
	public void OnEndGame()
	{
		Despawn(true);
	}
}
