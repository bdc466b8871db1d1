/// <summary>
/// One build's settings: its store identity, links and the keys of its store-facing texts.
/// </summary>
public class AppConfig {
	public string bundleID;
	public string version;
	public string publisher;
	public string privacyPolicyLink;
	public string reviewAppTitle;
	public string reviewAppDesc;
	public string quitAppConfirmText;
	public string quitAppCancelText;
	public string quitAppDesc1;
	public string quitAppDesc2;
	public string facebookNamespace;
	public string googleGameServicesID;
	public Platform platform;
}
