// The build's scenes, by build index and name, and the assets under Resources.
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        static bool registered;

        public static void Register()
        {
            if (registered) return;
            registered = true;
            SceneManager.AddScene("menu", Menu);
            SceneManager.AddScene("select", Select);
            SceneManager.AddScene("game_2", Game2);
            SceneManager.AddScene("loading", Loading);
            SceneManager.AddScene("Game", Game);
            MenuAssets();
            GameAssets();
            Game2Assets();
        }

        // Each scene's file registers the assets and Resources prefabs that its scripts load.
        static partial void MenuAssets();
        static partial void GameAssets();
        static partial void Game2Assets();
    }
}
