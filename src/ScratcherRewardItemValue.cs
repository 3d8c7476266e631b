/// <summary>
/// Pairs a GiftType item with an integer chance value.
/// </summary>
public struct ScratcherRewardItemValue
{
    public GiftType itemType;
    public int chance;
}
