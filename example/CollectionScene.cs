// The engine's part of the game: the Collection scene and its dialogs, built in code as the
// editor's files would hold them.
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class CollectionScene
{
    private static CollectionCardUI CardUI(GameObject root, bool clickable)
    {
        var ui = root.AddComponent<CollectionCardUI>();
        ui.cardImage = root.AddComponent<Image>();
        ui.pieceMasks = new Image[4];
        for (int i = 0; i < 4; i++) ui.pieceMasks[i] = Node<Image>("Mask" + i, root.transform, i % 2 * 50 - 25, 25 - i / 2 * 50);
        ui.pieceLightImage = Node<Image>("PieceLight", root.transform);
        ui.pieceLightImage.gameObject.SetActive(false);
        ui.lockSprite = new Sprite { name = "card_lock" };
        if (clickable) root.AddComponent<Button>().onClick.AddPersistentListener(ui.OnClicked);
        return ui;
    }

    public static void Register()
    {
        var card = Host.BuildPrefab("Card", root => CardUI(root, true));
        var section = Host.BuildPrefab("Section", root =>
        {
            var ui = root.AddComponent<CollectionSectionUI>();
            ui.titleText = Label("Title", root.transform, "");
            ui.containerTransform = Node("Cards", root.transform).transform;
            ui.cardPrefab = card.GetComponent<CollectionCardUI>();
        }).GetComponent<CollectionSectionUI>();

        Host.RegisterResource("Dialogs/OpenChestDialog", Host.BuildPrefab("OpenChestDialog", root =>
        {
            root.AddComponent<Canvas>();
            var dialog = root.AddComponent<OpenChestDialog>();
            dialog.cardUI = CardUI(Node("Card", root.transform), false);
            MakeButton("Claim", root.transform, dialog.OnClaimClicked, 0, -400);
        }));
        Host.RegisterResource("Dialogs/CollectionCardDialog", Host.BuildPrefab("CollectionCardDialog", root =>
        {
            root.AddComponent<Canvas>();
            var dialog = root.AddComponent<CollectionCardDialog>();
            MakeButton("Background", root.transform, dialog.OnBackgroundTap);
            dialog.maskImage = Node<Image>("Mask", root.transform);
            dialog.lightImage = Node<Image>("Light", root.transform);
            dialog.cardImage = Node<Image>("CardImage", root.transform, 0, 100);
            dialog.cardImage.transform.localScale = Vector3.one * 2;
            dialog.nameCanvasGroup = Node<CanvasGroup>("Name", root.transform, 0, -300);
            dialog.nameText = Label("NameText", dialog.nameCanvasGroup.transform, "");
            dialog.descText = Label("DescText", root.transform, "");
            dialog.descText.transform.localPosition = new Vector3(0, -400);
        }));

        Host.RegisterScene("Collection", () =>
        {
            Node<Camera>("Main Camera");
            var controller = Node<CollectionController>("CollectionController");
            var canvas = MakeCanvas().transform;
            MakeButton("Back", canvas, controller.OnBackClicked, -400, 850);
            var group = Node<ToggleGroup>("Tabs", canvas, 0, 700);
            controller.cardToggle = MakeToggle("Cards", group.transform, group, controller.OnCardToggleChanged);
            controller.chestToggle = MakeToggle("Chests", group.transform, group, controller.OnCardToggleChanged);

            controller.cardScrollView = Node("CardScrollView", canvas);
            var cards = Node<CollectionCardScroll>("CollectionCardScroll", controller.cardScrollView.transform);
            cards.contentTransform = Node("Content", cards.transform).transform;
            cards.sectionPrefab = section;

            controller.chestScrollView = Node("ChestScrollView", canvas);
            var chests = Node<CollectionChestScroll>("CollectionChestScroll", controller.chestScrollView.transform);
            MakeButton("BuyChest", chests.transform, chests.OnBuyChestClicked, -300, 0);
            MakeButton("BuyRareChest", chests.transform, chests.OnBuyRareChestClicked, 300, 0);
            var adBox = MakeButton("AdBox", chests.transform, null, 0, -400);
            Set(chests, "adBoxBtn", adBox);
            Set(chests, "adText", Label("AdText", adBox.transform, "FREE"));
            Set(chests, "videoReadyImage", Node<Image>("VideoReady", adBox.transform));
            Set(chests, "videoLoadingImage", Node<Image>("VideoLoading", adBox.transform));
        });
    }
}
