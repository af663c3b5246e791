/*
 * Shared enums for store type and receipt verification results, plus time constants.
 */
using System;

public class GlobalConsts {
	public enum MarketType {
		Apple = 0,
		Google, 
		TStore, 
		NStore, 
		Rakuten
	}
	
	public enum VerifyReceiptErrorCode {
		SUCCESS = 0,
		UNKNOWN_FAILED,
		ALREADY_EXIST_RECEIPT,
		RECEIPT_VALIDATION_FAILED,
		DUPLICATE_RECEIPT_CHECK_FAILED,
	}

    public const int TIME_ZONE_ADJUST_IN_MINS = 540;    // UTC + 9(Japan) hours to minutes

    /// <summary>
    /// Thirty-minute lifetime for a Google access token.
    /// </summary>
    public static readonly TimeSpan GOOLE_ACCESS_TOKEN_EXPIRE_INTERVAL = new TimeSpan(0, 30, 0);
};
