// The purchase server's reply to ajax_PurchaseGooglePlayStore.aspx (result 0 = ok).
public class PurchaseGooglePlayStoreResponse
{
	public int result;
	public int receipt_index;
	public string consume_key;
}
