// Stand-in for the vendor's web server; written under issue 3.
public static class Program { public static void Main(string[] args) { } }
