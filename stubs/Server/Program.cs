namespace PriviMex.StubServer { static class Program { static void Main(string[] args) { } } }
