/// <summary>
/// Shows the won card with a pulsing light on the new piece. Claim opens another normal chest while
/// the remaining count is above zero, then closes this dialog.
/// </summary>
public class OpenChestDialog : Dialog<OpenChestDialogContext> {
  public CollectionCardUI cardUI;

  public override void Show() {
    base.Show();
    cardUI.SetCardData(dialogContext.CardData);
    cardUI.ShineLightImage(dialogContext.PieceIndex);
  }

  public void OnClaimClicked() {
    if(dialogContext != null && dialogContext.RemainingOpenTimes > 0) {
      CollectionManager.Instance.OpenNormalChest(dialogContext.RemainingOpenTimes - 1);
    }
    Close();
  }
}
