/*
 * Sells star packs and no-ads through Unity IAP. Initialize registers the products and starts the
 * store, which answers later through OnInitialized; the controller stored there is what BuyProduct
 * needs, so a purchase asked for before that only logs and returns. A purchase the store confirms
 * comes back through ProcessPurchase, which pays it out by its id and then tells GM.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Shop on Unity IAP: registers the star packs, no-ads and the test product, buys one by its id
/// and pays a processed purchase out.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {

	private IStoreController storeController;

	public void Initialize()
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct("spack0", ProductType.Consumable);
		builder.AddProduct("spack1", ProductType.Consumable);
		builder.AddProduct("spack2", ProductType.Consumable);
		builder.AddProduct("spack3", ProductType.Consumable);
		builder.AddProduct("noads", ProductType.NonConsumable);
		builder.AddProduct("test", ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyProduct(string productId)
	{
		if (storeController == null) {
			Debug.Log("BuyProduct FAIL. Not initialized.");
			return;
		}
		storeController.InitiatePurchase(storeController.products.WithID(productId));
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// An id with no case here, such as "test", pays nothing but still reaches
		// PurchaseCompleted.
		switch (args.purchasedProduct.definition.id) {
		case "spack0": GM.Instance.AddStars(CONST.STARS_SPACK0); break;
		case "spack1": GM.Instance.AddStars(CONST.STARS_SPACK1); break;
		case "spack2": GM.Instance.AddStars(CONST.STARS_SPACK2); break;
		case "spack3": GM.Instance.AddStars(CONST.STARS_SPACK3); break;
		case "noads": GM.Instance.user.NoAds(); break;
		}
		GM.Instance.PurchaseCompleted();
		// Returning Complete ends the transaction at the store, so it should come only after the
		// payout above has run.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
	}
}
