namespace Player
{
    public static partial class Scenes
    {
        public static void BuildGame()
        {
        }
    }
}
