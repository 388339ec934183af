// Stand-in for the Unibill in-app billing plugin (namespace Unibill): the events a purchase ends
// with, handed to Unibiller.onPurchaseCompleteEvent and Unibiller.onPurchaseFailed.
namespace Unibill
{
	public enum PurchaseFailureReason
	{
		BillerNotReady,
		PaymentDeclined,
		UserCancelled
	}

	public class PurchaseEvent
	{
		public PurchaseEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}

		public PurchasableItem PurchasedItem { get; private set; }
	}

	public class PurchaseFailedEvent
	{
		public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason, string message)
		{
			PurchasedItem = item;
			Reason = reason;
			Message = message;
		}

		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }
		public string Message { get; private set; }
	}
}
