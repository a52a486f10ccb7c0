/*
 * Deserialises the manual JSON into an array of pages, each of which carries its HTML under the
 * "content" key.
 */
using Newtonsoft.Json;

namespace PriviMex.Model.Entities.MobileMgrService
{
    public class Manual
    {
        [JsonProperty("man")]
        public Content[] Pages { get; set; }

        /// <summary>
        /// Setting MetadataPropertyHandling to Ignore stops JSON metadata properties such as
        /// "$type" from being given special handling.
        /// </summary>
        public static Manual ToObject(string json) => JsonConvert.DeserializeObject<Manual>(json, new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore
        });
    }

    public class Content
    {
        [JsonProperty("content")]
        public string Html { get; set; }
    }
}
