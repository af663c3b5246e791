// The purchase server's reply to ajax_ReceiptConsume.aspx.
public class ReceiptConsume
{
	public int result;
}
