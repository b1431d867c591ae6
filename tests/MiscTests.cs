/*
 * Checks smaller components against the frame loop and the Messenger. It covers a power's colour
 * fade under pause with its collider, sound and particles, a wave counter gated by game state, and
 * masks revealed a few per frame. It also covers objects that outlive a scene load, prefab
 * identity, a collider sized to the camera, a blinking sprite and an animation started on its
 * first frame.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class MiscTests : SceneTest
{
    [Fact]
    public void SuperPower_FadesTogglesAndAnswersItsDamage()
    {
        var gameManager = Managers();
        var power = Make<SuperPower>();
        power.mySpriteRenderer = Make<SpriteRenderer>(power.gameObject);
        power.mySpriteRenderer.gameObject.SetActive(false);
        power.myCollider = Make<BoxCollider>(power.gameObject);
        power.fxToClearImmediately = new[] { Make<ParticleSystem>(power.gameObject) };
        power.fxToFade = new[] { Make<ParticleSystem>(power.gameObject) };
        power.loopingSoundGroupName = "Hum";
        power.colorActivated = new Color(1f, 1f, 1f, 1f);
        // Starts fully transparent, so the fade toward colorActivated over timeToLerpColors shows
        // in alpha alone.
        power.colorDeactivated = power.mySpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        power.timeToLerpColors = 1f;
        power.damagePerSecond = 7f;

        power.Activate(true);
        Step(2);
        bool paused = true;
        Messenger<bool>.Broadcast(gameManager.gameObject, MsgKeys.GamePaused, ref paused);
        Step(2);
        // Two frames, half of the one-second fade, ran before the pause; the two paused frames
        // left alpha at 0.5.
        Assert.Equal(0.5f, power.mySpriteRenderer.color.a);
        Assert.True(power.myCollider.gameObject.activeSelf && MasterAudio.IsPlaying("Hum"));
        Assert.True(power.fxToClearImmediately[0].emission.enabled && power.fxToFade[0].emission.enabled);

        paused = false;
        Messenger<bool>.Broadcast(gameManager.gameObject, MsgKeys.GamePaused, ref paused);
        power.Activate(false);
        // Four frames give the full second for the fade back out, after which every part is
        // expected to be off.
        Step(4);
        Assert.False(power.mySpriteRenderer.gameObject.activeSelf || power.myCollider.gameObject.activeSelf || MasterAudio.IsPlaying("Hum"));
        Assert.False(power.fxToClearImmediately[0].emission.enabled || power.fxToFade[0].emission.enabled);

        float dps = 0f;
        Messenger<float>.Broadcast(power.gameObject, MsgKeys.GetDamagePerSecond, ref dps);
        Assert.Equal(7f, dps);
    }

    [Fact]
    public void WaveCounter_CountsWavesOnlyWhilePlayerIsInControl()
    {
        var gameManager = Managers();
        // Waves are recognised by layer 4; the second collider has no Wave and is not put on layer
        // 4.
        gameManager.layerWaves = 1 << 4;
        var counter = Make<WaveCounter>();
        var wave = Make<BoxCollider>(null, typeof(Wave));
        wave.gameObject.layer = 4;
        var other = Make<BoxCollider>();

        counter.OnTriggerEnter(wave);
        Messenger.Broadcast(gameManager.gameObject, MsgKeys.StartPlayerControl);
        counter.OnTriggerEnter(wave);
        counter.OnTriggerEnter(other);
        Messenger.Broadcast(gameManager.gameObject, MsgKeys.EndGame);
        counter.OnTriggerEnter(wave);
        // Only the entry made between StartPlayerControl and EndGame counts.
        Assert.Equal(1, DataManager.instance.getScorePassed());
    }

    [Fact]
    public void SpriteMaskManager_ShowsQueuedMasksAFewPerFrame()
    {
        var manager = Make<SpriteMaskManager>();
        manager.maxSpriteMasksAtOnce = 1;
        var masks = new[] { Make<SpriteMask>(null, typeof(SpriteRenderer)), Make<SpriteMask>(null, typeof(SpriteRenderer)) };
        foreach (var spawned in masks)
        {
            var mask = spawned;
            mask.enabled = false;
            Messenger<SpriteMask>.Broadcast(manager.gameObject, MsgKeys.SpriteMaskSpawned, ref mask);
        }
        // Queued masks stay hidden until the manager's update reveals them, one per frame at this
        // limit.
        Assert.False(masks[0].GetComponent<Renderer>().enabled || masks[1].GetComponent<Renderer>().enabled);

        Step();
        Assert.True(masks[0].enabled && masks[0].GetComponent<Renderer>().enabled);
        Assert.False(masks[1].GetComponent<Renderer>().enabled);
        Step();
        // The next frame turns the first mask off as it shows the second.
        Assert.False(masks[0].enabled);
        Assert.True(masks[1].enabled && masks[1].GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void StartupSettingsManager_SurvivesAlone_AndFollowsTheDevice()
    {
        var first = Make<StartupSettingsManager>();
        first.m_AllowAutoRotatePortrait = true;
        Engine.LoadScene();
        var copy = Make<StartupSettingsManager>();
        // A second manager made after the load is expected to destroy itself, leaving the first.
        Assert.True(copy == null && first != null);

        Input.deviceOrientation = DeviceOrientation.Portrait;
        Step();
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToLandscapeLeft);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Input.deviceOrientation = DeviceOrientation.PortraitUpsideDown;
        Step();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // Objects that survive scene loads would outlast this test, so it destroys them itself.
        Object.Destroy(first.gameObject);
    }

    [Fact]
    public void Persistent_SurvivesASceneLoad()
    {
        var kept = Make<Persistent>();
        var dropped = new GameObject("Dropped");
        Engine.LoadScene();
        Assert.True(kept != null && dropped == null);
        // Removed by hand for the same reason as in the settings test.
        Object.Destroy(kept.gameObject);
    }

    [Fact]
    public void PrefabPointer_EqualOnlyForTheSamePrefab()
    {
        var prefab = new GameObject("Rock");
        var a = Make<PrefabPointer>();
        var b = Make<PrefabPointer>();
        var c = Make<PrefabPointer>();
        a.SetPrefab(prefab);
        b.SetPrefab(prefab);
        c.SetPrefab(new GameObject("Tree"));
        Assert.True(a.Is(b) && !a.Is(c));
        Assert.Equal("Rock", a.GetPrefabName());
        Assert.Equal(prefab.GetInstanceID(), b.GetPrefabInstanceID());
    }

    [Fact]
    public void SizeColliderToCamera_CoversTheView()
    {
        var sizer = Make<SizeColliderToCamera>(null, typeof(BoxCollider));
        sizer.cameraToMatch = Make<Camera>();
        sizer.additionalSizing = new Vector3(1f, 2f, 3f);
        Step();
        var size = sizer.GetComponent<BoxCollider>().size;
        // Orthographic size 5 gives a view 10 units high; at the 16:9 screen these tests assume it
        // is about 17.78 wide, plus 1 from additionalSizing.
        Assert.Equal(10f * 16f / 9f + 1f, size.x, 4);
        // Height is 10 plus 2; depth comes from additionalSizing alone, 3.
        Assert.Equal(new Vector3(size.x, 12f, 3f), size);
    }

    [Fact]
    public void TimeTicker_BlinksEachSecond()
    {
        var ticker = Make<TimeTicker>(null, typeof(SpriteRenderer));
        for (int i = 0; i < 8; i++)
        {
            Step();
            // Time.time grows by 0.25 per frame, so the sprite shows from 1.0 to 1.75 s, hides
            // from 2.0 to 2.75 s, and so on.
            Assert.Equal((int)Time.time % 2 == 1, ticker.GetComponent<Renderer>().enabled);
        }
    }

    [Fact]
    public void SeriouslyPlayAnimation_PlaysAtStart()
    {
        var animation = Make<SeriouslyPlayAnimation>(null, typeof(Animation)).GetComponent<Animation>();
        Step();
        Assert.True(animation.isPlaying);
    }
}
