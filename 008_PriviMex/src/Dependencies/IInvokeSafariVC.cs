/*
 * Contract for showing a URL in an in-app browser view and raising an event when it is dismissed.
 */
using System;
namespace PriviMex.Dependencies
{
    public interface IInvokeSafariVC
    {
        void invokeSafari(string url);

        event EventHandler dismissEvent;
    }
}
