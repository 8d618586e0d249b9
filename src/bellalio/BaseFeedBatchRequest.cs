/*
 * Builds one batch request that fetches a page of a feed together with the users, activity logs,
 * foods and user logs its items point to, then turns the reply into flat FeedBatchResponse
 * objects. The constructor fixes the feed URL and the JSON body, and Execute sends them through
 * the inherited Execute and hands the reply to ConvertBatchResponse. ConvertBatchResponse walks
 * the feed items of the first batch result. For each item it searches that result's nested results
 * by URL for the matching activity log, food or user log, and GetUserFromFeedItemUserId searches
 * the same nested list for the item's user. Items whose model matches none of the three kinds, or
 * whose linked result is not found, are left out of the returned list.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio {

	public class BaseFeedBatchRequest : NewPostRequest {
		/// <summary>
		/// Tag passed to Logger.L when a workout's target type is not recognised.
		/// </summary>
		private const string BaseFeedBatchRequestLog = "BaseFeedBatchRequestLog";
		/// <summary>
		/// Chooses which feed path the constructor puts in the batch's top-level URL.
		/// </summary>
		public enum FeedType {
			Community,
			Profile,
			UserNews
		}

		/// <summary>
		/// Only this path ends in a slash, because the constructor appends the user id straight
		/// after it, e.g. userId 42 gives /v1/feed_items/user_news/42.
		/// </summary>
		protected const string UserNews = "/v1/feed_items/user_news/";
		protected const string NewsFeed = "/v1/feed_items/community";
		protected const string ProfileFeed = "/v1/feed_items/profile";

		/// <summary>
		/// Relative feed URL with its query string, built once in the constructor and embedded as
		/// the top-level GET of the batch body.
		/// </summary>
		protected string APITarget { get; set; }

		/// <summary>
		/// Checks the token, picks the feed path, appends the query and stores the JSON batch body;
		/// v1/batch and the Bearer scheme go to the base constructor.
		/// </summary>
		public BaseFeedBatchRequest (string access_token, FeedType feedType, List<string> filter = null, long after=0, long before=0, int page=0, int pageSize=30, string userId=null) : base(access_token,"v1/batch","Bearer") {
			if (access_token == null || access_token.Length == 0) {
				throw new ArgumentException ("access_token cannot be null or empty");
			}

			switch(feedType) {
			case FeedType.UserNews:
				// UserNews is the only feed type whose path needs an id, so only it rejects a
				// missing userId.
				if (string.IsNullOrEmpty(userId)) {
					throw new ArgumentException("userId cannot be null or empty on UserNews query");
				}
				APITarget = UserNews+userId;
				break;
			case FeedType.Profile:
				APITarget = ProfileFeed;
				break;
			case FeedType.Community:
				APITarget = NewsFeed;
				break;
			}

			// For Community, page 2, pageSize 30, filter ["a","b"], before 0 and after 5, the
			// finished target is
			// /v1/feed_items/community?page=2&per_page=30&filter=a,b&after=5&exclude_wearable_data=True.
			APITarget = APITarget + "?page=" + page;
			APITarget = APITarget + "&per_page=" + pageSize;

			// A null or empty filter list adds no filter parameter; otherwise the values are
			// joined by commas.
			if (filter != null && filter.Count > 0) {
				APITarget = APITarget + "&filter=" + filter[0];
				for (int i = 1; i < filter.Count; i++) {
					APITarget = APITarget + "," + filter[i];
				}
			}

			// before and after are sent only when positive, so the default 0 means no bound; when
			// both are set, before comes first in the query.
			if (before > 0) {
				APITarget = APITarget + "&before=" + before;
			}

			if (after > 0) {
				APITarget = APITarget + "&after=" + after;
			}

			APITarget += "&exclude_wearable_data=True";
			RequestFormat = DataFormat.Json;
			// The body is a one-element JSON array holding a GET of APITarget. Its nested GETs use
			// {{...}} expressions over the parent result to fetch each item's user, its activity
			// log (with that log's comments, kudos, workout and list workout), its food (with
			// comments and kudos) and its user log. ConvertBatchResponse depends on this nesting:
			// it matches first-level results by the activity_logs, foods and user_logs URL
			// segments, and second-level results by the words comments, kudos, list_workout and
			// workout.
			var postData = "[{\"method\":\"GET\",\"url\":\"" + APITarget + "\",\"nested\":[{\"method\":\"GET\",\"url\":\"/v1/users/{{$.*.user}}\"},{\"method\":\"GET\",\"url\":\"/v1/activity_logs/{{$[?(@.related_model=='ActivityLog')].related_id}}?trim=stats\",\"nested\":[{\"method\":\"GET\",\"url\":\"/v1/activity_logs/{{$.id}}/comments\"},{\"method\":\"GET\",\"url\":\"/v1/activity_logs/{{$.id}}/kudos\"},{\"method\":\"GET\",\"url\":\"/v1/workouts/{{$.workout_id}}?trim=controls,geo&exists=true\"},{\"method\":\"GET\",\"url\":\"/v1/list_workouts/{{$.list_workout_id}}\"}]},{\"method\":\"GET\",\"url\":\"/v1/foods/{{$[?(@.related_model=='Food')].related_id}}\",\"nested\":[{\"method\":\"GET\",\"url\":\"/v1/foods/{{$.id}}/comments\"},{\"method\":\"GET\",\"url\":\"/v1/foods/{{$.id}}/kudos\"}]},{\"method\":\"GET\",\"url\":\"/v1/user_logs/{{$[?(@.related_model=='UserLog')].related_id}}\"}]}]";
			// With RestSharp's RequestBody type the parameter name serves as the content type, so
			// the JSON text goes out as the raw body.
			AddParameter("application/json", postData, ParameterType.RequestBody);
		}

		/// <summary>
		/// With a null callback the reply is ignored. A null reply is passed on as null, and any
		/// other reply becomes a list that may be empty.
		/// </summary>
		public void Execute(Action<List<FeedBatchResponse>> callback) {
			Execute<BaseFeedBatchResponse>((response)=> {
				if (callback != null) {
					if (response == null) {
						callback(null);
						return;
					}

					List<FeedBatchResponse> topLevelResponse = ConvertBatchResponse(response);
					callback(topLevelResponse);
				}
			});
		}

		/// <summary>
		/// Reads only the first batch result: its res.body holds the feed items, and its nested
		/// list holds the expanded per-item results that each item is joined to by URL.
		/// </summary>
		private List<FeedBatchResponse> ConvertBatchResponse(BaseFeedBatchResponse response) {
			List<FeedBatchResponse> returnedResponses = new List<FeedBatchResponse>();

			if (response != null && response[0] != null && response[0].res != null && response[0].res.body != null) {
				foreach (var feedItem in response[0].res.body) {
						FeedBatchResponse fitApiResponse = new FeedBatchResponse ();
						fitApiResponse.FeedId = feedItem.id;
						fitApiResponse.RelatedId = feedItem.related_id;
						fitApiResponse.RelatedModel = feedItem.related_model;
						// This is the only time in the conversion that is followed by ToLocalTime;
						// the other times below are left as DateTimeUtils.UnixTimeMilliToDateTime
						// returns them.
						fitApiResponse.TimeStamp = DateTimeUtils.UnixTimeMilliToDateTime(feedItem.time).ToLocalTime();
						fitApiResponse.RelatedType = feedItem.type;
						fitApiResponse.UserId = feedItem.user;

						// Runs for every item before its kind is checked, so every returned item
						// has a User object, possibly with all fields unset.
						fitApiResponse.User = GetUserFromFeedItemUserId (fitApiResponse.UserId,response);

						bool responseTypeActivity = fitApiResponse.RelatedModel == "ActivityLog";
						bool responseTypeFood = fitApiResponse.RelatedModel == "Food";
						// A UserLog item counts only when its type is caloriesConsumed; other user
						// logs are dropped.
						bool responseTypeUserLog = fitApiResponse.RelatedModel == "UserLog" && fitApiResponse.RelatedType == "caloriesConsumed";

						if (responseTypeActivity) {
							fitApiResponse.ResponseType = FeedBatchResponse.FeedResponseType.Activity;

							BaseFeedBatchResponse.ActivityLogRequest activityLogCall = null;
							// The first nested result whose lower-cased URL contains
							// v1/activity_logs/ followed by the related id is taken as this item's
							// log.
							foreach (var activityCall in response[0].nested) {
								if (activityCall.url.ToLower().Contains("v1/activity_logs/" + fitApiResponse.RelatedId)) {
									activityLogCall = activityCall;
									break;
								}
							}

							// An activity item is kept only when its log result and that result's
							// body are both present.
							if (activityLogCall != null && activityLogCall.res != null && activityLogCall.res.body != null) {
								fitApiResponse.ActivityDuration = activityLogCall.res.body.duration;
								fitApiResponse.ActivityEnd = DateTimeUtils.UnixTimeMilliToDateTime(activityLogCall.res.body.end);
								fitApiResponse.ListWorkoutId = activityLogCall.res.body.list_workout_id;
								fitApiResponse.ActivityStart = DateTimeUtils.UnixTimeMilliToDateTime(activityLogCall.res.body.start);

								if (activityLogCall.res.body.summary != null) {
									fitApiResponse.AverageBpm = activityLogCall.res.body.summary.average_bpm;
									fitApiResponse.MaxBpm = activityLogCall.res.body.summary.max_bpm;
									fitApiResponse.Calories = activityLogCall.res.body.summary.total_calories;
									fitApiResponse.ElevationGain = activityLogCall.res.body.summary.total_elevation_gain;
									fitApiResponse.Meters = activityLogCall.res.body.summary.total_meters;
									fitApiResponse.MovementsCompleted = activityLogCall.res.body.summary.total_movements;
									fitApiResponse.Steps = activityLogCall.res.body.summary.total_steps;
									fitApiResponse.Splits = activityLogCall.res.body.summary.splits; // will include split_information
								}

								fitApiResponse.ActivityType = activityLogCall.res.body.type;
								fitApiResponse.WorkoutId = activityLogCall.res.body.workout_id;
								// The default title is the activity type with its first letter
								// upper-cased, e.g. running becomes Running; a workout or list
								// workout result below overwrites it.
								fitApiResponse.WorkoutTitle = Char.ToUpper(activityLogCall.res.body.type[0]) + activityLogCall.res.body.type.Substring(1);
								fitApiResponse.WorkoutDescription = string.Empty;

								// With no workout_id there is no workout result to wait for, so
								// the item counts as complete already.
								if (string.IsNullOrEmpty(activityLogCall.res.body.workout_id)) {
									fitApiResponse.IsComplete = true; // no additional info to provide
								}

								// Only results that are present and not flagged err are read; for
								// single-object results, body[0] is used.
								foreach (var nestedRequest in activityLogCall.nested) {
									if (nestedRequest.res != null && !nestedRequest.res.err) {
										if (nestedRequest.url.Contains("comments")) {
											foreach (var comment in nestedRequest.res.body) {
												fitApiResponse.Comments.Add(new FeedBatchResponse.Comment { Name = comment.name, UserId = comment.user_id, Text = comment.text, TimeStamp = DateTimeUtils.UnixTimeMilliToDateTime(comment.time) });
											}
										} else if (nestedRequest.url.Contains("kudos")) {
											fitApiResponse.UserKudos = nestedRequest.res.body[0].users;
										} else if (nestedRequest.url.Contains("list_workout")) {
											fitApiResponse.WorkoutTitle = nestedRequest.res.body[0].title;
											fitApiResponse.WorkoutDescription = nestedRequest.res.body[0].description;
											fitApiResponse.MovementCount = nestedRequest.res.body[0].movements.Count;
											fitApiResponse.target_asset = nestedRequest.res.body[0].target_asset;
											fitApiResponse.LWImages = nestedRequest.res.body[0].images;
											fitApiResponse.short_description = nestedRequest.res.body[0].short_description;
											fitApiResponse.target_type = nestedRequest.res.body[0].duration_type;
											fitApiResponse.target_value = nestedRequest.res.body[0].total_duration;
											fitApiResponse.IsComplete = true;
										} else if (nestedRequest.url.Contains("workout")) {
											fitApiResponse.WorkoutType = nestedRequest.res.body[0].type;
											fitApiResponse.WorkoutOwnerId = nestedRequest.res.body[0].owner_id;
											fitApiResponse.ImageUri = nestedRequest.res.body[0].image_uri;
											fitApiResponse.WorkoutTitle = nestedRequest.res.body[0].title;
											fitApiResponse.WorkoutDescription = nestedRequest.res.body[0].description;
											fitApiResponse.Exists = nestedRequest.res.body[0]._exists;
											fitApiResponse.target_type = nestedRequest.res.body[0].target_type;
											fitApiResponse.target_value = nestedRequest.res.body[0].target_value;
											// Maps the raw target type: seconds to Time, meters to
											// Distance and calories to Calorie. An empty type
											// counts as Calorie when the summary above gave
											// calories (e.g. 250); anything else becomes None and
											// is logged with the workout id. The summary must be
											// read before this loop for that fallback to work.
											if ("seconds".Equals (nestedRequest.res.body [0].target_type)) {
												fitApiResponse.TargetType = FeedBatchResponse.WorkoutTarget.Time;
											} else if ("meters".Equals (nestedRequest.res.body [0].target_type)) {
												fitApiResponse.TargetType = FeedBatchResponse.WorkoutTarget.Distance;
											} else if ("calories".Equals (nestedRequest.res.body [0].target_type)) {
												fitApiResponse.TargetType = FeedBatchResponse.WorkoutTarget.Calorie;
											} else if (string.IsNullOrEmpty(nestedRequest.res.body [0].target_type) && fitApiResponse.Calories > 0) {
												fitApiResponse.TargetType = FeedBatchResponse.WorkoutTarget.Calorie;
											} else {
												fitApiResponse.TargetType = FeedBatchResponse.WorkoutTarget.None;
												Logger.L(BaseFeedBatchRequestLog, "Invalid workout target type in BaseFeedBatchRequest: " + nestedRequest.res.body [0].target_type + " Workout ID: "+fitApiResponse.WorkoutId);
											}
											// IsComplete is set for a workout result whichever
											// target branch ran.
											fitApiResponse.IsComplete = true;
											fitApiResponse.TargetValue = nestedRequest.res.body[0].target_value;
											fitApiResponse.WorkoutCreated = DateTimeUtils.UnixTimeMilliToDateTime(nestedRequest.res.body[0].created);
											fitApiResponse.Media = nestedRequest.res.body[0].media;
										}
									}
								}

								// Sleep items arrive as ActivityLog and are retagged here; the
								// check ignores case, so sleep and Sleep both match.
								if (fitApiResponse.RelatedType.ToUpper().Equals("SLEEP")) {
									fitApiResponse.ResponseType = FeedBatchResponse.FeedResponseType.Sleep;
								}

								returnedResponses.Add(fitApiResponse);
							}
						}
						else if (responseTypeFood) {
							// A food item copies the matched food result's body field by field,
							// and only comments and kudos are read from its nested results.
							fitApiResponse.ResponseType = FeedBatchResponse.FeedResponseType.Food;

							BaseFeedBatchResponse.ActivityLogRequest foodCall = null;
							foreach (var activityCall in response[0].nested) {
								if (activityCall.url.ToLower().Contains("v1/foods/" + fitApiResponse.RelatedId)) {
									foodCall = activityCall;
									break;
								}
							}

							if (foodCall != null) {
							fitApiResponse.FoodId = foodCall.res.body.food_id;
							fitApiResponse.ServingId = foodCall.res.body.serving_id;
							// The food date comes as text and is parsed with DateTime.Parse,
							// unlike the other times, which are converted through DateTimeUtils.
							fitApiResponse.Date = DateTime.Parse(foodCall.res.body.date);
							fitApiResponse.Meal = foodCall.res.body.meal;
							fitApiResponse.Source = foodCall.res.body.source;
							fitApiResponse.Servings = foodCall.res.body.servings;
							fitApiResponse.VitaminA = foodCall.res.body.vitamin_a;
							fitApiResponse.VitaminC = foodCall.res.body.vitamin_c;
							fitApiResponse.TransFat = foodCall.res.body.trans_fat;
							fitApiResponse.Sugar = foodCall.res.body.sugar;
							fitApiResponse.Sodium = foodCall.res.body.sodium;
							fitApiResponse.SaturatedFat = foodCall.res.body.saturated_fat;
							fitApiResponse.Protein = foodCall.res.body.protein;
							fitApiResponse.Potassium = foodCall.res.body.potassium;
							fitApiResponse.PolyFat = foodCall.res.body.polyunsaturated_fat;
							fitApiResponse.MonoFat = foodCall.res.body.monounsaturated_fat;
							fitApiResponse.MeasurementDescription = foodCall.res.body.measurement_description;
							fitApiResponse.MetricServingAmount = foodCall.res.body.metric_serving_amount;
							fitApiResponse.MetricServingUnit = foodCall.res.body.metric_serving_unit;
							fitApiResponse.Units = foodCall.res.body.number_of_units;
							fitApiResponse.ServingDescription = foodCall.res.body.serving_description;
							fitApiResponse.Iron = foodCall.res.body.iron;
							fitApiResponse.Fiber = foodCall.res.body.fiber;
							fitApiResponse.Fat = foodCall.res.body.fat;
							fitApiResponse.Calories = foodCall.res.body.calories;
							fitApiResponse.Cholesterol = foodCall.res.body.cholesterol;
							fitApiResponse.Carbs = foodCall.res.body.carbohydrates;
							fitApiResponse.Calcium = foodCall.res.body.calcium;
							fitApiResponse.ImageUri = foodCall.res.body.image_url;
							fitApiResponse.FoodType = foodCall.res.body.food_type;
							fitApiResponse.FoodName = foodCall.res.body.food_name;
							fitApiResponse.BrandName = foodCall.res.body.brand_name;

							foreach (var nestedRequest in foodCall.nested) {
									if (nestedRequest.res != null && !nestedRequest.res.err) {
										if (nestedRequest.url.Contains("comments")) {
											foreach (var comment in nestedRequest.res.body) {
												fitApiResponse.Comments.Add(new FeedBatchResponse.Comment { Name = comment.name, UserId = comment.user_id, Text = comment.text, TimeStamp = DateTimeUtils.UnixTimeMilliToDateTime(comment.time) });
											}
										} else if (nestedRequest.url.Contains("kudos")) {
											fitApiResponse.UserKudos = nestedRequest.res.body[0].users;
										}
									}
								}
								returnedResponses.Add(fitApiResponse);
							}
						}

						else if (responseTypeUserLog) {
							// User logs are reported as Food with IsUserLog set. They carry only
							// the food id, the logged time and the value as calories.
							fitApiResponse.ResponseType = FeedBatchResponse.FeedResponseType.Food;
							BaseFeedBatchResponse.ActivityLogRequest userLogCall = null;
							foreach (var activityCall in response[0].nested) {
								if (activityCall.url.ToLower().Contains("v1/user_logs/" + fitApiResponse.RelatedId)) {
									userLogCall = activityCall;
									break;
								}
							}

							if (userLogCall != null) {
								fitApiResponse.FoodId = userLogCall.res.body.food_id;
								fitApiResponse.Date = DateTimeUtils.UnixTimeMilliToDateTime(userLogCall.res.body.time);
								fitApiResponse.Calories = userLogCall.res.body.value;
								fitApiResponse.IsUserLog = true;
								returnedResponses.Add (fitApiResponse);
							}
						}
				}
			}

			return returnedResponses;
		}

		/// <summary>
		/// Returns a new FeedItemUser filled from the first nested result whose body id equals the
		/// given user id; when none matches, the object comes back with its fields unset rather
		/// than null. User results share the ActivityLogBody shape, which is why the names, bio and
		/// flags are read from it.
		/// </summary>
		private FeedBatchResponse.FeedItemUser GetUserFromFeedItemUserId(string feedItemUserId, BaseFeedBatchResponse response) {
			List<BaseFeedBatchResponse.ActivityLogRequest> nestedRequests = response [0].nested;
			FeedBatchResponse.FeedItemUser feedItemUser = new FeedBatchResponse.FeedItemUser ();
			foreach (BaseFeedBatchResponse.ActivityLogRequest nestedRequest in nestedRequests) {
				if (nestedRequest.res != null && nestedRequest.res.body != null && nestedRequest.res.body.id != null && nestedRequest.res.body.id.Equals (feedItemUserId)) {
					BaseFeedBatchResponse.ActivityLogBody nestedUserBody = nestedRequest.res.body;
					feedItemUser.id = nestedUserBody.id;
					feedItemUser.Firstname = nestedUserBody.firstname;
					feedItemUser.Lastname = nestedUserBody.lastname;
					feedItemUser.Username = nestedUserBody.username;
					feedItemUser.Bio = nestedUserBody.bio;
					feedItemUser.Premium = nestedUserBody.premium;
					feedItemUser.Private = nestedUserBody.Private;
					break;
				}
			}
			return feedItemUser;
		}
	}
}
