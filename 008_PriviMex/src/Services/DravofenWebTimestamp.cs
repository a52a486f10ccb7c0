/*
 * Fetches the current time as text from a time endpoint and falls back to the device's UTC clock
 * when the request or the parse fails.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Firebase;
using ModernHttpClient;
using Newtonsoft.Json;
using Org.Json;
using PriviMex.Util;

namespace PriviMex.Services
{
    public class DravofenWebTimestamp
    {
        private const String _webServerURL = "https://auth.quizserver.example/get/utc/time";

        public static async Task<String> GetTimestamp()
        {
            return await RequestTimestamp();
        }

        private static async Task<String> RequestTimestamp()
        {
            HttpClient httpClient = new HttpClient(new NativeMessageHandler());
            HttpResponseMessage response = await httpClient.GetAsync(_webServerURL);
            httpClient.Dispose();
            String responseString;
            // Any non-200 status gives an empty string, which fails to parse and so leads to the
            // device clock.
            if(response.StatusCode == HttpStatusCode.OK)
            {
                responseString = await response.Content.ReadAsStringAsync();
            }
            else
            {
                responseString = String.Empty;
            }

            DateTime parsedDateTime;
            if (DateTime.TryParse(responseString, out parsedDateTime))
            {
                // TryParse reads the text with the current culture, and the parsed value is
                // re-formatted in that culture's default format, so the returned text need not
                // match what the server sent.
                return parsedDateTime.ToString();
            }

            return DateTime.UtcNow.ToString();
        } 
    }
}
