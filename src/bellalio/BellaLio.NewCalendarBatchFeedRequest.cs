/*
 * Fetches one page of the user's profile feed, together with the activity logs, workouts and foods
 * it points to, in a single POST to v1/batch. The constructor writes the paged feed URL into
 * APITarget and embeds it in a hand-built batch body. Execute reads the reply as
 * CalendarBatchFeedResponse. ConvertBatchResponse then flattens the feed entries and their matched
 * nested replies into one FeedBatchResponse per activity or meal.
 */
namespace bellalio {
	using System;
	using System.Collections.Generic;
	using System.Threading;

	public class CalendarBatchFeedRequest : NewPostRequest {
		public CalendarBatchFeedRequest(String access_token, long after = 0, long before = 0, int page = 0, int pageSize = 30) : base(access_token, "v1/batch", "Bearer"){
			if (access_token == null || access_token.Length == 0) {
				throw new ArgumentException("access_token cannot be null or empty");
			}
			// APITarget must be complete before the body is built, because the body copies it as
			// the top-level url. Page 0, pageSize 30, after 1500 and before 0 give
			// /v1/feed_items/profile?page=0&per_page=30&after=1500&exclude_wearable_data=True;
			// zero or negative bounds are left out.
			APITarget = "/v1/feed_items/profile";
      APITarget += "?page=" + page;
      APITarget += "&per_page=" + pageSize;

      if (before > 0) {
        APITarget += "&before=" + before;
      }
      if (after > 0) {
        APITarget += "&after=" + after;
      }

      APITarget += "&exclude_wearable_data=True";

			RequestFormat = RestSharp.DataFormat.Json;

      // One GET for the feed, whose nested GETs look up each item's related_id by related_model.
      // ActivityLog ids go to /v1/activity_logs/, with further GETs on each log's workout_id and
      // list_workout_id, while Food ids go to /v1/foods/. The {{ }} braces are literal JSON text,
      // not C# formatting.
      string postBody = "["+
      				"{\"method\":\"GET\",\"url\":\"" + APITarget + "\",\"nested\":["+
      					"{\"method\":\"GET\",\"url\":\"/v1/activity_logs/{{$[?(@.related_model=='ActivityLog')].related_id}}?trim=stats,summary\",\"nested\":["+
      						"{\"method\":\"GET\",\"url\":\"/v1/workouts/{{$.workout_id}}?trim=controls,geo\"},"+
      						"{\"method\":\"GET\",\"url\":\"/v1/list_workouts/{{$.list_workout_id}}\"}"+
      					"]},"+
      					"{\"method\":\"GET\",\"url\": \"/v1/foods/{{$[?(@.related_model=='Food')].related_id}}\"}" +
      				"]}" +
      			"]";

			AddParameter("application/json", postBody, RestSharp.ParameterType.RequestBody);

		}

    protected string APITarget { get; set; }
    public void Execute(Action<List<FeedBatchResponse>> callback) {
      // The whole batch array is read first. A null reply reaches the callback as null, and a null
      // callback drops the result.
      Execute<CalendarBatchFeedResponse>((response) => {
        if (callback != null) {
          if (response != null) {
            List<FeedBatchResponse> batchFeedItems = ConvertBatchResponse(response);
            callback(batchFeedItems);
          } else {
            callback(null);
          }
        }
      }, null);
    }

