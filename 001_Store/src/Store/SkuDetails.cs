/*
 * Holds one store product's details, filled in by the constructor: id, title, description, price
 * text, numeric price, currency and state, the same kinds of values IapItem keeps in its
 * non-serialized fields.
 */
namespace Store
{
	public class SkuDetails
	{
		public string id;
		public string title;
		public string description;
		public string price;
		public string currency;
		public decimal priceValue;
		public IapState state;
		
		public SkuDetails(string _id, string _title, string _description, string _price, decimal _priceValue, string _currency, IapState _state)
		{
			id = _id;
			title = _title;
			description = _description;
			price = _price;
			priceValue = _priceValue;
			currency = _currency;
			state = _state;
		}
	}
}
