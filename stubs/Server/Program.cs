// Stand-in for the servers the app talks to, in one program: start-up, data directory and the routes.
using System;
using System.IO;
using System.Threading;

namespace PriviMex.StubServer
{
    /// <summary>
    /// Starts the stub server. Port: PRIVIMEX_STUB_PORT (default 8631); data directory (state.json, ca.crt of the
    /// user's one stub CA): PRIVIMEX_STUB_DATA (default ~/.local/share/PriviMex.StubServer), first filled from seed.json
    /// beside the program. "--init" only makes the data directory and prints the CA file to trust.
    /// </summary>
    public static class Program
    {
        public static State State { get; private set; }
        public static Tokens Tokens { get; private set; }

        public static void Main(string[] args)
        {
            var dataDir = DataDir();
            if (args.Length > 0 && args[0] == "--init")
            {
                Directory.CreateDirectory(dataDir);
                State.Load(dataDir, SeedPath());
                Console.WriteLine(new Certificates(dataDir).CaPath);
                return;
            }
            var port = int.TryParse(Environment.GetEnvironmentVariable("PRIVIMEX_STUB_PORT"), out var p) ? p : 8631;
            var server = Start(port, dataDir);
            Console.WriteLine("PriviMex stub server on 127.0.0.1:" + server.Port + ", data in " + dataDir);
            Thread.Sleep(Timeout.Infinite);
        }

        public static string DataDir() =>
            Environment.GetEnvironmentVariable("PRIVIMEX_STUB_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PriviMex.StubServer");

        public static string SeedPath() => Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "seed.json");

        /// <summary>Starts the server in this process (port 0 picks a free one) and registers every handler.</summary>
        public static Server Start(int port, string dataDir)
        {
            Directory.CreateDirectory(dataDir);
            State = State.Load(dataDir, SeedPath());
            Tokens = new Tokens(State);
            var server = new Server(new Certificates(dataDir));
            var mobileMgr = new MobileMgr(State);
            var soap = new Soap(mobileMgr);
            var media = new Media(State);
            server.Register("api.quizservice.example", "/mobilemgrex.dll/soap/", soap.Handle);
            server.Register("check.quizservice.example", "/mobilemgr/mobilemgrex.dll/soap/", soap.Handle);
            // The "Locale" endpoint's fixed address, reached through the proxy like every other host.
            server.Register("10.0.0.109", "/mobilemgrex.dll/soap/", soap.Handle);
            server.Register("mobilemgr.quizserver.example", "/wwwcommon/", media.Handle);
            server.Register("auth.quizserver.example", "/", Tokens.Handle);
            server.Register("loopback", "/admin/account-code", mobileMgr.AdminAccountCode);
            // Handlers of other files register here, one line each (see Server.cs).
            FirebaseHandlers.Register(server, State, Tokens, dataDir);
            ClassroomHandlers.Register(server, State);
            ChatHandlers.Register(server, State, dataDir);
            PushHandlers.Register(server);
            server.Start(port);
            return server;
        }
    }
}