    /// <summary>
    /// Expects the feed request at index 0, so an empty reply throws. Feed items whose
    /// related_model is neither ActivityLog nor Food are skipped.
    /// </summary>
    private List<FeedBatchResponse> ConvertBatchResponse(CalendarBatchFeedResponse response) {
      if (response == null) { return null; }
      List<FeedBatchResponse> batchFeedItems = new List<FeedBatchResponse>();
      FeedBatchResponse item;
      {
        CalendarBatchFeedResponse.FeedItemRequest batchItem = response[0];
        foreach(var bodyItem in batchItem.res.body) {
          item = new FeedBatchResponse();
          item.FeedId = bodyItem.id;
          item.RelatedId = bodyItem.related_id;
          item.RelatedModel = bodyItem.related_model;
          // time goes through DateTimeUtils.UnixTimeMilliToDateTime and is then shifted to local
          // time.
          item.TimeStamp = DateTimeUtils.UnixTimeMilliToDateTime(bodyItem.time).ToLocalTime();
          item.RelatedType = bodyItem.type;
          item.UserId = bodyItem.user;
          bool isActivityLog = item.RelatedModel == "ActivityLog";
          bool isFoodLog = item.RelatedModel == "Food";

          if (isActivityLog) {
            item.ResponseType = FeedBatchResponse.FeedResponseType.Activity;
            // Capitalises the first letter of the item type, so "running" becomes "Running".
            item.WorkoutTitle = char.ToUpper(bodyItem.type[0]) + bodyItem.type.Substring(1);
            // An item with no workout_id is marked complete straight away.
            if (string.IsNullOrEmpty(bodyItem.workout_id)) {
              item.IsComplete = true;
            }
            //now I need to find the appropriate nested batch request
            {
              CalendarBatchFeedResponse.ActivityLogRequest activityLogBatchItem = null;
              foreach(var nestedActivityBatchItem in batchItem.nested) {
                // Finds the nested activity log reply by the url it was requested with, such as
                // /v1/activity_logs/abc?trim=stats,summary for RelatedId abc. An activity with no
                // matching reply is not added.
                if (nestedActivityBatchItem.url.ToLower().Contains("v1/activity_logs/"+item.RelatedId)) {
                  activityLogBatchItem = nestedActivityBatchItem;
                  break;
                }
              }

              if (activityLogBatchItem != null) {
                item.ListWorkoutId = activityLogBatchItem.res.body.list_workout_id;
                item.WorkoutId = activityLogBatchItem.res.body.workout_id;
                // With no workout id, the title comes from the log's own type, capitalised the
                // same way.
                if (string.IsNullOrEmpty(item.WorkoutId)) {
                  item.WorkoutTitle = char.ToUpper(activityLogBatchItem.res.body.type[0]) + activityLogBatchItem.res.body.type.Substring(1);
                }
                bool titleSet = false;
                {//now I need to find the appropriate activity log batch request
                  foreach (var nestedActivityBatchRequest in activityLogBatchItem.nested) {
                    var bodyRequest = nestedActivityBatchRequest;
                    if (bodyRequest.res != null && !bodyRequest.res.err) {
                      // list_workout is tested first because list workout urls also contain
                      // "workout". Whichever successful reply comes first sets the title, and
                      // titleSet keeps any later one from replacing it.
                      if (bodyRequest.url.Contains("list_workout")) {
                        if (!titleSet) {
                          titleSet = true;
                          item.WorkoutTitle = bodyRequest.res.body[0].title;
                          if (string.IsNullOrEmpty(item.WorkoutTitle)) {
                            //LOCK UP
                            System.Console.WriteLine("Lock");
                          }
                        }
                      } else if (bodyRequest.url.Contains("workout")) {
                        if (!titleSet) {
                          item.WorkoutTitle = bodyRequest.res.body[0].title;
                          if (string.IsNullOrEmpty(item.WorkoutTitle)) {
                            //LOCK UP
                            System.Console.WriteLine("Lock");
                          }
                          titleSet = true;
                        }
                      }
                    }
                  }
                }
                batchFeedItems.Add(item);
              }
            }
          } else if (isFoodLog) {
            item.ResponseType = FeedBatchResponse.FeedResponseType.Food;
            CalendarBatchFeedResponse.ActivityLogRequest foodLogBatchItem = null;
            foreach(var activityBatchItem in batchItem.nested) {
              // Matches the food reply by /v1/foods/ plus RelatedId in its url; an unmatched food
              // item is dropped.
              if (activityBatchItem.url.ToLower().Contains("v1/foods/"+item.RelatedId)) {
                foodLogBatchItem = activityBatchItem;
                break;
              }
            }
            if (foodLogBatchItem != null) {
              // DateTime.Parse reads the text with the current culture and throws FormatException
              // on text it can't read.
              item.Date = System.DateTime.Parse(foodLogBatchItem.res.body.date);
              item.Meal = foodLogBatchItem.res.body.meal;
              item.Calories = foodLogBatchItem.res.body.calories;
              batchFeedItems.Add(item);
            }
          }
        }
      }
      return batchFeedItems;
    }
  }
}
