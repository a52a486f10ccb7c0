/*
 * Contract for a titled busy message, awaitable hiding and a busy flag.
 */
using System.Threading.Tasks;

namespace PriviMex.CommonInterface
{
    public interface IProgressDialog
    {
        void Show(string title, string message);
        Task<bool> Hide();
        bool IsBusy { get; set; }
    }
}
