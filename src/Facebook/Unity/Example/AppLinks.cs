/*
 * A menu button fetches app link data, and on mobile a second button fetches deferred app link
 * data; both results go to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                FB.GetAppLink(delegate (IAppLinkResult res) {
                    HandleResult(res);
                });
            }

            // Constants.IsMobile is checked first, so the second button is never drawn off mobile.
            if (Constants.IsMobile && this.Button("Fetch Deferred App Link"))
            {
                FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
            }
        }
    }
}
