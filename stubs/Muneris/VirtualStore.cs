// Stand-in for the Muneris SDK's virtual store (namespace Muneris.VirtualStore), a billing service. No payment can be
// made here: a purchase is answered as failed (unpaid), a restore finds nothing, a query answers the asked
// packages without prices. Only a test's own call (VirtualStore.DeliverPurchase) delivers a paid purchase.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Muneris.VirtualStore
{
	public static class VirtualStore
	{
		public static void QueryProductPackages(string[] packageIds)
		{
			var packages = new List<ProductPackage>();
			foreach (string id in packageIds) packages.Add(new ProductPackage(id));
			Answer<IVirtualStoreCallback>(c => c.OnProductPackagesQueryComplete(packages));
		}

		public static void Purchase(string packageId)
		{
			Debug.Log("[Muneris] purchase of '" + packageId + "': no payment can be made here");
			var package = new ProductPackage(packageId);
			var unpaid = new VirtualStoreException("The purchase of '" + packageId + "' was not paid");
			Answer<IPurchaseStatusCallback>(c => c.OnProductPurchaseFail(package, unpaid));
		}

		public static void Restore()
		{
			Debug.Log("[Muneris] restore: no purchases to restore");
			Answer<IPurchaseStatusCallback>(c => c.OnProductRestoreComplete(new ArrayList()));
		}

		/// <summary>Test side: delivers a paid purchase of the package holding quantity x productId, through the
		/// callbacks the real store uses (the product message, then the purchase's completion).</summary>
		public static void DeliverPurchase(string packageId, string productId, int quantity)
		{
			var package = new ProductPackage(packageId, new ProductPackageBundle(new Product(productId), quantity));
			var message = new ProductMessage(package.ProductPackageBundles);
			Debug.Log("[Muneris] test delivers a paid purchase of '" + packageId + "': " + quantity + " x " + productId);
			Answer<IProductMessageCallback>(c => c.OnProductMessageReceive(message));
			Answer<IPurchaseStatusCallback>(c => c.OnProductPurchaseComplete(package));
		}

		static void Answer<T>(System.Action<T> call) where T : class { global::Muneris.Muneris.Answer(call); }
	}

	public enum ProductType { NonConsumable, Consumable }

	public class Product
	{
		public string ProductId { get; private set; }
		public string Name { get; private set; }
		public ProductType ProductType { get; private set; }
		internal Product(string productId) { ProductId = Name = productId; }
		public override string ToString() { return "Product " + ProductId; }
	}

	public class ProductPackageBundle
	{
		public Product Product { get; private set; }
		public int? Quantity { get; private set; }
		internal ProductPackageBundle(Product product, int quantity) { Product = product; Quantity = quantity; }
	}

	/// <summary>The store's price of a package; the stand-in has none.</summary>
	public class AppStoreInfo
	{
		public string LocalPriceWithCurrency { get; private set; }
	}

	public class ProductPackage
	{
		public string PackageId { get; private set; }
		public string Name { get; private set; }
		public string Price { get; private set; }
		public AppStoreInfo AppStoreInfo { get; private set; }
		public List<ProductPackageBundle> ProductPackageBundles { get; private set; }
		internal ProductPackage(string packageId, params ProductPackageBundle[] bundles)
		{
			PackageId = Name = packageId;
			AppStoreInfo = new AppStoreInfo();
			ProductPackageBundles = new List<ProductPackageBundle>(bundles);
		}
		public override string ToString() { return "ProductPackage " + PackageId; }
	}

	public class ProductMessage : Message
	{
		public List<ProductPackageBundle> ProductPackageBundles { get; private set; }
		internal ProductMessage(List<ProductPackageBundle> bundles) { ProductPackageBundles = bundles; }
		public override string ToString() { return "ProductMessage " + ProductPackageBundles.Count + " bundle(s)"; }
	}

	public class VirtualStoreException : MunerisException
	{
		public VirtualStoreException(string message) : base(message) { }
	}

	public interface IVirtualStoreCallback
	{
		void OnProductPackagesQueryComplete(List<ProductPackage> productPackages);
	}

	public interface IProductMessageCallback
	{
		void OnProductMessageReceive(ProductMessage productMessage);
	}

	public interface IPurchaseStatusCallback
	{
		void OnProductPurchaseComplete(ProductPackage productPackage);
		void OnProductPurchaseFail(ProductPackage productPackage, VirtualStoreException e);
		void OnProductRestoreComplete(ArrayList productPackages);
	}
}
