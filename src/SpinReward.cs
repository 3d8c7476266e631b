/// <summary>
/// Defines spin reward kinds and a struct pairing a kind, an integer value and a float chance.
/// </summary>
public enum SpinRewardItemType
{
    Candy,
    Box,
    RareBox,
    Random,
    Empty,
}





public struct SpinRewardItemValue
{
    public SpinRewardItemType itemType;
    public int itemValue;
    public float chance;
}
