/*
 * Deserialises media update JSON in which sections under "video" each list videos, and each video
 * can list lessons that in turn list further videos. Type and Player are plain integer codes read
 * from "type" and "play".
 */
using Newtonsoft.Json;

namespace PriviMex.Model.Entities.MobileMgrService
{
    public class UpdMedia
    {
        [JsonProperty("video")]
        public Section[] Data { get; set; }

        public static UpdMedia ToObject(string json) => JsonConvert.DeserializeObject<UpdMedia>(json);
    }

    /// <summary>
    /// Implements the MobileMgr Service JSON list structures
    /// </summary>
    public class Section
    {
        [JsonProperty("desc")]
        public string Description { get; set; }

        [JsonProperty("list")]
        public UpdMediaVideo[] Videos { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }

        [JsonProperty("play")]
        public int Player { get; set; }
    }

    public class UpdMediaLesson
    {
        [JsonProperty("lez")]
        public string Descr { get; set; }
        
        [JsonProperty("video")]
        public UpdMediaVideo[] Videos { get; set; }
    }

    /// <summary>
    /// Implements the MobileMgr Service JSON list structures
    /// </summary>
    public class UpdMediaVideo
    {
        [JsonProperty("movieUrl")]
        public string VideoPath { get; set; }

        [JsonProperty("imgUrl")]
        public string ImagePath { get; set; }

        /// <summary>
        /// "checked" must be a JSON boolean to bind here.
        /// </summary>
        [JsonProperty("checked")]
        public bool Checked { get; set; }

        /// <summary>
        /// Lessons reuse UpdMediaVideo for their own videos, which lets the tree nest to any depth.
        /// </summary>
        [JsonProperty("lezs")]
        public UpdMediaLesson[] Lessons { get; set; }
    }
}
