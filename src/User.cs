/*
 * Holds a user's hard currency balance and PlayFab login state. Login runs one request at a time
 * and stores the result that UserId reads.
 */
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine.Analytics;

/*
 * Class that holds user information.
 */
public class User
{
    private bool awaitingLoginResponse = false;
    /// <summary>
    /// This stays null until a login succeeds, so UserId is usable only after that.
    /// </summary>
    private LoginResult loginResult;

    /*
     * Shows the hard currency of the user
     */
    public HardCurrencyManager HardCurrencyManager { get; }

    /*
     * Creates a user.
     */
    public User(UserModel model)
    {
        HardCurrencyManager = new HardCurrencyManager(model.CurrentHardCurrency);
    }

    /*
     * Returns the user ID
     */
    public string UserId => loginResult.PlayFabId;
    
    public void Login()
    {
        // A call made while a request is pending is ignored. Both callbacks clear the flag, so
        // Login can be retried after a failure.
        if (awaitingLoginResponse) return;

        awaitingLoginResponse = true;
        UserLoginHandler.Login(
            response =>
            {
                loginResult = response;
                Debug.Log("Playfab Login: Succesful!");
                awaitingLoginResponse = false;
            }, error =>
            {
                Debug.LogError(error.GenerateErrorReport());
                awaitingLoginResponse = false;
            });
    }
}
