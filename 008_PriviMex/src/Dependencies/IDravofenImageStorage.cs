/*
 * Contract for saving image bytes under a filename, loading them back as a string and checking
 * existence.
 */
namespace PriviMex.Dependencies
{
    public interface IDravofenImageStorage
    {
        void SaveImage(string filename, byte[] file);

        string LoadImage(string filename);

        bool Exists(string filename);
    }
}
