/*
 * Wraps PlayFab client logins that identify the player by a device id or custom id and create the
 * account on first login. Login takes the Android device path. The editor and iOS variants build
 * the matching requests for their platforms.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;
using UnityEngine.Analytics;

public static class UserLoginHandler
{
    /*
     * Tries to log in the user using the secondary device service.
     */
    public static void Login(Action<LoginResult> loginResponse, Action<PlayFabError> errorResponse)
    {
        // The callbacks pass unchanged to PlayFab, which invokes one of them when the request
        // completes.
        AndroidLogin(loginResponse, errorResponse);
    }

    private const string TitleId = "YOUR_TITLE_ID";

    private static void EditorLogin(Action<LoginResult> loginResponse, Action<PlayFabError> errorResponse)
    {
        // The Unity Analytics user id serves as the custom id, so the same account is reused for
        // as long as that id persists.
        PlayFabClientAPI.LoginWithCustomID(
            new LoginWithCustomIDRequest()
            {
                CreateAccount = true,
                CustomId = AnalyticsSessionInfo.userId,
                TitleId = TitleId,

            }, loginResponse, errorResponse);
    }

    private static void AndroidLogin(Action<LoginResult> loginResponse, Action<PlayFabError> errorResponse)
    {
        // The device's unique identifier keys the account, so each device maps to its own PlayFab
        // account.
        PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest()
        {
            TitleId = TitleId,
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            AndroidDevice = SystemInfo.deviceModel,
            OS = SystemInfo.operatingSystem,
            CreateAccount = true
        }, loginResponse, errorResponse);
    }
    
    private static void IOSLogin(Action<LoginResult> loginResponse, Action<PlayFabError> errorResponse)
    {
        PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest()
        {
            TitleId = TitleId,
            OS = SystemInfo.operatingSystem,
            DeviceId = SystemInfo.deviceUniqueIdentifier,
            DeviceModel = SystemInfo.deviceModel,
            CreateAccount = true
        }, loginResponse, errorResponse);
    }
}
