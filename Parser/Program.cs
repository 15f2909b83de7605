namespace Parser
{
    public class Program
    {
        // The program file, then the program's inputs.
        public static void Main(string[] args)
        {
            // With no arguments, args[0] throws; args[1..] may be empty.
            new Interpreter(args[0], args[1..]);
        }
    }
}
