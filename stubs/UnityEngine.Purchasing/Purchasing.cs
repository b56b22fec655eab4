// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that can't be had here. It
// lists the products it is given, and answers unpaid: every purchase fails, on a later frame. Only
// a test's own call may make it pay (paysInTests).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	/// <summary>
	/// Unity IAP also has Pending, which leaves a purchase unfinished until it is confirmed; this
	/// stub has only Complete, and the store ignores what ProcessPurchase returns.
	/// </summary>
	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();

		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.all.Add(new Product { definition = new ProductDefinition { id = id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static UnityPurchasing() { EngineLoop.Resetting += () => paysInTests = false; }

		/// <summary>Not part of Unity IAP: set only by a test's own call, it makes purchases succeed.</summary>
		public static bool paysInTests;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = builder.products };
			// Unlike Unity IAP, which calls OnInitializeFailed when no store can be reached, this
			// stub always reports success, one frame later.
			EngineLoop.Later(() => listener.OnInitialized(store, store));
		}

		class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product)
			{
				bool pays = paysInTests;
				EngineLoop.Later(() =>
				{
					if (pays)
					{
						Console.WriteLine("Store: " + product.definition.id + " paid");
						listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
					}
					else
					{
						Console.WriteLine("Store: the purchase of " + product.definition.id + " is declined");
						listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					}
				});
			}
		}
	}
}
