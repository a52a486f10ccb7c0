/*
 * Contract for signing in, then registering a candidate id against a session id.
 */
using System.Threading.Tasks;

namespace PriviMex.AuthDravofenDatabase
{
	public interface IAuthDravofen
	{
		Task<bool> Authenticate();
		Task<bool> Login(string idSessione, long candidateId);
		void Disconnect();
	}
}
