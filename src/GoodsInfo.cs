/// <summary>
/// One store item as handed to Lua (TalreNia.GetItemList copies each store Item into one).
/// </summary>
public class GoodsInfo
{
    public string ID;
    // Localised price text, e.g. "NT$30"
    public string Price;
    // Price in millionths of the Currency unit, e.g. 1.99 is 1990000
    public long PriceAmountMicros;
    public string Currency;
    public string Title;
    public string Description;
}
