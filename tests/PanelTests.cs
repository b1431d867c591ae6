/*
 * Checks UI panels driven by managers and messages. It covers a score that rolls toward its target
 * and queues notices, and the character store's preview, prices and wrapping index. It also covers
 * a hit-point bar placed on the canvas from a viewport point, start curtains, a rolling number
 * display and a high-score row.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : SceneTest
{
    [Fact]
    public void PanelScore_ClimbsToTheScore_AndShowsNoticesOneAtATime()
    {
        Managers();
        var panel = Make<PanelScore>(null, typeof(Text));
        panel.textScoreAmount = panel.GetComponent<Text>();
        panel.rateOfChangePerSecond = 8f;
        panel.FXScoreGained = EffectPrefab();
        panel.textNotification = Make<Text>(panel.gameObject);
        var tween = Make<TweenMain>(panel.gameObject);
        // Finishing the tween tells the panel the current notification is done, which lets the
        // next queued one show.
        tween.onFinished = panel.OnNotificationComplete;
        panel.tweensNotification = new[] { tween };
        panel.OnStartGame();

        DataManager.instance.addToScorePassed(3);
        // At 8 per second the shown score moves 2 per 0.25 s frame, so it reads 2 now and stops at
        // the target of 3 two frames later.
        Step();
        Assert.Equal("2", panel.textScoreAmount.text);
        Step(2);
        Assert.Equal("3", panel.textScoreAmount.text);
        DataManager.instance.addToScorePassed(1);
        Step();
        // One effect is expected for each of the two score gains.
        Assert.Equal(2, Effects(panel));

        foreach (string name in new[] { "ROCK", "TREE" })
        {
            string message = name;
            Messenger<string>.Broadcast(panel.gameObject, MsgKeys.GameNotification, ref message);
        }
        // The second notice waits while the first is on screen.
        Assert.Equal("ROCK Destroyed!", panel.textNotification.text);
        Step(4);
        // The tween's default 1 s duration is four frames; its end hides the notice.
        Assert.False(panel.textNotification.gameObject.activeSelf);
        Step();
        Assert.Equal("TREE Destroyed!", panel.textNotification.text);
    }

    [Fact]
    public void PanelStore_PreviewsTheSelectedCharacter_WithItsPriceOrPlay()
    {
        // Character 1 is selected; it costs 100 and is not owned, with 80 coins held.
        var (store, gui) = Store();
        store.gameObject.AddComponent<SkinnedMeshRenderer>();
        gui.OpenPanel(store.gameObject);
        Assert.Equal(1, store.transformJumperPreview.childCount);
        Assert.Equal("Character 1", store.textTitle.text);
        Assert.Equal("Runs 1", store.textDescription.text);
        Assert.Equal("80", store.textCoinsAmount.text);
        // A cost of -1 marks a character as owned; this one is not, so only the unlock price
        // shows.
        Assert.False(store.buttonPlay.gameObject.activeSelf);
        Assert.Equal("100", store.textButtonCostValue.text);
        Step();
        // After a frame, the preview's renderer is expected to be on the UI sorting layer.
        Assert.Equal(store.sortingLayerUIUniqueID, store.transformJumperPreview.GetComponentInChildren<SkinnedMeshRenderer>().sortingLayerID);

        // Marks index 1 as owned before the purchase message, so the refresh shows Play and hides
        // Unlock.
        DataManager.instance.characterCosts[1] = -1;
        int index = 1;
        Messenger<int>.Broadcast(store.gameObject, MsgKeys.PurchasedCharacter, ref index);
        Assert.True(store.buttonPlay.gameObject.activeSelf);
        Assert.False(store.buttonUnlock.gameObject.activeSelf);

        gui.ClosePanel(store.gameObject);
        // Closing the panel removes the preview model.
        Assert.Equal(0, store.transformJumperPreview.childCount);
    }

    [Fact]
    public void PanelStore_IndexWraps_AndUnlockNeedsTheCoins()
    {
        var (store, gui) = Store();
        gui.OpenPanel(store.gameObject);
        // Index 1 costs 100 against 80 coins; index 2 costs 50, so Unlock becomes usable.
        Assert.False(store.buttonUnlock.interactable);
        store.ChangeCharacterPreview(1);
        Assert.True(store.buttonUnlock.interactable);
        // Past the last of three characters the index wraps to 0, which is owned, so Play shows;
        // -1 from 0 wraps to 2.
        store.ChangeCharacterPreview(1);
        Assert.Equal(0, store.GetCharacterIndex());
        Assert.True(store.buttonPlay.gameObject.activeSelf);
        store.ChangeCharacterPreview(-1);
        Assert.Equal(2, store.GetCharacterIndex());
    }

    private static (PanelStore, GUIManager) Store()
    {
        var data = Make<DataManager>();
        // Three Jumper objects serve as character prefabs, named and described by their index.
        data.characterPrefabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var jumper = Make<Jumper>(null, typeof(SkinnedMeshRenderer));
            jumper.characterName = "Character " + i;
            jumper.characterDescription = "Runs " + i;
            data.characterPrefabs[i] = jumper.gameObject;
        }
        data.characterCosts = new[] { -1, 100, 50 };
        PlayerPrefs.SetInt(Constants.PrefsKey_Coins, 80);
        PlayerPrefs.SetInt(Constants.PrefsKey_SelectedCharacter, 1);

        var store = Make<PanelStore>();
        // Kept inactive while its fields are filled, so its first enable comes from gui.OpenPanel.
        store.gameObject.SetActive(false);
        store.transformJumperPreview = new GameObject("Preview").transform;
        store.transformJumperPreview.parent = store.transform;
        store.textCoinsAmount = Make<Text>(store.gameObject);
        store.textTitle = Make<Text>(store.gameObject);
        store.textDescription = Make<Text>(store.gameObject);
        store.textButtonCostValue = Make<Text>(store.gameObject);
        store.buttonPlay = Make<Button>(store.gameObject);
        store.buttonUnlock = Make<Button>(store.gameObject);
        return (store, Make<GUIManager>());
    }

    [Fact]
    public void PanelHitPoints_FollowsItsSpawnableOnTheCanvas()
    {
        Managers().gameCamera = Make<Camera>();
        // Ten units back along z, so the target at z = 0 lies past the near plane.
        GameManager.instance.gameCamera.transform.position = new Vector3(0f, 0f, -10f);
        Make<GUIManager>().uiCanvasRectTransform = new GameObject("Canvas", typeof(RectTransform)).GetComponent<RectTransform>();
        GUIManager.instance.uiCanvasRectTransform.sizeDelta = new Vector2(1920f, 1080f);
        var spawner = Spawner<Spawner>(1);
        spawner.m_SpawnablePrefabs[0].startingHitPoints = 4;
        spawner.DoSpawn();
        var target = Alive(spawner)[0];
        // Half of the 8.89-unit half-width at 16:9, and half of the half-height of 5, so
        // WorldToViewportPoint gives (0.75, 0.75).
        target.transform.position = new Vector3(5f * 16f / 9f / 2f, 2.5f, 0f);
        target.DoDamage(1);

        var bar = Make<PanelHitPoints>(null, typeof(RectTransform), typeof(Slider));
        bar.progressBar = bar.GetComponent<Slider>();
        bar.SetSpawnable(target);
        Step();
        var at = bar.GetComponent<RectTransform>().anchoredPosition;
        // Expected canvas position for that viewport point on the 1920 by 1080 canvas.
        Assert.Equal(480f, at.x, 3);
        Assert.Equal(810f, at.y, 3);
        // 3 of 4 hit points are left after one point of damage.
        Assert.Equal(0.75f, bar.progressBar.value);
    }

    [Fact]
    public void PanelStartCurtains_OpensOnce_ClosesWhenFinished_AndResets()
    {
        var gui = Make<GUIManager>();
        var curtains = Make<PanelStartCurtains>();
        var bars = new[] { Make<Animator>(curtains.gameObject), Make<Animator>(curtains.gameObject) };
        curtains.barAnimators = bars;

        curtains.OpenCurtains();
        Assert.All(bars, bar => Assert.Equal("Open", bar.playingState));
        GameObject sender = null;
        // A Finished message, here with a null sender, is expected to hide the panel.
        Messenger<GameObject>.Broadcast(curtains.gameObject, MsgKeys.Finished, ref sender);
        Assert.False(curtains.gameObject.activeSelf);

        gui.OpenPanel(curtains.gameObject);
        // After reopening, Reset returns both bars to Idle so they can open again.
        curtains.Reset();
        Assert.All(bars, bar => Assert.Equal("Idle", bar.playingState));
        curtains.OpenCurtains();
        Assert.All(bars, bar => Assert.Equal("Open", bar.playingState));
    }

    [Fact]
    public void RollingNumberDisplay_RollsToTheTarget_WithTheEffectAtMostOncePerLimit()
    {
        var display = Make<RollingNumberDisplay>(null, typeof(Text));
        display.textAmount = display.GetComponent<Text>();
        display.FXPositiveChange = EffectPrefab();
        display.rateOfChangePerSecond = 4f;
        display.formatString = "F1";

        display.AddTargetValue(4f);
        // A rate of 4 per second is 1 per 0.25 s frame.
        Step();
        Assert.Equal("1.0", display.textAmount.text);
        Step(5);
        // Five more frames would reach 6, but the display stops at the target.
        Assert.Equal("4.0", display.textAmount.text);
        // The rise from 0 to 4 is expected to spawn two effects, not one per frame.
        Assert.Equal(2, Effects(display));

        display.SetTargetValue(5f);
        Step();
        Assert.Equal(3, Effects(display));
        display.Reset();
        // Reset shows zero in the same F1 format.
        Assert.Equal("0.0", display.textAmount.text);
    }

    [Fact]
    public void RectHighScoreEntry_FillsItsTexts()
    {
        var entry = Make<RectHighScoreEntry>();
        entry.textPlace = Make<Text>(entry.gameObject);
        entry.textScore = Make<Text>(entry.gameObject);
        entry.textInitials = Make<Text>(entry.gameObject);
        entry.SetData(2, 350, "ABC");
        // Place, score and initials are expected as plain number and text strings.
        Assert.Equal(new[] { "2", "350", "ABC" }, new[] { entry.textPlace.text, entry.textScore.text, entry.textInitials.text });
    }
}
