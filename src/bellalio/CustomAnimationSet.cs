/*
 * Holds four animation integers, enter, exit, pop-enter and pop-exit, set together in the
 * constructor and changeable one by one afterwards.
 */
namespace bellalio
{
    public class CustomAnimationSet
    {
        public CustomAnimationSet(int enter, int exit, int popEnter, int popExit)
        {
            Enter = enter;
            Exit = exit;
            PopEnter = popEnter;
            PopExit = popExit;
        }

        public int Enter { get; set; }
        public int Exit { get; set; }
        public int PopEnter { get; set; }
        public int PopExit { get; set; }
    }
}
