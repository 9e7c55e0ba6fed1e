using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CytaVan.Core.Facebook
{
    public static class FacebookUtil
    {
        /// <summary>
        /// Graph path to the user's square picture. redirect=false makes the reply JSON holding the
        /// picture's address instead of the image itself.
        /// </summary>
        public static string GetPictureURL(string facebookId)
        {
            return string.Format("/{0}/picture?type=square&redirect=false", facebookId);
        }

        /// <summary>
        /// Reads data.url from a picture reply such as {"data":{"url":"http://..."}}. A reply that
        /// is not JSON or has no url gives an empty string.
        /// </summary>
        public static string DeserializePictureURLString(string rawJson)
        {
            if (string.IsNullOrEmpty(rawJson))
                return string.Empty;

            try
            {
                var reply = JObject.Parse(rawJson);
                var data = reply["data"] as JObject;
                if (data == null)
                    return string.Empty;

                var url = data["url"];
                return url == null ? string.Empty : ((string)url ?? string.Empty);
            }
            catch (JsonException)
            {
                return string.Empty;
            }
        }
    }
}
