/*
 * Wraps Google Play Games as static calls for sign-in and sign-out, achievements, leaderboards and
 * cloud saved games. The static members all go through one lazily created instance, which also
 * hosts the timer used by saved-game requests. Loading and saving share OpenSavedGame: it opens
 * the file with automatic conflict resolution, then either reads it or commits new data with a
 * screenshot cover. Saved data travels as a string, converted with the platform default encoding
 * in both directions. Results reach callers through callbacks, and failures arrive as false with
 * an empty string.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

public class GooglePlayServices : MonoBehaviour
{
    /// <summary>
    /// The single instance behind the static API, created on first use by current.
    /// </summary>
    private static GooglePlayServices _current = null;

    /// <summary>
    /// True while a sign-in request is pending, so overlapping SignIn calls are dropped.
    /// </summary>
    private bool authentication = false;

    /// <summary>
    /// Configures Play Games with saved games enabled and makes it the active social platform, so
    /// the later Social calls go to it.
    /// </summary>
    private GooglePlayServices()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .RequireGooglePlus()
            .Build();
        
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }
    private static GooglePlayServices current
    {
        get
        {
            // On first access this builds a host GameObject, adds this component to it and moves
            // it into the scene named System.
            if (_current == null)
            {
                GameObject go = new GameObject("GooglePlayServices");
                _current = go.AddComponent<GooglePlayServices>();
                _Scene.MoveGameObjectToScene(go, "System");
            }
            return _current;
        }
    }

    private bool _authenticated => PlayGamesPlatform.Instance.IsAuthenticated();
    public static bool authenticated => current._authenticated;

    /// <summary>
    /// Toggles the sign-in state: a signed-in player is signed out, and otherwise a sign-in is
    /// started.
    /// </summary>
    public static void Authenticate(Callback<bool> callback)
    {
        if (authenticated)
        {
            current.SignOut(callback);
        }
        else
        {
            current.SignIn(callback);
        }
    }
    private void SignIn(Callback<bool> callback)
    {
        if (authentication)
            return;


        authentication = true;
        // The flag is cleared before the callback runs, so the callback may start another sign-in.
        PlayGamesPlatform.Instance.Authenticate((success) => {
            authentication = false;
            callback?.Invoke(success);
        });

    }
    void SignOut(Callback<bool> callback)
    {
        PlayGamesPlatform.Instance.SignOut();
        // Reports the authentication state after sign-out, not a success flag.
        callback?.Invoke(authenticated);
    }

    public static void AchievementUnlock(string id, Callback<bool> callback)
    {
        if (authenticated == false)
        {
            callback?.Invoke(false);
            return;
        }

        // A progress of 100 marks the achievement as fully unlocked.
        Social.ReportProgress(id, 100, success => {
            callback?.Invoke(success);
        });
    }
    public static void ShowLeaderboardUI()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }
    public static void ShowAchievementsUI()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }
    /// <summary>
    /// Reports the score without checking sign-in first and passes on the platform's success flag.
    /// </summary>
    public static void PostToLeaderboard(string id, long score, Callback<bool> callback)
    {
        PlayGamesPlatform.Instance.ReportScore(score, id, success => {
            callback?.Invoke(success);
        });
    }

    public static void ShowSavedGamesUI(Callback<bool, string> callback)
    {
        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        if (client == null)
        {
            callback?.Invoke(false, string.Empty);
            return;
        }

        // Up to five saves are listed; creating a save from this screen is off and deleting is on.
        uint maxNumberOfSavedGamesToShow = 5;
        bool showCreateSaveUI = false;
        bool showDeleteSaveUI = true;
        client.ShowSelectSavedGameUI("Select saved game",
            maxNumberOfSavedGamesToShow,
            showCreateSaveUI,
            showDeleteSaveUI,
            (status, game) => {

                switch (status)
                {
                    // A chosen save with a filename is loaded, and that load reports through the
                    // same callback; every other status reports false with an empty string.
                    case SelectUIStatus.SavedGameSelected:
                        if (!game.Filename.Equals(string.Empty))
                        {
                            Load(game.Filename, callback);
                        }
                        return;
                }

                callback?.Invoke(false, string.Empty);
            });


    }
    public static void Load(string filename, Callback<bool, string> callback)
    {
        // Passing an empty savedData is what makes OpenSavedGame load rather than save.
        current.OpenSavedGame(filename, new System.TimeSpan(), string.Empty, callback);
    }
    public static void Save(string filename, System.TimeSpan playingTime, string savedData)
    {
        // No callback is given, so a save's outcome is only logged by SaveGameData.
        current.OpenSavedGame(filename, playingTime, savedData, null);
    }
    void OpenSavedGame(string filename, System.TimeSpan playingTime, string savedData, Callback<bool, string> callback)
    {
        if (authenticated == false)
        {
            callback?.Invoke(false, string.Empty);
            return;
        }

        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        if (client == null)
        {
            callback?.Invoke(false, string.Empty);
            return;
        }

        // The open request and the timer race each other: whichever finishes first sets its flag
        // and the other then does nothing, so a late open result after a timeout is ignored.
        bool timeout = false;
        bool finished = false;
        client.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => {

            if (timeout == true)
                return;

            finished = true;

            if (status == SavedGameRequestStatus.Success)
            {
                // For example, Load passes string.Empty and gets the file's contents, while Save
                // passes non-empty data and commits it.
                if (savedData == string.Empty)
                {
                    LoadGameData(game, callback);
                }
                else
                {
                    SaveGameData(game, savedData, playingTime);
                }
            }
            else
            {
                callback?.Invoke(false, string.Empty);
            }
        });


        // If the timer ends before the open reply arrives, the caller gets false with an empty
        // string.
        _Timer.Play(this.gameObject, 10).OnTimerFinish += () =>
        {
            if (finished == true)
                return;

            timeout = true;
            callback?.Invoke(false, string.Empty);
        };

    }
    void SaveGameData(ISavedGameMetadata game, string savedData, System.TimeSpan playtime)
    {
        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        if (client == null)
        {
            return;
        }

        // The cover has to be encoded before it is destroyed, because the PNG bytes are all the
        // builder keeps.
        Texture2D cover = getScreenshot();
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedPlayedTime(playtime)
            .WithUpdatedDescription("Saved game at " + System.DateTime.Now )
            .WithUpdatedPngCoverImage( cover.EncodeToPNG());
        Destroy(cover);


        // Encoding.Default here must match the decoding in LoadGameData, or loaded strings will
        // differ from what was saved.
        client.CommitUpdate(game, builder.Build(), System.Text.Encoding.Default.GetBytes(savedData), (status, _game) => {
            if (status == SavedGameRequestStatus.Success)
                LogV.V("game"+_game.CoverImageURL);
            else
                LogV.V("save failed: " + status);
        });
    }
    void LoadGameData(ISavedGameMetadata game, Callback<bool, string> callback)
    {
        // Without a callback there is nothing to receive the data, so nothing is read.
        if (callback == null)
            return;
        

        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        if (client == null)
        {
            callback.Invoke(false, string.Empty);
            return;
        }

        client.ReadBinaryData(game, (status, data) => {

            if (status == SavedGameRequestStatus.Success)
            {
                callback.Invoke(true, System.Text.Encoding.Default.GetString(data));
            }
            else
            {
                callback.Invoke(false, string.Empty);
            }
        });
    }

    Texture2D getScreenshot()
    {

        // A band as wide as the screen, 300 / 720 of its width high, starting 100 / 720 of its
        // width up; the texture holds exactly what is read.
        Texture2D tex = new Texture2D(Screen.width, Screen.width * 300 / 720);
        tex.ReadPixels(new Rect(0, Screen.width * 100 / 720, Screen.width, Screen.width * 300 / 720), 0, 0);
        // Apply commits the pixels just read into the texture.
        tex.Apply();
        
        
        return tex;
    }

    /// <summary>
    /// Opens the file with the same conflict rules as loading and deletes it once the open
    /// succeeds; nothing is reported back, and sign-in is not checked first.
    /// </summary>
    public static void DeleteGameData(string filename)
    {
        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        if (client == null)
        {
            return;
        }

        client.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => {

            if (status == SavedGameRequestStatus.Success)
            {
                client.Delete(game);
            }
        });
    }
}
