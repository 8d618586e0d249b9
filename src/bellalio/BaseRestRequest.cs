/*
 * Base class for every request in the library. It keeps one shared REST client per base URL, logs
 * the outgoing URL and parameters with tokens masked, and runs the request on a new background
 * thread whose result reaches the caller's callback. Execute either lets RestSharp deserialise
 * JSON or uses a caller-supplied stream reader. It then routes the response to the unauthorized
 * path, the error path or CallbackSuccessLogic. The unauthorized path asks the app through
 * MessageManager to renew user info, swaps in the new token and runs the request again, giving up
 * after two renewals. Requests that opt in are throttled per class name through a shared timestamp
 * table that ReleaseLockAndSendMessage clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using RestSharp;
using RestSharp.Serializers;

namespace bellalio
{
	public abstract class BaseRestRequest : RestRequest, IRestRequestLocker
	{
		private static readonly string FENREVIO_API = "https://api.fenrevio.example/";
		private static readonly string FENREVIO_TEST_API = "http://api-device-logs.fenrevio-dev.example/";
		private static readonly string FAT_SECRET_API = "http://platform.fatsecret.com";
		private static readonly string FACEBOOK_API = "https://graph.facebook.com/2.2/";

		private const string UnauthorizedKeyWord = "unauthorized";
		public const string APIDebugLogTag = "ApiDebugLog";
		public const string UnauthorizedRequest = "UNAUTHORIZED_REQUEST";
		public const string RenewUserInfoRequest = "RENEW_USER_INFO_REQUEST";
		public const string UserInfoRenewed = "USER_INFO_RENEWED";
		private const string BaseUrlPrefKey = "api:baseUrl";
		private const string FatSecretUrlPrefKey = "fatsecret:baseUrl";
		
		/// <summary>
		/// Shared by all instances and keyed by base URL, so every request to the same host reuses
		/// one client; entries are added only in the constructor and never removed.
		/// </summary>
		private static Dictionary<string, RestClient> clients = new Dictionary<string, RestClient>();
		
		private static ISerializer serializer = new FenrevioJsonSerializer();
		private static object constructLock = new object();
		protected const string GOOGLE_API = "https://www.googleapis.com/";

		/// <summary>
		/// Only one execution every 15 seconds
		/// </summary>
		private const int FORCE_AFTER_SO_LONG_SECONDS = 15;
		/// <summary>
		/// Maps a request class name to the time its last throttled run started; guarded by
		/// multipleExecutionsLock, and an entry is removed only by ReleaseLockAndSendMessage.
		/// </summary>
		private static Dictionary<string, DateTime> timesExecutionsStarted = new Dictionary<string, DateTime>();
		private static object multipleExecutionsLock = new object();
		/// <summary>
		/// Message to be displayed in case the request returned a failure message (true == success, false == error, message is contained in the FenrevioResponse.error variable
		/// </summary>
		protected string ResponseErrorMessage;
		/// <summary>
		/// The URL without the endpoint
		/// </summary>
		protected string ClientUrl { get; set; }

		/// <summary>
		/// How many times the request was retried
		/// </summary>
		int retries;

		/// <summary>
		/// The stream reader given to the last Execute call, reused when the request is rerun
		/// </summary>
		private Delegate responseCreator;

		public static bool LogsEnabled { get; set;}

		public BaseRestRequest (string clientUrl, string urlAdditions, Method method) : base (urlAdditions, method)
		{
			// Creation is locked so that two requests built at once on different threads for a new
			// URL end up with a single client.
			lock (constructLock)
			{
				if (!clients.ContainsKey (clientUrl))
				{
					clients[clientUrl] = new FenrevioRestClient (clientUrl);
				}
			}
			ClientUrl = clientUrl;
			JsonSerializer = serializer;
		}

		/// <summary>
		/// Gets the client.
		/// </summary>
		/// <returns>The client.</returns>
		/// <param name="clientUrl">Client URL.</param>
		protected static RestClient GetClient (string clientUrl) 
		{
			// A URL is found only if a constructor has already registered it; any other URL
			// throws.
			lock (constructLock)
			{
				if (clients.ContainsKey (clientUrl))
				{
					return clients [clientUrl];
				}
				else
				{
					throw new ArgumentException ("Client \"" + clientUrl + "\" does not exist. Use the same client that was used in the base class\' constructor.");
				}
			}
		}

		public static string DefaultFenrevioUrl {
			get {
				// A base URL saved in preferences takes precedence over the built-in default. The
				// setter persists a new one, but requests already built keep the ClientUrl they
				// were constructed with.
				if (CrossPrefs.contains (BaseUrlPrefKey))
				{
					return CrossPrefs.getString (BaseUrlPrefKey); 
				}
				else
				{
					return FENREVIO_API;
				}
			}
			set {
				CrossPrefs.putString (BaseUrlPrefKey, value);
			}
		}

		protected static string DefaultFatSecretUrl () {
			// A host saved in preferences (e.g. this machine's server stand-in) takes precedence.
			return CrossPrefs.contains (FatSecretUrlPrefKey) ? CrossPrefs.getString (FatSecretUrlPrefKey) : FAT_SECRET_API;
		}

		protected static string DefaultFacebookUrl () {
			return FACEBOOK_API;
		}

		private static string DescribeParameter (Parameter parameter)
		{
			// Token-bearing parameters are logged as name=*** so access tokens and Authorization
			// headers do not reach the debug log; every other parameter is logged in full.
			if (parameter.Name == "access_token" || parameter.Name == "Authorization")
			{
				return parameter.Name + "=***";
			}
			return parameter.ToString ();
		}

		/// <summary>
		/// Execute the request
		/// </summary>
		/// <param name="callback">Action to perform when execution is complete</param>
		/// <param name="createResponse">Function that creates a response from given stream, if the request response doesn't contain a simple json</param>
		/// <typeparam name="T">Type of the response if the response contains image or text, otherwise it's an FenrevioResponse</typeparam>
		protected void Execute<T> (Action<T> callback, Func<Stream, T> createResponse = null) where T : class, new()
		{
			// A refused throttled request returns here without starting a thread or invoking the
			// callback, so the caller gets no response at all. Because of the short-circuit,
			// LockExecuting, which records a timestamp, runs only for requests that opt in, and
			// not for a rerun after a renewal, which belongs to the run that took the slot.
			if (retries == 0 && ShouldOnlyExecuteOneAtATime () && !LockExecuting ())
				return;
			
			responseCreator = createResponse;
			
			Logger.L (APIDebugLogTag, "URL + Resource: " + ClientUrl + Resource);
			
			foreach (var parameter in Parameters)
			{
				Logger.L (APIDebugLogTag, "Parameters Sent: " + DescribeParameter (parameter));
			}
			
			RestClient client = GetClient (ClientUrl);
			
			// Everything below, including the callback, runs on this new thread, so callbacks have
			// to move to the UI thread themselves before touching views.
			var backgroundThread = new Thread (() => 
			                                   {
				// If we don't have a createResponse function, it means response contains simple JSON, which RestSharp already knows how to parse
				IRestResponse<T> restResponse;
				if (createResponse == null)
				{
					restResponse = client.Execute<T> (this);
				}
				else
				{
					// If we do have a createResponse, it means we have to read the stream manually
					restResponse = new RestResponse<T> ();
					T responseData = null;
					// With ResponseWriter set, RestSharp hands the raw response stream to this
					// handler instead of buffering it, so responseData is filled during
					// client.Execute below.
					ResponseWriter = responseStream => { responseData = createResponse (responseStream); };
					var executedResponse = client.Execute (this);

					// Only an exact 200 status keeps the parsed data; any other code, such as 201
					// or 404, yields null Data. The remaining fields are copied so later checks
					// see the real status and error.
					restResponse.Data = (int) executedResponse.StatusCode == 200 ? responseData : null;
					restResponse.ErrorException = executedResponse.ErrorException;
					restResponse.ErrorMessage = executedResponse.ErrorMessage;
					restResponse.Request = executedResponse.Request;
					restResponse.ResponseStatus = executedResponse.ResponseStatus;
					restResponse.ResponseUri = executedResponse.ResponseUri;
					restResponse.Server = executedResponse.Server;
					restResponse.StatusCode = executedResponse.StatusCode;
					restResponse.StatusDescription = executedResponse.StatusDescription;
				}
				
				if (restResponse == null)
				{
					if (callback != null)
					{
						callback (null);
					}
				}
				else
				{
					// A body that is exactly the word unauthorized, in any letter case, triggers
					// token renewal instead of the callback. The whole content is compared, so a
					// JSON body that merely contains the word does not match here.
					if (restResponse.Content.ToLower () == UnauthorizedKeyWord)
					{
						GotUnauthorizedError<T> (callback);
					}
					else if (!ShouldIgnoreExceptions () && restResponse.ErrorException != null)
					{
						// Transport errors end in a null callback unless a subclass overrides
						// ShouldIgnoreExceptions, which sends such responses on to
						// CallbackSuccessLogic.
						Logger.L (APIDebugLogTag, string.Format ("Exception encountered while executing {0}: {1}", GetType (), restResponse.ErrorException.Message));
						if (callback != null)
						{
							callback (null);
						}
					}
					else
					{
						if (createResponse == null)
						{
							// Image bodies are replaced by a placeholder in the log, and responses
							// read through createResponse are not logged here at all.
							var responseContent = restResponse.ContentType != null && restResponse.ContentType.ToUpper ().Contains ("IMAGE") ? "image content" : string.Format ("Response Content for {0} {1} is: {2}", ClientUrl, Resource, restResponse.Content);
							Logger.L (APIDebugLogTag, responseContent);
						}
						CallbackSuccessLogic<T> (callback, restResponse);
					}
				}
			});

			backgroundThread.Start ();
		}

		private void GotUnauthorizedError<T> (Action<T> callback) where T : class, new()
		{	
			// retries counts renewals for this request instance only. The first two unauthorized
			// results each trigger a renewal and a rerun; the third sends UnauthorizedRequest
			// instead so the app can log the user out.
			if (retries < 2)
			{
				Logger.L (APIDebugLogTag, "Unauthorized request. Renewing user info, #retries so far: " + retries);
				// The listener is registered before RenewUserInfoRequest is sent so a quick
				// renewal is not missed. It removes itself on first delivery, so one renewal
				// reruns the request once.
				MessageManager.AddListener (this, (obj) =>
				{
					MessageManager.RemoveListener (this, UserInfoRenewed);
					retries++;
					string atoken = (string)obj;
					
					// The renewed token arrives as the message object. When it is null or empty,
					// the request is rerun with its old credentials, and that still counts as a
					// retry.
					if (!string.IsNullOrEmpty (atoken))
					{
						// Both the access_token parameter and the Authorization header are cleared
						// before the Bearer header is added, so the rerun never carries two token
						// values. The access_token parameter is put back only when the request
						// originally had one.
						int accessTokensRemoved = Parameters.RemoveAll (x => x.Name == "access_token");
						Parameters.RemoveAll (x => x.Name == "Authorization");
						AddHeader ("Authorization", string.Format ("Bearer {0}", atoken));
						if (accessTokensRemoved > 0)
						{
							// if there was 'access_token' field in parameters we need to renew it
							AddParameter ("access_token", atoken);
						}
					}
					
					// The rerun goes through Execute again, so logging and the unauthorized
					// check apply to it as well; the throttle does not, as retries is now above 0.
					Execute<T> (callback, responseCreator as Func<Stream, T>);
				}, UserInfoRenewed);
				
				MessageManager.SendMessage (RenewUserInfoRequest, null);
			}
			else
			{
				Logger.L (APIDebugLogTag, "Unauthorized request, renewed user info and retried 2 times. Logging user out.");
				MessageManager.SendMessage (UnauthorizedRequest, null);
			}
		}

		protected virtual bool ShouldNullIfError ()
		{
			return true;
		}

		protected virtual bool RequestWithDatalessResponse ()
		{
			return false;
		}

		/// <summary>
		/// Checks the parsed data for an error string before handing it to the callback. The
		/// reflection check applies only when the data type derives directly from the shared
		/// response base, as CalendarResponse does. The error text is kept in ResponseErrorMessage,
		/// Data is nulled unless ShouldNullIfError is overridden, and an error of unauthorized
		/// starts renewal instead of calling back.
		/// </summary>
		protected virtual void CallbackSuccessLogic<T> (Action<T> callback, IRestResponse<T> response) where T : class, new()
		{
			if (response.Data != null)
			{
				var type = response.Data.GetType ().BaseType;
				if (type == typeof(FenrevioResponse)) {
					var errorProperty = type.GetProperties ().FirstOrDefault (p => p.Name == "error");
					if (errorProperty != null) {
						var error = (string) errorProperty.GetValue (response.Data);
						if (!string.IsNullOrEmpty (error)) {
							if (ShouldNullIfError ())
							{
								response.Data = null;
							}
							ResponseErrorMessage = error;
							if (error.ToLower () == UnauthorizedKeyWord)
							{
								GotUnauthorizedError<T> (callback);
								return;
							}
						}
					}
				}
			}
			else
			{
				// Some responses won't have any content but we still want to call the callback with data != null
				if (RequestWithDatalessResponse () && response.Content.Equals (string.Empty) && response.ResponseStatus == ResponseStatus.Completed)
				{
					// For subclasses that opt in, an empty body with a completed transport, for
					// example a 204 reply, becomes a success response carrying the HTTP status
					// code. The callback therefore gets non-null data.
					var datalessResponse = new T () as FenrevioResponse;
					if (datalessResponse != null)
					{
						datalessResponse.success = true;
						datalessResponse.responseCode = response.StatusCode;
						response.Data = datalessResponse as T;
					}
					else
					{
						response.Data = (T) Convert.ChangeType (new FenrevioResponse ()
						{
							success = true,
							responseCode = response.StatusCode
						}, typeof(T));
					}
				}
			}
			
			if (callback != null) {
				callback (response.Data);
			}
		}

		protected virtual bool ShouldIgnoreExceptions ()
		{
			return false;
		}

		/// <summary>
		/// Runs on the calling thread and returns the raw response. Unlike Execute, it applies no
		/// throttling, no unauthorized renewal and no error inspection, so the caller handles all
		/// of that.
		/// </summary>
		protected RestResponse<T> ExecuteSynchronously<T> () where T : class, new()
		{
			Logger.L (APIDebugLogTag, "URL + Resource: " + ClientUrl + Resource);
			
			foreach (var parameter in Parameters)
			{
				Logger.L (APIDebugLogTag, "Parameters Sent: " + DescribeParameter (parameter));
			}
			
			RestClient client = GetClient (ClientUrl);

			return (RestResponse<T>)(client.Execute<T> (this));
		}

		/// <summary>
		/// Returns whether this request should be executed no more often than Every15Seconds
		/// </summary>
		/// <returns><c>true</c>, if only execute one at a time was held, <c>false</c> otherwise.</returns>
		protected virtual bool ShouldOnlyExecuteOneAtATime ()
		{
			return false;
		}

		/// <summary>
		/// Returns true if the request method name is not contained in the dictionary or if a long enough time passed and we can execute this request, otherwise false
		/// </summary>
		protected bool LockExecuting ()
		{
			bool shouldExecute = false;
			// Throttling is keyed by class name, so all instances of one request type share a
			// slot. For example, a first call at 0 s records the time and runs, a call at 10 s is
			// refused, and a call at 15 s or later runs and restarts the window.
			string requestName = GetType ().Name;
			lock (multipleExecutionsLock)
			{
				// If this request hasn't been made from multiple threads we can execute it
				if (!timesExecutionsStarted.ContainsKey (requestName))
				{
					timesExecutionsStarted.Add (requestName, DateTime.Now);
					shouldExecute = true;
				}
				else
				{
					// Get the last request time
					DateTime lastRecordedExecutionTime = timesExecutionsStarted [requestName];
					if ((DateTime.Now - lastRecordedExecutionTime).TotalSeconds >= FORCE_AFTER_SO_LONG_SECONDS)
					{
						// if it has been 15 seconds (FORCE_AFTER_SO_LONG_SECONDS), we can execute this request again
						timesExecutionsStarted [requestName] = DateTime.Now;
						shouldExecute = true;
					}
					else
					{
						// otherwise, we return
						shouldExecute = false;
					}
				}
			}

			return shouldExecute;
		}

		/// <summary>
		/// Releases a lock for this request and sends a message to all listeners
		/// </summary>
		/// <param name="messageType">Message type.</param>
		/// <param name="messageObj">Message object.</param>
		public void ReleaseLockAndSendMessage (string messageType, object messageObj)
		{
			// Removing the entry lets the next call of this request class run at once instead of
			// waiting out the 15-second window; the message is sent only after the lock is
			// released.
			string requestName = GetType ().Name;
			lock (multipleExecutionsLock)
			{
				// If this request was made from multiple threads, we can release the lock that was set on execution start
				if (timesExecutionsStarted.ContainsKey (requestName))
				{
					timesExecutionsStarted.Remove (requestName);
				}
			}
			MessageManager.SendMessage (messageType, messageObj);
		}
	}
}
