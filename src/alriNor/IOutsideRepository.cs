using System;

namespace alriNor {
    /// <summary>
    /// Interface for interacting with a database on device containing HealthProfile info,
    /// settings, workout data and cache of Cloud data.
    /// </summary>
    public interface IOutsideRepository {
        /// <summary>
        /// Returns the user with the given userId, or null if no such
        /// user exists.
        /// </summary>
        User GetUser(string userId);

        /// <summary>
        /// Returns the most recently saved user, or null if no such user exists
        /// </summary>
        /// <returns>The current user.</returns>
        User GetCurrentUser();

        /// <summary>
        /// Saves the user if possible and returns true if successful, false
        /// otherwise.
        /// </summary>
        bool SaveUser(User user);


        /// <summary>
        /// Saves the activity log.
        /// </summary>
        /// <returns><c>true</c>, if activity log was saved, <c>false</c> otherwise.</returns>
        /// <param name="activity">Activity log to be saved.</param>
        bool SaveActivity(ActivityLog activity);


        /// <summary>
        /// Gets an ActivityLog.
        /// </summary>
        /// <returns>The activity.</returns>
        /// <param name="id">Identitifer.</param>
        ActivityLog GetActivity (int id);

        /// <summary>
        /// Gets the unfinished (in progress) activity log of given type.
        /// </summary>
        /// <returns>The unfinished activity.</returns>
        /// <param name="activityType">Activity type.</param>
        ActivityLog GetUnfinishedActivity (string activityType);

		/// <summary>
		/// Finds a wearable activity that was started at around would-be start (now - wearTime).
		/// </summary>
		/// <returns>The wearable activity.</returns>
		/// <param name="wearTime">Wear time in seconds.</param>
		ActivityLog FindWearableActivity(double wearTime);


        /// <summary>
        /// Gets the stored access token for the given user. Returns null if no
        /// token is stored.
        /// </summary>
        AccessToken GetAccessToken(string userId);

        /// <summary>
        /// Gets the Personal object for user's personal cache information corresponding to the given id.
        /// </summary>
        /// <returns>The personal.</returns>
        /// <param name="id">Row identifier.</param>
        Personal GetPersonal (int id);


        /// <summary>
        /// Saves the personal row if possible and returns true if successful, false
        /// otherwise.
        /// </summary>
        bool SavePersonal(Personal personal);

        /// <summary>
        /// Saves the accessToken if possible and returns true if successful, false
        /// otherwise.
        /// </summary>
        bool SaveAccessToken(AccessToken token);

        /// <summary>
        /// Returns the cached HealthScore object of user.
        /// </summary>
        /// <returns>The health score.</returns>
        HealthScore GetHealthScore ();

        /// <summary>
        /// Saves the health score locally on device.
        /// </summary>
        /// <returns><c>true</c>, if health score was saved, <c>false</c> otherwise.</returns>
        /// <param name="score">Score.</param>
        bool SaveHealthScore(HealthScore score);


        /// <summary>
        /// Gets the user's stats.
        /// </summary>
        /// <returns>The user stats.</returns>
        UserStats GetUserStats();

        /// <summary>
        /// Saves the user stats locally on device.
        /// </summary>
        /// <returns><c>true</c>, if user stats was saveed, <c>false</c> otherwise.</returns>
        /// <param name="stats">Stats.</param>
        bool SaveUserStats(UserStats stats);


        /// <summary>
        /// Gets the local user settings.
        /// </summary>
        /// <returns>The local user settings.</returns>
        OutsideSettings GetUserSettings();

        /// <summary>
        /// Saves the user settings.
        /// </summary>
        /// <returns><c>true</c>, if user settings were saved, <c>false</c> otherwise.</returns>
        /// <param name="settings">Settings.</param>
        bool SaveUserSettings(OutsideSettings settings);

        /// <summary>
        /// Calls insert ignoring all exceptions.
        /// </summary>
        /// <returns>Either null on error or the number of inserted objects (1).</returns>
        /// <param name='element'>The object to insert.</param>
        int? SafeInsert(object element);

        /// <summary>
        /// Calls update ignoring all exceptions.
        /// </summary>
        /// <returns>The number of updated objects (<= 1) or a negative value on error.</returns>
        /// <param name="element">Element.</param>
        int SafeUpdate(object element);

        /// <summary>
        /// Deletes the specified object and its children.
        /// </summary>
        /// <param name="obj">Object to be deleted.</param>
        void SafeDeleteWithChildren(object obj);
    }
}
