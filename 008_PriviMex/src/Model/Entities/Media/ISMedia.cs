/*
 * Describes a media item by its path and can check whether that item exists.
 */
namespace PriviMex.Model.Entities.Media
{
    public interface ISMedia
    {
        string Path { get; set; }
        bool Exists();
    }
}
