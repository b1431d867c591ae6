/*
 * Holds event-name strings passed as EventName to the Messenger classes, which key listeners by
 * each string's hash code. A broadcast reaches a listener only when both sides use the same
 * string. The fields are static and not readonly, so reassigning one at runtime changes the event
 * that later calls register or broadcast under.
 */
using UnityEngine;

public class MsgKeys {
	public MsgKeys() {
	}
	
	//DarkTonic
	public static string SetAudioMuted = "SetAudioMuted";
	public static string SetMusicMuted = "SetMusicMuted";
	public static string SetFullScreen = "SetFullScreen";
	public static string SetRenderQualityLevel = "SetRenderQualityLevel";
	public static string GetIsFullScreenAllowed = "GetIsFullScreenAllowed";
	public static string SetMusicVolumeScalar = "SetMusicVolumeScalar";
    
    public static string GameNotification = "GameNotification";
	public static string TouchHold = "TouchHold";

	public static string FollowXYStaticUTPNow = "FollowXYStaticUTPNow";
	/// <summary>
	/// Broadcast to every listener with the despawned object and its spawner as two GameObject
	/// arguments.
	/// </summary>
	public static string SpawnableDespawned = "SpawnableDespawned";
	/// <summary>
	/// Broadcast to every listener with the damaged Spawnable as its one argument.
	/// </summary>
	public static string SpawnableDamaged = "SpawnableDamaged";
	public static string FXExpired = "FXExpired";
	public static string AudioSourceExpired = "AudioSourceExpired";

	public static string Started = "Started";
	public static string Finished = "Finished";
	public static string GamePaused = "GamePaused";
	public static string StartGame = "StartGame";
	public static string RestartGame = "RestartGame";
	public static string EndGame = "EndGame";
	public static string StartPlayerControl = "StartPlayerControl";
	public static string QuitApp = "QuitApp";
	
	public static string SetSortOrder = "SetSortOrder";
	public static string MultiplyScale = "MultiplyScale";
	
	public static string SpriteMaskSpawned = "SpriteMaskSpawned";
	public static string AddSpriteMask = "AddSpriteMask";
	
	public static string Drowned = "Drowned";
	public static string CoinCollected = "CoinCollected";
	
	public static string PurchasedCharacter = "PurchasedCharacter";
	
	public static string Spawn = "Spawn";
	public static string DoSpawn = "DoSpawn";
	public static string DoCull = "DoCull";
	public static string ApplyColor = "ApplyColor";
	/// <summary>
	/// Used with Messenger&lt;Color&gt;.Broadcast, so a listener writes the color into the caller's
	/// variable.
	/// </summary>
	public static string GetColor = "GetColor";
	
	public static string WaypointReached = "WaypointReached";
	public static string GetDamagePerSecond = "GetDamagePerSecond";
}
