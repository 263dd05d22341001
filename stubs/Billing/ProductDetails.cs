// Stand-in for the product record of the mobile billing service (see BillingService.cs): what the
// external store tells about one product.
namespace Billing
{
	public class ProductDetails
	{
		public string sku;
		public string title;
		public string description;
		public string price;
		public decimal priceValue;
		public string currency;
	}
}
