/// <summary>
/// Static strings reachable without an instance: an email-list service key, list id and data-center
/// code, a contact address, store and deep links for rating the app, a merchandise page and
/// cross-promotion links. The rating link appends an app id to a fixed query string.
/// </summary>
public class ParentalGateData
{
	public static string MailChimpApiKey = "YOUR_MAILCHIMP_API_KEY";
	public static string MailChimpListId = "YOUR_MAILCHIMP_LIST_ID";
	public static string MailChimpDataCenter = "us11";

	public static string ContactEmail = "info@studio.example";

    public static string RateAppStoreLink = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?pageNumber=0&sortOrdering=1&type=Purple+Software&mt=8&id="+"YOUR_APP_ID";
	public static string GooglePlayLink = "market://details?id=com.example.app";
	public static string AmazonAppsLink = "amzn://apps/android?p=com.example.app";

    public static string merchandiseLink = "http://www.amazon.com/dp/YOUR_PRODUCT_ID";

	public static string AstroCatAppStoreLink = "https://itunes.apple.com/app/idYOUR_APP_ID?mt=8";
	public static string AstroCatGooglePlayLink = "market://details?id=com.example.app";
}
