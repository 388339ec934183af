using System.Collections.Generic;

/// <summary>
/// Receives OneSignal push notes and shows them on the menu. Players are tagged "Rewards" =
/// "Credits", so a note may carry a "Credits" amount in its data, which is paid in and shown with
/// the coin.
/// </summary>
public class NotificationHandler
{
	public static readonly NotificationHandler Instance = new NotificationHandler();

	public void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		int credits = 0;
		object amount;
		if (additionalData != null && additionalData.TryGetValue("Credits", out amount) && amount != null)
			int.TryParse(amount.ToString(), out credits);

		if (credits > 0)
		{
			CurrencyManager.Instance.Deposit(credits);
			MainUIControler.Instance.ShowPushNote(message, true, credits.ToString());
		}
		else
		{
			MainUIControler.Instance.ShowPushNote(message);
		}
	}
}
