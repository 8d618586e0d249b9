/*
 * Fetches a page of activity logs of the types listed in the query in one batch call that also
 * asks for the workout or list workout each log refers to, then folds the results into flat
 * WorkoutLogResponse records. The constructor builds the activity log query and embeds it in a
 * JSON batch body. Execute deserializes the reply as BatchWorkoutLogResponse and hands it to
 * ConvertBatchResponse. Conversion matches each log to its nested reply by the id in the request
 * URL and computes IsComplete from the achieved value against the target.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace bellalio
{
    public class BatchWorkoutLogRequest : NewPostRequest
    {
        /// <summary>
        /// Relative URL and query of the activity log request that is placed inside the batch body.
        /// </summary>
        String APITarget;

        /// <summary>
        /// page and pageSize pass through as given. after and before are sent only when positive,
        /// so 0 means no bound. workout_id wins over list_workout_id when both are given.
        /// </summary>
        public BatchWorkoutLogRequest(string access_token, string workout_id = null, string list_workout_id = null, long after = 0, long before = 0, int page = 0, int pageSize = 30)
            : base(access_token, "v1/batch", "Bearer")
        {
            if (access_token == null || access_token.Length == 0)
            {
                throw new ArgumentException("access_token cannot be null or empty");
            }

            APITarget = "/v1/activity_logs";
            APITarget += "?page=" + page;
            APITarget += "&per_page=" + pageSize;
            APITarget += "&type=run,cycle,workingout";

            if (workout_id != null)
            {
                APITarget += "&workout_id=" + workout_id;
            }
            else if (list_workout_id != null)
            {
                APITarget += "&list_workout_id=" + list_workout_id;
            }

            if (before > 0)
            {
                APITarget += "&before=" + before;
            }
            if (after > 0)
            {
                APITarget += "&after=" + after;
            }

            APITarget += "&trim=stats";

            this.RequestFormat = DataFormat.Json;

            // One top-level GET for the logs, with two nested GETs whose URLs hold JSONPath-style
            // placeholders over the log results. The first fetches workouts for logs with an empty
            // list_workout_id, the second list workouts for logs with an empty workout_id.
            var body = "[{\"method\":\"GET\",\"url\":\"" + APITarget + "\",\"nested\":[{\"method\":\"GET\",\"url\":\"/v1/workouts/{{$[?(@.list_workout_id=='')].workout_id}}?trim=controls,geo\"},{\"method\":\"GET\",\"url\": \"/v1/list_workouts/{{$[?(@.workout_id=='')].list_workout_id}}\"}]}]";
            // The prebuilt JSON string is sent as the request body as is.
            this.AddParameter("application/json", body, ParameterType.RequestBody);
        }

        public void Execute(Action<List<WorkoutLogResponse>> callback)
        {
            Execute<BatchWorkoutLogResponse>(response =>
            {
                if (callback != null)
                {
                    // A null reply is passed on as null rather than as an empty list, so callers
                    // must tell a failure apart from having no logs.
                    if (response == null)
                    {
                        callback(null);
                        return;
                    }

                    var mergedResponse = ConvertBatchResponse(response);
                    callback(mergedResponse);
                }
            });
        }

        /// <summary>
        /// Reads only the first batch item: its body holds the logs and its nested list holds the
        /// workout and list workout replies. Each log yields one record, in the order of the logs.
        /// </summary>
        private List<WorkoutLogResponse> ConvertBatchResponse(BatchWorkoutLogResponse response)
        {
            List<WorkoutLogResponse> Ret = new List<WorkoutLogResponse>();
            WorkoutLogResponse parsedRes;

            foreach (LogActivityResponse activity in response[0].res.body)
            {
                parsedRes = new WorkoutLogResponse();
                parsedRes.activity_log_id = activity.id;
                parsedRes.Calories = activity.summary.total_calories;
                parsedRes.Meters = activity.summary.total_meters;
                parsedRes.Duration = activity.duration;
                parsedRes.start = activity.start;
                parsedRes.end = activity.end;
                parsedRes.AverageBpm = activity.summary.average_bpm;
                parsedRes.MaxBpm = activity.summary.max_bpm;
                // The default title is the activity type with its first letter upper-cased, for
                // example run becomes Run; a matched workout or list workout replaces it.
                parsedRes.Title = Char.ToUpper(activity.type[0]) + activity.type.Substring(1);

                // Logs tied to neither kind of workout count as complete. Later steps only ever
                // set IsComplete to true, never back to false.
                if (string.IsNullOrEmpty(activity.workout_id) && string.IsNullOrEmpty(activity.list_workout_id))
                {
                    parsedRes.IsComplete = true;
                }

                // An empty workout_id selects the list workout path, which also takes logs that
                // have neither id.
                if (string.IsNullOrEmpty(activity.workout_id))
                {
                    parsedRes.WorkoutType = WorkoutLogResponse.WorkoutEntity.ListWorkout;
                    parsedRes.workout_id = activity.list_workout_id;
                    parsedRes.CompletedMovements = activity.summary.total_movements;
                }
                else
                {
                    parsedRes.WorkoutType = WorkoutLogResponse.WorkoutEntity.Workout;
                    parsedRes.workout_id = activity.workout_id;
                }

                if (parsedRes.WorkoutType == WorkoutLogResponse.WorkoutEntity.Workout)
                {
                    BatchWorkoutLogResponse.WorkoutRequest workoutRequest = null;
                    //get this logs specifc workout request
                    foreach (BatchWorkoutLogResponse.WorkoutRequest req in response[0].nested)
                    {
                        // Picks the first nested reply whose lower-cased URL contains this log's
                        // workout path. A log with no match keeps its activity-type title and gets
                        // no target data.
                        if (req.url.ToLower().Contains("v1/workouts/" + parsedRes.workout_id))
                        {
                            workoutRequest = req;
                            break;
                        }
                    }

                    if (workoutRequest != null)
                    {
                        // Only the first element of the nested reply body is read.
                        parsedRes.activity_type = workoutRequest.res.body[0].type;
                        parsedRes.target_type = workoutRequest.res.body[0].target_type;
                        parsedRes.target_value = workoutRequest.res.body[0].target_value;
                        parsedRes.Title = workoutRequest.res.body[0].title;
                        parsedRes.Description = workoutRequest.res.body[0].description;
                        parsedRes.ImageURI = workoutRequest.res.body[0].image_uri;

                        // Ratio of achieved value to target. An unknown target_type leaves it at
                        // 0, and a zero target gives infinity or NaN, so neither case counts as
                        // complete.
                        float perc = 0;

                        //calculate and compare against the target -- real analysis on logs to determine compeltion % complete
                        if (parsedRes.target_type.Equals("meters"))
                        {
                            perc = (float)(activity.summary.total_meters / parsedRes.target_value);
                        }
                        else if (parsedRes.target_type.Equals("seconds"))
                        {
                            // Duration is divided by 1000 before it is compared with a seconds
                            // target. For example, 1,800,000 over 1000 is 1800, a ratio of 1.0
                            // against a target of 1800.
                            perc = (float)((activity.duration / 1000) / parsedRes.target_value);
                        }
                        else if (parsedRes.target_type.Equals("calories"))
                        {
                            perc = (float)(activity.summary.total_calories / parsedRes.target_value);
                        }

                        // A log counts as complete within 98% to 105% of the target. For example,
                        // 4,950 of 5,000 meters (0.99) passes and 5,300 (1.06) does not.
                        if (perc >= .98 && perc <= 1.05)
                        {
                            parsedRes.IsComplete = true;
                        }
                    }
                }
                else
                {
                    BatchWorkoutLogResponse.WorkoutRequest listWorkoutRequest = null;
                    //get this logs specifc ListWorkout request
                    foreach (BatchWorkoutLogResponse.WorkoutRequest req in response[0].nested)
                    {
                        if (req.url.ToLower().Contains("v1/list_workouts/" + parsedRes.workout_id))
                        {
                            listWorkoutRequest = req;
                            break;
                        }
                    }

                    if (listWorkoutRequest != null)
                    {
                        parsedRes.Title = listWorkoutRequest.res.body[0].title;
                        parsedRes.Description = listWorkoutRequest.res.body[0].description;
                        parsedRes.ShortDescription = listWorkoutRequest.res.body[0].short_description;
                        // TotalMovements and the time target come from the nested list workout,
                        // while CompletedMovements was set earlier from the log summary.
                        parsedRes.TotalMovements = listWorkoutRequest.res.body[0].movements.Count;

                        parsedRes.target_type = listWorkoutRequest.res.body[0].duration_type;
                        parsedRes.target_value = listWorkoutRequest.res.body[0].total_duration;
                        parsedRes.LBWImages = listWorkoutRequest.res.body[0].images;

                        float perc;
                        // A time target compares the log duration with total_duration; any other
                        // duration_type compares completed movements with total movements.
                        if (parsedRes.target_type.Equals("time"))
                        {
                            perc = (float)(parsedRes.Duration / parsedRes.target_value);
                        }
                        else
                        {
                            perc = (float)parsedRes.CompletedMovements / (float)parsedRes.TotalMovements;
                        }
                        //calculate and compare against the target
                        if (perc >= .5f)
                        {
                            // The threshold is a ratio of at least 0.5. For example, 6 of 10
                            // movements gives 0.6 and passes, while with no movements listed, 0 of
                            // 0 is NaN and fails.
                            parsedRes.IsComplete = true;
                        }
                    }
                }
                //add it into return list
                Ret.Add(parsedRes);
            }
            return Ret;
        }
    }

    /// <summary>
    /// Shape of the batch reply: a list of top-level items. Each item echoes its method and URL,
    /// holds its own result in res, and holds its nested requests' results in nested.
    /// </summary>
    public class BatchWorkoutLogResponse : List<BatchWorkoutLogResponse.ItemRequest>
    {
        public BatchWorkoutLogResponse()
            : base()
        {
        }

        public class ItemRequest
        {
            public ItemRequest()
            {
            }

            public string method { get; set; }

            public string url { get; set; }

            public List<WorkoutRequest> nested { get; set; }

            public ItemResponse res { get; set; }
        }

        public class ItemResponse
        {
            public ItemResponse()
            {
            }

            public bool err { get; set; }

            public int code { get; set; }

            public List<LogActivityResponse> body { get; set; }
        }

        public class WorkoutRequest
        {
            public WorkoutRequest()
            {
            }

            public string method { get; set; }

            public string url { get; set; }

            public WorkoutResponse res { get; set; }
        }

        public class WorkoutResponse
        {
            public WorkoutResponse()
            {
            }

            public bool err { get; set; }

            public int code { get; set; }

            /// <summary>
            /// The body goes through ObjectToArrayConverter, and the conversion code reads only
            /// body[0].
            /// </summary>
            [Newtonsoft.Json.JsonProperty]
            [Newtonsoft.Json.JsonConverter(typeof(ObjectToArrayConverter<WorkoutBody>))]
            public List<WorkoutBody> body { get; set; }
        }

        /// <summary>
        /// One record type serves both workouts and list workouts, since the same nested request
        /// type carries both replies; each conversion path reads only its own fields.
        /// </summary>
        public class WorkoutBody
        {
            public WorkoutBody()
            {
            }

            public string id { get; set; }

            public string type { get; set; }

            public string owner_id { get; set; }

            public string image_uri { get; set; }

            public string title { get; set; }

            public string description { get; set; }

            public long created { get; set; }

            public string target_type { get; set; }

            public string video_id { get; set; }

            public double target_value { get; set; }

            public string short_description { get; set; }

            public ListWorkoutResponse.ListWorkoutImages images { get; set; }

            public int heart_rate { get; set; }

            public string duration_type { get; set; }

            public string target_asset { get; set; }

            public List<string> target_areas { get; set; }

            public List<string> required_equipment { get; set; }

            public int total_duration { get; set; }

            public string fitness_goal { get; set; }

            public string fitness_level { get; set; }

            public int calorie_estimate { get; set; }

            public List<Movement> movements { get; set; }

            /// <summary>
            /// Unlike ListWorkoutResponse.Movement, reps and duration here are plain deserialized
            /// values, not derived from a measurement.
            /// </summary>
            public class Movement
            {
                public Movement()
                {
                }

                public string movement { get; set; }

                public int reps { get; set; }

                public bool is_rest { get; set; }

                public long duration { get; set; }

                public long start_delay { get; set; }
            }
        }
    }
}
