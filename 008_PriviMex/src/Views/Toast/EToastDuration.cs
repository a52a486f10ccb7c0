/*
 * Toast display length, with Short as 0 and Long as 1.
 */
namespace PriviMex.Views.Toast
{
    public enum EToastDuration : int
    {
        Short = 0,
        Long = 1
    }
}
