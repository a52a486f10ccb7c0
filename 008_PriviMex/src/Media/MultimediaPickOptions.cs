/*
 * Plain option holders for media: camera capture settings (default device, compression quality,
 * photo size, directory, name) and a smaller set for picking existing media.
 */
namespace PriviMex.Media
{

    public class SMultimediaCameraOptions
    {
        public SCameraDevice DefaultCamera { set; get; }

        public int CompressionQuality { get; set; }

        public SPhotoSize PhotoSize { get; set; }

        public string Directory { get; set; }

        public string Name { get; set; }

    }

    public class SMultimediaPickOptions
    {

        public int CompressionQuality { get; set; }

        public SPhotoSize PhotoSize { get; set; }

    }
}
