/*
 * Saves, locates and checks image files by name in the app's personal documents folder, combining
 * that folder path with the given filename each time. LoadImage returns only the full path, not
 * the bytes, and does not check that the file exists.
 */
using System.IO;

using Xamarin.Forms;

using Android.Graphics;

using PriviMex.Dependencies;

namespace PriviMex.Droid.Dependencies
{
    public class DravofenImageStorage : IDravofenImageStorage
    {
        public void SaveImage(string filename, byte[] file)
        {
            // WriteAllBytes replaces any existing file with the same name.
            File.WriteAllBytes(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), filename), file);
        }

        public string LoadImage(string filename)
        {
            return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), filename);
        }

        public bool Exists(string filename)
        {
            return File.Exists(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), filename));
        }
    }
}
