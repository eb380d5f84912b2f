// A plain stand-in for the Unity engine, not Unity itself: loading a scene clears the old one and
// has the host build the new one, as Unity loads a scene file.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action<string> build;
        public static string loaded { get; private set; }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad is destroyed first.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach(GameObject g in Engine.objects.ToArray())
            {
                if(!g.kept)
                    Object.Destroy(g);
            }
            loaded = sceneName;
            build(sceneName);
        }
    }
}
