/// <summary>
/// The game-wide event dispatcher and the events raised when a balance or the colour changes.
/// </summary>
public static class Reg
{
    public static readonly EventDispatcher EventDispatcher = new EventDispatcher();

    public static void OnHintCost()
    {
        EventDispatcher.DispatchEvent("hint_cost");
    }

    public static void OnCandyCountChanged()
    {
        EventDispatcher.DispatchEvent("candy_count_changed");
    }

    public static void OnCoinCountChanged()
    {
        EventDispatcher.DispatchEvent("coin_count_changed");
    }

    public static void OnBottleColorChanged()
    {
        EventDispatcher.DispatchEvent("bottle_color_changed");
    }
}
