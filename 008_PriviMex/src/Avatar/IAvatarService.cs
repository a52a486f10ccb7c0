/*
 * Contract to store an avatar path and read it back.
 */
namespace PriviMex.Avatar
{
    public interface IAvatarService
    {
        void SetAvatar(string path);
        string GetAvatar();
    }
}
