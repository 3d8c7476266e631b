/// <summary>
/// Lists four shop item kinds, numbered 0 to 3 in declared order.
/// </summary>
public enum ShopItemType
{
    NewUser,
    Video,
    Video_Supply,
    Price
};
