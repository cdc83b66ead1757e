/*
 * Holds an activity definition for Json.NET. The name and the description are each a map from
 * language to text, filled through the constructor or the two Add methods. Each Add method creates
 * its map on first use. Type and extensions are plain settable properties. Every property sets
 * NullValueHandling.Ignore, so a member that is still null, such as a name map that was never
 * filled, writes no key at all.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace XAPI
{
    /// <summary>
    /// 活动对象的定义：名称和描述（按语言）、类型、拓展
    /// </summary>
    [System.Serializable]
    public class ActivityObjectMetaData
    {
        private Dictionary<string, string> name;
        private Dictionary<string, string> description;

        /// <summary>
        /// Either map may be null. The maps are kept by reference, so a later AddNamePair or
        /// AddDescriptionPair also changes the caller's dictionary.
        /// </summary>
        public ActivityObjectMetaData(Dictionary<string, string> name, Dictionary<string, string> description)
        {
            this.name = name;
            this.description = description;
        }

        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Name
        {
            get { return name; }
        }

        [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Description
        {
            get { return description; }
        }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string ActivityType { get; set; }

        [JsonProperty("extensions", NullValueHandling = NullValueHandling.Ignore)]
        public xAPIExtensions Extensions { get; set; }

        /// <summary>
        /// 加一个语言的名称（同一语言再加时覆盖）
        /// </summary>
        public void AddNamePair(string language, string value)
        {
            if (name == null)
            {
                name = new Dictionary<string, string>();
            }
            // Assigning through the indexer replaces the text of a repeated language instead of
            // throwing as Add would. A null language still throws ArgumentNullException.
            name[language] = value;
        }

        /// <summary>
        /// 加一个语言的描述（同一语言再加时覆盖）
        /// </summary>
        public void AddDescriptionPair(string language, string value)
        {
            if (description == null)
            {
                description = new Dictionary<string, string>();
            }
            description[language] = value;
        }
    }
}
