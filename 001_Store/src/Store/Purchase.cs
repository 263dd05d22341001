/*
 * Holds one store purchase record: its item type, order and package identifiers, product sku,
 * purchase time and state, and payload, token, JSON, signature, store name and receipt strings.
 */
namespace Store
{
    public class Purchase
    {
        public string			ItemType;
        public string			OrderId;
        public string			PackageName;
        public string			Sku;
		public long				PurchaseTime;

        public int				PurchaseState;
		
        public string			DeveloperPayload;
        public string			Token;
        public string			OriginalJson;
		public string			Signature;
		public string			AppstoreName;
		public string			Receipt;
		
        public Purchase(string _param)
        {
        }
    }
}
