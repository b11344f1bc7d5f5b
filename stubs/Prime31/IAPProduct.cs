// Stand-in for the Prime31 in-app purchase plugin's IAPProduct: plain product data.
namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public string title;
		public string description;
		public string price;

		public override string ToString()
		{
			return "IAPProduct(productId=" + productId + ", title=" + title + ", price=" + price + ")";
		}
	}
}
