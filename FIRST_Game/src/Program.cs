/*
 * The game's start: runs FIRSTGame until its window closes.
 */
namespace FIRST_Game
{
    public static class Program
    {
        static void Main()
        {
            using (FIRSTGame game = new FIRSTGame())
                game.Run();
        }
    }
}
