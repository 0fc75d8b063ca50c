// Stand-in for the Umeng analytics SDK (Umeng.GA): level events are only logged to standard error.
namespace Umeng
{
    public static class GA
    {
        public static void StartLevel(string level) { System.Console.Error.WriteLine("GA.StartLevel " + level); }
        public static void FinishLevel(string level) { System.Console.Error.WriteLine("GA.FinishLevel " + level); }
        public static void SetUserLevel(int level) { System.Console.Error.WriteLine("GA.SetUserLevel " + level); }
    }
}
