/*
 * Builds a GET for a page of news feed entries and passes the parsed NewsFeedT0Response to an
 * optional callback. It flattens the options of a NewsFeedT0Body into bracketed query-string
 * parameters.
 */
using System;
using RestSharp;
using Android.Util;
using System.Dynamic;
using Newtonsoft.Json;

namespace bellalio
{
    public class NewsFeedT0Request : FenrevioGetRequest
    {
        public NewsFeedT0Request(NewsFeedT0Body body) : base("/something/goes/here/")
        {
            if (body == null)
            {
                throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }

            // This writes to the caller's body object, which keeps unique as false after
            // construction; unique itself is not sent as a parameter.
            body.options.unique = false;

            // The id parameter is sent only when a user id is given.
            if (!String.IsNullOrEmpty(body.options.userId))
                AddParameter("id", body.options.userId, ParameterType.QueryString);

            AddParameter("options[startTime]", body.options.startTime, ParameterType.QueryString);

            AddParameter("options[endTime]", body.options.endTime, ParameterType.QueryString);

            AddParameter("options[page]", body.options.page, ParameterType.QueryString);

            AddParameter("options[pageSize]", body.options.pageSize, ParameterType.QueryString);

            // Each list item adds its own parameter under the same bracketed name, so a filter of
            // a and b yields options[filter][]=a and options[filter][]=b.
            body.options.filter.ForEach(x => AddParameter("options[filter][]", x, ParameterType.QueryString));

            body.options.requireRelated.ForEach(x => AddParameter("options[requireRelated][]", x, ParameterType.QueryString));

            RequestFormat = DataFormat.Json;
        }

        public void Execute(Action<NewsFeedT0Response> callback)
        {

            Execute<NewsFeedT0Response>(delegate(NewsFeedT0Response response)
            {
                if (callback != null)
                {
                    callback(response);
                }
            });

        }


    }
}
