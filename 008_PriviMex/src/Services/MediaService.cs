/*
 * Static helpers that ask App.MobileMgrManager for a video URL or for media update data, and that
 * turn image file names or listing codes into platform image sources. Image paths get an "Images/"
 * prefix on iOS only.
 */
using Xamarin.Forms;
using PriviMex.Model.Entities.Media;
using PriviMex.Services.MobileMgr;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Entities.MobileMgrService;

namespace PriviMex.Services
{
    public class MediaService
    {

        //MARK: Setup OS specific resources paths

        private const string IOSBaseImagePath = "Images/";


        /// <summary>
        /// Requests the URL with 0 as the third argument. Note the constructor receives is360
        /// before lowResolution, the reverse of this method's parameter order.
        /// </summary>
        public static SDravofenMPG GetDravofenMPG(int videoId, int listingId, bool lowResolution, bool is360)
        {
            var urlDataResult = App.MobileMgrManager.GetUrl(videoId, listingId, 0);
            return new SDravofenMPG(urlDataResult.Url,is360, lowResolution);
        }

        /// <summary>
        /// Returns null when the call reports an error, and also when the JSON is null or empty.
        /// Callers must handle null in both cases.
        /// </summary>
        public static UpdMedia UpdateMedia(ICandidate candidate, bool demoMode)
        {
            UpdMedia updMedia = null;
            var jsonMessageResult = App.MobileMgrManager.UpdMedia(candidate.GetId(), candidate.CodiceAttivo.IdCodice, demoMode);
            if (jsonMessageResult.Error != 0) 
            {
                return null;
            }
            if (jsonMessageResult.Json != null && jsonMessageResult.Json != string.Empty)
                updMedia = UpdMedia.ToObject(jsonMessageResult.Json);

            return updMedia;
        }

        //MARK: Images

        public static FileImageSource ResolveOSImagePath(string fileName)
        {
            string path = string.Empty;
            // Example: "ic_am.png" becomes "Images/ic_am.png" on iOS. Android and every other
            // platform use the bare name.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS: path = IOSBaseImagePath + fileName; break;
                case Device.Android: path = fileName; break;

                default: path = fileName; break;
            }
            return (FileImageSource)ImageSource.FromFile(path);
        }

        /// <summary>
        /// Several kid values share one icon, such as 0, 1 and 10 for "ic_am.png". Any unlisted
        /// kid, for example 7, 14 or a negative value, falls back to the no-data image.
        /// </summary>
        public static FileImageSource GetListingIcon(int activeCodeKid)
        {
            if (activeCodeKid == 6 || activeCodeKid == 11)
                return ResolveOSImagePath("ic_ab.png");
            else if (activeCodeKid == 2)
                return ResolveOSImagePath("ic_adr.png");
            else if (activeCodeKid == 0 || activeCodeKid == 1 || activeCodeKid == 10)
                return ResolveOSImagePath("ic_am.png");
            else if (activeCodeKid == 3)
                return ResolveOSImagePath("ic_apc.png");
            else if (activeCodeKid == 8 || activeCodeKid == 13)
                return ResolveOSImagePath("ic_cqc.png");
            else if (activeCodeKid == 5 || activeCodeKid == 4)
                return ResolveOSImagePath("ic_nau.png");
            else if (activeCodeKid == 9 || activeCodeKid == 12)
                return ResolveOSImagePath("ic_sup.png");
            else if (activeCodeKid == 15)
                return ResolveOSImagePath("ic_kb.png");
            return SDravofenVGA.GetOnDeviceNoDataImageSource();
        }

        /// <summary>
        /// Example: courseId 4 with hasTabsColors gives "sup4.png". Without it, every course uses
        /// "ic_topics.png".
        /// </summary>
        public static FileImageSource GetCourseIcon(bool hasTabsColors, int courseId)
        {
            return hasTabsColors ? ResolveOSImagePath("sup" + courseId + ".png") : ResolveOSImagePath("ic_topics.png");
        }
    }
}
