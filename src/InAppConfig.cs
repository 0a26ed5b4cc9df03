/// <summary>
/// Plain data: a storeAbstractID and an amount.
/// </summary>
public class InAppConfig
{
    public string storeAbstractID;
    public int amount;
}
