namespace PriviMex.Device { static class Program { static void Main(string[] args) { } } }
