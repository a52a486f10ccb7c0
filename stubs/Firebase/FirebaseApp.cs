// Stand-in for Firebase.FirebaseApp / FirebaseOptions (Xamarin.Firebase.Common): named apps with their options.
using System;
using System.Collections.Generic;

namespace Firebase
{
    /// <summary>The options a Firebase app is created with.</summary>
    public class FirebaseOptions : Java.Lang.Object
    {
        internal string ApplicationId { get; set; }
        internal string ApiKey { get; set; }
        internal string DatabaseUrl { get; set; }
        internal string ProjectId { get; set; } = "privimex";

        /// <summary>Builds the options.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly FirebaseOptions options = new FirebaseOptions();

            public Builder SetApplicationId(string applicationId) { options.ApplicationId = applicationId; return this; }
            public Builder SetApiKey(string apiKey) { options.ApiKey = apiKey; return this; }
            public Builder SetDatabaseUrl(string databaseUrl) { options.DatabaseUrl = databaseUrl; return this; }
            public FirebaseOptions Build() { return options; }
        }
    }

    /// <summary>A Firebase app: a name and its options. Apps live for the process.</summary>
    public class FirebaseApp : Java.Lang.Object
    {
        const string DefaultAppName = "[DEFAULT]";

        static readonly Dictionary<string, FirebaseApp> apps = new Dictionary<string, FirebaseApp>();

        FirebaseApp(string name, FirebaseOptions options)
        {
            Name = name;
            Options = options;
        }

        internal string Name { get; }
        internal FirebaseOptions Options { get; }

        /// <summary>Registers a named app; a second app under the same name is refused, as Firebase does.</summary>
        public static FirebaseApp InitializeApp(Android.Content.Context context, FirebaseOptions options, string name)
        {
            lock (apps)
            {
                if (apps.ContainsKey(name))
                {
                    throw new Java.Lang.IllegalStateException("FirebaseApp name " + name + " already exists!");
                }
                var app = new FirebaseApp(name, options);
                apps[name] = app;
                return app;
            }
        }

        public static FirebaseApp GetInstance(string name)
        {
            lock (apps)
            {
                if (!apps.TryGetValue(name, out var app))
                {
                    throw new Java.Lang.IllegalStateException("FirebaseApp with name " + name + " doesn't exist.");
                }
                return app;
            }
        }

        /// <summary>The default app (the one google-services.json would configure); Remote Config uses it.</summary>
        internal static FirebaseApp Instance
        {
            get
            {
                lock (apps)
                {
                    if (!apps.TryGetValue(DefaultAppName, out var app))
                    {
                        app = new FirebaseApp(DefaultAppName, new FirebaseOptions());
                        apps[DefaultAppName] = app;
                    }
                    return app;
                }
            }
        }
    }
}
