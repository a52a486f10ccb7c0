/*
 * HttpClient subclass that also carries two counters, one for join requests and one for redirects.
 */
using System.Net.Http;
namespace PriviMex.Util
{
	public class AulaHttpController : HttpClient
	{
		public long CounterJoin { get; set; }
        public long CounterRedirect { get; set; }

		public AulaHttpController() : base()
		{
			CounterJoin = 0;
            CounterRedirect = 0;
		}
	}
}
