using System;

/// <summary>
/// The shop's answer to getBooksBought: the books the account bought.
/// </summary>
[Serializable]
public class ProductsData {
	public ProductItem[] items;
}
