/*
 * Writes a colour-tagged trace entry for the SDK callbacks it handles, so one object can act as
 * the listener for virtual store, banner ad, version check, message, push, crash report, app
 * state, purchase, Facebook and takeover events. Each logging handler passes its own MethodBase
 * from MethodInfo.GetCurrentMethod() and its arguments to the private Log helper. Log turns a
 * colour name into a hex code, echoes a short line to the Unity console and sends a formatted
 * block to LogController.Log. The class holds no state, so handlers can be called in any order.
 * Colours loosely group the handlers by feature area.
 */
using Muneris;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Muneris.AppEvent;
using Muneris.BannerAd;
using Muneris.AppState;
using Muneris.AppVersionCheck;
using Muneris.CrashReport;
using Muneris.Facebook;
using Muneris.PushNotification;
using Muneris.Takeover;
using Muneris.VirtualStore;
using System.Reflection;

/// <summary>
/// Several events appear twice with different signatures, such as OnBannerAdFail with
/// MunerisException and with BannerAdException, or OnFacebookLogin with and without an exception
/// argument. In each such pair only one overload writes a log entry and the other has an empty
/// body.
/// </summary>
public class MunerisLogCallback
	: IAppEventCallback
	, IAppStateCallback
	, IAppVersionCheckCallback
	, IBannerAdCallback
	, IUntypedMessagecallback
	, IMunerisCallback
	, ITextMessageCallback
	, ICrashReportCallback
	, IFacebookApiCallback
	, IFacebookDialogCallback
	, IFacebookSessionCallback
	, IPushMessageCallback
	, IPushNotificationCallback
	, ITakeoverCallback
	, IProductMessageCallback
	, IPurchaseStatusCallback
	, IVirtualStoreCallback
{
    #region IVirtualStoreCallback 成员

    public void OnProductPackagesQueryComplete(List<Muneris.VirtualStore.ProductPackage> productPackages)
    {
        // ProductPackage[] converts to object[] through array covariance, so ToArray() makes the
        // array itself the params array and each package is described on its own line. A null list
        // throws NullReferenceException before anything is logged.
        this.Log("yellow", MethodInfo .GetCurrentMethod(), productPackages.ToArray());
    }

    public void OnProductPackagesQueryFail(Muneris.VirtualStore.VirtualStoreException e)
    {
        this.Log("yellow", MethodInfo.GetCurrentMethod(), e);
    }

    public void OnProductsQueryComplete(List<Muneris.VirtualStore.Product> products)
    {
        // As with packages, ToArray() spreads the products into separate parameters, and an empty
        // list logs a block with an empty parameters section.
        this.Log("yellow", MethodInfo.GetCurrentMethod(), products.ToArray());
    }

    public void OnProductsQueryFail(Muneris.VirtualStore.VirtualStoreException e)
    {
        this.Log("yellow", MethodInfo.GetCurrentMethod(), e);
    }


    public void OnProductPackagesQuery(List<Muneris.VirtualStore.ProductPackage> productPackages, VirtualStoreException exception)
    {
    }

    public void OnProductsQuery(List<Muneris.VirtualStore.Product> products, VirtualStoreException exception)
    {
    }

    #endregion IVirtualStoreCallback 成员



    #region IBannerAdCallback 成员

    public void OnBannerAdInit(Muneris.BannerAd.BannerAdEvent bannerAdEvent)
    {
        this.Log("brown", MethodInfo.GetCurrentMethod(), bannerAdEvent);
    }

    public void OnBannerAdLoad(Muneris.BannerAd.BannerAdEvent bannerAdEvent, Muneris.BannerAd.BannerAdResponse bannerAdResponse)
    {
        this.Log("brown", MethodInfo.GetCurrentMethod(), bannerAdEvent, bannerAdResponse);
    }

    public void OnBannerAdDismiss(Muneris.BannerAd.BannerAdEvent bannerAdEvent)
    {
        this.Log("brown", MethodInfo.GetCurrentMethod(), bannerAdEvent);
    }

    public void OnBannerAdFail(Muneris.BannerAd.BannerAdEvent bannerAdEvent, Muneris.MunerisException e)
    {
        this.Log("brown", MethodInfo.GetCurrentMethod(), bannerAdEvent, e);
    }

    public void OnBannerAdFail(Muneris.BannerAd.BannerAdEvent bannerAdEvent, Muneris.BannerAd.BannerAdException e)
    {
    }

    #endregion IBannerAdCallback 成员

    #region IAppVersionCheckCallback 成员

    public void OnNewVersionAvailable(Muneris.AppVersionCheck.NewAppVersion newAppVersion)
    {
        // Logs before the hand-off, so the entry is recorded even if GoToAppStore() moves the app
        // away.
        this.Log("red", MethodInfo.GetCurrentMethod());
        // Calls GoToAppStore() as soon as the callback fires, with no confirmation step in this
        // class.
        newAppVersion.GoToAppStore();
    }

    #endregion IAppVersionCheckCallback 成员

    #region IUntypedMessagecallback 成员

    public void OnPushMessageReceive(Muneris.PushNotification.PushMessage pushMessage)
    {
        this.Log("yellow", MethodInfo.GetCurrentMethod(), pushMessage);
    }

    public void OnUntypedMessageReceive(Muneris.Message message)
    {
        this.Log("olive", MethodInfo.GetCurrentMethod(), message);
    }

    #endregion IUntypedMessagecallback 成员

    #region ITextMessageCallback 成员

    public void OnTextMessageReceive(Muneris.TextMessage textMessage)
    {
        this.Log("olive", MethodInfo.GetCurrentMethod(), textMessage);
    }

    #endregion ITextMessageCallback 成员

    #region IPushNotificationCallback 成员

    public void OnGooglePushRegister(string registrationId)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), registrationId);
    }

    public void OnGooglePushUnregister(string registrationId)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), registrationId);
    }

    public void OnGooglePushRegistrationFail(System.Exception e)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), e);

    }

    public void OnGooglePushRegister(string registrationId, GooglePushRegistrationException e)
    {
    }

    public void OnGooglePushUnregister(string registrationId, GooglePushRegistrationException e)
    {
    }

    public void OnApplePushRegister(string registrationId, ApplePushRegistrationException e)
    {
    }

    public void OnPushRegister(string registrationId)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), registrationId);
    }

    public void OnPushRegistrationFail(System.Exception e)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), e);

    }

    #endregion IPushNotificationCallback 成员

    #region ICrashReportCallback 成员

    public void OnPreviousCrashDetect()
    {
        this.Log("yellow", MethodInfo.GetCurrentMethod());
    }

    public void OnPreviousSessionCrash()
    {
    }

    #endregion ICrashReportCallback 成员

    #region IAppStateCallback 成员

    public void OnAppStateBackupComplete(string owner)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), owner);
    }

    public void OnAppStateBackupFail(string owner, Muneris.AppState.AppStateException e)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), owner);
    }

    public void OnAppStateRestoreComplete(string owner)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), owner);
    }

    public void OnAppStateBackup(string owner, AppStateBackupException exception)
    {
    }

    public void OnAppStateRestore(string owner, AppStateRestoreException exception)
    {
    }

    public void OnAppStateRestoreFail(string owner, Muneris.AppState.AppStateException e)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), owner, e);
    }

    public void OnAppStateConflict(string owner, Muneris.AppState.AppStateConflict appStateConflict)
    {
        this.Log("white", MethodInfo.GetCurrentMethod(), owner, appStateConflict);
    }

    #endregion IAppStateCallback 成员

    #region IProductMessageCallback 成员

    public void OnProductMessageReceive(Muneris.VirtualStore.ProductMessage productMessage)
    {
        // Logged in green, the same colour as the purchase and event handlers.
        this.Log( "green",MethodInfo.GetCurrentMethod(), productMessage);
    }

    #endregion IProductMessageCallback 成员
    
    #region IAppEventCallback 成员

    public void OnEvent(string eventName, Hashtable args)
    {
        // The caller's own Hashtable is changed, so the event name stays in it after this returns.
        // Hashtable.Add throws ArgumentException if "(event name)" is already a key, and a null
        // args throws NullReferenceException.
        args.Add("(event name)", eventName);
        // The whole table is one parameter, so Log serialises it with toJson() rather than
        // ToString().
        this.Log( "green",MethodInfo.GetCurrentMethod(), args);
    }

    #endregion IAppEventCallback 成员

    #region IPurchaseStatusCallback 成员

    public void OnProductPurchaseComplete(Muneris.VirtualStore.ProductPackage productPackage)
    {
        this.Log("green", MethodInfo.GetCurrentMethod(), productPackage);
    }

    public void OnProductPurchaseFail(Muneris.VirtualStore.ProductPackage productPackage, Muneris.VirtualStore.VirtualStoreException e)
    {
        this.Log("green", MethodInfo.GetCurrentMethod(), productPackage, e);
    }

    public void OnProductPurchaseCancel(Muneris.VirtualStore.ProductPackage productPackage)
    {
        this.Log("green", MethodInfo.GetCurrentMethod(), productPackage);
    }

    public void OnProductRestoreComplete(ArrayList productPackages)
    {
        // The ArrayList arrives as a single object, so it is described by its ToString() and not
        // element by element as the List-based query handlers are.
        this.Log("green", MethodInfo.GetCurrentMethod(), productPackages);
    }

    public void OnProductRestoreFail(Muneris.VirtualStore.VirtualStoreException e)
    {
        this.Log("green", MethodInfo.GetCurrentMethod(), e);
    }

    public void OnProductPackagePurchase(ProductPackage productPackage, VirtualStoreException exception)
    {
    }

    public void OnProductPackageRestore(List<ProductPackage> productPackages, VirtualStoreException exception)
    {
    }

    public void OnProductPackageDefer(ProductPackage productPackage, VirtualStoreException exception)
    {
    }

    #endregion IPurchaseStatusCallback 成员

    #region IFacebookSessionCallback 成员

    public void OnFacebookLogin()
    {
        this.Log("red", MethodInfo.GetCurrentMethod());
    }

    public void OnFacebookLogout()
    {
        this.Log("red", MethodInfo.GetCurrentMethod());
    }

    public void OnFacebookCancelLogin()
    {
        this.Log("red", MethodInfo.GetCurrentMethod());
    }

    public void OnFacebookSessionFail(System.Exception e)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), e);
    }

    public void OnFacebookLogout(FacebookSessionException exception)
    {
    }

    public void OnFacebookLogin(FacebookSessionException exception)
    {
    }

    #endregion IFacebookSessionCallback 成员
  
    #region IFacebookDialogCallback 成员

    public void OnFacebookDialogRespond(Hashtable response, Hashtable cargo, FacebookDialogException exception)
    {
        // A null exception is still passed in, and Log prints it as "null".
        this.Log( "green", MethodInfo.GetCurrentMethod(), response, cargo, exception);
    }

    public void OnFacebookDialogDialogResponse(Hashtable value, Hashtable cargo)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), value, cargo);
    }

    public void OnFacebookDialogFail(System.Exception e, Hashtable cargo)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), cargo);
    }

    public void OnFacebookDialogCancel(Hashtable cargo)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), cargo);
    }

    public void OnFacebookDialogDialogRespond(Hashtable response, Hashtable cargo, FacebookDialogException exception)
    {
    }

    #endregion IFacebookDialogCallback 成员

    #region IFacebookApiCallback 成员

    public void OnFacebookApiResponse(Hashtable graphObject, Hashtable cargo)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), graphObject, cargo);
    }

    public void OnFacebookApiFail(FacebookApiException e, Hashtable cargo)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), e, cargo);
    }

    public void OnFacebookApiRespond(Hashtable graphObject, Hashtable cargo, FacebookApiException exception)
    {
    }

    #endregion IFacebookApiCallback 成员

 
    #region ITakeoverCallback 成员

    public void OnTakeoverRequestStart(TakeoverEvent takeoverEvent)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
    }

    public void OnTakeoverLoaded(TakeoverEvent takeoverEvent)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
    }

    public void OnTakeoverDismiss(TakeoverEvent takeoverEvent)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
    }

    public void OnTakeoverFail(TakeoverEvent takeoverEvent, MunerisException munerisException)
    {
        // Only the message string is logged, so the exception type does not appear, and a null
        // munerisException throws here.
        this.Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent, munerisException.Message);
    }

    public void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent)
    {
        this.Log("red", MethodInfo.GetCurrentMethod(), takeoverEvent);
    }

    public void OnTakeoverFail(TakeoverEvent takeoverEvent, TakeoverException exception)
    {
    }

    #endregion ITakeoverCallback 成员

    /// <summary>
    /// The colour name selects both the console tag and the hex code. Any value other than the five
    /// checked names, including "yellow", falls back to FFFF00.
    /// </summary>
    private void Log(string color, System.Reflection.MethodBase method, params object[] parameters)
    {
        var htmlColor = "FFFF00";
        if (color == "red")
            htmlColor = "FF0000";
        else if (color == "green")
            htmlColor = "00FF00";
        else if (color == "white")
            htmlColor = "FFFFFF";
        else if (color == "olive")
            htmlColor = "99FF00";
        else if (color == "brown")
            htmlColor = "999900";
           

        // The parameters array is formatted as a single object, so this console line shows its
        // type name and not its values. The full values go only to LogController.
        UnityEngine.Debug.Log(string.Format("color {0} method {1} params{2}", color, method.Name, parameters));

        // Null becomes the text "null" so a missing argument cannot throw in GetType(). A
        // Hashtable is turned into JSON by a toJson() extension. Any other value uses ToString().
        // For example, the string "abc" becomes "paramType:String value:abc".
        System.Func<object, string> describeParam = (p =>
            {
                if (p == null)
                    return "null";
                else
                    return string.Format("paramType:{0} value:{1}", p.GetType().Name, p is Hashtable?((p as Hashtable).toJson()):p.ToString());
            }
            );

        // Select is lazy, and the descriptions are built only when ToArray() runs inside
        // string.Join below.
        var list = parameters.Select(describeParam);
        // The template uses bracketed colour codes: [999999] for grey framing, [-] to end the
        // current colour and the {2} slot for the method name's colour. For example, Log("red",
        // OnFacebookLogin) gives htmlColor FF0000, a method line of
        // "[-][FF0000]OnFacebookLogin[-][999999]" and an empty parameters line, because
        // string.Join of no items is "".
        LogController.Log(string.Format("*************[999999]\n [LogCallback] \n method:[-][{2}]{0}[-][999999] \n parameters:[-]{1}[999999] \n[-]*************",
            method.Name,
            string.Join("\n", list.ToArray()), htmlColor));
    }
}
