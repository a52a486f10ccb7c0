/*
 * Wraps a Firebase Android DataSnapshot and converts it into Newtonsoft JSON so other code can
 * read it through ParserJson. ToJObject walks the tree recursively through GetChildren. A node
 * with children becomes a nested object. A leaf is added with the type found by comparing its Java
 * runtime class against string, boolean, long and double. The typed getters cast the raw value to
 * Java.Lang.Object and convert it with JavaCast.
 */
using Android.Database;
using Firebase.Database;
using Newtonsoft.Json.Linq;
using PriviMex.Droid.Utils;
using System.Collections.Generic;

namespace PriviMex.Util
{
    public class CrossDataSnapshot
    {
        DataSnapshot _dataSnapshot;

        public CrossDataSnapshot(DataSnapshot dataSnapShot)
        {
            _dataSnapshot = dataSnapShot;
        }

        /// <summary>
        /// ToJObject gives null for a missing snapshot, and ParserJson replaces null with an empty
        /// object. So a missing node yields an empty ParserJson whose Exists is false.
        /// </summary>
        public ParserJson ToParserJson() => new ParserJson(ToJObject());

        /// <summary>
        /// It sets a JObject's value based on dataSnapshot's value.  
        /// jsonObject: {Key : Value}, Key is DataSnapshot's key (so it is a Json Key), 
        /// Value is DataSnapshot's value (so it could be Json Object or Json Value)
        /// </summary>
        /// <returns></returns>
        public JObject ToJObject()
        {
            // Returns null here rather than an empty object, so a caller that indexes the result
            // must check for null first.
            if (!Exists())
                return null;

            JObject jsonObject = new JObject();
            foreach (var nodo in GetChildren())
            {
                // The branch order decides the JSON type. A leaf whose class matches none of the
                // four checks is dropped from the result without error.
                if(nodo.HasChildren())
                {
                    JObject jsonChildObject = nodo.ToJObject();
                    jsonObject.Add(nodo.GetKey(), jsonChildObject);
                }
                else if (nodo.IsString())
                {
                    string value = nodo.GetStringValue(true);
                    jsonObject.Add(nodo.GetKey(), value);
                }
                else if(nodo.IsBool())
                {
                    bool value = nodo.GetBoolValue(true);
                    jsonObject.Add(nodo.GetKey(), value);
                }
                else if (nodo.IsLong())
                {
                    long value = nodo.GetLongValue(true);
                    jsonObject.Add(nodo.GetKey(), value);
                }else if (nodo.IsDouble())
                {
                    double value = nodo.GetDoubleValue(true);
                    jsonObject.Add(nodo.GetKey(), value);
                }
            }
            return jsonObject;
        }

        private static JObject AggiungiNodo(CrossDataSnapshot nodo)
        {
            JObject jsonObject = new JObject();

            // Builds a one-key object only for a string leaf; any other value gives an empty
            // object.
            if (nodo.GetValue(true).GetType() == new Java.Lang.String().GetType())
            {
                string value = nodo.GetStringValue(true);
                jsonObject.Add(nodo.GetKey(), value);
            }

            return jsonObject;
        }

        public bool IsString()
        {
            // Each type check allocates a throwaway Java object just to get its class.
            // GetTypeValue calls GetType on the value, so it needs a node whose value is not null.
            return GetTypeValue() == new Java.Lang.String().GetType();
        }

        public bool IsBool()
        {
            return GetTypeValue() == new Java.Lang.Boolean(true).GetType();
        }

        public bool IsLong()
        {
            return GetTypeValue() == new Java.Lang.Long(1).GetType();
        }

        public bool IsDouble()
        {
            return GetTypeValue() == new Java.Lang.Double(1).GetType();
        }

        public bool HasChildren() => _dataSnapshot.HasChildren;

        public string GetKey() => _dataSnapshot.Key;

        public bool Exists() => _dataSnapshot.Exists();

        public bool ChildExist(string path) => Child(path).Exists();

        public CrossDataSnapshot Child(string value) => new CrossDataSnapshot(_dataSnapshot.Child(value));

        public System.Type GetTypeValue() => GetValue(true).GetType();

        public object GetValue(bool useExportFormat) => _dataSnapshot.GetValue(useExportFormat);

        public string GetStringValue(bool useExportFormat) => JavaCast.ToString((Java.Lang.Object)GetValue(useExportFormat));

        public long GetLongValue(bool useExportFormat) => JavaCast.ToLong((Java.Lang.Object)GetValue(useExportFormat));

        public double GetDoubleValue(bool useExportFormat) => JavaCast.ToDouble((Java.Lang.Object)GetValue(useExportFormat));

        public bool GetBoolValue(bool useExportFormat) => JavaCast.ToBool((Java.Lang.Object)GetValue(useExportFormat));

        /// <summary>
        /// DateTime.Parse uses the current culture and throws FormatException on text it cannot
        /// read.
        /// </summary>
        public System.DateTime GetDateTimeValue(bool useExportFormat) => System.DateTime.Parse(GetStringValue(useExportFormat));

        public List<CrossDataSnapshot> GetChildren()
        {
            List<CrossDataSnapshot> value = new List<CrossDataSnapshot>();

            // Builds a new list of new wrappers on every call, in the order the snapshot
            // enumerates its children.
            foreach (DataSnapshot dataSnapshot in _dataSnapshot.Children.ToEnumerable())
                value.Add(new CrossDataSnapshot(dataSnapshot));
            return value;
        }
    }
}
