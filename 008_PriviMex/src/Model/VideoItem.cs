using PriviMex.Model.Entities.MobileMgrService;

namespace PriviMex.Model
{
    /// <summary>
    /// A video of a media page with its place among the page's videos: a demo learner may watch
    /// only the first demoVideoMaxCount of them (-1: no limit).
    /// </summary>
    public class VideoItem
    {
        private readonly int _demoVideoMaxCount;

        public VideoItem(int demoVideoMaxCount)
        {
            _demoVideoMaxCount = demoVideoMaxCount;
        }

        public int Index { get; set; }

        public UpdMediaVideo Video { get; set; }

        public bool Available()
        {
            return _demoVideoMaxCount < 0 || Index < _demoVideoMaxCount;
        }
    }
}
