/*
 * Draws a test menu with a product text field and a button that starts a Facebook canvas payment
 * for that product.
 */
using Facebook.Unity.Example;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook canvas pay test menu from the SDK example package.
/// </summary>
namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        #region local variables
        private string payProduct = string.Empty;
        #endregion
        #region  public mehods
        protected override void GetGui()
        {
            // Passing the field by ref keeps the typed text across the repeated GUI redraws.
            LabelAndTextField("Product: ", ref this.payProduct);
            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }
        #endregion
        #region  Privete Mehods
        private void CallFBPay()
        {
            // Sends the typed product with action "purchaseitem" and quantity 1, and routes the
            // response to HandleResult.
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                callback: this.HandleResult);
        }
        #endregion
    }
}
