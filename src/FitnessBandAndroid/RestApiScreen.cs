/*
 * An Android screen that drives a set of REST request classes, one button per call, and shows each
 * result in a long toast. Each handler builds a request, calls Execute with a callback, and
 * reports the response. Ids that later calls need are kept in string fields, filled in by earlier
 * callbacks, and each id enables its own group of buttons. So the order is: log in, then list
 * user-created workouts (sets the workout id), then fetch that workout (sets the route id);
 * fetching history sets the log id. Widget changes made from callbacks go through RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using bellalio;

namespace FitnessBandAndroid
{
	[Activity (Label = "RestApiScreen")]			
	public class RestApiScreen : Activity
	{	
		/// <summary>
		/// Read by login, registration and both availability checks, so it serves as the login name
		/// and as the email.
		/// </summary>
		private EditText txtUsername;
		/// <summary>
		/// Sent by login and by registration.
		/// </summary>
		private EditText txtPassword;

		/// <summary>
		/// Buttons that need the access token or user id. They start disabled and are enabled
		/// together only after a successful login.
		/// </summary>
		private List<Button> credDependentBtns = new List<Button> ();
		/// <summary>
		/// Enabled once listing user-created workouts returns at least one workout, which sets wid.
		/// </summary>
		private List<Button> widDependentBtns = new List<Button> ();
		/// <summary>
		/// Enabled once the workout history returns at least one log, which sets historyWid.
		/// </summary>
		private List<Button> historyWidDependentBtns = new List<Button>();
		/// <summary>
		/// Enabled once a workout response carries geo data, which sets routeId.
		/// </summary>
		private List<Button> routeIdDependentBtns = new List<Button>();

		/// <summary>
		/// Session values start empty and are only overwritten by later callbacks, never cleared. A
		/// request built before its value is set sends an empty string.
		/// </summary>
		private String accessToken = string.Empty;
		private String userId = string.Empty;
		private String wid = string.Empty;
		private String historyWid = string.Empty;
		/// <summary>
		/// Read by workout creation as well as by the route-dependent buttons, so creating a
		/// workout before fetching one sends an empty route id.
		/// </summary>
		private String routeId = string.Empty;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// Must come before the FindViewById calls, which look up views in this layout.
			this.SetContentView (Resource.Layout.FullScreenAPI);

			txtUsername = this.FindViewById<EditText> (Resource.Id.txtUsername);
			// Demo values are prefilled so login and the availability checks can run without
			// typing.
			txtUsername.Text = "demouser@mail.example";
			txtPassword = this.FindViewById<EditText> (Resource.Id.txtPassword);
			txtPassword.Text = "PASSWORD_PLACEHOLDER";

			Button btnLogin = FindViewById<Button> (Resource.Id.btnLogin);
			btnLogin.Click += (sender, e) => {
				btnLoginPressed();
			};

			Button btnUserDetails = FindViewById<Button> (Resource.Id.btnUserDetails);
			btnUserDetails.Click += (sender, e) => {
				btnUserDetailsPressed ();
			};
			// Each credential-dependent button is disabled here and added to its list, so the
			// login callback can enable the whole group in one loop.
			btnUserDetails.Enabled = false;
			credDependentBtns.Add (btnUserDetails);

			Button btnUserStats = FindViewById<Button> (Resource.Id.btnUserStats);
			btnUserStats.Click += (sender, e) => {
				btnGetUsetStatsPressed();
			};
			btnUserStats.Enabled = false;
			credDependentBtns.Add (btnUserStats);

			// Not disabled: the availability checks, login and registration need only the text
			// fields.
			Button btnEmailAvail = FindViewById<Button> (Resource.Id.btnEmailAvail);
			btnEmailAvail.Click += (sender, e) => {
				btnEmailAvailPressed ();
			};

			Button btnUsernameAvail = FindViewById<Button> (Resource.Id.btnUsernameAvail);
			btnUsernameAvail.Click += (sender, e) => {
				btnUsernameAvailPressed ();
			};

			Button btnHasBilling = FindViewById<Button> (Resource.Id.btnHasBilling);
			btnHasBilling.Click += (sender, e) => {
				btnHasBillingPressed ();
			};
			btnHasBilling.Enabled = false;
			credDependentBtns.Add (btnHasBilling);

			Button btnFitscore = FindViewById<Button> (Resource.Id.btnFitscore);
			btnFitscore.Click += (sender, e) => {
				btnFitscorePressed ();
			};
			btnFitscore.Enabled = false;
			credDependentBtns.Add (btnFitscore);

			Button btnLastWeight = FindViewById<Button> (Resource.Id.btnLastWeight);
			btnLastWeight.Click += (sender, e) => {
				btnLastWeightPressed ();
			};
			btnLastWeight.Enabled = false;
			credDependentBtns.Add (btnLastWeight);

			Button btnWorkoutHistory = FindViewById<Button> (Resource.Id.btnWorkoutHistory);
			btnWorkoutHistory.Click += (sender, e) => {
				btnWorkoutHistoryPressed ();
			};
			btnWorkoutHistory.Enabled = false;
			credDependentBtns.Add (btnWorkoutHistory);

			Button btnCalendars = FindViewById<Button> (Resource.Id.btnCalendars);
			btnCalendars.Click += (sender, e) => {
				btnCalendarsPressed ();
			};
			btnCalendars.Enabled = false;
			credDependentBtns.Add (btnCalendars);

			Button btnUserCreatedWorkouts = FindViewById<Button> (Resource.Id.btnUserCreatedWorkouts);
			btnUserCreatedWorkouts.Click += (sender, e) => {
				btnUserCreatedWorkoutsPressed ();
			};
			btnUserCreatedWorkouts.Enabled = false;
			credDependentBtns.Add (btnUserCreatedWorkouts);

			Button btnLogWeight = FindViewById<Button> (Resource.Id.btnLogWeight);
			btnLogWeight.Click += (sender, e) => {
				btnLogWeightPressed ();
			};
			btnLogWeight.Enabled = false;
			credDependentBtns.Add (btnLogWeight);

			Button btnMapName = FindViewById<Button> (Resource.Id.btnMapName);
			btnMapName.Click += (sender, e) =>
			{
				btnMapNamePressed();
			};
			btnMapName.Enabled = false;
			credDependentBtns.Add (btnMapName);



			// Part of the wid group, not the login group, because it sends the stored workout id.
			Button btnWorkout = FindViewById<Button> (Resource.Id.btnWorkout);
			btnWorkout.Click += (sender, e) => {
				btnWorkoutPressed ();
			};
			btnWorkout.Enabled = false;
			widDependentBtns.Add (btnWorkout);



			// Shows the route stored by the workout callback.
			Button btnWorkoutRoute = FindViewById<Button> (Resource.Id.btnWorkoutRoute);
			btnWorkoutRoute.Click += (s, e) => {
				btnWorkoutRoutePressed ();
			};
			btnWorkoutRoute.Enabled = false;
			routeIdDependentBtns.Add (btnWorkoutRoute);



			Button btnCreateMap = FindViewById<Button> (Resource.Id.btnCreateMap);
			btnCreateMap.Click += (sender, e) => {
				btnCreateMapPressed ();
			};
			btnCreateMap.Enabled = false;
			credDependentBtns.Add (btnCreateMap);



			// Placed in the route group, so it is enabled only after a workout with geo data has
			// been fetched. It also sends the token and user id from login.
			Button btnLogWorkout = FindViewById<Button> (Resource.Id.btnLogWorkout);
			btnLogWorkout.Click += (sender, e) => {
				btnLogWorkoutPressed ();
			};
			btnLogWorkout.Enabled = false;
			routeIdDependentBtns.Add (btnLogWorkout);


			// Needs wid, because it first fetches that workout to copy its target and controls.
			Button btnCreateWorkout = FindViewById<Button> (Resource.Id.btnCreateWorkout);
			btnCreateWorkout.Click += (sender, e) => {
				btnCreateWorkoutPressed ();
			};
			btnCreateWorkout.Enabled = false;
			widDependentBtns.Add (btnCreateWorkout);



			Button btnUpdateUserDetails = FindViewById<Button> (Resource.Id.btnUpdateUserDetails);
			btnUpdateUserDetails.Click += (sender, e) => {
				btnUpdateUserDetailsPressed ();
			};
			btnUpdateUserDetails.Enabled = false;
			credDependentBtns.Add (btnUpdateUserDetails);


			// Deletes the log whose id the history callback stored.
			Button btnDeleteWorkoutFromHistory = FindViewById<Button> (Resource.Id.btnDeleteWorkoutFromHistory);
			btnDeleteWorkoutFromHistory.Click += (sender, e) => {
				btnDeleteWorkoutFromHistoryPressed ();
			};
			btnDeleteWorkoutFromHistory.Enabled = false;
			historyWidDependentBtns.Add (btnDeleteWorkoutFromHistory);

			// Left enabled, since registration needs no session.
			Button btnRegisterNewAccount = FindViewById<Button> (Resource.Id.btnRegisterNewAccount);
			btnRegisterNewAccount.Click += (sender, e) => {
				btnRegisterNewAccountPressed ();
			};
		}



		/// <summary>
		/// Registers an account with fixed name values plus the two text fields. On success the
		/// toast shows the new user's es_username; otherwise it shows response.error.
		/// </summary>
		private void btnRegisterNewAccountPressed ()
		{
			UserRegistrationRequest req = new UserRegistrationRequest("demouser", txtUsername.Text, txtPassword.Text, "john", "doe");
			// The same callback pattern is used in every handler: a null response means the call
			// failed. Otherwise the toast starts as response.error and is replaced by a summary
			// only when the success condition holds.
			req.Execute (delegate(UserRegistrationResponse response) {
				if(response == null)
				{
					this.Toaster("UserRegistrationResponse was null");
					return;
				}
				String respString = response.error;
				if(response.user != null && response.success)
				{
					respString = "registered new user: " + response.user.es_username;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Uses historyWid from the last history fetch. A bool concatenated to a string prints as
		/// "True", so success reads "delete success: True".
		/// </summary>
		private void btnDeleteWorkoutFromHistoryPressed ()
		{
			DeleteWorkoutFromHistoryRequest req = new DeleteWorkoutFromHistoryRequest (historyWid, accessToken, userId);
			req.Execute (delegate(FenrevioResponse response)
			{
				if(response == null)
				{
					this.Toaster("DeleteWorkoutFromHistoryRequest failed");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "delete success: " + response.success;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Two calls in a row. The update is built inside the details callback, so it runs only
		/// after the fetch returns a user. The fetched object is changed in place and sent back
		/// whole, with only the first and last name altered.
		/// </summary>
		private void btnUpdateUserDetailsPressed ()
		{
			UserDetailsRequest getRequest = new UserDetailsRequest (userId);
			getRequest.Execute (delegate(UserDetailsResponse detailsResp) {
				if(detailsResp == null || detailsResp.user == null)
				{
					this.Toaster("UserDetailsResponse was null");
					return;
				}
				// The update sends this whole user object, so every other fetched field goes back
				// to the server as it was received.
				UserDetailsResponse.User user = detailsResp.user;			
				user.personal.firstname = "asdf";
				user.personal.lastname = "jkl;";

				UserUpdateRequest req = new UserUpdateRequest (user, accessToken);
				req.Execute (delegate (UserDetailsResponse response) {
					if(response == null)
					{
						this.Toaster("UserUpdateResponse was null");
						return;
					}
					String respString = response.error;
					// The toast reads the names from the update response, not from the local
					// object, so it shows what the server stored.
					if(response.user != null && response.success)
					{
						respString = "user's new name: " + response.user.es_firstname + " " + response.user.es_lastname;
					}
					this.Toaster(respString);
				});
			});
		}



		/// <summary>
		/// Fetches the workout named by wid, then builds a new workout from it. Title, type and
		/// target type are fixed, while targetValue and controls are copied from the fetched
		/// workout. The create request is sent from inside the first callback, so it never runs if
		/// the fetch fails.
		/// </summary>
		private void btnCreateWorkoutPressed ()
		{
			WorkoutRequest workoutRequest = new WorkoutRequest (userId, accessToken, wid);
			workoutRequest.Execute (delegate(WorkoutResponse workoutResponse) {
				if(workoutResponse == null || workoutResponse.results == null)
				{
					this.Toaster("WorkoutResponse was null");
					return;
				}
				CreateWorkoutRequestObject.Workout workout = new CreateWorkoutRequestObject.Workout();
				workout.title = "A sample workout";
				workout.description = "A sample workout description";
				workout.type = "run";
				workout.userDefined = false;
				workout.targetType = "meters";
				workout.targetValue = workoutResponse.results.targetValue;
				workout.geo = new CreateWorkoutRequestObject.Workout.Geo();
				// Uses the route id set by an earlier workout fetch, not one from this response.
				workout.geo.routeId = routeId;

				List<CreateWorkoutRequestObject.Workout.Control> controls = new List<CreateWorkoutRequestObject.Workout.Control>();
				// Response controls and request controls are different types, so each control is
				// copied field by field into a new request object.
				foreach(WorkoutResponse.WorkoutData.Control control in workoutResponse.results.controls)
				{					
					CreateWorkoutRequestObject.Workout.Control newControl = new CreateWorkoutRequestObject.Workout.Control();
					newControl.at = control.at;
					newControl.type = control.type;
					newControl.value = control.value;

					controls.Add(newControl);
				}
				workout.controls = controls;

				CreateWorkoutRequestObject req = new CreateWorkoutRequestObject ();
				req.workout = workout;

				CreateWorkoutRequest createRequest = new CreateWorkoutRequest (accessToken, userId, req);
				createRequest.Execute (delegate(CreateWorkoutResponse response) {
					if(response == null)
					{
						this.Toaster("CreateWorkoutResponse was null");
						return;
					}
					String respString = response.error;
					if(response.error == null && response.success)
					{
						respString = "id in response: " + response._id;
					}
					this.Toaster(respString);
				});
			});
		}



		/// <summary>
		/// Sends a fixed workout log tied to the stored route id. It needs routeId, which is why
		/// its button is in the route group.
		/// </summary>
		private void btnLogWorkoutPressed ()
		{
			// Three summaries of type "meters" are added to log.summary, a list this method never
			// creates, so the log must supply it already.
			WorkoutLog.Log.Summary summary = new WorkoutLog.Log.Summary();
            summary.type = "meters";

            WorkoutLog.Log.Summary summary2 = new WorkoutLog.Log.Summary();
            summary2.type = "meters";

            WorkoutLog.Log.Summary summary3 = new WorkoutLog.Log.Summary();
            summary3.type = "meters";

			WorkoutLog.Log log = new WorkoutLog.Log();
			log.title = "A hardcoded workout log";
			log.finished = true;
			log.routeId = routeId; // corresponds to route in workout summary
			// endTime minus startTime is 36000 ms.
			log.startTime = 1342504800000; // miliseconds since 1970
			log.endTime = 1342504836000; // miliseconds since 1970
			log.type = "run";
			log.distance = 4730;
			log.duration = 3600;
			log.elevation_gain = 100;
			log.elevation_loss = 75;
			log.max_hr = 150;
			log.min_hr = 80;
			log.calories = 1234;
			log.location = "hardcoded land";
            log.summary.Add(summary);
            log.summary.Add(summary2);
            log.summary.Add(summary3);

			WorkoutLog logObject = new WorkoutLog();
			logObject.log = log;

			LogWorkoutRequest request = new LogWorkoutRequest (accessToken, userId, logObject);
			request.Execute (delegate(SimpleWorkoutResponse response) {
				if(response == null)
				{
					this.Toaster("LogWorkoutRequest failed");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "LogWorkoutRequest success: " + response.success;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Builds a fixed five-point path. The first and last points are the same coordinates, so
		/// the route is a closed loop. tdist rises by 1000 at each point (0 to 4000), while dist
		/// stays 0.
		/// </summary>
		private void btnCreateMapPressed ()
		{
			List<CreateMapRequestObject.PathValue> path = new List<CreateMapRequestObject.PathValue>();
			path.Add(new CreateMapRequestObject.PathValue() { lat = 41.706, lng = -111.8594, elev = 4500, dist = 0, tdist = 0 });
			path.Add(new CreateMapRequestObject.PathValue() { lat = 41.716, lng = -111.8594, elev = 4550, dist = 0, tdist = 1000 });
			path.Add(new CreateMapRequestObject.PathValue() { lat = 41.716, lng = -111.8694, elev = 4600, dist = 0, tdist = 2000 });
			path.Add(new CreateMapRequestObject.PathValue() { lat = 41.706, lng = -111.8694, elev = 4550, dist = 0, tdist = 3000 });
			path.Add(new CreateMapRequestObject.PathValue() { lat = 41.706, lng = -111.8594, elev = 4500, dist = 0, tdist = 4000 });
			CreateMapRequestObject requestObject = new CreateMapRequestObject();
			requestObject.name = "hardcoded map";
			requestObject.path = path;

			CreateMapRequest request = new CreateMapRequest (userId, accessToken, requestObject);
			request.Execute (delegate(CreateMapResponse response) {
				if(response == null)
				{
					this.Toaster("CreateMapResponse was null");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "id in response: " + response._id;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Fetches the route stored by the workout callback. On success the toast shows its id and
		/// the number of entries in response.path.path.
		/// </summary>
		private void btnWorkoutRoutePressed ()
		{
			WorkoutRouteRequest req = new WorkoutRouteRequest (userId, accessToken, routeId);
			req.Execute (delegate(WorkoutRouteResponse response) {
				if(response == null)
				{
					this.Toaster("WorkoutRouteResponse was null");
					return;
				}
				String respString = response.error;
				if(response.path != null && response.success)
				{
					respString = "id of workout route: " + response._id + '\n' +
						"number of path segments: " + response.path.path.Count;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Fetches the workout named by wid and, as a side effect, stores its route id. That branch
		/// checks only that results and geo exist, not success, so a response carrying geo still
		/// sets routeId and enables the route buttons.
		/// </summary>
		private void btnWorkoutPressed ()
		{
			WorkoutRequest req = new WorkoutRequest (userId, accessToken, wid);
			req.Execute (delegate(WorkoutResponse response) {
				if(response == null)
				{
					this.Toaster("WorkoutResponse was null");
					return;
				}
				if(response.results != null && response.results.geo != null)
				{
					// Set on the callback's thread before the buttons are enabled on the UI
					// thread, so the value is in place by the time one of them can be pressed.
					routeId = response.results.geo.routeId;
					RunOnUiThread(() => {
						foreach(Button button in routeIdDependentBtns)
						{
							button.Enabled = true;
						}					
					});
				}
				String respString = response.error;
				if(response.results != null && response.success)
				{
					respString = "name of workout: " + response.results.title + "\n description: " + response.results.description;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Looks up a name for fixed coordinates, the same as the first point of the created map.
		/// </summary>
		private void btnMapNamePressed ()
		{
			MapNameRequest req = new MapNameRequest (41.706, -111.8594);
			req.Execute (delegate(MapNameResponse response) {
				if(response == null)
				{
					this.Toaster("MapNameResponse was null");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "name of map: " + response.name;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Lists the user's own workouts and keeps the first one's wid. With zero workouts the
		/// toast shows a count of 0, and wid and the wid buttons stay as they were.
		/// </summary>
		private void btnUserCreatedWorkoutsPressed ()
		{
			UserCreatedWorkoutsRequest request = new UserCreatedWorkoutsRequest (userId, accessToken);
			request.Execute (delegate(UserCreatedWorkoutsResponse response) {
				if(response == null)
				{
					this.Toaster("UserCreatedWorkoutsResponse was null");
					return;
				}
				String respString = response.error;
				if(response.workouts != null && response.success)
				{
					respString = "number of workouts: " + response.workouts.Count;
					if(response.workouts.Count > 0)
					{
						respString += "\ntitle of first workout: " + response.workouts[0].title;
						wid = response.workouts[0].wid;

						RunOnUiThread(() => {
							foreach(Button button in widDependentBtns)
							{
								button.Enabled = true;
							}					
						});
					}
				}

				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Logs a weight with fixed numeric arguments, the current local time from DateTime.Now,
		/// and a fixed note.
		/// </summary>
		private void btnLogWeightPressed ()
		{
			LogWeightRequest request = new LogWeightRequest (accessToken, userId, 60, 20, 17, System.DateTime.Now, "notes");
			request.Execute (delegate(FenrevioResponse response) {
				if(response == null)
				{
					this.Toaster("LogWeightRequest failed");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "LogWeightRequest success: " + response.success;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Shows how many calendars came back and, if there is at least one, the first one's title.
		/// </summary>
		private void btnCalendarsPressed ()
		{
			CalendarRequest request = new CalendarRequest (userId, accessToken);
			request.Execute (delegate(CalendarResponse response) {
				if(response == null)
				{
					this.Toaster("CalendarResponse was null");
					return;
				}
				String respString = response.error;
				if(response.cals != null && response.success)
				{
					respString = "calendar count: " + response.cals.Count;
					if(response.cals.Count > 0)
					{
						respString += "\ntitle of first calendar: " + response.cals[0].title;
					}
				}

				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Requests the history with fixed arguments and keeps the first log's _id as historyWid.
		/// For example, 3 logs give "workout log count: 3", the first title, and enable the delete
		/// button.
		/// </summary>
		private void btnWorkoutHistoryPressed ()
		{
			WorkoutHistoryRequest request = new WorkoutHistoryRequest (userId, false, 1, 20);
			request.Execute (delegate(WorkoutHistoryResponse response) {
				if(response == null)
				{
					this.Toaster("WorkoutHistoryResponse was null");
					return;
				}
				String respString = response.error;
				if(response.workoutLogs != null && response.success)
				{
					respString = "workout log count: " + response.workoutLogs.Count;
					if(response.workoutLogs.Count > 0)
					{
						respString += "\ntitle of first log: " + response.workoutLogs[0].title;
						historyWid = response.workoutLogs[0]._id;
						RunOnUiThread(() => {
							foreach(Button button in historyWidDependentBtns)
							{
								button.Enabled = true;
							}						
						});
					}
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Shows the userId from response.score. This reads score without a null check once the
		/// success condition holds.
		/// </summary>
		private void btnFitscorePressed ()
		{
			FitScoreRequest request = new FitScoreRequest (accessToken, userId);
			request.Execute (delegate(FitScoreResponse response) {
				if(response == null)
				{
					this.Toaster("FitScoreResponse was null");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "fit score user id: " + response.score.userId;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Shows the hasBilling flag when the call succeeds without an error.
		/// </summary>
		private void btnHasBillingPressed ()
		{
			HasBillingRequest request = new HasBillingRequest (userId);
			request.Execute (delegate(HasBillingResponse response) {
				if(response == null)
				{
					this.Toaster("HasBillingResponse was null");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "hasBilling: " + response.hasBilling;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Success with no last entry shows a fixed message instead of a weight. response.error is
		/// shown only when success is false.
		/// </summary>
		private void btnLastWeightPressed ()
		{
			LastWeightRequest request = new LastWeightRequest (userId, accessToken);
			request.Execute (delegate(LastWeightResponse response) {
				if(response == null)
				{
					this.Toaster("LastWeightResponse was null");
					return;
				}
				String respString = response.error;
				if(response.success)
				{
					if(response.last != null)
					{
						respString = "last weight: " + response.last.kilograms
							+ "\nuserId: " + response.last.userId;
					}
					else
					{
						respString = "Notify weights logged";
					}
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Checks the text in the username field.
		/// </summary>
		private void btnUsernameAvailPressed ()
		{
			UsernameAvailableRequest req = new UsernameAvailableRequest (txtUsername.Text);
			req.Execute (delegate(AvailabilityResponse response) {
				if(response == null)
				{
					this.Toaster("AvailabilityResponse was null");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "username is available: " + response.available;
				}
				this.Toaster(respString);
			});
		}



		private void btnEmailAvailPressed ()
		{
			// Sends the same username field text, which holds the email address.
			EmailAvailableRequest req = new EmailAvailableRequest (txtUsername.Text);
			req.Execute (delegate(AvailabilityResponse response) {
				if(response == null)
				{
					this.Toaster("AvailabilityResponse was null");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					respString = "email is available: " + response.available;
				}
				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Logs in with the two text fields. On success it stores the access token and user id,
		/// then enables every credential-dependent button.
		/// </summary>
		private void btnLoginPressed ()
		{
			AuthRequest request = new AuthRequest(txtUsername.Text, txtPassword.Text);

			request.Execute (delegate(AuthResponse response) {
				if(response == null)
				{
					this.Toaster("AuthResponse was null");
					return;
				}
				String respString = response.error;
				if(response.error == null && response.success)
				{
					// Both values are stored before the buttons are enabled, so any enabled button
					// already has a token to send.
					accessToken = response.access_token;
					userId = response.user_id;
					RunOnUiThread(() => {
						foreach(Button button in credDependentBtns)
						{
							button.Enabled = true;
						}						
					});

					// Builds the toast from the response fields, one per line.
					respString = "access_token: " + response.access_token +
						'\n' + "expires_in: " + response.expires_in +
							'\n' + "hash: " + response.hash +
								'\n' + "success: " + response.success +
									'\n' + "user_id: " + response.user_id;
				}

				this.Toaster(respString);
			});
		}



		/// <summary>
		/// Null and unsuccessful responses share one message and return early. After that, the only
		/// way left to show response.error is an error returned together with success.
		/// </summary>
		private void btnGetUsetStatsPressed ()
		{
			UserStatsRequest request = new UserStatsRequest (accessToken);
			request.Execute (delegate (UserStatsResponse response) {
				if(response == null || !response.success)
				{
					this.Toaster("failed to get user stats");
					return;
				}

				String body = response.error;
				if(response.error == null && response.success)
				{
					UserStatsResponse.Stats stats = response.stats;

					body = "avg_distance: " + stats.avg_distance +
						'\n' + "avg_duration: " + stats.avg_duration +
							'\n' + "avg_hr: " + stats.avg_hr +
								'\n' + "avg_incline: " + stats.avg_incline +
									'\n' + "avg_mps: " + stats.avg_mps +
										'\n' + "calories: " + stats.calories +
											'\n' + "distance: " + stats.distance +
												'\n' + "duration: " + stats.duration +
													'\n' + "elevation_gain: " + stats.elevation_gain +
														'\n' + "elevation_loss: " + stats.elevation_loss +
															'\n' + "map_based: " + stats.map_based +
																'\n' + "max_incline: " + stats.max_incline +
																	'\n' + "workout_count: " + stats.workout_count +
																		'\n' + "_id: " + stats._id;
				}
				this.Toaster(body);
			});
		}



		private void btnUserDetailsPressed ()
		{
			UserDetailsRequest request = new UserDetailsRequest (userId);
			request.Execute (delegate(UserDetailsResponse response) {
				if(response == null)
				{
					this.Toaster("UserDetailsResponse was null");
					return;
				}

				String body = response.error;
				if(response.error == null && response.success)
				{
					// The username shown comes from es_lusername.
					body = "username: " + response.user.es_lusername +
						'\n' + "first name: " + response.user.es_firstname +
							'\n' + "last name: " + response.user.es_lastname +
								'\n' + "id: " + response.user._id;
				}
				this.Toaster(body);
			});
		}

		/// <summary>
		/// Posts the toast to the UI thread, so any callback can call it whatever thread it runs
		/// on. The long duration gives multi-line messages time to be read.
		/// </summary>
		private void Toaster(String message)
		{
			RunOnUiThread(() => {
				Toast.MakeText(this, message, ToastLength.Long).Show();	
			});
		}
	}
}
