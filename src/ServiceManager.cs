/*
 * Static wrapper over the Google Play connection and manager. Init reports false at once when the
 * device has no network; otherwise it hooks one result handler and connects, and that handler
 * raises onConnected with the outcome. Score, unlock and increment calls do nothing unless
 * isServiceAvailable is true, while the leaderboard and achievement views start a connection
 * instead. The popup helpers only create Android dialogs and need no connection.
 */
using UnityEngine;
using SA.Common.Pattern;

public class ServiceManager 
{
    public delegate void OnConnected(bool isSuccess);
    /// <summary>
    /// Raised with the connection outcome, either synchronously from Init when offline or later
    /// from ActionConnectionResultReceived.
    /// </summary>
    public static event OnConnected onConnected;


    private static System.Action<GooglePlayConnectionResult> init;
private static System.Action<GooglePlayConnectionResult> recovery;
    



    //--------------------------------------
    //  Public Methods
    //--------------------------------------
    public static void Init()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            if(onConnected != null)
                onConnected(false);
            return;
        }
        

        InitAndroid();
        
    }
    public static void Recovery()
    {
        Recovery_Android();

    }

    public static bool isServiceAvailable
    {
        get
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }
            
            // Needs both network reachability and a connected Play session; if either is missing,
            // every guarded call below does nothing.
            return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;

        }

    }

    public static void Reset()
    {
        // Calls ResetAllAchievements directly, without the isServiceAvailable guard the other
        // calls use.
        GooglePlayManager.Instance.ResetAllAchievements();
    }

    public static void SumbmitLeaderBoard(string key, int score)
    {
        if(isServiceAvailable)
            GooglePlayManager.Instance.SubmitScoreById(key, score);
    }

    public static void ShowLearderBoard(string key)
    {
        if (isServiceAvailable)
            GooglePlayManager.Instance.ShowLeaderBoardById(key);
        else
        {
                // Connecting is asynchronous: the top score goes to this board and the board opens
                // once the connection succeeds.
                OnConnected show = null;
                // The handler unsubscribes itself before anything else, so it runs once whether
                // the result is success or failure, including the immediate false that Init raises
                // when offline.
                show = isSuccess =>
                {
                    onConnected -= show;
                    if (!isSuccess)
                        return;
                    SumbmitLeaderBoard(key, GameDataManager.TopScore);
                    GooglePlayManager.Instance.ShowLeaderBoardById(key);
                };
                onConnected += show;
                Init();
        }
    }


    public static void UnlockAchievement(string key)
    {
        if(!isServiceAvailable)
            return;

             Android_UnlockAchievement(key);
            
    }

    public static void IncrementAchievement(string key, int add_progress, int max_progress)
    {
        if(!isServiceAvailable)
            return;

            Android_IncrementAchievement(key, add_progress);


        
    }

    public static void ShowAchievementBoard()
    {
        
        if (isServiceAvailable)
        {
            GooglePlayManager.Instance.ShowAchievementsUI();
        }
        else
        {
            // Only starts connecting; the achievements UI opens on a later call once connected.
            Init();
        }
    }

    public static void ShowSystemPopup(string title = "", string content = "")
    {
        AndroidMessage.Create(title, content);
    }

    public static void ShowSystemPopup(string title, string content, string yes, string no, System.Action<DialogResult> onComplete)
    {
        AndroidDialog dialog = AndroidDialog.Create(title, content, yes, no);
        // onComplete runs through the dialog's ActionComplete event when the user answers.
        dialog.ActionComplete += onComplete;
    }

    public static void ShowRateUsPopup(string title, string message)
    {
        // The rate popup links to the store page from ServiceIDs.GetMarketUrl.
        AndroidRateUsPopUp.Create(title, message, ServiceIDs.GetMarketUrl());
    }

    //--------------------------------------
    //  INITIALIZE
    //--------------------------------------
    private static void InitAndroid()
    {
// Init keeps a single handler, so each connection result reaches onConnected once. Recovery
// removes it.
GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayConnection.Instance.Connect();
    }
    private static void Recovery_Android()
    {
// After this, connection results no longer reach onConnected until Init subscribes again.
GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
    }

    static void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
    // Success and failure both end in onConnected; failure also logs the result code.
    if (result.IsSuccess) {
        Debug.Log("Connected!");
        if (onConnected != null)
            onConnected(true);
    } else {
        Debug.Log("Cnnection failed with code: " + result.code);
        if (onConnected != null)
            onConnected(false);
    }
} 

    private static void Android_UnlockAchievement(string key)
    {
        GooglePlayManager.Instance.UnlockAchievementById(key);
    }
    private static void Android_IncrementAchievement(string key, int value)
    {
        GooglePlayManager.Instance.IncrementAchievementById(key, value);
    }
}
