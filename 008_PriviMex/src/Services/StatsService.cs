/*
 * Loads a candidate's statistics for a code from the mobile manager service, turning a service
 * error or an unreadable reply into a StatsException.
 */
using System.Threading.Tasks;
using PriviMex.Exceptions;
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Services.Interface;

namespace PriviMex.Services
{
    public class StatsService
    {
        private IMobileMgrService _service;
        private const string StatsNotAvailable = "Statistiche non disponibili";

        public StatsService(IMobileMgrService service)
        {
            _service = service;
        }

        public async Task<Statistics> LoadStats(int candidateId, int codeId)
        {
            // GetStats runs synchronously on the calling thread; Task.FromResult only wraps its
            // result.
            var response = await Task.FromResult(_service.GetStats(candidateId, codeId));
            if(response.Error != (int)ResponseError.NoError)
            {
                throw new StatsException(StatsNotAvailable);
            }

            // A reply without an error whose JSON does not convert to Statistics raises the same
            // exception text.
            var stats = Statistics.ToObject(response.Json);
            if(stats == null)
            {
                throw new StatsException(StatsNotAvailable);
            }

            return stats;
        }
    }
}
