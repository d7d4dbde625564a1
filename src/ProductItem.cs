using System;

/// <summary>
/// One bought book: its ISBN, expiry, order line and the devices it is active on.
/// </summary>
[Serializable]
public class ProductItem {
	public string isbn;
	public string expiration;
	public string id_order_detail;
	public string book;
	public string[] devices;
}
