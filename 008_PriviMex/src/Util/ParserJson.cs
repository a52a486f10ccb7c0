/*
 * Wraps a Newtonsoft JObject with navigation and typed reads that mirror CrossDataSnapshot. No
 * constructor leaves a null object. Child, First and GetChildren return new wrappers, and these
 * are empty where nothing matches. GetChildren wraps each property in its own one-property object,
 * which lets GetKey return that property's name.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PriviMex.Util
{
    public class ParserJson
    {
        JObject _jsonData;

        public ParserJson(JObject _jsonData)
        {
            this._jsonData = _jsonData ?? new JObject();
        }

        public ParserJson()
        {
            _jsonData = new JObject();
        }

        public ParserJson(string jSonString)
        {
            if (string.IsNullOrEmpty(jSonString))
            {
                _jsonData = new JObject();
                return;
            }

            // Throws JsonReaderException on malformed text or on text that is not a JSON object.
            _jsonData = JObject.Parse(jSonString);
        }

        public bool Exists()
        {
            return _jsonData != null && _jsonData.First != null;
        }

        public bool ChildExist(string path) => _jsonData.ContainsKey(path);

        public ParserJson First()
        {
            // The first property's value is cast to JObject, so a primitive or array value there
            // throws InvalidCastException. Child follows the same rule.
            if (_jsonData.Count > 0)
                return new ParserJson((JObject)((JProperty)_jsonData.First).Value);
            return new ParserJson();
        }

        public ParserJson Child(string path)
        {
            if (ChildExist(path))
                return new ParserJson((JObject)_jsonData.Property(path).Value);
            else
                return new ParserJson();
        }

        public object GetValue() => _jsonData.Value<object>();

        public string GetKey()
        {
            // Example: GetChildren on {"a":{"x":1}} yields the root object {"a":...}, so this
            // returns "a". An object reached through Child has a non-empty Path such as "a.b",
            // which is returned as it is.
            if (string.IsNullOrEmpty(_jsonData.Path) && _jsonData.Count == 1)
                return ((JProperty)_jsonData.First).Name;
            return _jsonData.Path;
        }

        public string GetStringValue(string path)
        {
            // A missing key or a JSON null yields an empty string, not null.
            string value = _jsonData.Value<string>(path);
            if (value == null)
                return string.Empty;

            return value;
        }

        public long GetIntValue(string path)
        {
            return _jsonData.Value<long>(path);
        }

        public bool GetBoolValue(string path)
        {
            return _jsonData.Value<bool>(path);
        }

        public DateTime GetDateTimeValue(string path)
        {
            DateTime dateTime;
            try
            {
                CultureInfo provider = new CultureInfo("it-IT");
                // Any text not in this exact form, including the empty string from a missing key,
                // ends in the catch and gives DateTime.MinValue. The parsed value has unspecified
                // kind, so ToLocalTime treats it as UTC.
                dateTime = DateTime.ParseExact(GetStringValue(path), "d/M/yyyy HH:mm:ss", provider);
                //GMT → Ora Locale
                dateTime = dateTime.ToLocalTime();
            }
            catch
            {
                dateTime = DateTime.MinValue;
            }
            return dateTime;
        }

        public DateTime GetDateTimeFromUnix(string path)
        {
            long unixTime = GetIntValue(path);
            try
            {
                DateTimeOffset dateTimeOffset = DateTimeOffset.FromUnixTimeSeconds(unixTime);
                return dateTimeOffset.LocalDateTime;
            }
            catch
            {
                // new DateTime() equals DateTime.MinValue, the same fallback as GetDateTimeValue.
                // Only a seconds value outside the range DateTimeOffset accepts reaches here.
                return new DateTime();
            }
        }

        public List<ParserJson> GetChildren()
        {
            List<ParserJson> result = new List<ParserJson>();
            if (_jsonData.Count > 0)
            {
                JEnumerable<JToken> jTokens = _jsonData.Children();
                foreach (var jToken in jTokens)
                {
                    result.Add(new ParserJson(new JObject(jToken)));
                }
            }
            return result;
        }

        public override string ToString()
        {
            return _jsonData.ToString();
        }
    }
}
