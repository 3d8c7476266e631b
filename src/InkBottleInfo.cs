/// <summary>
/// Shop entry for an ink bottle: a PropItem carrying its colour.
/// </summary>
public class InkBottleInfo : PropItem
{
    public InkBottleInfo()
    {

    }

    public InkColorType ColorType { get; set; }

    public PropItemType GetPropItemType()
    {
        return PropItemType.InkColor;
    }
}
