using System;
using System.Globalization;

/// <summary>
/// One pack the store sells. Products sort by price, then by id, so the money cards come in that
/// order. ResponseHandler hears how this product's purchase went.
/// </summary>
public class Product : IComparable<Product>
{
	public string productId;
	public string description;
	public string realMoneyPrice;
	public Shop.ShopResponseHandler ResponseHandler;

	public Product(string productId, string description, string realMoneyPrice)
	{
		this.productId = productId;
		this.description = description;
		this.realMoneyPrice = realMoneyPrice;
	}

	/// <summary>
	/// The number in the store's price text, e.g. 0.99 for "$0.99" or "0,99 €"; 0 when it has none.
	/// </summary>
	float PriceValue()
	{
		string number = string.Empty;
		foreach (char c in realMoneyPrice ?? string.Empty)
		{
			if (char.IsDigit(c)) number += c;
			else if (c == '.' || c == ',') number += '.';
		}
		float value;
		return float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
	}

	public int CompareTo(Product other)
	{
		int byPrice = PriceValue().CompareTo(other.PriceValue());
		return byPrice != 0 ? byPrice : string.CompareOrdinal(productId, other.productId);
	}
}
