/*
 * Tests the Collection scene: the card sections, buying chests, chained chest dialogs, the rare
 * chest, tapping cards, and the ad box with its cooldown and its no-fill case. Unlocked pieces are
 * stored per card under "cmcc_" plus the card ID, as a comma-separated list of piece indexes. The
 * constructor deletes those keys and the ad box end time. It then clears CollectionManager's
 * private static instance through reflection, opens the scene and runs half a second, so every
 * test starts with an empty collection. Pieces gives the total number of collected pieces that
 * most assertions compare.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The collection, its chests and the chest ad box, through the Collection scene.</summary>
public class CollectionTests
{
    public CollectionTests()
    {
        TestGame.Init();
        Host.Errors.Clear();
        // The card IDs come from whatever manager exists at this point, since only the pref keys
        // are needed for the deletion.
        foreach (var card in AllCards()) PlayerPrefs.DeleteKey("cmcc_" + card.ID);
        PlayerPrefs.DeleteKey(PrefKeys.PREF_KEY_AD_BOX_ENABLE_END_TIME);
        // Without this reset the old manager would keep earlier tests' pieces in memory. With it,
        // the next use of Instance builds a new manager that reads the cleared keys.
        typeof(CollectionManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        SceneNavigator.GotoCollection();
        Host.Run(0.5f);
    }

    static CollectionCard[] AllCards()
    {
        var manager = CollectionManager.Instance;
        return manager.NormalCards.Concat(manager.SpecialCards).Concat(manager.RareCards).ToArray();
    }

    /// <summary>
    /// A card with nothing collected has null CollectedPieces, and it counts as zero here. The test
    /// below picks its one changed card by that same null check.
    /// </summary>
    static int Pieces() => AllCards().Sum(c => c.CollectedPieces?.Length ?? 0);

    static GameObject Chests => Host.Find("ChestScrollView");

    [Fact]
    public void CardsAreShownInThreeSections()
    {
        // Three sections hold 3, 2 and 2 cards. The first card shows the card_lock sprite, and no
        // chest view exists until Chests is tapped.
        var sections = Host.Find("Content").transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "COMMON", "SPECIAL", "RARE" }, sections.Select(s => s.Find("Title").GetComponent<Text>().text));
        Assert.Equal(new[] { 3, 2, 2 }, sections.Select(s => s.Find("Cards").childCount));
        Assert.Equal("card_lock", sections[0].Find("Cards").GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Null(Chests);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AChestUnlocksAPieceThatIsSavedAndShown()
    {
        // The Chests tab replaces the card scroll view with the chest scroll view.
        Assert.True(Host.Tap("Chests"));
        Assert.NotNull(Chests);
        Assert.Null(Host.Find("CardScrollView"));
        // One chest unlocks exactly one piece, and the key stores that single index as text. The
        // dialog shows the card's image under "Cards/". Three of its piece masks stay visible,
        // because a card has four pieces and only one is open.
        Assert.True(Host.Tap("BuyChest"));
        Assert.Equal(1, Pieces());
        var card = AllCards().Single(c => c.CollectedPieces != null);
        Assert.Equal(card.CollectedPieces[0].ToString(), PlayerPrefs.GetString("cmcc_" + card.ID));
        var dialog = Host.Find("OpenChestDialog(Clone)").GetComponent<OpenChestDialog>();
        Assert.Equal("Cards/" + card.Image, dialog.cardUI.cardImage.sprite.name);
        Assert.True(dialog.cardUI.pieceLightImage.gameObject.activeSelf);
        Assert.Equal(3, dialog.cardUI.pieceMasks.Count(m => m.gameObject.activeSelf));

        Assert.True(Host.Tap("Claim"));
        Host.Frame();
        Assert.Null(Host.Find("OpenChestDialog(Clone)"));
        // Rebuilding the card from JSON that holds only its id must load the same pieces from
        // prefs.
        Assert.Equal(card.CollectedPieces, CollectionCard.CreateCard(SimpleJSON.JSON.Parse("{\"id\": " + card.ID + "}")).CollectedPieces);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClaimOpensTheChainedChestsFirst()
    {
        // With this context, built from the first normal card with 0 and 1, the first Claim leaves
        // a dialog open and the second closes it. Only one piece is collected across both.
        DialogUtil.ShowDialogWithContext("OpenChestDialog", new OpenChestDialogContext(CollectionManager.Instance.NormalCards[0], 0, 1));
        Host.Tap("Claim");
        Host.Frame();
        Assert.NotNull(Host.Find("OpenChestDialog(Clone)"));
        Host.Tap("Claim");
        Host.Frame();
        Assert.Null(Host.Find("OpenChestDialog(Clone)"));
        Assert.Equal(1, Pieces());
    }

    [Fact]
    public void TheRareChestGivesAMissingPieceAndARepeatChangesNothing()
    {
        var last = CollectionManager.Instance.RareCards[1];
        // Every piece of every card is unlocked except piece 3 of the second rare card. The
        // listener is added afterwards, so this setup adds nothing to the count.
        foreach (var card in AllCards())
            for (int i = 0; i < card.NumberOfPieces; i++)
                if (card != last || i != 3) card.UnlockPiece(i);
        int events = 0;
        CollectionEvents.CardPieceUnlockedEvent.AddListener(id => events++);
        // Unlocking a piece that is already open raises no event and leaves the stored list at
        // "0,1,2".
        last.UnlockPiece(0);
        Assert.Equal(0, events);
        Assert.Equal("0,1,2", PlayerPrefs.GetString("cmcc_" + last.ID));

        Host.Tap("Chests");
        // The rare chest must give the one missing piece, raising exactly one event. A second rare
        // chest, with nothing left to unlock, raises no event, and the total stays at four pieces
        // for each card.
        Host.Tap("BuyRareChest");
        Assert.True(last.IsPieceUnlocked(3));
        Assert.Equal(1, events);
        Host.Tap("Claim");
        Host.Frame();
        Host.Tap("BuyRareChest");
        Assert.Equal(1, events);
        Assert.Equal(AllCards().Length * 4, Pieces());
        Assert.Equal("Cards/card_pebble", Host.Find("OpenChestDialog(Clone)").GetComponent<OpenChestDialog>().cardUI.cardImage.sprite.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ACompleteCardOpensItsDialogAndAnIncompleteOneTheChests()
    {
        // The first normal card is complete, and the second has only piece 2.
        for (int i = 0; i < 4; i++) CollectionManager.Instance.NormalCards[0].UnlockPiece(i);
        CollectionManager.Instance.NormalCards[1].UnlockPiece(2);
        // The tap at index 1 opens the card dialog. Its name "PEBBLE" fades in to an alpha of 1
        // within a second, and tapping Background closes the dialog within half a second.
        Assert.True(Host.Tap("Card(Clone)", 1));
        Host.Run(1f);
        Assert.Equal("PEBBLE", Host.Find("NameText").GetComponent<Text>().text);
        Assert.Equal(1f, Host.Find("Name").GetComponent<CanvasGroup>().alpha, 2);
        Assert.True(Host.Tap("Background"));
        Host.Run(0.5f);
        Assert.Null(Host.Find("CollectionCardDialog(Clone)"));

        // The tap at index 2, on the incomplete card, opens the chest view with the Chests toggle
        // on, and no card dialog appears.
        Assert.True(Host.Tap("Card(Clone)", 2));
        Host.Frame();
        Assert.NotNull(Chests);
        Assert.True(Host.Find("Chests").GetComponent<Toggle>().isOn);
        Assert.Null(Host.Find("CollectionCardDialog(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheAdBoxOpensAChestThenRestsTenMinutes()
    {
        Host.Tap("Chests");
        Host.Run(0.1f);
        Assert.Equal("FREE", Host.Find("AdText").GetComponent<Text>().text);
        // A free ad box opens a chest at once and starts a ten-minute rest. The pattern also
        // accepts 09:58 and 09:59 for time passed before the label is read. During the rest
        // Host.Tap fails, and VideoReady stays visible.
        Assert.True(Host.Tap("AdBox"));
        Host.Frame();
        Assert.NotNull(Host.Find("OpenChestDialog(Clone)"));
        Assert.Equal(1, Pieces());
        Assert.Matches("^(10:00|09:5[89])$", Host.Find("AdText").GetComponent<Text>().text);
        Assert.False(Host.Tap("AdBox"));
        Assert.NotNull(Host.Find("VideoReady"));

        // An end time one second in the past ends the rest. After 0.1 s the label is back to FREE
        // and the button is interactable again.
        PlayerPrefs.SetInt(PrefKeys.PREF_KEY_AD_BOX_ENABLE_END_TIME, Utils.TimeUtil.GetCurentUnixTimeStamp() - 1);
        Host.Run(0.1f);
        Assert.Equal("FREE", Host.Find("AdText").GetComponent<Text>().text);
        Assert.True(Host.Find("AdBox").GetComponent<Button>().interactable);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithNoAdTheBoxAsksForOneAndShowsTheToast()
    {
        // ShowAd is called on the box ad and the bridge is then set to no fill. The box shows
        // VideoLoading, and Host.Tap has no effect.
        AppHintRewardAd.BoxShop.ShowAd();
        AndroidAdBridge.Instance.NoFill = true;
        string output;
        try
        {
            Host.Tap("Chests");
            Host.Frame();
            Assert.False(Host.Tap("AdBox"));
            Assert.NotNull(Host.Find("VideoLoading"));
            // Invoking onClick directly must produce the toast output and open no chest.
            output = TestGame.Capture(() => Host.Find("AdBox").GetComponent<Button>().onClick.Invoke());
        }
        finally
        {
            // The bridge instance is shared, so NoFill is reset here even when an assertion above
            // throws.
            AndroidAdBridge.Instance.NoFill = false;
        }
        Assert.Contains("toast", output);
        Assert.Null(Host.Find("OpenChestDialog(Clone)"));
        Assert.Empty(Host.Errors);
    }
}
