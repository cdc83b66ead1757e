/*
 * Builds an xAPI-style activity object whose id is always set and whose definition metadata is
 * created only when a name, description, type or extensions value is supplied; both are exposed as
 * Newtonsoft JSON properties that are dropped when null.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace XAPI
{
    /// <summary>
    /// Activity.cs 部件。完成活动对象的创建。
    /// </summary>
    [System.Serializable]
    public class ActivityObject : Object
    {

        private string id;
        private ActivityObjectMetaData definition;

        /// <summary>
        /// Activity object.
        /// </summary>
        public ActivityObject(string id = @"http://activity.com/id", string name = null, string description = null,
            string type = null, xAPIExtensions extensions = null)
        {

            this.id = id;

            // Each optional value creates the definition when first needed, so with all four left
            // null the definition stays null and is left out of the JSON.
            if (name != null)
            {
                definition = new ActivityObjectMetaData(null, null);
                // Name and description are stored under the "zh-CN" language key.
                definition.AddNamePair("zh-CN", name);
            }
            if (description != null)
            {
                if (definition == null) definition = new ActivityObjectMetaData(null, null);
                definition.AddDescriptionPair("zh-CN", description);
            }
            if (type != null)
            {
                if (definition == null) definition = new ActivityObjectMetaData(null, null);
                definition.ActivityType = type;
            }
            if (extensions != null)
            {
                if (definition == null) definition = new ActivityObjectMetaData(null, null);
                definition.Extensions = extensions;
            }
        }

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id
        {
            // Id is read-only; only the constructor sets it.
            get { return id; }
        }

        [JsonProperty("definition", NullValueHandling = NullValueHandling.Ignore)]
        public ActivityObjectMetaData Definition
        {
            get { return definition; }
            set { definition = value; }
        }
    }
}
