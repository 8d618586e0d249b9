/*
 * Downloads a user's daily activity history for a date range from the web API, merges it and
 * stores it locally. In GetAndSaveDailyActivitiesAsync, CreateResponse fetches the range in
 * windows of up to six months, with at most four requests in flight. CombineResponses then merges
 * the windows, and SaveDailyActivitiesResponse writes the merged data plus a web sync log. A
 * refresh message is sent only after that save succeeds. A single failed window makes the whole
 * call return null.
 */
using System;
using System.Linq;
using bellalio;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace FitnessBandCore
{
    public class DailyActivitiesHelper
    {
        private class ResponseFailedException : Exception
        {
            public ResponseFailedException()
            {
            }
        }

        /// <summary>
        /// Caps each request's span; GetResponses walks back from end in steps of this many months.
        /// </summary>
        private const int MaxMonthsPerRequest = 6;

        private DateTime start;
        private DateTime end;

        public static bool IsInitialWebFetchInProgress { get; set; }

        public DailyActivitiesHelper(DateTime start, DateTime end)
        {
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// True once SaveWebSyncLog has stored a log for the current user, meaning a save from the
        /// web succeeded.
        /// </summary>
        public static bool HasUserSyncedWeb()
        {
            return SyncingLayer.Instance.FitnessBandDataManager.GetLatestWebSyncLog(SyncingLayer.Instance.UserSession?.UserId) != null;
        }

        /// <summary>
        /// Covers the twelve months up to now; being async void, callers cannot await it or see the
        /// result.
        /// </summary>
        public static async void FetchInitialWebDataAsync()
        {
            var end = bellalio.DateTimeUtils.UnixTimeToDateTime(DateTimeUtils.UnixTimeNow()).ToLocalTime();
            var start = end.AddMonths(-12);
            var response = await new DailyActivitiesHelper(start, end).GetAndSaveDailyActivitiesAsync();
        }

        /// <summary>
        /// Callback form of the task-returning overload; callback receives null on any failure and
        /// may itself be null.
        /// </summary>
        public async void GetAndSaveDailyActivitiesAsync(Action<DailyActivitiesResponse> callback)
        {
            DailyActivitiesResponse response = await GetAndSaveDailyActivitiesAsync();
            callback?.Invoke(response);
        }

        public async Task<DailyActivitiesResponse> GetAndSaveDailyActivitiesAsync()
        {
            // ConfigureAwait(false) means the save below may run without the caller's
            // synchronization context.
            var response = await CreateResponse().ConfigureAwait(false);
            if (response != null && SaveDailyActivitiesResponse(response))
            {
                // Sent only after a successful save, with the range start as payload.
                MessageManager.SendMessage("REFRESH_DATA_CACHE", start);
                return response;
            }
            return null;
        }

        private bool SaveDailyActivitiesResponse(DailyActivitiesResponse response)
        {
            try
            {
                // Turns the bounds into seconds since the epoch taken in local time; a start one
                // day after that point gives 86400.
                var startDiff = start - new DateTime(1970, 1, 1).ToLocalTime();
                var endDiff   = end   - new DateTime(1970, 1, 1).ToLocalTime();

                var startSeconds = (int)Math.Round(startDiff.TotalSeconds);
                var endSeconds   = (int)Math.Round(endDiff.TotalSeconds);

                // UserId is null without a session; SaveWebSyncLog then throws on the session,
                // which lands in the catch and yields false.
                var userId = SyncingLayer.Instance.UserSession?.UserId;
                SyncingLayer.Instance.FitnessBandDataManager.SaveDailyActivities(response, startSeconds, endSeconds, userId);

                SaveWebSyncLog();

                return true;
            }
            catch (Exception exc)
            {
                Logger.L("SyncingLayer", "SyncDataFromWeb() response - exc: " + exc);
                GAUtil.LogCrash("DEVICE_CALIBRATION", "SyncDataFromWeb() response - exc: " + exc);
                return false;
            }
        }

        private async Task<DailyActivitiesResponse> CreateResponse()
        {
            try
            {
                DailyActivitiesResponse[] responses = await GetResponses();
                var response = CombineResponses(responses);

                return response;
            }
            catch (ResponseFailedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Starts one request per window, newest first. The four-slot semaphore makes a fifth
        /// window wait until an earlier request releases its slot. For example, a twelve-month
        /// range gives two windows: end minus 6 months to end, then start to end minus 6 months.
        /// </summary>
        private async Task<DailyActivitiesResponse[]> GetResponses()
        {
            var fetchTasks = new List<Task<DailyActivitiesResponse>>();

            SemaphoreSlim semaphore = new SemaphoreSlim(4);
            DateTime nextRequestEndDate = this.end;
            int numberOfEmptyResponses = 0;
            while (nextRequestEndDate > this.start)
            {
                await semaphore.WaitAsync();
                DateTime currentRequestEndDate = nextRequestEndDate;
                // Once more than one successful request has come back empty, the next window
                // stretches to start, covering the rest in one request. The counter is read with
                // Volatile because request tasks increment it on other threads.
                DateTime currentRequestStartDate = Volatile.Read(ref numberOfEmptyResponses) > 1 ? this.start : DateTimeUtils.Max(this.start, currentRequestEndDate.AddMonths(-MaxMonthsPerRequest));
                // Each window's start is the next window's end, so the windows share boundaries
                // and cover start to end without gaps.
                nextRequestEndDate = currentRequestStartDate;
                fetchTasks.Add(Task.Run(async () =>
                {
                    DailyActivitiesResponse response = null;
                    try
                    {
                        response = await APIRequest.GetDailyActivitiesRequestAsync(SyncingLayer.Instance.UserSession.AccessToken, currentRequestStartDate, currentRequestEndDate);
                        // Only successful but empty responses count; failures and exceptions do
                        // not.
                        if (response != null && response.success && !DailyActivitiesHelper.ResponseHasData(response))
                        {
                            Interlocked.Increment(ref numberOfEmptyResponses);
                        }
                    }
                    catch (Exception exception)
                    {
                        // After an exception, response stays null, which CombineResponses treats
                        // as failure of the whole range.
                        Logger.L("FitnessBandSyncer", $"Something wrong happened in IFitClient.GetDailyActivities. Fail to fetch data between {currentRequestStartDate} and {currentRequestEndDate}");
                        Logger.L("FitnessBandSyncer", "Something wrong happened in IFitClient.GetDailyActivities. Exception: " + exception);
                    }
                    finally
                    {
                        // Released in finally so a failed request still frees its slot for the
                        // loop.
                        semaphore.Release();
                    }
                    return response;
                }));
            }

            // Results keep the order of fetchTasks, newest window first.
            var responses = await Task.WhenAll(fetchTasks);

            return responses;
        }

        private static DailyActivitiesResponse CombineResponses(DailyActivitiesResponse[] responses)
        {
            // One null or unsuccessful window discards all the others.
            if (responses.Any(x => x == null || !x.success))
            {
                return null;
            }

            var finalResponse = new DailyActivitiesResponse()
            {
                success = true
            };

            foreach (var response in responses)
            {
                finalResponse.active.AddRange(response.active);
                // Calorie entries typed awake, light or deep are dropped; every other list is
                // copied unfiltered.
                finalResponse.caloriesBurned.AddRange(response.caloriesBurned.Where(x => "awake" != x.typeDetails && "light" != x.typeDetails && "deep" != x.typeDetails));
                finalResponse.caloriesConsumed.AddRange(response.caloriesConsumed);
                finalResponse.steps.AddRange(response.steps);
                finalResponse.distance.AddRange(response.distance);
                finalResponse.sleep.AddRange(response.sleep);
                finalResponse.heartRate.AddRange(response.heartRate);
            }

            return finalResponse;
        }

        private static void SaveWebSyncLog()
        {
            var log = new WebSyncLog
            {
                UserId = SyncingLayer.Instance.UserSession.UserId,
                SyncFromWeb = true,
                SyncTime = DateTimeUtils.UnixTimeNow()
            };
            SyncingLayer.Instance.FitnessBandDataManager.SaveWebSyncLog(log);
        }

        /// <summary>
        /// True when any of the seven lists has an entry; GetResponses uses this to count empty
        /// windows.
        /// </summary>
        private static bool ResponseHasData(DailyActivitiesResponse response)
        {
            return response.active.Any()
                || response.caloriesBurned.Any()
                || response.caloriesConsumed.Any()
                || response.steps.Any()
                || response.distance.Any()
                || response.sleep.Any()
                || response.heartRate.Any();
        }
    }
}
