/*
 * Serializes a WebProxy as a flat object with domain and port, plus user and password when its
 * credentials are a NetworkCredential. Reading goes through JsonConverterBase, which passes the
 * object to FromJObject; that method also accepts "host" in place of "domain".
 */
using System.Net;
using VelneRio.Components.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Scanning
{
    internal sealed class WebProxyConverter : JsonConverterBase
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(WebProxy);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var webProxy = (WebProxy) value;
            writer.WriteStartObject();

            writer.WritePropertyName("domain");
            serializer.Serialize(writer, webProxy.Address.Host);
            writer.WritePropertyName("port");
            serializer.Serialize(writer, webProxy.Address.Port);

            // Credentials of any other type are not written, so they are not restored when the
            // JSON is read back.
            var credential = webProxy.Credentials as NetworkCredential;
            if (credential != null)
            {
                writer.WritePropertyName("user");
                serializer.Serialize(writer, credential.UserName);
                writer.WritePropertyName("password");
                serializer.Serialize(writer, credential.Password);
            }

            writer.WriteEndObject();
        }

        protected override object FromJObject(JObject obj)
        {
            var host = obj.Value<string>("domain");
            // An empty "domain" does not fall back to "host"; it fails the blank check below and
            // yields null.
            if (host==null)
            {
                host = obj.Value<string>("host");
            }
            var port = obj.Value<int>("port");
            if (string.IsNullOrWhiteSpace(host))
            {
                return null;
            }
            var webProxy = new WebProxy(host, port);

            var userName = obj.Value<string>("user");
            if (!string.IsNullOrWhiteSpace(userName))
            {
                webProxy.Credentials = new NetworkCredential(userName, obj.Value<string>("password"));
            }

            return webProxy;
        }
    }
}
