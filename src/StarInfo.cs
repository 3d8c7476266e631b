/*
 * Shop entry for a star style; its StarType Type hides PropItem's Type.
 */
using System;

public class StarInfo : PropItem
{
    public StarInfo()
    {

    }

    public StarType Type { get; set; }

    public PropItemType GetPropItemType()
    {
        return PropItemType.Star;
    }
}
