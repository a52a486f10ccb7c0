/*
 * Fetches access tokens from one token server. Each of the five static methods builds its own
 * HttpClient over NativeMessageHandler with the same base address and posts the same form body to
 * a different path. The response body comes back as the token, and the methods share no state, so
 * they can be called in any order. A non-200 status raises a plain Exception with an Italian
 * message. GetAulaToken also reads the response's Date header and returns the token together with
 * a seconds delta from DateUtil, wrapped in an STokenInfo.
 */
using System;
using System.Threading.Tasks;
using ModernHttpClient;
using PriviMex.Util;
using System.Net.Http;
using System.Collections.Generic;
using PriviMex.Services;
using PriviMex.Model;
using System.Net;
using Newtonsoft.Json;
using PriviMex.SettingsService;

namespace PriviMex.RealtimeDatabase
{
	public class FirebaseTokenRegistration
	{
	    /// <summary>
	    /// Base address shared by every method; only the path posted after it differs from one
	    /// token to the next.
	    /// </summary>
	    private const string FirebaseTokenRegistrationUrl = "https://auth.quizserver.example";

        public static async Task<STokenInfo> GetAulaToken()
        {
            // A new client is created per call and disposed as soon as PostAsync completes; the
            // returned response object is read after that.
            var client = new HttpClient(new NativeMessageHandler())
            {
                BaseAddress = new Uri(FirebaseTokenRegistrationUrl)
            };

            var content = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("dravofen", "YOUR_APP_SECRET")});

            // The form carries a single "dravofen" field and no other credentials; every token
            // endpoint posts the same body.
            var response = await client.PostAsync("/token", content);
            client.Dispose();
            // Only exactly 200 counts as success, so other 2xx codes such as 204 also reach the
            // throwing branch.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // The whole body string is taken as the token, without parsing or trimming.
                var token = await response.Content.ReadAsStringAsync();
                // Calcolo del DeltaDateTimeSeconds con il server tramite l'invio dell'orario attuale.
                DateTime? responseTimestamp;
                // Headers.Date is a nullable DateTimeOffset; taking .DateTime keeps its clock
                // value and drops the offset, leaving a DateTime of Kind Unspecified.
                responseTimestamp = response.Headers.Date == null ? (DateTime?)null : response.Headers.Date.Value.DateTime;

                // The server-clock delta computed by DateUtil travels with the token and is
                // exposed to callers as DeltaSecoondsWithDeviceTime.
                return new STokenInfo(token, DateUtil.DeltaLocalSecondsFromHttpDateTime(responseTimestamp.Value));
            }
            else
            {
                throw new Exception("Impossibile avviare la sessione ora.");
            }
        }

        public static async Task<string> GetAgendaToken()
        {
            var client = new HttpClient(new NativeMessageHandler())
            {
                BaseAddress = new Uri(FirebaseTokenRegistrationUrl)
            };

            var content = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("dravofen", "YOUR_APP_SECRET")});

            // Same request as GetAulaToken but to /agendaToken, returning the raw body with no
            // time delta.
            var response = await client.PostAsync("/agendaToken", content);
            client.Dispose();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var token = await response.Content.ReadAsStringAsync();
                return token;
            }
            else
            {
                throw new Exception("Impossibile avviare la sessione ora.");
            }
        }

        public static async Task<string> GetServicesToken()
        {
            var client = new HttpClient(new NativeMessageHandler())
            {
                BaseAddress = new Uri(FirebaseTokenRegistrationUrl)
            };

            var content = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("dravofen", "YOUR_APP_SECRET")});

            // Differs from the other token methods only in its path and in an error message that
            // names the service server.
            var response = await client.PostAsync("/servicesToken", content);
            client.Dispose();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var token = await response.Content.ReadAsStringAsync();
                return token;
            }
            else
            {
                throw new Exception("Impossibile collegarsi al server di servizio.");
            }
        }

        public static async Task<string> GetGeolocationToken()
        {
            var client = new HttpClient(new NativeMessageHandler())
            {
                BaseAddress = new Uri(FirebaseTokenRegistrationUrl)
            };

            var content = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("dravofen", "YOUR_APP_SECRET")});

            // Same pattern again, posting to /geolocalizzazioneToken.
            var response = await client.PostAsync("/geolocalizzazioneToken", content);
            client.Dispose();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var token = await response.Content.ReadAsStringAsync();
                return token;
            }
            else
            {
                throw new Exception("Impossibile avviare la sessione ora.");
            }
        }

        public static async Task<string> GetAuthDravofenToken()
        {
            var client = new HttpClient(new NativeMessageHandler())
            {
                BaseAddress = new Uri(FirebaseTokenRegistrationUrl)
            };

            var content = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("dravofen", "YOUR_APP_SECRET")});

            // Same pattern, posting to /autenticazioneSimulatoreToken.
            var response = await client.PostAsync("/autenticazioneSimulatoreToken", content);
            client.Dispose();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var token = await response.Content.ReadAsStringAsync();
                return token;
            }
            else
            {
                throw new Exception("Impossibile avviare la sessione ora.");
            }
        }
	}
}
