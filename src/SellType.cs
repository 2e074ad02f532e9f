/// <summary>
/// Defines three sell states whose underlying integer values run 0, 1, 2 in declaration order.
/// </summary>
public enum SellType
{
    BaseHold,
    AbleSell,
    AdSell,
}
