// Registration for a Facebook user with no account yet: the form comes filled from Facebook (name,
// email), and the account is made with the Facebook token besides the user name and password given.
using System;
using bellalio;

namespace FitnessBandCore
{
    public class FacebookRegistrationScreen : RegistrationScreen
    {
        protected override void CreateAccountButtonClick(object sender, EventArgs e)
        {
            this.SaveModel();
            if (Model.UserId == null && this.ValidateRegistrationFields())
            {
                this.SetFieldsEnabled(false);
                var info = new NewUserRegistrationInfo {
                    username = Model.Username,
                    password = Model.Password,
                    email = Model.Email,
                    facebook = ((FacebookRegistrationScreenModel)Model).FacebookAccessToken
                };
                SyncingLayer.Instance.CreateAccountWithFacebook(info, NewFacebookAccountCreated);
                this.ShowProgress(null, Vernacular.Catalog.GetString("Creating account..."));
            }
            else if (Model.UserId != null)
            {
                this.RedeemCode();
            }
        }
    }
}
