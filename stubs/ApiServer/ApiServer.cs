// Stand-in for the game's API server (Server_URL): verifies Google Play purchases against the billing stand-in and consumes their receipts, answered in-process.
using System;
using System.Collections.Generic;
using System.Text;
using Prime31;
using UnityEngine;

public static class ApiServer
{
	public class Receipt
	{
		public int Index;
		public string ConsumeKey;
		public string ProductId;
		public string OrderId;
		public string UserId;
		public bool Consumed;
	}

	public static List<Receipt> Receipts = new List<Receipt>();

	// Answers every request whose url starts with urlPrefix (the game's Server_URL).
	public static void Register(string urlPrefix)
	{
		Servers.Handlers[urlPrefix] = Answer;
	}

	public static string Answer(string url, WWWForm form)
	{
		Dictionary<string, string> fields = Fields(url, form);
		string answer = "{\"result\":404}";
		if (url.Contains("/ajax_PurchaseGooglePlayStore.aspx"))
			answer = Purchase(fields);
		else if (url.Contains("/ajax_ReceiptConsume.aspx"))
			answer = Consume(fields);
		Debug.Log("ApiServer: " + url + " -> " + answer);
		return answer;
	}

	// Result 0: receipt stored; 2: order already stored; 3: Google knows no such purchase.
	static string Purchase(Dictionary<string, string> fields)
	{
		string orderId = Field(fields, "order_id");
		GooglePurchase purchase = GoogleIAB.Issued.Find(p => p.orderId == orderId);
		if (purchase == null || purchase.productId != Field(fields, "market_iap_id") || purchase.purchaseToken != Field(fields, "receipt_token"))
			return "{\"result\":3}";
		if (Receipts.Exists(r => r.OrderId == orderId))
			return "{\"result\":2}";
		Receipt receipt = new Receipt();
		receipt.Index = Receipts.Count + 1;
		receipt.ConsumeKey = "ck" + receipt.Index + "-" + orderId.Substring(orderId.Length - 5);
		receipt.ProductId = purchase.productId;
		receipt.OrderId = orderId;
		receipt.UserId = Field(fields, "user_id");
		Receipts.Add(receipt);
		return string.Format("{{\"result\":0,\"receipt_index\":{0},\"consume_key\":\"{1}\"}}", receipt.Index, receipt.ConsumeKey);
	}

	// Result 0: consumed; 1: no such receipt or wrong key; 2: consumed before.
	static string Consume(Dictionary<string, string> fields)
	{
		Receipt receipt = Receipts.Find(r => r.Index.ToString() == Field(fields, "receipt_index") && r.ConsumeKey == Field(fields, "consume_key"));
		if (receipt == null)
			return "{\"result\":1}";
		if (receipt.Consumed)
			return "{\"result\":2}";
		receipt.Consumed = true;
		return "{\"result\":0}";
	}

	static string Field(Dictionary<string, string> fields, string name)
	{
		string value;
		return fields.TryGetValue(name, out value) ? value : null;
	}

	// The url's query and the url-encoded form body.
	static Dictionary<string, string> Fields(string url, WWWForm form)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		string text = url.Contains("?") ? url.Substring(url.IndexOf('?') + 1) : "";
		if (form != null)
			text += "&" + Encoding.UTF8.GetString(form.data);
		foreach (string pair in text.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
				fields[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
		return fields;
	}
}
