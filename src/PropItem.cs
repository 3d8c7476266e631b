/*
 * Base data for a purchasable item: its item type, coin cost and whether it has been paid for.
 */
using System;

public class PropItem
{
    public PropItem() { }

    public bool IsPaid { get; set; }
    public PropItemType Type { get; set; }
    public int CostCoin { get; set; }

    public void SetPaid(bool isPaid)
    {
        IsPaid = isPaid;
    }
}
